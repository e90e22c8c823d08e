/*
 * Reads the default weld yield stresses for three steel yield bands from the ship's welding
 * defaults table once, at construction. It then maps a material yield stress to the stored weld
 * value for its band.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.Model
{
    [GALDALOR.ShipRules.Common.RuleInterfaceVisible("Weldings", "object", false, "Default welding")]
    public class Weldings
    {
        private Ship _ship;
        private double _reH_235;
        private double _reH_265to355;
        private double _reH_390;

        public Weldings(Ship ship)
        {
            _ship = ship;
            // Every live row is visited, and each non-null column overwrites the earlier value, so
            // the last such row wins. A column that is null in every row leaves its field at 0.
            foreach (ShipDataDS.CWeldingDefaultsRow row in _ship.CsisShip.ShipData.DataSet.CWeldingDefaults)
            {
                if(row.RowState != System.Data.DataRowState.Detached && row.RowState != System.Data.DataRowState.Deleted)
                {
                    if (!row.IsmRehWeld235Null())
                    {
                        _reH_235 = row.mRehWeld235;
                     }
                    if (!row.IsmRehWeld265to355Null())
                    {
                        _reH_265to355 = row.mRehWeld265to355;
                    }
                    if (!row.IsmRehWeld390Null())
                    {
                        _reH_390 = row.mRehWeld390;
                    }
                }
            }
        }

        public double GetReHWeld(double yield)
        {
            // A yield of 0 returns 0. Below 265 uses the 235 band, 265 up to and including 355
            // uses the middle band, and above 355 uses the 390 band. For example, 355 gives
            // _reH_265to355 and 355.5 gives _reH_390.
            if (yield == 0d) return 0;
            if (yield < 265) return _reH_235;
            if (yield <= 355) return _reH_265to355;
            return _reH_390;
        }
    }
}
