// Stand-in for the robot controller, which these machines lack: one child of an object in the
// folder that plays the controller's object tree.
using System;

namespace DRAVEVIO.Robotics.Dcl.Internal
{
	internal class RobObjectInfo
	{
		RobObjectInfoType	_type;
		string				_url;
		string				_name;

		internal RobObjectInfo(RobObjectInfoType type, string url, string name)
		{
			_type = type;
			_url = url;
			_name = name;
		}

		// properties
		//
		internal RobObjectInfoType	Type { get { return _type; } }
		internal string				Url	 { get { return _url; } }
		internal string				Name { get { return _name; } }
	}
}
