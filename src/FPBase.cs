using System;

namespace DRAVEVIO.Robotics
{
	/// <summary>
	/// Base of the system information classes; holds the type of the connected controller, which
	/// the caller that connects to it sets.
	/// </summary>
	internal abstract class FPBase
	{
		static ControllerType	_controllerType = ControllerType.Real;

		// properties
		//
		internal static ControllerType ControllerType
		{
			get { return _controllerType; }
			set { _controllerType = value; }
		}
	}
}
