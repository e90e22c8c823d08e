/*
 * Guard methods that check a condition and, when it fails, write a message to Trace and then
 * throw. Each kind of check has its own exception type: InvalidOperationException for object
 * state; ArgumentNullException, ArgumentOutOfRangeException or ArgumentException for arguments;
 * and UncontrolledException for general assertions and Fail. On success nothing happens. Every
 * message starts with a fixed prefix naming the check, followed by the caller's description.
 */
using System;
using System.Diagnostics;

namespace GALDALOR.BRIX.Basis
{
	public sealed class BxAssert
	{
		public static void ValidOp(bool expression, string description)
		{
			if (!expression)
			{
				String failMessage = "Valid operation check failed: "+description;

				Trace.WriteLine(failMessage);
				throw (new InvalidOperationException(failMessage));
			}
		}

		public static void ArgNotNull(object arg, string argName)
		{
			if (arg == null)
			{
				String argNotNullMessage = "Argument not null check failed: "+argName+" == null";

				Trace.WriteLine(argNotNullMessage);
				// With a single string, ArgumentNullException takes it as the parameter name, so
				// ParamName carries the whole message rather than argName.
				throw (new ArgumentNullException(argNotNullMessage));
			}
		}

		public static void ArgGuidNotEmpty(Guid arg, string argName)
		{
			if (arg == Guid.Empty)
			{
				// Guid.Empty is rejected with ArgumentNullException, like a null reference.
				String argNotNullMessage = "Guid not empty check failed: "+argName+" == null";

				Trace.WriteLine(argNotNullMessage);
				throw (new ArgumentNullException(argNotNullMessage));
			}
		}

		public static void ArgRange(
			bool argRangeExpression,
			string argName, 
			object argActualValue,
			string description)
		{
			if (!argRangeExpression)
			{
				// ToString is called on argActualValue here, so it must be non-null whenever the
				// check fails.
				String argRangeMessage = "Argument value range check failed: "+argName+" == "+argActualValue.ToString()+". "+description;

				Trace.WriteLine(argRangeMessage);
				throw (new ArgumentOutOfRangeException(argName,argActualValue,argRangeMessage));
			}
		}

		public static void Assert(bool expression, string description)
		{
			if (!expression)
			{
				String failMessage = "Assertion failed: "+description;

				Trace.WriteLine(failMessage);
				throw (new UncontrolledException(failMessage));
			}
		}

		public static void Fail(string description)
		{
			String failMessage = "Failed: "+description;

			Trace.WriteLine(failMessage);
			throw (new UncontrolledException(failMessage));
		}

		public static void ArgStringLength(String str, int minLength, int maxLength,string description)
		{
			// A reversed pair of bounds fails as an assertion before the string is examined. For
			// example, min 5 and max 3 throws UncontrolledException even for a valid string.
			Assert(minLength <= maxLength,description);

			if (str == null)
			{
				String rangeMessage = "Assertion failed, string object is null: "+description;

				Trace.WriteLine(rangeMessage);
				throw (new ArgumentNullException("str",rangeMessage));
			}

			// Both bounds are inclusive. With 1 and 10, lengths 1 and 10 pass, while 0 and 11
			// fail.
			if (str.Length < minLength ||
				str.Length > maxLength)
			{
				String rangeMessage = "Assertion failed, string has length "+str.Length.ToString()+". minLength: "+minLength.ToString()+". maxLength: "+maxLength.ToString()+" - "+description;

				Trace.WriteLine(rangeMessage);
				throw (new ArgumentOutOfRangeException("str",str.Length,rangeMessage));
			}
		}

		/// <summary>
		/// Only an inclusive lower bound is checked. Callers pass 1 to require a string that is
		/// neither null nor empty.
		/// </summary>
		public static void ArgStringLength(String str, int minLength, string description)
		{
			if (str == null)
			{
				String rangeMessage = "Assertion failed, string object is null: "+description;

				Trace.WriteLine(rangeMessage);
				throw (new ArgumentNullException("str",rangeMessage));
			}

			if (str.Length < minLength)
			{
				String rangeMessage = "Assertion failed, string has length "+str.Length.ToString()+". minLength: "+minLength.ToString()+" - "+description;

				Trace.WriteLine(rangeMessage);
				throw (new ArgumentOutOfRangeException("str",str.Length,rangeMessage));
			}
		}

		public static void ArgExpression(bool expression, string argName, string description)
		{
			if (!expression)
			{
				String failMessage = "Argument expression check failed: "+description;

				Trace.WriteLine(failMessage);
				throw (new ArgumentException(failMessage,argName));
			}
		}
	}
}
