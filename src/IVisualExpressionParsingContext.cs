using System;
using System.Windows;

namespace VisualGDBExpressions
{
	/// <summary>
	/// Gives a provider everything it needs during Probe, ParseExpression and CreateConfigurator.
	/// </summary>
	public interface IVisualExpressionParsingContext
	{
		/// <summary>
		/// Evaluator instance to be used to analyze the expression.
		/// </summary>
		IExpressionEvaluator2 Evaluator { get; }
		/// <summary>
		/// String representation of the evaluated expression.
		/// </summary>
		string RawExpression { get; }
		/// <summary>
		/// If not null, contains the start address of the expression.
		/// </summary>
		ulong? Address { get; }
		/// <summary>
		/// Last known type of the expression.
		/// </summary>
		string ResolvedType { get; }
		/// <summary>
		/// Visual Expressions window preferences.
		/// </summary>
		VisualExpressionPreferencesBase Preferences { get; }
		/// <summary>
		/// Allows the expression provider to query the persistent settings of the visual expression.
		/// </summary>
		VisualExpressionSettingsBase PersistentSettings { get; }
		/// <summary>
		/// Allows the expression provider to let the user alter the expression output settings via a modal dialog.
		/// </summary>
		/// <param name="settings"></param>
		/// <returns></returns>
		VisualExpressionSettingsBase ShowModalSettingsDialog(VisualExpressionSettingsBase settings);
		/// <summary>
		/// Evaluates a subexpression in the context of the parsed expression.
		/// </summary>
		/// <param name="subexpression"></param>
		/// <returns></returns>
		ExpressionValue EvaluateSubexpression(string subexpression);

		/// <summary>
		/// Returns true if the settings are currently being edited.
		/// </summary>
		bool SettingsEditingInProgress { get; }
	}
}
