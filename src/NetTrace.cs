using System;
using System.Diagnostics;

namespace DRAVEVIO.Robotics
{
	/// <summary>
	/// Writes formatted text to System.Diagnostics.Trace.
	/// </summary>
	internal static class NetTrace
	{
		internal static void Write(string format, params object[] args)
		{
			Trace.Write(string.Format(format, args));
		}
	}
}
