using System;

namespace VisualGDBExpressions
{
	/// <summary>
	/// Represents a static (i.e. not attached to some register/memory location) IExpression.
	/// </summary>
	public class VirtualExpressionNode : IExpression
	{
		/// <summary>
		/// Name to be returned by ShortName.
		/// </summary>
		public string FixedName;
		/// <summary>
		/// Value to be returned by Value.
		/// </summary>
		public ExpressionValue FixedValue;
		/// <summary>
		/// Value to be returned by Children.
		/// </summary>
		public IExpressionChildProvider FixedChildren;

		/// <summary>
		/// Defaults to an empty string rather than null, so type matching on virtual nodes does not
		/// see null.
		/// </summary>
		public string Type { get; set; } = "";

		public VirtualExpressionNode(string name, string value, IExpressionChildProvider children = null)
		{
			FixedName = name;
			FixedValue = new ExpressionValue.Custom(value);
			FixedChildren = children;
		}

		#region IExpression Members

		public string ShortName
		{
			get { return FixedName; }
		}

		/// <summary>
		/// Set this to make HasRawStringValue true.
		/// </summary>
		public string RawStringValue;

		public bool HasRawStringValue
		{
			get { return RawStringValue != null; }
		}

		public string GetRawStringValue(ExpressionValue cachedValue)
		{
			return RawStringValue;
		}
		

		public bool IsArray
		{
			get { return false; }
		}

		public bool IsPointer
		{
			get { return false; }
		}

		public bool IsCharacterArray
		{
			get	{ return false; }
		}

		public int Size
		{
			get { return 0; }
		}

		public ExpressionValue Value
		{
			get { return FixedValue; }
		}

		public AccessType AccessType
		{
			get { return AccessType.Unspecified; }
		}

		public DataOrCode DataOrCode
		{
			get { return DataOrCode.Data; }
		}

		public string FullNameForEvaluator
		{
			get { return null; }
		}

		public string TryGetFullName()
		{
			return null;
		}

		public bool TrySetValue(string value, out string error)
		{
			error = "Not supported";
			return false;
		}

		public IExpressionChildProvider Children
		{
			get { return FixedChildren; }
		}

		#endregion
	}
}
