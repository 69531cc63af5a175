/*
 * Declares, in one fluent chain, the modules, features and privileges for project management.
 * ProjectModule gets a block-type usage and three features, one each for Project, ProjectTask and
 * EmployeeTask. Each feature is bound to its entity and given named privileges. A second module,
 * ProjectDashboard, gets one feature with a single view privilege and no entity. Other code refers
 * to these codes as plain strings: ProjectFeature in the data views and privilege names such as
 * View_Project in the entity descriptors. Renaming a code here means renaming those uses too.
 */
using CelloSaaS.Configuration;
using CelloSaaS.Library;
using ProjectManagement.Model;
using CelloSaaS.ServiceProxies.UserManagement;

namespace ProjectManagement
{
    /// <summary>
    /// Has no fields. All registration happens inside Configure.
    /// </summary>
    public class ProjectModuleConfigurator:IModuleConfigurator
    {
        /// <summary>
        /// On each builder, an Add starts a new item. The WithName and WithDescription calls that
        /// follow apply to the item just added. The order of calls inside each chain therefore
        /// decides which name and description go with which code, and moving a line can attach text
        /// to the wrong privilege.
        /// </summary>
        public void Configure(ModuleConfig moduleConfiguration)
        {
            // The three WithFeatures calls after Add("ProjectModule") attach to that module until
            // Add("ProjectDashboard") begins the second one. The Project and ProjectTask features
            // each define five privileges: Search, View, Add, Edit and Delete. The EmployeeTask
            // feature defines seven: Search, View and Delete, plus Assign_Task, Update_TaskStatus,
            // Complete_Task and Reject_Task, in place of Add and Edit. The Search privileges are
            // registered here but do not appear in the Privileges strings of the entity
            // descriptors. The usage is given BLOCKUSAGE as both its type name and type code.
            moduleConfiguration
                .Add("ProjectModule", "Project Module")
                .WithUsages(u =>
                    u.Add("ProjectUsage")
                     .WithName("Project Usage")
                     .WithTypeName("BLOCKUSAGE")
                     .WithTypeCode("BLOCKUSAGE")
                )
                                .WithFeatures(f => 
                                f.Add("ProjectFeature")
                                .WithName("Project Feature")
                                .WithEntities(e => 
                                        e.Add<Project>()
                                 ) 
                                .WithPrivileges(p=>
                                    p.Add("Search_Project")
                                    .WithName("Search Project")
                                    .WithDescription("user can search their Project  list")

                                    .Add("View_Project")
                                    .WithName("View Project")
                                    .WithDescription("user can View their Project  list")
                                    
                                    .Add("Add_Project")
                                    .WithName("Add Project")
                                    .WithDescription("user can add their Project  list")
                                    
                                    .Add("Edit_Project")
                                    .WithName("Edit Project")
                                    .WithDescription("user can edit their Project  list")
                                    
                                    .Add("Delete_Project")
                                    .WithName("Delete Project")
                                    .WithDescription("user can delete their Project  list")
                                    
                                )
                      )
                                .WithFeatures(f =>
                                f.Add("ProjectTaskFeature")
                                .WithName("ProjectTask Feature")
                                .WithEntities(e =>
                                        e.Add<ProjectTask>()
                                )
                                .WithPrivileges(p =>
                                    p.Add("Search_ProjectTask")
                                    .WithName("Search ProjectTask")
                                    .WithDescription("user can search their ProjectTask  list")

                                    .Add("View_ProjectTask")
                                    .WithName("View ProjectTask ")
                                    .WithDescription("user can View their ProjectTask  list")

                                    .Add("Add_ProjectTask")
                                    .WithName("Add ProjectTask")
                                    .WithDescription("user can add their ProjectTask  list")

                                    .Add("Edit_ProjectTask")
                                    .WithName("Edit ProjectTask")
                                    .WithDescription("user can edit their ProjectTask  list")

                                    .Add("Delete_ProjectTask")
                                    .WithName("Delete ProjectTask")
                                    .WithDescription("user can delete their ProjectTask  list")

                                )

                                     )
                                      .WithFeatures(f =>
                                f.Add("EmployeeTaskFeature")
                                .WithName("EmployeeTask Feature")
                                .WithEntities(e =>
                                        e.Add<EmployeeTask>()
                                )
                                .WithPrivileges(p =>
                                    p.Add("Search_EmployeeTask")
                                    .WithName("Search EmployeeTask")
                                    .WithDescription("user can search their EmployeeTask  list")

                                    .Add("View_EmployeeTask")
                                    .WithName("View EmployeeTask")
                                    .WithDescription("user can View their EmployeeTask  list")

                                    .Add("Assign_Task")
                                    .WithName("Assign Task")
                                    .WithDescription("user can add their EmployeeTask  list")

                                    .Add("Update_TaskStatus")
                                    .WithName("Update TaskStatus")
                                    .WithDescription("user can update their EmployeeTask  list")

                                    .Add("Delete_EmployeeTask")
                                    .WithName("Delete EmployeeTask")
                                    .WithDescription("user can delete their EmployeeTask  list")
                                     
                                    .Add("Complete_Task")
                                    .WithName("Complete Task")
                                    .WithDescription("Employee can complete their task list")

                                     .Add("Reject_Task")
                                    .WithName("Reject Task")
                                    .WithDescription("Employee can reject their task list")

                                )


                                )
                                .Add("ProjectDashboard", "Project Dashboard Module")
                                .WithFeatures(f =>
                                    f.Add("ManageProjectDashboard")
                                     .WithName("Manage Project Dashboard")
                                     .WithPrivileges(p =>
                                        p.Add("View_ProjectDashboard")
                                         .WithName("View Project Dashboard")
                                         .WithDescription("View Project Dashboard")
                                     )
                                 );
        }
    }
}
