using System.Collections.Generic;

namespace VisualGDBExpressions
{
	/// <summary>
	/// Allows expression filter providers to indicate the types handled by their expression filters (used when there are a large amount of filters and filter providers).
	/// </summary>
	public class ExpressionFilterRecord
	{
		/// <summary>
		/// Filter object that can verify if it supports particular type and then expand it with an option.
		/// </summary>
		public IExpressionFilter Filter;
		/// <summary>
		/// List of expression types that might probably match the filter (all of them could, but the hosting engine can limit the number of filters it tests).
		/// </summary>
		public List<string> Triggers = new List<string>();
	}
}
