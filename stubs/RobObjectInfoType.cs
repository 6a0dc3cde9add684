// Stand-in for the robot controller, which these machines lack: the kinds of objects that the
// stand-in ObjectBrowser reports for a folder that plays the controller.
using System;

namespace DRAVEVIO.Robotics.Dcl.Internal
{
	internal enum RobObjectInfoType
	{
		Device,
		Property,
		PropertyUInt,
		PropertyString
	}
}
