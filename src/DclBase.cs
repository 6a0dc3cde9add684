using System;
using DRAVEVIO.Robotics;

namespace DRAVEVIO.Robotics.Dcl
{
	/// <summary>
	/// Base of the objects that live on the connected controller; the caller sets ControllerUrl.
	/// </summary>
	internal abstract class DclBase : FPBase
	{
		static string	_controllerUrl = string.Empty;

		string			_url = string.Empty;
		bool			_isDisposed;

		// properties
		//
		internal static string ControllerUrl
		{
			get { return _controllerUrl; }
			set { _controllerUrl = value; }
		}

		internal string Url
		{
			get { return _url; }
			set { _url = value; }
		}

		internal bool IsDisposed { get { return _isDisposed; } }

		// protected
		//
		protected virtual void Dispose(bool disposing)
		{
			_isDisposed = true;
		}

		// public
		//
		public void Dispose()
		{
			Dispose(true);
		}
	}
}
