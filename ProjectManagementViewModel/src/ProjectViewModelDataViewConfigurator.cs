using ProjectManagementViewModel.ViewModel;
using CelloSaaS.Configuration;

namespace ProjectManagementViewModel
{
    /// <summary>
    /// This data view confuration is added the Celoo configuratoion file
    /// </summary>
    public class ProjectViewModelDataViewConfigurator : IDataViewConfigurator
    {
        /// <summary>
        /// This Method is used to add the dataview to th configuration file
        /// </summary>
        /// <param name="dataViewConfiguration">it contains the data view </param>

        public void Configure(DataViewConfigExpression dataViewConfiguration)
        {
            // Registers every data view in the assembly holding ProjectTaskGrid and
            // ProjectTaskView, so the two form classes and the employee grid are picked up without
            // being listed here.
            dataViewConfiguration.AddFromAssemblyOf<ProjectTaskGrid, ProjectTaskView>();

        }
    }
}
