using System;

namespace VisualGDBExpressions
{
	/// <summary>
	/// Main interface describing a visual expression provider.
	/// </summary>
	public interface IVisualExpressionProvider
	{
		/// <summary>
		/// Unique ID identifying this provider.
		/// </summary>
		string ID { get; }
		/// <summary>
		/// User-friendly name of the provider.
		/// </summary>
		string UserFriendlyName { get; }
		/// <summary>
		/// Returns the type of the settings class attached to each visual expression. This class
		/// must be derived from VisualExpressionSettingsBase.
		/// </summary>
		Type SettingsType { get; }
		/// <summary>
		/// Type of the class that contains the viewer preferences. This class must be derived from VisualExpressionPreferencesBase.
		/// </summary>
		Type PreferencesType { get; }
		/// <summary>
		/// Creates a viewer that can display the parsed expressions.
		/// </summary>
		/// <param name="preferences"></param>
		/// <returns></returns>
		IVisualExpressionViewer CreateViewer(VisualExpressionPreferencesBase preferences);
		/// <summary>
		/// Callback to identify whether the specified expression can be handled by this provider.
		/// </summary>
		/// <param name="ctx"></param>
		/// <returns></returns>
		int Probe(IVisualExpressionParsingContext ctx);
		/// <summary>
		/// Main entry point of each provider, allowing it to parse the expression.
		/// </summary>
		/// <param name="ctx"></param>
		/// <returns></returns>
		IParsedVisualExpression ParseExpression(IVisualExpressionParsingContext ctx);
		/// <summary>
		/// Allows the caller to request this provider to create a UI that will be displayed to the user before the visual expression window is actually opened.
		/// This allows the provider to modify expression output format based on user settings.
		/// </summary>
		/// <param name="ctx"></param>
		/// <returns></returns>
		IVisualExpressionConfigurator CreateConfigurator(IVisualExpressionParsingContext ctx);
	}
}
