#region Usings

using OBBEBEX.Sesam.SifApi.Core;

#endregion

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Assigned or allocated sizes in up to three dimensions; unused dimensions stay 0.
    /// </summary>
    public class DataGroupTableDimension : IDataGroupTableDimension
    {
        public DataGroupTableDimension()
        {
        }

        public DataGroupTableDimension(long first, long second, long third = 0)
        {
            First = first;
            Second = second;
            Third = third;
        }

        #region Public method

        public long First { get; set; } // The first dimension

        public long Second { get; set; } // The second dimension

        public long Third { get; set; } // The third dimension

        public void DimensionsToBeDecoded(long tableDimension, int numberOfReferenceValues = 0)
        {
            // 1.query: how to find the right number of dimensions
            // 2.query: the knowledge for the rules says that there can be more dimensions the the given ones
            // E.G. the value of the dimension can be changed
            switch (numberOfReferenceValues)
            {
                case 3:
                    Third = tableDimension % 1000;
                    Second = (tableDimension % 1000000) / 1000;
                    First = tableDimension / 1000000;
                    break;
                case 2:
                    Second = tableDimension % 100000;
                    First = tableDimension / 100000;
                    break;
                default:
                    First = tableDimension;
                    break;
            }
        }

        #endregion Public method
    }
}
