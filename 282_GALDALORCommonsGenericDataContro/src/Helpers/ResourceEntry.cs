/*
 * Parses a pipe-separated metadata string, read from a ResourceManager by name or passed in
 * directly, into display properties such as caption, unit, tooltip, symbol, group, index and
 * decimals. Strings containing the c$ tag anywhere go through SetStringbyId, which reads tagged
 * segments in any order. All others go through SetStringbyIndex, which reads six fixed positions
 * via AllProperties. Text-bearing fields become StyledTextList values through MakeStyledList,
 * which splits inline <l, <n and <u markers into lower, normal and upper index runs. Fields the
 * string does not mention keep their defaults.
 */
using System.Collections.Generic;
using System.Resources;

namespace GALDALOR.Commons.GenericDataControl.Helpers
{

    public class ResourceEntry
    {
        /// <summary>
        /// Defaults to true; only an r$ segment holding a parsable zero turns it off.
        /// </summary>
        public bool Reportable { get; set; } = true;

        public ResourceEntry(ResourceManager resourceManager, string entryName)
        {
            // The styled lists start empty, but any of them parsed from an empty value becomes
            // null, since MakeStyledList returns null for empty text.
            Caption = new StyledTextList();
            PropertyUnit = new StyledTextList();
            Tooltip = new StyledTextList();
            Symbol = new StyledTextList();

            // A missing resource name and an empty value both leave every field at its default.
            string propStr = resourceManager.GetString(entryName);
            if (!string.IsNullOrEmpty(propStr))
            {
                // Detection looks for c$ anywhere, so a tagged string without a caption segment
                // falls through to the positional parser.
                if (propStr.Contains(CCaption))
                {
                    SetStringbyId(propStr);
                }
                else
                {
                    // backward compatibility with old 7 parameter string
                    SetStringbyIndex(propStr);
                }
            }
        }

        public ResourceEntry(string MetaData)
        {
            Caption = new StyledTextList();
            PropertyUnit = new StyledTextList();
            Tooltip = new StyledTextList();
            Symbol = new StyledTextList();

            if (!string.IsNullOrEmpty(MetaData))
            {
                if (MetaData.Contains(CCaption))
                {
                    SetStringbyId(MetaData);
                }
                else
                {
                    // backward compatibility with old 7 parameter string
                    SetStringbyIndex(MetaData);
                }
            }
        }
        public StyledTextList Caption { get; set; }
        public string Filter { get; set; }
        public string Group { get; set; }
        public int? Index { get; set; }
        public string Location { get; set; }
        public System.Type PropertyType { get; set; }
        public StyledTextList PropertyUnit { get; set; }
        public int? PropertyDecimals { get; set; }
        public StyledTextList Tooltip { get; set; }
        public StyledTextList Symbol { get; set; }
        public string Alias { get; set; }

        /// <summary>
        /// This is from the Sigma source.  It tries to avoid an empty string being sent to the ModelSchemaEntry.  Ultimately that 
        /// can throw an exception indicating that location cannot be both empty and null.
        /// </summary>
        private string[] AllProperties(string propertyString)
        {
            // Always six slots, so the positional parser can index 0 to 5 without bounds checks;
            // parts beyond the sixth are dropped and missing parts stay null.
            string[] retVal = new string[6];
            retVal[0] = null;
            retVal[1] = null;
            retVal[2] = null;
            retVal[3] = null;
            retVal[4] = null;
            retVal[5] = null;

            if (propertyString == null) return null;

            string[] tmp = propertyString.Split('|');
            for (int i = 0; i < tmp.Length && i < retVal.Length; i++)
            {
                retVal[i] = tmp[i];
            }

            return retVal;
        }

        /// <summary>
        /// Positional order is Caption|Unit|Group|Index|Filter|Location; for example
        /// Length|m|Geometry|3|A|Top gives caption Length, unit m, group Geometry, index 3, filter
        /// A and location Top, while Length|m leaves the rest null. Tooltip, Symbol, decimals,
        /// Alias and Reportable are never set by this format.
        /// </summary>
        private void SetStringbyIndex(string properties)
        {
            string[] fields = AllProperties(properties);
            Caption = MakeStyledList(fields[0]);
            PropertyUnit = MakeStyledList(fields[1]);
            Group = fields[2];
            // A missing or non-numeric fourth part gives a null Index rather than zero.
            if (int.TryParse(fields[3], out int result))
            {
                Index = result;
            }
            else
            {
                Index = null;
            }
            Filter = fields[4];
            Location = fields[5];
        }


