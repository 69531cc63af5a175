/*
 * Defines the edit form for a project task over ProjectTaskView. It passes its own view id to the
 * base and ties the view to the ProjectTaskFeature feature. The project name and owner come from
 * properties the view adds and are shown read-only. The task's own name, description, dates and
 * status stay editable, and no column is marked mandatory or set up as a lookup.
 */
using System.Collections.Generic;
using CelloSaaS.Configuration;

namespace ProjectManagementViewModel
{
    /// <summary>
    /// This class is used to define dataview 
    /// ProjectTask Form
    /// </summary>
    public class ProjectTaskForm : CelloDataView<ProjectManagementViewModel.ViewModel.ProjectTaskView>
    {
        /// <summary>
        /// This is defalut constructor used to 
        /// Defines Dataview, Features, Colums 
        /// </summary>
        public ProjectTaskForm()
            : base(1007)
        {
            this.DataViewName = "ProjectTask Form";
            this.Description = "ProjectTask Form";
            this.MainEntity = new ProjectManagementViewModel.ViewModel.ProjectTaskView().EntityIdentifier;

            this.SetFeatures(f =>
            {
                f.Add("ProjectTaskFeature");
            });

            this.SetColumns(c =>
            {
                c.Add(x => x.ProjectName).WithDisplayName("Project Name").WithDescription("displays Project name").NotEditable();
                c.Add(x => x.ProjectOwnerName).WithDisplayName("Owner Name").WithDescription("display owner name").NotEditable();
                c.Add(x => x.TaskName).WithDisplayName("Task").WithDescription("displays Task List");
                c.Add(x => x.TaskDescription).WithDisplayName("Description");
                c.Add(x => x.StartDate).WithDisplayName("StartDate").WithDescription("Display Project Start Date");
                c.Add(x => x.EndDate).WithDisplayName("End Date").WithDescription("Project end date");
                // Status appears only on this form; the matching grid lists the other task columns
                // but leaves status out.
                c.Add(x => x.Status).WithDisplayName("Status");


            });
        }
    }
}
