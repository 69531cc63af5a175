/*
 * Exercises project tasks through the task service proxy: add, update and delete, the lookups by
 * project, name, id and employee, the date rules, name uniqueness within a project and the rule
 * that an assigned task stays. Projects are written straight to the database by
 * TestHost.AddProjectRow, because adding them through the project service always ends at the
 * refused licence check. Tasks and assignments go through their own services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProjectManagement.Model;
using ProjectManagement.ServiceProxies;
using Xunit;

namespace ProjectManagement.Tests
{
    public class ProjectTaskTests
    {
        [Fact]
        public void TaskIsAddedUpdatedAndDeleted()
        {
            string tenant = TestHost.SignIn();
            Project project = TestHost.AddProjectRow("Tasks");

            Guid taskId = TestHost.AddTask(project.Id, "Design");
            ProjectTask task = ProjectTaskServiceProxy.GetProjectTaskById(taskId, tenant);
            task.TaskName = "Design review";
            ProjectTaskServiceProxy.UpdateProjectTask(task);
            Assert.Equal("Design review", ProjectTaskServiceProxy.GetProjectTaskById(taskId, tenant).TaskName);

            ProjectTaskServiceProxy.DeleteProjectTask(taskId, tenant);
            // Once deleted, the task is looked up as null rather than raising an error.
            Assert.Null(ProjectTaskServiceProxy.GetProjectTaskById(taskId, tenant));
        }

        [Fact]
        public void TasksAreFoundByProjectNameAndId()
        {
            string tenant = TestHost.SignIn();
            Project project = TestHost.AddProjectRow("Found");
            // A project without tasks yields null here, not an empty collection, so callers must
            // test for null before enumerating.
            Assert.Null(ProjectTaskServiceProxy.GetTaskIdsByProjectId(project.Id, tenant));

            Guid design = TestHost.AddTask(project.Id, "Design");
            Guid build = TestHost.AddTask(project.Id, "Build");

            // A partial name is enough: Des finds Design and leaves out Build.
            Assert.Equal(new[] { design }, ProjectTaskServiceProxy.SearchProjectTasks(new ProjectTaskSearchCondition { ProjectId = project.Id, TenantId = tenant, ProjectTaskName = "Des" }).Values.Select(t => t.Id));
            Assert.Equal(new[] { build }, ProjectTaskServiceProxy.SearchProjectTasks(new ProjectTaskSearchCondition { ProjectId = project.Id, TenantId = tenant, projectTaskIds = new List<Guid> { build } }).Values.Select(t => t.Id));
            Assert.Equal(new[] { build, design }.OrderBy(id => id), ProjectTaskServiceProxy.GetTaskIdsByProjectId(project.Id, tenant).OrderBy(id => id));
            // The result is keyed by project id, and that project's entry holds both tasks added
            // above.
            Assert.Equal(2, ProjectTaskServiceProxy.GetProjectTaskByProjectIds(new List<Guid> { project.Id }, tenant)[project.Id].Count);
        }

        [Fact]
        public void TasksOfAnEmployeeAreThoseOfTheGivenProject()
        {
            string tenant = TestHost.SignIn();
            Project first = TestHost.AddProjectRow("First");
            Project second = TestHost.AddProjectRow("Second");
            Guid firstTask = TestHost.AddTask(first.Id, "Plan");
            TestHost.Assign(firstTask, "employee-2");
            TestHost.Assign(TestHost.AddTask(second.Id, "Plan"), "employee-2");

            // employee-2 has a Plan task in each project; passing the first project's id narrows
            // the result to that project's task, keyed by the task id as a string.
            Dictionary<string, ProjectTask> tasks = ProjectTaskServiceProxy.GetProjectTaskByEmployee("employee-2", first.Id, tenant);

            Assert.Equal(firstTask.ToString(), Assert.Single(tasks).Key);
        }

        [Fact]
        public void TaskDatesAreChecked()
        {
            string tenant = TestHost.SignIn();
            Project project = TestHost.AddProjectRow("Dated");
            ProjectTask early = TestHost.NewTask(project.Id, "Early");
            // NewTask starts today, so a start of yesterday is refused as an invalid start date.
            early.StartDate = DateTime.Today.AddDays(-1);
            ProjectTask instant = TestHost.NewTask(project.Id, "Instant");
            // An end date equal to the start date counts as invalid, so the end must come after
            // the start.
            instant.EndDate = instant.StartDate;
            ProjectTask moved = ProjectTaskServiceProxy.GetProjectTaskById(TestHost.AddTask(project.Id, "Moved"), tenant);
            // The stored task starts today, so moving it back one day makes the update fail the
            // same start-date check that an add would.
            moved.StartDate = moved.StartDate.Value.AddDays(-1);

            Assert.Equal("Please select valid start date!", Assert.Throws<ArgumentException>(() => ProjectTaskServiceProxy.AddProjectTask(early)).Message);
            Assert.Equal("Please select valid end date!", Assert.Throws<ArgumentException>(() => ProjectTaskServiceProxy.AddProjectTask(instant)).Message);
            Assert.Equal("Please select valid start date!", Assert.Throws<ArgumentException>(() => ProjectTaskServiceProxy.UpdateProjectTask(moved)).Message);
        }

        [Fact]
        public void TaskNamesAreUniqueWithinAProject()
        {
            TestHost.SignIn();
            Project first = TestHost.AddProjectRow("One");
            Project second = TestHost.AddProjectRow("Two");
            TestHost.AddTask(first.Id, "Review");

            Assert.Throws<DuplicateProjectTaskName>(() => TestHost.AddTask(first.Id, "Review"));
            // The same name in a second project is accepted, so uniqueness holds only within one
            // project.
            Assert.NotEqual(Guid.Empty, TestHost.AddTask(second.Id, "Review"));
        }

        [Fact]
        public void AssignedTaskIsNotDeleted()
        {
            string tenant = TestHost.SignIn();
            Guid taskId = TestHost.AddTask(TestHost.AddProjectRow("Assigned").Id, "Test");
            TestHost.Assign(taskId, "employee-3");

            Assert.Throws<ProjectTaskReferredException>(() => ProjectTaskServiceProxy.DeleteProjectTask(taskId, tenant));
            // The refused delete leaves the task in place.
            Assert.NotNull(ProjectTaskServiceProxy.GetProjectTaskById(taskId, tenant));
        }
    }
}
