/*
 * Registers the data views from the assembly that holds ProjectGrid, with Project as the entity
 * type. ProjectForm and ProjectGrid both live there.
 */
using CelloSaaS.Configuration;
using ProjectManagement.Model;

namespace ProjectManagement
{
    public class ProjectDataViewConfigurator : IDataViewConfigurator
    {
        public void Configure(DataViewConfigExpression dataViewConfiguration)
        {
            dataViewConfiguration.AddFromAssemblyOf<ProjectGrid, Project>();
        }
    }
}
