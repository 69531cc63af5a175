using System;
using System.Collections.Generic;
using ProjectManagement.Model;

namespace ProjectManagement.ServiceContracts
{
    /// <summary>
    /// IEmployeeTaskService.
    /// </summary>
    public interface IEmployeeTaskService
    {
        /// <summary>
        /// Search employee tast for the given details.
        /// </summary>
        /// <param name="employeeTaskSearchCondition">The employee details.</param>
        /// <returns>The employee task search results.</returns>
        Dictionary<string, EmployeeTask> SearchEmployeeTask(EmployeeTaskSearchCondition employeeTaskSearchCondition);

        /// <summary>
        /// Gets the employee task for the given id.
        /// </summary>
        /// <param name="tenantId">The tenantId</param>
        /// <param name="employeeTaskId">The employee task id.</param>
        /// <returns>The employee task details.</returns>
        EmployeeTask GetEmployeeTaskById(string tenantId, Guid employeeTaskId);

        /// <summary>
        /// Assign task to particular employee
        /// </summary>
        /// <param name="employeeTask">The employee task details.</param>
        /// <returns>The employee task id.</returns>
        Guid AssignTask(EmployeeTask employeeTask);

        /// <summary>
        /// Uppdate task status.
        /// </summary>
        /// <param name="employeeTask">The ployee task details</param>
        void UpdateTaskStatus(EmployeeTask employeeTask);

        /// <summary>
        /// Delete employee task details.
        /// </summary>
        /// <param name="employeeTaskId">The employee task id.</param>
        /// <param name="tenantId">The tenant id.</param>
        void DeleteEmployeeTask(Guid employeeTaskId, string tenantId);
    }
}
