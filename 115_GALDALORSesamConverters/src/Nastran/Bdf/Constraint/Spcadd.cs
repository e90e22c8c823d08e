using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Constraint
{
    /// <summary>
    /// Combines constraint sets; the ids read into Gi are set ids, not grid ids.
    /// </summary>
    public class Spcadd : Constraint, INastranCard
    {
        #region Properties

        public string Name => "SPCADD";

        public string AdditionalName { get; set; }

        public string Description => "Single-Point Constraint Set Combination";

        #endregion

        #region Methods

        public void Initialize(object[] data)
        {
            Gi = new List<int>();
            SID = (int) data[0];
            // Index 1 is stored in C and also left out of Gi, yet GetFields writes only SID and
            // Gi, so that value is not written back.
            C = (int) data[1];
            for (int i = 2; i < data.Length; i++)
            {
                Gi.Add((int) data[i]);
            }
        }

        public IList<ICardField> GetFields()
        {
            var lisfOfFields = new List<ICardField> {new IntField(SID)};
            lisfOfFields.AddRange(Gi.Select(t => new IntField(t)));
            return lisfOfFields;
        }

        #endregion
    }
}
