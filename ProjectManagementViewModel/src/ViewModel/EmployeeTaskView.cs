using System;
using ProjectManagement.Model;
using CelloSaaS.Model;

namespace ProjectManagementViewModel.ViewModel
{
    /// <summary>
    /// This class defines Employee Tasks view
    /// </summary>
    [EntityIdentifierAttribute(Name = "EmployeeTask")]
    [EntityDescriptorAttribute(SchemaTableName = "EmployeeTasks", PrimaryKeyName = "Id", DisplayColumnName = "Name", TenantIdColumnName = "TenantId", SchemaTableConnectionStringName = "ApplicationConnectionString", IsExtensible = false, Privileges = "View_AssignTask,Add_AssignTask,Delete_AssignTask,Edit_AssignTask")]
    public class EmployeeTaskView : EmployeeTask
    {
        /// <summary>
        /// gets or sets the Project Name
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// gets or sets the Project Owner Name
        /// </summary>
        public string ProjectOwner { get; set; }

        /// <summary>
        /// gets or sets the Task Name
        /// </summary>
        public string ProjectTaskName { get; set; }

        /// <summary>
        /// gets or sets the Employee Name
        /// </summary>
        public string EmployeeName { get; set; }

        /// <summary>
        /// gets or sets the ProjectId
        /// </summary>
        
        public Guid ProjectId { get; set; }

        /// <summary>
        /// gets or sets the Manager Name
        /// </summary>
         public string ManagerName { get; set; } 
    }
}
