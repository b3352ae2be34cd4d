/*
 * Exception for a missing network whose Message comes from its own field. The default constructor
 * reports "No network available", and the other constructor reports the given text.
 */
using System;

namespace FieldSheet.Services
{
    public class NoNetworkException : Exception
    {
        private string _message = "No network available";
        public NoNetworkException(string message, Exception innerException)
            : base(message, innerException)
        { 
            _message = message;
        }

        public NoNetworkException() : base() { }

        public override string Message
        {
            get { return _message; }
        }


    }
}
