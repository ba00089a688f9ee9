using System.Collections.Generic;

namespace VisualGDBExpressions
{
	/// <summary>
	/// This class implements a helper wrapper that allows custom expression formatters to override array expansion.
	///
	/// ArrayChildProvider should be created with two arguments:
	/// - A child expression provider for the actual members
	/// - A format string that will be used to build each array indexer (where {0} will be replaced with the index value).
	/// </summary>
	public class ArrayChildProvider : IExpressionChildProvider
	{
		IExpression _ActualMembersNode;
		IExpressionEvaluator _Evaluator;
		string _ExpressionFormat;
		int _FirstIndex;
		int _ItemCount;

		public ArrayChildProvider(IExpressionEvaluator evaluator, string expressionFormat, int firstIndex, int itemCount, IExpression actualMembersNode)
		{
			_ActualMembersNode = actualMembersNode;
			_Evaluator = evaluator;
			_ExpressionFormat = expressionFormat;
			_FirstIndex = firstIndex;
			_ItemCount = itemCount;
		}

		public bool ChildrenAvailable
		{
			get
			{
				return true;
			}
		}
		
		/// <summary>
		/// Slot 0 is the node with the actual members, so the count is the item count plus one. For
		/// example, 10 items give 11 children.
		/// </summary>
		public int QueryChildrenCount(out ExpressionChildRange additionallyReturnedChildren)
		{
			additionallyReturnedChildren = null;
			return _ItemCount + 1;
		}
		
		/// <summary>
		/// Builds every child on each call; nothing is cached between queries.
		/// </summary>
		public ExpressionChildRange QueryChildren(int firstChild, int childCount)
		{
			ExpressionChildRange ret = new ExpressionChildRange()
			{
				FirstChildIndex = firstChild,
				Children = new List<IExpression>()
			};
			
			for (int i = firstChild; i < firstChild + childCount; i++)
			{
				// Index 0 always maps to the actual-members node. Index i maps to array element i
				// - 1 + firstIndex.
				if (i == 0)
				{
					ret.Children.Add(_ActualMembersNode);
				}
				else
				{
					// With format "arr[{0}]" and firstIndex 5, child 1 yields "arr[5]" and child 3
					// yields "arr[7]".
					string expr = string.Format(_ExpressionFormat, i - 1 + _FirstIndex);
					IExpression item = _Evaluator.CreateExpression(expr, true);
					// An element the evaluator cannot create becomes a "?" placeholder node, so
					// the list keeps one entry per requested index.
					if (item == null)
						item = new VirtualExpressionNode("?", "???");
					else
						item = new StaticExpressionFilter(item)
						{
							ShortNameOverride = string.Format("[{0}]", i - 1 + _FirstIndex),
						};
					ret.Children.Add(item);
				}
			}
			
			return ret;
		}
	}
}
