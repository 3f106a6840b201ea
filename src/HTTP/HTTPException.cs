using System;

namespace HTTP
{

	/// <summary>
	/// Represent an HTTP exception.
	/// </summary>
	public class HTTPException : Exception
	{
		/// <summary>
		/// Initializes a new http exception  with a specified message.
		/// </summary>
		/// <param name='message'>The message that describes the error.</param>
		public HTTPException (string message) : base (message)
		{
			
		}
	}
}
