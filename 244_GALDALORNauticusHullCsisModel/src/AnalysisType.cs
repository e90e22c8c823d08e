using System.Linq;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    /// <summary>
    /// Maps analysis kinds to indexes and display labels; the index is the enum's underlying value,
    /// so the enum values must stay 0 to Count-1.
    /// </summary>
    public class AnalysisType
    {
        #region constructor
       public AnalysisType()
       {

       }
        #endregion



       #region static methods and properties
        /// <summary>
        /// return the number of items in the enum
        /// </summary>
       public static int Count
       {
           get
           {
               // Fixed at 4 to match All, Prescriptive, Fatigue and FEA; it must be raised by hand
               // when the enum grows.
               return 4;
           }
       }

       /// <summary>
       /// convert the index to a enum
       /// </summary>
       public static AnalysisTypeEnum TypeFromIndex(int iIndex)
       {
           // The cast does no range check, so an index such as 7 yields an undefined enum value
           // that ShortText reports as "<Undefined>".
           return (AnalysisTypeEnum)iIndex;
       }

       /// <summary>
       /// convert an enum to an index
       /// </summary>
       public static int IndexFromType(AnalysisTypeEnum type)
       {
           return (int)type;
       }

       /// <summary>
       /// return the short text for the type from the enum value
       /// </summary>
       public static string ShortText(AnalysisTypeEnum type)
       {
           // Any value not handled below, including out-of-range casts, falls through to this
           // label.
           string sName = "<Undefined>";
           switch (type)
           {
               case AnalysisTypeEnum.All:
                   sName = "<All>";
                   break;

               case AnalysisTypeEnum.Prescriptive:
                   sName = "Prescriptive";
                   break;

               case AnalysisTypeEnum.Fatigue:
                   sName = "Fatigue";
                   break;

               case AnalysisTypeEnum.FEA:
                   sName = "FEA";
                   break;

           }
           return sName;
       }

       /// <summary>
       /// return the text for the string from the index
       /// </summary>
       public static string ShortText(int iIndex)
       {
           return ShortText(TypeFromIndex(iIndex));
       }
       #endregion
    }
}
