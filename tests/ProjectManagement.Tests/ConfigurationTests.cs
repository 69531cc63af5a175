/*
 * Runs the module's configurators on fresh, empty configuration objects and checks what they
 * declare. This covers modules with their usages, features, entities and privileges, the table
 * names of the three entity types, the single entity rule, and the data views with their columns.
 * No database or signed-in user is needed, because only the filled configuration objects are read.
 */
using System.Linq;
using CelloSaaS.Configuration;
using CelloSaaS.Model.ViewManagement;
using CelloSaaS.Rules.Execution;
using ProjectManagement.Model;
using ProjectManagementViewModel;
using Xunit;

namespace ProjectManagement.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void ModuleRegistrationDeclaresModulesFeaturesEntitiesAndRules()
        {
            // Each configurator is handed its own empty object, so every entry read below comes
            // from that configurator alone.
            ModuleConfig modules = new ModuleConfig();
            new ProjectModuleConfigurator().Configure(modules);
            EntityConfig entities = new EntityConfig();
            new ProjectEntityConfigurator().Configure(entities);
            RuleConfig rules = new RuleConfig();
            new ProjectRuleConfiguration().Configure(rules);

            // The order is checked because index 0 is taken below as the project module and index
            // 1 as the dashboard.
            Assert.Equal(new[] { "ProjectModule", "ProjectDashboard" }, modules.Modules.Select(m => m.Id));
            Module projectModule = modules.Modules[0];
            Assert.Equal("BLOCKUSAGE", projectModule.Usages.Single(u => u.Id == ProjectConstant.ProjectUsgae).TypeCode);
            Feature employeeTaskFeature = projectModule.Features.Single(f => f.Id == "EmployeeTaskFeature");
            Assert.Equal(new[] { typeof(EmployeeTask) }, employeeTaskFeature.Entities);
            // Assert.Subset takes the superset first, so the feature may declare more privileges
            // than these three but must declare all of them.
            Assert.Subset(employeeTaskFeature.Privileges.Select(p => p.Id).ToHashSet(), new[] { "Assign_Task", "Complete_Task", "Reject_Task" }.ToHashSet());
            Assert.Equal("Reject Task", employeeTaskFeature.Privileges.Single(p => p.Id == "Reject_Task").Name);
            // Single on both features and privileges requires the dashboard module to have exactly
            // one feature holding exactly one privilege.
            Assert.Equal("View_ProjectDashboard", modules.Modules[1].Features.Single().Privileges.Single().Id);

            Assert.Equal("Projects", entities.Entities[typeof(Project)].SchemaTableName);
            Assert.Equal("ProjectTasks", entities.Entities[typeof(ProjectTask)].SchemaTableName);
            Assert.Equal("EmployeeTasks", entities.Entities[typeof(EmployeeTask)].SchemaTableName);

            // Single requires exactly one entity rule in all, and it must have both a preprocessor
            // and a validation rule.
            EntityRule projectRule = rules.EntityRules.Rules.Single();
            Assert.Equal(typeof(Project), projectRule.EntityType);
            Assert.True(projectRule.HasPreprocessorRule && projectRule.HasValidationRule);
        }

        [Fact]
        public void DataViewsCarryTheirColumns()
        {
            DataViewConfigExpression dataViews = new DataViewConfigExpression();
            new ProjectDataViewConfigurator().Configure(dataViews);
            new ProjectViewModelDataViewConfigurator().Configure(dataViews);

            // Views from both configurators land in one expression; the ids are sorted so that
            // only the set of ids is checked, not the order of registration.
            Assert.Equal(new[] { 1003, 1004, 1007, 1008, 1009, 1010 }, dataViews.DataViews.Select(v => v.DataViewId).OrderBy(id => id));

            CelloDataView projectForm = dataViews.DataViews.Single(v => v.DataViewId == 1003);
            Assert.Equal("Project", projectForm.MainEntity);
            Assert.Equal(new[] { "ProjectFeature" }, projectForm.Features);
            DataViewColumn type = projectForm.Columns.Single(c => c.Field == "Type");
            Assert.Equal(FieldType.Picker, type.FieldType);
            Assert.Equal(ProjectConstant.ProjectTypePickUpList, type.PickupListId);
            Assert.True(projectForm.Columns.Single(c => c.Field == "ProjectName").IsMandatory);
            Assert.Equal("Display Project Start Date", projectForm.Columns.Single(c => c.Field == "StartDate").Description);

            // The employee task views are picked by their class rather than by id.
            CelloDataView employeeTaskForm = dataViews.DataViews.Single(v => v is EmployeeTaskForm);
            Assert.Equal("EmployeeTask", employeeTaskForm.MainEntity);
            Assert.False(employeeTaskForm.Columns.Single(c => c.Field == "ProjectName").IsEditable);
            DataViewColumn employee = employeeTaskForm.Columns.Single(c => c.Field == "EmployeeId");
            Assert.Equal(FieldType.LookUp, employee.FieldType);
            Assert.Equal("EmployeeList", employee.ViewDataName);

            // A column can name a field of a related entity by a dotted path; its identifier swaps
            // the dot for an underscore, so ProjectTask.TaskName becomes ProjectTask_TaskName.
            DataViewColumn taskName = dataViews.DataViews.Single(v => v is EmployeeTaskGrid).Columns.Single(c => c.Field == "ProjectTask.TaskName");
            Assert.Equal("ProjectTask_TaskName", taskName.FieldIdentifier);
            Assert.True(taskName.IsEditable);
        }
    }
}
