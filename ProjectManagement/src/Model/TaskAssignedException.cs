using CelloSaaS.Library.Exceptions;
using System;
namespace ProjectManagement.Model
{
    /// <summary>
    /// Thrown by EmployeeTaskService.AssignTask when the employee already holds the task, before
    /// any new row is created. Callers can catch this type to tell a duplicate assignment from a
    /// data access failure.
    /// </summary>
    public class TaskAssignedException : BaseException
    {
        //
        // Summary:
        //     Constructs new TaskAssignedException object.
        public TaskAssignedException()
            : base()
        {
        }

        //
        // Summary:
        //     Constructs new TaskAssignedException object.
        //
        // Parameters:
        //   message:
        //     A message indicating the reason for the exception.
        public TaskAssignedException(string message)
            : base(message)
        {
        }

        //
        // Summary:
        //     Constructs new TaskAssignedException object.
        //
        // Parameters:
        //   message:
        //     A message indicating the reason for the exception.
        //
        //   ex:
        //     The related inner exception.
        public TaskAssignedException(string message, Exception ex)
            : base(message, ex)
        {
        }

    }
}
