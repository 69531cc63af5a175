/*
 * Declares project-task data access: the generic entity operations plus a duplicate task-name
 * check within one project and a check for employee-task references.
 */
using System;
using CelloSaaS.DAL;
using ProjectManagement.Model;

namespace ProjectManagement.DAL
{
    /// <summary>
    /// The IProjectTaskDAL interface.
    /// </summary>
    internal interface IProjectTaskDAL : IEntityDAL<ProjectTask>
    {
        bool CheckDuplicateProjectTaskName(Guid projectTaskId, string projectTaskName, Guid projectId);

        bool IsProjectTaskReferred(Guid projectTaskId);
    }
}
