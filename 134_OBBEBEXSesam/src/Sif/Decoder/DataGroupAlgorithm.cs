namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System.Collections.Generic;
    using System.Linq;
    using SifApi.Core;

    /// <summary>
    /// Turns identity or model records into cards, widening their stored values to double.
    /// </summary>
    public static class DataGroupAlgorithm
    {
        private const long TextDataGroupTypeCode = 4;

        /// <summary>
        /// Creates a <seealso cref="ISifCard"/> vector given supplied <paramref name="dataGroupSet"/> and
        /// <paramref name="dataGroupTypeCode"/> 
        /// </summary>
        /// <param name="aSubList">The <paramref name="aSubList"/> is of type <see cref="List{T}"/> with
        /// interface <see cref="ISifCard"/> and is returned from the function call</param>
        /// <param name="dataGroupTypeCode">The <paramref name="dataGroupTypeCode"/> determines the type of the elements in
        /// the <paramref name="aSubList"/></param>
        /// <param name="dataGroupSet">The <paramref name="dataGroupSet"/> contains the supplied set of elements which
        /// is built into the list of <paramref name="aSubList"/></param>
        /// <param name="bResultReader">Default value is false, which means read everything from the modle data and the
        /// result data. If set to true only a read of the result data will be initiated</param>
        /// <typeparam name="T">Type of data group vector string is either <seealso cref="ISifIdent"/> or it is
        /// <seealso cref="ISifModelCard"/></typeparam>
        public static void BuildDataGroupVector<T>(ref List<ISifCard> aSubList, long dataGroupTypeCode,
            ref List<T> dataGroupSet, bool bResultReader = false) where T : ISifCard
        {
            // Every item gives at most one card, and the input order is kept in aSubList.
            foreach (T item in dataGroupSet)
            {
                // The key is trimmed and upper-cased, so the type checks and the card name do not
                // depend on padding or case in the source.
                string keyOnItem = item.Ident.Trim().ToUpperInvariant();
                /* Filter - check if the datatype is a model data type. If so and the bResultReader is true, then
                 * it is only added when it is a model data type to read from the result file */
                bool bAddData = true;
                // Only model data types are filtered in result-reader mode; any other type is
                // always added.
                if (bResultReader)
                {
                    if (CoreDefinitions.IsSifModelDataType(keyOnItem))
                    {
                        if (!CoreDefinitions.IsModelDataTypesToReadFromResultFile(keyOnItem))
                        {
                            bAddData = false;
                        }
                    }
                }

                if (bAddData)
                {
                    // Only text groups (type code 4) carry their text lines onto the new card;
                    // every other type code gives a numbers-only card.
                    if (dataGroupTypeCode == TextDataGroupTypeCode)
                    {
                        ISifCard sifCard = SifCardFactory.Create(keyOnItem);
                        // Values are cast to float before widening, so any precision beyond single
                        // precision in item.Data is dropped.
                        sifCard.SetData(ConvertData(item.Data.Select(i => (float)i).ToList()));
                        sifCard.TextList = item.TextList;
                        aSubList.Add(sifCard);
                    }
                    else
                    {
                        ISifCard sifCard = SifCardFactory.Create(keyOnItem);
                        sifCard.SetData(ConvertData(item.Data.Select(i => (float)i).ToList()));
                        aSubList.Add(sifCard);
                    }
                }
            }
        }

        /// <summary>
        /// Converts float vector to vector of double
        /// </summary>
        /// <param name="floatData">Conatins the list of floats</param>
        /// <returns>vector of double as input floats</returns>
        private static double[] ConvertData(List<float> floatData)
        {
            // Each float widens to double exactly; an empty list gives an empty array.
            double[] converted = new double[floatData.Count];
            int i = 0;
            foreach(float value in floatData)
            {
                converted[i++] = value;
            }
            return converted;
        }

    }
}
