/*
 * Exercises projects through the project service proxy and once through the ADO DAL directly.
 * MeteringProxy refuses every increase and decrease, so adding or deleting through the service
 * ends at the licence check. Rows the tests need are therefore written straight to the DAL. The
 * tests still show which checks run before metering, because a date, name or reference fault
 * raises its own exception rather than the wrapped licence error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CelloSaaS.DAL;
using CelloSaaS.ServiceContracts.LicenseManagement;
using CelloSaaS.ServiceProxies.UserManagement;
using ProjectManagement.DAL;
using ProjectManagement.Helper;
using ProjectManagement.Model;
using ProjectManagement.ServiceProxies;
using Xunit;

namespace ProjectManagement.Tests
{
    public class ProjectTests
    {
        [Fact]
        public void AddingAndDeletingAProjectEndAtTheLicenceCheck()
        {
            string tenant = TestHost.SignIn();

            // IncrementMeterUsage throws LicenseLimitException, which arrives wrapped in
            // ProjectManagementException as its inner exception.
            ProjectManagementException add = Assert.Throws<ProjectManagementException>(() => ProjectServiceProxy.AddProject(TestHost.NewProject("Licensed")));
            Assert.Equal("Project usage limit was exceeded.", add.Message);
            Assert.IsType<LicenseLimitException>(add.InnerException);
            // The refused add leaves nothing behind: the search finds no project and returns null,
            // not an empty dictionary.
            Assert.Null(ProjectServiceProxy.SearchProject(new ProjectSearchCondition()));

            Project row = TestHost.AddProjectRow("Behind the licence");
            // DecrementMeterUsage throws LicenseException, wrapped in the same way, and the row is
            // still there afterwards, so the refused delete removes nothing.
            ProjectManagementException delete = Assert.Throws<ProjectManagementException>(() => ProjectServiceProxy.DeleteProject(row.Id, tenant));
            Assert.Equal("Exception while decrement metering details.", delete.Message);
            Assert.IsType<LicenseException>(delete.InnerException);
            Assert.NotNull(ProjectServiceProxy.GetProjectById(row.Id, tenant));
        }

        [Fact]
        public void UpdatedProjectIsSeenByGetProjectById()
        {
            string tenant = TestHost.SignIn();
            Project row = TestHost.AddProjectRow("Before");
            Project project = ProjectServiceProxy.GetProjectById(row.Id, tenant);

            project.ProjectName = "After";
            project.EndDate = DateTime.Today.AddDays(30);
            ProjectServiceProxy.UpdateProject(project);

            Project updated = ProjectServiceProxy.GetProjectById(row.Id, tenant);
            Assert.Equal("After", updated.ProjectName);
            Assert.Equal(DateTime.Today.AddDays(30), updated.EndDate);
        }

        [Fact]
        public void ProjectsAreFoundByIdSearchEmployeeAndOwner()
        {
            string tenant = TestHost.SignIn();
            // Only owner-7 is in the user directory, so the search result shows that owner's name
            // in ProjectOwner instead of the id.
            UserDetailsProxy.AddUser("owner-7", "Olivia Owner");
            Project owned = TestHost.AddProjectRow("Owned", "owner-7");
            Project other = TestHost.AddProjectRow("Other", "owner-8");
            TestHost.Assign(TestHost.AddTask(other.Id, "Survey"), "employee-1");

            Assert.Equal("Owned", ProjectServiceProxy.GetProjectById(owned.Id, tenant).ProjectName);
            Dictionary<string, Project> found = ProjectServiceProxy.SearchProject(new ProjectSearchCondition { ProjectName = "Own" });
            Assert.Equal("Olivia Owner", Assert.Single(found).Value.ProjectOwner);
            Assert.Equal(new[] { owned.Id }, ProjectServiceProxy.GetProjectbyProjectOwner("owner-7", tenant));
            // employee-1 works only on a task of the other project, so exactly that project is
            // found, keyed by its id as a string.
            Assert.Equal(other.Id.ToString(), Assert.Single(ProjectServiceProxy.GetProjectDetailsByEmployeeId("employee-1", tenant)).Key);
        }

        [Fact]
        public void ProjectDatesAreChecked()
        {
            TestHost.SignIn();
            Project early = TestHost.NewProject("Early");
            early.StartDate = DateTime.Today.AddDays(-1);
            Project reversed = TestHost.NewProject("Reversed");
            reversed.EndDate = reversed.StartDate;

            Assert.Equal("Please select valid start date!", Assert.Throws<ArgumentException>(() => ProjectServiceProxy.AddProject(early)).Message);
            Assert.Equal("Please select valid end date!", Assert.Throws<ArgumentException>(() => ProjectServiceProxy.AddProject(reversed)).Message);
        }

        [Fact]
        public void ProjectNamesAreUniqueWithinTheTenant()
        {
            TestHost.SignIn();
            TestHost.AddProjectRow("Taken");
            Project second = TestHost.AddProjectRow("Second");

            // A taken name raises DuplicateProjectNameException instead of the wrapped licence
            // error, so the name check runs before metering; renaming another project to the taken
            // name is refused too.
            Assert.Throws<DuplicateProjectNameException>(() => ProjectServiceProxy.AddProject(TestHost.NewProject("Taken")));
            second.ProjectName = "Taken";
            Assert.Throws<DuplicateProjectNameException>(() => ProjectServiceProxy.UpdateProject(second));

            TestHost.SignIn();
            // A fresh sign-in opens a new tenant where the name is free, so the add passes the
            // name check and fails only at the licence check: names are unique per tenant.
            Assert.Throws<ProjectManagementException>(() => ProjectServiceProxy.AddProject(TestHost.NewProject("Taken")));
        }

        [Fact]
        public void ProjectWithTasksIsNotDeleted()
        {
            string tenant = TestHost.SignIn();
            Project row = TestHost.AddProjectRow("Busy");
            TestHost.AddTask(row.Id, "Work");

            // The expected exception is ProjectReferredException and not the wrapped licence
            // error, so the reference check runs before metering.
            Assert.Throws<ProjectReferredException>(() => ProjectServiceProxy.DeleteProject(row.Id, tenant));
        }

        [Fact]
        public void AnotherTenantsProjectsAreNotSeen()
        {
            TestHost.SignIn();
            Project row = TestHost.AddProjectRow("Private");
            IProjectDAL adoDal = AdoProjectDal();
            // All tests share one database but each signs in to its own tenant, so the DAL's
            // search yields only this tenant's single row.
            Assert.Equal(new[] { row.Id }, adoDal.Search(new DataSearchRequest(new ProjectSearchCondition())).Values.Select(p => p.Id));

            string otherTenant = TestHost.SignIn();
            Assert.Null(ProjectServiceProxy.GetProjectById(row.Id, otherTenant));
            Assert.Null(ProjectServiceProxy.SearchProject(new ProjectSearchCondition { ProjectName = "Private" }));
            // After a sign-in to another tenant, the same DAL instance finds nothing, so it takes
            // the tenant from the signed-in identity when it searches.
            Assert.Empty(adoDal.Search(new DataSearchRequest(new ProjectSearchCondition())));
        }

        /// <summary>
        /// The ADO project DAL, which reads tables named Project and ProjectTask: views give it the
        /// shipped schema's rows.
        /// </summary>
        private static IProjectDAL AdoProjectDal()
        {
            // IF NOT EXISTS lets later calls run the statement again without error, because the
            // views stay in the shared database once made.
            TestHost.ExecuteSql("CREATE VIEW IF NOT EXISTS Project AS SELECT * FROM Projects; CREATE VIEW IF NOT EXISTS ProjectTask AS SELECT * FROM ProjectTasks;");
            return (IProjectDAL)Activator.CreateInstance(Type.GetType("ProjectManagement.SqlDAL.ProjectAdoDal, ProjectManagement"));
        }

        [Fact]
        public void UserNamesAreResolved()
        {
            UserDetailsProxy.AddUser("user-9", "Nina");

            Assert.Equal("Nina", ProjectHelper.GetUserNameByUserId("user-9"));
            Assert.Null(ProjectHelper.GetUserNameByUserId("unknown"));
            // A blank id yields null as well.
            Assert.Null(ProjectHelper.GetUserNameByUserId(" "));
            // Unknown ids are left out of the map rather than mapped to null.
            Assert.Equal(new Dictionary<string, string> { { "user-9", "Nina" } }, ProjectHelper.GetUserNameByUserIds(new[] { "user-9", "unknown" }));
            // An empty id list yields null, not an empty dictionary.
            Assert.Null(ProjectHelper.GetUserNameByUserIds(new string[0]));
        }
    }
}
