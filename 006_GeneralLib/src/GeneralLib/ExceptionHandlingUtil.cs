using System;

namespace GeneralLib
{
    public class ExceptionHandlingUtil
    {
        /// <summary>
        /// Returns the message of the exception followed by the messages of its inner exceptions.
        /// </summary>
        public static string GetAsnExceptionMessage(Exception ex)
        {
            string message = ex.Message;
            for (Exception inner = ex.InnerException; inner != null; inner = inner.InnerException)
                message += " " + inner.Message;
            return message;
        }
    }
}
