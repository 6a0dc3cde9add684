/*
 * Lists the controller's devices and their properties, and prepares the resource files that Device
 * and DeviceProperty use for display text. Construction derives its Url from the controller
 * address, creates an object browser and a command server, and then reads a devices registry whose
 * struct and text elements name the structure and language text files. On a CE device or simulator
 * these files are copied to /Temp first. The file lists are static, so every Device and
 * DeviceProperty shares whatever was last filled. GetDevices and GetProperties browse the children
 * of a device URL, and GetProperties also fetches each property's current value.
 */
using System;
using System.Collections;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Dcl.Internal;

namespace DRAVEVIO.Robotics.Dcl.SystemInfo
{
	internal class Devices : DclBase, IDisposable
	{	
		const string			classFileName = "Devices.cs";

		ObjectBrowser			_browser;
		CmdServer				_cServer;

		/// <summary>
		/// This is the remote registry location; on CE or simulator it is copied to _regLocalPath.
		/// </summary>
		private const string	_regPath = "(INTERNAL$)/devices_registry.xml";   // do not put drive D: here
		/// <summary>
		/// This field is static and, on other platforms, is overwritten by GetFiles with the
		/// converted remote path, so every instance shares it.
		/// </summary>
		private static string	_regLocalPath = "/Temp/devices_registry.xml";   

		// internal
		//
		internal static System.Collections.Generic.List<string> TextFiles = new System.Collections.Generic.List<string>(4);
		/// <summary>
		/// Holds the structure file paths. The list is never cleared and duplicates are skipped, so
		/// paths accumulate across constructions.
		/// </summary>
		internal static System.Collections.Generic.List<string> StructFiles = new System.Collections.Generic.List<string>(4);

		// ctor
		//
		public Devices()
		{
			try
			{
				Url = string.Format("{0}/DEVICES", ControllerUrl);
				
				_browser = new ObjectBrowser();
				_cServer = CmdServer.CreateCmdServer();

				// Fills the shared file lists. Name lookups made before any Devices exists find no
				// files and fall back to raw ids and numbers.
				GetFiles();										
			}
			catch (Exception e)
			{
				ExceptionHelp.GenerateException(this, "Devices", e);
			}
		}

		internal static void Init(string language)
		{
		}

		// private statics
		//
		private static void GetFile(FileSystem fs, string path, string localPath)
		{
			try
			{
				// An existing local copy is never refreshed, so a /Temp file stays in use until it
				// is removed.
				if (localPath != null && localPath != string.Empty &&
					fs.FileExists(localPath))
					return;

				// On other platforms nothing is copied, and callers read the file at its path
				// directly.
				if (Environment.OSVersion.Platform == PlatformID.WinCE ||		// InCE
					ControllerType == ControllerType.Sim)						// IsRobotStudio
					fs.GetFileUsingPath(path, localPath);							
			}
			catch (Exception e)
			{
				ExceptionHelp.GenerateException(classFileName, "GetFile", e);
			}
		}

