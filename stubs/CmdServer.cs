// Stand-in for the robot controller, which these machines lack: a property's value is the text of
// its file in the folder that plays the controller.
using System;
using System.IO;

namespace DRAVEVIO.Robotics.Dcl.Internal
{
	internal class CmdServer : IDisposable
	{
		// statics
		//
		public static CmdServer CreateCmdServer()
		{
			return new CmdServer();
		}

		// public
		//
		/// <summary>
		/// Reads the "Value" of the object at url: the trimmed text of its file. A file that can't
		/// be read throws.
		/// </summary>
		public void Get(string url, string name, string argument, out string value)
		{
			if (name != "Value")
				throw new NotSupportedException("The stand-in controller only gives Value, not " + name);
			value = File.ReadAllText(url).Trim();
		}

		public void Dispose()
		{
		}
	}
}
