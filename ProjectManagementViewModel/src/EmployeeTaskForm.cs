/*
 * Defines the entry form for assigning a task to an employee, built on EmployeeTaskView. The
 * constructor passes a numeric view id to the base, sets the name, description and main entity,
 * ties the view to the EmployeeTaskFeature feature, then lists the columns. The project name and
 * owner are shown read-only. The task and the employee are picked from lookups and must be filled.
 */
using System.Collections.Generic;
using CelloSaaS.Configuration;
using CelloSaaS.Model.ViewManagement;

namespace ProjectManagementViewModel
{
    /// <summary>
    /// This class is used to define dataview
    /// EmployeeTask Form
    /// </summary>
    public class EmployeeTaskForm : CelloDataView<ProjectManagementViewModel.ViewModel.EmployeeTaskView>
    {
        /// <summary>
        /// This is defalut constructor used to 
        /// define Dataview, Features, Colums
        /// </summary>
        public EmployeeTaskForm()
            : base(1009)
        {
            this.DataViewName = "EmployeeTask Form";
            this.Description = "EmployeeTask Form";
            // A throwaway EmployeeTaskView is created only to read its EntityIdentifier, so the
            // main entity follows whatever that view class declares.
            this.MainEntity = (new ProjectManagementViewModel.ViewModel.EmployeeTaskView()).EntityIdentifier;
            

            this.SetFeatures(f =>
            {
                f.Add("EmployeeTaskFeature");
            });

            this.SetColumns(c =>
            {
                c.Add(x => x.ProjectName).WithDisplayName("Project Name").WithDescription("displays Project name").NotEditable();
                c.Add(x => x.ProjectOwner).WithDisplayName("Owner Name").WithDescription("display owner name").NotEditable();
                // The column holds the task id while ProjectTaskList names the view data this
                // lookup is bound to; EmployeeList plays the same part for the employee column
                // below.
                c.Add(x => x.ProjectTaskId).WithDisplayName("Task").WithDescription("displays Task List").WithFieldType(FieldType.LookUp).WithViewDataName("ProjectTaskList").Mandatory();
                c.Add(x => x.EmployeeId).WithDisplayName("Employee").WithDescription("displays Employee List").WithFieldType(FieldType.LookUp).WithViewDataName("EmployeeList").Mandatory();
                

            });
        }
    }

}
