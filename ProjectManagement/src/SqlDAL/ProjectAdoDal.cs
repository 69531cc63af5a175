/*
 * Stores and reads Project rows for the CRUD operations of the EntityDAL base and the IProjectDAL
 * lookups, using hand-written SQL against the connection named by GetConnectionStringName. Create,
 * update and delete fill InsertQuery, UpdateQuery or DeleteQuery objects with named parameters and
 * run them through DBAccess, and fetch does the same with a FetchQuery and a reader. Search and
 * the lookup methods instead build a DbCommand from a CelloDbFactory database and add parameters
 * through DbHelper. Rows become Project and ProjectTask objects through two shared reader-mapping
 * methods that read columns by name, so every query feeding them must supply those exact column
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using CelloSaaS.DAL;
using CelloSaaS.Library.DataAccessLayer;
using CelloSaaS.Library.Helpers;
using CelloSaaS.Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Text;
using CelloSaaS.Library;
using ProjectManagement.DAL;
using ProjectManagement.Model;

namespace ProjectManagement.SqlDAL
{
    /// <summary>
    /// Project Database Access Layer
    /// </summary>
    internal class ProjectAdoDal : EntityDAL<Project>, IProjectDAL
    {
        /// <summary>
        /// Gets the name of the connection string.
        /// </summary>
        /// <returns></returns>
        private static string GetConnectionStringName()
        {
            // Every method in this class opens its database objects from this one name, so
            // changing it moves all project reads and writes together.
            return "ApplicationConnectionString";
        }

        /// <summary>
        /// Does the create.
        /// </summary>
        /// <param name="dataCreateRequest">The data create request.</param>
        /// <returns></returns>
        protected override string DoCreate(DataCreateRequest dataCreateRequest)
        {
            // The Id is taken from the entity as given and inserted unchanged, so the caller must
            // set it before create; the same value is returned as the new identifier.
            Project project = dataCreateRequest.Entity as Project;

            //Query Creation
            StringBuilder columns = new StringBuilder("(Id,TenantId,ProjectName,ProjectDescription,StartDate,EndDate,Status, CreatedBy, CreatedOn, ProjectOwner, Type)");
            // CreatedOn is filled by the database clock through GETDATE() rather than by a
            // parameter, so there is no @createdOn value; UpdatedBy and UpdatedOn are not listed
            // and are not written on insert.
            StringBuilder values = new StringBuilder("(@id,@tenantId,@projectName,@projectDescription,@startDate,@endDate,@status,@createdBy,GETDATE(),@projectOwner,@type)");

            InsertQuery insertQuery = new InsertQuery(GetConnectionStringName());
            insertQuery.Columns = columns;
            insertQuery.Values = values;
            insertQuery.PrimaryTableName = "PROJECT";
            insertQuery.AddParameter("@id", project.Id);
            insertQuery.AddParameter("@tenantId", project.TenantId);
            insertQuery.AddParameter("@projectName", project.ProjectName);
            insertQuery.AddNullableParameter("@projectDescription", project.ProjectDescription);
            insertQuery.AddParameter("@startDate", project.StartDate);
            insertQuery.AddNullableParameter("@endDate", project.EndDate);
            insertQuery.AddParameter("@status", project.Status);
            // When the entity carries no creator, the signed-in user's id from UserIdentity is
            // recorded instead.
            insertQuery.AddParameter("@createdBy", project.CreatedBy ?? UserIdentity.UserId);
            insertQuery.AddParameter("@projectOwner", project.ProjectOwner);
            insertQuery.AddParameter("@type", project.Type);

            //DB2 object Creation
            DBAccess dBAccess = new DBAccess(GetConnectionStringName());
            dBAccess.ExecuteNonQuery(insertQuery);

            // The returned string is the Guid in its default hyphenated form, the same form
            // DoFetch parses back with Guid.Parse.
            return project.Id.ToString();
        }

        /// <summary>
        /// Does the delete.
        /// </summary>
        /// <param name="dataDeleteRequest">The data delete request.</param>
        protected override void DoDelete(DataDeleteRequest dataDeleteRequest)
        {
            Project project = dataDeleteRequest.Entity as Project;

            DeleteQuery deleteQuery = new DeleteQuery(GetConnectionStringName());
            deleteQuery.Query = new StringBuilder("Delete from  Project ");
            // The row is matched on Id alone; none of the entity's other values are compared.
            deleteQuery.Condition = new StringBuilder(" Id = @id");

            deleteQuery.AddParameter("@id", project.Id);

            DBAccess dBAccess = new DBAccess(GetConnectionStringName());
            dBAccess.ExecuteNonQuery(deleteQuery);
        }

        /// <summary>
        /// Does the fetch.
        /// </summary>
        /// <param name="dataFetchRequest">The data fetch request.</param>
        /// <returns></returns>
        protected override Project DoFetch(DataFetchRequest dataFetchRequest)
        {
            // Guid.Parse throws a FormatException when the identifier is not a GUID, so a
            // malformed identifier fails here before any query is built.
            Guid identifier = Guid.Parse(dataFetchRequest.Identifier);

            //Query Creation
            FetchQuery fetchQuery = new FetchQuery("Project", FetchType.Method, GetConnectionStringName(), dataFetchRequest.OperationalTenantId);
            // The request's OperationalTenantId goes to the FetchQuery above, while the SQL text
            // itself filters only on Id.
            fetchQuery.SelectCondition = new StringBuilder("SELECT * FROM PROJECT ");
            fetchQuery.FilterCondition = new StringBuilder(" Id = @id ");
            fetchQuery.AddParameter("@id", identifier);

            DBAccess dBAccess = new DBAccess(GetConnectionStringName());

            //DB2 object Creation
            using (IDataReader dataReader = dBAccess.ExecuteReader(fetchQuery))
            {
                Project project = null;

                // Only the first matching row is mapped; when none matches, project stays null and
                // null is returned rather than an exception.
                if (dataReader.Read())
                {
                    project = GetProjectDetailsFromReader(dataReader);
                }
                
                return project;
            }
        }

        /// <summary>
        /// Gets the project details from reader.
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        /// <returns></returns>
        private static Project GetProjectDetailsFromReader(IDataReader dataReader)
        {
            // Columns are read by name, so both SELECT * in DoFetch and P.* in the search query
            // feed this method; the search aliases its task columns with a PT_ prefix so that
            // names such as Id and Status here still mean the project's. DBNull.ToString() yields
            // an empty string, so a NULL description or updater becomes an empty string rather
            // than null. StartDate, Status and CreatedOn are parsed without a check and must be
            // non-null.
            Project project = new Project()
            {
                Id = Guid.Parse(dataReader["Id"].ToString()),
                Identifier = dataReader["Id"].ToString(),
                ProjectName = dataReader["ProjectName"].ToString(),
                ProjectDescription = dataReader["ProjectDescription"].ToString(),
                TenantId = dataReader["TenantId"].ToString(),
                StartDate = DateTime.Parse(dataReader["StartDate"].ToString()),
                Status = bool.Parse(dataReader["Status"].ToString()),
                CreatedBy = dataReader["CreatedBy"].ToString(),
                CreatedOn = DateTime.Parse(dataReader["CreatedOn"].ToString()),
                ProjectOwner = dataReader["ProjectOwner"].ToString(),
                Type = dataReader["Type"].ToString(),
                UpdatedBy = dataReader["UpdatedBy"].ToString()
            };

            // EndDate and UpdatedOn may be NULL; the empty string from DBNull marks that case and
            // leaves the property at its default.
            if (!string.IsNullOrEmpty(dataReader["EndDate"].ToString()))
            {
                project.EndDate = DateTime.Parse(dataReader["EndDate"].ToString());
            }
            if (!string.IsNullOrEmpty(dataReader["UpdatedOn"].ToString()))
            {
                project.UpdatedOn = DateTime.Parse(dataReader["UpdatedOn"].ToString());
            }

            return project;
        }

        /// <summary>
        /// Gets the project task details from reader.
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        /// <returns></returns>
        private static ProjectTask GetProjectTaskDetailsFromReader(IDataReader dataReader)
        {
            // In the left join a project with no tasks yields one row whose task columns are all
            // NULL; an empty ProjectId detects that row and returns null, so no empty task is
            // added.
            if (string.IsNullOrEmpty(dataReader["ProjectId"].ToString()))
            {
                return null;
            }

            // The search selects no TenantId from the task table, so the TenantId read here is the
            // project's, taken from P.*.
            ProjectTask projectTask = new ProjectTask()
            {
                Id = Guid.Parse(dataReader["PT_Id"].ToString()),
                Identifier = dataReader["PT_Id"].ToString(),
                ProjectId = Guid.Parse(dataReader["ProjectId"].ToString()),
                TenantId = dataReader["TenantId"].ToString(),
                TaskName = dataReader["TaskName"].ToString(),
                TaskDescription = dataReader["TaskDescription"].ToString(),
                Status = bool.Parse(dataReader["PT_Status"].ToString()),
                CreatedBy = dataReader["PT_CreatedBy"].ToString(),
                CreatedOn = DateTime.Parse(dataReader["PT_CreatedOn"].ToString()),
                UpdatedBy = dataReader["PT_UpdatedBy"].ToString()
            };

            // Task dates and UpdatedOn are optional, and each is parsed only when its column is
            // not NULL.
            if (!string.IsNullOrEmpty(dataReader["PT_StartDate"].ToString()))
            {
                projectTask.StartDate = DateTime.Parse(dataReader["PT_StartDate"].ToString());
            }
            if (!string.IsNullOrEmpty(dataReader["PT_EndDate"].ToString()))
            {
                projectTask.EndDate = DateTime.Parse(dataReader["PT_EndDate"].ToString());
            }
            if (!string.IsNullOrEmpty(dataReader["PT_UpdatedOn"].ToString()))
            {
                projectTask.UpdatedOn = DateTime.Parse(dataReader["PT_UpdatedOn"].ToString());
            }

            return projectTask;
        }

        /// <summary>
        /// Does the search.
        /// </summary>
        /// <param name="dataSearchRequest">The data search request.</param>
        /// <returns></returns>
        protected override Dictionary<string, Project> DoSearch(DataSearchRequest dataSearchRequest)
        {
            // The condition is cast without a check and FormProjectSearchQuery reads its
            // properties directly, so the request must carry a ProjectSearchCondition.
            ProjectSearchCondition projectSearchCondition = dataSearchRequest.SearchCondition as ProjectSearchCondition;
            Database database = CelloDbFactory.CreateDataBase(GetConnectionStringName());
            DbCommand command = database.DbProviderFactory.CreateCommand();

            // FormProjectSearchQuery adds every parameter to this same command while it builds the
            // text, so the command must exist first and be passed in.
            string sqlQuery = FormProjectSearchQuery(dataSearchRequest, projectSearchCondition, database, command, true);
            command.CommandText = sqlQuery;

            using (IDataReader dataReader = database.ExecuteReader(command))
            {
                Dictionary<string, Project> projects = new Dictionary<string, Project>();
                Project project = null;
                ProjectTask projectTask = null;

                // The join returns one row per project-task pair, so a project repeats across
                // rows. The first row for an Id builds the Project; later rows reuse the stored
                // object and only append their task. Example: project A with two tasks and project
                // B with none give three rows and two entries, A holding two tasks and B none.
                while (dataReader.Read())
                {
                    string projectId = dataReader["Id"].ToString();
                    project = projects.ContainsKey(projectId) ? projects[projectId] : GetProjectDetailsFromReader(dataReader);

                    //Projecttask
                    projectTask = GetProjectTaskDetailsFromReader(dataReader);

                    if (projectTask != null)
                    {
                        project.ProjectTasks.Add(projectTask);
                    }
                    // The project was either looked up or newly built above, and only a newly
                    // built one is added, so each Id appears once.
                    if (!projects.ContainsKey(projectId))
                    {
                        projects.Add(projectId, project);
                    }
                }

                // Keys are the project Id strings as read from the reader, and the dictionary is
                // empty when no row matches.
                return projects;
            }
        }

        /// <summary>
        /// Forms the project search query.
        /// </summary>
        /// <param name="dataSearchRequest">The data search request.</param>
        /// <param name="projectSearchCondition">The project search condition.</param>
        /// <param name="database">The database.</param>
        /// <param name="command">The command.</param>
        /// <param name="isSearch">if set to <c>true</c> [is search].</param>
        /// <returns></returns>
        private static string FormProjectSearchQuery(DataSearchRequest dataSearchRequest, ProjectSearchCondition projectSearchCondition,
            Database database, DbCommand command, bool isSearch)
        {
            // Forming the SQL query based on the search condition
            // Left join is used to get all the projects even tasks are not available
            StringBuilder sqlQuery = new StringBuilder("SELECT P.*, PT.Id as PT_Id, PT.ProjectId, PT.TaskName, PT. TaskDescription, ");
            sqlQuery.Append(" PT.StartDate as PT_StartDate, PT.EndDate as PT_EndDate, PT.Status as PT_Status,");
            sqlQuery.Append("PT.CreatedBy as PT_CreatedBy, PT.CreatedOn as PT_CreatedOn, ");
            sqlQuery.Append(" PT.UpdatedBy as PT_UpdatedBy, PT.UpdatedOn as PT_UpdatedOn");
            // The status clause appended next is always present and completes this WHERE, so every
            // later filter can start with AND.
            sqlQuery.Append(" FROM PROJECT AS P LEFT JOIN PROJECTTASK AS PT ON P.Id = PT.ProjectId WHERE ");

            // ProjectStatus true keeps rows with Status = 1, false keeps Status = 0, and null
            // accepts both.
            sqlQuery.Append(projectSearchCondition.ProjectStatus.HasValue ?
                (projectSearchCondition.ProjectStatus.Value ? " P.Status = 1" : " P.Status = 0 ") : "( P.Status = 1 OR P.Status = 0 ) ");

            // Only the signed-in user's tenant's projects are searched.
            sqlQuery.Append(" AND P.TenantId = @tenantId ");
            DbHelper.AddParameter("@tenantId", UserIdentity.TenantID, database, command);

            if (!string.IsNullOrWhiteSpace(projectSearchCondition.ProjectName))
            {
                sqlQuery.Append(" AND P.ProjectName LIKE @projectName ");
                // The name is wrapped in % wildcards so LIKE matches it anywhere in the project
                // name; for example "Web" becomes "%Web%" and matches "New Website".
                DbHelper.AddParameter("@projectName", "%" + projectSearchCondition.ProjectName + "%", database, command);
            }
            if (projectSearchCondition.ProjectIds != null && projectSearchCondition.ProjectIds.Count > 0)
            {
                List<string> projectIdParameters = new List<string>();
                foreach (Guid projectId in projectSearchCondition.ProjectIds)
                {
                    // Parameter names are numbered by the count of names so far, giving
                    // @projectId0, @projectId1 and so on; with three ids the clause reads P.Id in
                    // (@projectId0,@projectId1,@projectId2), and the ids themselves never enter
                    // the SQL text.
                    string parameterName = "@projectId" + projectIdParameters.Count;
                    projectIdParameters.Add(parameterName);
                    DbHelper.AddParameter(parameterName, projectId, database, command);
                }
                sqlQuery.Append(" AND P.Id in (" + string.Join(",", projectIdParameters) + ") ");
            }
            // DateTime.MinValue marks a date as not set for both bounds; any other value adds its
            // filter, and both bounds are inclusive.
            if (projectSearchCondition.StartDate != DateTime.MinValue)
            {
                sqlQuery.Append(" AND P.StartDate >= @startDate ");
                DbHelper.AddParameter("@startDate", projectSearchCondition.StartDate, database, command);
            }
            if (projectSearchCondition.EndDate != DateTime.MinValue)
            {
                // A project whose EndDate is NULL fails this comparison in SQL, so it is left out
                // whenever an end bound is given.
                sqlQuery.Append(" AND P.EndDate <= @endDate ");
                DbHelper.AddParameter("@endDate", projectSearchCondition.EndDate, database, command);
            }
            if (!string.IsNullOrWhiteSpace(projectSearchCondition.ManangerId))
            {
                // The one @userId parameter is used twice, matching projects that user either
                // created or last updated.
                sqlQuery.Append(" AND ( P.UpdatedBy = @userId OR P.CreatedBy = @userId) ");
                DbHelper.AddParameter("@userId", projectSearchCondition.ManangerId, database, command);
            }
            if (!string.IsNullOrWhiteSpace(projectSearchCondition.ProjectOwnerId))
            {
                sqlQuery.Append(" AND P.ProjectOwner = @projectOwner ");
                DbHelper.AddParameter("@projectOwner", projectSearchCondition.ProjectOwnerId, database, command);
            }

            return sqlQuery.ToString();
        }

        /// <summary>
        /// Used to soft delete
        /// </summary>
        /// <param name="dataDeleteRequest">The data delete request.</param>
        protected override void DoSoftDelete(DataDeleteRequest dataDeleteRequest)
        {
        }

        /// <summary>
        /// Does the update.
        /// </summary>
        /// <param name="dataUpdateRequest">The data update request.</param>
        protected override void DoUpdate(DataUpdateRequest dataUpdateRequest)
        {
            Project project = dataUpdateRequest.Entity as Project;

            //Query Creation
            StringBuilder query = new StringBuilder();
            // Only these columns are rewritten; Id, TenantId, CreatedBy and CreatedOn are not in
            // the SET list and keep their stored values, while UpdatedOn comes from the database
            // clock.
            query.Append("UPDATE Project SET ProjectName = @projectName,ProjectDescription = @projectDescription,StartDate = @startDate,")
                .Append("EndDate = @endDate, Status = @status,UpdatedBy = @updatedBy, UpdatedOn = GETDATE(), ProjectOwner = @projectOwner,")
                .Append("Type = @type");


            UpdateQuery updateQuery = new UpdateQuery(GetConnectionStringName());
            updateQuery.Query = query;
            // The row to change is chosen by Id alone.
            updateQuery.Condition = new StringBuilder(" Id = @id");

            updateQuery.AddParameter("@id", project.Id);
            updateQuery.AddParameter("@projectName", project.ProjectName);
            updateQuery.AddNullableParameter("@projectDescription", project.ProjectDescription);
            updateQuery.AddParameter("@startDate", project.StartDate);
            updateQuery.AddNullableParameter("@endDate", project.EndDate);
            updateQuery.AddParameter("@status", project.Status);
            // When the entity carries no updater, the signed-in user's id is recorded instead.
            updateQuery.AddParameter("@updatedBy", project.UpdatedBy ?? UserIdentity.UserId);
            updateQuery.AddParameter("@projectOwner", project.ProjectOwner);
            updateQuery.AddParameter("@type", project.Type);

            //DB2 object Creation
            DBAccess dBAccess = new DBAccess(GetConnectionStringName());
            dBAccess.ExecuteNonQuery(updateQuery);
        }

        /// <summary>
        /// Checks the duplicate project name.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="projectName">Name of the project.</param>
        /// <param name="tenantId">The tenant id.</param>
        /// <returns></returns>
        public bool CheckDuplicateProjectName(Guid projectId, string projectName, string tenantId)
        {
            Database database = CelloDbFactory.CreateDataBase(GetConnectionStringName());
            DbCommand command = database.DbProviderFactory.CreateCommand();

            // Names are compared within one tenant only, so the same name may exist under other
            // tenants.
            string query = "SELECT COUNT(Id) FROM Project WHERE ProjectName = @projectName AND TenantId = @tenantId";

            // A non-empty projectId leaves that project out of the count, so saving a project
            // under its own name is not seen as a duplicate; Guid.Empty, as when creating, counts
            // every row with the name.
            if (projectId != Guid.Empty)
            {
                query += " AND Id != @id";
                DbHelper.AddParameter("@id", projectId, database, command);
            }

            command.CommandText = query;
            DbHelper.AddParameter("@projectName", projectName, database, command);
            DbHelper.AddParameter("@tenantId", tenantId, database, command);

            // The scalar count is converted to an int, and any count above zero means the name is
            // taken.
            return Convert.ToInt32(database.ExecuteScalar(command)) > 0;
        }

        /// <summary>
        /// Determines whether [is project referred] [the specified project id].
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <returns>
        ///   <c>true</c> if [is project referred] [the specified project id]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsProjectReferred(Guid projectId)
        {
            // A project counts as referred when at least one ProjectTask row points at it.
            string query = "SELECT COUNT(Id) FROM ProjectTask WHERE ProjectId = @projectId";
            Database database = CelloDbFactory.CreateDataBase(GetConnectionStringName());
            DbCommand command = database.DbProviderFactory.CreateCommand();
            command.CommandText = query;
            DbHelper.AddParameter("@projectId", projectId, database, command);
            return Convert.ToInt32(database.ExecuteScalar(command)) > 0;
        }

        public List<Guid> GetProjectbyProjectOwner(string projectOwner, string tenantId)
        {
            // Owner and tenant must both match for an Id to be returned.
            string query = "SELECT Id FROM Project WHERE ProjectOwner = @projectOwner and TenantId = @tenantId";
            Database database = CelloDbFactory.CreateDataBase(GetConnectionStringName());
            DbCommand command = database.DbProviderFactory.CreateCommand();
            command.CommandText = query;
            DbHelper.AddParameter("@projectOwner", projectOwner, database, command);
            DbHelper.AddParameter("@tenantId", tenantId, database, command);
            using (IDataReader dataReader = database.ExecuteReader(command))
            {
                List<Guid> ids = new List<Guid>();
                while (dataReader.Read())
                {
                    ids.Add(Guid.Parse(dataReader["Id"].ToString()));
                }
                // The list is empty when the owner has no projects in that tenant.
                return ids;
            }
        }
    }
}
