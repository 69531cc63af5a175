using System;
using CelloSaaS.Library.Exceptions;

namespace ProjectManagement.Model
{
    /// <summary>
    ///  Class holds exception, when generic project management exception occurs.
    /// </summary>
    public class ProjectManagementException : BaseException
    {
        /// <summary>
        ///  Initialize a new instance of the <see cref="ProjectManagementException"/> exception class.
        /// </summary>
        public ProjectManagementException()
        {
        }

        /// <summary>
        ///  Initialize a new instance of the <see cref="ProjectManagementException"/> exception class with a specified error message.
        /// </summary>
        /// <param name="message">specified error message.</param>
        public ProjectManagementException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="ProjectManagementException"/> exception class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">specified error message.</param>
        /// <param name="ex">inner exception.</param>
        public ProjectManagementException(string message, Exception ex)
            : base(message, ex)
        {
        }
    }

    /// <summary>
    ///  Class holds exception, when duplicate project name occurs.
    /// </summary>
    public class DuplicateProjectNameException : BaseException
    {
        /// <summary>
        ///  Initialize a new instance of the <see cref="DuplicateProjectNameException"/> exception class.
        /// </summary>
        public DuplicateProjectNameException()
        {
        }

        /// <summary>
        ///  Initialize a new instance of the <see cref="DuplicateProjectNameException"/> exception class with a specified error message.
        /// </summary>
        /// <param name="message">specified error message.</param>
        public DuplicateProjectNameException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="DuplicateProjectNameException"/> exception class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">specified error message.</param>
        /// <param name="ex">inner exception.</param>
        public DuplicateProjectNameException(string message, Exception ex)
            : base(message, ex)
        {
        }
    }

    /// <summary>
    ///  Class holds exception, when project is already referred occurs.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable")]
    public class ProjectReferredException : BaseException
    {
        /// <summary>
        ///  Initialize a new instance of the <see cref="ProjectReferredException"/> exception class.
        /// </summary>
        public ProjectReferredException()
        {
        }

        /// <summary>
        ///  Initialize a new instance of the <see cref="ProjectReferredException"/> exception class with a specified error message.
        /// </summary>
        /// <param name="message">specified error message.</param>
        public ProjectReferredException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="ProjectReferredException"/> exception class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">specified error message.</param>
        /// <param name="ex">inner exception.</param>
        public ProjectReferredException(string message, Exception ex)
            : base(message, ex)
        {
        }
    }

    /// <summary>
    ///  Class holds exception, when duplicate project task name occurs.
    /// </summary>
    public class DuplicateProjectTaskName : BaseException
    {
        /// <summary>
        ///  Initialize a new instance of the <see cref="DuplicateProjectTaskName"/> exception class.
        /// </summary>
        public DuplicateProjectTaskName()
        {
        }

        /// <summary>
        ///  Initialize a new instance of the <see cref="DuplicateProjectTaskName"/> exception class with a specified error message.
        /// </summary>
        /// <param name="message">specified error message.</param>
        public DuplicateProjectTaskName(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="DuplicateProjectTaskName"/> exception class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">specified error message.</param>
        /// <param name="ex">inner exception.</param>
        public DuplicateProjectTaskName(string message, Exception ex)
            : base(message, ex)
        {
        }
    }

    /// <summary>
    ///  Class holds exception, when project task is already referred occurs.
    /// </summary>
    public class ProjectTaskReferredException : BaseException
    {
        /// <summary>
        ///  Initialize a new instance of the <see cref="ProjectTaskReferredException"/> exception class.
        /// </summary>
        public ProjectTaskReferredException()
        {
        }

        /// <summary>
        ///  Initialize a new instance of the <see cref="ProjectTaskReferredException"/> exception class with a specified error message.
        /// </summary>
        /// <param name="message">specified error message.</param>
        public ProjectTaskReferredException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="ProjectTaskReferredException"/> exception class with a specified error message and inner exception.
        /// </summary>
        /// <param name="message">specified error message.</param>
        /// <param name="ex">inner exception.</param>
        public ProjectTaskReferredException(string message, Exception ex)
            : base(message, ex)
        {
        }
    }
}
