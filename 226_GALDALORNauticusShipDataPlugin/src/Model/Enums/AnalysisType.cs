/*
 * Maps AnalysisTypeEnum values to integer indices and display labels, using the enum's integer
 * value as the index, and Count reports four entries.
 */
namespace GALDALOR.Nauticus.ShipData.Plugin.Model.Enums
{
    public class AnalysisType
    {
        public static int Count => 4;

        public static AnalysisTypeEnum TypeFromIndex(int iIndex)
        {
            // The cast does no range check, so an index outside the defined members gives an
            // undefined enum value rather than an error.
            return (AnalysisTypeEnum)iIndex;
        }

        public static int IndexFromType(AnalysisTypeEnum type)
        {
            return (int)type;
        }

        // Short Visible Text
        public static string ShortText(AnalysisTypeEnum type)
        {
            // Any member not covered by the switch falls back to "<Undefined>".
            var strRet = "<Undefined>";
            switch (type)
            {
                case AnalysisTypeEnum.All:
                    strRet = "<All>";
                    break;
                case AnalysisTypeEnum.Prescriptive:
                    strRet = "Prescriptive";
                    break;
                case AnalysisTypeEnum.Fatigue:
                    strRet = "Fatigue";
                    break;
                case AnalysisTypeEnum.FEA:
                    strRet = "FEA";
                    break;
            }
            return strRet;
        }

        public static string ShortText(int iIndex)
        {
            return ShortText((AnalysisTypeEnum)iIndex);
        }

    }
}
