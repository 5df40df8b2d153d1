/*
 * Exception carrying only a message string, with no error code.
 */
using System;

using RalreLia.AE.Exceptions;

namespace RalreLia.AE.SM
{
    public class SecureMessagingException : Exception
    {
        public SecureMessagingException(string message):base(message)
        { }
    }
}
