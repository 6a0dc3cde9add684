// Stand-in for the robot controller, which these machines lack: the controller's file system is
// the folder at DclBase.ControllerUrl, and "(NAME$)/rest" names the file NAME/rest in it.
using System;
using System.IO;

namespace DRAVEVIO.Robotics.Dcl
{
	internal class FileSystem : IDisposable
	{
		// public
		//
		public bool FileExists(string path)
		{
			return File.Exists(path);
		}

		/// <summary>
		/// "(NAME$)/rest" becomes "ControllerUrl/NAME/rest"; any other path stays as it is.
		/// </summary>
		public string ConvertFilePath(string path)
		{
			int end = path.IndexOf("$)");
			if (!path.StartsWith("(") || end < 0)
				return path;
			return string.Format("{0}/{1}{2}", DclBase.ControllerUrl,
								 path.Substring(1, end - 1), path.Substring(end + 2));
		}

		/// <summary>
		/// Copies the controller's file to the local path, creating the local folder.
		/// </summary>
		public void GetFileUsingPath(string controllerPath, string localPath)
		{
			string folder = Path.GetDirectoryName(Path.GetFullPath(localPath));
			Directory.CreateDirectory(folder);
			File.Copy(ConvertFilePath(controllerPath), localPath, true);
		}

		public void Dispose()
		{
		}
	}
}
