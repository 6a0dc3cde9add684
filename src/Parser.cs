/*
 * Wraps a forward-only XmlTextReader over either a file or an XML string and offers searches that
 * advance it to the next matching element. Calls on one Parser continue from where the previous
 * call stopped, so callers search in document order. GetAttribute reads attributes of the element
 * the reader currently sits on. An XmlException during a search is traced and reported as not
 * found, while other failures go to the exception helpers. Each instance must be disposed to close
 * its reader.
 */
using System;
using System.IO;
using System.Xml;
using DRAVEVIO.Robotics;

namespace DRAVEVIO.Robotics.Dcl.SystemInfo
{
	internal class Parser : FPBase, IDisposable
	{
		XmlTextReader	_reader;
		
		public Parser(string path)
		{
			try
			{
				_reader = new XmlTextReader(new StreamReader(path));
				// A null resolver keeps the reader from fetching external DTDs or entities that
				// the document refers to.
				_reader.XmlResolver = null;
			}
			catch(Exception e)
			{
				ExceptionHelp.GenerateException(this, "Parser", e, "path version");
			}
		}

		/// <summary>
		/// The second argument is not used; it only selects this overload, which parses xml as text
		/// instead of opening it as a path.
		/// </summary>
		public Parser(string xml, string dummy)
		{
			try
			{
				// Create an XMLParserContext to preserves the language encoding. This
				// is needed for all languages using other encodings than UTF-16
				XmlParserContext context = 
					new XmlParserContext(null,null,null,XmlSpace.None);
				_reader = new XmlTextReader(xml,XmlNodeType.Document,context);
				if(_reader != null)
				{
					_reader.XmlResolver = null;
					// Ignore all spaces, comments etc., otherwise reading moves slower
					_reader.WhitespaceHandling = WhitespaceHandling.None;
				}
			}
			catch(Exception e)
			{
				ExceptionHelp.GenerateException(this, "Parser", e, "xml version");
			}
		}

		internal XmlTextReader Reader 
		{
			get { return _reader; }
		}

		/// <summary>
		/// ReadString consumes the element's text, so attributes of the found element cannot be
		/// read afterwards; use the overload without result for that.
		/// </summary>
		public bool FindElement(string name, out string result)
		{
			bool found = false;
			result = string.Empty;
			try
			{
				while (!found && _reader.Read())
				{
					if (_reader.NodeType == XmlNodeType.Element && _reader.Name == name)
					{
						found = true;
						result = _reader.ReadString();
						break;
					}
				}
			}
			catch(Exception e)
			{
				if (e is XmlException)
				{
					// readstring throws exception when node empty
					result = string.Empty;
					found = false;
					ExceptionHelp.TraceHandledSystemExceptions(this, "FindElement 1",
									e, "Searched node name = " + name);
				}
				else
					ExceptionHelp.GenerateException(this, "FindElement", e);
			}
			return found;
		}
		
		/// <summary>
		/// The search stops on the matching element, so a following GetAttribute reads that
		/// element's attributes; DeviceProperty relies on this.
		/// </summary>
		public bool FindElement(string name)
		{
			bool found = false;
			try
			{
				while (!found && _reader.Read())
				{
					if (_reader.NodeType == XmlNodeType.Element && _reader.Name == name)
					{
						found = true;
						break;
					}
				}
			}
			catch(Exception e)
			{
				if (e is XmlException)
				{
					found = false;
					ExceptionHelp.TraceHandledSystemExceptions(this, "FindElement 2", 
										e, "Searched node name = " + name);
				}
				else
					ExceptionHelp.GenerateException(this, "FindElement", e);
			}
			return found;
		}

		/// <summary>
		/// result is null when the element lacks the attribute, since XmlTextReader.GetAttribute
		/// returns null. Non-XML failures are only traced here.
		/// </summary>
		public bool FindElement(string name, string attribute, out string result)
		{
			bool found = false;
			result = string.Empty;
			try
			{
				while (!found && _reader.Read())
				{
					if (_reader.NodeType == XmlNodeType.Element && _reader.Name == name)
					{
						found = true;
						result = _reader.GetAttribute(attribute);
						break;
					}
				}
			}
			catch(Exception e)
			{
				if (e is XmlException)
				{
					found = false;
					result = string.Empty;
					ExceptionHelp.TraceHandledSystemExceptions(this, "FindElement 3", 
										e, string.Format("Searched node name = {0}. Searched attribute = {1}.", 
														 name, attribute));
				}
				else
					ExceptionHelp.TraceUnhandledSystemExceptions(this, "FindElement", e);
			}
			return found;
		}

