/*
 * Persists and searches ProjectTask entities in the same Entity Framework model as projects. It
 * overrides the generic entity layer's Do* hooks and adds a per-project name check and a check for
 * references from employee tasks. Each call opens a fresh context and disposes it, so entities
 * leave detached and only the static metadata string is shared. Updates and deletes attach the
 * given object and set its state instead of reading it first, and soft delete does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProjectManagement.DAL;
using CelloSaaS.DAL;
using ProjectManagement.Model;
using CelloSaaS.Library.Helpers;
using System.Data.Entity;
using CelloSaaS.Model;

namespace ProjectManagement.SqlDAL
{
    internal class ProjectTaskDAL : EntityDAL<ProjectTask>, IProjectTaskDAL
    {
        /// <summary>
        /// Built from Project's assembly, the same one ProjectDAL uses, so both classes open the
        /// same model.
        /// </summary>
        static string _metadata = string.Format("res://{0}/{1}.csdl|res://{0}/{1}.ssdl|res://{0}/{1}.msl",
       typeof(Project).Assembly.FullName, "Model.ProjectManagementModel");

        /// <summary>
        /// A new context on each call, disposed by the caller's using block.
        /// </summary>
        private static ProjectManagementModelContext GetContext()
        {
            return new ProjectManagementModelContext(ProjectConstant.ConnectionString, _metadata);
        }

        /// <summary>
        /// Creates the Project task.
        /// </summary>
        /// <param name="dataCreateRequest">The data create request.</param>
        /// <returns>The Project task Identifier.</returns>
        protected override string DoCreate(DataCreateRequest dataCreateRequest)
        {
            // The as cast gives null instead of throwing if the request holds another entity type.
            ProjectTask projectTask = dataCreateRequest.Entity as ProjectTask;

            using (ProjectManagementModelContext context = GetContext())
            {
                context.ProjectTasks.Add(projectTask);
                context.SaveChanges();
                // Identifier is filled from the saved Id so that the base layer can return it as
                // the new key.
                projectTask.Identifier = projectTask.Id.ToString();
                return projectTask.Identifier;
            }
        }

        /// <summary>
        /// Deletes the Project task.
        /// </summary>
        /// <param name="dataDeleteRequest">The data delete request.</param>
        protected override void DoDelete(DataDeleteRequest dataDeleteRequest)
        {
            ProjectTask projectTask = dataDeleteRequest.Entity as ProjectTask;
            using (ProjectManagementModelContext context = GetContext())
            {
                // Attaching the object and marking it Deleted removes the task without loading it;
                // the object must hold the key of an existing row.
                context.ProjectTasks.Attach(projectTask);
                context.Entry(projectTask).State = System.Data.Entity.EntityState.Deleted;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Gets the associative Project task details for the given identifier.
        /// </summary>
        /// <param name="dataFetchRequest">The data Fetch request.</param>
        /// <returns>The Project task associated with the identifier provided as dataFetchRequest.Identifier property.
        /// </returns>
        protected override ProjectTask DoFetch(DataFetchRequest dataFetchRequest)
        {
            // A malformed identifier makes Guid.Parse throw before the query runs.
            Guid projectTaskId = Guid.Parse(dataFetchRequest.Identifier);
            using (ProjectManagementModelContext context = GetContext())
            {
                // Returns null when no task has this id.
                ProjectTask projectTask = context.ProjectTasksQuery.Where(x => x.Id == projectTaskId).FirstOrDefault();
                if (projectTask != null)
                {
                    projectTask.Identifier = projectTask.Id.ToString();
                }
                return projectTask;
            }
        }

        /// <summary>
        /// Searches Project task details with given search condition.
        /// </summary>
        /// <param name="dataSearchRequest">The data search request.</param>
        /// <returns>
        /// The Project task details matching the search conditions given in dataSearchRequest.SearchCondition property.
        /// </returns>
        protected override Dictionary<string, ProjectTask> DoSearch(DataSearchRequest dataSearchRequest)
        {
            ProjectTaskSearchCondition projectTaskSearchCondition = dataSearchRequest.SearchCondition as ProjectTaskSearchCondition;
            using (ProjectManagementModelContext context = GetContext())
            {
                // Unlike the project search, no navigation properties are included here.
                var projectTasks = context.ProjectTasksQuery;

                // Filters apply only when set and combine with AND; a condition with nothing set
                // returns every task in ProjectTasksQuery.
                if (!string.IsNullOrWhiteSpace(projectTaskSearchCondition.ProjectTaskName))
                {
                    projectTasks = projectTasks.Where(c => c.TaskName.Contains(projectTaskSearchCondition.ProjectTaskName));
                }

                // DateTime.MinValue means the date is not set.
                if (projectTaskSearchCondition.StartDate != DateTime.MinValue)
                {
                    projectTasks = projectTasks.Where(c => c.StartDate >= projectTaskSearchCondition.StartDate);
                }

                if (projectTaskSearchCondition.EndDate != DateTime.MinValue)
                {
                    // The start filter uses the task's StartDate and this one its EndDate, so with
                    // both set, only tasks lying wholly inside the range match.
                    projectTasks = projectTasks.Where(c => c.EndDate <= projectTaskSearchCondition.EndDate);
                }

                // Guid.Empty means no project filter.
                if (projectTaskSearchCondition.ProjectId != Guid.Empty)
                {
                    projectTasks = projectTasks.Where(c => c.ProjectId.Equals(projectTaskSearchCondition.ProjectId));
                }

                // The query executes here, inside the using block, with results keyed by the Id
                // string.
                return projectTasks.ToDictionary(c => c.Id.ToString(), c => c);
            }
        }

        /// <summary>
        /// Soft delete is not performed for the Project task details.
        /// </summary>
        /// <param name="dataDeleteRequest">The data delete request.</param>
        protected override void DoSoftDelete(DataDeleteRequest dataDeleteRequest)
        {
        }

        /// <summary>
        /// Updates the Project task.
        /// </summary>
        /// <param name="dataUpdateRequest">The data update request.</param>
        protected override void DoUpdate(DataUpdateRequest dataUpdateRequest)
        {
            ProjectTask task = dataUpdateRequest.Entity as ProjectTask;
            using (ProjectManagementModelContext context = GetContext())
            {
                // Marking the task Modified writes every mapped scalar value from the given
                // object, replacing the stored values.
                context.ProjectTasks.Attach(task);
                context.Entry(task).State = System.Data.Entity.EntityState.Modified;
                context.SaveChanges();
            }
        }

        public bool CheckDuplicateProjectTaskName(Guid projectTaskId, string projectTaskName, Guid projectId)
        {
            using (ProjectManagementModelContext context = GetContext())
            {
                // Names are unique per project, not per tenant. An empty projectTaskId means a new
                // task, so any match counts; for an edit, the task's own row is skipped.
                return projectTaskId.Equals(Guid.Empty) ? context.ProjectTasks.Any(c => c.TaskName.Equals(projectTaskName) && c.ProjectId.Equals(projectId))
                    : context.ProjectTasks.Any(c => c.Id != projectTaskId && c.TaskName.Equals(projectTaskName) && c.ProjectId.Equals(projectId));
            }
        }


        public bool IsProjectTaskReferred(Guid projectTaskId)
        {
            using (ProjectManagementModelContext context = GetContext())
            {
                // A project task is referred when any EmployeeTask carries its id.
                return context.EmployeeTasks.Any(c => c.ProjectTaskId.Equals(projectTaskId));
            }
        }

    }
}
