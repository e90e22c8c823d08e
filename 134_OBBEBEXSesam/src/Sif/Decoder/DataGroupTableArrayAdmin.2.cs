#region Usings

using System.Collections.Generic;
using System.IO;
using OBBEBEX.Sesam.SifApi.Core;

#endregion

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Holds one data group table and its own address reader, and returns the cards of that table's
    /// groups.
    /// </summary>
    public class DataGroupTableArrayAdmin : IDataGroupTableArrayAdmin
    {
        #region Constructors

        /// <summary> Class constructor. </summary>
        public DataGroupTableArrayAdmin()
        {
            FirstTime = true;
            MyDataGroupTableArray = new DataGroupTableArray();
        }

        #endregion Constructors

        #region Public methods

        // first interface implementation

        #region IDataGroupTableArrayAdmin methods

        public bool FirstTime { get; private set; }

        /// <summary> Sets a data group table.</summary>
        /// <param name="dataGroupTable">the new value.</param>
        public void SetDataGroupTable(IDataGroupTable dataGroupTable)
        {
            FirstTime = false;

            DataGroupTable = dataGroupTable;
        }

        public List<ISifCard> ListOfDataGroups(Stream sinFileStream)
        {
            // Gets the addresses of the data groups in the data group table
            var addressesOfDataGroups = MyDataGroupTableArray.CreateSetOfAddresses(ref sinFileStream, DataGroupTable, 1);

            // Get all the data groups
            return DataGroupContents.GetAllFromListOfPositions(ref sinFileStream, DataGroupTable, addressesOfDataGroups);
        }
        #endregion IDataGroupTableArrayAdmin methods

        private IDataGroupTable DataGroupTable { get; set; }

        private IDataGroupTableArray MyDataGroupTableArray { get; }

        #endregion Public methods
    }
}
