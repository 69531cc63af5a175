/*
 * Defines the list of project tasks over ProjectTaskView. It uses the same feature and main entity
 * as the task form but a different view id. It shows the project name, owner and the task's name,
 * description and dates as plain columns, and leaves out status.
 */
using ProjectManagementViewModel.ViewModel;
using CelloSaaS.Configuration;

namespace ProjectManagementViewModel
{
    /// <summary>
    /// This class is used to define dataview 
    /// ProjectTask Grid
    /// </summary>
    public class ProjectTaskGrid : CelloDataView<ProjectTaskView>
    {
        /// <summary>
        /// This is defalut constructor used to 
        /// Defines Dataview, Features, Colums 
        /// </summary>
        public ProjectTaskGrid()
            : base(1008)
        {
            this.DataViewName = "ProjectTask Grid";
            this.Description = "ProjectTask Grid";
            // Reading EntityIdentifier from a new ProjectTaskView keeps this grid on the same
            // entity as the form, which reads it the same way.
            this.MainEntity = (new ProjectTaskView()).EntityIdentifier;
            
            this.SetFeatures(f =>
            {
                f.Add("ProjectTaskFeature");
            });

            this.SetColumns(c =>
            {
                c.Add(x => x.ProjectName).WithDisplayName("Project Name").WithDescription("display project name");
                c.Add(x => x.ProjectOwnerName).WithDisplayName("Project Owner").WithDescription("display owner name");
                // The column binds TaskName, the task's own name, and labels it simply as Name.
                c.Add(x => x.TaskName).WithDisplayName("Name").WithDescription("displays Project name");
                c.Add(x => x.TaskDescription).WithDisplayName("Description").WithDescription("displays Project description");
                c.Add(x => x.StartDate).WithDisplayName("StartDate").WithDescription("Display Project Start Date");
                c.Add(x => x.EndDate).WithDisplayName("End Date").WithDescription("Project end date");
                
            });
        }
    }
}
