// Stand-in for the robot controller, which these machines lack: a folder plays the controller's
// object tree. Each subfolder is a Device child and each file a Property child.
using System;
using System.IO;

namespace DRAVEVIO.Robotics.Dcl.Internal
{
	internal class ObjectBrowser : IDisposable
	{
		// public
		//
		/// <summary>
		/// Lists the children of the folder url in name order; a missing folder throws.
		/// </summary>
		public void GetChildren(string url, out RobObjectInfo[] children)
		{
			string[] paths = Directory.GetFileSystemEntries(url);
			Array.Sort(paths, StringComparer.Ordinal);
			children = new RobObjectInfo[paths.Length];
			for (int i = 0; i < paths.Length; i++)
			{
				RobObjectInfoType type = Directory.Exists(paths[i]) ?
					RobObjectInfoType.Device : RobObjectInfoType.Property;
				children[i] = new RobObjectInfo(type, paths[i], Path.GetFileName(paths[i]));
			}
		}

		public void Dispose()
		{
		}
	}
}
