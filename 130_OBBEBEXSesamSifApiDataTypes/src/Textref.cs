/*
 * Builds text-reference records from a name string and optional comment strings. Each constructor
 * normalizes the strings with InitializeTheText and then derives the codes in TextRefConstruct.
 * Codnam is 100 plus the name length, and Codtxt is the comment count times 100 plus the first
 * comment's length. The numeric part is always four slots, [Nfield, Id, Codnam, Codtxt].
 * Initialize(dataArray, text) loads the strings, reads the codes, and then reconciles the codes
 * with the strings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Base class for TEXTREF records.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Name = {Name}   Nfield = {Nfield}   Id = {Id}   Codnam = {Codnam}   Codtxt = {Codtxt}")]
    public class Textref : Card, IWriteDataTypes
    {
        /// <summary>
        /// Each stored string has its leading whitespace trimmed and is then prefixed with this
        /// many blanks, so the lengths in Codnam and Codtxt include them.
        /// </summary>
        private const int NumberOfBlanks = 8;

        /// <inheritdoc />
        public Textref(int textRefId, string gsname, string gstext, string name) : base(name)
        {
            // The single comment is dropped by InitializeTheText when it is empty or blank, for
            // example the default "" in derived cards, which leaves Codtxt at 0.
            List<string> allTexts = new List<string> { gsname, gstext };
            InitializeTheText(allTexts);
            // The order matters: TextRefConstruct measures Gsname and Gstext, which
            // InitializeTheText has just set.
            TextRefConstruct(textRefId);
        }

        /// <inheritdoc />
        /// <param name="textRefId"> The text ref id</param>
        /// <param name="gsname"> The gsname</param>
        /// <param name="gstext"> The gstext</param>
        /// <param name="name"> The name</param>
        public Textref(int textRefId, string gsname, List<string> gstext, string name)
            : base(name)
        {
            List<string> allTexts = new List<string> { gsname };
            allTexts.AddRange(gstext);
            InitializeTheText(allTexts);
            TextRefConstruct(textRefId);
        }

        /// <inheritdoc />
        /// <param name="textRefId"> The text ref id</param>
        /// <param name="text"> The text</param>
        /// <param name="name"> The card name</param>
        public Textref(int textRefId, List<string> text, string name)
            : base(name)
        {
            // The first list entry becomes the name and the remaining entries become comments.
            InitializeTheText(text);
            TextRefConstruct(textRefId);
        }

        /// <inheritdoc />
        public int Id { get; private set; }

        /// <inheritdoc />
        public int Codnam { get; private set; }

        /// <inheritdoc />
        public int Codtxt { get; protected set; }

        /// <summary>
        /// TEXT REFERENCE STRING (name)
        /// </summary>
        public string Gsname { get; set; }

        /// <summary>
        /// Data reference strings (comment)
        /// </summary>
        public List<string> Gstext { get; set; }

        /// <inheritdoc />
        public override double[] GetLfData()
        {
            return GetSifDataArray();
        }
        
        /// <inheritdoc />
        public override double[] GetSifDataArray()
        {
            // Nfield is set to 4 by both TextRefConstruct and InitializeSif, so the array has
            // exactly the four header slots.
            double[] dataArray = new double[Nfield];

            dataArray[0] = Nfield;
            dataArray[1] = Id;
            dataArray[2] = Codnam;
            dataArray[3] = Codtxt;

            return dataArray;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="dataArray"> The data array</param>
        /// <param name="text"> The text</param>
        public void Initialize(double[] dataArray, List<string> text)
        {
            // Text is loaded before the codes so the consistency check can compare the codes read
            // from the array against the actual strings.
            InitializeTheText(text);
            InitializeSif(dataArray);
            CheckConsistencyBetweenArrayAndText();
        }

        /// <inheritdoc />
        public override void Initialize(double[] dataArray)
        {
            InitializeSif(dataArray);
        }

        /// <inheritdoc />
        public override void InitializeSif(double[] dataArray)
        {
            // Nfield is fixed at 4 and slot 0 of the input is never read. Missing trailing slots
            // yield 0, so an array of length 2 sets only Id.
            Nfield = 4;
            if (dataArray.Length > 1)
            {
                Id = (int)dataArray[1];
            }
            else
            {
                Id = 0;
            }

            if (dataArray.Length > 2)
            {
                Codnam = (int)dataArray[2];
            }
            else
            {
                Codnam = 0;
            }

            if (dataArray.Length > 3)
            {
                Codtxt = (int)dataArray[3];
            }
            else
            {
                Codtxt = 0;
            }
        }

        /// <summary>
        /// Used for LF data set printing
        /// </summary>
        /// <param name="cultureInfo"></param>
        /// <returns></returns>
        public override string ToDataString(System.Globalization.CultureInfo cultureInfo)
        {
            var result = string.Empty;
            // TrimStart removes the eight-blank prefix added in InitializeTheText.
            result = result + "Gsname = ".ToString(cultureInfo) + Gsname.TrimStart().ToString(cultureInfo) + "\n";

            return result;
        }

        /// <summary>
        /// Check Consistency Between Array And Text
        /// </summary>
        private void CheckConsistencyBetweenArrayAndText()
        {
            // Example: the name "        ABC" (11 characters) gives 111.
            int gsnameLength = 100 + Gsname.Length;
            int len = 0;
            if (Gstext.Count > 0)
            {
                // Only the first comment's length is counted, so two comments whose first is 20
                // characters long give 220.
                len += 100 * Gstext.Count + Gstext[0].Length;
            }

            // On a mismatch, Codnam is replaced by the computed value. Codtxt is left as read;
            // instead, the comments are reshaped below.
            if (!((gsnameLength == Codnam) && (len == Codtxt)))
            {
                if (gsnameLength != Codnam)
                {
                    Codnam = gsnameLength;
                }

                if (len != Codtxt)
                {
                    // Finds the longest comment, caps it at 64, and makes every comment that
                    // width. Lengths 12 and 30 both become 30.
                    int mLength = 0;
                    foreach (string s in Gstext)
                    {
                        mLength = Math.Max(mLength, s.Length);
                    }

                    mLength = Math.Min(mLength, 64);
                    List<string> list = new List<string>();
                    // The comments are copied first because Gstext is cleared and then refilled
                    // from that copy.
                    list.AddRange(Gstext);
                    Gstext.Clear();

                    foreach (var s in list)
                    {
                        // PadRight widens short strings, and Substring clips longer ones to
                        // mLength.
                        Gstext.Add(s.PadRight(mLength).Substring(0, mLength));
                    }
                }
            }
        }

        /// <summary>
        /// Textref Construct
        /// </summary>
        /// <param name="textRefId"> The text ref id</param>
        private void TextRefConstruct(int textRefId)
        {
            Nfield = 4;
            Id = textRefId;

            int gsnameLength = Gsname.Length;
            // Example: an eight-blank prefix plus "Load1" has length 13, which gives Codnam 113.
            Codnam = 100 + gsnameLength;

            if (Gstext.Count > 0)
            {
                int textLength = Gstext[0].Length;
                int nrec = Gstext.Count;
                // Example: three comments with a first comment 40 characters long give 340. The
                // later comments' lengths are not considered.
                Codtxt = nrec * 100 + textLength;
            }
            else
            {
                Codtxt = 0;
            }
        }

        /// <summary>
        /// Initialize The Text
        /// </summary>
        /// <param name="text"> The text</param>
        private void InitializeTheText(List<string> text)
        {
            // With null text the name is empty and there are no comments, so TextRefConstruct then
            // gives Codnam 100 and Codtxt 0.
            if (text == null)
            {
                Gsname = string.Empty;
                Gstext = new List<string>();
                return;
            }

            if (text.Count > 0)
            {
                // Leading whitespace in the name is replaced by exactly NumberOfBlanks spaces.
                Gsname = string.Empty.PadLeft(NumberOfBlanks) + text.First().TrimStart();

                Gstext = new List<string>();
                if (text.Count > 1)
                {
                    for (int i = 1; i < text.Count; i++)
                    {
                        string s = text[i].TrimStart();
                        // Empty or whitespace-only comments are skipped, so Gstext can hold fewer
                        // entries than text.Count minus one.
                        if (!string.IsNullOrEmpty(s))
                        {
                            Gstext.Add(string.Empty.PadLeft(NumberOfBlanks) + s);
                        }
                    }
                }
            }
            else
            {
                // An empty list is treated like null: empty name and no comments.
                Gsname = string.Empty;
                Gstext = new List<string>();
            }
        }
    } // Textref
}
