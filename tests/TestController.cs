using System;
using System.IO;
using System.Reflection;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.Dcl.SystemInfo;
using Xunit;

// The library's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DRAVEVIO.Robotics.Dcl.SystemInfo.Tests
{
	/// <summary>
	/// A controller folder made for one test: devices 1 (with child 5 and properties P1 to P4, P4 a
	/// dangling link), 2 and 3 (3 has no struct node), a device registry and an option registry.
	/// The /Temp copies of a virtual controller are removed before and after.
	/// </summary>
	internal class TestController : IDisposable
	{
		internal static readonly string[] TempCopies = { "/Temp/devices_registry.xml",
			"/Temp/t_struct.xml", "/Temp/en/t_text.xml", "/Temp/option_registry.xml", "/Temp/de/t_text.xml" };

		internal readonly string Root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

		internal TestController()
		{
			Write("DEVICES/1/P1", "2");
			Write("DEVICES/1/P2", "7");
			Write("DEVICES/1/P3", "abc");
			Write("DEVICES/1/5/Q", "1");
			Write("DEVICES/2/Q", "1");
			Directory.CreateDirectory(Path.Combine(Root, "DEVICES/3"));
			File.CreateSymbolicLink(Path.Combine(Root, "DEVICES/1/P4"), Path.Combine(Root, "missing"));
			Write("INTERNAL/devices_registry.xml", string.Format("<R><struct prepath=\"{0}\" " +
				"postpath=\"x/t_struct.xml\"/><text prepath=\"{0}\" postpath=\"t_text.xml\"/></R>", Data));
			Write("data/./x/t_struct.xml", "<S><Device name=\"1\" resourceID=\"d1\" displayAttribute=\"External\">" +
				"<Property name=\"P1\" resourceID=\"p1\" displayAttribute=\"External\" valueType=\"TEXT_ID\">" +
				"<PropertyTextResource number=\"1\" resourceID=\"v1\"/><PropertyTextResource number=\"2\" resourceID=\"v2\"/></Property>" +
				"<Property name=\"P2\" resourceID=\"p2\" displayAttribute=\"External\" valueType=\"INT\"><QuantityData resourceID=\"u2\"/></Property>" +
				"<Property name=\"P3\" resourceID=\"p3\" valueType=\"STRING\"/></Device>" +
				"<Device name=\"2\" resourceID=\"d2\" displayAttribute=\"Internal\"/></S>");
			Write("data/en/t_text.xml", "<T><Text resourceID=\"d1\">Drive</Text><Text resourceID=\"d2\">Cabinet</Text>" +
				"<Text resourceID=\"p1\">Mode</Text><Text resourceID=\"v1\">Manual</Text><Text resourceID=\"v2\">Automatic</Text>" +
				"<Text resourceID=\"p2\">Speed</Text><Text resourceID=\"u2\">mm/s</Text><Text resourceID=\"p3\">Serial</Text></T>");
			Write("SYSTEM/INTERNAL/option_registry.xml",
				"<R><Option option=\"glue\" path=\"/vc/GLUE\"/><Option option=\"x\" path=\"/vc/x/ARCWELD\"/></R>");
			RemoveTempCopies();
			Devices.StructFiles.Clear();
			Devices.TextFiles.Clear();
			typeof(Devices).GetField("_regLocalPath", BindingFlags.NonPublic | BindingFlags.Static)
				.SetValue(null, "/Temp/devices_registry.xml");
			DclBase.ControllerUrl = Root;
			SystemInfo.Language = "en";
		}

		internal string Data { get { return Path.Combine(Root, "data"); } }

		/// <summary>
		/// Connects to this controller as the example does.
		/// </summary>
		internal Devices Connect(ControllerType type)
		{
			FPBase.ControllerType = type;
			return new Devices();
		}

		internal void Write(string path, string text)
		{
			string file = Path.Combine(Root, path);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, text);
		}

		static void RemoveTempCopies()
		{
			foreach (string file in TempCopies)
				if (File.Exists(file))
					File.Delete(file);
		}

		public void Dispose()
		{
			RemoveTempCopies();
			Directory.Delete(Root, true);
			FPBase.ControllerType = ControllerType.Real;
		}
	}
}
