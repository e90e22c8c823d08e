using System;

namespace System
{
	internal static class ArrayExtentions
	{
		/// <summary>
		/// Splits an array by 'x' length blocks, after a number of entries at the 'head'
		/// </summary>
		/// <example>[1,2,3,4,5].Split(2,2) => [[1,2],[3,4],[5]] </example>
		public static T[][] Split<T>(this T[] arrayIn, int firstSplit, int length)
		{
			// firstSplit must not exceed the array length, and length must be positive. For
			// example, 80 chars with Split(8,16) gives 72 remaining, so there are 4 full blocks
			// plus 1 block of 8.
			int arrayLength = arrayIn.Length - firstSplit;
			bool divisible = (arrayLength % length) == 0;
			int arrayCount = arrayLength / length;

			if (!divisible) 
				arrayCount++;
			
			// The extra slot holds the head block at index 0.
			T[][] arrayReturn = new T[arrayCount + 1][];

			arrayReturn[0] = new T[firstSplit];
			Array.Copy(arrayIn, 0, arrayReturn[0], 0, firstSplit);

			for (int i = 0; i < arrayCount; i++)
			{
				int currentLength = length;

				//Account for remainders
				if (!divisible && i == arrayCount - 1)
					currentLength = arrayLength % length;

				arrayReturn[i + 1] = new T[currentLength];
				Array.Copy(arrayIn, firstSplit + (i* length), arrayReturn[i + 1], 0, currentLength);
			}

			return arrayReturn;
		}
	}
}
