using System;
using System.Text.RegularExpressions;

namespace VisualGDBExpressions
{
	/// <summary>
	/// Class that can fully replace some functions and properties of another IExpression implementation.
	/// </summary>
	public class StaticExpressionFilter : IExpression
	{
		IExpression _BaseExpr;

		public StaticExpressionFilter(IExpression expr)
		{
			if (expr == null)
				throw new ArgumentNullException("Filtered expression cannot be null");

			_BaseExpr = expr;
		}

		public delegate bool EditDelegate(string value, out string error);

		public EditDelegate EditHandler;

		/// <summary>
		/// Overrides the value returned by TryGetFullName().
		/// </summary>
		public string ReevaluationExpressionOverride;
		/// <summary>
		/// If set to true, clears the IsPointer property of the expression.
		/// </summary>
		public bool ClearPointerFlag;
		public string TypeOverride;
		public ExpressionValue ValueOverride;
		public bool ForceChildrenOverride;
		public IExpressionChildProvider ChildrenOverride;
		public string ShortNameOverride;
		/// <summary>
		/// If set, this string will be used instead of calling GetRawStringValue on base expression.
		/// </summary>
		public string RawStringValueOverride;
		/// <summary>
		/// If set, forces the expression to be marked as code instead of data.
		/// </summary>
		public bool ForceCode;

		public IExpression BaseExpression
		{
			get { return _BaseExpr; }
		}

		public string ShortName
		{
			get
			{
				if (ShortNameOverride != null)
					return ShortNameOverride;
				return _BaseExpr.ShortName;
			}
		}

		public string Type
		{
			get
			{
				return TypeOverride ?? _BaseExpr.Type;
			}
		}

		public bool HasRawStringValue
		{
			get
			{
				if (RawStringValueOverride != null)
					return true;
				return _BaseExpr.HasRawStringValue;
			}
		}

		public string GetRawStringValue(ExpressionValue cachedValue)
		{
			if (RawStringValueOverride != null)
				return RawStringValueOverride;

			return _BaseExpr.GetRawStringValue(cachedValue);
		}


		public bool IsArray
		{
			get 
			{
				return _BaseExpr.IsArray;
			}
		}

		public bool IsPointer
		{
			get 
			{
				// ClearPointerFlag can only clear the pointer flag, never set it.
				return _BaseExpr.IsPointer && !ClearPointerFlag;
			}
		}

		public bool IsCharacterArray
		{
			get
			{
				return _BaseExpr.IsCharacterArray;
			}
		}

		public int Size
		{
			get
			{
				return _BaseExpr.Size;
			}
		}

		public ExpressionValue Value
		{
			get
			{
				if (ValueOverride != null)
					return ValueOverride;

				return _BaseExpr.Value;
			}
		}

		public AccessType AccessType
		{
			get { return _BaseExpr.AccessType; }
		}

		public DataOrCode DataOrCode
		{
			get
			{
				if (ForceCode)
					return DataOrCode.Code;
				else
					return _BaseExpr.DataOrCode;
			}
		}

		public string FullNameForEvaluator
		{
			get { return _BaseExpr.FullNameForEvaluator; }
		}

		public string TryGetFullName()
		{
			return ReevaluationExpressionOverride ?? _BaseExpr.TryGetFullName();
		}

		public bool TrySetValue(string value, out string error)
		{
			if (EditHandler != null)
				return EditHandler(value, out error);

			return _BaseExpr.TrySetValue(value, out error);
		}

		public IExpressionChildProvider Children
		{
			get
			{
				// ForceChildrenOverride lets a null ChildrenOverride hide the base expression's
				// children entirely.
				if (ChildrenOverride != null || ForceChildrenOverride)
					return ChildrenOverride;

				return _BaseExpr.Children;
			}
		}

		/// <summary>
		/// If specified string is enclosed in double quotes, it removes them and translates all escape sequences used in C/C++.
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static string RemoveQuotesAndUnescape(string str)
		{
			// Strings without a leading and a trailing quote, including null ones and those shorter
			// than two characters such as a lone quote, are returned unchanged. Regex.Unescape
			// applies .NET regex escape rules, which overlap with but are not identical to C escapes.
			if (str == null || str.Length < 2 || str[0] != '"' || str[str.Length - 1] != '"')
				return str;
			return Regex.Unescape(str.Substring(1, str.Length - 2));
		}
	}
}
