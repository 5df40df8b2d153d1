/*
 * Raised when the naming service can't be reached or a service call can't be carried out; it
 * travels back to the calling server.
 */
using System;
using System.Runtime.Serialization;

namespace com.obrovan.aeos
{
    [Serializable]
    public class ConnectionException : Exception
    {
        public ConnectionException(string message) : base(message)
        {
        }

        protected ConnectionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