        // new method because Caption is now a StyledTextList
        private void SetStringbyId(string propertyString)
        {
            if (propertyString == null) return;
            // Index is cleared first, so it stays null unless an i$ segment parses.
            Index = null;
            string[] data = propertyString.Split('|');
            // Segments may come in any order, unknown tags are ignored, and if a tag repeats the
            // last segment wins; for example c$Length|u$m|i$2|r$0 gives caption Length, unit m,
            // index 2 and Reportable false.
            foreach (string s in data)
            {
                if (s.StartsWith(CCaption))
                {
                    Caption = MakeStyledList(s.Replace(CCaption, ""));
                }
                else if (s.StartsWith(CFilter))
                {
                    Filter = s.Replace(CFilter, "");
                }
                else if (s.StartsWith(CGroup))
                {
                    Group = s.Replace(CGroup, "");
                }
                else if (s.StartsWith(CIndex))
                {
                    if (int.TryParse((s.Replace(CIndex, "")), out int result))
                    {
                        Index = result;
                    }
                    else
                    {
                        Index = null;
                    }
                }
                else if (s.StartsWith(CLocation))
                {
                    Location = s.Replace(CLocation, "");
                }
                else if (s.StartsWith(CUnit))
                {
                    PropertyUnit = MakeStyledList(s.Replace(CUnit, ""));
                }
                else if (s.StartsWith(CTooltip))
                {
                    Tooltip = MakeStyledList(s.Replace(CTooltip, ""));
                }
                else if (s.StartsWith(CSymbol))
                {
                    Symbol = MakeStyledList(s.Replace(CSymbol, ""));
                }
                else if (s.StartsWith(CDecimals))
                {
                    // Unparsable decimals set PropertyDecimals to null.
                    if (int.TryParse((s.Replace(CDecimals, "")), out int result))
                    {
                        PropertyDecimals = result;
                    }
                    else
                    {
                        PropertyDecimals = null;
                    }
                }
                else if (s.StartsWith(CAlias))
                {
                    Alias = s.Replace(CAlias, "");
                }
                else if (s.StartsWith(CReportable))
                {
                    if (int.TryParse((s.Replace(CReportable, "")), out int result))
                    {
                        // Any non-zero number keeps the entry reportable, and unparsable text also
                        // falls back to true.
                        Reportable = result != 0;
                    }
                    else
                    {
                        Reportable = true;
                    }
                }

            }
        }
        //const strings for ResourceEntry
        private const string CCaption = "c$";
        private const string CFilter = "f$";
        private const string CGroup = "g$";
        private const string CIndex = "i$";
        private const string CLocation = "l$";
        private const string CUnit = "u$";
        private const string CTooltip = "t$";
        private const string CSymbol = "s$";
        private const string CDecimals = "d$";
        private const string CAlias = "a$";
        private const string CReportable = "r$";
        /// <summary>
        /// Inline markers for index runs; each includes its trailing space, which is removed
        /// together with the marker.
        /// </summary>
        private const string CLowerIndex = "<l ";
        private const string CNormalIndex = "<n ";
        private const string CUpperIndex = "<u ";

        /// <summary>
        /// Empty input returns null instead of an empty list. Text is split only when it holds both
        /// a &gt; and one of the markers, and runs are separated by a backslash followed by &gt;.
        /// For example m&lt;u 2\&gt; splits to the single segment m&lt;u 2, which yields m as
        /// NormalIndex and 2 as UpperIndex; &lt;l i\&gt;x yields i as LowerIndex, then x as
        /// NormalIndex.
        /// </summary>
        private StyledTextList MakeStyledList(string rawText)
        {
            if (string.IsNullOrEmpty(rawText)) return null;

            var StyledTextList = new List<StyledText>();

            if (rawText.Contains(">") && (rawText.Contains(CLowerIndex) || rawText.Contains(CNormalIndex) || rawText.Contains(CUpperIndex)))
            {
                // RemoveEmptyEntries drops the empty piece left after a trailing separator.
                string[] rawList = rawText.Split(["\\>"], System.StringSplitOptions.RemoveEmptyEntries);
                foreach (string raw in rawList)
                {
                    if (raw.StartsWith(CLowerIndex))
                    {
                        StyledTextList.Add(new StyledText(raw.Replace(CLowerIndex, ""), "LowerIndex"));
                    }
                    else if (raw.StartsWith(CNormalIndex))
                    {
                        StyledTextList.Add(new StyledText(raw.Replace(CNormalIndex, ""), "NormalIndex"));
                    }
                    else if (raw.StartsWith(CUpperIndex))
                    {
                        StyledTextList.Add(new StyledText(raw.Replace(CUpperIndex, ""), "UpperIndex"));
                    }
                    else if (raw.Contains(CLowerIndex) || raw.Contains(CNormalIndex) || raw.Contains(CUpperIndex))
                    {						
                        // The position is searched in lower, normal, upper order while the style
                        // below is picked lower, then upper, then normal; with one marker kind per
                        // segment the two agree.
                        int firstMarkerIndex = raw.IndexOf(CLowerIndex, System.StringComparison.Ordinal);
						if(firstMarkerIndex < 0)
						{
							firstMarkerIndex = raw.IndexOf(CNormalIndex, System.StringComparison.Ordinal);
						}
						if(firstMarkerIndex < 0)
						{
							firstMarkerIndex = raw.IndexOf(CUpperIndex, System.StringComparison.Ordinal);
						}
                        StyledTextList.Add(new StyledText(raw.Substring(0, firstMarkerIndex), "NormalIndex"));

                        if(raw.Contains(CLowerIndex))
                        {
							string temp = raw.Substring(firstMarkerIndex +CLowerIndex.Length);
							StyledTextList.Add(new StyledText(temp.Replace(CLowerIndex, ""), "LowerIndex"));
						}
                        else if(raw.Contains(CUpperIndex))
                        {
							string temp = raw.Substring(firstMarkerIndex +CUpperIndex.Length);
							StyledTextList.Add(new StyledText(temp.Replace(CUpperIndex, ""), "UpperIndex"));
						}
                        else
                        {
							string temp = raw.Substring(firstMarkerIndex +CNormalIndex.Length);
							StyledTextList.Add(new StyledText(temp.Replace(CNormalIndex, ""), "NormalIndex"));
						}
					}
                    else
                    {
                        // A segment with no marker keeps its text as a normal run.
                        StyledTextList.Add(new StyledText(raw, "NormalIndex"));
                    }
                }

            }
            else
            {
                // Plain text, or markup lacking either the > or a marker, becomes one normal run
                // holding the whole string.
                StyledTextList.Add(new StyledText(rawText, "NormalIndex"));
            }
            return new StyledTextList(){List=StyledTextList};
        }
    }
}
