/*
 * Describes one device property whose display data is read lazily and cached. ReadPropertyData
 * finds the Property node with the matching name in the shared structure files, keeps its outer
 * XML, and extracts the resource id, value type, unit id and internal flag. Name, Unit and Value
 * then translate those ids through Devices.FindResource. ValueId holds the raw value fetched from
 * the controller by Devices.GetProperties. Value either returns that value directly or, for
 * text-id types, maps it to translated text through the property's own XML.
 */
using System;
using DRAVEVIO.Robotics;

namespace DRAVEVIO.Robotics.Dcl.SystemInfo
{
	internal class DeviceProperty : FPBase
	{
		string			_name;

		string			_url;
		string			_propertyId;	// ctor
		PropertyType	_type;

		string			_value;

		string			_unit;
		// all these are read from the struct file at the same time
		string			_xml;
		string			_valueType;
		string			_resourceId;
		string			_unitId;
		// are set by ReadPropertyData
		bool			_internal;
		bool			_internalSet;

		string			_valueId = string.Empty;	// read from DEVICES

		// ctor
		//
		internal DeviceProperty(string url, string id)
		{
			_url = url;
			_propertyId = id;
		}

		private DeviceProperty(string url, string id, PropertyType type)
											: this(url, id)
		{
			_type = type;
		}

		// private methods
		//
		private void ReadPropertyData()
		{
			try
			{
				// _xml is null until a search runs over at least one file. After the search it
				// holds the matched outer XML or is empty, so a failed lookup is not repeated.
				if (_xml == null)
				{
					foreach (string file in Devices.StructFiles)
					{
						// _xml is reset for each file because FindNode writes it only on a match.
						// After the loop, _xml is therefore the match or empty.
						_xml = string.Empty;
						using (Parser p = new Parser(file))
						{
							if (p.FindNode("Property", "name", PropertyId, true, ref _xml))
								break;
						}
					}
				}
				if (_xml != null && _xml != string.Empty)
				{
					using (Parser p = new Parser(_xml, string.Empty))
					{
						string display = string.Empty;

						if (p.FindElement("Property"))
						{
							_resourceId= p.GetAttribute("resourceID");
							display	   = p.GetAttribute("displayAttribute");
							_valueType = p.GetAttribute("valueType");
						}
						// A missing Property element or displayAttribute counts as internal, since
						// only the exact text External makes the flag false.
						_internal = (display != "External");
						_internalSet = true;

						// QuantityData is searched after Property in document order. Its
						// resourceID is the unit's text id; without one, _unitId stays null.
						if (p.FindElement("QuantityData"))
							_unitId = p.GetAttribute("resourceID");
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHelp.TraceHandledSystemExceptions(this, "ReadPropertyData", e);
			}
		}

		// properties
		//
		public string Name
		{
			get
			{
				string res = PropertyId;
				try
				{
					if(_name == null)
					{
						// _resourceId stays null until a Property element is parsed. An empty
						// translation is not cached, so the property id is returned and the lookup
						// is retried on the next call.
						if(_resourceId == null) ReadPropertyData();
						res = Devices.FindResource(_resourceId);
						if(res != null && res != string.Empty) _name = res;
					}
					else res = _name;
				}
				catch (Exception e)
				{
					// return a standard uneditable value
					res = PropertyId;
					ExceptionHelp.TraceHandledSystemExceptions(this, "Get Name", 
											e, "- Device property " + PropertyId);
				}
				return res;
			}
		}

		public string Value											
		{
			get
			{
				string res = string.Empty;
				if (_value == null)
				{
					// When no property data exists, _valueType remains null and the IndexOf call
					// throws. The catch then returns the raw ValueId.
					try
					{
						// read the XML info
						if (_valueType == null) ReadPropertyData();

						// if the value description is a textual, 
						// read language-dependent text from    xxxtext.xml
						if (_valueType.IndexOf("TEXT_ID") >= 0)
						{
							// Example: a value type containing TEXT_ID with ValueId 3 looks up the
							// PropertyTextResource whose number attribute is 3 and returns its
							// translation. With no match, _value stays null, an empty string is
							// returned and the lookup is retried.
							Type = PropertyType.TextId;
							string retXml = string.Empty;
							using (Parser p = new Parser(_xml, string.Empty))
							{
								if (p.FindNode("PropertyTextResource", "number",
												ValueId, false, ref retXml))
								{
									string valueResId = p.GetAttribute("resourceID");
									_value = Devices.FindResource(valueResId);
									// could be empty string !
								}
							}
						}
						else
						{
							// Any value type containing INT, for example UINT, is typed Int. The
							// value itself stays the raw ValueId text.
							if (_valueType.IndexOf("INT") >= 0)
								Type = PropertyType.Int;
							else
								Type = PropertyType.String;

							_value = ValueId;
						}
						if (_value != null)
							res = _value;
					}
					catch (Exception e)
					{
						res = ValueId;
						ExceptionHelp.TraceHandledSystemExceptions(this, "Get Value", 
												e, "- Device property " + PropertyId);
					}
				}
				else res = _value;
				return res;
			}
		}

		public bool ValueExist
		{ 
			// True once Devices.GetValue has stored a non-empty controller value; a failed fetch
			// leaves it empty.
			get { return (ValueId != string.Empty); }
		}

		internal string PropertyId { get{ return _propertyId; } }
		internal string ValueId
		{ 
			get { return _valueId; }
			set	{ _valueId = value; }
		}

		public string Unit
		{ 
			get
			{
				string res = string.Empty;
				if (_unit == null)
				{
					try
					{
						if(_unitId == null) ReadPropertyData();
						// A non-null result is cached, including an empty string, so a missing
						// unit is looked up only once.
						res = Devices.FindResource(_unitId);
						_unit = res;
						// NB can return null if no unit is given in the data
					}
					catch (Exception e)
					{
						ExceptionHelp.TraceHandledSystemExceptions(this, "Get Unit", 
												e, "- Device property " + PropertyId);
					}
				}
				else res = _unit;
				return res;
			}
		}

		// computed by reading from those same files as above
		public bool Internal
		{
			get
			{
				try
				{
					// _internalSet becomes true only after Property XML has been parsed. Until
					// then, this returns the default false.
					if (!_internalSet) ReadPropertyData();
				}
				catch (Exception e)
				{
					ExceptionHelp.TraceHandledSystemExceptions(this, "Get Internal", 
											e, "- Device property " + PropertyId);
				}
				return _internal;
			}
		}

		public string	Url { get{ return _url; } }
		internal PropertyType Type
		{ 
			get{ return _type; }
			set{ _type = value; }
		}

		// public overrides
		//
		public override string ToString()
		{
			return "DRAVEVIO.Robotics.Dcl.SystemInfo.DeviceProperty";
		}

		public string ToStringEx()
		{
			string s = string.Empty;
			try
			{
				// Each of Name, Value, Unit and Internal may trigger ReadPropertyData, but the
				// cached XML limits the file search to the first one.
				s = string.Format("Id: {0}  Name: {1}  Value: {2}  Unit: {3}  Internal: {4}",
								  PropertyId, Name, Value, Unit, Internal);
			}
			catch (Exception e)
			{
				ExceptionHelp.GenerateException(this, "ToStringEx", e);
			}
			return s;
		}
	}
}
