using CelloSaaS.Model;
using System;
using System.Collections.Generic;
namespace ProjectManagement.Model
{
    /// <summary>
    /// Filter values for a project task search. ProjectTaskStatus is a plain bool, so it cannot
    /// tell an unset filter from false. Likewise ProjectId is Guid.Empty and the dates are
    /// DateTime.MinValue when they are not set.
    /// </summary>
    public class ProjectTaskSearchCondition : SearchCondition
    {
        private string tenantId;

        /// <summary>
        /// Gets and sets the TenantId.
        /// </summary>
        public string TenantId
        {
            get { return this.tenantId; }
            set { this.tenantId = value; }
        }

        private string projectTaskName;

        /// <summary>
        /// Gets and sets the ProjectTaskName.
        /// </summary>
        public string ProjectTaskName
        {
            get { return this.projectTaskName; }
            set { this.projectTaskName = value; }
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

        private bool projectTaskStatus;

        /// <summary>
        /// Gets and sets the ProjectTaskStatus.
        /// </summary>
        public bool ProjectTaskStatus
        {
            get { return this.projectTaskStatus; }
            set { this.projectTaskStatus = value; }
        }

        private Guid projectId;

        /// <summary>
        /// Gets and sets the ProjectId.
        /// </summary>
        public Guid ProjectId
        {
            get { return this.projectId; }
            set { this.projectId = value; }
        }
        /// <summary>
        /// The public property is camel-cased as projectIds, unlike
        /// ProjectSearchCondition.ProjectIds, so code using both must match each name exactly.
        /// </summary>
        private List<Guid> projectids;

        /// <summary>
        /// Gets and sets the ProjectIds.
        /// </summary>
        public List<Guid> projectIds
        {
            get { return this.projectids; }
            set { this.projectids = value; }
        }
        #region varibales
        /// <summary>
        /// Backing list for projectTaskIds. It stays null until it is assigned.
        /// </summary>
        List<Guid> projecttaskids;
        #endregion
        #region properties
        public List<Guid> projectTaskIds
        {
            get { return this.projecttaskids; }
            set { this.projecttaskids = value; }
        }
        #endregion

    }
}
