/*
 * Defines the tenant-scoped project record kept in the Projects table, with the ProjectExtn
 * extension table. ProjectForm edits it and ProjectGrid lists it. ProjectModuleConfigurator places
 * it under ProjectFeature, and ProjectRuleConfiguration attaches preprocessor and validation rules
 * to it. Tasks hang off it through the ProjectTasks collection.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CelloSaaS.Model;

namespace ProjectManagement.Model
{
    [Serializable]
    [EntityIdentifier(Name = "Project")]
    [DataContract]
    [EntityDescriptor(SchemaTableName = "Projects", PrimaryKeyName = "Id", DisplayColumnName = "Name", ExtnSchemaTableName = "ProjectExtn", TenantIdColumnName = "TenantId", SchemaTableConnectionStringName = "ApplicationConnectionString", ExtnSchemaTableConnectionStringName = "ApplicationConnectionString", IsExtensible = true, Privileges = "View_Project,Add_Project,Delete_Project,Edit_Project")]
    public class Project:TenantTransactionalEntity
    {
        /// <summary>
        /// Initializes a new project with an empty task collection.
        /// </summary>
        public Project()
        {
            // Starting with an empty HashSet lets callers add tasks to a new project without a
            // null check.
            ProjectTasks = new HashSet<ProjectTask>();
        }

        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Overridden to carry DataMember. Its column is the TenantIdColumnName given in the
        /// descriptor.
        /// </summary>
        [DataMember]
        public override string TenantId { get; set; }

        [DataMember]
        public string ProjectName { get; set; }

        [DataMember]
        public string ProjectDescription { get; set; }

        /// <summary>
        /// Required on the form. Being a non-nullable DateTime, an unset value is DateTime.MinValue
        /// rather than null.
        /// </summary>
        [DataMember]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Nullable, so a project can stay open-ended. The form does not mark it mandatory.
        /// </summary>
        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public bool Status { get; set; }

        [DataMember]
        public string CreatedBy { get; set; }

        [DataMember]
        public DateTime CreatedOn { get; set; }

        [DataMember]
        public string UpdatedBy { get; set; }

        [DataMember]
        public DateTime? UpdatedOn { get; set; }

        /// <summary>
        /// Filled on the form through a picker whose options come from view data named
        /// ProjectOwner.
        /// </summary>
        [DataMember]
        public string ProjectOwner { get; set; }

        /// <summary>
        /// Holds a value picked from the pickup list referenced on the form's Type column.
        /// </summary>
        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// Virtual so Entity Framework can lazy-load the project's tasks.
        /// </summary>
        [DataMember]
        public virtual ICollection<ProjectTask> ProjectTasks { get; set; }

    }
}
