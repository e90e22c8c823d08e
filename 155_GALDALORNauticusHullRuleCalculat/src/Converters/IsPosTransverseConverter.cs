using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Converters
{
    /// <summary>
    /// Flags the positions on transverse structure (transverse and wash bulkheads with their stools, hatch end coamings,
    /// deckhouse and superstructure fronts and aft ends, the transom): their plates span across the ship, in a frame's plane.
    /// </summary>
    public class IsPosTransverseConverter
    {
        public static bool Convert(int val)
        {
            switch ((MEnumLevel1)val)
            {
                case MEnumLevel1.TRANSVBHD:
                case MEnumLevel1.TWASHBHD:
                case MEnumLevel1.HENDCOAMING:
                case MEnumLevel1.LSTOOL_TBHD:
                case MEnumLevel1.USTOOL_TBHD:
                case MEnumLevel1.LSTOOLTOP_TBHD:
                case MEnumLevel1.USTOOLBOT_TBHD:
                case MEnumLevel1.HOUSE_FRONT:
                case MEnumLevel1.HOUSE_AFT:
                case MEnumLevel1.SUPER_FRONT:
                case MEnumLevel1.SUPER_AFT:
                case MEnumLevel1.TRANSOM:
                    return true;
            }
            return false;
        }
    }
}
