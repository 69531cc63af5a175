/*
 * Resolves user ids to display names by calling the user-details service proxy. Both methods
 * return null without calling the proxy when they are given no usable ids, so callers must check
 * for null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CelloSaaS.Library.Helpers;
using CelloSaaS.Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using CelloSaaS.ServiceProxies.UserManagement;

namespace ProjectManagement.Helper
{
    /// <summary>
    /// Holds no state or cache. Both methods are static, so each call goes to the proxy again.
    /// </summary>
    public class ProjectHelper
    {
        /// <summary>
        /// Gets user name by user id.
        /// </summary>
        /// <param name="userId">user id.</param>
        /// <returns>user name.</returns>
        public static string GetUserNameByUserId(string userId)
        {
            // An id that is null, empty or only whitespace returns null before any proxy call.
            if (string.IsNullOrWhiteSpace(userId))
            {
                return null;
            }

            Dictionary<string, string> userCollection = UserDetailsProxy.GetUserNameForAudit(new string[] { userId });
            // The count check makes sure FirstOrDefault returns a real entry. The first entry's
            // value is taken without comparing its key to userId.
            if (userCollection != null && userCollection.Count() > 0)
            {
                return userCollection.FirstOrDefault().Value;
            }

            return null;
        }

        /// <summary>
        /// Gets user name by user ids.
        /// </summary>
        /// <param name="userIds">User ids.</param>
        /// <returns>user name.</returns>
        public static Dictionary<string, string> GetUserNameByUserIds(string[] userIds)
        {
            // A null or zero-length array returns null rather than an empty dictionary.
            if (userIds == null || userIds.Count() == 0)
            {
                return null;
            }

            // The proxy's dictionary is returned as it stands, including a null result.
            return UserDetailsProxy.GetUserNameForAudit(userIds);
        }
    }
}
