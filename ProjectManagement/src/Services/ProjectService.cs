/*
 * Runs the business rules for projects: add, update, delete, search, and fetching a single project
 * by id, by owner or through an employee's tasks. Each public method checks its arguments with
 * Guard, then asks the access-control proxy whether the current user holds a named privilege. It
 * then resolves a DAL from the factory and makes the data call. Add and delete put the metering
 * change and the data write in one read-committed transaction scope. Single-project reads go
 * through a cache that update and delete clear, and add and update share ValidateProject. Database
 * and license errors are logged and rethrown wrapped in ProjectManagementException.
 */
namespace ProjectManagement.Services
{
    #region Using Directives

    using CelloSaaS.Library;
    using CelloSaaS.Library.DataAccessLayer;
    using CelloSaaS.Library.Exceptions;
    using CelloSaaS.ServiceContracts.LicenseManagement;
    using CelloSaaS.ServiceProxies.AccessControlManagement;
    using CelloSaaS.ServiceProxies.LicenseManagement;
    using CelloSaaS.Services;
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data.Entity.Validation;
    using System.Linq;
    using System.Transactions;
    using DAL;
    using Helper;
    using Model;
    using ServiceContracts;
    using CelloSaaS.DAL;

    #endregion

    /// <summary>
    /// This class provides Business Implementation for the project management to perform CRUD and other search based activities
    /// </summary>
    class ProjectService : BaseService, IProjectService
    {
        #region ProjectService Implementation

        #region CRUD