		/// <summary>
		/// Names are tried in array order against each element, so the first element in the
		/// document matching any name ends the search. i keeps the index for the trace message.
		/// </summary>
		public bool FindElement(string[] names, out string result)
		{
			bool found = false;
			result = string.Empty;
			int i=0;
			try
			{
				while (!found && _reader.Read())
				{
					if (_reader.NodeType == XmlNodeType.Element)
					{
						for (int n = 0; n < names.Length; n++)
						{
							i = n;
							if (_reader.Name == names[n])
							{
								found = true;
								result = _reader.ReadString();
								break;
							}
						}
					}
				}
			}
			catch(Exception e)
			{
				if (e is XmlException)
				{
					found = false;
					result = string.Empty;
					ExceptionHelp.TraceHandledSystemExceptions(this, "FindElement 4", 
										e, "Searched node name = " + names[i]);
				}
				else
					ExceptionHelp.TraceUnhandledSystemExceptions(this, "FindElement", e);
			}
			return found;
		}

		/// <summary>
		/// Performs the same search as the previous overload but returns an attribute of the
		/// matching element instead of its text.
		/// </summary>
		public bool FindElement(string[] names, string attribute, out string result)
		{
			bool found = false;
			result = string.Empty;
			int i = 0;
			try
			{
				while (!found && _reader.Read())
				{
					if (_reader.NodeType == XmlNodeType.Element)
					{
						for (int n = 0; n < names.Length; n++)
						{
							i = n;
							if (_reader.Name == names[n])
							{
								found = true;
								result = _reader.GetAttribute(attribute);
								break;
							}
						}
					}
				}
			}
			catch(Exception e)
			{
				if (e is XmlException)
				{
					found = false;
					result = string.Empty;
					ExceptionHelp.TraceHandledSystemExceptions(this, "FindElement 5", 
										e, string.Format("Searched node name = {0}. Searched attribute = {1}.", 
														 names[i], attribute));
				}
				else
					ExceptionHelp.TraceUnhandledSystemExceptions(this, "FindElement", e);
			}
			return found;
		}

		public bool FindNode(string name, string attribute, string value, 
							 bool read, ref string xml)
		{
			bool found = false;
			try
			{
				while (!found && _reader.Read())
				{
					// The attribute is compared by string equality, so a null value matches the
					// first element of that name that lacks the attribute.
					if (_reader.NodeType == XmlNodeType.Element && _reader.Name == name 
						&& value == _reader.GetAttribute(attribute))
					{
						found = true;
						// Without read, the reader stays on the match so the caller can use
						// GetAttribute or Reader. ReadOuterXml instead copies the element with its
						// descendants and moves past it. xml is written only in the read case, or
						// emptied on an XmlException.
						if(!read)
							break;
						xml = _reader.ReadOuterXml();
						break;
					}
				}
			}
			catch(Exception e)
			{
				if (e is XmlException)
				{
					xml = string.Empty;
					found = false;
					ExceptionHelp.TraceHandledSystemExceptions(this, "FindNode 1", 
										e, string.Format("Searched node name = {0}. Searched attribute = {1}.", 
														  name, attribute));
				}
				else
					ExceptionHelp.GenerateException(this, "FindNode", e);
			}
			return found;
		}

		public bool FindNode(string name, bool read, ref string xml)
		{
			bool found = false;
			bool retVal = true;
			try
			{
				// Unlike the other searches, this one tests the current node before reading. A
				// reader already on the wanted element matches without moving, while on a fresh
				// reader the first test fails and Read starts the document.
				while (!found && retVal)
				{
					if (_reader.NodeType == XmlNodeType.Element && _reader.Name == name)
					{
						found = true;
						if(!read)
							break;
						xml = _reader.ReadOuterXml();
						break;
					}
					retVal = _reader.Read(); // avoids an endless loop
				}
			}
			catch(Exception e)
			{
				if (e is XmlException)
				{
					xml = string.Empty;
					found = false;
					ExceptionHelp.TraceHandledSystemExceptions(this, "FindNode 2", 
									e, "Searched node name = " + name);
				}
				else
					ExceptionHelp.GenerateException(this, "FindNode", e);
			}
			return found;
		}

		public string GetAttribute(string name)
		{
			string value = string.Empty;
			try
			{
				// A reader left null by a failed constructor or by Dispose yields empty, and a
				// missing attribute yields null.
				if (_reader != null)
					value = _reader.GetAttribute(name);
			}
			catch(Exception e)
			{
				if (e is XmlException)
				{
					value = string.Empty;
					ExceptionHelp.TraceHandledSystemExceptions(this, "GetAttribute",
											e, "Searched attribute = " + name);
				}
				else
					ExceptionHelp.GenerateException(this, "GetAttribute", e);
			}
			return value;
		}

		public void Dispose()
		{
			try
			{
				// Nulling the reader makes a second Dispose do nothing.
				if (_reader != null)
				{
					_reader.Close();
					_reader = null;
				}
			}
			catch(Exception e)
			{
				ExceptionHelp.GenerateException(this, "Dispose", e);
			}
		}
	}
}
