// Stand-in for the debugger engine of the host: the host is not part of this project. It hands
// plug-ins expressions from a table of named entries and an evaluator over that table.
using System;
using System.Collections.Generic;
using VisualGDBExpressions;

namespace HostStandIn
{
	/// <summary>
	/// A plain expression of the stand-in's table: a name, a type and a value, with no children.
	/// </summary>
	public class TableExpression : IExpression
	{
		string _ShortName;
		string _FullName;
		string _Type;
		ExpressionValue _Value;

		public TableExpression(string shortName, string fullName, string type, ExpressionValue value)
		{
			_ShortName = shortName;
			_FullName = fullName;
			_Type = type;
			_Value = value;
		}

		/// <summary>
		/// The name shown for the expression.
		/// </summary>
		public string ShortName
		{
			get { return _ShortName; }
		}

		/// <summary>
		/// The expression's type as the debugger names it.
		/// </summary>
		public string Type
		{
			get { return _Type; }
		}

		/// <summary>
		/// The table holds no raw strings.
		/// </summary>
		public bool HasRawStringValue
		{
			get { return false; }
		}

		/// <summary>
		/// The table holds no raw strings.
		/// </summary>
		public string GetRawStringValue(ExpressionValue cachedValue)
		{
			return null;
		}

		/// <summary>
		/// The table holds no arrays.
		/// </summary>
		public bool IsArray
		{
			get { return false; }
		}

		/// <summary>
		/// True for an integral value created as a pointer.
		/// </summary>
		public bool IsPointer
		{
			get
			{
				var integral = _Value as ExpressionValue.Integral;
				return integral != null && integral.IsPointer;
			}
		}

		/// <summary>
		/// The table holds no character strings.
		/// </summary>
		public bool IsCharacterArray
		{
			get { return false; }
		}

		/// <summary>
		/// The width of an integral value in bytes, else 0.
		/// </summary>
		public int Size
		{
			get
			{
				var integral = _Value as ExpressionValue.Integral;
				return integral == null ? 0 : integral.SizeInBits / 8;
			}
		}

		/// <summary>
		/// The value the table holds for the expression.
		/// </summary>
		public ExpressionValue Value
		{
			get { return _Value; }
		}

		/// <summary>
		/// Table entries carry no access level.
		/// </summary>
		public AccessType AccessType
		{
			get { return AccessType.Unspecified; }
		}

		/// <summary>
		/// Table entries are data.
		/// </summary>
		public DataOrCode DataOrCode
		{
			get { return DataOrCode.Data; }
		}

		/// <summary>
		/// The name the table holds the expression under.
		/// </summary>
		public string FullNameForEvaluator
		{
			get { return _FullName; }
		}

		/// <summary>
		/// The name the table holds the expression under.
		/// </summary>
		public string TryGetFullName()
		{
			return _FullName;
		}

		/// <summary>
		/// The table is read-only.
		/// </summary>
		public bool TrySetValue(string value, out string error)
		{
			error = "The stand-in's table is read-only";
			return false;
		}

		/// <summary>
		/// Table entries have no children.
		/// </summary>
		public IExpressionChildProvider Children
		{
			get { return null; }
		}
	}

	/// <summary>
	/// An evaluator over a table of expressions, looked up by their full names.
	/// </summary>
	public class TableExpressionEvaluator : IExpressionEvaluator
	{
		Dictionary<string, IExpression> _Table = new Dictionary<string, IExpression>();

		/// <summary>
		/// Adds an expression to the table under its FullNameForEvaluator.
		/// </summary>
		public void Add(IExpression expr)
		{
			_Table[expr.FullNameForEvaluator] = expr;
		}

		/// <summary>
		/// Returns the table's expression of that name, or null where it holds none.
		/// </summary>
		public IExpression CreateExpression(string exp, bool filter = false)
		{
			IExpression expr;
			_Table.TryGetValue(exp, out expr);
			return expr;
		}

		/// <summary>
		/// Returns the value of the table's expression of that name, or null where it holds none.
		/// </summary>
		public ExpressionValue EvaluateExpression(string exp, string typeHint)
		{
			IExpression expr = CreateExpression(exp);
			return expr == null ? null : expr.Value;
		}

		/// <summary>
		/// Not used by this project.
		/// </summary>
		public ExpressionValue EvaluateSubExpression(IExpression exp, string subexp, string typeHint)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Not used by this project.
		/// </summary>
		public string ExamineMemoryAsString(ulong address, BasicStringFormat format)
		{
			throw new NotSupportedException();
		}
	}
}
