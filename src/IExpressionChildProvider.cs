using System.Collections.Generic;

namespace VisualGDBExpressions
{
	/// <summary>
	/// Provides one or more child expressions.
	/// </summary>
	public interface IExpressionChildProvider
	{
		/// <summary>
		/// Whether children exist at all; this can be checked before QueryChildrenCount.
		/// </summary>
		bool ChildrenAvailable { get; }
		/// <summary>
		/// Returns the total amount of children in the expression. Also returns the list of children that were additionally enumerated by
		/// some child-size heuristics as part of the same request.
		/// </summary>
		/// <param name="additionallyReturnedChildren">Outputs additional children that were queried by some heuristic in the same request.</param>
		/// <returns></returns>
		int QueryChildrenCount(out ExpressionChildRange additionallyReturnedChildren);
		/// <summary>
		/// Returns children in the specified index range. Childrens outside firstChild+childCount were probably already returned by
		/// QueryChildrenCount.
		/// </summary>
		/// <param name="firstChild">First queried child</param>
		/// <param name="childCount">Amount of returned children</param>
		/// <returns></returns>
		ExpressionChildRange QueryChildren(int firstChild, int childCount);
	}

	/// <summary>
	/// Represents a range of expression children.
	/// </summary>
	public class ExpressionChildRange
	{
		/// <summary>
		/// First child of the range.
		/// </summary>
		public int FirstChildIndex;
		/// <summary>
		/// List of requested or additionally returned children.
		/// </summary>
		public List<IExpression> Children;
	}

	/// <summary>
	/// Returns an expression provider always returning child expressions defined in the constructor.
	/// </summary>
	public class StaticChildProvider : IExpressionChildProvider
	{
		List<IExpression> _Expressions;

		public StaticChildProvider(List<IExpression> children)
		{
			_Expressions = children;
		}

		public StaticChildProvider(params IExpression[] children)
		{
			_Expressions = new List<IExpression>(children);
		}

		public bool ChildrenAvailable
		{
			get
			{
				return _Expressions != null && _Expressions.Count > 0;
			}
		}

		public int QueryChildrenCount(out ExpressionChildRange additionallyQueriedChildren)
		{
			additionallyQueriedChildren = null;
			if (_Expressions == null)
				return 0;
			return _Expressions.Count;
		}

		/// <summary>
		/// Ignores the requested range and always returns the whole list, starting at index 0.
		/// </summary>
		public ExpressionChildRange QueryChildren(int firstChild, int childCount)
		{
			if (_Expressions == null)
				return null;
			return new ExpressionChildRange() { FirstChildIndex = 0, Children = _Expressions };
		}
	}
}
