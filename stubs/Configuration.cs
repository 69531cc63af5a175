// Stand-in for the host framework's configuration (CelloSaaS.Configuration,
// CelloSaaS.Rules.Execution): the builders that module configurators call. They record what is
// declared (modules, usages, features, privileges, entities, data views and their columns, entity
// rules) so that the host can read it back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using CelloSaaS.Model;
using CelloSaaS.Model.ViewManagement;

namespace CelloSaaS.Configuration
{
    public interface IModuleConfigurator
    {
        void Configure(ModuleConfig moduleConfiguration);
    }

    public interface IEntityConfigurator
    {
        void Configure(EntityConfig entityConfiguration);
    }

    public interface IDataViewConfigurator
    {
        void Configure(DataViewConfigExpression dataViewConfiguration);
    }

    public class Module
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public List<Usage> Usages { get; } = new List<Usage>();

        public List<Feature> Features { get; } = new List<Feature>();
    }

    public class Usage
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string TypeName { get; set; }

        public string TypeCode { get; set; }
    }

    public class Feature
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public List<Type> Entities { get; } = new List<Type>();

        public List<Privilege> Privileges { get; } = new List<Privilege>();
    }

    public class Privilege
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }

    /// <summary>
    /// Add starts a module; the usages and features that follow belong to it.
    /// </summary>
    public class ModuleConfig
    {
        public List<Module> Modules { get; } = new List<Module>();

        public ModuleConfig Add(string moduleId, string moduleName)
        {
            Modules.Add(new Module { Id = moduleId, Name = moduleName });
            return this;
        }

        public ModuleConfig WithUsages(Action<UsageConfig> usages)
        {
            usages(new UsageConfig(Modules.Last().Usages));
            return this;
        }

        public ModuleConfig WithFeatures(Action<FeatureConfig> features)
        {
            features(new FeatureConfig(Modules.Last().Features));
            return this;
        }
    }

    /// <summary>
    /// Add starts a usage; the calls that follow describe it.
    /// </summary>
    public class UsageConfig
    {
        private readonly List<Usage> usages;

        internal UsageConfig(List<Usage> usages)
        {
            this.usages = usages;
        }

        public UsageConfig Add(string usageId)
        {
            usages.Add(new Usage { Id = usageId });
            return this;
        }

        public UsageConfig WithName(string name)
        {
            usages.Last().Name = name;
            return this;
        }

        public UsageConfig WithTypeName(string typeName)
        {
            usages.Last().TypeName = typeName;
            return this;
        }

        public UsageConfig WithTypeCode(string typeCode)
        {
            usages.Last().TypeCode = typeCode;
            return this;
        }
    }

    /// <summary>
    /// Add starts a feature; the calls that follow describe it.
    /// </summary>
    public class FeatureConfig
    {
        private readonly List<Feature> features;

        internal FeatureConfig(List<Feature> features)
        {
            this.features = features;
        }

        public FeatureConfig Add(string featureId)
        {
            features.Add(new Feature { Id = featureId });
            return this;
        }

        public FeatureConfig WithName(string name)
        {
            features.Last().Name = name;
            return this;
        }

        public FeatureConfig WithEntities(Action<FeatureEntityConfig> entities)
        {
            entities(new FeatureEntityConfig(features.Last().Entities));
            return this;
        }

        public FeatureConfig WithPrivileges(Action<PrivilegeConfig> privileges)
        {
            privileges(new PrivilegeConfig(features.Last().Privileges));
            return this;
        }
    }

    public class FeatureEntityConfig
    {
        private readonly List<Type> entities;

        internal FeatureEntityConfig(List<Type> entities)
        {
            this.entities = entities;
        }

        public FeatureEntityConfig Add<TEntity>()
        {
            entities.Add(typeof(TEntity));
            return this;
        }
    }

    /// <summary>
    /// Add starts a privilege; the calls that follow describe it.
    /// </summary>
    public class PrivilegeConfig
    {
        private readonly List<Privilege> privileges;

        internal PrivilegeConfig(List<Privilege> privileges)
        {
            this.privileges = privileges;
        }

        public PrivilegeConfig Add(string privilegeId)
        {
            privileges.Add(new Privilege { Id = privilegeId });
            return this;
        }

        public PrivilegeConfig WithName(string name)
        {
            privileges.Last().Name = name;
            return this;
        }

        public PrivilegeConfig WithDescription(string description)
        {
            privileges.Last().Description = description;
            return this;
        }
    }

    /// <summary>
    /// Records the entities of an assembly, each with its descriptor.
    /// </summary>
    public class EntityConfig
    {
        public Dictionary<Type, EntityDescriptorAttribute> Entities { get; } = new Dictionary<Type, EntityDescriptorAttribute>();

        public void AddFromAssemblyOf<TEntity>()
        {
            foreach (Type type in typeof(TEntity).Assembly.GetTypes())
            {
                EntityDescriptorAttribute descriptor = type.GetCustomAttribute<EntityDescriptorAttribute>(false);
                if (descriptor != null)
                {
                    Entities[type] = descriptor;
                }
            }
        }
    }

    /// <summary>
    /// Records the data views of an assembly.
    /// </summary>
    public class DataViewConfigExpression
    {
        public List<CelloDataView> DataViews { get; } = new List<CelloDataView>();

        public void AddFromAssemblyOf<TDataView, TEntity>() where TDataView : CelloDataView<TEntity>
        {
            foreach (Type type in typeof(TDataView).Assembly.GetTypes())
            {
                if (!type.IsAbstract && typeof(CelloDataView).IsAssignableFrom(type))
                {
                    DataViews.Add((CelloDataView)Activator.CreateInstance(type));
                }
            }
        }
    }

    /// <summary>
    /// A form or grid: its id, name, main entity, features and columns.
    /// </summary>
    public abstract class CelloDataView
    {
        protected CelloDataView(int dataViewId)
        {
            DataViewId = dataViewId;
        }

        public int DataViewId { get; private set; }

        public string DataViewName { get; set; }

        public string Description { get; set; }

        public string MainEntity { get; set; }

        public List<string> Features { get; } = new List<string>();

        public List<DataViewColumn> Columns { get; } = new List<DataViewColumn>();

        protected void SetFeatures(Action<List<string>> features)
        {
            features(Features);
        }
    }

    public abstract class CelloDataView<TEntity> : CelloDataView
    {
        protected CelloDataView(int dataViewId)
            : base(dataViewId)
        {
        }

        protected void SetColumns(Action<DataViewColumnList<TEntity>> columns)
        {
            columns(new DataViewColumnList<TEntity>(Columns));
        }
    }

    public class DataViewColumnList<TEntity>
    {
        private readonly List<DataViewColumn> columns;

        internal DataViewColumnList(List<DataViewColumn> columns)
        {
            this.columns = columns;
        }

        /// <summary>
        /// Adds a column for the property path that the expression reads, such as
        /// "ProjectTask.TaskName".
        /// </summary>
        public DataViewColumn Add(Expression<Func<TEntity, object>> field)
        {
            Expression body = field.Body is UnaryExpression ? ((UnaryExpression)field.Body).Operand : field.Body;
            List<string> names = new List<string>();
            for (MemberExpression member = body as MemberExpression; member != null; member = member.Expression as MemberExpression)
            {
                names.Insert(0, member.Member.Name);
            }

            DataViewColumn column = new DataViewColumn(string.Join(".", names));
            columns.Add(column);
            return column;
        }
    }

    /// <summary>
    /// A column of a data view; it is editable and identified by its field unless told otherwise.
    /// </summary>
    public class DataViewColumn
    {
        internal DataViewColumn(string field)
        {
            Field = field;
            FieldIdentifier = field;
            IsEditable = true;
        }

        public string Field { get; private set; }

        public string FieldIdentifier { get; private set; }

        public string DisplayName { get; private set; }

        public string Description { get; private set; }

        public FieldType? FieldType { get; private set; }

        public string ViewDataName { get; private set; }

        public string PickupListId { get; private set; }

        public bool IsMandatory { get; private set; }

        public bool IsEditable { get; private set; }

        public DataViewColumn WithDisplayName(string displayName)
        {
            DisplayName = displayName;
            return this;
        }

        public DataViewColumn WithDescription(string description)
        {
            Description = description;
            return this;
        }

        public DataViewColumn WithFieldType(FieldType fieldType)
        {
            FieldType = fieldType;
            return this;
        }

        public DataViewColumn WithViewDataName(string viewDataName)
        {
            ViewDataName = viewDataName;
            return this;
        }

        public DataViewColumn WithPickupListId(string pickupListId)
        {
            PickupListId = pickupListId;
            return this;
        }

        public DataViewColumn WithFieldIdentifier(string fieldIdentifier)
        {
            FieldIdentifier = fieldIdentifier;
            return this;
        }

        public DataViewColumn Mandatory()
        {
            IsMandatory = true;
            return this;
        }

        public DataViewColumn NotEditable()
        {
            IsEditable = false;
            return this;
        }
    }
}

namespace CelloSaaS.Rules.Execution
{
    public interface IRuleConfigurator
    {
        void Configure(RuleConfig configObj);
    }

    public class RuleConfig
    {
        public EntityRuleConfig EntityRules { get; } = new EntityRuleConfig();
    }

    public class EntityRuleConfig
    {
        public List<EntityRule> Rules { get; } = new List<EntityRule>();

        public EntityRule Add<TEntity>()
        {
            EntityRule rule = new EntityRule { EntityType = typeof(TEntity) };
            Rules.Add(rule);
            return rule;
        }
    }

    /// <summary>
    /// The rules that run when an entity is saved.
    /// </summary>
    public class EntityRule
    {
        public Type EntityType { get; set; }

        public bool HasPreprocessorRule { get; private set; }

        public bool HasValidationRule { get; private set; }

        public EntityRule WithPreprocessorRule()
        {
            HasPreprocessorRule = true;
            return this;
        }

        public EntityRule WithValidationRule()
        {
            HasValidationRule = true;
            return this;
        }
    }
}
