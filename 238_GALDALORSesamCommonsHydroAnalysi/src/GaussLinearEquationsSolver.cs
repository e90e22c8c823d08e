/*
 * Solves a square system A·x = b in place by elimination with scaled partial pivoting.
 * GaussEliminate overwrites the matrix with its factors and records a row order; BackSubstitute
 * applies them to b and writes x. The call changes both matrix and b. Mismatched sizes throw; a
 * zero row or a zero pivot returns false and leaves result unfilled.
 */
using System;
using GALDALOR.Commons.Mathematics;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis {
	internal static class GaussLinearEquationsSolver {
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static bool GaussSolveLinear(Matrix matrix, double[] b, double[] result) {
			int i = matrix.Rows;
			if (matrix.Columns != i
				|| i != b.Length
				|| i != result.Length) {
				throw new SolverException("Argument size mismatch");
			}

			int[] index = new int[i];
			if (!GaussEliminate(matrix, index)) {
				return false;
			}
			if (!BackSubstitute(matrix, index, b, result)) {
				return false;
			}
			return true;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static bool GaussEliminate(Matrix matrix, int[] l) {
			int i = matrix.Rows;
			double[] scale = new double[i];
			// Each row's scale is 1 over its largest absolute entry, so each pivot is chosen
			// relative to the size of its own row; an all-zero row fails at once.
			for (int j = 0; j < i; j++) {
				l[j] = j;
				double dblBig = 0;
				for (int k = 0; k < i; k++) {
					if (Math.Abs(matrix[j, k]) > dblBig) {
						dblBig = Math.Abs(matrix[j, k]);
					}
				}
				if (dblBig.IsZero()) {
					return false;
				}
				scale[j] = dblBig == 0 ? 0 : 1 / dblBig;
			}
			for (int k = 0; k < i - 1; k++) {
				int iMaxPivotRow = k;
				double dblBig = Math.Abs(matrix[l[k], k]) * scale[l[k]];
				for (int j = k + 1; j < i; j++) {
					if (Math.Abs(matrix[l[j], k]) * scale[l[j]] > dblBig) {
						dblBig = Math.Abs(matrix[l[j], k]) * scale[l[j]];
						iMaxPivotRow = j;
					}
				}
				if (dblBig.IsZero()) {
					return false;
				}
				// Rows are never moved; only the index array l is swapped, so l[k] names the
				// physical row acting as pivot row k.
				if (l[k] != l[iMaxPivotRow]) {
					int temp = l[k];
					l[k] = l[iMaxPivotRow];
					l[iMaxPivotRow] = temp;
				}
				int iPRow = l[k];
				double fPivotElem = matrix[iPRow, k];
				for (int j = k + 1; j < i; j++) {
					int jRow = l[j];
					// The multiplier is stored in the eliminated position, forming the lower
					// factor that BackSubstitute reuses on b.
					matrix[jRow, k] = matrix[jRow, k] / fPivotElem;
					for (int m = k + 1; m < i; m++) {
						matrix[jRow, m] = matrix[jRow, m] - matrix[jRow, k] * matrix[iPRow, m];
					}
				}
			}

			if (matrix[l[i - 1], i - 1].IsZero()) {
				return false;
			}

			return true;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static bool BackSubstitute(Matrix matrix, int[] l, double[] b, double[] x) {
			int i = matrix.Rows;
			for (int j = 0; j < i - 1; j++) {
				for (int k = j + 1; k < i; k++) {
					// The forward pass applies the stored multipliers to b in pivot order; back
					// substitution then solves the upper factor from the last row up.
					b[l[k]] = b[l[k]] - matrix[l[k], j] * b[l[j]];
				}
			}
			x[i - 1] = b[l[i - 1]] / matrix[l[i - 1], i - 1];
			for (int j = i - 2; j >= 0; j--) {
				double Temp = 0.0;
				for (int k = j + 1; k < i; k++) {
					Temp += matrix[l[j], k] * x[k];
				}
				x[j] = (b[l[j]] - Temp) / matrix[l[j], j];
			}
			return true;
		}
	}
}
