using System;
using System.Runtime.ExceptionServices;

namespace DRAVEVIO.Robotics
{
	/// <summary>
	/// Throws, passes on or traces exceptions. The source is the object or the class file name
	/// that caught the exception, the method the place where it was caught.
	/// </summary>
	internal static class ExceptionHelp
	{
		// throwing
		//
		internal static void GenerateException(object source, string method, Exception e)
		{
			GenerateException(source, method, e, string.Empty);
		}

		internal static void GenerateException(object source, string method, Exception e,
											   string info)
		{
			throw new GeneralException(Describe(source, method, e, info), e);
		}

		internal static void ReThrowException(object source, string method, GeneralException e)
		{
			ExceptionDispatchInfo.Throw(e);
		}

		// tracing
		//
		internal static void HandleException(object source, string method, Exception e)
		{
			NetTrace.Write("Handled exception: {0}\n", Describe(source, method, e, string.Empty));
		}

		internal static void TraceHandledSystemExceptions(object source, string method, Exception e)
		{
			TraceHandledSystemExceptions(source, method, e, string.Empty);
		}

		internal static void TraceHandledSystemExceptions(object source, string method, Exception e,
														  string info)
		{
			NetTrace.Write("Handled system exception: {0}\n", Describe(source, method, e, info));
		}

		internal static void TraceUnhandledSystemExceptions(object source, string method, Exception e)
		{
			NetTrace.Write("Unhandled system exception: {0}\n",
						   Describe(source, method, e, string.Empty));
		}

		// private
		//
		private static string Describe(object source, string method, Exception e, string info)
		{
			return string.Format("{0}.{1}: {2} {3}", source, method, e.Message, info);
		}
	}
}
