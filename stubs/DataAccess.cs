// Stand-in for the host framework's data-access layer (CelloSaaS.Library.DataAccessLayer,
// CelloSaaS.Library.Helpers): DAL resolution and the ADO query helpers, which run the SQL they
// are given, with its parameters, on the named connection.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Text;
using CelloSaaS.Library;
using CelloSaaS.Library.Helpers;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CelloSaaS.Library.DataAccessLayer
{
    /// <summary>
    /// Creates the DAL class that the configuration names for the interface.
    /// </summary>
    public static class DALImplementationFactory
    {
        public static T Resolve<T>()
        {
            return ServiceLocator.Resolve<T>();
        }
    }

    /// <summary>
    /// Opens the database that a connection string names, through its provider.
    /// </summary>
    public static class CelloDbFactory
    {
        static CelloDbFactory()
        {
            DbProviderFactories.RegisterFactory("System.Data.SQLite", SQLiteFactory.Instance);
        }

        public static Database CreateDataBase(string connectionStringName)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[connectionStringName];
            return new Database(settings.ConnectionString, DbProviderFactories.GetFactory(settings.ProviderName));
        }
    }

    public enum FetchType
    {
        Method
    }

    /// <summary>
    /// A SQL statement with its parameters; DBAccess runs it on the connection it names.
    /// </summary>
    public abstract class DataQuery
    {
        protected DataQuery(string connectionStringName)
        {
        }

        internal Dictionary<string, object> Parameters { get; } = new Dictionary<string, object>();

        internal abstract string CommandText { get; }

        public void AddParameter(string name, object value)
        {
            Parameters[name] = value;
        }

        public void AddNullableParameter(string name, object value)
        {
            AddParameter(name, value);
        }
    }

    public class InsertQuery : DataQuery
    {
        public InsertQuery(string connectionStringName)
            : base(connectionStringName)
        {
        }

        public string PrimaryTableName { get; set; }

        public StringBuilder Columns { get; set; }

        public StringBuilder Values { get; set; }

        internal override string CommandText
        {
            get { return "INSERT INTO " + PrimaryTableName + " " + Columns + " VALUES " + Values; }
        }
    }

    /// <summary>
    /// A statement whose rows are chosen by a condition.
    /// </summary>
    public abstract class ConditionalQuery : DataQuery
    {
        protected ConditionalQuery(string connectionStringName)
            : base(connectionStringName)
        {
        }

        public StringBuilder Query { get; set; }

        public StringBuilder Condition { get; set; }

        internal override string CommandText
        {
            get { return Query + " WHERE " + Condition; }
        }
    }

    public class UpdateQuery : ConditionalQuery
    {
        public UpdateQuery(string connectionStringName)
            : base(connectionStringName)
        {
        }
    }

    public class DeleteQuery : ConditionalQuery
    {
        public DeleteQuery(string connectionStringName)
            : base(connectionStringName)
        {
        }
    }

    /// <summary>
    /// A select filtered by its condition and, where one is given, by the operational tenant.
    /// </summary>
    public class FetchQuery : DataQuery
    {
        private readonly string tenantId;

        public FetchQuery(string entityName, FetchType fetchType, string connectionStringName, string tenantId)
            : base(connectionStringName)
        {
            this.tenantId = tenantId;
            if (!string.IsNullOrEmpty(tenantId))
            {
                AddParameter("@operationalTenantId", tenantId);
            }
        }

        public StringBuilder SelectCondition { get; set; }

        public StringBuilder FilterCondition { get; set; }

        internal override string CommandText
        {
            get
            {
                if (string.IsNullOrEmpty(tenantId))
                {
                    return SelectCondition + " WHERE " + FilterCondition;
                }

                return SelectCondition + " WHERE (" + FilterCondition + ") AND TenantId = @operationalTenantId";
            }
        }
    }

    public class DBAccess
    {
        private readonly string connectionStringName;

        public DBAccess(string connectionStringName)
        {
            this.connectionStringName = connectionStringName;
        }

        public int ExecuteNonQuery(DataQuery query)
        {
            DbCommand command;
            Database database = Prepare(query, out command);
            return database.ExecuteNonQuery(command);
        }

        public IDataReader ExecuteReader(DataQuery query)
        {
            DbCommand command;
            Database database = Prepare(query, out command);
            return database.ExecuteReader(command);
        }

        private Database Prepare(DataQuery query, out DbCommand command)
        {
            Database database = CelloDbFactory.CreateDataBase(connectionStringName);
            command = database.DbProviderFactory.CreateCommand();
            command.CommandText = query.CommandText;
            foreach (KeyValuePair<string, object> parameter in query.Parameters)
            {
                DbHelper.AddParameter(parameter.Key, parameter.Value, database, command);
            }

            return database;
        }
    }
}

namespace CelloSaaS.Library.Helpers
{
    public static class DbHelper
    {
        /// <summary>
        /// Adds a parameter to the command; null is sent as a database NULL.
        /// </summary>
        public static void AddParameter(string name, object value, Database database, DbCommand command)
        {
            DbParameter parameter = database.DbProviderFactory.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }
    }
}
