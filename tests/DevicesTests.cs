/*
 * Checks Devices against a fresh TestController folder for each test: where the registry's struct
 * and text files are looked for on a real and a virtual controller, which children count as
 * devices, and how names, values, units and the internal flag come from those files.
 */
using System;
using System.IO;
using System.Linq;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Dcl.SystemInfo;
using Xunit;

namespace DRAVEVIO.Robotics.Dcl.SystemInfo.Tests
{
	/// <summary>
	/// xUnit builds one instance per test, so each test gets its own folder.
	/// </summary>
	public class DevicesTests : IDisposable
	{
		readonly TestController _controller = new TestController();

		public void Dispose()
		{
			_controller.Dispose();
		}

		/// <summary>
		/// Takes the last segment of each device's Url, such as 1, so that order can be compared.
		/// </summary>
		static string[] Numbers(Device[] devices)
		{
			return devices.Select(d => Path.GetFileName(d.Url)).ToArray();
		}

		// registry
		//
		[Fact]
		public void RealControllerReadsTheRegistryFilesInPlace()
		{
			using (Devices devices = _controller.Connect(ControllerType.Real))
			{
				// A struct file joins prepath and postpath with a dot between them, and a text
				// file joins them with the language, so Data and x/t_struct.xml give
				// Data/./x/t_struct.xml.
				Assert.Equal(new[] { _controller.Data + "/./x/t_struct.xml" }, Devices.StructFiles);
				Assert.Equal(new[] { _controller.Data + "/en/t_text.xml" }, Devices.TextFiles);
			}
		}

		[Fact]
		public void SimControllerCopiesTheRegistryFilesToTemp()
		{
			using (Devices devices = _controller.Connect(ControllerType.Sim))
			{
				// On a virtual controller only the postpath's file name is kept, under /Temp.
				Assert.Equal(new[] { "/Temp/./t_struct.xml" }, Devices.StructFiles);
				Assert.Equal(new[] { "/Temp/en/t_text.xml" }, Devices.TextFiles);
				Assert.All(TestController.TempCopies.Take(3), file => Assert.True(File.Exists(file)));
				Assert.Equal("Drive", devices.GetDevices()[0].Name);
			}
		}

		[Fact]
		public void ControllerWithoutRegistryKeepsTheListsEmpty()
		{
			// With no registry, both lists stay empty and a device is named by its folder.
			File.Delete(Path.Combine(_controller.Root, "INTERNAL/devices_registry.xml"));
			using (Devices devices = _controller.Connect(ControllerType.Real))
			{
				Assert.Empty(Devices.StructFiles);
				Assert.Empty(Devices.TextFiles);
				Assert.Equal("1", devices.GetDevices()[0].Name);
			}
		}

		[Fact]
		public void NewDevicesAfterALanguageChangeReadsTheNewLanguagesTexts()
		{
			// Each new Devices reads the current Language's text file on both controller types,
			// and Antrieb exists only in the de file.
			_controller.Write("data/de/t_text.xml", "<T><Text resourceID=\"d1\">Antrieb</Text></T>");
			foreach (ControllerType type in new[] { ControllerType.Sim, ControllerType.Real })
			{
				SystemInfo.Language = "en";
				using (Devices devices = _controller.Connect(type))
					Assert.Equal("Drive", devices.GetDevices()[0].Name);
				SystemInfo.Language = "de";
				using (Devices devices = _controller.Connect(type))
					Assert.Equal("Antrieb", devices.GetDevices()[0].Name);
			}
		}

		// devices
		//
		[Fact]
		public void GetDevicesListsOnlyDeviceChildren()
		{
			using (Devices devices = _controller.Connect(ControllerType.Real))
			{
				Device[] top = devices.GetDevices();
				// P1 to P4 are files, that is properties, so device 1 lists only its child 5.
				Assert.Equal(new[] { "1", "2", "3" }, Numbers(top));
				Assert.Equal(new[] { "5" }, Numbers(devices.GetDevices(top[0])));
				Assert.Empty(devices.GetDevices(top[2]));
				Device missing = new Device(Path.Combine(_controller.Root, "DEVICES/9"), "9");
				Assert.Throws<GeneralException>(() => devices.GetDevices(missing));
			}
		}

		[Fact]
		public void DeviceNameAndInternalComeFromTheStructAndTextFiles()
		{
			using (Devices devices = _controller.Connect(ControllerType.Real))
			{
				Device[] top = devices.GetDevices();
				// Resource d1 gives Drive, External means not internal, and device 3, which has no
				// struct node, keeps its number.
				Assert.Equal("Drive", top[0].Name);
				Assert.False(top[0].Internal);
				Assert.Equal("Cabinet", top[1].Name);
				Assert.True(top[1].Internal);
				Assert.Equal("3", top[2].Name);
			}
		}

		// properties
		//
		[Fact]
		public void GetPropertiesReadsEachValueAndGoesOnPastOneThatFails()
		{
			using (Devices devices = _controller.Connect(ControllerType.Real))
			{
				DeviceProperty[] properties = devices.GetProperties(devices.GetDevices()[0]);
				// P4 links to a missing file, so its read fails, yet it is still listed with
				// ValueExist false.
				Assert.Equal(new[] { "P1", "P2", "P3", "P4" }, properties.Select(p => p.PropertyId));
				Assert.Equal(new[] { "2", "7", "abc", string.Empty }, properties.Select(p => p.ValueId));
				Assert.Equal(new[] { true, true, true, false }, properties.Select(p => p.ValueExist));
			}
		}

		[Fact]
		public void PropertyValueNameUnitAndInternalComeFromTheStructAndTextFiles()
		{
			using (Devices devices = _controller.Connect(ControllerType.Real))
			{
				DeviceProperty[] properties = devices.GetProperties(devices.GetDevices()[0]);
				DeviceProperty text = properties[0], number = properties[1], plain = properties[2];
				// P1 is TEXT_ID, so value 2 picks PropertyTextResource number 2, v2, Automatic; P3
				// has no displayAttribute and counts as internal.
				Assert.Equal("Automatic", text.Value);
				Assert.Equal(PropertyType.TextId, text.Type);
				Assert.Equal("Mode", text.Name);
				Assert.Equal(string.Empty, text.Unit);
				Assert.False(text.Internal);
				Assert.Equal("7", number.Value);
				Assert.Equal(PropertyType.Int, number.Type);
				Assert.Equal("Speed", number.Name);
				Assert.Equal("mm/s", number.Unit);
				Assert.Equal("abc", plain.Value);
				Assert.Equal(PropertyType.String, plain.Type);
				Assert.Equal("Serial", plain.Name);
				Assert.True(plain.Internal);
			}
		}
	}
}
