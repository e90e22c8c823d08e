using System;
using System.Text;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Data type dimension where each index maps to a single position.
    /// </summary>
    public class DataTypeDimensionSin : DataTypeDimension
    {
        public DataTypeDimensionSin(string name, int contextId, SifIndexType sifIndexType, long startPositionAtFile = -1)
            : base(name, contextId, sifIndexType, startPositionAtFile)
        {
        }

        /// <summary>
        /// Add another index
        /// </summary>
        /// <param name="name"></param>
        /// <param name="id"></param>
        /// <param name="position"></param>
        public override void AddIndex(string name, ISifIndex id, long position)
        {
            // Position is set before the duplicate check, so it changes even when the call then
            // throws.
            Position = position;

            long[] positions;

            // An index seen before throws below, so each id is stored once and the min/max bounds
            // are only widened by new ids.
            if (ListOnIndex.Value.TryGetValue(id, out positions) == false)
            {
                // First time this data type and index has been found

                positions = new long[2];
                // Slot 0 holds the offset and slot 1 the file position; each index owns exactly
                // one position in this dimension type.
                positions[Constants.Zero] = Constants.Offset;
                positions[Constants.Count] = Position;
                ListOnIndex.Value.Add(id, positions);

                // The bounds track all three components even when the index type uses fewer;
                // unused components hold -1 and still take part in the min/max.
                MaxFirstIndex = StaticHelper.SetMax(id.FirstIndex, MaxFirstIndex);
                MinFirstIndex = StaticHelper.SetMin(id.FirstIndex, MinFirstIndex);

                MaxSecndIndex = StaticHelper.SetMax(id.SecndIndex, MaxSecndIndex);
                MinSecndIndex = StaticHelper.SetMin(id.SecndIndex, MinSecndIndex);

                MaxThirdIndex = StaticHelper.SetMax(id.ThirdIndex, MaxThirdIndex);
                MinThirdIndex = StaticHelper.SetMin(id.ThirdIndex, MinThirdIndex);
            }
            else
            {
                // Should not happen - this a program error (cannot happen error)
                throw new ApplicationException("DataTypeDimensionSin.AddIndex -- For data type = " + name + " repeated index is found - this is a cannot happen error.");
            }

            // Runs after the dictionary and bounds are updated, so the base bookkeeping sees the
            // new entry.
            AddIndex();
        }
    }
}
