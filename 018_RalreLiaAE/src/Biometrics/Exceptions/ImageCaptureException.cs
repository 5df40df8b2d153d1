using System;
using RalreLia.AE.Exceptions;

namespace RalreLia.AE.Biometrics.Exceptions
{
	public class ImageCaptureException : MiddlewareException
	{
		/// <summary>
		/// Initializes a new instance of the ImageCaptureException class.
		/// </summary>
		/// <param name="message">Additional message detail, indicating why the exception occured.</param>
		/// 
		public ImageCaptureException(String message) : base(message) 
		{
		}
	}
}
