/*
 * Supplies display texts and list choices for hull geometry curve types. ShortText maps codes to
 * text, with code 0 and any unknown code both giving "<undefined>". The two DataSource properties
 * build fresh lists of HullGeometryCurveTypeEntry objects from the enum values and that text.
 */
using System.Collections;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    public class HullGeometryCurveType
    {
        public HullGeometryCurveType()
        {
        }

        /// <summary>
        /// Returns the Short text (used in user interface) for HullGeometryCurveType</summary>
        /// <param name="type">
        /// HullGeometryCurveType type</param>
        /// <returns>
        /// text string</returns>
        public static string ShortText(int type)
        {
            string retStr = "<undefined>";
            switch (type)
            {
                // Code 0 is listed explicitly but gives the same text as the default, so 0 and,
                // say, 7 read alike.
                case 0: retStr = "<undefined>"; break;
                case 1: retStr = "Deck corner"; break;
                case 2: retStr = "Waterline"; break;
            }
            return retStr;
        }
        public static string ShortText(HullGeometryCurveTypeEnum type)
        {
            return ShortText((int)type);
        }
        /// <summary>
        /// Returns the data source for the HullGeometryCurveType.</summary>
        /// <returns>
        /// <br></br>The HullGeometryCurveType data source.</returns>
        public static ArrayList DataSource
        {
            get
            {
                ArrayList dataSource = new ArrayList();
                // The undefined value 0 is left out, so this list offers only deck corner and
                // waterline.
                dataSource.Add(new HullGeometryCurveTypeEntry((int)HullGeometryCurveTypeEnum.DeckCorner, ShortText(HullGeometryCurveTypeEnum.DeckCorner)));
                dataSource.Add(new HullGeometryCurveTypeEntry((int)HullGeometryCurveTypeEnum.Waterline, ShortText(HullGeometryCurveTypeEnum.Waterline)));
                return dataSource;
            }
        }
        public static ArrayList DataSourceWL
        {
            get
            {
                // Same entry as in DataSource, but the list is restricted to the waterline type.
                ArrayList dataSource = new ArrayList();
                dataSource.Add(new HullGeometryCurveTypeEntry((int)HullGeometryCurveTypeEnum.Waterline, ShortText(HullGeometryCurveTypeEnum.Waterline)));
                return dataSource;
            }
        }
    }
}
