namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SfCalculation
{
   using System;

   public static class MatrixCalculation
   {
      /// <summary>
      /// Enumeration to help classify matrix types
      /// </summary>
      public enum MatrixType
      {
         Undefined,
         ZeroMatrix,
         UnitMatrix
      }

      #region Public Functions
      /// <summary>
      /// The function solves simultaneous equation on the form Ax = B.
      /// The problem is solved using Crouts Elimination Method
      /// </summary>
      public static double[,] MatLsolve(double[,] inputMatrixA, double[,] inputMatrixB)
      {
         // Determine size of matrix
         //
         int matrixSize = inputMatrixA.GetUpperBound(1) + 1;

         // Copy input matrices because we don't want to destroy orginal
         //
         double[,] matrixA = CopyMatrix(inputMatrixA);
         double[,] matrixB = CopyMatrix(inputMatrixB);

         // Alocate result matrix
         //
         double[,] matrixX = MatCreate(matrixSize, 1, MatrixType.ZeroMatrix);

         // Alocate vector P
         //
         int[,] vectorP = new int[matrixSize, 1];

         // Solve matrix on the form Ax = b
         //
         if (MatrixDecompose(matrixA, vectorP) < 0)
         {
            throw new ArithmeticException("Matrix is singular.");
         }
         MatrixBacksubs1(matrixA, matrixB, matrixX, vectorP, 0);

         return matrixX;
      }


      /// <summary>
      /// Create and fill matrix with either zeros or ones in diagonal. The Rest are zeros.
      /// </summary>
      /// <param name="row"></param>
      /// <param name="col"></param>
      /// <param name="type"></param>
      /// <returns></returns>
      public static double[,] MatCreate(int row, int col, MatrixCalculation.MatrixType type)
      {
         double[,] matrix;
         if ((matrix = CreateMatrix(row, col)) != null)
         {
            return FillMatrix(matrix, type);
         }
         return null;
      }
      #endregion

      #region Private Functions
      /// <summary>
      /// Create matrix of pre-defined increments. But the values are all Zero.
      /// </summary>
      private static double[,] CreateMatrix(int row, int col)
      {
         return new double[row, col];
      }

      /// <summary>
      /// Fill matrix either with zeros or ones in diagonal. The Rest are zeros.
      /// </summary>
      private static double[,] FillMatrix(double[,] matrix, MatrixCalculation.MatrixType type)
      {
         int rowBound = matrix.GetUpperBound(0) + 1;
         int colBound = matrix.GetUpperBound(1) + 1;

         switch (type)
         {
            case MatrixType.ZeroMatrix:
            case MatrixType.UnitMatrix:
               for (int row = 0; row < rowBound; row++)
               {
                  for (int col = 0; col < colBound; col++)
                  {
                     if (type == MatrixType.UnitMatrix && row == col)
                     {
                        matrix[row, col] = 1;
                     }
                     else
                     {
                        matrix[row, col] = 0;
                     }
                  }
               }
               break;
         }

         return matrix;
      }

      /// <summary>
      /// Copy matrix by allocating a new matrix and fill it with matrix elements
      /// </summary>
      private static double[,] CopyMatrix(double[,] matrix)
      {
         int rowBound = matrix.GetUpperBound(0) + 1;
         int colBound = matrix.GetUpperBound(1) + 1;

         double[,] newMatrix = new double[rowBound, colBound];
         for (int i = 0; i < rowBound; i++)
         {
            for (int j = 0; j < colBound; j++)
            {
               newMatrix[i, j] = matrix[i, j];
            }
         }
         return newMatrix;
      }

      /// <summary>
      /// This function decomposes matrix A[n, n] into LU = P(A) where
      ///	P = the permutation matrix is initialized from the algorithm developed
      ///	here and P(A) is now reorganized matrix from permutation matrix P.
      /// L = the lower triangular matrix with diagonal terms equal to 1.0
      ///	U = the upper triangular matrix
      /// </summary>
      private static int MatrixDecompose(double[,] matrixA, int[,] vectorP)
      {
         int currRow, currCol, k;                      // Runners
         int rowBound = matrixA.GetUpperBound(1) + 1;  // Matrix size
         int nInter, nTemp;                            // Interchanges and temporary store
         int pivotRow;                                 // Row of the next pivot
         double maxValue, currValue;                   // Maximum value and current value

         // Inialize index vector P with 0 - n
         //
         nInter = 0;
         for (currRow = 0; currRow < rowBound; currRow++)
         {
            vectorP[currRow, 0] = currRow;
         }

         // For every column, k = 0 to N - 1 do
         //
         for (k = 0; k < rowBound; k++)
         {
            // Find the next pivot
            //
            currRow = k;
            pivotRow = k;
            maxValue = 0;
            while (currRow < rowBound)
            {
               // Picks the largest absolute value in column k among the rows not yet used, for
               // numerical stability.
               currValue = Math.Abs(matrixA[vectorP[currRow,0], k]);
               if (currValue > maxValue)
               {
                  maxValue = currValue;
                  pivotRow = currRow;
               }
               currRow++;
            }

            // Pivot matrix if necessary. Increment the interchange count
            //
            if (k != pivotRow)
            {
               ++nInter;
               nTemp = vectorP[k, 0];
               vectorP[k, 0] = vectorP[pivotRow, 0];
               vectorP[pivotRow, 0] = nTemp;
            }

            // If matrix is singular, exit leaving solution and P intact ?!
            // Numerical Libaries set this value to 1e-18
            // Doing this fix to solve a completely closed boat
            //
            if (Math.Abs(matrixA[vectorP[k, 0], k] - 0.0) < 1e-12)
            {
               // Singular Matrix
               return -1;
            }

            // Else factor the row, by continuing the elimination
            //
            currRow = k + 1;
            while (currRow < rowBound)
            {
               // For every row i = k+1 to N do
               //
               matrixA[vectorP[currRow,0], k] = matrixA[vectorP[currRow,0], k] / matrixA[vectorP[k,0], k];

               // For every column j = k+1 to N do
               //
               for (currCol = k + 1; currCol < rowBound; currCol++)
               {
                  matrixA[vectorP[currRow,0], currCol] = matrixA[vectorP[currRow,0], currCol] - matrixA[vectorP[currRow,0], k] * matrixA[vectorP[k, 0], currCol];
               }
               currRow++;
            }
         }
         return nInter;
      }

      /// <summary>
      /// Backsubstitution algorithm 1
      /// This algorithm is the compact dot product differential equation solver. 
      /// In the decomposition subroutine a permutation matrix P was also constructed from 
      /// the algorithm listed previously which permutes row i into P(i), and adjusts the 
      /// order of the right hand augmented terms to match. From the result of the
      /// decomposition subroutine,we have a solution on the form of LUX=PB .
      /// </summary>
      private static double[,] MatrixBacksubs1(double[,] matrixA, double[,] matrixB, double[,] matrixX, int[,] matrixP, int xcol)
      {
         int dim;          // Dimension of matrix
         int j, i;         // Runners
         double sum;       // Dot product

         // Dimension of matrix
         //
         dim = matrixA.GetUpperBound(1) + 1;

         // Forward subs
         //
         for (i = 0; i < dim; i++)
         {
            for (j = i + 1; j < dim; j++)
            {
               matrixB[matrixP[j, 0], 0] = matrixB[matrixP[j, 0], 0] - matrixA[matrixP[j, 0], i] * matrixB[matrixP[i, 0], 0];
            }
         }

         // Back subs starting from highest index
         //
         matrixX[dim - 1, xcol] = matrixB[matrixP[dim - 1,0], 0] / matrixA[matrixP[dim - 1,0], dim - 1];

         for (i = dim - 2; i >= 0; i--)
         {
            sum = 0.0;
            for (j = i + 1; j < dim; j++)
            {
               sum += matrixA[matrixP[i,0], j] * matrixX[j, xcol];
            }
            matrixX[i, xcol] = (matrixB[matrixP[i, 0], 0] - sum) / matrixA[matrixP[i,0], i];
         }
         return matrixX;
      }
      #endregion
   }
}
