/*
 * Declares a table of rows, each an x with a y vector, exposing the row count, the y dimension and
 * variable bindings, and writing itself as text, optionally resampled by dy on an index column.
 */
using System.Collections.Generic;
using System.IO;

namespace Weldetec.Mathlib
{
	public interface IResultset
	{
		void AddData(double x, double[] y);

		int Length { get; }

		int Dimension { get; }

		double[] x { get; }

		double[][] y { get; }

		List<VariableBinding> VariableBindings { get; set; }

		void Write(TextWriter writer);

		void Write(TextWriter writer, double dy, int indexColumn, bool logarithmicInterval);

	}

}
