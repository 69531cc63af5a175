using CelloSaaS.Model;
using System;
using System.Collections.Generic;
namespace ProjectManagement.Model
{
    /// <summary>
    /// Filter values for employee task assignments. It is passed whole into the data search request
    /// by EmployeeTaskService.SearchEmployeeTask. TaskId is Guid.Empty when it is not set.
    /// </summary>
    public class EmployeeTaskSearchCondition : SearchCondition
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

        private string employeeId;

        /// <summary>
        /// Gets and sets the EmployeeId.
        /// </summary>
        public string EmployeeId
        {
            get { return this.employeeId; }
            set { this.employeeId = value; }
        }

        private Guid taskId;

        /// <summary>
        /// Gets and sets the TaskId.
        /// </summary>
        public Guid TaskId
        {
            get { return this.taskId; }
            set { this.taskId = value; }
        }

        private List<Guid> projectTaskIds;

        public List<Guid> ProjectTaskIds
        {
            get { return this.projectTaskIds; }
            set { this.projectTaskIds = value; }
        }

        /// <summary>
        /// The property is named createdBy in lower camel case. Callers must use that exact name.
        /// </summary>
        private string createdby;

        /// <summary>
        /// Gets or sets User who created.
        /// </summary>
        public string createdBy
        {
            get { return this.createdby; }
            set { this.createdby = value; }
        }
    }
}