        /// <summary>
        /// Adds the project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <returns>project identifier</returns>
        public Guid AddProject(ProjectManagement.Model.Project project)
        {
            // Guard for null project.
            Guard.Null("Project", project, false);
            
            // Validate project
            this.ValidateProject(project, DateTime.Now);

            // Check privilege
            if (!AccessControlProxy.CheckTenantAccessPrivilege(UserIdentity.UserId, "Add_Project", UserIdentity.TenantID))
            {
                // Validation runs before this privilege check, so a project with bad dates fails
                // with an argument error even for a user who lacks the Add_Project privilege.
                throw new UnauthorizedAccessException("You do not have permission to add Project!");
            }

            try
            {
                // The DAL is resolved on each call rather than kept in a field, so whatever
                // implementation the factory holds at call time is used.
                IProjectDAL projectDAL =
                    DALImplementationFactory.Resolve<IProjectDAL>();

                // Check duplicate for project name
                if (projectDAL.CheckDuplicateProjectName(project.Id, project.ProjectName, project.TenantId))
                {
                    // The duplicate check runs before the transaction opens and before the new id
                    // is assigned, so it receives whatever Id the caller put on the project.
                    throw new DuplicateProjectNameException("Project name is already exists.");
                }
                // Stays Guid.Empty when the meter increment returns false. In that case nothing is
                // created, the scope still completes, and the caller gets Guid.Empty instead of an
                // exception.
                Guid projectId = Guid.Empty;
                TransactionOptions tos = new TransactionOptions();
                tos.IsolationLevel = IsolationLevel.ReadCommitted;
                // Required joins an ambient transaction if the caller has one and starts a new one
                // otherwise. If Create throws before Complete, the scope is disposed uncompleted
                // and work enlisted in it is rolled back.
                using (TransactionScope voTran = new TransactionScope(TransactionScopeOption.Required, tos))
                {
                    // Increment Metering Usage
                    if (MeteringProxy.IncrementMeterUsage(UserIdentity.TenantID, "ProjectUsage", 1))
                    {
                        // Assign unique identifier to project.
                        project.Id = Guid.NewGuid();

                        // Assigning the current time
                        project.CreatedOn = System.DateTime.Now;

                        // Create project details
                        projectDAL.Create(new DataCreateRequest(project));

                        // Get Project Id.
                        projectId = project.Id;
                    }
                    // Complete has to come before leaving the using block. Returning from inside
                    // is fine because the return value is taken first and Dispose then commits.
                    voTran.Complete();
                    return projectId;
                }
            }
            catch (LicenseLimitException licEx)
            {
                // Placed ahead of the general LicenseException handler so a breached limit gets
                // its own message. Every handler here logs through ExceptionService and rethrows a
                // ProjectManagementException that keeps the caught exception as its inner
                // exception.
                ExceptionService.HandleException(licEx, null);
                throw new ProjectManagementException("Project usage limit was exceeded.", licEx);
            }
            catch (CelloSaaS.ServiceContracts.LicenseManagement.LicenseException ex)
            {
                ExceptionService.HandleException(ex, null);
                throw new ProjectManagementException("Exception while increment metering details.", ex);
            }
            catch (DbEntityValidationException ex)
            {
                // Entity validation failures from the data layer are reported with the same
                // message as DbException failures, so callers can tell them apart only by the
                // inner exception.
                ExceptionService.HandleException(ex, null);
                throw new ProjectManagementException("Exception while adding project details.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex, null);
                throw new ProjectManagementException("Exception while adding project details.", ex);
            }
        }

        /// <summary>
        /// Updates the project.
        /// </summary>
        /// <param name="project">The project.</param>
        public void UpdateProject(ProjectManagement.Model.Project project)
        {
            // Guard for null project.
            Guard.Null("Project", project, false);
            // Unlike add, where the id is generated, update needs the id the caller already holds.
            Guard.NullGuid("ProjectId", project.Id, true);

            // The stored project is read, through the cache, so the start-date rule compares
            // against the saved start date instead of today. For example, a project saved with
            // StartDate 1 March can keep 1 March on an update made in April, but 28 February is
            // rejected. If no stored project is found, today is used, as in add.
            ProjectManagement.Model.Project oldProject = GetProjectById(project.Id, UserIdentity.TenantID);
            DateTime startDate = oldProject != null ? oldProject.StartDate : DateTime.Now;

            // Validate project
            this.ValidateProject(project, startDate);

            // Check privilege
            if (!AccessControlProxy.CheckTenantAccessPrivilege(UserIdentity.UserId, "Edit_Project", UserIdentity.TenantID))
            {
                throw new UnauthorizedAccessException("You do not have permission to update the Project!");
            }

            try
            {
                IProjectDAL projectDAL = DALImplementationFactory.Resolve<IProjectDAL>();

                // Check duplicate for projectname
                if (projectDAL.CheckDuplicateProjectName(project.Id, project.ProjectName, project.TenantId))
                {
                    throw new DuplicateProjectNameException("The project name is already exists.");
                }

                // The timestamp is set here on the server side and overwrites any UpdatedOn the
                // caller supplied.
                project.UpdatedOn = DateTime.Now;
                projectDAL.Update(new DataUpdateRequest(project.Id.ToString(), project));
                // The cache entry is evicted only after the update succeeds, so the next
                // GetProjectById reloads the project and its tasks from the DAL. If Update throws,
                // the cached copy is left in place.
                ProjectCachingService.RemoveProjectFromCache(project.Id, project.TenantId);
            }
            catch (DbEntityValidationException ex)
            {
                ExceptionService.HandleException(ex, null);
                throw new ProjectManagementException("Exception while updating project details.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex, null);
                throw new ProjectManagementException("Exception while updating project details.", ex);
            }
        }

        /// <summary>
        /// Deletes the project.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="tenantId">The tenant id.</param>
        public void DeleteProject(Guid projectId, string tenantId)
        {
            // Guard for null project identifier and tenant identifier
            Guard.NullGuid("ProjectId", projectId, true);
            // The caller's tenantId drives the privilege check, the fetch, the delete and the
            // cache eviction. The metering call below uses the current user's tenant instead.
            Guard.NullOrEmpty("tenantId", tenantId, true);

            // Check privilege
            if (!AccessControlProxy.CheckTenantAccessPrivilege(UserIdentity.UserId, "Delete_Project", tenantId))
            {
                throw new UnauthorizedAccessException("You do not have permission to delete Project!");
            }

            try
            {
                IProjectDAL projectDAL = DALImplementationFactory.Resolve<IProjectDAL>();

                // Before delete project, need to check task available for this project.
                bool referred = projectDAL.IsProjectReferred(projectId);
                // A project that still has tasks is refused before anything is fetched or any
                // meter is changed.
                if (referred)
                {
                    throw new ProjectReferredException("You can't delete project because it has tasks.");
                }
                // Fetching through GetProjectById may fill the cache just before the eviction
                // below. The loaded entity is handed to the delete request.
                ProjectManagement.Model.Project projectDetails = this.GetProjectById(projectId, tenantId);
                if (projectDetails == null)
                {
                    throw new ArgumentException("Project details not available.");
                }

                TransactionOptions tos = new TransactionOptions();
                tos.IsolationLevel = IsolationLevel.ReadCommitted;
                // Same transaction pattern as AddProject: the meter decrement, the delete and the
                // eviction all happen inside the scope.
                using (TransactionScope voTran = new TransactionScope(TransactionScopeOption.Required, tos))
                {
                    // Decrement Metering Usage
                    if (MeteringProxy.DecrementMeterUsage(UserIdentity.TenantID, "ProjectUsage", 1))
                    {
                        // When the decrement returns false, nothing is deleted or evicted, no
                        // error is raised, and the method returns normally.
                        projectDAL.Delete(new DataDeleteRequest(projectId.ToString(), projectDetails, tenantId));
                        ProjectCachingService.RemoveProjectFromCache(projectId, tenantId);
                    }

                    voTran.Complete();
                }
            }
            catch (LicenseLimitException licEx)
            {
                ExceptionService.HandleException(licEx, null);
                throw new ProjectManagementException("Project usage limit was exceeded.", licEx);
            }
            catch (CelloSaaS.ServiceContracts.LicenseManagement.LicenseException ex)
            {
                ExceptionService.HandleException(ex, null);
                throw new ProjectManagementException("Exception while decrement metering details.", ex);
            }
            catch (DbEntityValidationException ex)
            {
                ExceptionService.HandleException(ex, null);
                throw new ProjectManagementException("Exception while deleting project details.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex, null);
                throw new ProjectManagementException("Exception while deleting project details.", ex);
            }
        }

        #endregion

        #region Search

        /// <summary>
        /// Searches the project.
        /// </summary>
        /// <param name="projectSearchCondition">The ProjectSearch condition.</param>
        /// <returns>Search results based on the projectSearchCondition</returns>
        public Dictionary<string, ProjectManagement.Model.Project> SearchProject(ProjectManagement.Model.ProjectSearchCondition projectSearchCondition)
        {
            // Guard for null projectSearchCondition
            Guard.Null("ProjectSerachCondition", projectSearchCondition, false);

            // Check privilege
            if (!AccessControlProxy.CheckTenantAccessPrivilege(UserIdentity.UserId, "Search_Project", UserIdentity.TenantID))
            {
                throw new UnauthorizedAccessException("You do not have permission to View the Project List!");
            }

            try
            {
                IProjectDAL projectDAL =
                    DALImplementationFactory.Resolve<IProjectDAL>();
                // The result is keyed by string, as the DAL returns it. The Project objects in it
                // are modified in place below before being returned.
                Dictionary<string, ProjectManagement.Model.Project> projects =
                        projectDAL.Search(new DataSearchRequest(projectSearchCondition));
                if (projects == null || projects.Count < 1)
                {
                    // A null or empty result is turned into null, so callers must test for null
                    // rather than checking Count.
                    return null;
                }

                // Collects the owner ids, skipping blank ones. Duplicates are kept, so the lookup
                // may receive the same id more than once.
                var projectOwnerIds = projects.Values.Where(c => !string.IsNullOrWhiteSpace(c.ProjectOwner)).Select(c => c.ProjectOwner).ToArray();

                if (projectOwnerIds != null && projectOwnerIds.Count() > 0)
                {
                    // Maps user ids to user names in one call for all projects instead of one call
                    // per project.
                    var projectOwners = ProjectHelper.GetUserNameByUserIds(projectOwnerIds);

                    if (projectOwners != null && projectOwners.Count > 0)
                    {
                        foreach (var project in projects.Values)
                        {
                            // Replaces each project's owner id with the matching name. An owner
                            // missing from the map, including a blank one, becomes null: with
                            // owners u1 and u2 and a map holding only u1 → "A", the first gets "A"
                            // and the second null. If the lookup returns null or empty, every id
                            // is left as it was.
                            project.ProjectOwner = projectOwners.Where(c => c.Key.Equals(project.ProjectOwner)).Select(c => c.Value).FirstOrDefault();
                        }
                    }
                }

                return projects;
            }
            catch (DbEntityValidationException ex)
            {
                ExceptionService.HandleException(ex, null);
                throw new ProjectManagementException("Exception while getting project list based on the project search condition.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex, null);
                throw new ProjectManagementException("Exception while getting project list based on the project search condition.", ex);
            }
        }

        /// <summary>
        /// Has no privilege check, which lets other methods here call it after running their own
        /// check. The cache is read first and filled on a miss.
        /// </summary>
        public ProjectManagement.Model.Project GetProjectById(Guid projectId, string tenantId)
        {
            Guard.NullGuid("id", projectId, false);
            Guard.NullOrEmpty("tenantId", tenantId, false);
            try
            {
                //get from cache
                ProjectManagement.Model.Project project = ProjectCachingService.GetProjectFromCache(projectId, tenantId);
                // On a cache miss the project is fetched, its tasks are attached and the result is
                // cached. A project that isn't found is not cached, so repeated lookups of a
                // missing id reach the DAL each time.
                if (project == null)
                {
                    IProjectDAL projectDAL = DALImplementationFactory.Resolve<IProjectDAL>();
                    project = projectDAL.Fetch(new DataFetchRequest(projectId.ToString()));
                    if (project != null)
                    {
                        IProjectTaskDAL projectTaskDAL = DALImplementationFactory.Resolve<IProjectTaskDAL>();
                        // Tasks are found by ProjectId alone and become part of the cached object,
                        // which is why the update and delete paths must evict it.
                        Dictionary<string, ProjectManagement.Model.ProjectTask> projectTasks = projectTaskDAL.Search(new DataSearchRequest(new Model.ProjectTaskSearchCondition { ProjectId = project.Id }));
                        // ProjectTasks is null, not an empty list, when the task search returns
                        // null.
                        project.ProjectTasks = projectTasks != null ? projectTasks.Values.ToList() : null;
                        //Add project to cache
                        ProjectCachingService.AddProjectToCache(projectId, tenantId, project);
                    }
                }
                return project;
            }
            catch (DbEntityValidationException ex)
            {
                ExceptionService.HandleException(ex, null);
                throw new ProjectManagementException("Exception while getting project details based on the project identifier.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex, null);
                throw new ProjectManagementException("Exception while getting project details based on the project identifier.", ex);
            }
        }

        /// <summary>
        /// Gets the project details by employee identifier.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="tenantId">The tenant id.</param>
        /// <returns>Projects of the employee's tasks</returns>
        public Dictionary<string, ProjectManagement.Model.Project> GetProjectDetailsByEmployeeId(string employeeId, string tenantId)
        {
            Guard.NullOrEmpty("EmployeeId", employeeId, false);
            Guard.NullOrEmpty("tenantId", tenantId, false);
            // Check privilege
            if (!AccessControlProxy.CheckTenantAccessPrivilege(UserIdentity.UserId, "Search_Project", tenantId))
            {
                throw new UnauthorizedAccessException("You do not have permission to View the Project List!");
            }

            try
            {
                // Goes through the employee task service located at run time rather than a DAL, so
                // that service's own rules apply to the task search.
                IEmployeeTaskService employeeTaskService = ServiceLocator.Resolve<IEmployeeTaskService>();
                Dictionary<string, ProjectManagement.Model.EmployeeTask> employeeTasks = employeeTaskService.SearchEmployeeTask(new Model.EmployeeTaskSearchCondition { EmployeeId = employeeId, TenantId = tenantId });
                if (employeeTasks == null || employeeTasks.Count < 1)
                {
                    return null;
                }
                // Keeps only tasks in the requested tenant, takes each task's project id and
                // removes repeats. For example, tasks in projects P1, P1 and P2 give [P1, P2].
                List<Guid> projectIds = employeeTasks.Where(c => c.Value.TenantId == tenantId).Select(c => c.Value.ProjectTask.ProjectId).Distinct().ToList();
                if (projectIds == null || projectIds.Count < 1)
                {
                    // Reached when every returned task belongs to another tenant, since the list
                    // is built by ToList and is never null.
                    return null;
                }
                // Hands off to SearchProject with only ProjectIds set. That call repeats the
                // Search_Project check against the current user's tenant and replaces owner ids
                // with names.
                return this.SearchProject(new Model.ProjectSearchCondition { ProjectIds = projectIds});
            }
            catch (DbEntityValidationException ex)
            {
                ExceptionService.HandleException(ex, null);
                throw new ProjectManagementException("Exception while getting project details based on the employee identifier.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex, null);
                throw new ProjectManagementException("Exception while getting project details based on the employee identifier.", ex);
            }
        }

        /// <summary>
        /// Gets project identifier/identifiers based project owner.
        /// </summary>
        /// <param name="projectOwner">The project owner.</param>
        /// <param name="tenantId">The tenant id.</param>
        /// <returns>Project identifier/identifiers</returns>
        public List<Guid> GetProjectbyProjectOwner(string projectOwner, string tenantId)
        {
            Guard.NullOrEmpty("ProjectOwner", projectOwner, false);
            Guard.NullOrEmpty("tenantId", tenantId, false);
            // Check privilege
            if (!AccessControlProxy.CheckTenantAccessPrivilege(UserIdentity.UserId, "Search_Project", tenantId))
            {
                throw new UnauthorizedAccessException("You do not have permission to View the Project DashBoard!");
            }

            try
            {
                IProjectDAL projectDAL = DALImplementationFactory.Resolve<IProjectDAL>();

                // The DAL's list of ids is returned as it comes, with no cache and no owner-name
                // lookup.
                return projectDAL.GetProjectbyProjectOwner(projectOwner, tenantId);

            }
            catch (DbEntityValidationException ex)
            {
                ExceptionService.HandleException(ex, null);
                throw new ProjectManagementException("Exception while getting project ids based on the project owner.", ex);
            }
            catch (DbException ex)
            {
                ExceptionService.HandleException(ex, null);
                throw new ProjectManagementException("Exception while getting project ids based on the project owner.", ex);
            }
        }

        #endregion

        #region Private Helper

        /// <summary>
        /// Validates the project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="startDate">The earliest allowed start date.</param>
        private void ValidateProject(ProjectManagement.Model.Project project, DateTime startDate)
        {
            // Add and update both require the name, owner and type to be present before any
            // privilege or database work.
            Guard.NullOrEmpty("project.ProjectName", project.ProjectName, true);
            Guard.NullOrEmpty("project.ProjectOwner", project.ProjectOwner, true);
            Guard.NullOrEmpty("project.Type", project.Type, true);
            Guard.NullOrEmpty("project.ProjectName", project.ProjectName, true);
            Guard.NullOrEmpty("project.ProjectName", project.ProjectName, true);
            // A StartDate equal to DateTime.MinValue counts as unset and skips this rule.
            // Otherwise only the date parts are compared: with startDate on 10 May, 9 May 23:00 is
            // rejected and 10 May 00:00 passes.
            if (project.StartDate != DateTime.MinValue.Date && project.StartDate.Date < startDate.Date)
            {
                throw new ArgumentException("Please select valid start date!");
            }

            // Skipped when EndDate is null or MinValue. Unlike the start rule, this compares full
            // date-times, so a start equal to the end fails, while 10 May 09:00 to 10 May 17:00
            // passes. An unset start passes against any real end.
            if ((project.EndDate != null && project.EndDate.Value.Date != DateTime.MinValue.Date && project.StartDate >= project.EndDate))
            {
                throw new ArgumentException("Please select valid end date!");
            }
        }

        #endregion

        #endregion
    }
}
