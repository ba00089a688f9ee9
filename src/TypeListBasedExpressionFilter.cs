using System;
using System.Collections.Generic;

namespace VisualGDBExpressions
{
	/// <summary>
	/// Implements a basic expression filter that processes only certain types
	/// and only when probed by core with one of the triggers.
	/// </summary>
	public abstract class TypeListBasedExpressionFilter : IExpressionFilter
	{
		protected TypeListBasedExpressionFilter(params string[] supportedTypes)
		{
			_SupportedTypes = new List<string>(supportedTypes);
			foreach(var existing in _SupportedTypes.ToArray())
			{
				// Each std:: type is also registered under the std::__cxx11:: namespace, so
				// libstdc++ names in that namespace match too.
				if (existing.StartsWith("std::"))
					_SupportedTypes.Add("std::__cxx11::" + existing.Substring(5));
			}
		}
		List<string> _SupportedTypes;

		/// <summary>
		/// Triggers shares the filter's own list rather than a copy, so changes made through the
		/// record affect matching.
		/// </summary>
		public ExpressionFilterRecord Record
		{
			get
			{
				return new ExpressionFilterRecord
				{
					Filter = this,
					Triggers = _SupportedTypes,
				};
			}
		}

		/// <summary>
		/// Returns true if typename matches any of the registered triggers.
		/// </summary>
		/// <param name="typeName"></param>
		/// <returns></returns>
		protected bool TypeMatches(string typeName)
		{
			// Matching first strips one trailing reference and any leading const or volatile
			// qualifiers, so "const std::string &" matches "std::string".
			if (typeName.EndsWith("&"))
				typeName = typeName.Substring(0, typeName.Length - 1).TrimEnd(new char[] { ' ' });

			while(typeName.StartsWith("const ") || typeName.StartsWith("volatile "))
			{
				int idx = typeName.IndexOf(' ');
				if (idx != -1)
					typeName = typeName.Substring(idx + 1);
			}

			foreach (var type in _SupportedTypes)
			{
				// A trigger ending in "<" matches any instantiation of that template, unless text
				// follows the closing bracket, such as "::iterator".
				if(type.EndsWith("<"))
				{
					if(typeName.StartsWith(type))
					{
						int templateLevel = 0;
						// Starts at the trigger's final "<" so the bracket depth is counted from
						// 1.
						for (int i = type.Length - 1; i < typeName.Length; i++)
						{
							if (typeName[i] == '<')
								templateLevel++;
							else if (typeName[i] == '>')
							{
								if ((--templateLevel) == 0)
								{
									string suffix = typeName.Substring(i + 1).Trim();
									if (suffix.Length > 0)
									{
										//This usually happens if we got a std::map with multiple template parameters
										return false;
									}
								}
							}
						}
						return true;
					}
				}
				else if(typeName == type)
					return true;
			}

			return false;
		}

		protected abstract IExpression DoAttach(IExpression expr, IExpressionEvaluator evaluator);

		protected int DefaultScore = 100;

		public bool Probe(IExpression expr, IExpressionEvaluator evaluator, out int score)
		{
			if (TypeMatches(expr.Type))
			{
				score = DefaultScore;
				return true;
			}
			score = 0;
			return false;
		}
		public IExpression Attach(IExpression expr, IExpressionEvaluator evaluator)
		{
			if (!TypeMatches(expr.Type))
				return null;
			return DoAttach(expr, evaluator);
		}
	}

}
