using System;

namespace DRAVEVIO.Robotics.Dcl.SystemInfo
{
	/// <summary>
	/// The kind of a device property's value, as its struct file gives it.
	/// </summary>
	internal enum PropertyType
	{
		TextId,
		Int,
		String
	}
}
