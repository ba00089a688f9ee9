/*
 * Declares a disposable parsed expression that reports its effective settings and, when CanExport
 * allows, exports alongside all expressions.
 */
using System;
using System.Windows;

namespace VisualGDBExpressions
{
	public interface IParsedVisualExpression : IDisposable
	{
		bool CanExport { get; }

		VisualExpressionSettingsBase EffectiveSettings { get; }

		void Export(IParsedVisualExpression[] allExpressions);
	}
}
