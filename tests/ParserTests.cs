/*
 * Checks Parser's forward-only searches by name, attribute or name list, reading an element's
 * outer XML or staying on it.
 */
using System;
using DRAVEVIO.Robotics.Dcl.SystemInfo;
using Xunit;

namespace DRAVEVIO.Robotics.Dcl.SystemInfo.Tests
{
	public class ParserTests
	{
		const string Xml = "<R><C/><A x=\"1\">ta</A><B x=\"2\" y=\"b\">tb</B><A x=\"3\">tc</A></R>";
		/// <summary>
		/// Holds neither A nor B and closes with a mismatched tag.
		/// </summary>
		const string Broken = "<R><C/><D/></X>";

		[Fact]
		public void SearchesMoveForwardOnly()
		{
			using (Parser p = new Parser(Xml, string.Empty))
			{
				string r;
				// The second search starts after the first A, so it finds x=3, and B, now behind
				// the reader, is not found.
				Assert.True(p.FindElement("A", "x", out r));
				Assert.Equal("1", r);
				Assert.True(p.FindElement("A", "x", out r));
				Assert.Equal("3", r);
				Assert.False(p.FindElement("B"));
			}
		}

		[Fact]
		public void FindNodeByAttributeReadsOrStaysOnTheElement()
		{
			string xml = string.Empty;
			using (Parser p = new Parser(Xml, string.Empty))
			{
				Assert.True(p.FindNode("B", "x", "2", true, ref xml));
				Assert.Equal("<B x=\"2\" y=\"b\">tb</B>", xml);
			}
			using (Parser p = new Parser(Xml, string.Empty))
			{
				// With false, the reader stays on B, so its other attributes can be read.
				Assert.True(p.FindNode("B", "x", "2", false, ref xml));
				Assert.Equal("b", p.GetAttribute("y"));
			}
		}

		[Fact]
		public void FindNodeByNameMatchesTheCurrentNode()
		{
			string xml = string.Empty;
			using (Parser p = new Parser(Xml, string.Empty))
			{
				Assert.True(p.FindElement("A"));
				// A search by name matches the node the reader is on, so x is 1, not 3.
				Assert.True(p.FindNode("A", false, ref xml));
				Assert.Equal("1", p.GetAttribute("x"));
			}
		}

		[Fact]
		public void NameListsFindTheFirstOfSeveralNamesAndFailOnBrokenXml()
		{
			string[] names = { "B", "A" };
			string r;
			using (Parser p = new Parser(Xml, string.Empty))
			{
				// The first element in document order whose name is in the list wins, so A comes
				// before B even though B is listed first.
				Assert.True(p.FindElement(names, out r));
				Assert.Equal("ta", r);
			}
			using (Parser p = new Parser(Xml, string.Empty))
			{
				Assert.True(p.FindElement(names, "x", out r));
				Assert.Equal("1", r);
			}
			using (Parser p = new Parser(Broken, string.Empty))
				Assert.False(p.FindElement(names, out r));
			using (Parser p = new Parser(Broken, string.Empty))
				Assert.False(p.FindElement(names, "x", out r));
		}
	}
}
