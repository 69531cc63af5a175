/*
 * Applies privilege checks and business rules to employee task assignments, then passes the work
 * to an IEmployeeTaskDAL resolved fresh on each call. Each method first checks its arguments with
 * Guard. All of them except the fetch by id then ask AccessControlProxy whether the current user
 * holds a named privilege in the user's own tenant, and only after that touch data. Validation and
 * database exceptions go to ExceptionService and are rethrown wrapped in
 * ProjectManagementException. Deletion reuses GetEmployeeTaskById to load the row it removes.
 */
using CelloSaaS.Library;
using CelloSaaS.Library.DataAccessLayer;
using CelloSaaS.ServiceProxies.AccessControlManagement;
using CelloSaaS.Services;
using ProjectManagement.DAL;
using ProjectManagement.Model;
using ProjectManagement.ServiceContracts;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Validation;
namespace ProjectManagement.Services
{
    public class EmployeeTaskService : BaseService, IEmployeeTaskService
    {
        /// <summary>
        /// Method to search employee task:
        /// </summary>
        /// <param name="employeeTaskSearchCondition">employeeTaskSearchCondition search condition values</param>
        /// <returns>Dictionary<string, EmployeeTask></returns>
        public Dictionary<string, EmployeeTask> SearchEmployeeTask(EmployeeTaskSearchCondition employeeTaskSearchCondition)
        {
            Guard.Null("EmployeeTaskSerachCondition", employeeTaskSearchCondition, false);

            // Check if the current user has the search privilege
            if (!AccessControlProxy.CheckTenantAccessPrivilege(UserIdentity.UserId, "Search_EmployeeTask", UserIdentity.TenantID))
            {
                // Thrown before the try block, so it is neither passed to ExceptionService nor
                // wrapped.
                throw new UnauthorizedAccessException("You do not have permission to search employee tasks!");
            }

            try
            {
                IEmployeeTaskDAL employeeTaskDAL = DALImplementationFactory.Resolve<IEmployeeTaskDAL>();
                // The whole condition object goes to the DAL inside a DataSearchRequest, and the
                // returned dictionary comes back without further filtering here.
                return employeeTaskDAL.Search(new CelloSaaS.DAL.DataSearchRequest(employeeTaskSearchCondition));
            }
            catch (DbEntityValidationException ex)
            {
                // Only DbEntityValidationException and DbException are handled. Any other
                // exception, including the rule exceptions this class throws, leaves the method as
                // it is.
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while getting employee task details based on the search condition.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while getting employee task details based on the search condition.", ex);
            }
        }

        /// <summary>
        /// Method to get employeeTask by employee task id:
        /// </summary>
        /// <param name="employeeTaskId">Guid employeeTaskId values</param>
        /// <returns>EmployeeTask</returns>
        public EmployeeTask GetEmployeeTaskById(string tenantId, Guid employeeTaskId)
        {
            Guard.NullGuid("EmployeeTaskId", employeeTaskId, false);
            Guard.NullOrEmpty("tenantId", tenantId, false);

            try
            {
                IEmployeeTaskDAL employeeTaskDAL = DALImplementationFactory.Resolve<IEmployeeTaskDAL>();
                // The fetch is keyed only by the id's string form. DeleteEmployeeTask treats a
                // null result as a missing row.
                return employeeTaskDAL.Fetch(new CelloSaaS.DAL.DataFetchRequest(employeeTaskId.ToString()));
            }
            catch (DbEntityValidationException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while getting employee task details.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while getting employee task details.", ex);
            }
        }

