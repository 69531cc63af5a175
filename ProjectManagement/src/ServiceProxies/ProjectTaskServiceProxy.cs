using CelloSaaS.Library;
using ProjectManagement.Model;
using ProjectManagement.ServiceContracts;
using System;
using System.Collections.Generic;
namespace ProjectManagement.ServiceProxies
{
    /// <summary>
    /// Static front end to IProjectTaskService, resolved again on every call. No argument is
    /// checked here, so null or empty ids go straight to the service.
    /// </summary>
    public static class ProjectTaskServiceProxy
    {
        /// <summary>
        /// Function to add project task
        /// </summary>
        /// <param name="projectTask">project task details</param>
        /// <returns>Guid id</returns>
        public static Guid AddProjectTask(ProjectTask projectTask)
        {
            IProjectTaskService taskService = ServiceLocator.Resolve<IProjectTaskService>();
            return taskService.AddProjectTask(projectTask);
        }

        /// <summary>
        /// Function to update project task
        /// </summary>
        /// <param name="projectTask"></param>
        public static void UpdateProjectTask(ProjectTask projectTask)
        {
            IProjectTaskService taskService = ServiceLocator.Resolve<IProjectTaskService>();
            taskService.UpdateProjectTask(projectTask);
        }

        /// <summary>
        /// Function to delete project task
        /// </summary>
        /// <param name="projectTaskId">projectTaskId and tenantid</param>
        public static void DeleteProjectTask(Guid projectTaskId, string tenantId)
        {
            IProjectTaskService taskService = ServiceLocator.Resolve<IProjectTaskService>();
            taskService.DeleteProjectTask(projectTaskId, tenantId);
        }

        /// <summary>
        /// Function to search project tasks
        /// </summary>
        /// <param name="condition">projectTaskSearch Condition</param>
        /// <returns>Dictionary<string, ProjectTask></returns>
        public static Dictionary<string, ProjectTask> SearchProjectTasks(ProjectTaskSearchCondition condition)
        {
            IProjectTaskService taskService = ServiceLocator.Resolve<IProjectTaskService>();
            return taskService.SearchProjectTasks(condition);
        }

        /// <summary>
        /// Function to get project task by ProjectTaskId
        /// </summary>
        /// <param name="projectTaskId">Guid projectTaskId</param>
        /// <returns>ProjectTask</returns>
        public static ProjectTask GetProjectTaskById(Guid projectTaskId, string tenantId)
        {
            IProjectTaskService taskService = ServiceLocator.Resolve<IProjectTaskService>();
            return taskService.GetProjectTaskById(projectTaskId, tenantId);
        }

        /// <summary>
        /// Function to get task by employee id and project id
        /// </summary>
        /// <param name="employeeId">string employeeid</param>
        /// <param name="projectId">Guid projectid</param>
        /// <returns>Dictionary<string, ProjectTask></returns>
        public static Dictionary<string, ProjectTask> GetProjectTaskByEmployee(string employeeId, Guid projectId, string tenantId)
        {
            // Argument order is employeeId, projectId, tenantId, matching the service method.
            IProjectTaskService taskService = ServiceLocator.Resolve<IProjectTaskService>();
            return taskService.GetProjectTaskByEmployee(employeeId, projectId, tenantId);
        }
        /// <summary>
        /// ProxyMethod for Getting ProjectTask for Filtering
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="tenantId"></param>
        /// <returns></returns>
        public static List<Guid> GetTaskIdsByProjectId(Guid projectId, string tenantId)
        {
            // Gives only the task ids for one project, for use as filter values such as
            // ProjectTaskSearchCondition.projectTaskIds.
            IProjectTaskService taskService = ServiceLocator.Resolve<IProjectTaskService>();
            return taskService.GetTaskIdsByProjectId(projectId, tenantId);
        }

        /// <summary>
        /// Fetches task ids for several projects in one call. The result is keyed by project id,
        /// with each entry holding that project's task ids.
        /// </summary>
        public static Dictionary<Guid, List<Guid>> GetProjectTaskByProjectIds(List<Guid> projectIds, string tenantId)
        {
            IProjectTaskService taskService = ServiceLocator.Resolve<IProjectTaskService>();
            return taskService.GetProjectTaskByProjectIds(projectIds, tenantId);
        }
    }
}
