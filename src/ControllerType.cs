using System;

namespace DRAVEVIO.Robotics
{
	/// <summary>
	/// The kind of controller connected to; a real controller is the default.
	/// </summary>
	internal enum ControllerType
	{
		Real,
		Sim		// a virtual controller: files are copied to /Temp before they are read
	}
}
