using System;

namespace GALDALOR.ZALRELIO.GearFaceloadDistribution.Win
{
	public class Utilities
	{
		/// <summary>
		/// Compares two boxed values of the same kind; o1 must not be null, and any other type
		/// always counts as different.
		/// </summary>
		public static bool ObjectsDiffer(object o1, object o2) 
		{
			System.Type type1 = o1.GetType();
			if (type1 == typeof(double)) 
			{
				double s1 = (double)o1;
				double s2 = (double)o2;
				return s1 != s2;
			}
			else if (type1 == typeof(int) || type1.IsEnum) 
			{
				// Enums are unboxed as int, so an enum with a different underlying type throws
				// here.
				int i1 = (int)o1;
				int i2 = (int)o2;
				return i1 != i2;
			}
			else if (type1 == typeof(bool)) 
			{
				bool b1 = (bool)o1;
				bool b2 = (bool)o2;
				return b1 != b2;
			}
			else if (type1 == typeof(string)) 
			{
				string s1 = (string)o1;
				string s2 = (string)o2;
				return s1 != s2;
			}
			else 
			{
				return true;
			}
		}
		
		public Utilities()
		{
		}
		/// <summary>
		/// Inverts Matrix in place by Gauss-Jordan elimination, applying the same row operations to
		/// Solution so it ends up as the solved vector.
		/// </summary>
		public static void InvertMatrix(double[,] Matrix, double[] Solution)
		{
			// Get out of here if the matrix is not square or if the solution vector 
			// length does not match the other dimensions of the matrix
			if (Matrix == null || Matrix.GetLength(0) != Matrix.GetLength(1)) 
				return;
			if (Solution != null && Matrix.GetLength(0) != Solution.Length)
				return;
		
			int Dimension = Matrix.GetLength(0);
			double[,] Identity; 
		
			// Working matrix [A | I]; once the left half is reduced to I, the right half holds the
			// inverse.
			Identity = new double[Dimension, Dimension * 2];
			if (Identity != null)
			{
				int small;
				double smallVal, val, newvalue;
				// Fill the larger matrix with the data of the original matrix and an identity matrix
				for (int i = 0; i < Dimension; i++)
				{
					for (int j = 0; j < Dimension; j++)
					{
						Identity[i, j] = Matrix[i,j];
						Identity[i, Dimension + j] = 0;
					}
					Identity[i, Dimension + i] = 1;
				}
								
				// For each diagonal element
				for (int i = 0; i < Dimension; i++)
				{
					small = i;
					smallVal = Math.Abs(Identity[i,i]);
					// Find the row with the largest absolute value in the current column
					for (int j = i + 1; j < Dimension; j++)
					{
						val = Math.Abs(Identity[j, i]);
						if (val != 0) 
						{
							// Picks the largest entry to limit rounding errors on poorly scaled
							// systems.
							if (smallVal == 0 || val > smallVal) 
							{
								small = j;
								smallVal = val;
							}
						}
					}
					// Swap the rows so that the selected pivot is on top
					if (i != small)
					{
						for (int j = 0; j < Dimension * 2; j++)
						{
							newvalue = Identity[i, j];
							Identity[i, j] = Identity[small, j];
							Identity[small, j] = newvalue;
						}
						if (Solution != null) 
						{
							newvalue = Solution[i];
							Solution[i] = Solution[small];
							Solution[small] = newvalue;
						}
					}
				
					smallVal = Identity[i,i];
					// Normalize the row unless the pivot is already 1 or is 0
					if (smallVal != 1 && smallVal != 0) 
					{
						// Starts at column i because earlier columns in this row are already zero.
						for (int j = i; j < Dimension * 2; j++)
						{
							Identity[i, j] /= smallVal;
						}	
						if (Solution != null) 
						{
							Solution[i] /= smallVal;
						}	

					}

					for (int j = i + 1; j < Dimension; j++)
					{
						val = Identity[j, i];
						for (int k = 0; k < Dimension * 2; k++)
						{
							Identity[j,k] -= (val * Identity[i,k]);							
						}
						if (Solution != null) 
						{
							Solution[j] -= (val * Solution[i]);							
						}
					}
				}
				// Back substitution clears the entries above each pivot, from the last row up.
				for (int i = Dimension - 1; i > 0; i--)
				{
					for (int j = i - 1; j >= 0; j--)
					{
						val = Identity[j, i];
						for (int k = 0; k < Dimension * 2; k++)
						{
							Identity[j,k] -= (val * Identity[i,k]);							
						}
						if (Solution != null) 
						{
							Solution[j] -= (val * Solution[i]);							
						}
					}
				}
				for (int i = 0; i < Dimension; i++)
				{
					for (int j = 0; j < Dimension; j++)
					{
						Matrix[i, j] = Identity[i, Dimension + j];
					}
				}
			}
		}
	}
}
