/*
 * Declares the employee-task data contract: the generic entity operations from IEntityDAL plus
 * checks for whether a task is assigned or rejected.
 */
using System;
using CelloSaaS.DAL;
using ProjectManagement.Model;

namespace ProjectManagement.DAL
{
    /// <summary>
    /// The EmployeeTaskDAL interface.
    /// </summary>
    internal interface IEmployeeTaskDAL : IEntityDAL<EmployeeTask>
    {
        bool IsTaskAssigned(Guid employeeTaskId, string employeeId, Guid taskId);

        bool IsTaskRejected(Guid employeeTaskId);
    }
}
