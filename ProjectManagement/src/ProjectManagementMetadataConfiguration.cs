/*
 * Defines two data views over Project, an edit form and a list grid, each tied to ProjectFeature
 * as registered in ProjectModuleConfigurator. Each constructor passes a view id to the base, sets
 * name, description and main entity, then declares columns in display order through a fluent
 * builder. The form marks required fields and uses pickers for owner and type. The grid shows the
 * same columns except Status, with no Mandatory flags or field types.
 */
using System;
using CelloSaaS.Configuration;
using CelloSaaS.Model.ViewManagement;
using ProjectManagement.Model;
using CelloSaaS.Library;
using CelloSaaS.ServiceProxies.UserManagement;
using ProjectManagement.Helper;

namespace ProjectManagement
{
    public class ProjectForm : CelloDataView<Project>
    {
        public ProjectForm()
            : base(1003)
        {
            this.DataViewName = "Project Form";
            this.Description = "Project Form";
            // A new Project is built only to read its EntityIdentifier.
            this.MainEntity = (new Project()).EntityIdentifier;
            // Ties the view to ProjectFeature, the feature code declared in
            // ProjectModuleConfigurator.
            this.SetFeatures(f =>
                {
                    f.Add("ProjectFeature");
                });

            this.SetColumns(c =>
            {
                // This picker's options come from view data named ProjectOwner, not from a pickup
                // list.
                c.Add(x => x.ProjectOwner)
                 .WithDisplayName("Project Owner")
                 .WithDescription("display project owner")
                 .WithFieldType(FieldType.Picker)
                 .WithViewDataName("ProjectOwner");

                // Mandatory, matching the descriptor's need for a usable project name.
                c.Add(x => x.ProjectName)
                .WithDisplayName("Name")
                .WithDescription("displays Project name")
                .Mandatory();

                // Choices come from the pickup list with this id. The grid's Type column names the
                // same list.
                c.Add(x => x.Type)
                .WithDisplayName("Project Type")
                .WithDescription("Displays Project Type")
                .WithFieldType(FieldType.Picker)
                .WithPickupListId("06583C29-9B73-E311-A964-000C29C8E241")
                .Mandatory();

                c.Add(x => x.ProjectDescription)
                .WithDisplayName("Description")
                .WithDescription("displays Project description");

                // Mandatory because Project.StartDate is a non-nullable DateTime.
                c.Add(x => x.StartDate)
                .WithDescription("StartDate")
                .WithDescription("Display Project Start Date")
                .Mandatory();

                c.Add(x => x.EndDate)
                .WithDisplayName("End Date")
                .WithDescription("Project end date");

                // Status appears only on the form. It can be edited there but is not shown in the
                // grid.
                c.Add(x => x.Status)
                .WithDisplayName("Status");
            }
            );

        }

    }
    public class ProjectGrid : CelloDataView<Project>
    {
        /// <summary>
        /// The base id passed here, 1004, differs from the form's 1003.
        /// </summary>
        public ProjectGrid()
            : base(1004)
        {
            this.DataViewName = "Project Grid";
            this.Description = "Project Grid";
            this.MainEntity = (new Project()).EntityIdentifier;
            this.SetFeatures(f =>
                {
                    f.Add("ProjectFeature");
                });

            this.SetColumns(c =>
            {
                // Grid columns carry display names and descriptions only, with no Mandatory flags
                // or field types.
                c.Add(x => x.ProjectOwner)
                 .WithDisplayName("Project Owner")
                 .WithDescription("display project owner");

                c.Add(x => x.ProjectName)
                .WithDisplayName("Name")
                .WithDescription("displays Project name");

                // Keeps the form's pickup list id for this column, without a picker field type.
                c.Add(x => x.Type)
                .WithDisplayName("Project Type")
                .WithDescription("Displays Project Type")
                .WithPickupListId("06583C29-9B73-E311-A964-000C29C8E241");

                c.Add(x => x.ProjectDescription)
                .WithDisplayName("Description")
                .WithDescription("displays Project description");

                c.Add(x => x.StartDate)
                .WithDescription("StartDate")
                .WithDescription("Display Project Start Date");

                c.Add(x => x.EndDate)
                .WithDisplayName("End Date")
                .WithDescription("Project end date");
            }
            );
        }
    }
}
