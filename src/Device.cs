/*
 * Represents one controller device whose display name and internal flag are looked up lazily. Name
 * scans the shared structure files for a Device node whose name attribute equals the device
 * number, then translates that node's resourceID through the text files with Devices.FindResource.
 * Internal depends on that same scan, because the scan is what sets the flag. When the shared file
 * lists are empty, the number is returned as the name.
 */
using System;
using DRAVEVIO.Robotics;

namespace DRAVEVIO.Robotics.Dcl.SystemInfo
{
	internal class Device : FPBase
	{
		string  _number;
		string  _name;
		string	_url;
		bool	_internal;
		string	_resourceId	= string.Empty;

		// ctor
		//
		internal Device(string url, string number)
		{
			_url = url;
			_number = number;
		}

		// properties
		//
		public string Name
		{ 
			get
			{
				string	devname = _number;	// the "number" is returned if the "name" is
                                            // not found
				try
				{
					if (_name == null)
					{
						bool	found = false;
						string	res = string.Empty;
						// look for the device name in the structure files
						foreach (string file in Devices.StructFiles)
						{
							using (Parser p = new Parser(file))
							{
								string node = string.Empty,
								       displayAttrib = string.Empty;
								if (found = p.FindNode("Device", "name", _number, 
													   false, ref node))
								{
									displayAttrib = p.GetAttribute("displayAttribute"); //"External"
									res = p.GetAttribute("resourceID");
								}
								// The first structure file with a match wins, and the flag comes
								// only from that node. Any displayAttribute other than the exact
								// text External, including a missing one, marks the device
								// internal.
								if (found)
								{
									_internal = (displayAttrib != "External");
									break;
								}
							}
						}
						// translate the resource id
						if (found)
						{
							// Only a found node caches _name. When no file matches, _name stays
							// null, so every later call repeats the scan and returns the number.
							devname = Devices.FindResource(res);
							_name = devname;
						}
					}
					else
						devname = _name;
				}
				catch (Exception e)
				{
					// return the device number if exception
					devname = _number;
					ExceptionHelp.TraceHandledSystemExceptions(this, "Get Name", 
						e, "- Device " + _number);
				}
				return devname;
			}
		}

		public bool Internal
		{ 
			get
			{
				try
				{
					if (_name == null)
					{
						// This line is read only for its side effect: the scan behind Name is what
						// sets _internal.
						string name = Name;
					}
				}
				catch (Exception e)
				{
					ExceptionHelp.GenerateException(this, "Get External", e);
				}
				return _internal;
			}
		}

		internal string		Url { get{ return _url; } }
		
		// public overrides
		//
		public override string ToString()
		{
			return "DRAVEVIO.Robotics.Dcl.SystemInfo.Device";
		}

		public string ToStringEx()
		{
			string s = string.Empty;
			try
			{
				// Arguments are evaluated left to right, so Name runs before _internal is read and
				// the flag is already set.
				s = string.Format("Id: {0}  Name: {1}  Internal: {2}",
								  _number, Name, _internal);
			}
			catch (Exception ex)
			{
				ExceptionHelp.GenerateException(this, "ToStringEx", ex);
			}
			return s;
		}
	}
}
