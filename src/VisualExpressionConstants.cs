namespace VisualGDBExpressions
{
	/// <summary>
	/// Provides constants reserved for visual expression providers.
	/// </summary>
	public static class VisualExpressionConstants
	{
		/// <summary>
		/// Default probing score for visual expression providers.
		/// </summary>
		public const int DefaultProbeScore = 1000;
	}
}
