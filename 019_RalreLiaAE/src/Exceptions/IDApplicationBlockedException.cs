/*
 * Adds no members of its own; both constructors hand the message and code, or just the code, to
 * MiddlewareException.
 */
using RalreLia.AE.Containers;

namespace RalreLia.AE.Exceptions
{
    public class IDApplicationBlockedException : MiddlewareException
    {
        public IDApplicationBlockedException(string message, int Code)
            : base(message, Code)
        {
        }
        public IDApplicationBlockedException(int Code)
            : base(Code)
        {
        }
    }
}
