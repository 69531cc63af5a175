/*
 * Holds one project task as a tenant-scoped entity whose class attributes tie it to the
 * ProjectTasks table and the ProjectTaskExtn extension table. Every property is a DataMember
 * backed by a plain field, so the whole object crosses a data contract unchanged. Nothing here
 * validates or derives values.
 */
using CelloSaaS.Model;
using System;
using System.Runtime.Serialization;
namespace ProjectManagement.Model
{
    /// <summary>
    /// The descriptor names Id as primary key and TenantId as tenant column, and uses one
    /// connection string name for both the base and the extension table. It also lists the View,
    /// Add, Delete and Edit privileges for ProjectTask. Serializable and DataContract allow both
    /// binary and contract serialization.
    /// </summary>
    [Serializable]
    [DataContract]
    [EntityDescriptor(SchemaTableName = "ProjectTasks", PrimaryKeyName = "Id", DisplayColumnName = "Name", ExtnSchemaTableName = "ProjectTaskExtn", TenantIdColumnName = "TenantId", SchemaTableConnectionStringName = "ApplicationConnectionString", ExtnSchemaTableConnectionStringName = "ApplicationConnectionString", IsExtensible = true, Privileges = "View_ProjectTask,Add_ProjectTask,Delete_ProjectTask,Edit_ProjectTask")]
    [EntityIdentifier(Name = "ProjectTask")]
    public class ProjectTask : TenantTransactionalEntity
    {
        private Guid id;

        [DataMember]
        public Guid Id
        {
            get { return this.id; }
            set { this.id = value; }
        }
        /// <summary>
        /// Overrides the tenant id member of TenantTransactionalEntity and is backed by this
        /// class's own field.
        /// </summary>
        private string tenantId;
        [DataMember]
        public override string TenantId
        {
            get { return this.tenantId; }
            set { this.tenantId = value; }
        }
        /// <summary>
        /// Links the task to its parent project; nothing here checks that it is non-empty.
        /// </summary>
        private Guid projectId;
        [DataMember]
        public Guid ProjectId
        {
            get { return this.projectId; }
            set { this.projectId = value; }
        }
        private string taskName;
        [DataMember]
        public string TaskName
        {
            get { return this.taskName; }
            set { this.taskName = value; }
        }
        private string taskDescription;
        [DataMember]
        public string TaskDescription
        {
            get { return this.taskDescription; }
            set { this.taskDescription = value; }
        }
        /// <summary>
        /// Start and end dates are nullable, so a task may exist without a schedule, and no rule
        /// here keeps EndDate after StartDate.
        /// </summary>
        private Nullable<DateTime> startDate;
        [DataMember]
        public Nullable<DateTime> StartDate
        {
            get { return this.startDate; }
            set { this.startDate = value; }
        }
        private Nullable<DateTime> endDate;
        [DataMember]
        public Nullable<DateTime> EndDate
        {
            get { return this.endDate; }
            set { this.endDate = value; }
        }
        /// <summary>
        /// A plain bool, so it reads false until something sets it.
        /// </summary>
        private bool status;
        [DataMember]
        public bool Status
        {
            get { return this.status; }
            set { this.status = value; }
        }
        private string createdBy;
        [DataMember]
        public string CreatedBy
        {
            get { return this.createdBy; }
            set { this.createdBy = value; }
        }
        /// <summary>
        /// Not nullable, so an unset value reads DateTime.MinValue, while UpdatedOn stays null
        /// until set.
        /// </summary>
        private DateTime createdOn;
        [DataMember]
        public DateTime CreatedOn
        {
            get { return this.createdOn; }
            set { this.createdOn = value; }
        }
        private string updatedBy;
        [DataMember]
        public string UpdatedBy
        {
            get { return this.updatedBy; }
            set { this.updatedBy = value; }
        }
        private Nullable<DateTime> updatedOn;
        [DataMember]
        public Nullable<DateTime> UpdatedOn
        {
            get { return this.updatedOn; }
            set { this.updatedOn = value; }
        }
    }
}
