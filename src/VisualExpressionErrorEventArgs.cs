using System;

namespace VisualGDBExpressions
{
	public class VisualExpressionErrorEventArgs : EventArgs
	{
		public Exception Exception;
		public string Information;

		public VisualExpressionErrorEventArgs(Exception exception, string information)
		{
			Exception = exception;
			Information = information;
		}
	}

	/// <summary>
	/// Thrown when the visual expression settings are already being edited.
	/// </summary>
	public class SettingsEditInProgressException : Exception
	{
		public SettingsEditInProgressException()
			: base("The visual expression settings are already being edited via the dropdown popup")
		{ }
	}
}
