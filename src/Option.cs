using System;
using System.IO;
using System.Xml;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Dcl;

namespace DRAVEVIO.Robotics.Dcl.SystemInfo
{
	/// <summary>
	/// An installed system option or additional option. Path and version are read lazily, and only
	/// for additional options.
	/// </summary>
	internal class Option:FPBase
	{
		string			_xml;

		// ctor parameters
		string	_name,
				_key,
				_path		= string.Empty;
		OptionType		_type;
		Option[]		_subOptions;
		string			_versionInfo = string.Empty;

		bool			_uploaded;

        public Option(string name)
			:   this(name, string.Empty, OptionType.SystemOption, new Option[0])
		{}
		
		public Option(string name, string key)
			:   this(name, key, OptionType.AdditionalOption, new Option[0])
		{}

		public Option(string name, Option[] subOptions)
			:   this(name, string.Empty, OptionType.SystemOption, subOptions)
		{}

		internal Option(string name, string key,
						OptionType type, Option[] subOptions)
		{
			try
			{
				_type = type;
				_name = name;
				_key = key;
				_subOptions = subOptions;
				
				// reset info
				_xml = null;
			}
			catch(Exception e)
			{
				ExceptionHelp.GenerateException(this, "Option", e);
			}
		}

		internal Option(string name, string path, string versionInfo,
						OptionType type, Option[] subOptions)
		{
			try
			{
				_type = type;
				_name = name;
				_key = string.Empty;
				_path = path;
				_versionInfo = versionInfo;
				_subOptions = subOptions;
				
				// reset info
				_xml = null;
			}
			catch(Exception e)
			{
				ExceptionHelp.GenerateException(this, "Option", e);
			}
		}

		// internal properties
		//
		internal string SystemInformation
		{
			get
			{
				// When no XML is set, this falls back to the shared system description.
				string xml = _xml;		    // null from ctor
				if (string.IsNullOrEmpty(xml)) 
					xml = DRAVEVIO.Robotics.Dcl.SystemInfo.SystemInfo.SystemInformation;

				return xml;
			}
			set	{ _xml = value; }
        }

		// public properties
		
		public string Name      { get {return _name; } }
		
		public string Key       { get {return _key;  } }
		
		public OptionType Type  { get { return _type;} }
		
		public Option[] SubOptions { get { return _subOptions; } }
		
		public string Path
		{ 
			get	
			{
				try
				{
					if(_type == OptionType.AdditionalOption)
					{
						// read the path if not already read
						if (_path != string.Empty) return _path;
						if (Environment.OSVersion.Platform != PlatformID.WinCE	// not InCE
						    && ControllerType != ControllerType.Sim		        // not IsRobotStudio
						   )
						{	
							_path = ParseSystemInfo();
						}
						else	// in CE or simulator
						{
							// This sets _path inside the method; no return value is used.
							ReadOptionRegistry();								// option_registry.xml
						}
					}
				}
				catch(Exception e)
				{
					ExceptionHelp.GenerateException(this, "Path", e);
				}
				return _path;
			}
		}

		public string VersionInfo
		{ 
			get	
			{
				try
				{
					if(_type == OptionType.AdditionalOption)
					{
						// read the version info if not already read
                        if (string.IsNullOrEmpty(_versionInfo))
                        {
							// Parsing sets _versionInfo as a side effect. On CE or in simulation
							// the path result is thrown away, because Path reads it from the
							// option registry there.
							string path = ParseSystemInfo();
							if (Environment.OSVersion.Platform != PlatformID.WinCE	// InCE
							    && ControllerType != ControllerType.Sim			// IsRobotStudio
							   )
							{
								_path = path;
							}
						}
					}
				}
				catch(Exception e)
				{
					ExceptionHelp.GenerateException(this, "VersionInfo", e);
				}
				return _versionInfo;
			}
		}

		// private
		//
		private string ParseSystemInfo()
		{
			string value = string.Empty,
				   path = string.Empty;
			try
			{
				using (Parser p = new Parser(SystemInformation, string.Empty))
				{
					if (p != null)
					{
						// Every matching Media element is visited, so the last match wins; the
						// returned path is the path of that match.
						while (p.FindElement("Media", "path", out value))
						{
							if(value != string.Empty && value != null)
							{
								string name = p.GetAttribute("name");
								// The path of the subcomponent (value) should
								// end with the name of the main option component.
								// The sub component's (value's) ram disk path sometimes differs,
								// so just require that it ends with the name of the main component.
								if (value.EndsWith(Name) || (name != null && name.ToUpper() == Name))
								{
									_versionInfo = p.GetAttribute("version");
									path = value;
								}
							}
						}
					}
				}
			}
			catch(Exception e)
			{
				ExceptionHelp.GenerateException(this, "ParseSystemInfo", e);
			}
			return path;
		}

		private void ReadOptionRegistry()
		{
			XmlTextReader reader = null;

			string locOpRegfile = @"/Temp/option_registry.xml";
			string remOpRegfile = @"(SYSTEM$)/INTERNAL/option_registry.xml";

			try
			{
				// The flag is set only after a real download, so an existing local copy means
				// every call checks the file system first.
				if(!_uploaded)
				{
					using (FileSystem fs = new FileSystem())
					{
						if (!fs.FileExists(locOpRegfile))
						{
							fs.GetFileUsingPath(remOpRegfile, locOpRegfile);
							_uploaded = true;
						}
					}
				}
				reader = new XmlTextReader(new StreamReader(locOpRegfile));
				reader.XmlResolver = null;
				while(reader.Read())
				{
					if(reader.HasAttributes && reader.NodeType == XmlNodeType.Element)
					{
						string path = reader.GetAttribute("path");
						if(path != null && path != string.Empty)
						{
							string optionName = reader.GetAttribute("option");
							// The last matching element wins; an element without an option
							// attribute can match only by its path.
							if(path.EndsWith(Name) || (optionName != null && optionName.ToUpper() == Name))
							{
								NetTrace.Write("-  Hd0a Path: {0}\n", path);
								_path = path;
							}
						}
					}
				}
			}
			catch(Exception e)
			{
				ExceptionHelp.GenerateException(this, "ReadOptionRegistry", e);
			}
			finally
			{
				// cleanup
				if (reader != null)
				{
					reader.Close();
					reader = null;
				}
			}
		}
	}
}
