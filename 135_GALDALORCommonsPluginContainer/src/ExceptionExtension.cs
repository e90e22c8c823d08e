/*
 * Lists an exception and its chain of inner exceptions, outermost first.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.Plugin.Container
{
	public static class ExceptionExtension
	{
		public static IEnumerable<Exception> Flatten(this Exception exception, bool includeOriginalException = true)
		{
			var exceptions = new List<Exception>();

			for (var ex = exception; ex != null; ex = ex.InnerException)
			{
				exceptions.Add(ex);
			}

			// For A wrapping B wrapping C the list is A, B, C; with the flag false it is B, C.
			if (includeOriginalException == false)
			{
				exceptions.RemoveAt(0);
			}
			return exceptions;
		}
	}
}
