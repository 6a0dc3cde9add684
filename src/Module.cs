/*
 * Holds a fixed description of a module: name, key, type and options, set once by the constructor
 * and exposed read-only.
 */
using System;
using DRAVEVIO.Robotics;

namespace DRAVEVIO.Robotics.Dcl.SystemInfo
{
	internal class Module:FPBase
	{
		string		_name;
		string		_key; 
		ModuleType	_type;
		Option[]	_options;

		public Module(string name, string key, 
					  ModuleType type, Option[] options)
		{
			try
			{
				_name = name;
				_key = key;
				_type = type;
				// The array is stored as passed, so later changes by the caller show through
				// Options.
				_options = options;
			}
			catch(Exception e)
			{
				ExceptionHelp.GenerateException(this, "Module", e);
			}
		}

		// properties --------------------------------------

		public ModuleType Type 
		{ 
			get { return _type; }
		}

		public string Name { get{ return _name; } }

		public string Key { get{ return _key; } }

		public Option[] Options { get{ return _options; } }
	}
}
