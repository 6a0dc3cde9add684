using System;
using System.IO;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.Dcl.SystemInfo;

namespace DRAVEVIO.Robotics.Dcl.SystemInfo.Example
{
	/// <summary>
	/// Plays the library's caller: connects to a controller folder, lists its devices with their
	/// properties, then the path and version of the additional options named.
	/// Arguments: the controller folder, real or sim, then option names.
	/// </summary>
	internal static class Program
	{
		static int Main(string[] args)
		{
			if (args.Length < 2 || (args[1] != "real" && args[1] != "sim"))
			{
				Console.WriteLine("usage: <controller folder> real|sim [option ...]");
				return 1;
			}
			// connect
			DclBase.ControllerUrl = args[0];
			FPBase.ControllerType = args[1] == "sim" ? ControllerType.Sim : ControllerType.Real;
			SystemInfo.Language = "en";
			SystemInfo.SystemInformation = File.ReadAllText(Path.Combine(args[0], "SYSTEM/system.xml"));

			// devices
			using (Devices devices = new Devices())
			{
				foreach (Device device in devices.GetDevices())
					Print(devices, device, string.Empty);
			}

			// additional options
			Option[] options = new Option[args.Length - 2];
			for (int i = 0; i < options.Length; i++)
				options[i] = new Option(args[i + 2], string.Empty);
			Module module = new Module("Additional options", string.Empty, default(ModuleType), options);
			foreach (Option option in module.Options)
				Console.WriteLine("Option: {0}  Path: {1}  Version: {2}",
								  option.Name, option.Path, option.VersionInfo);
			return 0;
		}

		static void Print(Devices devices, Device device, string indent)
		{
			Console.WriteLine("{0}Device {1}", indent, device.ToStringEx());
			foreach (DeviceProperty property in devices.GetProperties(device))
				Console.WriteLine("{0}  Property {1}", indent, property.ToStringEx());
			foreach (Device child in devices.GetDevices(device))
				Print(devices, child, indent + "    ");
		}
	}
}
