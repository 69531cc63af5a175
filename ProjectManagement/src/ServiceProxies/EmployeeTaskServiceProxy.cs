using CelloSaaS.Library;
using ProjectManagement.Model;
using ProjectManagement.ServiceContracts;
using System;
using System.Collections.Generic;
namespace ProjectManagement.ServiceProxies
{
    /// <summary>
    /// Static front end to IEmployeeTaskService. Each call resolves the service again through
    /// ServiceLocator, so a registration change takes effect on the next call. Arguments are passed
    /// through as given, and checks are left to the service.
    /// </summary>
    public static class EmployeeTaskServiceProxy
    {
        /// <summary>
        /// Function to search EmployeeTask
        /// </summary>
        /// <param name="employeeTaskSearchCondition">employeeTaskSerach Condition</param>
        /// <returns>Dictionary<string, EmployeeTask></returns>
        public static Dictionary<string, EmployeeTask> SearchEmployeeTask(EmployeeTaskSearchCondition employeeTaskSearchCondition)
        {
            IEmployeeTaskService employeeTaskService = ServiceLocator.Resolve<IEmployeeTaskService>();
            return employeeTaskService.SearchEmployeeTask(employeeTaskSearchCondition);
        }

        /// <summary>
        /// Function to get EmployeeTask by EmployeeTaskId
        /// </summary>
        /// <param name="employeeTaskId">Guid employeeTaskId</param>
        /// <returns>EmployeeTask</returns>
        public static EmployeeTask GetEmployeeTaskById(string tenantId, Guid employeeTaskId)
        {
            // Here tenantId comes first, while DeleteEmployeeTask takes the id first and the
            // tenant second. Mixing up the order still compiles only because the types differ.
            IEmployeeTaskService employeeTaskService = ServiceLocator.Resolve<IEmployeeTaskService>();
            return employeeTaskService.GetEmployeeTaskById(tenantId, employeeTaskId);
        }

        /// <summary>
        /// Function to assign Task
        /// </summary>
        /// <param name="employeeTask">employee Task Details</param>
        /// <returns>Guid id</returns>
        public static Guid AssignTask(EmployeeTask employeeTask)
        {
            // Returns the new id that the service generates, not any Id already set on
            // employeeTask.
            IEmployeeTaskService employeeTaskService = ServiceLocator.Resolve<IEmployeeTaskService>();
            return employeeTaskService.AssignTask(employeeTask);
        }

        /// <summary>
        /// Function to update task status
        /// </summary>
        /// <param name="employeeTask">employee task details</param>
        public static void UpdateTaskStatus(EmployeeTask employeeTask)
        {
            IEmployeeTaskService employeeTaskService = ServiceLocator.Resolve<IEmployeeTaskService>();
            employeeTaskService.UpdateTaskStatus(employeeTask);
        }

        /// <summary>
        /// Function to delete employee task details
        /// </summary>
        /// <param name="employeeTaskId">employee task id</param>
        /// <param name="tenantId">tenant id</param>
        public static void DeleteEmployeeTask(Guid employeeTaskId, string tenantId)
        {
            IEmployeeTaskService employeeTaskService = ServiceLocator.Resolve<IEmployeeTaskService>();
            employeeTaskService.DeleteEmployeeTask(employeeTaskId, tenantId);
        }
    }
}
