#region Usings

using System.Collections.Generic;
using System.IO;
using System.Linq;
using OBBEBEX.Sesam.SifApi.Core;

#endregion

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public static class DataGroupTableAlgorithm
    {
        #region Write log

        /// <summary>
        /// Writes the table names of every super element between begin and end markers. The writer
        /// is flushed but not disposed, so the caller's stream stays open.
        /// </summary>
        public static void WriteContentsLog<T>(ref Stream filePathLog, List<List<T>> dataGroupTables) where T : IDataGroupTable
        {
            var logFile = new StreamWriter(filePathLog);
            logFile.WriteLine("BEG - SIN Data Contents");
            foreach (var item in dataGroupTables.SelectMany(vec => vec))
            {
                logFile.WriteLine(item.DataGroupName);
            }

            logFile.WriteLine("END - SIN Data Contents");
            logFile.Flush();
        }

        #endregion Write log

        #region Create super elements vector

        /// <summary>
        /// Takes the data in dataGroupTables, and builds up SIF cards in super elements.
        /// </summary>
        /// <param name="sinFileStream">the file stream</param>
        /// <param name="dataGroupTables">the data group table names.</param>
        /// <param name="bResultReader">False if the both input and decoded SIN file are used.</param>
        /// <returns>
        /// A vector of vectors containing SIF cards.
        /// </returns>
        public static List<List<ISifCard>> BuildSuperElementsToOneList<T>(ref Stream sinFileStream, List<List<T>> dataGroupTables, bool bResultReader = false) where T : IDataGroupTable
        {
            var superElementLevel = 1;
            var numberOfSuperElements = dataGroupTables.Count;
            var superElements = new List<List<ISifCard>>();
            foreach (var dataGroupTable in dataGroupTables)
            {
                var oneSuperElement = BuildOneSuperElement(ref sinFileStream, dataGroupTable, bResultReader);
                var superElementEnded = SifCardFactory.Create("IEND");
                // The IEND value is 0 when there is only one super element, 1 for each one before
                // the last, and 2 for the last. For example, with 3 super elements the values are
                // 1, 1 and 2.
                superElementEnded.SetData(new double[] { numberOfSuperElements == 1 ? 0 : (superElementLevel < numberOfSuperElements ? 1 : 2) });
                oneSuperElement.Add(superElementEnded);

                superElements.Add(oneSuperElement);
                superElementLevel++;
            }

            return superElements;
        }

        /// <summary> Iterates through the data groups in the vector containing data group negotiators. </summary>
        /// <param name="sinFileStream">the file containing SIN data</param>
        /// <param name="dataGroupTables">the vector containing data group negotiators.</param>
        /// <param name="bResultReader">False if the both input and decoded SIN file are used.</param>
        /// <returns>
        /// The super element with the decoded data.
        /// </returns>
        public static List<ISifCard> BuildOneSuperElement<T>(ref Stream sinFileStream, List<T> dataGroupTables, bool bResultReader = false) where T : IDataGroupTable
        {
            var superElement = new List<ISifCard>();
            foreach (var oneDataGroupTableVector in dataGroupTables)
            {
                // A new array is used for each table, so each starts with FirstTimeRead true and
                // its own read position.
                IDataGroupTableArray negotiatorArray = new DataGroupTableArray();
                negotiatorArray.Create(ref sinFileStream, oneDataGroupTableVector);

                // create the vector with ISifCard instances
                var oneData = DataGroupContents.GetAll(ref sinFileStream, oneDataGroupTableVector, ref negotiatorArray);

                // Cards are appended to the shared list in table order, so the card order follows
                // the table order.
                DataGroupAlgorithm.BuildDataGroupVector(ref superElement, oneDataGroupTableVector.DataGroupTypeCode, ref oneData, bResultReader);
            }

            return superElement;
        }

        #endregion Create super elements vector
    }
}
