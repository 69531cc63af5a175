using System;
using System.Collections.Generic;
using ProjectManagement.Model;

namespace ProjectManagement.ServiceContracts
{
    /// <summary>
    /// The interface for project service.
    /// </summary>
    public interface IProjectService
    {
        /// <summary>
        /// Add project details.
        /// </summary>
        /// <param name="project">The project details.</param>
        /// <returns>Returns project id.</returns>
        Guid AddProject(Project project);

        /// <summary>
        /// Update project details.
        /// </summary>
        /// <param name="project">The project details.</param>
        void UpdateProject(Project project);

        /// <summary>
        /// Delete project.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="tenantId">The tenandId.</param>
        void DeleteProject(Guid projectId, string tenantId);

        /// <summary>
        /// Search project with given details.
        /// </summary>
        /// <param name="projectSearchCondition">The project search condition.</param>
        /// <returns>The project search result.</returns>
        Dictionary<string, Project> SearchProject(ProjectSearchCondition projectSearchCondition);

        /// <summary>
        /// Get project by project id.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="tenantId">The tenantId.</param>
        /// <returns>The project details.</returns>
        Project GetProjectById(Guid projectId, string tenantId);

        /// <summary>
        /// Get project by employee details.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="tenantId">The tenantId.</param>
        /// <returns>The project details.</returns>
        Dictionary<string, Project> GetProjectDetailsByEmployeeId(string employeeId, string tenantId);
        
        /// <summary>
        /// Get project ids by project owner.
        /// </summary>
        /// <param name="projectOwner">The project owner.</param>
        /// <param name="tenantId">The tenant id.</param>
        /// <returns>The project id collection.</returns>
        List<Guid> GetProjectbyProjectOwner(string projectOwner, string tenantId);
    }
}
