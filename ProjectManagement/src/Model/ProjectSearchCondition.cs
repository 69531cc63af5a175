using CelloSaaS.Model;
using System;
using System.Collections.Generic;
namespace ProjectManagement.Model
{
    /// <summary>
    /// Filter values for a project search within one tenant. Fields left unset keep their defaults:
    /// null for strings, lists and ProjectStatus, and DateTime.MinValue for the two dates.
    /// </summary>
    public class ProjectSearchCondition : SearchCondition
    {
        private string projectName;

        /// <summary>
        /// Gets and sets the ProjectName.
        /// </summary>
        public string ProjectName
        {
            get { return this.projectName; }
            set { this.projectName = value; }
        }

        private DateTime startDate;

        /// <summary>
        /// Gets and sets the StartDate.
        /// </summary>
        public DateTime StartDate
        {
            get { return this.startDate; }
            set { this.startDate = value; }
        }

        private DateTime endDate;

        /// <summary>
        /// Gets and sets the EndDate.
        /// </summary>
        public DateTime EndDate
        {
            get { return this.endDate; }
            set { this.endDate = value; }
        }

        /// <summary>
        /// Nullable, so null can stand for no status filter, as distinct from true or false.
        /// </summary>
        private bool? projectStatus;

        /// <summary>
        /// Gets and sets the ProjectStatus.
        /// </summary>
        public bool? ProjectStatus
        {
            get { return this.projectStatus; }
            set { this.projectStatus = value; }
        }

        private string projectOwnerId;

        /// <summary>
        /// Gets and sets the ProjectOwnerId.
        /// </summary>
        public string ProjectOwnerId
        {
            get { return this.projectOwnerId; }
            set { this.projectOwnerId = value; }
        }

        private List<Guid> projectIds;

        /// <summary>
        /// Gets and sets the ProjectIds.
        /// </summary>
        public List<Guid> ProjectIds
        {
            get { return this.projectIds; }
            set { this.projectIds = value; }
        }

        /// <summary>
        /// The property name keeps the spelling ManangerId while the field is managerId, so callers
        /// and bindings must use ManangerId.
        /// </summary>
        private string managerId;

        /// <summary>
        /// Gets and sets the ManangerId.
        /// </summary>
        public string ManangerId
        {
            get { return this.managerId; }
            set { this.managerId = value; }
        }
        private string tenantId;

        /// <summary>
        /// Gets and sets the TenantId.
        /// </summary>
        public string TenantId
        {
            get { return this.tenantId; }
            set { this.tenantId = value; }
        }
    }
}
