/*
 * Shared string keys and codes: a frame-number key, F/A codes and symmetry codes. Each group of
 * codes also has a list form with the combined value first. cstrFrameNoUnique has the same text as
 * cstrFrameNo.
 */
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils
{
    public class StringConstants
    {
        public const string cstrFrameNo = "FrameNo";
        public const string cstrFrameNoUnique = "FrameNo";
        /// <summary>
        /// These lists are static fields, so every user shares one list instance.
        /// </summary>
        public static List<string> cFAList = new List<string> { "A+F", "F", "A" };
        public const string cstrFA = "A+F";
        public const string cstrF = "F";
        public const string cstrA = "A";
        public const string cstrFAUnique = "F/A";
        public static List<string> cSymList = new List<string> { "P+S", "P", "S" };
        public const string cstrPS = "P+S";
        public const string cstrP = "P";
        public const string cstrS = "S";
        public const string cstrSymUnique = "Sym";
    }
}
