using System;
using System.Threading.Tasks;

namespace TALRETRA.Guardian.Common.Extensions
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Prevents exceptions thrown from an async task from crashing the application
        /// </summary>
        /// <param name="task">The task to run in a fire and forget manner</param>
        public static async void FireAndForgetSafeAsync(this Task task, Action<Exception> exceptionAction = null)
        {
            try
            {
                await task;
            }
            catch (Exception ex)
            {
                exceptionAction?.Invoke(ex);
            }
        }
    }
}
