/*
 * Builds a TableExpressionEvaluator holding a vector "v" made from the command-line integers,
 * probes every filter from VectorFilterFactory on "v", attaches the highest-scoring one, and
 * prints the result and its children in the given radix. VectorFilter reads the size through the
 * evaluator's "v.size()" entry and the elements through "v[i]" entries, so Main must add those
 * entries before any filter is attached.
 */
using System;
using System.Collections.Generic;
using HostStandIn;
using VisualGDBExpressions;

namespace VectorExample
{
	/// <summary>
	/// The plug-in's filter: shows a std::vector as its size and expands it into its elements.
	/// </summary>
	class VectorFilter : TypeListBasedExpressionFilter
	{
		public VectorFilter() : base("std::vector<")
		{
		}

		protected override IExpression DoAttach(IExpression expr, IExpressionEvaluator evaluator)
		{
			// The evaluator must hold an integral "v.size()" entry, because the result is cast to
			// Integral and read at once; Main adds that entry as an unsigned 64-bit count.
			var size = (ExpressionValue.Integral)evaluator.EvaluateExpression(expr.FullNameForEvaluator + ".size()", "size_t");
			int count = (int)size.Value;
			// With three values this shows "{size = 3}" and yields children "[raw]", "[0]", "[1]",
			// "[2]"; the "[raw]" slot wraps the unfiltered expression, so it prints the table's
			// "{...}".
			return new StaticExpressionFilter(expr)
			{
				ValueOverride = new ExpressionValue.Custom(string.Format("{{size = {0}}}", count)),
				ChildrenOverride = new ArrayChildProvider(evaluator, expr.FullNameForEvaluator + "[{0}]", 0, count,
					new StaticExpressionFilter(expr) { ShortNameOverride = "[raw]" }),
			};
		}
	}

	/// <summary>
	/// Hands the plug-in's filters to the host.
	/// </summary>
	class VectorFilterFactory : IExpressionFilterFactory
	{
		public IEnumerable<ExpressionFilterRecord> CreateExpressionFilters()
		{
			yield return new VectorFilter().Record;
		}
	}

	/// <summary>
	/// The host's side: a vector of the values on the command line, shown through the best filter.
	/// </summary>
	static class Program
	{
		static int Main(string[] args)
		{
			int radix;
			if (args.Length < 2 || !int.TryParse(args[0], out radix))
			{
				Console.Error.WriteLine("usage: VectorExample RADIX VALUE...");
				return 1;
			}

			var evaluator = new TableExpressionEvaluator();
			// The type carries const and a reference, which the type-list filter strips before
			// matching.
			evaluator.Add(new TableExpression("v", "v", "const std::vector<int> &", new ExpressionValue.Composite("{...}")));
			evaluator.Add(new TableExpression("v.size()", "v.size()", "size_t", new ExpressionValue.Integral((ulong)(args.Length - 1), false, 64, false, null)));
			for (int i = 1; i < args.Length; i++)
			{
				string name = string.Format("v[{0}]", i - 1);
				// A negative argument keeps its two's-complement bits in the ulong, and the signed
				// 32-bit width masks it back, so "-5" prints as -5.
				evaluator.Add(new TableExpression(name, name, "int", new ExpressionValue.Integral((ulong)int.Parse(args[i]), true, 32, false, null)));
			}

			IExpression expr = evaluator.CreateExpression("v");
			IExpressionFilter bestFilter = null;
			// Starting at zero means only a filter whose score is above zero is ever chosen.
			int bestScore = 0;
			foreach (var record in new VectorFilterFactory().CreateExpressionFilters())
			{
				int score;
				if (record.Filter.Probe(expr, evaluator, out score) && score > bestScore)
				{
					bestFilter = record.Filter;
					bestScore = score;
				}
			}
			if (bestFilter != null)
				expr = bestFilter.Attach(expr, evaluator) ?? expr;

			// The header "{size = N}" is a Custom value and stays decimal under any radix; only
			// the elements follow it.
			var options = new ValueFormattingOptions(radix, false);
			Console.WriteLine("{0} = {1}", expr.ShortName, expr.Value.ToString(options));
			if (expr.Children != null)
			{
				ExpressionChildRange extra;
				// The count includes the "[raw]" slot, so querying from 0 covers it and every
				// element.
				int count = expr.Children.QueryChildrenCount(out extra);
				foreach (var child in expr.Children.QueryChildren(0, count).Children)
					Console.WriteLine("{0} = {1}", child.ShortName, child.Value.ToString(options));
			}
			return 0;
		}
	}
}
