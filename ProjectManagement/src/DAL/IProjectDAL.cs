/*
 * Declares project data access: the generic entity operations plus a tenant-scoped duplicate-name
 * check, a check for linked tasks, and a lookup of project ids by owner.
 */
using System;
using System.Collections.Generic;
using CelloSaaS.DAL;
using ProjectManagement.Model;
using CelloSaaS.Model;

namespace ProjectManagement.DAL
{
    /// <summary>
    /// The IProjectDAL interface.
    /// </summary>
    public interface IProjectDAL : IEntityDAL<Project>
    {
        bool CheckDuplicateProjectName(Guid projectId, string projectName, string tenantId);

        bool IsProjectReferred(Guid projectId);

        List<Guid> GetProjectbyProjectOwner(string projectOwner, string tenantId);
    }
}
