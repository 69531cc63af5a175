/*
 * Does the host's part for each test: a SQLite database built once from the shipped schema script,
 * a signed-in user and tenant held in UserIdentity, and helpers that make projects, tasks and
 * assignments. Tests run one at a time because the signed-in identity is static state that a
 * parallel test would overwrite. SignIn must come first, since the helpers stamp the current
 * tenant and user onto every row they make.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using CelloSaaS.Configuration;
using CelloSaaS.DAL;
using CelloSaaS.Library;
using CelloSaaS.Library.DataAccessLayer;
using CelloSaaS.ServiceProxies.AccessControlManagement;
using ProjectManagement.DAL;
using ProjectManagement.Model;
using ProjectManagement.ServiceProxies;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ProjectManagement.Tests
{
    /// <summary>
    /// Does the host's part for the tests: a database made from the shipped schema, a user signed
    /// in to a tenant of its own with the privileges that the module declares, and project rows
    /// written behind the licence check.
    /// </summary>
    internal static class TestHost
    {
        /// <summary>
        /// Lazy runs CreateDatabase once, at the first SignIn that grants privileges, so the
        /// database is rebuilt once per run and later sign-ins reuse its privilege ids.
        /// </summary>
        private static readonly Lazy<string[]> privileges = new Lazy<string[]>(CreateDatabase);

        public static string SignIn(string userId = "manager", string tenantId = null, bool granted = true)
        {
            UserIdentity.UserId = userId;
            // Without a tenant id a new GUID is used, so each sign-in gets an empty tenant of its
            // own inside the shared database.
            UserIdentity.TenantID = tenantId ?? Guid.NewGuid().ToString();
            if (granted)
            {
                // Grants each privilege id that the module's features declare to this user in this
                // tenant.
                AccessControlProxy.GrantPrivileges(userId, UserIdentity.TenantID, privileges.Value);
            }

            return UserIdentity.TenantID;
        }

        public static Project NewProject(string name, string owner = "owner")
        {
            return new Project { ProjectName = name, ProjectOwner = owner, Type = "Internal", TenantId = UserIdentity.TenantID, StartDate = DateTime.Today, Status = true, CreatedBy = UserIdentity.UserId };
        }

        public static Project AddProjectRow(string name, string owner = "owner")
        {
            Project project = NewProject(name, owner);
            project.Id = Guid.NewGuid();
            project.CreatedOn = DateTime.Now;
            // Creating through the DAL skips the project service and with it the metering call,
            // which always refuses.
            DALImplementationFactory.Resolve<IProjectDAL>().Create(new DataCreateRequest(project));
            return project;
        }

        public static ProjectTask NewTask(Guid projectId, string name)
        {
            return new ProjectTask { ProjectId = projectId, TaskName = name, TenantId = UserIdentity.TenantID, StartDate = DateTime.Today, EndDate = DateTime.Today.AddDays(7), Status = true };
        }

        public static Guid AddTask(Guid projectId, string name)
        {
            return ProjectTaskServiceProxy.AddProjectTask(NewTask(projectId, name));
        }

        public static Guid Assign(Guid projectTaskId, string employeeId)
        {
            // The creator is the signed-in user, which the createdBy search in the tests relies
            // on.
            return EmployeeTaskServiceProxy.AssignTask(new EmployeeTask { ProjectTaskId = projectTaskId, EmployeeId = employeeId, TenantId = UserIdentity.TenantID, CreatedBy = UserIdentity.UserId });
        }

        /// <summary>
        /// Runs SQL on the tests' database.
        /// </summary>
        public static void ExecuteSql(string sql)
        {
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + DatabasePath))
            using (SQLiteCommand command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        private static string DatabasePath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "ProjectManagement.db"); }
        }

        private static string[] CreateDatabase()
        {
            // The old file is removed first so that the schema script runs on an empty database
            // each run.
            File.Delete(DatabasePath);
            ExecuteSql(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Model", "ProjectManagement.sql")));

            ModuleConfig modules = new ModuleConfig();
            new ProjectModuleConfigurator().Configure(modules);
            // Flattens the privilege ids of every feature of every module into the list that
            // SignIn grants.
            return modules.Modules.SelectMany(m => m.Features).SelectMany(f => f.Privileges).Select(p => p.Id).ToArray();
        }
    }
}
