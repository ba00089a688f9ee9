namespace VisualGDBExpressions
{
	public enum AccessType
	{
		Unspecified,
		Private,
		Protected,
		Public,
		Internal
	};

	public enum BasicStringFormat
	{
		NullTerminated8Bit,
		NullTerminated16Bit,
		NullTerminated32Bit,
	}

	public enum DataOrCode
	{
		Data,
		Code,
		CodePointer,
	}

	/// <summary>
	/// Describes an arbitrary value or memory location.
	/// </summary>
	public interface IExpression
	{
		/// <summary>
		/// Short name of the expression (e.g. when you hover mouse over a variable in Visual Studio debugger IntelliSense,
		/// variable name is shown here).
		/// </summary>
		string ShortName { get; }

		/// <summary>
		/// Type name of the value referenced by expression.
		/// </summary>
		string Type { get; }

		/// <summary>
		/// Retrieves raw string value.
		/// </summary>
		bool HasRawStringValue { get; }
		/// <summary>
		/// The value passed in is a cached value the implementation may use instead of
		/// re-evaluating.
		/// </summary>
		string GetRawStringValue(ExpressionValue cachedValue);
		
		/// <summary>
		/// Returns true if the value is an array.
		/// </summary>
		bool IsArray { get; }

		/// <summary>
		/// Returns true if the value is a pointer.
		/// </summary>
		bool IsPointer { get; }

		/// <summary>
		/// Indicates whether the value represents a character string.
		/// </summary>
		bool IsCharacterArray { get; }

		/// <summary>
		/// Returns size of the value in bytes.
		/// </summary>
		int Size { get; }

		/// <summary>
		/// Value of the expression.
		/// </summary>
		ExpressionValue Value { get; }

		/// <summary>
		/// Access level for the element.
		/// </summary>
		AccessType AccessType { get; }

		/// <summary>
		/// Data, code or code pointer.
		/// </summary>
		DataOrCode DataOrCode { get; }

		/// <summary>
		/// Expression string that should be used to enumerate children or call methods of this expression through an expression evaluator.
		/// </summary>
		string FullNameForEvaluator { get; }

		/// <summary>
		/// Retrieves a string that fully reproduces this expression in the context where it was created (e.g. full variable/member name).
		/// </summary>
		/// <returns>Variable name or null if not supported.</returns>
		string TryGetFullName();
		
		/// <summary>
		/// Tries to assign a value to this expression.
		/// </summary>
		/// <param name="value">Value to be assigned.</param>
		/// <returns></returns>
		bool TrySetValue(string value, out string error);

		/// <summary>
		/// Returns an interface for enumerating children of the current expression.
		/// Accessing Children directly might impact performance because it might need to construct the provider.
		/// </summary>
		IExpressionChildProvider Children { get; }
	}
}
