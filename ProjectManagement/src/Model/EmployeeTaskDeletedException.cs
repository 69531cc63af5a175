using CelloSaaS.Library.Exceptions;
using System;
namespace ProjectManagement.Model
{
    /// <summary>
    /// Thrown by EmployeeTaskService.DeleteEmployeeTask when IsTaskRejected returns false for the
    /// assignment, so the row is left untouched. It is raised inside the try block but is not one
    /// of the caught types, so it reaches the caller as is.
    /// </summary>
    public class EmployeeTaskDeletedException : BaseException
    {
        //
        // Summary:
        //     Constructs new EmployeeTaskDeletedException object.
        public EmployeeTaskDeletedException()
            : base()
        {
        }

        //
        // Summary:
        //     Constructs new EmployeeTaskDeletedException object.
        //
        // Parameters:
        //   message:
        //     A message indicating the reason for the exception.
        public EmployeeTaskDeletedException(string message)
            : base(message)
        {
        }

        //
        // Summary:
        //     Constructs new EmployeeTaskDeletedException object.
        //
        // Parameters:
        //   message:
        //     A message indicating the reason for the exception.
        //
        //   ex:
        //     The related inner exception.
        public EmployeeTaskDeletedException(string message, Exception ex)
            : base(message, ex)
        {
        }

    }
}
