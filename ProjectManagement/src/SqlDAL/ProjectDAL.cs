/*
 * Stores and queries Project entities through Entity Framework by overriding the generic entity
 * layer's Do* hooks, and adds three project-specific queries. Every method builds its own context
 * from GetContext and disposes it before returning, so returned entities are no longer tracked and
 * only the static metadata string is shared between calls. Create, update and delete hand the
 * caller's object straight to the context and set its state explicitly instead of loading the row
 * first. Soft delete is an empty override, so a soft-delete request changes nothing here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProjectManagement.DAL;
using CelloSaaS.DAL;
using ProjectManagement.Model;
using CelloSaaS.Library.Helpers;
using System.Linq.Expressions;
using System.Data.Entity;
using CelloSaaS.Model;

namespace ProjectManagement.SqlDAL
{
    internal class ProjectDAL : EntityDAL<Project>, IProjectDAL
    {
        static string _metadata = string.Format("res://{0}/{1}.csdl|res://{0}/{1}.ssdl|res://{0}/{1}.msl",
        typeof(Project).Assembly.FullName, "Model.ProjectManagementModel");

        /// <summary>
        /// A new context on each call; callers wrap it in using so that its connection is released
        /// when the method returns.
        /// </summary>
        private static ProjectManagementModelContext GetContext()
        {
            return new ProjectManagementModelContext(ProjectConstant.ConnectionString, _metadata);
        }

        /// <summary>
        /// Creates the Project.
        /// </summary>
        /// <param name="dataCreateRequest">The data create request.</param>
        /// <returns>The Project Identifier.</returns>
        protected override string DoCreate(DataCreateRequest dataCreateRequest)
        {
            // The as cast gives null rather than an exception when the request carries some other
            // entity type.
            Project project = dataCreateRequest.Entity as Project;

            using (ProjectManagementModelContext context = GetContext())
            {
                context.Projects.Add(project);
                context.SaveChanges();
                // After the save, the Guid Id is copied into the string Identifier, which is the
                // value the base layer receives as the created key.
                project.Identifier = project.Id.ToString();
                return project.Identifier;
            }
        }

        /// <summary>
        /// Deletes the Project.
        /// </summary>
        /// <param name="dataDeleteRequest">The data delete request.</param>
        protected override void DoDelete(DataDeleteRequest dataDeleteRequest)
        {
            Project project = dataDeleteRequest.Entity as Project;
            using (ProjectManagementModelContext context = GetContext())
            {
                // Attaching the object and marking it Deleted removes the row without a prior
                // read; the object must carry the key of an existing project.
                context.Projects.Attach(project);
                context.Entry(project).State = System.Data.Entity.EntityState.Deleted;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Gets the associative Project details for the given identifier.
        /// </summary>
        /// <param name="dataFetchRequest">The data Fetch request.</param>
        /// <returns>The Project associated with the identifier provided as dataFetchRequest.Identifier property.
        /// </returns>
        protected override Project DoFetch(DataFetchRequest dataFetchRequest)
        {
            // Guid.Parse throws if the identifier is not a well-formed Guid, so a bad id fails
            // here before any query runs.
            Guid projectId = Guid.Parse(dataFetchRequest.Identifier);
            using (ProjectManagementModelContext context = GetContext())
            {
                // FirstOrDefault returns null when no project matches, and Identifier is filled in
                // only when a row is found.
                Project project = context.ProjectsQuery.Where(x => x.Id == projectId).FirstOrDefault();
                if (project != null)
                {
                    project.Identifier = project.Id.ToString();
                }
                return project;
            }

        }

        /// <summary>
        /// Searches Project details with given search condition.
        /// </summary>
        /// <param name="dataSearchRequest">The data search request.</param>
        /// <returns>
        /// The Project details matching the search conditions given in dataSearchRequest.SearchCondition property.
        /// </returns>
        protected override Dictionary<string, Project> DoSearch(DataSearchRequest dataSearchRequest)
        {
            // A null or wrong-typed condition becomes null here and fails at the first filter
            // check.
            ProjectSearchCondition projectSearchCondition = dataSearchRequest.SearchCondition as ProjectSearchCondition;
            using (ProjectManagementModelContext context = GetContext())
            {
                // Tasks are eager-loaded because the context is disposed before the caller can
                // read the ProjectTasks navigation.
                var projects = context.ProjectsQuery.Include("ProjectTasks");

                // Each filter is applied only when its field is set, and the filters combine with
                // AND; with no field set, every project in ProjectsQuery is returned.
                if (!string.IsNullOrWhiteSpace(projectSearchCondition.ProjectName))
                {
                    projects = projects.Where(c => c.ProjectName.Contains(projectSearchCondition.ProjectName));
                }

                if (projectSearchCondition.ProjectIds != null && projectSearchCondition.ProjectIds.Count > 0)
                {
                    // An empty or null id list means "no id filter", not "match nothing".
                    projects = projects.Where(c => projectSearchCondition.ProjectIds.Contains(c.Id));
                }

                // DateTime.MinValue marks an unset date.
                if (projectSearchCondition.StartDate != DateTime.MinValue)
                {
                    projects = projects.Where(c => c.StartDate >= projectSearchCondition.StartDate);
                }

                if (projectSearchCondition.EndDate != DateTime.MinValue)
                {
                    // EndDate is compared with the project's StartDate, so together with the check
                    // above this selects projects that start within the given range.
                    projects = projects.Where(c => c.StartDate <= projectSearchCondition.EndDate);
                }

                if (!string.IsNullOrWhiteSpace(projectSearchCondition.ManangerId))
                {
                    // Matches projects that the given user either created or last updated.
                    projects = projects.Where(c => c.CreatedBy.Equals(projectSearchCondition.ManangerId) || c.UpdatedBy.Equals(projectSearchCondition.ManangerId));
                }

                if (!string.IsNullOrWhiteSpace(projectSearchCondition.ProjectOwnerId))
                {
                    projects = projects.Where(c => c.ProjectOwner.Equals(projectSearchCondition.ProjectOwnerId));
                }

                // The query runs here, inside the using block, and the results are keyed by the Id
                // string.
                return projects.ToDictionary(c => c.Id.ToString(), c => c);
            }
        }

        /// <summary>
        /// Soft delete is not performed for the Project details.
        /// </summary>
        /// <param name="dataDeleteRequest">The data delete request.</param>
        protected override void DoSoftDelete(DataDeleteRequest dataDeleteRequest)
        {
        }

        /// <summary>
        /// Updates the Project.
        /// </summary>
        /// <param name="dataUpdateRequest">The data update request.</param>
        protected override void DoUpdate(DataUpdateRequest dataUpdateRequest)
        {
            Project project = dataUpdateRequest.Entity as Project;
            using (ProjectManagementModelContext context = GetContext())
            {
                // Marking the attached object Modified writes all of its mapped scalar values
                // back, so fields the caller left empty overwrite the stored ones.
                context.Projects.Attach(project);
                context.Entry(project).State = System.Data.Entity.EntityState.Modified;
                context.SaveChanges();
            }
        }

        public bool CheckDuplicateProjectName(Guid projectId, string projectName, string tenantId)
        {
            using (ProjectManagementModelContext context = GetContext())
            {

                // An empty projectId means a new project, so any same-named project in the tenant
                // counts as a duplicate. For an edit, the project itself is excluded: renaming
                // project A to its own current name gives false.
                return projectId == Guid.Empty ? context.Projects.Any(c => c.ProjectName.Equals(projectName) && c.TenantId.Equals(tenantId))
                : context.Projects.Any(c => c.Id != projectId && c.ProjectName.Equals(projectName) && c.TenantId.Equals(tenantId));
            }
        }

        public bool IsProjectReferred(Guid projectId)
        {
            using (ProjectManagementModelContext context = GetContext())
            {
                // A project counts as referred when at least one ProjectTask points to it.
                return context.ProjectTasks.Any(c => c.ProjectId.Equals(projectId));
            }
        }

        public List<Guid> GetProjectbyProjectOwner(string projectOwner, string tenantId)
        {
            using (ProjectManagementModelContext context = GetContext())
            {
                // Returns the ids of the owner's projects within the tenant, or an empty list when
                // there are none.
                return context.ProjectsQuery.Where(c => c.ProjectOwner.Equals(projectOwner) && c.TenantId.Equals(tenantId)).Select(c => c.Id).ToList();
            }
        }
        
    }

}
