/*
 * Creates, updates, deletes and looks up project tasks for the current user's tenant. Each write
 * checks the task's fields, then the user's tenant privilege, then works through an
 * IProjectTaskDAL resolved per call, and then calls ProjectCachingService.RemoveProjectFromCache
 * for the task's project. Search and list reads take the task list from a Project returned by
 * IProjectService, while a lookup by Id goes straight to the DAL. Entity validation and database
 * exceptions are passed to ExceptionService and rethrown as ProjectManagementException with the
 * original as inner exception; other exceptions raised inside the try blocks reach the caller
 * unwrapped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Validation;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CelloSaaS.DAL;
using CelloSaaS.Library;
using CelloSaaS.Library.DataAccessLayer;
using CelloSaaS.ServiceProxies.AccessControlManagement;
using ProjectManagement.DAL;
using ProjectManagement.Model;
using ProjectManagement.ServiceContracts;
using CelloSaaS.Library.Helpers;
using CelloSaaS.Services;


namespace ProjectManagement.Services
{
    /// <summary>
    /// Project Task Service
    /// </summary>
    internal class ProjectTaskService : BaseService, IProjectTaskService
    {
        #region Public Methods

        /// <summary>
        /// Add new project task
        /// </summary>
        /// <param name="projectTask">Project Task</param>
        /// <returns>Project Task Identifier</returns>
        public Guid AddProjectTask(ProjectTask projectTask)
        {
            Guard.Null("ProjectTask", projectTask, false);

            // Validation runs before the privilege check, so bad input gives ArgumentException
            // even to a user without the privilege. For a new task the lower bound is today: a
            // StartDate of yesterday fails.
            ValidateProjectTask(projectTask, DateTime.Now);

            // The privilege is checked against UserIdentity's tenant, not projectTask.TenantId.
            if (!AccessControlProxy.CheckTenantAccessPrivilege(UserIdentity.UserId,
                "Add_ProjectTask", UserIdentity.TenantID))
            {
                throw new UnauthorizedAccessException("You do not have permission to create Task!");
            }

            try
            {
                var objDal = DALImplementationFactory.Resolve<IProjectTaskDAL>();

                // The caller's Id is passed before a new one is assigned, the same arguments
                // UpdateProjectTask passes.
                if (objDal.CheckDuplicateProjectTaskName(projectTask.Id, projectTask.TaskName, projectTask.ProjectId))
                {
                    // Only DbEntityValidationException and DbException are caught below, so this
                    // exception reaches the caller as is.
                    throw new DuplicateProjectTaskName("Task name is already exists.");
                }

                // Any Id the caller set is replaced, and CreatedOn is stamped here rather than
                // taken from input.
                projectTask.Id = Guid.NewGuid();
                projectTask.CreatedOn = DateTime.Now;

                objDal.Create(new DataCreateRequest(projectTask));

                // Runs only after Create returns; if Create throws, this call is skipped.
                ProjectCachingService.RemoveProjectFromCache(projectTask.ProjectId, projectTask.TenantId);

                return projectTask.Id;
            }
            catch (DbEntityValidationException ex)
            {
                ExceptionService.HandleException(ex);
                // The wrapped exception keeps the database error as its inner exception so callers
                // see one exception type.
                throw new ProjectManagementException("Exception while creating new task.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while creating new task.", ex);
            }
        }

        /// <summary>
        /// Updates Project Task detail
        /// </summary>
        /// <param name="projectTask">Project Task</param>
        public void UpdateProjectTask(ProjectTask projectTask)
        {
            Guard.Null("ProjectTask", projectTask, false);
            Guard.NullGuid("ProjectTaskID", projectTask.Id, true);

            // The stored task is read with UserIdentity's tenant to get its current start date.
            ProjectTask existingProjectTask = GetProjectTaskById(projectTask.Id, UserIdentity.TenantID);

            // The stored start date becomes the lower bound, so a task that began earlier can keep
            // a past start date. Example: stored start on the 1st, today the 10th; a new start of
            // the 5th passes because it is not before the 1st. With no stored task or no stored
            // start date, today is the bound.
            DateTime startDate = (existingProjectTask != null && existingProjectTask.StartDate.HasValue)
                ? existingProjectTask.StartDate.Value
                : DateTime.Now;

            ValidateProjectTask(projectTask, startDate);

            if (!AccessControlProxy.CheckTenantAccessPrivilege(UserIdentity.UserId,
                "Edit_ProjectTask", UserIdentity.TenantID))
            {
                throw new UnauthorizedAccessException("You do not have permission to update Task!");
            }

            try
            {
                var objDal = DALImplementationFactory.Resolve<IProjectTaskDAL>();

                if (objDal.CheckDuplicateProjectTaskName(projectTask.Id, projectTask.TaskName, projectTask.ProjectId))
                {
                    throw new DuplicateProjectTaskName("Task name is already exists");
                }

                projectTask.UpdatedOn = DateTime.Now;
                // Identifier is set to the Id string, the same key passed to the update request.
                projectTask.Identifier = projectTask.Id.ToString();
                objDal.Update(new DataUpdateRequest(projectTask.Id.ToString(), projectTask));

                // The cache call uses the tenant on the incoming task, not UserIdentity's.
                ProjectCachingService.RemoveProjectFromCache(projectTask.ProjectId, projectTask.TenantId);
            }
            catch (DbEntityValidationException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while updating task.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while updating task.", ex);
            }
        }

        /// <summary>
        /// Deletes the project task detail
        /// </summary>
        /// <param name="projectTaskId">Project Task Identifier</param>
        /// <param name="tenantId">Tenant Identifier</param>
        public void DeleteProjectTask(Guid projectTaskId, string tenantId)
        {
            Guard.NullGuid("projectTaskId", projectTaskId, true);
            Guard.NullOrEmpty("tenantId", tenantId, true);

            if (!AccessControlProxy.CheckTenantAccessPrivilege(UserIdentity.UserId,
                "Delete_ProjectTask", UserIdentity.TenantID))
            {
                throw new UnauthorizedAccessException("You do not have permission to delete the Task!");
            }

            try
            {
                var objDal = DALImplementationFactory.Resolve<IProjectTaskDAL>();

                // The assignment check comes before the fetch, so a referenced task is refused
                // even if the fetch would find nothing; this exception is not wrapped.
                if (objDal.IsProjectTaskReferred(projectTaskId))
                {
                    throw new ProjectTaskReferredException("You can't delete the project task because it is assigned to employee.");
                }

                // The stored record supplies the project Id for the cache call and goes into the
                // delete request.
                ProjectTask projectTaskDetail = GetProjectTaskById(projectTaskId, tenantId);

                if (projectTaskDetail == null)
                {
                    throw new ArgumentException("Project Task details are not available.");
                }
                // The project Id is kept before the delete so the cache call after it still has
                // it.
                var projectID = projectTaskDetail.ProjectId;

                objDal.Delete(new DataDeleteRequest(projectTaskId.ToString(), projectTaskDetail, tenantId));

                ProjectCachingService.RemoveProjectFromCache(projectID, tenantId);
            }
            catch (DbEntityValidationException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while deleting task details.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while deleting task details.", ex);
            }
        }

        /// <summary>
        /// Searches the Project Task for the specified Project ProjectTaskSearchCondition
        /// </summary>
        /// <param name="projectTaskSearchCondition">ProjectTaskSearchCondition</param>
        /// <returns>Project Tasks</returns>
        public Dictionary<string, ProjectTask> SearchProjectTasks(ProjectTaskSearchCondition projectTaskSearchCondition)
        {
            Guard.Null("projectTaskSearchCondition", projectTaskSearchCondition, false);

            if (!AccessControlProxy.CheckTenantAccessPrivilege(UserIdentity.UserId, "Search_ProjectTask", UserIdentity.TenantID))
            {
                throw new UnauthorizedAccessException("You do not have permission to search the Task!");
            }

            try
            {
                // Tasks come from the project object, with the project and tenant taken from the
                // search condition.
                Project project = ServiceLocator.Resolve<IProjectService>().GetProjectById(projectTaskSearchCondition.ProjectId, projectTaskSearchCondition.TenantId);

                // A missing project or one with no tasks gives null, not an empty dictionary.
                if (project != null && project.ProjectTasks != null && project.ProjectTasks.Count > 0)
                {
                    IEnumerable<ProjectTask> projectTasks = project.ProjectTasks;

                    if (!string.IsNullOrWhiteSpace(projectTaskSearchCondition.ProjectTaskName))
                    {
                        // string.Contains is case-sensitive here: "Design" does not match a task
                        // named "design review".
                        projectTasks = projectTasks.Where(c => c.TaskName.Contains(projectTaskSearchCondition.ProjectTaskName));
                    }

                    if (projectTaskSearchCondition.projectTaskIds != null && projectTaskSearchCondition.projectTaskIds.Count > 0)
                    {
                        // When both filters are set they combine as AND; both run only when
                        // ToDictionary enumerates.
                        projectTasks = projectTasks.Where(c => projectTaskSearchCondition.projectTaskIds.Contains(c.Id));
                    }

                    // Filters that remove every task give an empty dictionary rather than null.
                    // Keys are Id strings, and two tasks with the same Id would make ToDictionary
                    // throw ArgumentException.
                    return projectTasks.ToDictionary<ProjectTask, string, ProjectTask>(c => c.Id.ToString(), c => c);
                }

                return null;

            }
            catch (DbEntityValidationException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while getting project task list based on the project task search condition.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while getting project task list based on the project task search condition.", ex);
            }
        }

        /// <summary>
        /// Get Project Task Detail
        /// </summary>
        /// <param name="projectTaskId">Project Task Identifier</param>
        /// <param name="tenantId">Tenant Identifier</param>
        /// <returns>Project Task Detail</returns>
        public ProjectTask GetProjectTaskById(Guid projectTaskId, string tenantId)
        {
            Guard.NullGuid("ProjectTaskId", projectTaskId, false);
            // tenantId is checked but not sent to the DAL; the fetch below is keyed on the task Id
            // alone.
            Guard.NullOrEmpty("tenantId", tenantId, false);

            try
            {
                var objDal = DALImplementationFactory.Resolve<IProjectTaskDAL>();

                // Returns whatever the DAL gives for that Id; UpdateProjectTask and
                // DeleteProjectTask treat null as not found.
                return objDal.Fetch(new DataFetchRequest(projectTaskId.ToString()));
            }
            catch (DbEntityValidationException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while fetching project task based on the projectTask Identifier.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while fetching project task based on the projectTask Identifier.", ex);
            }
        }
        /// <summary>
        /// GetProjectTask By EmployeeId
        /// </summary>
        public Dictionary<string, ProjectTask> GetProjectTaskByEmployee(string employeeId, Guid projectId, string tenantId)
        {
            Guard.NullOrEmpty("EmployeeId", employeeId, true);
            Guard.NullOrEmpty("tenantId", tenantId, true);
            Guard.NullGuid("projectId", projectId, true);

            // Uses the same privilege name as SearchProjectTasks.
            if (!AccessControlProxy.CheckTenantAccessPrivilege(UserIdentity.UserId, "Search_ProjectTask", UserIdentity.TenantID))
            {
                throw new UnauthorizedAccessException("You do not have permission to view the Task!");
            }

            try
            {
                // Assignments are searched by employee and tenant only; the project filter is
                // applied afterwards in memory.
                Dictionary<string, EmployeeTask> employeeTask = ServiceLocator.Resolve<IEmployeeTaskService>().SearchEmployeeTask( new EmployeeTaskSearchCondition{
                    EmployeeId = employeeId,
                    TenantId = tenantId
                });
                // The employee's assignments are found by employee and tenant; only the tasks of
                // the given project are kept.
                if (employeeTask != null && employeeTask.Count > 0 && employeeTask.Values.Count > 0)
                {
                    // Distinct drops repeated ProjectTask entries by the type's equality; if two
                    // kept entries still share an Id, ToDictionary throws ArgumentException.
                    // Assignments that exist but none in this project give an empty dictionary,
                    // while no assignments give null.
                    return employeeTask.Values.Select(c => c.ProjectTask)
                        .Where(c => c.ProjectId == projectId)
                        .Distinct()
                        .ToDictionary<ProjectTask, string, ProjectTask>(c => c.Id.ToString(), c => c);
                }

                return null;

            }
            catch (DbEntityValidationException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while fetching project task list based on the employee Identifier.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while fetching project task list  based on the employee Identifier.", ex);
            }
        }

        /// <summary>
        /// Gets the task ids by project id.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="tenantId">The tenant id.</param>
        /// <returns>Collection of task id's</returns>
        public List<Guid> GetTaskIdsByProjectId(Guid projectId, string tenantId)
        {
            // Only projectId is guarded; tenantId goes to GetProjectById unchecked.
            Guard.NullGuid("ProjectId", projectId, false);

            try
            {
                Project project = ServiceLocator.Resolve<IProjectService>().GetProjectById(projectId, tenantId);

                if (project != null && project.ProjectTasks != null && project.ProjectTasks.Count > 0)
                {
                    // Ids follow the order of the project's task list.
                    return project.ProjectTasks.Select(c => c.Id).ToList();
                }

                // Callers get null, not an empty list, when the project is missing or has no
                // tasks.
                return null;

            }
            catch (DbEntityValidationException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while fetching project task id list based on the projectId Identifier.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while fetching project task id list based on the projectId Identifier.", ex);
            }
        }

        /// <summary>
        /// Gets the project task by project ids.
        /// </summary>
        /// <param name="projectIds">The project ids.</param>
        /// <param name="tenantId">The tenant id.</param>
        public Dictionary<Guid, List<Guid>> GetProjectTaskByProjectIds(List<Guid> projectIds, string tenantId)
        {

            Guard.NullOrEmptyEnumerable<Guid>("ProjectID", projectIds, false);
            Guard.NullOrEmpty("TenantID", tenantId, false);

            try
            {
                // All requested projects are fetched in one search rather than one call per Id.
                Dictionary<string, Project> projects = ServiceLocator.Resolve<IProjectService>().SearchProject(new ProjectSearchCondition
                {
                    ProjectIds = projectIds,
                    TenantId = tenantId
                });

                if (projects != null && projects.Count > 0)
                {
                    var projectTasks = new Dictionary<Guid, List<Guid>>();

                    // Projects without tasks are left out. Example: ids A and B, A with tasks t1
                    // and t2, B with none, gives {A: [t1, t2]}.
                    foreach (var project in projects.Values)
                    {
                        List<Guid> taskIds = null;
                        if (project != null && project.ProjectTasks != null && project.ProjectTasks.Count > 0)
                        {
                            taskIds = project.ProjectTasks.Select(c => c.Id).ToList();
                        }
                        if (taskIds != null && taskIds.Count > 0)
                        {
                            // Assigning through the indexer means a project seen twice keeps the
                            // last list instead of throwing.
                            projectTasks[project.Id] = taskIds;
                        }
                    }
                    // May be an empty dictionary when projects were found but none had tasks; null
                    // is returned only when the search found no projects.
                    return projectTasks;
                }

                return null;

            }
            catch (DbEntityValidationException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while fetching project task  list based on the projectId Identifiers.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex);
                throw new ProjectManagementException("Exception while fetching project task  list based on the projectId Identifiers", ex);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Validates ProjectTask
        /// </summary>
        /// <param name="projectTask">ProjectTask</param>        
        /// <param name="startDate">Project start date</param>        
        /// <exception cref="ArgumentException">Throws when the Task Name is empty</exception>
        /// <exception cref="ArgumentException">Throws when the ProjectIdentifier is null or empty</exception>
        /// <exception cref="ArgumentException">Throws when the start date is null or empty</exception>
        /// <exception cref="ArgumentException">Throws when the end date is null or empty</exception>
        private void ValidateProjectTask(ProjectTask projectTask, DateTime startDate)
        {
            // Name and project are required for both add and update.
            Guard.NullOrEmpty("ProjectTask.TaskName", projectTask.TaskName, true);
            Guard.NullGuid("ProjectTask.ProjectId", projectTask.ProjectId, true);

            // Start is compared by date only, so a start of today at 08:00 passes when called at
            // 15:00 with today as the bound. The MinValue test also rejects an unset DateTime.
            if (projectTask.StartDate == null || projectTask.StartDate.Value.Date == DateTime.MinValue.Date || projectTask.StartDate.Value.Date < startDate.Date)
            {
                throw new ArgumentException("Please select valid start date!");
            }

            // End is compared with the full start DateTime, not the date: a start at 10:00 and end
            // at 09:00 on the same day fails, an end at 11:00 passes, and equal values fail.
            if (projectTask.EndDate == null || projectTask.EndDate.Value.Date == DateTime.MinValue.Date || projectTask.StartDate >= projectTask.EndDate)
            {
                throw new ArgumentException("Please select valid end date!");
            }
        }

        #endregion
    }
}
