using System;

namespace DRAVEVIO.Robotics.Dcl.SystemInfo
{
	/// <summary>
	/// A system option has no path or version of its own; an additional option has both.
	/// </summary>
	internal enum OptionType
	{
		SystemOption,
		AdditionalOption
	}
}
