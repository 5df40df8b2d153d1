/*
 * Exception type that only forwards a message and code, or a code alone, to MiddlewareException.
 */
using RalreLia.AE.Containers;

namespace RalreLia.AE.Exceptions
{
    public class CardNotGenuineException : MiddlewareException
    {
        public CardNotGenuineException(string message, int Code)
            : base(message, Code)
        {
        }
        public CardNotGenuineException(int Code)
            : base(Code)
        {
        }
    }
}
