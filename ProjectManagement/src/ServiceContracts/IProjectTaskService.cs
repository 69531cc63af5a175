using System;
using System.Collections.Generic;
using ProjectManagement.Model;

namespace ProjectManagement.ServiceContracts
{
    /// <summary>
    /// The interface for project task service.
    /// </summary>
    public interface IProjectTaskService
    {
        /// <summary>
        /// Add project task details.
        /// </summary>
        /// <param name="projectTask">The project task.</param>
        /// <returns>Returns project task id.</returns>
        Guid AddProjectTask(ProjectTask projectTask);

        /// <summary>
        /// Update project task.
        /// </summary>
        /// <param name="projectTask">The project task.</param>
        void UpdateProjectTask(ProjectTask projectTask);

        /// <summary>
        /// Delete project task.
        /// </summary>
        /// <param name="projectTaskId">The project task id.</param>
        /// <param name="tenantId">The tenant id.</param>
        void DeleteProjectTask(Guid projectTaskId, string tenantId);

        /// <summary>
        /// Search project task based on search condition.
        /// </summary>
        /// <param name="condition">The project task search condition.</param>
        /// <returns>Returns project task details.</returns>
        Dictionary<string, ProjectTask> SearchProjectTasks(ProjectTaskSearchCondition condition);

        /// <summary>
        /// Get project task by project task id.
        /// </summary>
        /// <param name="projectTaskId">The project task id.</param>
        /// <param name="tenantId">The tenant id.</param>
        /// <returns>The project task details.</returns>
        ProjectTask GetProjectTaskById(Guid projectTaskId, string tenantId);

        /// <summary>
        /// Get project task of the employee.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="tenantId">The tenant id.</param>
        /// <returns>The project task details.</returns>
        Dictionary<string, ProjectTask> GetProjectTaskByEmployee(string employeeId, Guid projectId, string tenantId);

       /// <summary>
        /// Gets the task guid collection by project id
       /// </summary>
       /// <param name="projectId">The project Id</param>
       /// <param name="tenantId">The tenant id</param>
       /// <returns>Returns Guid collection</returns>
        List<Guid> GetTaskIdsByProjectId(Guid projectId, string tenantId);

        /// <summary>
        /// Gets the task by projectid.
        /// </summary>
        /// <param name="projectIds">The project ids.</param>
        /// <param name="tenantId">The tenant id.</param>
        Dictionary<Guid, List<Guid>> GetProjectTaskByProjectIds(List<Guid> projectIds, string tenantId);
    }
}
