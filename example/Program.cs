/*
 * Checks the arguments, creates the SQLite database from a schema script if its file is missing,
 * then finds every configurator class in two model assemblies by reflection. Each configurator
 * fills one shared set of builders, whose declarations are printed. The program then sets the
 * process-wide user and tenant, registers the users and grants every declared privilege id, all
 * before the service calls. Finally it tries to add one project and lists what a tenant-only
 * search returns.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using CelloSaaS.Configuration;
using CelloSaaS.Library;
using CelloSaaS.Rules.Execution;
using CelloSaaS.ServiceProxies.AccessControlManagement;
using CelloSaaS.ServiceProxies.UserManagement;
using ProjectManagement.Model;
using ProjectManagement.ServiceProxies;

namespace Example
{
    /// <summary>
    /// Does the host's part: creates the database, runs the module's configurators and prints
    /// what they declare, signs a user in, then adds a project and searches the projects.
    /// Usage: Example PROJECT_NAME OWNER_ID TYPE
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Tenant for the whole run: set as the signed-in tenant, used for the grant, stamped on
        /// the new project and used as the only search filter.
        /// </summary>
        private const string TenantId = "tenant-1";

        /// <summary>
        /// Signed-in user: registered as a user, granted every declared privilege and written as
        /// the project's CreatedBy.
        /// </summary>
        private const string UserId = "manager";

        /// <summary>
        /// Returns 2 on a wrong argument count and 0 otherwise, even when AddProject is refused,
        /// because that exception is caught and printed.
        /// </summary>
        public static int Main(string[] args)
        {
            // Exactly three arguments are needed: project name, owner id and type, for example
            // "Example Apollo owner1 Internal".
            if (args.Length != 3)
            {
                Console.Error.WriteLine("Usage: Example PROJECT_NAME OWNER_ID TYPE");
                return 2;
            }

            // Runs before anything reads the database; a database file left by an earlier run is
            // kept as it is, rows included.
            CreateDatabase();

            // These four builders are shared by every configurator found below, so declarations
            // from different classes add up in discovery order.
            ModuleConfig modules = new ModuleConfig();
            EntityConfig entities = new EntityConfig();
            DataViewConfigExpression dataViews = new DataViewConfigExpression();
            RuleConfig rules = new RuleConfig();
            // A class that implements several of these interfaces is created once and then called
            // once for each interface it implements.
            Type[] configuratorTypes = { typeof(IModuleConfigurator), typeof(IEntityConfigurator), typeof(IDataViewConfigurator), typeof(IRuleConfigurator) };
            // The IsAbstract test also drops interface types, which count as abstract.
            // Activator.CreateInstance needs a public parameterless constructor; without one it
            // throws, and Main ends before anything is printed.
            foreach (Type type in new[] { typeof(Project).Assembly, typeof(ProjectManagementViewModel.ProjectTaskGrid).Assembly }.SelectMany(a => a.GetTypes()).Where(t => !t.IsAbstract && configuratorTypes.Any(c => c.IsAssignableFrom(t))))
            {
                object configurator = Activator.CreateInstance(type);
                (configurator as IModuleConfigurator)?.Configure(modules);
                (configurator as IEntityConfigurator)?.Configure(entities);
                (configurator as IDataViewConfigurator)?.Configure(dataViews);
                (configurator as IRuleConfigurator)?.Configure(rules);
            }

            // Prints only what the configurators declared; no user or database state is involved
            // yet.
            Print(modules, entities, dataViews, rules);

            // Static, process-wide identity; it is set before the proxy calls below so that they
            // run as this user and tenant.
            UserIdentity.UserId = UserId;
            UserIdentity.TenantID = TenantId;
            UserDetailsProxy.AddUser(UserId, "Mia Manager");
            UserDetailsProxy.AddUser(args[1], "Owner " + args[1]);
            // Flattens the privilege ids of all features of all modules into one array; an id
            // declared by two features appears twice.
            AccessControlProxy.GrantPrivileges(UserId, TenantId, modules.Modules.SelectMany(m => m.Features).SelectMany(f => f.Privileges).Select(p => p.Id).ToArray());

            Console.WriteLine();
            Console.WriteLine("AddProject(\"" + args[0] + "\", owner " + args[1] + ", type " + args[2] + "):");
            try
            {
                // StartDate is today's date at midnight, from DateTime.Today.
                Guid projectId = ProjectServiceProxy.AddProject(new Project { ProjectName = args[0], ProjectOwner = args[1], Type = args[2], TenantId = TenantId, StartDate = DateTime.Today, Status = true, CreatedBy = UserId });
                Console.WriteLine("  added, id " + projectId);
            }
            catch (Exception ex)
            {
                // Shows the exception type, its message and, when present, the message of the
                // first inner exception only.
                Console.WriteLine("  refused: " + ex.GetType().Name + ": " + ex.Message + (ex.InnerException == null ? string.Empty : " (" + ex.InnerException.Message + ")"));
            }

            Console.WriteLine("SearchProject():");
            // The condition sets only TenantId, so no other filter applies.
            Dictionary<string, Project> projects = ProjectServiceProxy.SearchProject(new ProjectSearchCondition { TenantId = TenantId });
            // A null result prints "no projects"; an empty dictionary prints a blank line instead,
            // because string.Join of no items gives an empty string.
            Console.WriteLine(projects == null ? "  no projects" : string.Join(Environment.NewLine, projects.Values.Select(p => "  " + p.ProjectName + ", owner " + p.ProjectOwner + ", type " + p.Type)));
            return 0;
        }

        /// <summary>
        /// Creates the database that the settings name from the module's schema, once.
        /// </summary>
        private static void CreateDatabase()
        {
            // Any file already at this path, even an empty one, is taken as the finished database
            // and skips the schema script.
            string path = Path.Combine(AppContext.BaseDirectory, "ProjectManagement.db");
            if (File.Exists(path))
            {
                return;
            }

            // Opening a SQLite connection creates the missing file; the whole script then runs as
            // one command text.
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + path))
            using (SQLiteCommand command = new SQLiteCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Model", "ProjectManagement.sql")), connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Modules print in declaration order; data views are sorted by id, because the order of
        /// Assembly.GetTypes is not defined.
        /// </summary>
        private static void Print(ModuleConfig modules, EntityConfig entities, DataViewConfigExpression dataViews, RuleConfig rules)
        {
            foreach (Module module in modules.Modules)
            {
                Console.WriteLine("Module " + module.Id + " (" + module.Name + ")");
                foreach (Usage usage in module.Usages)
                {
                    Console.WriteLine("  usage " + usage.Id + " (" + usage.Name + ", " + usage.TypeCode + ")");
                }

                foreach (Feature feature in module.Features)
                {
                    Console.WriteLine("  feature " + feature.Id + " (" + feature.Name + ") entities [" + string.Join(", ", feature.Entities.Select(e => e.Name)) + "]");
                    Console.WriteLine("    privileges " + string.Join(", ", feature.Privileges.Select(p => p.Id)));
                }
            }

            foreach (KeyValuePair<Type, CelloSaaS.Model.EntityDescriptorAttribute> entity in entities.Entities)
            {
                Console.WriteLine("Entity " + entity.Key.Name + ": table " + entity.Value.SchemaTableName + ", privileges " + entity.Value.Privileges);
            }

            foreach (CelloDataView dataView in dataViews.DataViews.OrderBy(v => v.DataViewId))
            {
                Console.WriteLine("Data view " + dataView.DataViewId + " " + dataView.DataViewName + " on " + dataView.MainEntity + " [" + string.Join(", ", dataView.Features) + "]");
                foreach (DataViewColumn column in dataView.Columns)
                {
                    // Optional parts appear only when set. A mandatory, non-editable column with
                    // no type, data or pickup list prints as: X "Name" mandatory read-only.
                    Console.WriteLine("  " + column.FieldIdentifier + " \"" + column.DisplayName + "\""
                        + (column.FieldType == null ? string.Empty : " " + column.FieldType)
                        + (column.ViewDataName == null ? string.Empty : " data " + column.ViewDataName)
                        + (column.PickupListId == null ? string.Empty : " pickup list " + column.PickupListId)
                        + (column.IsMandatory ? " mandatory" : string.Empty)
                        + (column.IsEditable ? string.Empty : " read-only"));
                }
            }

            foreach (EntityRule rule in rules.EntityRules.Rules)
            {
                // An entity rule with neither flag set prints only "Rules for Name:".
                Console.WriteLine("Rules for " + rule.EntityType.Name + ":" + (rule.HasPreprocessorRule ? " preprocessor" : string.Empty) + (rule.HasValidationRule ? " validation" : string.Empty));
            }
        }
    }
}
