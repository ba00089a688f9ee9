/*
 * Exercises the filter helpers against TableExpression, VirtualExpressionNode and
 * TableExpressionEvaluator: which members StaticExpressionFilter overrides or passes through,
 * RemoveQuotesAndUnescape, how StaticChildProvider and ArrayChildProvider index their children,
 * and how TypeListBasedExpressionFilter matches type names and builds its record. ContainerFilter
 * is a minimal filter that is also its own factory, and Typed and Score build a bare node of a
 * given type and read its probe score.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HostStandIn;
using VisualGDBExpressions;
using Xunit;

namespace VisualGDBExpressions.Tests
{
	public class ExpressionFilterTests
	{
		/// <summary>
		/// DoAttach returns a value of "attached", so a test can see that Attach reached it.
		/// </summary>
		class ContainerFilter : TypeListBasedExpressionFilter, IExpressionFilterFactory
		{
			public ContainerFilter() : base("std::vector<", "std::string")
			{
			}

			protected override IExpression DoAttach(IExpression expr, IExpressionEvaluator evaluator)
			{
				return new StaticExpressionFilter(expr) { ValueOverride = new ExpressionValue.Custom("attached") };
			}

			public IEnumerable<ExpressionFilterRecord> CreateExpressionFilters()
			{
				yield return Record;
			}
		}

		/// <summary>
		/// Only the type matters for matching, so the node's value is empty.
		/// </summary>
		static IExpression Typed(string type)
		{
			return new VirtualExpressionNode("x", "") { Type = type };
		}

		static int Score(string type)
		{
			int score;
			// A null evaluator suffices because matching works on the type string alone; the
			// returned flag is dropped and only the out score is kept.
			new ContainerFilter().Probe(Typed(type), null, out score);
			return score;
		}

		[Fact]
		public void StaticExpressionFilterOverridesWhatIsSet()
		{
			// Arguments are raw bits, signed, width in bits, pointer flag and suffix; a 32-bit
			// pointer makes the table's IsPointer true and Size 4.
			var table = new TableExpression("p", "s.p", "int *", new ExpressionValue.Integral(0x1000, false, 32, true, null));
			var children = new StaticChildProvider(new VirtualExpressionNode("c", "1"));
			string edited = null;
			// Every override is set; ClearPointerFlag hides the wrapped pointer flag and ForceCode
			// turns DataOrCode into Code.
			var filter = new StaticExpressionFilter(table)
			{
				ShortNameOverride = "name",
				TypeOverride = "type",
				ValueOverride = new ExpressionValue.Custom("value"),
				RawStringValueOverride = "raw",
				ClearPointerFlag = true,
				ForceCode = true,
				ChildrenOverride = children,
				ReevaluationExpressionOverride = "again",
				EditHandler = (string value, out string error) => { edited = value; error = null; return true; },
			};
			string editError;
			Assert.Equal("name", filter.ShortName);
			Assert.Equal("type", filter.Type);
			Assert.Equal("value", filter.Value.ToString());
			Assert.True(filter.HasRawStringValue);
			Assert.Equal("raw", filter.GetRawStringValue(null));
			Assert.False(filter.IsPointer);
			Assert.Equal(DataOrCode.Code, filter.DataOrCode);
			Assert.Same(children, filter.Children);
			// TryGetFullName returns the reevaluation override, while FullNameForEvaluator below
			// still comes from the wrapped "s.p".
			Assert.Equal("again", filter.TryGetFullName());
			Assert.True(filter.TrySetValue("5", out editError));
			Assert.Equal("5", edited);
			Assert.Equal("s.p", filter.FullNameForEvaluator);
		}

		[Fact]
		public void StaticExpressionFilterPassesTheRestToTheWrappedExpression()
		{
			// With no overrides every member comes from the wrapped expression, including the
			// table's refusal and error text from TrySetValue.
			var table = new TableExpression("p", "s.p", "int *", new ExpressionValue.Integral(0x1000, false, 32, true, null));
			var filter = new StaticExpressionFilter(table);
			string error;
			Assert.Equal("p", filter.ShortName);
			Assert.Equal("int *", filter.Type);
			Assert.Same(table.Value, filter.Value);
			Assert.True(filter.IsPointer);
			Assert.Equal(4, filter.Size);
			Assert.Equal("s.p", filter.TryGetFullName());
			Assert.False(filter.TrySetValue("5", out error));
			Assert.NotNull(error);

			// Children and the raw string also pass through when the wrapped node has them.
			var children = new StaticChildProvider(new VirtualExpressionNode("c", "1"));
			var node = new VirtualExpressionNode("n", "v", children) { RawStringValue = "raw" };
			var wrapped = new StaticExpressionFilter(node);
			Assert.Same(children, wrapped.Children);
			Assert.Equal("raw", wrapped.GetRawStringValue(null));
		}

		[Fact]
		public void StaticExpressionFilterForcedNullChildrenHideTheWrappedOnes()
		{
			var node = new VirtualExpressionNode("n", "v", new StaticChildProvider(new VirtualExpressionNode("c", "1")));
			// ForceChildrenOverride with ChildrenOverride left null yields null children, hiding
			// those of the wrapped node.
			Assert.Null(new StaticExpressionFilter(node) { ForceChildrenOverride = true }.Children);
		}

		[Fact]
		public void StaticExpressionFilterRefusesNullExpression()
		{
			Assert.Throws<ArgumentNullException>(() => new StaticExpressionFilter(null));
		}

		[Fact]
		public void RemoveQuotesAndUnescapeUnescapesQuotedString()
		{
			// The quoted text holds backslash escapes for tab, quote and backslash; the result has
			// the real characters and no surrounding quotes.
			Assert.Equal("a\tb\"c\\", StaticExpressionFilter.RemoveQuotesAndUnescape("\"a\\tb\\\"c\\\\\""));
		}

		[Fact]
		public void RemoveQuotesAndUnescapeLeavesUnquotedTextAlone()
		{
			// Text is only unescaped when quoted at both ends; a lone opening quote, null and
			// empty come back unchanged.
			Assert.Equal("a\\tb", StaticExpressionFilter.RemoveQuotesAndUnescape("a\\tb"));
			Assert.Equal("\"a\\tb", StaticExpressionFilter.RemoveQuotesAndUnescape("\"a\\tb"));
			Assert.Null(StaticExpressionFilter.RemoveQuotesAndUnescape(null));
			Assert.Equal("", StaticExpressionFilter.RemoveQuotesAndUnescape(""));
		}

		[Fact]
		public void VirtualNodeHasFixedValueAndChildren()
		{
			var first = new VirtualExpressionNode("a", "1");
			var second = new VirtualExpressionNode("b", "2");
			var node = new VirtualExpressionNode("n", "value", new StaticChildProvider(first, second));
			ExpressionChildRange extra;
			Assert.Equal("value", node.Value.ToString());
			Assert.True(node.Children.ChildrenAvailable);
			Assert.Equal(2, node.Children.QueryChildrenCount(out extra));
			// The static provider ignores the requested range: asking for one child from index 1
			// returns both children, starting at index 0.
			var range = node.Children.QueryChildren(1, 1);
			Assert.Equal(0, range.FirstChildIndex);
			Assert.Equal(new IExpression[] { first, second }, range.Children);
		}

		[Fact]
		public void StaticChildProviderWithoutListHasNoChildren()
		{
			// A null list and the parameterless constructor both give no children; QueryChildren
			// then returns null rather than an empty range.
			var provider = new StaticChildProvider((List<IExpression>)null);
			ExpressionChildRange extra;
			Assert.False(provider.ChildrenAvailable);
			Assert.Equal(0, provider.QueryChildrenCount(out extra));
			Assert.Null(provider.QueryChildren(0, 1));
			Assert.False(new StaticChildProvider().ChildrenAvailable);
		}

		[Fact]
		public void ArrayChildProviderExpandsElementsThroughTheEvaluator()
		{
			var evaluator = new TableExpressionEvaluator();
			evaluator.Add(new TableExpression("arr[5]", "arr[5]", "int", new ExpressionValue.Integral(50, true, 32, false, null)));
			evaluator.Add(new TableExpression("arr[6]", "arr[6]", "int", new ExpressionValue.Integral(60, true, 32, false, null)));
			var members = new VirtualExpressionNode("[members]", "");
			// Elements start at 5 with a count of 3, and the members node takes child slot 0, so
			// four children are reported; element 7 has no table entry and shows up named "?".
			var provider = new ArrayChildProvider(evaluator, "arr[{0}]", 5, 3, members);
			ExpressionChildRange extra;
			Assert.Equal(4, provider.QueryChildrenCount(out extra));

			var range = provider.QueryChildren(0, 4);
			Assert.Same(members, range.Children[0]);
			Assert.Equal(new[] { "[5]", "[6]", "?" }, range.Children.Skip(1).Select(c => c.ShortName));
			Assert.Equal("60", range.Children[2].Value.ToString());
			Assert.Equal("arr[6]", range.Children[2].TryGetFullName());
		}

		[Fact]
		public void ArrayChildProviderMapsARangeAfterTheMembersSlot()
		{
			var evaluator = new TableExpressionEvaluator();
			evaluator.Add(new TableExpression("arr[6]", "arr[6]", "int", new ExpressionValue.Integral(60, true, 32, false, null)));
			// Slot 0 stays reserved even with null members, so child index 2 maps to element 5 + 2
			// - 1 = 6.
			var range = new ArrayChildProvider(evaluator, "arr[{0}]", 5, 3, null).QueryChildren(2, 1);
			Assert.Equal(2, range.FirstChildIndex);
			Assert.Equal("[6]", range.Children.Single().ShortName);
		}

		[Fact]
		public void TypeListFilterMatchesItsTypesAndHandsItsRecord()
		{
			var filter = new ContainerFilter();
			int score;
			Assert.True(filter.Probe(Typed("std::vector<int>"), null, out score));
			Assert.Equal(100, score);
			Assert.Equal("attached", filter.Attach(Typed("std::string"), null).Value.ToString());

			var record = ((IExpressionFilterFactory)filter).CreateExpressionFilters().Single();
			Assert.Same(filter, record.Filter);
			// The record lists the given prefixes first, then their std::__cxx11 forms in the same
			// order.
			Assert.Equal(new[] { "std::vector<", "std::string", "std::__cxx11::vector<", "std::__cxx11::string" }, record.Triggers);
		}

		[Fact]
		public void TypeListFilterMatchesTemplatesAndAliasesOnly()
		{
			// Template arguments and the std::__cxx11 alias match, while a nested type such as
			// iterator and a longer name do not.
			Assert.Equal(100, Score("std::vector<std::vector<int> >"));
			Assert.Equal(100, Score("std::__cxx11::string"));
			Assert.Equal(0, Score("std::vector<int>::iterator"));
			Assert.Equal(0, Score("std::string::iterator"));
			Assert.Equal(0, Score("std::vectorx"));
		}

		[Fact]
		public void TypeListFilterIgnoresQualifiersAndReference()
		{
			// Leading const and volatile and a trailing reference are stripped before matching,
			// but a pointer type is not matched.
			Assert.Equal(100, Score("const volatile std::string &"));
			Assert.Equal(100, Score("volatile std::vector<int>&"));
			Assert.Equal(0, Score("std::string *"));
		}

		[Fact]
		public void TypeListFilterAttachReturnsNullOnAMismatch()
		{
			// On a mismatch Attach returns null and DoAttach never runs.
			Assert.Null(new ContainerFilter().Attach(Typed("int"), null));
		}
	}
}
