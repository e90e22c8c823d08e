/*
 * Holds text split into runs, each tagged with a style name such as NormalIndex, so captions and
 * units can carry lower and upper indices.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.GenericDataControl.Helpers
{
    // to be able to show gui text (e.g. caption) with index and superindex
    /// <summary>
    /// This makes a List of styled Strings for caption, units, etc.
    /// </summary>
    public class StyledText
     {
         public StyledText(string text, string style)
         {
             Text=text;
             Style=style;
         }


        public string Text { get; set; }
        public string Style { get; set; }
     }

    public class StyledTextList
     {
        public StyledTextList()
        {
            this.List=new List<StyledText>();
        }
        /// <summary>
        /// Wraps plain text as a single NormalIndex run.
        /// </summary>
        public StyledTextList(string Text)
        {
            this.List = new List<StyledText>();
            this.List.Add(new StyledText(Text, "NormalIndex"));
        }
        public List<StyledText> List { get; set; }

         public override string ToString()
         {
            // Returns null, not an empty string, for an empty list; style names are dropped, so
            // runs m and 2 give m2.
            if(List == null || List.Count == 0) return null;
            string retVal = "";
            for(int i = 0; i < List.Count; i++)
            {
                            retVal+=List[i].Text;
            }

            return retVal;
         }

     }

}
