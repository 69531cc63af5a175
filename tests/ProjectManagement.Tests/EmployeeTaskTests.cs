/*
 * Exercises the assignment of project tasks to employees through the employee task service proxy.
 * The tests cover status changes and the delete rule, one assignment per task and employee, search
 * by each condition, and the privilege check on every service. Each test signs in to a fresh
 * tenant, writes a project row directly, adds a task through the service and then assigns it. The
 * search and refusal tests rely on that tenant holding only the rows the test made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProjectManagement.Model;
using ProjectManagement.ServiceProxies;
using Xunit;

namespace ProjectManagement.Tests
{
    public class EmployeeTaskTests
    {
        [Fact]
        public void AssignmentIsMadeUpdatedAndDeletedOnceRejected()
        {
            string tenant = TestHost.SignIn();
            Guid taskId = TestHost.AddTask(TestHost.AddProjectRow("Assignments").Id, "Code");

            Guid assignmentId = TestHost.Assign(taskId, "employee-4");
            EmployeeTask assignment = EmployeeTaskServiceProxy.GetEmployeeTaskById(tenant, assignmentId);
            Assert.Equal(ProjectConstant.NewTask, assignment.TaskStatus);
            // A fresh assignment has the new-task status, and deleting it is refused until the
            // status is set to rejected below.
            Assert.Throws<EmployeeTaskDeletedException>(() => EmployeeTaskServiceProxy.DeleteEmployeeTask(assignmentId, tenant));

            assignment.TaskStatus = ProjectConstant.RejectTask;
            EmployeeTaskServiceProxy.UpdateTaskStatus(assignment);
            Assert.Equal(ProjectConstant.RejectTask, EmployeeTaskServiceProxy.GetEmployeeTaskById(tenant, assignmentId).TaskStatus);

            // After the rejected status is stored, the same delete succeeds, and the lookup then
            // returns null rather than throwing.
            EmployeeTaskServiceProxy.DeleteEmployeeTask(assignmentId, tenant);
            Assert.Null(EmployeeTaskServiceProxy.GetEmployeeTaskById(tenant, assignmentId));
        }

        [Fact]
        public void TaskIsAssignedToAnEmployeeOnce()
        {
            TestHost.SignIn();
            Guid taskId = TestHost.AddTask(TestHost.AddProjectRow("Once").Id, "Deploy");
            TestHost.Assign(taskId, "employee-5");

            // Assigning the same task to the same employee twice is refused, while another
            // employee on the same task gets a new, non-empty id.
            Assert.Throws<TaskAssignedException>(() => TestHost.Assign(taskId, "employee-5"));
            Assert.NotEqual(Guid.Empty, TestHost.Assign(taskId, "employee-6"));
        }

        [Fact]
        public void AssignmentsAreFoundByEmployeeTaskAndCreator()
        {
            // The user signs in as lead so that the createdBy search below matches both
            // assignments, which TestHost.Assign stamps with the signed-in user as creator.
            string tenant = TestHost.SignIn("lead");
            Project project = TestHost.AddProjectRow("Searched");
            Guid first = TestHost.AddTask(project.Id, "First");
            Guid second = TestHost.AddTask(project.Id, "Second");
            Guid mine = TestHost.Assign(first, "employee-7");
            Guid theirs = TestHost.Assign(second, "employee-8");

            Assert.Equal(new[] { mine }, Search(new EmployeeTaskSearchCondition { EmployeeId = "employee-7" }));
            Assert.Equal(new[] { theirs }, Search(new EmployeeTaskSearchCondition { TaskId = second }));
            Assert.Equal(new[] { mine }, Search(new EmployeeTaskSearchCondition { ProjectTaskIds = new List<Guid> { first } }));
            // Both sides are sorted because the results are dictionary values whose order is not
            // part of the check.
            Assert.Equal(new[] { mine, theirs }.OrderBy(id => id), Search(new EmployeeTaskSearchCondition { createdBy = "lead" }).OrderBy(id => id));
            Assert.Equal("First", EmployeeTaskServiceProxy.GetEmployeeTaskById(tenant, mine).ProjectTask.TaskName);
        }

        [Fact]
        public void EveryServiceRefusesAUserWithoutThePrivilege()
        {
            string tenant = TestHost.SignIn();
            Project project = TestHost.AddProjectRow("Guarded");
            Guid taskId = TestHost.AddTask(project.Id, "Guard");
            Guid assignmentId = TestHost.Assign(taskId, "employee-9");

            // The visitor joins the same tenant with granted set to false, so AccessControlProxy
            // holds no key for it and every privilege check answers false.
            TestHost.SignIn("visitor", tenant, granted: false);
            Assert.Throws<UnauthorizedAccessException>(() => ProjectServiceProxy.AddProject(TestHost.NewProject("Refused")));
            Assert.Throws<UnauthorizedAccessException>(() => ProjectServiceProxy.SearchProject(new ProjectSearchCondition()));
            Assert.Throws<UnauthorizedAccessException>(() => ProjectServiceProxy.DeleteProject(project.Id, tenant));
            Assert.Throws<UnauthorizedAccessException>(() => TestHost.AddTask(project.Id, "Refused"));
            Assert.Throws<UnauthorizedAccessException>(() => ProjectTaskServiceProxy.DeleteProjectTask(taskId, tenant));
            Assert.Throws<UnauthorizedAccessException>(() => TestHost.Assign(taskId, "employee-10"));
            Assert.Equal("You do not have permission to search employee tasks!", Assert.Throws<UnauthorizedAccessException>(() => EmployeeTaskServiceProxy.SearchEmployeeTask(new EmployeeTaskSearchCondition())).Message);
            Assert.Throws<UnauthorizedAccessException>(() => EmployeeTaskServiceProxy.DeleteEmployeeTask(assignmentId, tenant));
        }

        /// <summary>
        /// Reduces a search result to the assignment ids, in the order in which the returned
        /// dictionary yields its values.
        /// </summary>
        private static IEnumerable<Guid> Search(EmployeeTaskSearchCondition condition)
        {
            return EmployeeTaskServiceProxy.SearchEmployeeTask(condition).Values.Select(e => e.Id);
        }
    }
}
