using System.Collections.Generic;

namespace VisualGDBExpressions
{
	public interface IExpressionEvaluator
	{
		/// <summary>
		/// Instructs the engine to evaluate expression and type.
		/// </summary>
		/// <param name="exp"></param>
		/// <param name="typeHint"></param>
		/// <returns></returns>
		ExpressionValue EvaluateExpression(string exp, string typeHint);

		/// <summary>
		/// Creates an expression from its string representation.
		/// </summary>
		/// <param name="exp"></param>
		/// <returns></returns>
		IExpression CreateExpression(string exp, bool filter = false);

		/// <summary>
		/// Instructs the engine to evaluate a sub-expression of the given expression using a type hint.
		/// </summary>
		/// <param name="exp"></param>
		/// <param name="subexp"></param>
		/// <param name="typeHint"></param>
		/// <returns></returns>
		ExpressionValue EvaluateSubExpression(IExpression exp, string subexp, string typeHint);

		/// <summary>
		/// Reads string from memory.
		/// </summary>
		/// <param name="address"></param>
		/// <param name="format"></param>
		/// <returns></returns>
		string ExamineMemoryAsString(ulong address, BasicStringFormat format);
	}

	public interface IExpressionEvaluator2 : IExpressionEvaluator
	{
		/// <summary>
		/// Low-level memory access for evaluators that support it, such as the one the visual
		/// expression parsing context exposes.
		/// </summary>
		byte[] ReadMemory(ulong address, int byteCount);
		string TryResolveTypedef(string type);
		void WriteMemory(ulong address, byte[] data);
	}

	public interface IExpressionFilter
	{
		/// <summary>
		/// Filter will be probed for each expression. If filter returns a score > 0, filter/provider with the highest score will be called again to actually attach the expression.
		/// </summary>
		/// <param name="expr"></param>
		/// <returns>True if the filter can handle the expression</returns>
		bool Probe(IExpression expr, IExpressionEvaluator evaluator, out int score);
		/// <summary>
		/// Called only for the filter chosen by Probe. It may return null if the expression no
		/// longer matches.
		/// </summary>
		IExpression Attach(IExpression expr, IExpressionEvaluator evaluator);
	}

	public interface IExpressionFilterFactory
	{
		IEnumerable<ExpressionFilterRecord> CreateExpressionFilters();
	}
}
