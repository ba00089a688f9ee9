using System;
using System.Linq;
using System.Windows;

namespace VisualGDBExpressions
{
	public interface IVisualizedExpression
	{
		/// <summary>
		/// Removes the expression from the viewer.
		/// </summary>
		/// <returns></returns>
		bool Remove();
	}

	/// <summary>
	/// Encapsulates a GUI engine for visualizing one or more parsed expressions.
	/// </summary>
	public interface IVisualExpressionViewer : IDisposable
	{
		UIElement Control { get; }
		UIElement[] ToolbarControls { get; }
		/// <summary>
		/// When isOutdated is true, the viewer receives an expression whose values may be stale.
		/// </summary>
		IVisualizedExpression AddExpression(IParsedVisualExpression expr, bool isOutdated);
		event EventHandler<VisualExpressionErrorEventArgs> Error;
		/// <summary>
		/// Indicates whether the viewer can display multiple expressions at the same time.
		/// </summary>
		bool SupportsMultipleExpressions { get; }
		event EventHandler PreferencesChanged;
	}
}
