using ProjectManagement.Model;
using CelloSaaS.DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using CelloSaaS.Library.Helpers;
using ProjectManagement.DAL;

namespace ProjectManagement.SqlDAL
{
    /// <summary>
    /// Employee Task DAL
    /// </summary>
    internal class EmployeeTaskDAL : EntityDAL<EmployeeTask>, IEmployeeTaskDAL
    {
        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <returns></returns>
        private static ProjectManagementModelContext GetContext()
        {
            // Each call builds a new context, so every operation below runs in its own short-lived
            // unit of work and no tracked entities carry over between calls.
            return new ProjectManagementModelContext("ProjectModuleConnectionString", _metadata);
        }

        /// <summary>
        /// The entity model metadata.
        /// </summary>
        private static string _metadata = string.Format("res://{0}/{1}.csdl|res://{0}/{1}.ssdl|res://{0}/{1}.msl", typeof(EmployeeTask).Assembly.FullName, "Model.ProjectManagementModel");

        /// <summary>
        /// Does the create.
        /// </summary>
        /// <param name="dataCreateRequest">The data create request.</param>
        /// <returns></returns>
        protected override string DoCreate(DataCreateRequest dataCreateRequest)
        {
            EmployeeTask employeeTask = dataCreateRequest.Entity as EmployeeTask;

            using (ProjectManagementModelContext context = GetContext())
            {
                context.EmployeeTasks.Add(employeeTask);
                context.SaveChanges();

                // Id is read only after SaveChanges, so the value written back into Identifier is
                // the one stored with the row.
                employeeTask.Identifier = employeeTask.Id.ToString();

                return employeeTask.Identifier;
            }
        }

        /// <summary>
        /// Does the delete.
        /// </summary>
        /// <param name="dataDeleteRequest">The data delete request.</param>
        protected override void DoDelete(DataDeleteRequest dataDeleteRequest)
        {
            EmployeeTask employeeTask = dataDeleteRequest.Entity as EmployeeTask;

            using (ProjectManagementModelContext context = GetContext())
            {
                // Attaching and then marking the entity Deleted removes the row by key without
                // loading it first. The entity must carry a valid Id.
                context.EmployeeTasks.Attach(employeeTask);
                context.Entry<EmployeeTask>(employeeTask).State = System.Data.Entity.EntityState.Deleted;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Does the fetch.
        /// </summary>
        /// <param name="dataFetchRequest">The data fetch request.</param>
        /// <returns></returns>
        protected override EmployeeTask DoFetch(DataFetchRequest dataFetchRequest)
        {
            // Guid.Parse throws on a null or badly formed identifier, so a bad identifier fails
            // before any database work.
            var id = Guid.Parse(dataFetchRequest.Identifier);

            //Get Data from Databases
            using (var context = GetContext())
            {
                // ProjectTask is loaded eagerly here, because the context is disposed before the
                // caller can touch the navigation property.
                EmployeeTask employeeTask = (from c in context.EmployeeTasksQuery.Include("ProjectTask")
                                             where c.Id == id
                                             select c).FirstOrDefault();

                if (employeeTask != null)
                {
                    employeeTask.Identifier = employeeTask.Id.ToString();
                }

                return employeeTask;
            }
        }

        /// <summary>
        /// Does the search.
        /// </summary>
        /// <param name="dataSearchRequest">The data search request.</param>
        /// <returns></returns>
        protected override Dictionary<string, EmployeeTask> DoSearch(DataSearchRequest dataSearchRequest)
        {
            // The search assumes the condition is an EmployeeTaskSearchCondition. Any other type
            // leaves condition null, and the first filter throws.
            EmployeeTaskSearchCondition condition = dataSearchRequest.SearchCondition as EmployeeTaskSearchCondition;

            using (var ctx = GetContext())
            {
                var query = ctx.EmployeeTasksQuery.Include("ProjectTask");

                // Each filter is applied only when it is set (non-empty Guid, non-blank string,
                // non-empty list). With nothing set, every employee task is returned.
                if (condition.TaskId != Guid.Empty)
                {
                    query = query.Where(c => c.ProjectTaskId.Equals(condition.TaskId));
                }


                if (!string.IsNullOrWhiteSpace(condition.EmployeeId))
                {
                    query = query.Where(c => c.EmployeeId.Equals(condition.EmployeeId));
                }

                if (condition.ProjectTaskIds != null && condition.ProjectTaskIds.Count > 0)
                {
                    query = query.Where(c => condition.ProjectTaskIds.Contains(c.ProjectTaskId));
                }

                if (!string.IsNullOrWhiteSpace(condition.createdBy))
                {
                    // A row matches if the user either created or last updated it.
                    query = query.Where(c => c.CreatedBy.Equals(condition.createdBy) || c.UpdatedBy.Equals(condition.createdBy));
                }

                // Keys are the Id strings. Id is unique, so ToDictionary cannot hit a duplicate
                // key.
                return query.ToDictionary(c => c.Id.ToString(), c => c);
            }
        }

        /// <summary>
        /// Does the update.
        /// </summary>
        /// <param name="dataUpdateRequest">The data update request.</param>
        protected override void DoUpdate(DataUpdateRequest dataUpdateRequest)
        {
            EmployeeTask employeeTask = dataUpdateRequest.Entity as EmployeeTask;

            using (ProjectManagementModelContext context = GetContext())
            {
                // Marking the attached entity Modified writes every mapped column. Fields left
                // unset on the incoming object overwrite the stored values.
                context.EmployeeTasks.Attach(employeeTask);
                context.Entry<EmployeeTask>(employeeTask).State = System.Data.Entity.EntityState.Modified;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Determines whether [is task assigned] [the specified employee task id].
        /// </summary>
        /// <param name="employeeTaskId">The employee task id.</param>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="taskId">The task id.</param>
        /// <returns>
        ///   <c>true</c> if [is task assigned] [the specified employee task id]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsTaskAssigned(Guid employeeTaskId, string employeeId, Guid taskId)
        {
            using (var context = GetContext())
            {
                // With an empty employeeTaskId this asks whether any assignment exists at all.
                // With a real one, that record is excluded so it does not match itself when being
                // edited.
                if (employeeTaskId == Guid.Empty)
                {
                    return context.EmployeeTasks.Any(c => c.ProjectTaskId.Equals(taskId) && c.EmployeeId.Equals(employeeId));
                }
                else
                {
                    return context.EmployeeTasks.Any(c => c.Id != employeeTaskId && c.ProjectTaskId.Equals(taskId) && c.EmployeeId.Equals(employeeId));
                }
            }
        }

        public bool IsTaskRejected(Guid employeeTaskId)
        {
            using (var cntx = GetContext())
            {
                // True when this assignment has the status text "Rejected". The match is by exact
                // string.
                return cntx.EmployeeTasks.Where(c => c.Id.Equals(employeeTaskId)).Any(c => c.TaskStatus.Equals("Rejected"));
            }
        }
    }
}
