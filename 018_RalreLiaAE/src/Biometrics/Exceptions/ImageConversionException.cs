/*
 * Declares a biometrics exception type that passes its message to the middleware exception base
 * class it derives from.
 */
using System;

namespace RalreLia.AE.Biometrics.Exceptions
{
    /// <summary>
    /// Image conversion exception.
    /// </summary>
    public class ImageConversionException : RalreLia.AE.Exceptions.MiddlewareException
    {
        public ImageConversionException(String message) : base(message)
        {

        }

        public ImageConversionException(String message, int Code) : base(message)
        {

        }
    }
}