		// private
		//
		private void GetFiles(FileSystem fs, string language,
                              string file, string name,
                              System.Collections.Generic.List<string> list)
		{
			try
			{
				using (Parser p = new Parser(file))
				{
                    // Each FindElement call continues from the previous element, so every matching
                    // registry element is visited in order.
                    while (p.FindElement(name))         // find TEXT and STRUCT nodes
					{
						string  prePath     = p.GetAttribute("prepath"),
                                postPath    = p.GetAttribute("postpath"),
						        localPath   = string.Empty;
						// Example: prepath P, language en and postpath x/y.xml give P/en/x/y.xml,
						// stored locally as /Temp/en/y.xml on CE or simulator. Struct files pass a
						// dot as language, giving P/./x/y.xml.
						string  path        = string.Format("{0}/{1}/{2}",
                                                             prePath, language, postPath);
						string  fileName	= GetFileName(postPath);

                        if (Environment.OSVersion.Platform == PlatformID.WinCE ||
                            ControllerType == ControllerType.Sim) // InCE OR IsRobotStudio
                            localPath = string.Format("/Temp/{0}/{1}", language, fileName);
						else
							localPath = path;     

						// The local path is the duplicate key, so entries with the same language
						// and file name share one copy and one list entry.
						if (!list.Contains(localPath))
						{
							GetFile(fs, path, localPath);
							list.Add(localPath);
						}
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHelp.GenerateException(classFileName, "GetFiles", e);
			}
		}

		private static string GetFileName(string postpath)
		{
			string fileName = string.Empty;
			try
			{
				// get the file name including undersores
				if (postpath != null && postpath.Length > 0)
				{	
					// LastIndexOf returns -1 when there is no slash, so Remove(0, 0) keeps the
					// whole string; the check always passes. Example: x/y_z.xml gives y_z.xml, and
					// a trailing slash gives an empty name.
					int pos = postpath.LastIndexOf('/');
					if (pos < postpath.Length)
						fileName = postpath.Remove(0, pos + 1);
				}
			}
			catch (Exception e)
			{
				ExceptionHelp.GenerateException(classFileName, "GetFileName", e);
			}
			return fileName;
		}

		private void GetFiles()
		{
			try
			{
				// download and use the registry file
				using (FileSystem fs = new FileSystem())
				{
					// The registry must be in place before either list is built, because both
					// parse _regLocalPath.
					if (Environment.OSVersion.Platform == PlatformID.WinCE ||	// InCE
						ControllerType == ControllerType.Sim)					// IsRobotStudio
						GetFile(fs, _regPath, _regLocalPath);
					else
						_regLocalPath = fs.ConvertFilePath(_regPath);

					// get the STRUCT files
					GetFiles(fs, ".", _regLocalPath, 
                                 "struct", StructFiles);

					// get the TEXT files of the current language
					TextFiles.Clear();
					// The language is read at construction, so a later language change takes
					// effect only when a new Devices is built.
					GetFiles(fs, SystemInfo.Language, _regLocalPath, 
                                 "text", TextFiles);
				}
			}
			catch (Exception e)
			{
				ExceptionHelp.HandleException(classFileName, "GetFiles", e);
			}
		}

		// internal
		//
		internal static string FindResource(string resource)
		{
			string value = string.Empty;

			try
			{
				// Files are searched in list order, and the first Text element with the resource
				// id wins. An unmatched id returns empty.
				foreach (string file in TextFiles)
				{
					using(Parser p = new Parser(file))
					{
						string retXml = string.Empty;
						if (p.FindNode("Text", "resourceID", resource, false, ref retXml))
						{
							// FindNode without read leaves the reader on the matched element, so
							// ReadString returns that element's text content.
							value = p.Reader.ReadString();
							break;
						}
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHelp.HandleException(classFileName, "FindResource", e);
			}
			return value;
		}

		// protected overrides
		//
		protected override void Dispose(bool disposing)
		{
			try
			{
				// dispose only ONCE!
				if (!IsDisposed)
				{
					try
					{
						if (disposing)
						{
							if (_cServer != null)
							{
								_cServer.Dispose();
								_cServer = null;
							}
							if (_browser != null)
							{
								_browser.Dispose();
								_browser = null;
							}
						}
					}
					finally
					{
						base.Dispose(disposing);
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHelp.HandleException(this, "Dispose", e);
			}
		}

		// properties
		//
		public static Device[] Device { get { return new Device[]{}; } }

		// public
		//
		public Device[] GetDevices(Device device)
		{
			Device[] devices = null;
			try
			{
				// Starting from an empty array means a device without children yields an empty
				// result rather than null.
				devices = new Device[]{};
				RobObjectInfo[] allDevices;
				_browser.GetChildren(device.Url, out allDevices);
				if (allDevices != null && allDevices.Length > 0)
				{
					ArrayList list = new ArrayList();
					for (int i = 0; i < allDevices.Length; i++)
					{
						// Only Device children are kept; property entries under the same URL are
						// handled by GetProperties.
						if (allDevices[i].Type == RobObjectInfoType.Device)
						{
							list.Add(allDevices[i]);
						}
					}
					devices = new Device[list.Count];
					for (int i = 0; i < list.Count; i++)
					{
						RobObjectInfo info = (RobObjectInfo)list[i];
						// The browser name becomes the device number, which Device later matches
						// against the name attribute in the structure files.
						devices[i] = new Device(info.Url, info.Name);
					}
				}
			}
			catch (GeneralException e)
			{
				ExceptionHelp.ReThrowException(this, "GetDevices", e);
			}
			catch (Exception e)
			{
				ExceptionHelp.GenerateException(this, "GetDevices", e);
			}
			return devices;
		}

		public Device[] GetDevices()
		{
			Device[] devices   = null;
			Device   device    = null;
			try
			{
				// A Device built on this object's own Url with an empty number lets GetDevices
				// list the top-level devices.
				device = new Device(Url, string.Empty);
				devices = GetDevices(device);
			}
			catch (GeneralException e)
			{
				ExceptionHelp.ReThrowException(this, "GetDevices", e);
			}
			catch (Exception e)
			{
				ExceptionHelp.GenerateException(this, "GetDevices", e);
			}
			return devices;
		}

		public DeviceProperty[] GetProperties(Device device)
		{
			DeviceProperty[] properties = null;

			try
			{
				properties = new DeviceProperty[]{};
				RobObjectInfo[] allDevices;
				_browser.GetChildren(device.Url, out allDevices);
				if (allDevices != null)
				{
					ArrayList list = new ArrayList(allDevices.Length);
					for (int i = 0; i < allDevices.Length; i++)
					{
						DeviceProperty property = null;
						// Only these three property kinds become DeviceProperty objects; other
						// child types are skipped.
						switch (allDevices[i].Type)
						{
							case RobObjectInfoType.Property:
							case RobObjectInfoType.PropertyUInt:
							case RobObjectInfoType.PropertyString:
								property = 
									new DeviceProperty(allDevices[i].Url, allDevices[i].Name);
								break;
						}
						if (property != null)
						{
							// Values are fetched eagerly, with one command server request per
							// property, so ValueId is set before callers read Value.
							GetValue(property);
							list.Add(property);
						}
					}
					properties = new DeviceProperty[list.Count];
					for (int i = 0; i < list.Count; i++)
					{
						properties[i] = (DeviceProperty)list[i];
					}
				}
			}
			catch (GeneralException ge)
			{
				ExceptionHelp.ReThrowException(this, "GetProperties", ge);
			}
			catch (Exception e)
			{
				ExceptionHelp.GenerateException(this, "GetProperties", e);
			}
			return properties;
		}
		
		// private
		//
		private string GetValue(DeviceProperty property)
		{
			string value = string.Empty;
			try
			{
				try
				{
					// Any failure of this request is traced and turned into an empty value, so one
					// unreadable property does not abort GetProperties.
					_cServer.Get(property.Url, "Value", string.Empty, out value);
				}
				catch (Exception e)
				{
					value = string.Empty;
					ExceptionHelp.TraceHandledSystemExceptions(this, "GetValue", 
										e, " Failed to get value.");
				   
				}
				property.ValueId = value;
			}
			catch (GeneralException ge)
			{
				ExceptionHelp.ReThrowException(this, "GetValue", ge);
			}
			catch (Exception e)
			{
				ExceptionHelp.GenerateException(this, "GetValue", e);
			}
			return value;
		}

		// IDisposable
        //
        void IDisposable.Dispose()
		{
			base.Dispose();
		}
	}
}