        /// <summary>
        /// Method to assign task to employee:
        /// </summary>
        /// <param name="employeeTask">EmployeeTask values</param>
        /// <returns>Guid id</returns>
        public Guid AssignTask(EmployeeTask employeeTask)
        {
            Guard.Null("EmployeeTask", employeeTask, false);
            Guard.NullGuid("EmployeeTask.ProjectTaskId", employeeTask.ProjectTaskId, true);
            Guard.NullOrEmpty("EmployeeTask.EmployeeId", employeeTask.EmployeeId, true);

            // Check if the current user has the assign privilege
            if (!AccessControlProxy.CheckTenantAccessPrivilege(UserIdentity.UserId, "Assign_Task", UserIdentity.TenantID))
            {
                throw new UnauthorizedAccessException("You do not have permission to Assign Task!");
            }

            try
            {
                IEmployeeTaskDAL employeeTaskDAL = DALImplementationFactory.Resolve<IEmployeeTaskDAL>();
                // The duplicate check receives the incoming Id, the employee id and the project
                // task id. It runs before the Id is replaced below.
                bool taskAssigned = employeeTaskDAL.IsTaskAssigned(employeeTask.Id, employeeTask.EmployeeId, employeeTask.ProjectTaskId);
                if (taskAssigned == true)
                {
                    // Raised inside the try block but caught by neither handler, so callers
                    // receive TaskAssignedException itself rather than a
                    // ProjectManagementException.
                    throw new TaskAssignedException("The given task is already assigned to this employee.");
                }

                // Any Id the caller set is replaced with a new Guid, which is the value returned
                // after Create. CreatedOn uses local time, and every new assignment starts with
                // Status true and TaskStatus "New".
                employeeTask.Id = Guid.NewGuid();
                employeeTask.CreatedOn = DateTime.Now;
                employeeTask.Status = true;
                employeeTask.TaskStatus = "New";

                employeeTaskDAL.Create(new CelloSaaS.DAL.DataCreateRequest(employeeTask));
                return employeeTask.Id;
            }
            catch (DbEntityValidationException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while assign the task to employee.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while assign the task to employee.", ex);
            }
        }

        /// <summary>
        /// Method to update employee task status:
        /// </summary>
        /// <param name="employeeTask">EmployeeTask values</param>
        public void UpdateTaskStatus(EmployeeTask employeeTask)
        {
            Guard.Null("EmployeeTask", employeeTask, false);
            Guard.NullGuid("EmployeeTask.Id", employeeTask.Id, true);

            // Check if the current user has the update privilege
            if (!AccessControlProxy.CheckTenantAccessPrivilege(UserIdentity.UserId, "Update_TaskStatus", UserIdentity.TenantID))
            {
                throw new UnauthorizedAccessException("You do not have permission to update task status!");
            }

            try
            {
                // Only UpdatedOn and Status are set here. TaskStatus and every other field come
                // from the caller's object, which goes to Update keyed by employeeTask.Identifier.
                employeeTask.UpdatedOn = DateTime.Now;
                // Forces Status to true on every status update, even if the caller passed false.
                employeeTask.Status = true;
                IEmployeeTaskDAL employeeTaskDAL = DALImplementationFactory.Resolve<IEmployeeTaskDAL>();
                employeeTaskDAL.Update(new CelloSaaS.DAL.DataUpdateRequest(employeeTask.Identifier, employeeTask));
            }
            catch (DbEntityValidationException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while updating employee task status.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while updating employee task status.", ex);
            }
        }

        /// <summary>
        /// Method to delete employee task: 
        /// </summary>
        /// <param name="employeeTaskId">employeeTaskid, tenantid values</param>
        public void DeleteEmployeeTask(Guid employeeTaskId, string tenantId)
        {
            Guard.NullGuid("employeeTaskId", employeeTaskId, false);
            Guard.NullOrEmpty("tenantId", tenantId, false);

            // Check if the current user has the delete privilege
            if (!AccessControlProxy.CheckTenantAccessPrivilege(UserIdentity.UserId, "Delete_EmployeeTask", UserIdentity.TenantID))
            {
                throw new UnauthorizedAccessException("You do not have permission to delete employee Task!");
            }

            try
            {
                IEmployeeTaskDAL employeeTaskDAL = DALImplementationFactory.Resolve<IEmployeeTaskDAL>();

                // Only an assignment the employee has rejected may be deleted. No row is read or
                // removed otherwise.
                bool taskRejected = employeeTaskDAL.IsTaskRejected(employeeTaskId);
                // The rejection check runs before the row is loaded, so a task that is not
                // rejected is never fetched or deleted. The exception escapes both catch blocks
                // unwrapped.
                if (taskRejected == false)
                {
                    throw new EmployeeTaskDeletedException("You have only permission for delete task which is rejected by employee");
                }

                // Calls the public method on this same instance, so a failing fetch already
                // arrives as a ProjectManagementException carrying the "getting" message.
                EmployeeTask employeeTask = GetEmployeeTaskById(tenantId, employeeTaskId);
                if (employeeTask == null)
                {
                    // Not caught below, so the caller receives the ArgumentException directly.
                    throw new ArgumentException("Employee Task details not available.");
                }
                // The delete request carries the string id, the loaded entity and the tenantId
                // passed in.
                employeeTaskDAL.Delete(new CelloSaaS.DAL.DataDeleteRequest(employeeTaskId.ToString(), employeeTask, tenantId));
            }
            catch (DbEntityValidationException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while deleting the employee task details.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while deleting the employee task details.", ex);
            }
        }
    }
}
