/*
 * Holds the project module's shared string constants: the connection string name, notification and
 * event names, role names, form and grid keys, permission codes, the ProjectTypePickUpList value
 * and the task status texts. All are compile-time constants. ConnectionString is internal and
 * every other one is public.
 */
namespace ProjectManagement.Model
{
    /// <summary>
    /// The project constant values.
    /// </summary>
    public static class ProjectConstant
    {
        #region DatabaseConstants

        /// <summary>
        /// This is the name of a connection string, not the connection string itself. ProjectDAL
        /// and ProjectTaskDAL pass it, with their model metadata, to ProjectManagementModelContext
        /// each time they open a context.
        /// </summary>
        internal const string ConnectionString = "ProjectModuleConnectionString";

        #endregion

        public const string ProjectUsgae = "ProjectUsage";

        public const string TaskAssignedNotificationName = "Task Assigned Mail";

        public const string TaskStatusNotificationName = "Task Status Mail";

        public const string TaskAssignedEvent = "Task_Assigned";

        public const string TaskStatusEvent = "Task_Status";

        /// <summary>
        /// Role values keep the GR$ text as part of the string, so code that compares against them
        /// must use the whole value.
        /// </summary>
        public const string ManagerRole = "GR$Manager";

        public const string EmployeeRole = "GR$Employee";

        public const string ProjectOwnerRole = "GR$ProjectOwner";

        #region FormAttribute

        /// <summary>
        /// Form and grid keys, each equal to its own constant name.
        /// </summary>
        public const string ProjectForm = "ProjectForm";

        public const string ProjectGrid = "ProjectGrid";

        public const string ProjectTaskForm = "ProjectTaskForm";

        public const string ProjectTaskGrid = "ProjectTaskGrid";

        public const string EmployeeTaskForm = "EmployeeTaskForm";

        public const string EmployeeTaskGrid = "EmployeeTaskGrid";

        #endregion

        # region Permissions

        /// <summary>
        /// Permission codes: renaming a constant leaves the code unchanged, but editing a string
        /// value changes the permission being referred to.
        /// </summary>
        public const string P_AddProject = "Add_Project";

         public const string P_EditProject = "Edit_Project";

         public const string P_DeleteProject = "Delete_Project";

         public const string P_SearchProject = "Search_Project";

         public const string P_ViewProject = "View_Project";

         public const string P_AddProjectTask = "Add_ProjectTask";

         public const string P_EditProjectTask = "Edit_ProjectTask";

         public const string P_DeleteProjectTask = "Delete_ProjectTask";

         public const string P_SearchProjectTask = "Search_ProjectTask";

         public const string P_ViewProjectTask = "View_ProjectTask";

         public const string P_AssignTask = "Assign_Task";

         public const string P_UpdateTaskStatus = "Update_TaskStatus";

         public const string P_DeleteEmployeeTask = "Delete_EmployeeTask";

         public const string P_SearchEmployeeTask = "Search_EmployeeTask";
        
         public const string P_ViewEmployeeTask = "View_EmployeeTask";

         public const string P_CompleteEmployeeTask = "Complete_Task";

         public const string P_RejectEmployeeTask = "Reject_Task";

         public const string P_ViewProjectDashboard = "View_ProjectDashboard";

        #endregion

         public const string ProjectTypePickUpList = "06583C29-9B73-E311-A964-000C29C8E241";

         /// <summary>
         /// Task status texts; they are plain strings, so any comparison against them depends on
         /// exact spelling.
         /// </summary>
         public const string CompleteTask = "Completed";

         public const string NewTask = "New";

         public const string RejectTask = "Rejected";
    }
}
