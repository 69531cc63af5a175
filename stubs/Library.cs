// Stand-in for the host framework's library (CelloSaaS.Library): service location, the signed-in
// user, argument guards, the cache and deep copies, and the framework's base exception.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text.Json;

namespace CelloSaaS.Library
{
    /// <summary>
    /// Creates the class that the configuration's appSettings name for an interface's full name,
    /// as "Namespace.Class, Assembly"; internal classes included.
    /// </summary>
    public static class ServiceLocator
    {
        public static T Resolve<T>()
        {
            string typeName = ConfigurationManager.AppSettings[typeof(T).FullName];
            if (string.IsNullOrEmpty(typeName))
            {
                throw new InvalidOperationException("No implementation is configured for " + typeof(T).FullName + ".");
            }

            return (T)Activator.CreateInstance(Type.GetType(typeName, true), true);
        }
    }

    /// <summary>
    /// The signed-in user and tenant, set by the host.
    /// </summary>
    public static class UserIdentity
    {
        public static string UserId { get; set; }

        public static string TenantID { get; set; }
    }

    /// <summary>
    /// Argument checks. A missing argument throws ArgumentNullException; an empty value, or a
    /// missing property of an argument (isProperty), throws ArgumentException.
    /// </summary>
    public static class Guard
    {
        public static void Null(string name, object value, bool isProperty)
        {
            if (value == null)
            {
                throw Fault(name, isProperty, true);
            }
        }

        public static void NullGuid(string name, Guid value, bool isProperty = false)
        {
            if (value == Guid.Empty)
            {
                throw Fault(name, isProperty, false);
            }
        }

        public static void NullOrEmpty(string name, string value, bool isProperty = false)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw Fault(name, isProperty, value == null);
            }
        }

        public static void NullOrEmptyEnumerable<T>(string name, IEnumerable<T> value, bool isProperty)
        {
            if (value == null || !value.Any())
            {
                throw Fault(name, isProperty, value == null);
            }
        }

        private static ArgumentException Fault(string name, bool isProperty, bool isNull)
        {
            if (isNull && !isProperty)
            {
                return new ArgumentNullException(name);
            }

            return new ArgumentException(name + (isNull ? " must not be null." : " must not be empty."), name);
        }
    }

    /// <summary>
    /// In-memory cache shared by the process.
    /// </summary>
    public static class CacheManager
    {
        private static readonly ConcurrentDictionary<string, object> cache = new ConcurrentDictionary<string, object>();

        public static object GetData(string key)
        {
            object value;
            return cache.TryGetValue(key, out value) ? value : null;
        }

        public static void AddToCache(string key, object value)
        {
            cache[key] = value;
        }

        public static void RemoveFromCache(string key)
        {
            object value;
            cache.TryRemove(key, out value);
        }
    }

    /// <summary>
    /// Deep copy through a serialized round trip of the value's public properties.
    /// </summary>
    public static class BinaryCloneUtility
    {
        public static T Clone<T>(T value)
        {
            if (value == null)
            {
                return default(T);
            }

            return (T)JsonSerializer.Deserialize(JsonSerializer.Serialize(value, value.GetType()), value.GetType());
        }
    }
}

namespace CelloSaaS.Library.Exceptions
{
    public class BaseException : Exception
    {
        public BaseException()
        {
        }

        public BaseException(string message)
            : base(message)
        {
        }

        public BaseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
