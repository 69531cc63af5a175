using System;
using ProjectManagement.Model;
using CelloSaaS.Model;

namespace ProjectManagementViewModel.ViewModel
{
    /// <summary>
    /// This entity defines the Project Task view
    /// </summary>
    [EntityIdentifierAttribute(Name = "ProjectTask")]
    [EntityDescriptorAttribute(SchemaTableName = "ProjectTasks", PrimaryKeyName = "Id", DisplayColumnName = "Name", ExtnSchemaTableName = "", TenantIdColumnName = "TenantId", SchemaTableConnectionStringName = "ApplicationConnectionString", ExtnSchemaTableConnectionStringName = "", IsExtensible = false, Privileges = "View_ProjectTaskView,Add_ProjectTaskView,Delete_ProjectTaskView,Edit_ProjectTaskView")]
    public class ProjectTaskView : ProjectTask
    {
        /// <summary>
        /// gets or sets the Project Name
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// gets or sets the Project Owner  Name
        /// </summary>
        public string ProjectOwnerName { get; set; }

        /// <summary>
        ///gets or sets the Project StartDate
        /// </summary>
        public DateTime ProjectStartDate { get; set; }

        /// <summary>
        /// gets or sets the Project EndDate
        /// </summary>
        public DateTime? ProjectEndDate { get; set; }
    }
}
