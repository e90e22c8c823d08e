/*
 * Extracts a member or method name from a lambda expression tree. Each public overload passes the
 * lambda body to the private GetName, which reads Call, Convert and MemberAccess nodes and returns
 * an empty string for anything else. The Equals extensions compare a string against that name.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace GALDALOR.Commons.ModelCore
{
	public static class ExpressionUtilities
	{
		public static string GetName<T>(this Expression<Action<T>> methodExpression)
		{
			var methodBody = methodExpression.Body;
			return GetName(methodBody);
		}

		public static string GetName(this Expression<Action> methodExpression)
		{
			var methodBody = methodExpression.Body;
			return GetName(methodBody);
		}

		public static string GetName<T>(this Expression<Func<T>> memberAccessExpression)
		{
			var memberAccessBody = memberAccessExpression.Body;
			return GetName(memberAccessBody);
		}

		public static string GetName<T1, T2>(this Expression<Func<T1, T2>> memberAccessExpression)
		{
			var memberAccessBody = memberAccessExpression.Body;
			return GetName(memberAccessBody);
		}

		/// <summary>
		/// Returns a property only when the body is a direct member access; a field access gives
		/// null through the as cast, and any other body, including a Convert wrapper, also gives
		/// null.
		/// </summary>
		public static PropertyInfo GetPropertyInfo<T1, T2>(Expression<Func<T1, T2>> memberAccessExpression)
		{
			var memberAccessBody = memberAccessExpression.Body;

			if ((memberAccessExpression.Body.NodeType == ExpressionType.MemberAccess))
			{
				return ((MemberExpression)memberAccessBody).Member as PropertyInfo;
			}
			else
			{
				return null;
			}
		}

		public static bool Equals<T>(this string input, Expression<Func<T>> memberAccessExpression)
		{
			return string.Equals(input, GetName(memberAccessExpression));
		}

		public static bool Equals<T1, T2>(this string input, Expression<Func<T1, T2>> memberAccessExpression)
		{
			return string.Equals(input, GetName(memberAccessExpression));
		}

		private static string GetName(Expression expression)
		{
			switch (expression.NodeType)
			{
				case ExpressionType.Call:
					return ((MethodCallExpression)expression).Method.Name;

				// Case Cast on value type
				case ExpressionType.Convert:
					// The operand is unwrapped here; if it is not a member access, the break leads
					// to the empty result.
					var unaryExpression = ((UnaryExpression)expression).Operand as MemberExpression;
					if (unaryExpression != null)
					{
						return unaryExpression.Member.Name;
					}
					break;

				case ExpressionType.MemberAccess:
					return ((MemberExpression)expression).Member.Name;
			}
			return string.Empty;
		}
	}
}
