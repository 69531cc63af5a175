// Stand-in for the data-access block Microsoft.Practices.EnterpriseLibrary.Data: a database
// reached through a provider factory and a connection string.
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class Database
    {
        private readonly string connectionString;

        public Database(string connectionString, DbProviderFactory dbProviderFactory)
        {
            this.connectionString = connectionString;
            DbProviderFactory = dbProviderFactory;
        }

        public DbProviderFactory DbProviderFactory { get; private set; }

        /// <summary>
        /// The reader closes its connection when it is disposed.
        /// </summary>
        public IDataReader ExecuteReader(DbCommand command)
        {
            Open(command);
            return command.ExecuteReader(CommandBehavior.CloseConnection);
        }

        public object ExecuteScalar(DbCommand command)
        {
            using (Open(command))
            {
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// This is internal here, while Enterprise Library's Database.ExecuteNonQuery(DbCommand) is
        /// public; like that method, it opens a connection for the call and closes it afterwards.
        /// </summary>
        internal int ExecuteNonQuery(DbCommand command)
        {
            using (Open(command))
            {
                return command.ExecuteNonQuery();
            }
        }

        private DbConnection Open(DbCommand command)
        {
            DbConnection connection = DbProviderFactory.CreateConnection();
            connection.ConnectionString = connectionString;
            connection.Open();
            command.Connection = connection;
            return connection;
        }
    }
}
