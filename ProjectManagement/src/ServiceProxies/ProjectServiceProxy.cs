using CelloSaaS.Library;
using ProjectManagement.Model;
using ProjectManagement.ServiceContracts;
using System;
using System.Collections.Generic;
namespace ProjectManagement.ServiceProxies
{
    /// <summary>
    /// Static front end to IProjectService, resolved on every call through ServiceLocator. Every
    /// method except AddProject, UpdateProject and SearchProject also takes tenantId and forwards
    /// it unchanged.
    /// </summary>
    public static class ProjectServiceProxy
    {
        /// <summary>
        /// Function to addproject
        /// </summary>
        /// <param name="project">project details</param>
        /// <returns>Guid id</returns>
        public static Guid AddProject(Project project)
        {
            IProjectService projectService = ServiceLocator.Resolve<IProjectService>();
            return projectService.AddProject(project);
        }

        /// <summary>
        /// Function to UpdateProject
        /// </summary>
        /// <param name="project"></param>
        public static void UpdateProject(Project project)
        {
            IProjectService projectService = ServiceLocator.Resolve<IProjectService>();
            projectService.UpdateProject(project);
        }

        /// <summary>
        /// Function to delete Project
        /// </summary>
        /// <param name="projectId">projectId and tenantid</param>
        public static void DeleteProject(Guid projectId, string tenantId)
        {
            // The argument order is projectId first, then tenantId, which matches the service
            // signature.
            IProjectService projectService = ServiceLocator.Resolve<IProjectService>();
            projectService.DeleteProject(projectId, tenantId);
        }

        /// <summary>
        /// Function to search project
        /// </summary>
        /// <param name="projectSearchCondition">projectSearch Condition</param>
        /// <returns>Dictionary<string, Project></returns>
        public static Dictionary<string, Project> SearchProject(ProjectSearchCondition projectSearchCondition)
        {
            IProjectService projectService = ServiceLocator.Resolve<IProjectService>();
            return projectService.SearchProject(projectSearchCondition);
        }

        /// <summary>
        /// Function to get project by ProjectId
        /// </summary>
        /// <param name="projectId">Guid projectid</param>
        /// <returns>Project</returns>
        public static Project GetProjectById(Guid projectId, string tenantId)
        {
            IProjectService projectService = ServiceLocator.Resolve<IProjectService>();
            return projectService.GetProjectById(projectId, tenantId);
        }

        /// <summary>
        /// Function to get project by employeeId
        /// </summary>
        /// <param name="employeeId">string employeeId</param>
        /// <returns>Dictionary<string, Project></returns>
        public static Dictionary<string, Project> GetProjectDetailsByEmployeeId(string employeeId, string tenantId)
        {
            // Returns the projects keyed by string, exactly as the service dictionary gives them
            // back.
            IProjectService projectService = ServiceLocator.Resolve<IProjectService>();
            return projectService.GetProjectDetailsByEmployeeId(employeeId, tenantId);
        }

        /// <summary>
        /// Function to get project ids by project owner
        /// </summary>
        /// <param name="projectOwner">string projectOwner</param>
        /// <returns>List<Guid></returns>
        public static List<Guid> GetProjectbyProjectOwner(string projectOwner, string tenantId)
        {
            // Returns only project ids, not project entities.
            IProjectService projectService = ServiceLocator.Resolve<IProjectService>();
            return projectService.GetProjectbyProjectOwner(projectOwner, tenantId);
        }

    }
}
