using System;

namespace DRAVEVIO.Robotics
{
	/// <summary>
	/// The library's exception; ExceptionHelp wraps any other exception in one.
	/// </summary>
	internal class GeneralException : Exception
	{
		internal GeneralException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
