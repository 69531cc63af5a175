/*
 * Describes one employee assignment to a project task, kept per tenant in the EmployeeTasks table
 * with the EmployeeTaskExtn extension table. It is queried through the EmployeeTasks set and
 * EmployeeTasksQuery in ProjectManagementModelContext, and ProjectModuleConfigurator registers it
 * under EmployeeTaskFeature.
 */
using System;
using System.Runtime.Serialization;
using CelloSaaS.Model;

namespace ProjectManagement.Model
{
    [Serializable]
    [EntityIdentifier(Name = "EmployeeTask")]
    [DataContract]
    [EntityDescriptor(SchemaTableName = "EmployeeTasks", PrimaryKeyName = "Id", DisplayColumnName = "Name", ExtnSchemaTableName = "EmployeeTaskExtn", TenantIdColumnName = "TenantId", SchemaTableConnectionStringName = "ApplicationConnectionString", ExtnSchemaTableConnectionStringName = "ApplicationConnectionString", IsExtensible = true, Privileges = "View_EmployeeTask,Add_EmployeeTask,Delete_EmployeeTask,Edit_EmployeeTask")]
    public class EmployeeTask:TenantTransactionalEntity
    {
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Id of the assigned task. By Entity Framework naming convention it backs the ProjectTask
        /// navigation property below.
        /// </summary>
        [DataMember]
        public Guid ProjectTaskId { get; set; }

        /// <summary>
        /// A string, unlike the Guid ids on this entity.
        /// </summary>
        [DataMember]
        public string EmployeeId { get; set; }

        /// <summary>
        /// Text status of the task, separate from the bool Status below.
        /// </summary>
        [DataMember]
        public string TaskStatus { get; set; }

        /// <summary>
        /// Overridden to carry DataMember. It matches TenantIdColumnName in the descriptor.
        /// </summary>
        [DataMember]
        public override string TenantId { get; set; }

        [DataMember]
        public string CreatedBy { get; set; }

        [DataMember]
        public DateTime CreatedOn { get; set; }

        [DataMember]
        public string UpdatedBy { get; set; }

        /// <summary>
        /// Nullable because a record that was never edited has no update time, while CreatedOn is
        /// always set.
        /// </summary>
        [DataMember]
        public DateTime? UpdatedOn { get; set; }

        [DataMember]
        public bool Status { get; set; }

        /// <summary>
        /// Virtual so Entity Framework can lazy-load the related task.
        /// </summary>
        [DataMember]
        public virtual ProjectTask  ProjectTask { get; set; }

    }
}
