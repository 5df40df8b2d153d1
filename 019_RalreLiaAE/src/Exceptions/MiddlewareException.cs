/*
 * Exceptions that carry a numeric Code alongside the message. Constructors taking a code turn raw
 * values 193 to 196 into the ErrorCodes wrong-PIN constants and keep any other value; the int-only
 * form also looks up its message through ErrorCodes.GetErrorMessage.
 * MOCApplicationBlockedException passes straight to these constructors.
 */
using System;

namespace RalreLia.AE.Exceptions
{
    public class MiddlewareException : Exception
    {
        /// <summary>
        /// Stays E_UNKNOWN_ERROR when a constructor without a code is used.
        /// </summary>
        public int Code = ErrorCodes.E_UNKNOWN_ERROR;

        /// <summary>
        /// Copies ex's message and keeps ex as the inner exception.
        /// </summary>
        public MiddlewareException(Exception ex): base (ex.Message, ex){}
        public MiddlewareException() : base() { }
        public MiddlewareException(string message) : base(message) { } 
        public MiddlewareException(string message, int Code)
            : base(message)
        {
            // Zero and negative codes skip the switch and are stored as given; for example 194
            // becomes E_WRONG_PIN_2, while 200 stays 200.
            if (Code>0)
            switch (Code)
            {
                case 193:
                    this.Code = ErrorCodes.E_WRONG_PIN_1;
                    break;
                case 194:
                    this.Code = ErrorCodes.E_WRONG_PIN_2;
                    break;
                case 195:
                    this.Code = ErrorCodes.E_WRONG_PIN_3;
                    break;
                case 196:
                    this.Code = ErrorCodes.E_WRONG_PIN_4;
                    break;
                default:
                    this.Code = Code;
                    break;
            }
            else this.Code = Code;

        }
        /// <summary>
        /// The message is looked up from the raw code before remapping, so 193 gets the message for
        /// 193, not for E_WRONG_PIN_1.
        /// </summary>
        public MiddlewareException(int code)
            : base(ErrorCodes.GetErrorMessage(code))
        {
            if (code>0)
            switch (code)
            {
                case 193:
                    Code = ErrorCodes.E_WRONG_PIN_1;
                    break;
                case 194:
                    Code = ErrorCodes.E_WRONG_PIN_2;
                    break;
                case 195:
                    Code = ErrorCodes.E_WRONG_PIN_3;
                    break;
                case 196:
                    Code = ErrorCodes.E_WRONG_PIN_4;
                    break;
                default:
                    Code = code;
                    break;
            }
            else Code = code;


        }
    }

    public class MOCApplicationBlockedException : MiddlewareException
    {
        public MOCApplicationBlockedException(string message, int Code)
            : base(message, Code)
        { }

       

        /// <summary>
        /// Gets the same remapping and looked-up message as MiddlewareException(int).
        /// </summary>
        public MOCApplicationBlockedException(int Code)
            : base(Code)
        {
           
        }
    }
}
