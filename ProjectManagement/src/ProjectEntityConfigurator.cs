/*
 * Registers with the entity configuration the entities of the assembly that holds Project.
 */
using CelloSaaS.Configuration;
using ProjectManagement.Model;

namespace ProjectManagement
{
    public class ProjectEntityConfigurator : IEntityConfigurator
    {
        public void Configure(EntityConfig entityConfiguration)
        {
             entityConfiguration.AddFromAssemblyOf<Project>();
        }
    }
}
