// Stand-in for the host framework's model and data-access base (CelloSaaS.Model, CelloSaaS.DAL):
// the entity base and attributes, search conditions, the tenant-filtered EF6 context over SQLite,
// the entity DAL base and its requests.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.EntityClient;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using CelloSaaS.Library;
using CelloSaaS.Model;

namespace CelloSaaS.Model
{
    [AttributeUsage(AttributeTargets.Class)]
    public class EntityIdentifierAttribute : Attribute
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// How an entity is stored and which privileges guard it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class EntityDescriptorAttribute : Attribute
    {
        public string SchemaTableName { get; set; }

        public string PrimaryKeyName { get; set; }

        public string DisplayColumnName { get; set; }

        public string ExtnSchemaTableName { get; set; }

        public string TenantIdColumnName { get; set; }

        public string SchemaTableConnectionStringName { get; set; }

        public string ExtnSchemaTableConnectionStringName { get; set; }

        public bool IsExtensible { get; set; }

        public string Privileges { get; set; }
    }

    /// <summary>
    /// Base of the tenant's entities.
    /// </summary>
    public abstract class TenantTransactionalEntity
    {
        public virtual string TenantId { get; set; }

        public string Identifier { get; set; }

        /// <summary>
        /// The name given by the class's EntityIdentifier attribute.
        /// </summary>
        public string EntityIdentifier
        {
            get
            {
                EntityIdentifierAttribute attribute = GetType().GetCustomAttribute<EntityIdentifierAttribute>(true);
                return attribute == null ? null : attribute.Name;
            }
        }
    }

    public abstract class SearchCondition
    {
    }

    /// <summary>
    /// EF6 context over an EntityConnection built from the named connection string and the given
    /// model metadata; queries through ApplySecurity see the signed-in tenant's rows only.
    /// </summary>
    public abstract class CelloDbContext : DbContext
    {
        static CelloDbContext()
        {
            DbConfiguration.SetConfiguration(new SQLiteConfiguration());
        }

        protected CelloDbContext(string connectionStringName, string metadata)
            : base(CreateConnection(connectionStringName, metadata), true)
        {
            Configuration.ProxyCreationEnabled = false;
        }

        private static EntityConnection CreateConnection(string connectionStringName, string metadata)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[connectionStringName];
            EntityConnectionStringBuilder builder = new EntityConnectionStringBuilder
            {
                Provider = settings.ProviderName,
                ProviderConnectionString = settings.ConnectionString,
                Metadata = metadata
            };
            return new EntityConnection(builder.ToString());
        }

        protected IQueryable<T> ApplySecurity<T>(IQueryable<T> set) where T : class
        {
            string tenantId = UserIdentity.TenantID;
            Expression<Func<string>> tenant = () => tenantId;
            ParameterExpression entity = Expression.Parameter(typeof(T), "e");
            return set.Where(Expression.Lambda<Func<T, bool>>(Expression.Equal(Expression.Property(entity, "TenantId"), tenant.Body), entity));
        }

        private class SQLiteConfiguration : DbConfiguration
        {
            public SQLiteConfiguration()
            {
                DbProviderServices services = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));
                SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
                SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
                SetProviderServices("System.Data.SQLite.EF6", services);
                SetProviderServices("System.Data.SQLite", services);
            }
        }
    }
}

namespace CelloSaaS.Model.ViewManagement
{
    public enum FieldType
    {
        Picker,
        LookUp
    }
}

namespace CelloSaaS.DAL
{
    public interface IEntityDAL<T>
    {
        string Create(DataCreateRequest dataCreateRequest);

        void Update(DataUpdateRequest dataUpdateRequest);

        void Delete(DataDeleteRequest dataDeleteRequest);

        T Fetch(DataFetchRequest dataFetchRequest);

        Dictionary<string, T> Search(DataSearchRequest dataSearchRequest);
    }

    /// <summary>
    /// Base of the entity DALs: each operation runs the derived class's implementation.
    /// </summary>
    public abstract class EntityDAL<T> : IEntityDAL<T>
    {
        public string Create(DataCreateRequest dataCreateRequest)
        {
            return DoCreate(dataCreateRequest);
        }

        public void Update(DataUpdateRequest dataUpdateRequest)
        {
            DoUpdate(dataUpdateRequest);
        }

        public void Delete(DataDeleteRequest dataDeleteRequest)
        {
            DoDelete(dataDeleteRequest);
        }

        public T Fetch(DataFetchRequest dataFetchRequest)
        {
            return DoFetch(dataFetchRequest);
        }

        public Dictionary<string, T> Search(DataSearchRequest dataSearchRequest)
        {
            return DoSearch(dataSearchRequest);
        }

        protected abstract string DoCreate(DataCreateRequest dataCreateRequest);

        protected abstract void DoUpdate(DataUpdateRequest dataUpdateRequest);

        protected abstract void DoDelete(DataDeleteRequest dataDeleteRequest);

        protected abstract T DoFetch(DataFetchRequest dataFetchRequest);

        protected abstract Dictionary<string, T> DoSearch(DataSearchRequest dataSearchRequest);

        protected virtual void DoSoftDelete(DataDeleteRequest dataDeleteRequest)
        {
        }
    }

    public class DataCreateRequest
    {
        public DataCreateRequest(TenantTransactionalEntity entity)
        {
            Entity = entity;
        }

        public TenantTransactionalEntity Entity { get; private set; }
    }

    public class DataUpdateRequest
    {
        public DataUpdateRequest(string identifier, TenantTransactionalEntity entity)
        {
            Entity = entity;
        }

        public TenantTransactionalEntity Entity { get; private set; }
    }

    public class DataDeleteRequest
    {
        public DataDeleteRequest(string identifier, TenantTransactionalEntity entity, string tenantId)
        {
            Entity = entity;
        }

        public TenantTransactionalEntity Entity { get; private set; }
    }

    /// <summary>
    /// Fetch of one entity by identifier, in the signed-in user's tenant.
    /// </summary>
    public class DataFetchRequest
    {
        public DataFetchRequest(string identifier)
        {
            Identifier = identifier;
            OperationalTenantId = UserIdentity.TenantID;
        }

        public string Identifier { get; private set; }

        public string OperationalTenantId { get; private set; }
    }

    public class DataSearchRequest
    {
        public DataSearchRequest(SearchCondition searchCondition)
        {
            SearchCondition = searchCondition;
        }

        public SearchCondition SearchCondition { get; private set; }
    }
}
