namespace GALDALOR.Commons.Plugin.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>Provides list extension methods.</summary>
    public static class ListExtension
    {
        /// <summary>
        ///     Gets the object with maximum value from the specified selector.
        /// </summary>
        /// <typeparam name="T">Type of objects in the list</typeparam>
        /// <param name="objects">List of objects to search</param>
        /// <param name="function">Property to use for max evaluation</param>
        /// <returns>Object with max value or default(T)</returns>
        public static T GetObjectWithMaxValue<T>(this IEnumerable<T> objects, Func<T, int> function)
        {
            // Returns default(T) for a null or empty sequence. Strict ">" keeps the first of equal
            // maxima, so for values 3, 7, 7 the element at index 1 is returned.
            T result = default(T);
            if (objects == null)
            {
                return result;
            }

            int maxValue = int.MinValue;
            foreach (T o in objects)
            {
                int value = function(o);
                if (value > maxValue)
                {
                    maxValue = value;
                    result = o;
                }
            }

            return result;
        }

        /// <summary>
        ///     Gets the object with maximum value from the specified selector.
        /// </summary>
        /// <typeparam name="T">Type of objects in the list</typeparam>
        /// <param name="objects">List of objects to search</param>
        /// <param name="function">Property to use for max evaluation</param>
        /// <returns>Object with max value or default(T)</returns>
        public static T GetObjectWithMaxValue<T>(this IEnumerable<T> objects, Func<T, double> function)
            where T : class
        {
            double maxValue;
            // The found maximum is discarded. For a null or empty sequence the result is null,
            // since T is a class.
            return objects.GetObjectWithMaxValue(function, out maxValue);
        }

        /// <summary>
        ///     Gets the object with maximum value from the specified selector.
        /// </summary>
        /// <typeparam name="T">Type of objects in the list</typeparam>
        /// <param name="objects">List of objects to search</param>
        /// <param name="function">Property to use for max evaluation</param>
        /// <param name="maxValue">Maximum value found</param>
        /// <returns>Object with max value or default(T)</returns>
        public static T GetObjectWithMaxValue<T>(this IEnumerable<T> objects, Func<T, double> function, out double maxValue)
        {
            // On a null or empty sequence maxValue stays double.MinValue and the result is
            // default(T). A NaN from the selector never compares greater, so it is never picked.
            maxValue = double.MinValue;
            T result = default(T);
            if (objects == null)
            {
                return result;
            }

            foreach (T o in objects)
            {
                double value = function(o);
                if (value > maxValue)
                {
                    maxValue = value;
                    result = o;
                }
            }

            return result;
        }

        /// <summary>
        ///     Gets the object with minimum value from the specified selector.
        /// </summary>
        /// <typeparam name="T">Type of objects in the list</typeparam>
        /// <param name="objects">List of objects to search</param>
        /// <param name="function">Property to use for minimum evaluation</param>
        /// <returns>Object with lowest value or default(T)</returns>
        public static T GetObjectWithMinValue<T>(this IEnumerable<T> objects, Func<T, double> function)
        {
            double minValue;
            return objects.GetObjectWithMinValue(function, out minValue);
        }

        /// <summary>
        ///     Gets the object with minimum value from the specified selector.
        /// </summary>
        /// <typeparam name="T">Type of objects in the list</typeparam>
        /// <param name="objects">List of objects to search</param>
        /// <param name="function">Property to use for minimum evaluation</param>
        /// <param name="minValue">Minimum value found</param>
        /// <returns>Object with lowest value or default(T)</returns>
        public static T GetObjectWithMinValue<T>(this IEnumerable<T> objects, Func<T, double> function, out double minValue)
        {
            T result = default(T);
            // On a null or empty sequence minValue stays double.MaxValue and the result is
            // default(T).
            minValue = double.MaxValue;
            if (objects == null)
            {
                return result;
            }

            foreach (T o in objects)
            {
                double value = function(o);
                // Strict "<" keeps the first of equal minima, and a NaN value is never picked.
                if (value < minValue)
                {
                    minValue = value;
                    result = o;
                }
            }

            return result;
        }

        /// <summary>
        /// Converts two-dimensional arrays to jagged arrays
        /// </summary>
        /// <typeparam name="T">Type of value in array</typeparam>
        /// <param name="twoDimensionalArray">Two-dimensional array</param>
        /// <returns>Jagged array</returns>
        public static T[][] ToJaggedArray<T>(this T[,] twoDimensionalArray)
        {
            // Row i of the jagged array holds row i of the source. A [2,3] array becomes two
            // arrays of length 3.
            int rowsFirstIndex = twoDimensionalArray.GetLowerBound(0);
            int rowsLastIndex = twoDimensionalArray.GetUpperBound(0);
            int numberOfRows = rowsLastIndex + 1;

            int columnsFirstIndex = twoDimensionalArray.GetLowerBound(1);
            int columnsLastIndex = twoDimensionalArray.GetUpperBound(1);
            int numberOfColumns = columnsLastIndex + 1;

            T[][] jaggedArray = new T[numberOfRows][];
            for (int rowIndex = rowsFirstIndex; rowIndex <= rowsLastIndex; rowIndex++)
            {
                jaggedArray[rowIndex] = new T[numberOfColumns];

                for (int columnIndex = columnsFirstIndex; columnIndex <= columnsLastIndex; columnIndex++)
                {
                    jaggedArray[rowIndex][columnIndex] = twoDimensionalArray[rowIndex, columnIndex];
                }
            }

            return jaggedArray;
        }

        /// <summary>
        /// Picks out the first, each nth object in the list in addition to the last object in case the point count does not divide evenly with n. Reduces the number of objects in the list by a factor of n.
        /// </summary>
        /// <param name="objects">The object list in</param>
        /// <param name="n">Selection factor</param>
        /// <typeparam name="T">Object type</typeparam>
        /// <returns>A new list with picked objects</returns>
        public static List<T> PickEachNObjectInList<T>(this IReadOnlyList<T> objects, int n)
        {
            if (objects == null)
            {
                return new List<T>();
            }

            // Fewer than three items, or n of 1 or less, returns a new list with every item in the
            // same order.
            if ((objects.Count < 3) || (n <= 1))
            {
                return objects.ToList(); // No change to input, return the same list
            }

            List<T> picked = new List<T>();
            picked.Add(objects.First()); // Add the first point always
            // The loop only reaches index Count-3, so the item before the last is never picked.
            // With 10 items and n = 3 the result holds indexes 0, 3, 6, 9.
            for (int i = 1; i < objects.Count - 2; i++)
            {
                if ((i % n) == 0) // Only pick each nth
                {
                    picked.Add(objects[i]);
                }
            }

            picked.Add(objects.Last()); // Add the last point always
            return picked;
        }

        /// <summary>
        /// Append to the specified key in the dictionary. If this key does not exist it will be created and a list with this value will be added to it.
        /// </summary>
        /// <param name="dict">Dictionary</param>
        /// <param name="key">Key to use</param>
        /// <param name="val">The value to add</param>
        /// <typeparam name="T1">Type of the key</typeparam>
        /// <typeparam name="T2">Type of the values in the lists</typeparam>
        public static void AddToNewOrExistingKey<T1, T2>(this Dictionary<T1, List<T2>> dict, T1 key, T2 val)
        {
            // A null dictionary or a null key is ignored without an error.
            if ((dict == null) || (key == null))
            {
                return;
            }

            List<T2> list;
            if (dict.TryGetValue(key, out list))
            {
                // A value already in the key's list is not added twice. Contains uses the default
                // equality and scans the whole list.
                if (!list.Contains(val))
                {
                    list.Add(val);
                }
            }
            else
            {
                dict.Add(key, new List<T2> { val });
            }
        }
    }
}
