/*
 * Checks how an Option gets its path and version: on a real controller from the system
 * description's Media elements, and on a virtual one with the path from the option registry, with
 * an option's own description taking priority over the shared one.
 */
using System;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Dcl.SystemInfo;
using Xunit;

namespace DRAVEVIO.Robotics.Dcl.SystemInfo.Tests
{
	public class OptionTests
	{
		/// <summary>
		/// Three Media elements, where x can be found only by the last part of its path.
		/// </summary>
		const string Media = "<System><Media name=\"arcweld\" path=\"/hd0a/media/ARCWELD\" version=\"2.3\"/>" +
			"<Media name=\"glue\" path=\"/hd0a/media/g1\" version=\"1.1\"/>" +
			"<Media name=\"x\" path=\"/hd0a/media/other\" version=\"9\"/></System>";

		public OptionTests()
		{
			FPBase.ControllerType = ControllerType.Real;
			SystemInfo.SystemInformation = Media;
		}

		// real controller
		//
		[Fact]
		public void RealControllerFindsPathAndVersionInTheSystemDescription()
		{
			// Names match ignoring case, by Media name or by the path's last part; no match leaves
			// both empty.
			Option both = new Option("ARCWELD", "key"), byPath = new Option("other", "key"),
				   byName = new Option("GLUE", "key"), none = new Option("NONE", "key");
			Assert.Equal("/hd0a/media/ARCWELD", both.Path);
			Assert.Equal("2.3", both.VersionInfo);
			Assert.Equal("/hd0a/media/other", byPath.Path);
			Assert.Equal("9", byPath.VersionInfo);
			Assert.Equal("1.1", byName.VersionInfo);
			Assert.Equal("/hd0a/media/g1", byName.Path);
			Assert.Equal(string.Empty, none.Path);
			Assert.Equal(string.Empty, none.VersionInfo);
		}

		[Fact]
		public void OwnSystemInformationComesBeforeTheSharedOne()
		{
			Option option = new Option("ARCWELD", "key");
			option.SystemInformation = "<System><Media name=\"a\" path=\"/own/ARCWELD\" version=\"3.0\"/></System>";
			Assert.Equal("/own/ARCWELD", option.Path);
			Assert.Equal("3.0", option.VersionInfo);
		}

		[Fact]
		public void SystemOptionHasNoPathOrVersion()
		{
			// The one-argument constructor gives an empty path and version even where the
			// description has a match.
			Option option = new Option("ARCWELD");
			Assert.Equal(string.Empty, option.Path);
			Assert.Equal(string.Empty, option.VersionInfo);
		}

		// virtual controller
		//
		[Fact]
		public void SimControllerReadsThePathFromTheOptionRegistry()
		{
			using (TestController controller = new TestController())
			{
				FPBase.ControllerType = ControllerType.Sim;
				Option option = new Option("GLUE", "key");
				// TestController's option registry maps glue to /vc/GLUE, while the version still
				// comes from Media.
				Assert.Equal("/vc/GLUE", option.Path);
				Assert.Equal("1.1", option.VersionInfo);
			}
		}
	}
}
