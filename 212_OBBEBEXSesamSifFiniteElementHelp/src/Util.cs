using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace OBBEBEX.Sesam.Sif.FiniteElement.Helper
{
	/// <summary>
	/// Static helpers that write matrices and vectors as brace-delimited text blocks and
	/// orthonormalise square basis matrices stored as flat column-major arrays.
	/// </summary>
	public class Util
	{
		/// <summary>
		/// Generic matrix printing routine.
		/// </summary>
		/// <param name="anSW">Streamwriter, the porthole MODEL.SIF is printed into.</param>
		/// <param name="N">The number of rows and columns of the matrix.</param>
		/// <param name="A">The matrix itself.</param>
		public static void PrintMatrix(StreamWriter anSW, int N, double[] A)
		{
			anSW.WriteLine("{");
			for (int a = 0; a < N; a++)
			{
				for (int b = 0; b < N; b++)
				{
					// A is column-major, so entry [a, b] sits at a + b*N; with N = 3, entry [1, 2]
					// is A[7].
					double entry = A[Idx(a, b, N)];
					// Invariant culture keeps the decimal point a dot whatever the machine locale,
					// and padding to 24 keeps the columns aligned.
					anSW.Write(string.Format(CultureInfo.InvariantCulture, "{0:0.0000000000000000E+00}", entry).PadLeft(24));
					// A comma follows every entry except the very last one, so line ends still
					// carry commas between rows.
					if (a != N - 1 || b != N - 1)
					{
						anSW.Write(",");
					}
				}

				anSW.WriteLine("");
			}

			anSW.WriteLine("};");
		}

		/// <summary>
		/// Generic matrix printing routine.
		/// </summary>
		/// <param name="anSW">Streamwriter, the porthole MODEL.SIF is printed into.</param>
		/// <param name="M">The number of rows of the matrix.</param>
		/// <param name="N">The number of columns of the matrix.</param>
		/// <param name="A">The matrix itself.</param>
		public static void PrintMatrix(StreamWriter anSW, int M, int N, double[] A)
		{
			anSW.WriteLine("{");
			for (int a = 0; a < M; a++)
			{
				for (int b = 0; b < N; b++)
				{
					// The stride is M, the row count, which keeps column-major layout for an
					// M-by-N matrix; A needs at least M*N entries.
					double entry = A[Idx(a, b, M)];
					anSW.Write(string.Format(CultureInfo.InvariantCulture, "{0:0.0000000000000000E+00}", entry).PadLeft(24));
					if (a != M - 1 || b != N - 1)
					{
						anSW.Write(",");
					}
				}

				anSW.WriteLine("");
			}

			anSW.WriteLine("};");
		}

		/// <summary>
		/// Gemeric vector printing routine.
		/// </summary>
		/// <param name="anSW">Streamwriter, the porthole MODEL.SIF is printed into.</param>
		/// <param name="vec">The vector itself.</param>
		/// <param name="rowLength">The number of elements printed in each row. Default is one element per row.</param>
		/// <param name="indent">Space printed left of the vector.</param>
		/// <param name="prec">The precision printed. Currently single or double.</param>
		public static void PrintDoubleVector(StreamWriter anSW, double[] vec, int rowLength = 0, string indent = "", bool prec = false)
		{
			anSW.WriteLine("{");
			int writtenCount = 0;
			int rowPosition = 1;
			// writtenCount counts the entries written so far, and rowPosition is the 1-based position within the
			// current row.
			foreach (double d in vec)
			{
				if (writtenCount == 0)
				{
					anSW.Write(indent);
				}

				anSW.Write(string.Format(CultureInfo.InvariantCulture, "{0:0.00000000E+00}", d).PadLeft(16));
				// With prec set, every value gets a "d" suffix and every value but the last also
				// gets a comma.
				if (prec)
				{
					if (writtenCount < vec.Length - 1)
					{
						anSW.Write("d,");
					}
					else if (writtenCount < vec.Length)
					{
						anSW.Write("d");
					}

					writtenCount++;
					// rowLength 0 never breaks a line, so all values stay on one line.
					if (rowLength > 0 && rowPosition == rowLength)
					{
						anSW.WriteLine("");
						rowPosition = 0;
					}
				}
				else
				{
					if (writtenCount++ < vec.Length - 1)
					{
						anSW.Write(",");
					}

					if (rowLength > 0 && rowPosition == rowLength)
					{
						anSW.WriteLine("");
						rowPosition = 0;
					}
				}

				rowPosition++;
			}

			// rowPosition returns to 1 right after a break, so this adds a newline only when the last row
			// is partial.
			if (rowPosition != 1)
			{
				anSW.WriteLine("");
			}

			anSW.WriteLine(indent + "};");
		}

		/// <summary>
		/// Generic matrix printing routine for dobule precision vector formatting.
		/// </summary>
		/// <param name="anSW">Streamwriter, the porthole MODEL.SIF is printed into.</param>
		/// <param name="N">The number of rows and columns of the matrix.</param>
		/// <param name="A">The matrix itself.</param>
		public static void PrintDoubleMatrix(StreamWriter anSW, int N, double[] A)
		{
			// Unlike PrintMatrix, this writes no braces or commas and ends with two blank lines.
			for (int a = 0; a < N; a++)
			{
				for (int b = 0; b < N; b++)
				{
					double entry = A[Idx(a, b, N)];
					anSW.Write(string.Format(CultureInfo.InvariantCulture, "{0:0.0000000000000000E+00}", entry).PadLeft(24));
				}

				anSW.WriteLine("");
			}

			anSW.WriteLine("");
			anSW.WriteLine("");
		}

		/// <summary>
		/// Generic matrix printing routine for transposed double precision vector formatting.
		/// </summary>
		/// <param name="anSW">Streamwriter, the porthole MODEL.SIF is printed into.</param>
		/// <param name="N">The number of rows and columns of the matrix.</param>
		/// <param name="A">The matrix itself.</param>
		public static void PrintDoubleMatrixTransposed(StreamWriter anSW, int N, double[] A)
		{
			for (int a = 0; a < N; a++)
			{
				for (int b = 0; b < N; b++)
				{
					// Swapping the indices prints row a as column a of A, which writes the
					// transpose.
					double entry = A[Idx(b, a, N)];
					anSW.Write(string.Format(CultureInfo.InvariantCulture, "{0:0.0000000000000000E+00}", entry).PadLeft(24));
				}

				anSW.WriteLine("");
			}

			anSW.WriteLine("");
			anSW.WriteLine("");
		}

		/// <summary>
		/// Global index of the matrix entry [i, j].
		/// </summary>
		/// <param name="N">The dimension of the matrix.</param>
		public static int idx1(int i, int j, int N)
		{
			// One-based counterpart of Idx: idx1(1, 1, N) is 0, and idx1(2, 3, 3) is 7.
			return i - 1 + ((j - 1) * N);
		}

		/// <summary>
		/// Generic index calculating rutine.
		/// </summary>
		/// <param name="i">First dimension.</param>
		/// <param name="j">Second dimension.</param>
		/// <param name="n">The total number of rows and columns in the matrix.</param>
		public static int Idx(int i, int j, int n)
		{
			// Column-major offset: with n = 3, (2, 1) maps to 5.
			return i + (j * n);
		}

		// QR factorisation of v = QR
		public static double[] Orthogonalize(double[] a, int n = 3)
		{
			double[] inputCopy = new double[n * n];
			double[] q = new double[n * n];
			double[] r = new double[n * n];
			for (int i = 0; i < n; i++)
			{
				for (int j = 0; j < n; j++)
				{
					// Copies the input, because MgsLoop overwrites the columns of its v argument.
					inputCopy[Idx(j, i, n)] = a[Idx(j, i, n)];
				}
			}

			MgsLoop(n, inputCopy, q, r);
			// After MgsLoop, the copy holds the orthogonalised columns of the input, and they are
			// scaled here to unit length.
			return Normalize(n, inputCopy);
		}

		/// <summary>
		/// Modified Gram-Schmidt: after column i is normalised, its projection is removed from
		/// every later column at once. A zero or dependent column gives a zero length and so NaN or
		/// infinite values.
		/// </summary>
		private static void MgsLoop(int n, double[] v, double[] q, double[] r)
		{
			for (int i = 0; i < n; i++)
			{
				double[] column = GetColumn(i, v, n);
				r[Idx(i, i, n)] = Length(column);
				for (int j = 0; j < n; j++)
				{
					q[Idx(j, i, n)] = v[Idx(j, i, n)] / r[Idx(i, i, n)];
				}

				for (int k = i + 1; k < n; k++)
				{
					// This reads q rather than v, so each projection uses the already-normalised
					// column i.
					double[] column2 = GetColumn(i, q, n);
					double[] column3 = GetColumn(k, v, n);
					r[Idx(i, k, n)] = Dot(column2, column3);
					for (int l = 0; l < n; l++)
					{
						v[Idx(l, k, n)] -= r[Idx(i, k, n)] * q[Idx(l, i, n)];
					}
				}
			}
		}

		private static double[] GetColumn(int i, double[] v, int n)
		{
			double[] column = new double[n];
			for (int j = 0; j < n; j++)
			{
				column[j] = v[Idx(j, i, n)];
			}

			return column;
		}

		public static double[] Normalize(int n, double[] v)
		{
			double[] normalized = new double[n * n];
			for (int i = 0; i < n; i++)
			{
				double[] column = GetColumn(i, v, n);
				// A zero-length column divides by zero and yields NaN entries.
				double columnLength = Length(column);
				for (int j = 0; j < n; j++)
				{
					normalized[Idx(j, i, n)] = v[Idx(j, i, n)] / columnLength;
				}
			}

			return normalized;
		}

		private static double Length(double[] v)
		{
			return Math.Sqrt(v.Sum((double t) => t * t));
		}

		private static double Dot(double[] q, double[] v)
		{
			double sum = 0.0;
			for (int i = 0; i < v.Length; i++)
			{
				sum += q[i] * v[i];
			}

			return sum;
		}
	}
}
