/*
 * Defines the listing of employee task assignments over EmployeeTaskView. It shares the
 * EmployeeTaskFeature feature and the main entity with the form but passes its own view id. Where
 * the form picks a task and an employee by id, this grid shows their names, along with the task's
 * start and end dates.
 */
using ProjectManagementViewModel.ViewModel;
using CelloSaaS.Configuration;
using ProjectManagement.Model;

namespace ProjectManagementViewModel
{
    /// <summary>
    /// This class is used to define dataview 
    /// EmployeeTask Grid
    /// </summary>
    public class EmployeeTaskGrid : CelloDataView<ProjectManagementViewModel.ViewModel.EmployeeTaskView>
    {
        /// <summary>
        /// This is defalut constructor used to 
        /// Defines Dataview, Features, Colums 
        /// </summary>
        public EmployeeTaskGrid()
            : base(1010)
        {
            this.DataViewName = "EmployeeTask Grid";
            this.Description = "EmployeeTask Grid";
            this.MainEntity = (new ProjectManagementViewModel.ViewModel.EmployeeTaskView()).EntityIdentifier;
            this.SetFeatures(f =>
            {
                f.Add("EmployeeTaskFeature");
            });

            this.SetColumns(c =>
            {
                c.Add(x => x.ProjectName).WithDisplayName("Project Name").WithDescription("display project name");
                c.Add(x => x.ProjectOwner).WithDisplayName("Project Owner").WithDescription("display owner name");
                // Task columns read through the ProjectTask property that EmployeeTaskView
                // inherits. Each gets a field identifier that joins the path with an underscore,
                // as ProjectTask.TaskName gives ProjectTask_TaskName; the two date columns below
                // follow the same pattern.
                c.Add(x => x.ProjectTask.TaskName).WithDisplayName("Task Name").WithDescription("displays Task name").WithFieldIdentifier("ProjectTask_TaskName");
                c.Add(x => x.EmployeeName).WithDisplayName("Employee Name").WithDescription("displays Employee name");
                c.Add(x => x.ProjectTask.StartDate).WithDisplayName("Start Date").WithDescription("Display Project Start Date").WithFieldIdentifier("ProjectTask_StartDate");
                c.Add(x => x.ProjectTask.EndDate).WithDisplayName("End Date").WithDescription("Project end date").WithFieldIdentifier("ProjectTask_EndDate");

            });
        }
    }
}
