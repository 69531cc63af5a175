// Stand-in for the host framework's services and service proxies: exception logging, access
// control, user details, and the licence server's metering, which always refuses here because no
// licence is held.
using System;
using System.Collections.Generic;
using System.Linq;
using CelloSaaS.Library.Exceptions;
using CelloSaaS.ServiceContracts.LicenseManagement;

namespace CelloSaaS.Services
{
    /// <summary>
    /// Base of the host's business services.
    /// </summary>
    public abstract class BaseService
    {
    }

    /// <summary>
    /// Logs exceptions to the standard error stream.
    /// </summary>
    public static class ExceptionService
    {
        public static void HandleException(Exception exception, string policyName = null)
        {
            Console.Error.WriteLine("[" + (policyName ?? "default") + "] " + exception);
        }
    }
}

namespace CelloSaaS.ServiceContracts.LicenseManagement
{
    public class LicenseException : BaseException
    {
        public LicenseException(string message)
            : base(message)
        {
        }
    }

    public class LicenseLimitException : LicenseException
    {
        public LicenseLimitException(string message)
            : base(message)
        {
        }
    }
}

namespace CelloSaaS.ServiceProxies.LicenseManagement
{
    /// <summary>
    /// The host's licence server. No licence is held here, so every metering call is refused.
    /// </summary>
    public static class MeteringProxy
    {
        public static bool IncrementMeterUsage(string tenantId, string usageName, int amount)
        {
            throw new LicenseLimitException("No licence is held for tenant " + tenantId + ": usage " + usageName + " cannot be increased by " + amount + ".");
        }

        public static bool DecrementMeterUsage(string tenantId, string usageName, int amount)
        {
            throw new LicenseException("No licence is held for tenant " + tenantId + ": usage " + usageName + " cannot be decreased by " + amount + ".");
        }
    }
}

namespace CelloSaaS.ServiceProxies.AccessControlManagement
{
    /// <summary>
    /// Answers from the privileges that the host granted to each user in each tenant.
    /// </summary>
    public static class AccessControlProxy
    {
        private static readonly HashSet<string> granted = new HashSet<string>();

        public static void GrantPrivileges(string userId, string tenantId, params string[] privileges)
        {
            lock (granted)
            {
                foreach (string privilege in privileges)
                {
                    granted.Add(Key(userId, privilege, tenantId));
                }
            }
        }

        public static bool CheckTenantAccessPrivilege(string userId, string privilege, string tenantId)
        {
            lock (granted)
            {
                return granted.Contains(Key(userId, privilege, tenantId));
            }
        }

        private static string Key(string userId, string privilege, string tenantId)
        {
            return userId + "\n" + privilege + "\n" + tenantId;
        }
    }
}

namespace CelloSaaS.ServiceProxies.UserManagement
{
    /// <summary>
    /// Answers from the user directory that the host fills.
    /// </summary>
    public static class UserDetailsProxy
    {
        private static readonly Dictionary<string, string> userNames = new Dictionary<string, string>();

        public static void AddUser(string userId, string userName)
        {
            lock (userNames)
            {
                userNames[userId] = userName;
            }
        }

        /// <summary>
        /// Maps each known user id to its name; unknown ids are left out.
        /// </summary>
        public static Dictionary<string, string> GetUserNameForAudit(string[] userIds)
        {
            lock (userNames)
            {
                return userIds.Distinct().Where(userNames.ContainsKey).ToDictionary(id => id, id => userNames[id]);
            }
        }
    }
}
