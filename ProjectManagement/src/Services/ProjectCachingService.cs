/*
 * Keeps copies of Project objects in CacheManager under a key built from the project id and tenant
 * id. Both reads and writes clone the object, so callers never hold the cached instance. Adding a
 * null project is silently ignored.
 */
using CelloSaaS.Library;
using ProjectManagement.Model;
using System;
namespace ProjectManagement.Services
{
    class ProjectCachingService
    {
        internal static Project GetProjectFromCache(Guid projectId, string tenantId)
        {
            Guard.NullGuid("projectId", projectId);
            Guard.NullOrEmpty("TenantId", tenantId);

            // For example, tenant "acme" gives the Guid's lowercase hyphenated text followed by
            // "acme", and the whole key is then upper-cased. So lookups ignore tenant id casing.
            string key = (projectId.ToString() + tenantId).ToUpperInvariant();
            Project project = CacheManager.GetData(key) as Project;
            return BinaryCloneUtility.Clone<Project>(project);
        }

        internal static void AddProjectToCache(Guid projectId, string tenantId, Project project)
        {
            // The null check comes before the guards, so a null project returns without validating
            // the id or the tenant.
            if (project == null)
                return;

            Guard.NullGuid("projectId", projectId);
            Guard.NullOrEmpty("TenantId", tenantId);

            string key = (projectId.ToString() + tenantId).ToUpperInvariant();

            CacheManager.AddToCache(key, BinaryCloneUtility.Clone<Project>(project));
        }

        internal static void RemoveProjectFromCache(Guid projectId, string tenantId)
        {
            Guard.NullGuid("projectId", projectId);
            Guard.NullOrEmpty("TenantId", tenantId);

            string key = (projectId.ToString() + tenantId).ToUpperInvariant();

            CacheManager.RemoveFromCache(key);
        }
    }
}
