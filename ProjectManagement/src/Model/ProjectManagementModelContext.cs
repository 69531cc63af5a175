/*
 * Entity Framework context for the three project entities, built on CelloDbContext and opened by
 * connection string name. Each entity has a raw DbSet for writes and direct access. It also has a
 * query property that passes that set through the base class's ApplySecurity before returning it.
 */
using System.Linq;
using System.Data.Entity;
using CelloSaaS.Model;
using CelloSaaS.Library;
using System.Linq.Expressions;

namespace ProjectManagement.Model
{
    public class ProjectManagementModelContext : CelloDbContext
    {
        public ProjectManagementModelContext(string connectionStringName, string metadata = "res://*/")
            : base(connectionStringName, metadata)
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }

        public virtual DbSet<EmployeeTask> EmployeeTasks { get; set; }

        /// <summary>
        /// Use this rather than EmployeeTasks when reads must go through ApplySecurity. Querying
        /// the DbSet directly skips that step.
        /// </summary>
        public virtual IQueryable<EmployeeTask> EmployeeTasksQuery
        {
            get
            {
                return ApplySecurity<EmployeeTask>(EmployeeTasks);
            }
        }

        public virtual DbSet<Project> Projects { get; set; }

        /// <summary>
        /// Same pattern as EmployeeTasksQuery, applied to the Projects set.
        /// </summary>
        public virtual IQueryable<Project> ProjectsQuery
        {
            get
            {
                return ApplySecurity<Project>(Projects);
            }
        }

        public virtual DbSet<ProjectTask> ProjectTasks { get; set; }

        /// <summary>
        /// Same pattern again for ProjectTasks.
        /// </summary>
        public virtual IQueryable<ProjectTask> ProjectTasksQuery
        {
            get
            {
                return ApplySecurity<ProjectTask>(ProjectTasks);
            }
        }

    }
}
