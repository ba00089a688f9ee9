using System;
using System.Windows;

namespace VisualGDBExpressions
{
	/// <summary>
	/// Represents a UI element that allows the user to change the expression display settings before expanding or creating the visualizer window.
	/// </summary>
	public interface IVisualExpressionConfigurator : IDisposable
	{
		UIElement Control { get; }
		/// <summary>
		/// Final callback to verify the settings before actually creating the visualizer window.
		/// If this function returns a non-empty string, it will be used as an error message and displayed to the user without opening a visual expression window.
		/// </summary>
		/// <returns></returns>
		string ValidateSettings();
		/// <summary>
		/// Called only after ValidateSettings returns an empty string.
		/// </summary>
		VisualExpressionSettingsBase GetFinalSettings();
		event EventHandler SettingsChanged;
	}
}
