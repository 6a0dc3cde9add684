using System;

namespace DRAVEVIO.Robotics.Dcl.SystemInfo
{
	/// <summary>
	/// The connected controller's language and system description; the caller sets both.
	/// </summary>
	internal static class SystemInfo
	{
		static string	_language = string.Empty;
		static string	_systemInformation = string.Empty;

		// properties
		//
		/// <summary>
		/// The language folder of the text files, such as "en".
		/// </summary>
		internal static string Language
		{
			get { return _language; }
			set { _language = value; }
		}

		/// <summary>
		/// The controller's system description XML; Option reads its Media elements.
		/// </summary>
		internal static string SystemInformation
		{
			get { return _systemInformation; }
			set { _systemInformation = value; }
		}
	}
}
