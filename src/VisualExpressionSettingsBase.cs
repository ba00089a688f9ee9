namespace VisualGDBExpressions
{
	/// <summary>
	/// Base class for custom visual expression settings classes.
	/// </summary>
	public class VisualExpressionSettingsBase
	{
	}

	/// <summary>
	/// Base class for custom visual expression preferences classes.
	/// </summary>
	public class VisualExpressionPreferencesBase
	{
	}
}
