using System;

namespace DRAVEVIO.Robotics.Dcl.SystemInfo
{
	/// <summary>
	/// The type of a module; the code names no kind of module yet.
	/// </summary>
	internal enum ModuleType
	{
	}
}
