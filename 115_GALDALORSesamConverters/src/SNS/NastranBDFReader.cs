/*
 * Reads a Nastran bulk data text file into a NastranObjectModel. LoadBDFData walks the file line
 * by line. It keeps leading text as the file heading and turns SUBCASE blocks into Subcase entries
 * through ReadSubcase. Once bulk data starts, a BulkDataReader groups lines into cards, and each
 * card goes through SetBDFData to ParseCard, which picks a branch by card name and appends a typed
 * object to the matching model list. Field values come either from one CardParser pass over the
 * whole card, cached per list instance, or from fixed-width slicing of 8- or 16-column fields.
 * Ignored and unmatched card names are recorded in NotSupportedCards, and an exception inside one
 * card is logged without stopping the read.
 */
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.NastranModel;
using GALDALOR.Sesam.Converters.SNS.ProgressReporting;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.Isotropic;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Loads;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.TemperatureDependent;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.MassElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.ScalarBushingElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.RigidElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SurfaceElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SolidElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;
using GALDALOR.Commons.Geometry;
using System.Linq;

namespace GALDALOR.Sesam.Converters.SNS
{
    /// <summary>
    /// Holds per-card parsing state, so an instance should be used by one reader at a time: the
    /// cache fields below are overwritten whenever a different card's line list is queried.
    /// </summary>
    public class NastranBdfReader
    {
        /// <summary>
        /// Identity of the card list whose parsed values are held in lastValues. It is compared by
        /// reference, so a new List instance always triggers a fresh parse even if its text is
        /// identical.
        /// </summary>
        private List<string> lastBdfTextList;
        /// <summary>
        /// CardParser output for lastBdfTextList. Element 0 holds field 1 of the card, because
        /// GetParameterValue(List, int) subtracts one from the field index before reading it.
        /// </summary>
        private object[] lastValues;

        #region SUPPORT_FUNCTIONS

        /// <summary>
        /// Returns the index of the first occurrence of the one-character string find, scanning
        /// from start while i stays below both the text length and the given limit. Returns -1 when
        /// nothing is found. The limit is an absolute position, not a count from start.
        /// </summary>
        protected int FindChar(string strText, string find, int start, int length)
        {
            // The loop stops at whichever bound is hit first, so an oversized limit cannot run
            // past the end of the string.
            for (int i = start; (i < strText.Length) && (i < length); i++)
                if (strText.Substring(i, 1) == find)
                    return i;

            return -1;
        }

        /// <summary>
        /// Looks only at the first 8 characters, the name field of a fixed-format line. Callers use
        /// it to spot the '*' that marks a large-field (16-column) line.
        /// </summary>
        protected int FindChar(string strText, string find)
        {
            return FindChar(strText, find, 0, 8);
        }

        /// <summary>
        /// Estimates how many fields one line of a card contributes. A small-field line counts 9
        /// fields if it is the first line and 8 otherwise; a large-field line counts 5 and 4. The
        /// last line is counted from its actual length instead. A single-line card is both first
        /// and last, so its count always comes from its length.
        /// </summary>
        protected int GetParameterColCount(string readText, bool bIsFirstLine, bool bIsLastLine)
        {
            // Default field width for small-field format; switched to 16 when a '*' appears in the
            // name field.
            int nCol = 8;
            int fieldCnt = 0;
            // The first line counts one field more than continuation lines, because field 0 of
            // that line is the card name.
            int firstLineFieldCount = 8;
            if (bIsFirstLine)
                firstLineFieldCount = 9;

            // Large-field line: the '*' marker plus padding is removed and any remaining '*' is
            // widened before the length-based count, which then uses 16-character fields.
            if (FindChar(readText, "*") > -1)
            {
                readText = readText.Replace("*       ", "");
                readText = readText.Replace("*", "         ");
                nCol = 16;

                firstLineFieldCount = 4;
                if (bIsFirstLine)
                    firstLineFieldCount = 5;
            }
            else if (readText.Length > 8 && readText.Substring(0, 8) == "        ")
            {
                // A continuation line with a blank name field loses its first 8 blank characters,
                // so only the data fields count towards its length.
                readText = readText.Substring(8);
            }

            if (bIsLastLine)
            {
                // Rounds up to whole fields for most lengths: a 20-character line gives 20/8 =
                // 2.5, plus 0.49 = 2.99, so 3 fields; a 16-character line gives 2.49, so 2 fields;
                // 17 characters give 2.615, so 3.
                fieldCnt = (int)Math.Round(readText.Length / (float)nCol + 0.49, 0);
            }
            else
            {
                // Only the last line is measured; earlier lines are assumed to be fully used.
                fieldCnt = firstLineFieldCount;
            }

            return fieldCnt;
        }

        /// <summary>
        /// Sums GetParameterColCount over all lines of a card, giving the exclusive upper bound
        /// that list-style cards (SPC1, SPCADD, RBE2, TEMPP1, TEMPRB) loop up to. Example: the
        /// single line "SPC1    1       123     5       6" is 34 characters, so 34/8 + 0.49 = 4.74
        /// rounds to 5 fields: the name plus four values.
        /// </summary>
        protected int GetParameterTotalCount(List<string> bdfTextList)
        {
            int nTotalCol = 0;

            // Only index 0 is treated as the first line; the flag is cleared from the second line
            // on.
            bool bIsFirstLine = true;

            bool bIsLastLine = false;

            for (int i = 0; i < bdfTextList.Count; i++)
            {
                if (i > 0)
                    bIsFirstLine = false;

                // The last line is the only one measured by its length, which lets a short final
                // line report fewer fields.
                if (i == bdfTextList.Count - 1)
                    bIsLastLine = true;

                nTotalCol += GetParameterColCount(bdfTextList[i], bIsFirstLine, bIsLastLine);
            }

            return nTotalCol;
        }

        protected string GetParameterValue(string readText, int nIndex, int nCol)
        {
            String returnString = GetNthField(readText, nIndex, nCol);
            returnString = returnString.Trim();
            // Blank means default throughout this reader: every numeric conversion of an empty
            // field sees "0".
            if (returnString == "")
                returnString = "0";

            // An explicit exponent letter means the number is already in standard form and needs
            // no rewriting.
            if (returnString.Contains("e") || returnString.Contains("E"))
                return returnString;

            // A '+' or '-' after the first character is taken as an exponent sign written without
            // the letter E.
            int secondSign = GetSecondSignPosition(returnString);

            // El segundo signo siempre viene sin la letra E, por lo que forzamos a que lo inserte
            if (secondSign > 1)
            {
                var format = CultureInfo.InvariantCulture.NumberFormat;
                // Inserts the exponent letter before the sign. Example: "1.5-3" has its sign at
                // index 3 and becomes "1.5e-3"; "-1.2+4" has no later '-', so the '+' at index 4
                // gives "-1.2e+4".
                returnString = string.Format(format, "{0}e{1}", returnString.Substring(0, secondSign), returnString.Substring(secondSign));
            }

            return returnString;
        }

        /// <summary>
        /// Returns the index of a '-' or '+' found after the first character, checking '-' first,
        /// or -1. A sign at index 1 yields -1 (for example "5-3" is left unchanged), because both
        /// checks require a position greater than 1.
        /// </summary>
        private int GetSecondSignPosition(string fieldText)
        {
            // The scan limit is the string's own length, so the whole field is searched and not
            // just the first 8 characters.
            if (FindChar(fieldText, "-", 1, fieldText.Length) > 1)
            {
                var signPosition = fieldText.IndexOf("-", 1, StringComparison.InvariantCulture);
                return signPosition;
            }

            if (FindChar(fieldText, "+", 1, fieldText.Length) > 1)
            {
                var signPosition = fieldText.IndexOf("+", 1, StringComparison.InvariantCulture);
                return signPosition;
            }

            return -1;


        }

        /// <summary>
        /// Returns the substring of field nIndex of width nCol, which may be shorter than nCol at
        /// the end of the line. It returns an empty string when the field starts at or beyond the
        /// end of the line.
        /// </summary>
        private static string GetNthField(string readText, int nIndex, int nCol)
        {
            // Example: with nCol 8 and nIndex 2, the field starts at character 16 and covers
            // characters 16 to 23.
            int startingPosition = nCol * nIndex;
            // Goes negative when the start lies past the end of the text, which the next check
            // turns into an empty field instead of a Substring exception.
            int nFieldEndPosition = Math.Min(nCol, readText.Length - startingPosition);

            if (nFieldEndPosition < 1)
                return "";

            string nthField = readText.Substring(startingPosition, nFieldEndPosition);
            return nthField;
        }

        /// <summary>
        /// Reads field nIndex of a single raw line. Before slicing, it normalises the format:
        /// large-field lines switch to 16-column fields, and blank-prefixed continuation lines drop
        /// their empty name field. Field 0 of a first line is therefore the card name.
        /// </summary>
        protected string GetParameterValue(string readText, int nIndex)
        {
            int nCol = 8;

            if (FindChar(readText, "*") > -1)
            {
                // A '*' line of fewer than 3 characters carries no data, so it is treated as empty
                // and every field reads as "0".
                if (readText.Length < 3)
                {
                    readText = "";
                }
                else
                {
                    // The marker with its seven padding spaces is removed first. Any other '*' is
                    // then followed by eight spaces, which keeps the fields after it aligned on
                    // 16-column boundaries.
                    readText = readText.Replace("*       ", "");
                    readText = readText.Replace("*", "*        ");
                }
                nCol = 16;
            }
            else if (readText.Length > 8 && readText.Substring(0, 8) == "        ")
            {
                // Drops the blank 8-character name field of a continuation line, so index 0
                // becomes its first data field.
                readText = readText.Substring(8);
            }

            return GetParameterValue(readText, nIndex, nCol);
        }

        /// <summary>
        /// Main field accessor used by the card readers. nIndex is 1-based, counting from the first
        /// field after the card name. The whole card is parsed once by CardParser and reused until
        /// a different list instance is passed. Missing or null fields come back as "0", so
        /// optional trailing fields convert to zero.
        /// </summary>
        protected string GetParameterValue(List<string> bdfTextList, int nIndex)
        {
            // Reference comparison is what makes the many per-field calls in ParseCard cost a
            // single parse per card.
            if (!ReferenceEquals(lastBdfTextList, bdfTextList))
            {
                lastBdfTextList = bdfTextList;
                var parser = new CardParser();
                string c;
                // The card name returned through the out parameter is not needed here.
                lastValues = parser.ParseAllAsValues(bdfTextList, out c);
            }

            // Shifts the 1-based field number to the array position; field 1 is element 0.
            int columnIndex = nIndex - 1;

            // Reading past the parsed fields is not an error. The LOAD loop relies on this,
            // because its scan ends when it reads a zero identifier.
            if (columnIndex >= lastValues.Length)
                return "0";

            object columnValue = lastValues[columnIndex];

            // A null element, returned as "0", stands for an empty field in the parsed card.
            if (columnValue == null)
                return "0";

            if (columnValue is double)
            {
                return ((double)columnValue).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                return columnValue.ToString();
            }
        }

        /// <summary>
        /// Locates field nIndex by walking the lines and adding up per-line field counts from
        /// GetParameterColCount. When the running total passes nIndex, it reads that field from the
        /// current line, using nIndex minus the fields counted on earlier lines. Example: with a
        /// nine-field first line, nIndex 10 is read as field 1 of the second line.
        /// </summary>
        protected string GetParameterValueOld(List<string> bdfTextList, int nIndex)
        {
            int nPastFieldCountTotal = 0;

            int nPastFieldCountCurrent = 0;

            string returnString = "";

            bool bIsFirstLine = true;

            bool bIsLastLine = false;

            for (int i = 0; i < bdfTextList.Count; i++)
            {
                if (i > 0)
                    bIsFirstLine = false;

                if (i == bdfTextList.Count - 1)
                    bIsLastLine = true;

                // nPastFieldCountTotal counts fields up to and including line i, while
                // nPastFieldCountCurrent holds the count before line i.
                nPastFieldCountTotal += GetParameterColCount(bdfTextList[i], bIsFirstLine, bIsLastLine);

                if (nPastFieldCountTotal > nIndex)
                {
                    // The offset into the current line is relative, so the single-line
                    // GetParameterValue handles that line's own large-field or continuation
                    // layout.
                    returnString = GetParameterValue(bdfTextList[i], nIndex - nPastFieldCountCurrent);
                    break;
                }
                else
                {
                    // Advanced only when the field was not on this line, so it always holds the
                    // count of fully skipped lines.
                    nPastFieldCountCurrent = nPastFieldCountTotal;
                }
            }

            if (returnString == "")
                returnString = "0";

            // Adds a leading zero to negative fractions written without one, for example "-.5"
            // becomes "-0.5".
            if (returnString.IndexOf("-.") >= 0)
            {
                returnString = returnString.Replace("-.", "-0.");
            }
            return returnString;
        }


        /// <summary>
        /// Recursively halves runs of spaces until none remain, so any run collapses to a single
        /// space; for example "a    b" becomes "a b" after two passes.
        /// </summary>
        protected string ReplaceBlank(string str)
        {
            if (str.IndexOf("  ") != -1)
                return ReplaceBlank(str.Replace("  ", " "));
            else
                return str;
        }

        /// <summary>
        /// Reads the nIndex-th whitespace-separated token (0-based) from free-format text such as
        /// case control lines. It returns an empty string when the line has fewer tokens. Example:
        /// "SUBCASE   3" with nIndex 1 gives "3".
        /// </summary>
        protected string GetParameterValueScan(string readText, int nIndex)
        {
            string returnString = string.Empty;

            string spaceDelimiter = " ";
            char[] spaceDelimiters = spaceDelimiter.ToCharArray();
            string[] readTextParameters = null;

            // Trimming first keeps leading spaces from producing an empty first token.
            readText = readText.Trim();
            readText = this.ReplaceBlank(readText);
            // Limiting the split to nIndex + 2 parts keeps any text after the wanted token from
            // being split further.
            readTextParameters = readText.Split(spaceDelimiters, nIndex + 2);

            if (readTextParameters.Length > nIndex)
            {
                returnString = readTextParameters[nIndex].ToString();
            }

            return returnString;
        }

        #endregion

        #region READING_CARDS
        /// <summary>
        /// Builds an SPC1 constraint from fields 1 (set id) and 2 (component code), followed by
        /// grid ids. The grids are either a THRU range or an explicit list. The result is appended
        /// to nastran._arSPC1.
        /// </summary>
        protected void SetSPC1(List<string> bdfTextList, NastranObjectModel nastran)
        {
            Spc1 tmpSPC1 = new Spc1();

            tmpSPC1.SID = Convert.ToInt32(GetParameterValue(bdfTextList, 1));
            tmpSPC1.C = Convert.ToInt32(GetParameterValue(bdfTextList, 2));
            tmpSPC1.Gi = new List<int>();
            // THRU is searched only in the first line, and only at a position above 0, since it
            // cannot be the card name.
            if (bdfTextList[0].IndexOf("THRU") > 0)
            {
                // Range form: field 3 is the first grid and field 5 the last, both inclusive;
                // field 4 is the THRU keyword itself. Example: 100 THRU 103 adds 100, 101, 102 and
                // 103.
                int firstNode = Convert.ToInt32(GetParameterValue(bdfTextList, 3));
                int lastNode = Convert.ToInt32(GetParameterValue(bdfTextList, 5));
                for (int i = firstNode; i <= lastNode; i++)
                    tmpSPC1.Gi.Add(i);
            }
            else
            {
                // List form: every field from 3 up to the estimated field count is read as a grid
                // id.
                int nGipos = 3;
                int nAllColCount = GetParameterTotalCount(bdfTextList);
                for (int i = nGipos; i < nAllColCount; i++)
                {
                    int gi = Convert.ToInt32(GetParameterValue(bdfTextList, i));
                    // Blank fields come back as "0" and are skipped here, so gaps in the list add
                    // nothing.
                    if (gi > 0)
                        tmpSPC1.Gi.Add(gi);
                }
            }

            nastran._arSPC1.Add(tmpSPC1);
        }

        /// <summary>
        /// Fills a constraint with a set id from field 1 and two (grid, component, value) triples
        /// from fields 2–4 and 5–7. A missing second triple reads as zeros and is still added, so
        /// Gi, Ci and Di always hold exactly two entries each.
        /// </summary>
        protected void GetValuesOfConstraints(List<string> bdfTextList, IFormatProvider oFormProv, Constraint tmpSPC)
        {
            tmpSPC.SID = Convert.ToInt32(GetParameterValue(bdfTextList, 1));
            tmpSPC.Gi = new List<int>();
            tmpSPC.Ci = new List<int>();
            tmpSPC.Di = new List<double>();

            // Values are parsed in the order the fields appear; numbers go through the invariant
            // format provider.
            int gi = Convert.ToInt32(GetParameterValue(bdfTextList, 2));
            int c1 = Convert.ToInt32(GetParameterValue(bdfTextList, 3));
            double d1 = Convert.ToDouble(GetParameterValue(bdfTextList, 4), oFormProv);

            int gj = Convert.ToInt32(GetParameterValue(bdfTextList, 5));
            int c2 = Convert.ToInt32(GetParameterValue(bdfTextList, 6));
            double d2 = Convert.ToDouble(GetParameterValue(bdfTextList, 7), oFormProv);

            tmpSPC.Gi.Add(gi);
            tmpSPC.Gi.Add(gj);
            tmpSPC.Ci.Add(c1);
            tmpSPC.Ci.Add(c2);
            tmpSPC.Di.Add(d1);
            tmpSPC.Di.Add(d2);
        }

        /// <summary>
        /// Reads the same field layout as GetValuesOfConstraints and appends the resulting Spc to
        /// spcList. Lists of two entries are always added, even when the second triple is blank.
        /// </summary>
        protected void SetSpc(List<string> bdfTextList, List<Spc> spcList, IFormatProvider oFormProv)
        {
            Spc tmpSPC = new Spc();
            tmpSPC.SID = Convert.ToInt32(GetParameterValue(bdfTextList, 1));
            tmpSPC.Gi = new List<int>();
            tmpSPC.Ci = new List<int>();
            tmpSPC.Di = new List<double>();

            int gi = Convert.ToInt32(GetParameterValue(bdfTextList, 2));
            int c1 = Convert.ToInt32(GetParameterValue(bdfTextList, 3));
            double d1 = Convert.ToDouble(GetParameterValue(bdfTextList, 4), oFormProv);

            int gj = Convert.ToInt32(GetParameterValue(bdfTextList, 5));
            int c2 = Convert.ToInt32(GetParameterValue(bdfTextList, 6));
            double d2 = Convert.ToDouble(GetParameterValue(bdfTextList, 7), oFormProv);

            tmpSPC.Gi.Add(gi);
            tmpSPC.Gi.Add(gj);
            tmpSPC.Ci.Add(c1);
            tmpSPC.Ci.Add(c2);
            tmpSPC.Di.Add(d1);
            tmpSPC.Di.Add(d2);

            spcList.Add(tmpSPC);
        }

        /// <summary>
        /// Spcd shares the constraint field layout, so the common reader fills it before it is
        /// added to the list passed in.
        /// </summary>
        protected void SetSpcd(List<string> bdfTextList, List<Spcd> spcdList, IFormatProvider oFormProv)
        {
            Spcd tmpSPC = new Spcd();
            GetValuesOfConstraints(bdfTextList, oFormProv, tmpSPC);
            spcdList.Add(tmpSPC);
        }

        /// <summary>
        /// Same shape as SetSPC1 shifted one field to the left: field 1 is the set id and set ids
        /// start at field 2. A THRU range uses fields 2 and 4.
        /// </summary>
        protected void SetSPCADD(List<string> bdfTextList, NastranObjectModel nastran)
        {
            Spcadd tmpSPCADD = new Spcadd();

            tmpSPCADD.SID = Convert.ToInt32(GetParameterValue(bdfTextList, 1));
            tmpSPCADD.Gi = new List<int>();
            if (bdfTextList[0].IndexOf("THRU") > 0)
            {
                int firstNode = Convert.ToInt32(GetParameterValue(bdfTextList, 2));
                int lastNode = Convert.ToInt32(GetParameterValue(bdfTextList, 4));
                for (int i = firstNode; i <= lastNode; i++)
                    tmpSPCADD.Gi.Add(i);
            }
            else
            {
                // Set ids start right after the set id field, since this card has no component
                // field.
                int nGipos = 2;

                int nAllColCount = GetParameterTotalCount(bdfTextList);

                for (int i = nGipos; i < nAllColCount; i++)
                {
                    int gi = Convert.ToInt32(GetParameterValue(bdfTextList, i));
                    if (gi > 0)
                        tmpSPCADD.Gi.Add(gi);
                }
            }

            nastran._arSPCADD.Add(tmpSPCADD);
        }

        /// <summary>
        /// Reads one or two spring property sets of four fields each: id, stiffness, damping and
        /// stress factor. The second set is read only when the card reports more than four fields.
        /// </summary>
        protected void SetPELAS(List<string> bdfTextList, IFormatProvider oFormProv,NastranObjectModel nastran)
        {
            var tmpPELAS = new Pelas();

            // The field count comes from line lengths, so a short single line (for example 5
            // fields, name plus four values) skips the second set.
            int parameterTotalCount = GetParameterTotalCount(bdfTextList);

            tmpPELAS.PID1 = Convert.ToInt32(GetParameterValue(bdfTextList, 1));
            tmpPELAS.K1 = Convert.ToDouble(GetParameterValue(bdfTextList, 2), oFormProv);
            tmpPELAS.GE1 = Convert.ToDouble(GetParameterValue(bdfTextList, 3), oFormProv);
            tmpPELAS.S1 = Convert.ToDouble(GetParameterValue(bdfTextList, 4), oFormProv);

            if (parameterTotalCount > 4)
            {
                tmpPELAS.PID2 = Convert.ToInt32(GetParameterValue(bdfTextList, 5));
                tmpPELAS.K2 = Convert.ToDouble(GetParameterValue(bdfTextList, 6), oFormProv);
                tmpPELAS.GE2 = Convert.ToDouble(GetParameterValue(bdfTextList, 7), oFormProv);
                tmpPELAS.S2 = Convert.ToDouble(GetParameterValue(bdfTextList, 8), oFormProv);
            }

            nastran._arPELAS.Add(tmpPELAS);
        }

        /// <summary>
        /// Reads element id, property id and two grid/component pairs from fields 1–6. Blank pairs
        /// become 0.
        /// </summary>
        protected void SetCELAS1(List<string> bdfTextList,NastranObjectModel nastran)
        {
            var tmpCELAS1 = new Celas1();
            tmpCELAS1.Eid = Convert.ToInt32(GetParameterValue(bdfTextList, 1));
            tmpCELAS1.Pid = Convert.ToInt32(GetParameterValue(bdfTextList, 2));
            tmpCELAS1.G1 = Convert.ToInt32(GetParameterValue(bdfTextList, 3));
            tmpCELAS1.C1 = Convert.ToInt32(GetParameterValue(bdfTextList, 4));
            tmpCELAS1.G2 = Convert.ToInt32(GetParameterValue(bdfTextList, 5));
            tmpCELAS1.C2 = Convert.ToInt32(GetParameterValue(bdfTextList, 6));

            nastran._arCELAS1.Add(tmpCELAS1);
        }

        /// <summary>
        /// Reads set id, first element id and four temperature values, then collects further
        /// element ids. The list is built from explicit ids and THRU ranges found from field 9 up
        /// to and including the estimated field count.
        /// </summary>
        protected void SetTEMPP1(List<string> bdfTextList, IFormatProvider oFormProv, NastranObjectModel nastran)
        {
            Tempp1 tmpTEMPP1 = new Tempp1();
            tmpTEMPP1.SID = Convert.ToInt32(GetParameterValue(bdfTextList, 1));

            int eID = Convert.ToInt32(GetParameterValue(bdfTextList, 2));
            tmpTEMPP1.TBAR = Convert.ToDouble(GetParameterValue(bdfTextList, 3), oFormProv);
            tmpTEMPP1.TPRIME = Convert.ToDouble(GetParameterValue(bdfTextList, 4), oFormProv);
            tmpTEMPP1.T1 = Convert.ToDouble(GetParameterValue(bdfTextList, 5), oFormProv);
            tmpTEMPP1.T2 = Convert.ToDouble(GetParameterValue(bdfTextList, 6), oFormProv);

            // The element id from field 2 is always first in the list.
            tmpTEMPP1.EIDi = new List<int>();
            tmpTEMPP1.EIDi.Add(eID);
            // Field 9 is the first field read after the fixed values in fields 1–6; fields 7 and 8
            // are not read.
            int nGipos = 9;
            int firstEIDInLine = eID;
            int nAllColCount = GetParameterTotalCount(bdfTextList);
            // The bound is inclusive here, unlike the exclusive bound in SetTEMPRB.
            for (int i = nGipos; i <= nAllColCount; i++)
            {
                string strFieldValue = GetParameterValue(bdfTextList, i);
                // THRU extends the list from the previous id up to the next field. Example: after
                // 12 has been added, "THRU 15" adds 13, 14 and 15.
                if (strFieldValue.IndexOf("THRU") > -1)
                {
                    // Consumes the field after THRU as the range end, so it is not read again as a
                    // plain id.
                    i++;
                    int lastEIDInLine = Convert.ToInt32(GetParameterValue(bdfTextList, i));

                    // A range end not above the previous id adds nothing.
                    while (firstEIDInLine < lastEIDInLine)
                    {
                        firstEIDInLine++;
                        tmpTEMPP1.EIDi.Add(firstEIDInLine);
                    }

                }
                else
                {
                    // A plain id also becomes the start of any THRU range that follows.
                    firstEIDInLine = Convert.ToInt32(strFieldValue);
                    tmpTEMPP1.EIDi.Add(firstEIDInLine);
                }
            }

            nastran._arTEMPP1.Add(tmpTEMPP1);
        }

        /// <summary>
        /// Reads set id, first element id and fourteen temperature values from fields 3–16. Further
        /// element ids come from field 17 onward, exclusive of the estimated count, with THRU
        /// handled as in SetTEMPP1.
        /// </summary>
        protected void SetTEMPRB(List<string> bdfTextList, IFormatProvider formatProvider, NastranObjectModel nastran)
        {
            Temprb tmpTEMPRB = new Temprb();
            tmpTEMPRB.SID = Convert.ToInt32(GetParameterValue(bdfTextList, 1));

            int eID = Convert.ToInt32(GetParameterValue(bdfTextList, 2));
            tmpTEMPRB.TA = Convert.ToDouble(GetParameterValue(bdfTextList, 3), formatProvider);
            tmpTEMPRB.TB = Convert.ToDouble(GetParameterValue(bdfTextList, 4), formatProvider);
            tmpTEMPRB.TP1A = Convert.ToDouble(GetParameterValue(bdfTextList, 5), formatProvider);
            tmpTEMPRB.TP1B = Convert.ToDouble(GetParameterValue(bdfTextList, 6), formatProvider);
            tmpTEMPRB.TP2A = Convert.ToDouble(GetParameterValue(bdfTextList, 7), formatProvider);
            tmpTEMPRB.TP2B = Convert.ToDouble(GetParameterValue(bdfTextList, 8), formatProvider);
            tmpTEMPRB.TCA = Convert.ToDouble(GetParameterValue(bdfTextList, 9), formatProvider);
            tmpTEMPRB.TDA = Convert.ToDouble(GetParameterValue(bdfTextList, 10), formatProvider);
            tmpTEMPRB.TEA = Convert.ToDouble(GetParameterValue(bdfTextList, 11), formatProvider);
            tmpTEMPRB.TFA = Convert.ToDouble(GetParameterValue(bdfTextList, 12), formatProvider);
            tmpTEMPRB.TCB = Convert.ToDouble(GetParameterValue(bdfTextList, 13), formatProvider);
            tmpTEMPRB.TDB = Convert.ToDouble(GetParameterValue(bdfTextList, 14), formatProvider);
            tmpTEMPRB.TEB = Convert.ToDouble(GetParameterValue(bdfTextList, 15), formatProvider);
            tmpTEMPRB.TFB = Convert.ToDouble(GetParameterValue(bdfTextList, 16), formatProvider);

            tmpTEMPRB.EIDi = new List<int>();
            tmpTEMPRB.EIDi.Add(eID);
            // Field 17 is the first field after the fixed temperature block ending at field 16.
            int nGipos = 17;
            int firstEIDInLine = eID;
            int nAllColCount = GetParameterTotalCount(bdfTextList);
            // Exclusive upper bound, unlike the inclusive one in SetTEMPP1.
            for (int i = nGipos; i < nAllColCount; i++)
            {
                string strFieldValue = GetParameterValue(bdfTextList, i);
                // Ordinal comparison looks for the literal THRU characters, independent of
                // culture.
                if (strFieldValue.IndexOf("THRU", StringComparison.Ordinal) > -1)
                {
                    i++;
                    int lastEIDInLine = Convert.ToInt32(GetParameterValue(bdfTextList, i));

                    while (firstEIDInLine < lastEIDInLine)
                    {
                        firstEIDInLine++;
                        tmpTEMPRB.EIDi.Add(firstEIDInLine);
                    }

                }
                else
                {
                    firstEIDInLine = Convert.ToInt32(strFieldValue);
                    tmpTEMPRB.EIDi.Add(firstEIDInLine);
                }
            }
            nastran._arTEMPRB.Add(tmpTEMPRB);
        }

        #endregion



        /// <summary>
        /// Collects the names of cards that were ignored or not recognised, for reporting after
        /// loading.
        /// </summary>
        public NotSupportedCardsReporter NotSupportedCards
        {
            get
            {
                return notSupportedCards;
            }
        }

        /// <summary>
        /// Entry point for one assembled card. It returns false for an empty list or a first line
        /// shorter than 8 characters; otherwise it returns true, even when parsing fails. The card
        /// name is the trimmed first 8 characters, so large-field names keep their trailing '*',
        /// for example "GRID*".
        /// </summary>
        protected bool SetBDFData(List<string> text, int linesRead, LoggerBase logger, NastranObjectModel nastran)
        {
            // An empty card yields false without logging anything.
            if (text.Count == 0)
                return false;

            // The name field must be complete before Substring(0, 8) can be used.
            if (text[0].Length < 8) return false;

            string cardName = text[0].Substring(0, 8).Trim();

            try
            {
                // Set universal format provider for double values (US)
                IFormatProvider formatProvider = System.Globalization.CultureInfo.InvariantCulture.NumberFormat;

                // A fresh parser per card. Readers that use GetParameterValue(List, int) still
                // parse through the cached CardParser in that method.
                var cp = new CardParser();
                // Ignored names are recorded as unsupported and never reach ParseCard.
                if (!IsIgnored(cardName))
                    ParseCard(text, nastran, formatProvider, cp, cardName, logger);
                else
                    notSupportedCards.LogUnsupportedCard(cardName);
            }
            catch (Exception e)
            {
                // Errors inside a card, such as a field that fails numeric conversion, are logged
                // with the card name and the line count, and reading continues with the next card.
                logger.Error(this, "Parsing card " + cardName + " on line " + linesRead + " failed - " + e.Message);
            }

            return true;
        }

        /// <summary>
        /// Exact, case-sensitive match against ignoredCards.
        /// </summary>
        private bool IsIgnored(string cardName)
        {
            return ignoredCards.Contains(cardName);
        }

        /// <summary>
        /// Card names listed here skip parsing entirely and are reported as unsupported. Only the
        /// small-field spellings are listed, so the names that end in '*' go through ParseCard.
        /// </summary>
        private readonly List<string> ignoredCards = new List<string>()
        {"CHEXA", "CPENTA", "CTETRA", "PSOLID", "RBE1", "RBE3","RFORCE"};

        /// <summary>
        /// Shared for the lifetime of the reader and exposed through NotSupportedCards.
        /// </summary>
        private NotSupportedCardsReporter notSupportedCards = new NotSupportedCardsReporter();

        /// <summary>
        /// Dispatches on the card name and appends one parsed object to the matching list in
        /// nastran. Each card accepts both its small-field and its '*' large-field name, apart from
        /// the SPC family, which matches only the plain names. Some branches hand the full
        /// CardParser value array to the object's Initialize method; others read numbered fields
        /// through GetParameterValue, where a blank field gives zero.
        /// </summary>
        private void ParseCard(List<string> text, NastranObjectModel nastran, IFormatProvider formatProvider,
            CardParser cp, string cardName, LoggerBase logger)
        {
            // The ParseAllAsValues call in this branch overwrites the local cardName through its
            // out parameter; nothing after the branch reads cardName again.
            if (cardName == "GRID" || cardName == "GRID*")
            {
                GRID val = new GRID();
                object[] vals = cp.ParseAllAsValues(text, out cardName);
                val.Initialize(vals);
                nastran._arGRID.Add(val);
            }
            else if (cardName == "CORD2R" || cardName == "CORD2R*")
            {
                Cord2R val = new Cord2R();
                object[] vals = cp.ParseAllAsValues(text, out cardName);
                val.Initialize(vals);
                nastran._arCORD2R.Add(val);
            }
            else if (cardName == "CORD3G" || cardName == "CORD3G*")
            {
                Cord3g val = new Cord3g();
                object[] vals = cp.ParseAllAsValues(text, out cardName);
                val.Initialize(vals);
                nastran._arCORD3G.Add(val);
            }
            else if (cardName == "CSUPEXT" || cardName == "CSUPEXT*")
            {
                SetCsupext(text, nastran);
            }
            else if (cardName == "CONM1" || cardName == "CONM1*")
            {
                Conm1 val = new Conm1();
                object[] vals = cp.ParseAllAsValues(text, out cardName);
                val.Initialize(vals);
                nastran._arCONM1.Add(val);
            }
            else if (cardName == "CONM2" || cardName == "CONM2*")
            {
                Conm2 val = new Conm2();

                // Fields 1–7 give element, grid, coordinate system, mass and offset; field 8 is
                // not read, and the inertia terms follow from field 9.
                val.Eid = Convert.ToInt32(GetParameterValue(text, 1));
                val.G = Convert.ToInt32(GetParameterValue(text, 2));
                val.CID = Convert.ToInt32(GetParameterValue(text, 3));
                val.M = Convert.ToDouble(GetParameterValue(text, 4), formatProvider);
                val.X1 = Convert.ToDouble(GetParameterValue(text, 5), formatProvider);
                val.X2 = Convert.ToDouble(GetParameterValue(text, 6), formatProvider);
                val.X3 = Convert.ToDouble(GetParameterValue(text, 7), formatProvider);
                val.I11 = Convert.ToDouble(GetParameterValue(text, 9), formatProvider);
                val.I21 = Convert.ToDouble(GetParameterValue(text, 10), formatProvider);
                val.I22 = Convert.ToDouble(GetParameterValue(text, 11), formatProvider);
                val.I31 = Convert.ToDouble(GetParameterValue(text, 12), formatProvider);
                val.I32 = Convert.ToDouble(GetParameterValue(text, 13), formatProvider);
                val.I33 = Convert.ToDouble(GetParameterValue(text, 14), formatProvider);


                nastran._arCONM2.Add(val);
            }
            else if (cardName == "CMASS1" || cardName == "CMASS1*")
            {
                Cmass1 val = new Cmass1();

                val.Eid = Convert.ToInt32(GetParameterValue(text, 1));
                val.Pid = Convert.ToInt32(GetParameterValue(text, 2));
                val.G1 = Convert.ToInt32(GetParameterValue(text, 3));
                val.C1 = Convert.ToInt32(GetParameterValue(text, 4));
                val.G2 = Convert.ToInt32(GetParameterValue(text, 5));
                val.C2 = Convert.ToInt32(GetParameterValue(text, 6));

                nastran._arCMASS1.Add(val);
            }
            else if (cardName == "CMASS2" || cardName == "CMASS2*")
            {
                Cmass2 val = new Cmass2();

                val.Eid = Convert.ToInt32(GetParameterValue(text, 1));
                val.M = Convert.ToDouble(GetParameterValue(text, 2), formatProvider);
                val.G1 = Convert.ToInt32(GetParameterValue(text, 3));
                val.C1 = Convert.ToInt32(GetParameterValue(text, 4));
                val.G2 = Convert.ToInt32(GetParameterValue(text, 5));
                val.C2 = Convert.ToInt32(GetParameterValue(text, 6));

                nastran._arCMASS2.Add(val);
            }
            else if (cardName == "CELAS1" || cardName == "CELAS1*")
            {
                SetCELAS1(text, nastran);
            }
            else if (cardName == "PELAS" || cardName == "PELAS*")
            {
                SetPELAS(text, formatProvider, nastran);
            }
            else if (cardName == "RBE2" || cardName == "RBE2*")
            {
                Rbe2 val = new Rbe2();

                val.EID = Convert.ToInt32(GetParameterValue(text, 1));
                val.GN = Convert.ToInt32(GetParameterValue(text, 2));
                val.CM = Convert.ToInt32(GetParameterValue(text, 3));
                // ALPHA defaults to 0 unless a field with a decimal point appears among the
                // remaining fields.
                val.ALPHA = 0;
                val.GMi = new List<int>();
                int nAllColCount = GetParameterTotalCount(text);
                // Every field from 4 up to the estimated count is checked: a value containing '.'
                // is taken as ALPHA (the last one seen wins), and any other positive integer is a
                // dependent grid.
                for (int i = 4; i < nAllColCount; i++)
                {
                    string strValue = GetParameterValue(text, i);
                    if (strValue.IndexOf(".") >= 0)
                    {
                        double alpha = Convert.ToDouble(strValue, formatProvider);
                        val.ALPHA = alpha;
                    }
                    else
                    {
                        // Blank fields read as "0" and are skipped, so gaps do not add grid 0.
                        int gmi = Convert.ToInt32(strValue);
                        if (gmi > 0)
                            val.GMi.Add(gmi);
                    }
                }

                nastran._arRBE2.Add(val);
            }
            else if (cardName == "CROD" || cardName == "CROD*")
            {
                var val = new Crod(Convert.ToInt32(GetParameterValue(text, 1)), Convert.ToInt32(GetParameterValue(text, 2)),
                    Convert.ToInt32(Convert.ToDouble(GetParameterValue(text, 3), formatProvider)),
                    Convert.ToInt32(Convert.ToDouble(GetParameterValue(text, 4), formatProvider)));
                nastran._arCROD.Add(val);
            }
            else if (cardName == "CBAR" || cardName == "CBAR*")
            {
                // Fields 1–4 are integer ids, fields 5–7 form the first vector and fields 11–13
                // and 14–16 the other two; fields 8–10 are not read.
                var val = new Cbar(Convert.ToInt32(GetParameterValue(text, 1)),
                    Convert.ToInt32(GetParameterValue(text, 2)),
                    Convert.ToInt32(GetParameterValue(text, 3)),
                    Convert.ToInt32(GetParameterValue(text, 4)),
                    new Vector3D(Convert.ToDouble(GetParameterValue(text, 5), formatProvider),
                        Convert.ToDouble(GetParameterValue(text, 6), formatProvider),
                        Convert.ToDouble(GetParameterValue(text, 7), formatProvider)),
                        new Vector3D(Convert.ToDouble(GetParameterValue(text, 11), formatProvider),
                        Convert.ToDouble(GetParameterValue(text, 12), formatProvider),
                        Convert.ToDouble(GetParameterValue(text, 13), formatProvider)),
                        new Vector3D(Convert.ToDouble(GetParameterValue(text, 14), formatProvider),
                        Convert.ToDouble(GetParameterValue(text, 15), formatProvider),
                        Convert.ToDouble(GetParameterValue(text, 16), formatProvider))
                    );

                nastran._arCBAR.Add(val);
            }

            else if (cardName == "CBEAM" || cardName == "CBEAM*")
            {
                var val = new Cbeam(Convert.ToInt32(GetParameterValue(text, 1)),
                    Convert.ToInt32(GetParameterValue(text, 2)),
                    Convert.ToInt32(GetParameterValue(text, 3)),
                    Convert.ToInt32(GetParameterValue(text, 4)),
                    new Vector3D(Convert.ToDouble(GetParameterValue(text, 5), formatProvider),
                        Convert.ToDouble(GetParameterValue(text, 6), formatProvider),
                        Convert.ToDouble(GetParameterValue(text, 7), formatProvider)),
                        new Vector3D(Convert.ToDouble(GetParameterValue(text, 11), formatProvider),
                        Convert.ToDouble(GetParameterValue(text, 12), formatProvider),
                        Convert.ToDouble(GetParameterValue(text, 13), formatProvider)),
                        new Vector3D(Convert.ToDouble(GetParameterValue(text, 14), formatProvider),
                        Convert.ToDouble(GetParameterValue(text, 15), formatProvider),
                        Convert.ToDouble(GetParameterValue(text, 16), formatProvider))
                    );

                nastran._arCBEAM.Add(val);
            }

            else if (cardName == "CTRIA3" || cardName == "CTRIA3*")
            {
                // Initialized from the whole CardParser value array through the shared static
                // ParseCard overload.
                Ctria3 val = new Ctria3();
                ParseCard(text, cp, val);
                nastran._arCTRIA3.Add(val);
            }
            else if (cardName == "CTRIA6" || cardName == "CTRIA6*")
            {
                Ctria6 val = new Ctria6();

                val.Eid = Convert.ToInt32(GetParameterValue(text, 1));
                val.Pid = Convert.ToInt32(GetParameterValue(text, 2));
                val.G1 = Convert.ToInt32(GetParameterValue(text, 3));
                val.G2 = Convert.ToInt32(GetParameterValue(text, 4));
                val.G3 = Convert.ToInt32(GetParameterValue(text, 5));
                val.G4 = Convert.ToInt32(GetParameterValue(text, 6));
                val.G5 = Convert.ToInt32(GetParameterValue(text, 7));
                val.G6 = Convert.ToInt32(GetParameterValue(text, 8));

                nastran._arCTRIA6.Add(val);
            }
            else if (cardName == "CQUAD4" || cardName == "CQUAD4*")
            {
                Cquad4 val = new Cquad4();
                ParseCard(text, cp, val);
                nastran._arCQUAD4.Add(val);
            }
            else if (cardName == "CQUAD8" || cardName == "CQUAD8*")
            {
                Cquad8 val = new Cquad8();

                val.Eid = Convert.ToInt32(GetParameterValue(text, 1));
                val.Pid = Convert.ToInt32(GetParameterValue(text, 2));
                val.G1 = Convert.ToInt32(GetParameterValue(text, 3));
                val.G2 = Convert.ToInt32(GetParameterValue(text, 4));
                val.G3 = Convert.ToInt32(GetParameterValue(text, 5));
                val.G4 = Convert.ToInt32(GetParameterValue(text, 6));
                val.G5 = Convert.ToInt32(GetParameterValue(text, 7));
                val.G6 = Convert.ToInt32(GetParameterValue(text, 8));
                val.G7 = Convert.ToInt32(GetParameterValue(text, 9));
                val.G8 = Convert.ToInt32(GetParameterValue(text, 10));

                nastran._arCQUAD8.Add(val);
            }
            else if (cardName == "CTETRA" || cardName == "CTETRA*")
            {
                var val = new Ctetra();
                val.Eid = Convert.ToInt32(GetParameterValue(text, 1));
                val.Pid = Convert.ToInt32(GetParameterValue(text, 2));
                val.Nodes[0] = Convert.ToInt32(GetParameterValue(text, 3));
                val.Nodes[1] = Convert.ToInt32(GetParameterValue(text, 4));
                val.Nodes[2] = Convert.ToInt32(GetParameterValue(text, 5));
                val.Nodes[3] = Convert.ToInt32(GetParameterValue(text, 6));

                val.Nodes[4] = Convert.ToInt32(GetParameterValue(text, 7));
                val.Nodes[5] = Convert.ToInt32(GetParameterValue(text, 8));
                val.Nodes[6] = Convert.ToInt32(GetParameterValue(text, 9));
                val.Nodes[7] = Convert.ToInt32(GetParameterValue(text, 10));
                val.Nodes[8] = Convert.ToInt32(GetParameterValue(text, 11));
                val.Nodes[9] = Convert.ToInt32(GetParameterValue(text, 12));

                nastran._arCTETRA.Add(val);
            }

            else if (cardName == "CPENTA" || cardName == "CPENTA*")
            {
                var val = new Cpenta();
                val.Eid = Convert.ToInt32(GetParameterValue(text, 1));
                val.Pid = Convert.ToInt32(GetParameterValue(text, 2));
                val.Nodes[0] = Convert.ToInt32(GetParameterValue(text, 3));
                val.Nodes[1] = Convert.ToInt32(GetParameterValue(text, 4));
                val.Nodes[2] = Convert.ToInt32(GetParameterValue(text, 5));
                val.Nodes[3] = Convert.ToInt32(GetParameterValue(text, 6));
                val.Nodes[4] = Convert.ToInt32(GetParameterValue(text, 7));
                val.Nodes[5] = Convert.ToInt32(GetParameterValue(text, 8));

                val.Nodes[6] = Convert.ToInt32(GetParameterValue(text, 9));
                val.Nodes[7] = Convert.ToInt32(GetParameterValue(text, 10));
                val.Nodes[8] = Convert.ToInt32(GetParameterValue(text, 11));
                val.Nodes[9] = Convert.ToInt32(GetParameterValue(text, 12));
                val.Nodes[10] = Convert.ToInt32(GetParameterValue(text, 13));
                val.Nodes[11] = Convert.ToInt32(GetParameterValue(text, 14));
                val.Nodes[12] = Convert.ToInt32(GetParameterValue(text, 15));
                val.Nodes[13] = Convert.ToInt32(GetParameterValue(text, 16));
                val.Nodes[14] = Convert.ToInt32(GetParameterValue(text, 17));

                nastran._arCPENTA.Add(val);
            }

            else if (cardName == "CHEXA" || cardName == "CHEXA*")
            {
                var val = new Chexa();
                val.Eid = Convert.ToInt32(GetParameterValue(text, 1));
                val.Pid = Convert.ToInt32(GetParameterValue(text, 2));
                val.Nodes[0] = Convert.ToInt32(GetParameterValue(text, 3));
                val.Nodes[1] = Convert.ToInt32(GetParameterValue(text, 4));
                val.Nodes[2] = Convert.ToInt32(GetParameterValue(text, 5));
                val.Nodes[3] = Convert.ToInt32(GetParameterValue(text, 6));
                val.Nodes[4] = Convert.ToInt32(GetParameterValue(text, 7));
                val.Nodes[5] = Convert.ToInt32(GetParameterValue(text, 8));
                val.Nodes[6] = Convert.ToInt32(GetParameterValue(text, 9));
                val.Nodes[7] = Convert.ToInt32(GetParameterValue(text, 10));

                val.Nodes[8] = Convert.ToInt32(GetParameterValue(text, 11));
                val.Nodes[9] = Convert.ToInt32(GetParameterValue(text, 12));
                val.Nodes[10] = Convert.ToInt32(GetParameterValue(text, 13));
                val.Nodes[11] = Convert.ToInt32(GetParameterValue(text, 14));
                val.Nodes[12] = Convert.ToInt32(GetParameterValue(text, 15));
                val.Nodes[13] = Convert.ToInt32(GetParameterValue(text, 16));
                val.Nodes[14] = Convert.ToInt32(GetParameterValue(text, 17));
                val.Nodes[15] = Convert.ToInt32(GetParameterValue(text, 18));
                val.Nodes[16] = Convert.ToInt32(GetParameterValue(text, 19));
                val.Nodes[17] = Convert.ToInt32(GetParameterValue(text, 20));
                val.Nodes[18] = Convert.ToInt32(GetParameterValue(text, 21));
                val.Nodes[19] = Convert.ToInt32(GetParameterValue(text, 22));

                nastran._arCHEXA.Add(val);
            }

            else if (cardName == "PMASS" || cardName == "PMASS*")
            {
                Pmass val = new Pmass();

                val.PID1 = Convert.ToInt32(GetParameterValue(text, 1));
                val.M1 = Convert.ToDouble(GetParameterValue(text, 2), formatProvider);
                val.PID2 = Convert.ToInt32(GetParameterValue(text, 3));
                val.M2 = Convert.ToDouble(GetParameterValue(text, 4), formatProvider);
                val.PID3 = Convert.ToInt32(GetParameterValue(text, 5));
                val.M3 = Convert.ToDouble(GetParameterValue(text, 6), formatProvider);
                val.PID4 = Convert.ToInt32(GetParameterValue(text, 7));
                val.M4 = Convert.ToDouble(GetParameterValue(text, 8), formatProvider);

                nastran._arPMASS.Add(val);
            }
            else if (cardName == "PROD" || cardName == "PROD*")
            {
                Prod val = new Prod();

                val.Pid = Convert.ToInt32(GetParameterValue(text, 1));
                val.Mid = Convert.ToInt32(GetParameterValue(text, 2));
                val.AREA = Convert.ToDouble(GetParameterValue(text, 3), formatProvider);
                val.J = Convert.ToDouble(GetParameterValue(text, 4), formatProvider);
                val.C = Convert.ToDouble(GetParameterValue(text, 5), formatProvider);

                nastran._arPROD.Add(val);
            }
            else if (cardName == "PBAR" || cardName == "PBAR*")
            {
                Pbar val = new Pbar();

                val.Pid = Convert.ToInt32(GetParameterValue(text, 1));
                val.Mid = Convert.ToInt32(GetParameterValue(text, 2));
                val.AREA = Convert.ToDouble(GetParameterValue(text, 3), formatProvider);
                val.I1 = Convert.ToDouble(GetParameterValue(text, 4), formatProvider);
                val.I2 = Convert.ToDouble(GetParameterValue(text, 5), formatProvider);
                val.J = Convert.ToDouble(GetParameterValue(text, 6), formatProvider);
                // I12 comes from field 19, well past the six leading property fields.
                val.I12 = Convert.ToDouble(GetParameterValue(text, 19), formatProvider);

                nastran._arPBAR.Add(val);
            }
            else if (cardName == "PBARL" || cardName == "PBARL*")
            {
                var val = new Pbarl();
                object[] vals = cp.ParseAllAsValues(text, out cardName);
                val.Initialize(vals);
                nastran._arPBARL.Add(val);
            }
            else if (cardName == "PBEAM" || cardName == "PBEAM*")
            {
                Pbeam val = new Pbeam();

                // Only fields 1–7 are read into the array; slot 0 stays null and is never
                // converted.
                int nAllColTotalCount = 8;
                string[] strValues = new string[nAllColTotalCount];
                for (int i = 1; i < nAllColTotalCount; i++)
                {
                    strValues[i] = GetParameterValue(text, i);
                }

                val.Pid = Convert.ToInt32(strValues[1]);
                val.Mid = Convert.ToInt32(strValues[2]);
                val.AREA = Convert.ToDouble(strValues[3], formatProvider);
                val.I1 = Convert.ToDouble(strValues[4], formatProvider);
                val.I2 = Convert.ToDouble(strValues[5], formatProvider);
                val.I12 = Convert.ToDouble(strValues[6], formatProvider);
                val.J = Convert.ToDouble(strValues[7], formatProvider);

                nastran._arPBEAM.Add(val);
            }
            else if (cardName == "PBEAML" || cardName == "PBEAML*")
            {
                // Filled from the parsed value array; a warning is logged when the section carries
                // more than one set of dimensions.
                Pbeaml val = new Pbeaml();
                ParseCard(text, cp, val);
                if (val.HasMultipleDimentions)
                {
                    logger.Warn(this, "Multiple sections on ends of beam and on intermidiate stations are not supported. Dimentions of first section are used by converter for whole beam.");
                }
                nastran._arPBEAML.Add(val);
            }
            else if (cardName == "PBEND" || cardName == "PBEND*")
            {
                Pbend val = new Pbend();

                val.PID = Convert.ToInt32(GetParameterValue(text, 1));
                val.MID = Convert.ToInt32(GetParameterValue(text, 2));

                val.AREA = Convert.ToDouble(GetParameterValue(text, 3), formatProvider);
                val.I1 = Convert.ToDouble(GetParameterValue(text, 4), formatProvider);
                val.I2 = Convert.ToDouble(GetParameterValue(text, 5), formatProvider);
                val.J = Convert.ToDouble(GetParameterValue(text, 6), formatProvider);
                val.RB = Convert.ToDouble(GetParameterValue(text, 7), formatProvider);
                val.THETAB = Convert.ToDouble(GetParameterValue(text, 8), formatProvider);

                val.C1 = Convert.ToDouble(GetParameterValue(text, 9), formatProvider);
                val.C2 = Convert.ToDouble(GetParameterValue(text, 10), formatProvider);
                val.D1 = Convert.ToDouble(GetParameterValue(text, 11), formatProvider);
                val.D2 = Convert.ToDouble(GetParameterValue(text, 12), formatProvider);
                val.E1 = Convert.ToDouble(GetParameterValue(text, 13), formatProvider);
                val.E2 = Convert.ToDouble(GetParameterValue(text, 14), formatProvider);
                val.F1 = Convert.ToDouble(GetParameterValue(text, 15), formatProvider);
                val.F2 = Convert.ToDouble(GetParameterValue(text, 16), formatProvider);

                val.K1 = Convert.ToDouble(GetParameterValue(text, 17), formatProvider);
                val.K2 = Convert.ToDouble(GetParameterValue(text, 18), formatProvider);
                val.NSM = Convert.ToDouble(GetParameterValue(text, 19), formatProvider);
                val.RC = Convert.ToDouble(GetParameterValue(text, 20), formatProvider);
                val.ZC = Convert.ToDouble(GetParameterValue(text, 21), formatProvider);
                val.DELTAN = Convert.ToDouble(GetParameterValue(text, 22), formatProvider);

                nastran._arPBEND.Add(val);
            }
            else if (cardName == "PSHELL" || cardName == "PSHELL*")
            {
                Pshell val = new Pshell();

                val.PID = Convert.ToInt32(GetParameterValue(text, 1));
                val.MID1 = Convert.ToInt32(GetParameterValue(text, 2));
                val.T = Convert.ToDouble(GetParameterValue(text, 3), formatProvider);
                val.MID2 = Convert.ToInt32(GetParameterValue(text, 4));
                val.BMIR = Convert.ToDouble(GetParameterValue(text, 5), formatProvider);
                val.MID3 = Convert.ToInt32(GetParameterValue(text, 6));
                val.TSTR = Convert.ToDouble(GetParameterValue(text, 7), formatProvider);
                val.NSM = Convert.ToDouble(GetParameterValue(text, 8), formatProvider);
                val.Z1 = Convert.ToDouble(GetParameterValue(text, 9), formatProvider);
                val.Z2 = Convert.ToDouble(GetParameterValue(text, 10), formatProvider);
                val.MID4 = Convert.ToInt32(GetParameterValue(text, 11));

                nastran._arPSHELL.Add(val);
            }
            else if (cardName == "PSOLID" || cardName == "PSOLID*")
            {
                var val = new Psolid();

                val.PID = Convert.ToInt32(GetParameterValue(text, 1));
                val.MID = Convert.ToInt32(GetParameterValue(text, 2));
                val.CORDM = Convert.ToInt32(GetParameterValue(text, 3));
                val.IN = GetParameterValue(text, 4);
                val.STRESS = GetParameterValue(text, 5);
                val.ISOP = GetParameterValue(text, 6);
                val.FCTN = GetParameterValue(text, 7);

                nastran._arPSOLID.Add(val);
            }
            else if (cardName == "MAT1" || cardName == "MAT1*")
            {
                // Fields 1–6 and field 8 are passed to the constructor; field 7 is not read.
                Mat1 val = new Mat1(mid: Convert.ToInt32(GetParameterValue(text, 1)),
                    e: Convert.ToDouble(GetParameterValue(text, 2), formatProvider),
                    g: Convert.ToDouble(GetParameterValue(text, 3), formatProvider),
                    nu: Convert.ToDouble(GetParameterValue(text, 4), formatProvider),
                    rho: Convert.ToDouble(GetParameterValue(text, 5), formatProvider),
                    a: Convert.ToDouble(GetParameterValue(text, 6), formatProvider),
                    ge: Convert.ToDouble(GetParameterValue(text, 8), formatProvider));

                    nastran._arMAT1.Add(val);
            }
            else if (cardName == "MAT2" || cardName == "MAT2*")
            {
                Mat2 val = new Mat2();

                val.MID = Convert.ToInt32(GetParameterValue(text, 1));
                val.Gij.Add(Convert.ToDouble(GetParameterValue(text, 2), formatProvider));
                val.Gij.Add(Convert.ToDouble(GetParameterValue(text, 3), formatProvider));
                val.Gij.Add(Convert.ToDouble(GetParameterValue(text, 4), formatProvider));
                val.Gij.Add(Convert.ToDouble(GetParameterValue(text, 5), formatProvider));
                val.Gij.Add(Convert.ToDouble(GetParameterValue(text, 6), formatProvider));
                val.Gij.Add(Convert.ToDouble(GetParameterValue(text, 7), formatProvider));

                val.RHO = Convert.ToDouble(GetParameterValue(text, 8), formatProvider);
                val.A1 = Convert.ToDouble(GetParameterValue(text, 9), formatProvider);
                val.A2 = Convert.ToDouble(GetParameterValue(text, 10), formatProvider);
                val.A3 = Convert.ToDouble(GetParameterValue(text, 11), formatProvider);
                val.TREF = Convert.ToDouble(GetParameterValue(text, 12), formatProvider);
                val.GE = Convert.ToDouble(GetParameterValue(text, 13), formatProvider);

                val.ST = Convert.ToDouble(GetParameterValue(text, 14), formatProvider);
                val.SC = Convert.ToDouble(GetParameterValue(text, 15), formatProvider);
                val.SS = Convert.ToDouble(GetParameterValue(text, 16), formatProvider);

                val.MCSID = Convert.ToInt32(GetParameterValue(text, 17));

                nastran._arMAT2.Add(val);
            }
            else if (cardName == "MAT9" || cardName == "MAT9*")
            {
                // Field 1 is the material id, fields 2–22 give 21 Gij terms, field 23 RHO, fields
                // 24–29 six Ai terms, and fields 30–31 TREF and GE.
                var val = new MAT9();

                val.MID = Convert.ToInt32(GetParameterValue(text, 1));

                for (int i = 2; i < 23; i++)
                {
                    val.Gij.Add(Convert.ToDouble(GetParameterValue(text, i), formatProvider));
                }

                val.RHO = Convert.ToDouble(GetParameterValue(text, 23), formatProvider);

                for (int i = 24; i < 30; i++)
                {
                    val.Ai.Add(Convert.ToDouble(GetParameterValue(text, i), formatProvider));
                }
                val.TREF = Convert.ToDouble(GetParameterValue(text, 30), formatProvider);
                val.GE = Convert.ToDouble(GetParameterValue(text, 31), formatProvider);

                nastran._arMAT9.Add(val);
            }
            else if (cardName == "GRAV" || cardName == "GRAV*")
            {
                Grav val = new Grav();
                val.Sid = Convert.ToInt32(GetParameterValue(text, 1));
                val.Cid = Convert.ToInt32(GetParameterValue(text, 2));
                val.Scale = Convert.ToDouble(GetParameterValue(text, 3), formatProvider);
                val.N1X = Convert.ToDouble(GetParameterValue(text, 4), formatProvider);
                val.N2Y = Convert.ToDouble(GetParameterValue(text, 5), formatProvider);
                val.N3Z = Convert.ToDouble(GetParameterValue(text, 6), formatProvider);
                val.Mb = Convert.ToDouble(GetParameterValue(text, 7), formatProvider);
                nastran._arGRAV.Add(val);
            }
            else if (cardName == "RFORCE" || cardName == "RFORCE*")
            {
                Rforce val = new Rforce();
                val.Sid = Convert.ToInt32(GetParameterValue(text, 1));
                val.G = Convert.ToInt32(GetParameterValue(text, 2));
                val.CID = Convert.ToInt32(GetParameterValue(text, 3));
                val.VelocityScale = Convert.ToDouble(GetParameterValue(text, 4), formatProvider);
                val.R1X = Convert.ToDouble(GetParameterValue(text, 5), formatProvider);
                val.R2Y = Convert.ToDouble(GetParameterValue(text, 6), formatProvider);
                val.R3Z = Convert.ToDouble(GetParameterValue(text, 7), formatProvider);
                val.Method = Convert.ToInt32(GetParameterValue(text, 8));
                val.Accelrscale = Convert.ToDouble(GetParameterValue(text, 9), formatProvider);
                val.Mb = Convert.ToInt32(GetParameterValue(text, 10));

                nastran._arRFORCE.Add(val);
            }
            else if (cardName == "PLOAD1" || cardName == "PLOAD1*")
            {
                Pload1 val = new Pload1();
                val.Sid = Convert.ToInt32(GetParameterValue(text, 1));
                val.Eid = Convert.ToInt32(GetParameterValue(text, 2));
                val.Type = GetParameterValue(text, 3);
                val.Scale = GetParameterValue(text, 4);
                val.X1 = Convert.ToDouble(GetParameterValue(text, 5), formatProvider);
                val.P1 = Convert.ToDouble(GetParameterValue(text, 6), formatProvider);
                val.X2 = Convert.ToDouble(GetParameterValue(text, 7), formatProvider);
                val.P2 = Convert.ToDouble(GetParameterValue(text, 8), formatProvider);
                nastran._arPLOAD1.Add(val);
            }
            else if (cardName == "PLOAD4" || cardName == "PLOAD4*")
            {
                var val = new Pload4();
                object[] vals = cp.ParseAllAsValues(text, out cardName);
                val.Initialize(vals);
                nastran._arPLOAD4.Add(val);
            }
            else if (cardName == "LOAD" || cardName == "LOAD*")
            {
                // Reads an overall scale from field 2, followed by (scale, load set id) pairs
                // starting at field 3.
                Load val = new Load();
                val.Sid = Convert.ToInt32(GetParameterValue(text, 1));
                val.Scale = Convert.ToDouble(GetParameterValue(text, 2), formatProvider);
                val.Sn = new List<double>();
                val.Ln = new List<int>();


                // The large bound only guards the loop. In practice it ends at the first pair
                // whose id is not positive, which happens once the fields run out and read as "0".
                // Example: "LOAD 10 1.0 0.5 3 2.0 4" gives Sn [0.5, 2.0] and Ln [3, 4], then field
                // 7 reads 0 and the loop stops.
                for (int i = 3; i < 99999; i += 2)
                {
                    string strValue = GetParameterValue(text, i);

                    // The scale is converted before the id is checked, so a bad scale text throws
                    // even in the pair that ends the loop.
                    double sn = Convert.ToDouble(strValue, formatProvider);

                    int ln = Convert.ToInt32(GetParameterValue(text, i + 1));
                    if (ln <= 0)
                        break;

                    val.Sn.Add(sn);
                    val.Ln.Add(ln);
                }

                nastran._arLOAD.Add(val);
            }
            else if (cardName == "FORCE" || cardName == "FORCE*")
            {
                Force val = new Force();
                val.Sid = Convert.ToInt32(GetParameterValue(text, 1));
                val.G = Convert.ToInt32(GetParameterValue(text, 2));
                val.Cid = Convert.ToInt32(GetParameterValue(text, 3));
                val.F = Convert.ToDouble(GetParameterValue(text, 4), formatProvider);
                val.N1 = Convert.ToDouble(GetParameterValue(text, 5), formatProvider);
                val.N2 = Convert.ToDouble(GetParameterValue(text, 6), formatProvider);
                val.N3 = Convert.ToDouble(GetParameterValue(text, 7), formatProvider);
                nastran._arFORCE.Add(val);
            }
            else if (cardName == "MOMENT" || cardName == "MOMENT*")
            {
                Moment val = new Moment();
                val.Sid = Convert.ToInt32(GetParameterValue(text, 1));
                val.G = Convert.ToInt32(GetParameterValue(text, 2));
                val.CID = Convert.ToInt32(GetParameterValue(text, 3));
                val.M = Convert.ToDouble(GetParameterValue(text, 4), formatProvider);
                val.N1 = Convert.ToDouble(GetParameterValue(text, 5), formatProvider);
                val.N2 = Convert.ToDouble(GetParameterValue(text, 6), formatProvider);
                val.N3 = Convert.ToDouble(GetParameterValue(text, 7), formatProvider);
                nastran._arMOMENT.Add(val);
            }
            else if (cardName == "TEMP" || cardName == "TEMP*")
            {
                Temp val = new Temp();

                // Three (grid, temperature) pairs from fields 2–7 are always added, with blank
                // pairs becoming zeros.
                val.SID = Convert.ToInt32(GetParameterValue(text, 1), formatProvider);
                val.Gi.Add(Convert.ToInt32(GetParameterValue(text, 2), formatProvider));
                val.Ti.Add(Convert.ToDouble(GetParameterValue(text, 3), formatProvider));
                val.Gi.Add(Convert.ToInt32(GetParameterValue(text, 4), formatProvider));
                val.Ti.Add(Convert.ToDouble(GetParameterValue(text, 5), formatProvider));
                val.Gi.Add(Convert.ToInt32(GetParameterValue(text, 6), formatProvider));
                val.Ti.Add(Convert.ToDouble(GetParameterValue(text, 7), formatProvider));

                nastran._arTEMP.Add(val);
            }
            else if (cardName == "TEMPD" || cardName == "TEMPD*")
            {
                Tempd val = new Tempd();
                // Four (set id, temperature) pairs from fields 1–8, with blank pairs becoming
                // zeros.
                val.Si.Add(Convert.ToInt32(GetParameterValue(text, 1), formatProvider));
                val.Ti.Add(Convert.ToDouble(GetParameterValue(text, 2), formatProvider));
                val.Si.Add(Convert.ToInt32(GetParameterValue(text, 3), formatProvider));
                val.Ti.Add(Convert.ToDouble(GetParameterValue(text, 4), formatProvider));
                val.Si.Add(Convert.ToInt32(GetParameterValue(text, 5), formatProvider));
                val.Ti.Add(Convert.ToDouble(GetParameterValue(text, 6), formatProvider));
                val.Si.Add(Convert.ToInt32(GetParameterValue(text, 7), formatProvider));
                val.Ti.Add(Convert.ToDouble(GetParameterValue(text, 8), formatProvider));

                nastran._arTEMPD.Add(val);
            }

            else if (cardName == "TEMPP1" || cardName == "TEMPP1*")
            {
                SetTEMPP1(text, formatProvider, nastran);
            }

            else if (cardName == "TEMPRB" || cardName == "TEMPRB*")
            {
                SetTEMPRB(text, formatProvider, nastran);
            }

            else if (cardName == "SPC")
            {
                // Only the exact small-field names SPC, SPC1, SPCD and SPCADD reach these readers;
                // their '*' forms fall through to the unsupported report.
                SetSpc(text, nastran._arSPC, formatProvider);
            }
            else if (cardName == "SPC1")
            {
                SetSPC1(text, nastran);
            }

            else if (cardName == "SPCD")
            {
                SetSpcd(text, nastran._arSPCD, formatProvider);
            }

            else if (cardName == "SPCADD")
            {
                SetSPCADD(text, nastran);
            }
            else if (cardName != "ENDDATA" && !cardName.StartsWith("PARAM"))
                notSupportedCards.LogUnsupportedCard(cardName);
        }

        /// <summary>
        /// Shared path for cards that initialise themselves: parses every field of the card and
        /// passes the array to Initialize. The parsed card name is discarded.
        /// </summary>
        private static void ParseCard(List<string> text, CardParser cp, INastranCard tmp)
        {
            string notUsed;
            object[] vals = cp.ParseAllAsValues(text, out notUsed);
            tmp.Initialize(vals);
        }

        /// <summary>
        /// Reads a superelement id from field 1 and grid ids from field 2 onward. Plain ids and
        /// THRU ranges are accepted in fields 3 to 9 inclusive.
        /// </summary>
        private void SetCsupext(List<string> text, NastranObjectModel nastran)
        {
            CSUPEXT csupext = new CSUPEXT();

            csupext.SEID = Convert.ToInt32(GetParameterValue(text, 1));
            csupext.Gi = new List<int>();
            // The first grid starts the list and serves as the lower end of a THRU range that
            // directly follows it.
            int node1 = Convert.ToInt32(GetParameterValue(text, 2));
            csupext.Gi.Add(node1);
            for (int i = 3; i <= 9; i++)
            {

                string strValue = GetParameterValue(text, i);
                // Trimmed before the comparison so that padded keyword fields still match.
                if (strValue.Trim() == "THRU")
                {
                    // The field after THRU is consumed as the range end.
                    i++;
                    int node2 = Convert.ToInt32(GetParameterValue(text, i));
                    // Adds every id after the previous one up to node2 inclusive. Example: 5 THRU
                    // 8 adds 6, 7 and 8 to the already present 5.
                    for (int j = node1 + 1; j <= node2; j++)
                    {
                        csupext.Gi.Add(j);
                    }
                }
                else
                {
                    // Only positive ids are added and become the new range start, so blank fields
                    // (read as 0) leave node1 unchanged.
                    int node2 = Convert.ToInt32(strValue);
                    if (node2 > 0)
                    {
                        csupext.Gi.Add(node2);
                        node1 = node2;
                    }
                }
            }
            nastran._arCSUPEXT.Add(csupext);
        }

        /// <summary>
        /// Loads a file into nastran and returns false when the file is missing, loading is
        /// cancelled, or an exception escapes. Leading lines become _FileHeading until BEGIN BULK,
        /// a bulk-data marker line or a recognised card appears. Case control lines build subcases,
        /// and bulk data is handed to ReadBulkDataSection. If no subcase was read, a default one
        /// with LOAD 1 and SPC 1 is added.
        /// </summary>
        public bool LoadBDFData(string strPath, IProgressListener progressListener, LoggerBase logger, NastranObjectModel nastran)
        {
            bool result = true;
            int nPos = 0;
            string strReadText = string.Empty;
            // Running count of characters read, used only to estimate progress against the file
            // size.
            long encoded_length = 0;

            // Progress is reported on a 0–100 scale to match the percentage computed from bytes
            // read.
            progressListener.StartTask("Loading Nastran file.", 100);

            // Validate the file
            if (!File.Exists(strPath))
            {
                logger.Error(null, "File not found");
                return false;
            }

            // File length in bytes, the denominator of the progress percentage.
            long filesize = new FileInfo(strPath).Length;

            // Attempt to open the file
            StreamReader stream = File.OpenText(strPath);
            // Wraps the stream so that the number of lines read is available for error messages.
            LineCountingReader sr = new LineCountingReader(stream);
            try
            {
                // Initialize list of card text
                List<string> oneCardTextList = new List<string>();

                // Do not read the next line if we are processing subcases
                bool lineRead = false;

                // Read the start of the file as file heading
                bool reading_file_heading = true;

                // Default subcase constraint, used only if there is no specific one for subcase
                int potentialPublicSPC = 1;

                // Loop through file
                while (!sr.EndOfStream)
                {
                    // Read the next line
                    if (!lineRead)
                    {
                        // Skipped when ReadSubcase has already handed back a line that still needs
                        // handling.
                        strReadText = sr.ReadLine();
                        // Adds 2 per line for the line terminator, so the count approximates bytes
                        // for CRLF files. Example: 5000 of 20000 bytes gives 25 percent.
                        encoded_length += strReadText.Length + 2;
                    }
                    else
                    {
                        // A line handed back by ReadSubcase is processed once, then normal reading
                        // resumes.
                        lineRead = false;
                    }

                    // Empty command
                    string strCmd = string.Empty;

                    // If there is text available, generate a command
                    if (strReadText.Length >= 8)
                        strCmd = strReadText.Substring(0, 8); // Convert text into cmd

                    // If we are reading the file heading and the bulk data is read, store it to the file head info string
                    if (reading_file_heading && (strReadText.IndexOf("Direct Text Input for Bulk Data") > -1 ||
                                                    strReadText.IndexOf("BEGIN BULK") > -1))
                    {
                        // The marker line itself is still stored in the heading before the bulk
                        // reader takes over the rest of the stream.
                        reading_file_heading = false;

                        nastran._FileHeading = nastran._FileHeading + strReadText + "\r\n";
                        ReadBulkDataSection(sr, nastran, logger);

                    }

                    // If we are reading the file heading and we find a command, the file does not have a "BEGIN BULK" command
                    if (reading_file_heading &&  // If we are reading the file heading
                        nastran.IsBdfCard(strCmd.TrimEnd()))       // ..and we find a command
                    {
                        // This means that the file is a pure BDF file with no Bulk Start,
                        // so the command string should be processed directly
                        reading_file_heading = false;
                        // The line just read is the first bulk card, so it is passed in rather
                        // than lost. The loop then ends, because the bulk reader has consumed the
                        // remaining stream.
                        ReadBulkDataSection(sr, nastran, logger, strReadText);

                        break;
                    }

                    // Check if this line is the start of a new subsection
                    if (strCmd.IndexOf("SPC  = ") > -1)
                    {
                        // Takes the default SPC set from the text after '='. Subcases without
                        // their own SPC line inherit it.
                        int inx = strReadText.IndexOf("=");
                        potentialPublicSPC = Convert.ToInt32(strReadText.Substring(inx + 1));
                    }

                    // Matches only "SUBCASE" followed by a space in the first 8 columns. The
                    // returned line, and the flag set through the ref parameter, tell the loop
                    // whether that line still has to be handled.
                    if (strCmd == "SUBCASE ")
                    {
                        reading_file_heading = false;
                        strReadText = ReadSubcase(ref logger, nastran, strReadText, potentialPublicSPC, sr, ref lineRead);
                    }
                    // If we are reading the file heading, just write the text to the file heading variable
                    else if (reading_file_heading)
                    {
                        // Until bulk data or a subcase begins, every line is kept in the heading
                        // with a CRLF ending.
                        nastran._FileHeading = nastran._FileHeading + strReadText + "\r\n";
                    }
                    // Ignore empty lines and commands starting with $
                    else if (strReadText.Length > 0 && strReadText[0] == '$')
                    {
                    }
                    // if the line is the first in the card
                    else if (strReadText.Length < 8)
                    {
                        // add the line only if the beggining of the card is already red
                        if (oneCardTextList.Count > 0)
                        {
                            // Short lines are kept only after a card has started, so stray short
                            // lines before any card are dropped.
                            oneCardTextList.Add(strReadText);
                        }
                    }
                    else if (strCmd.StartsWith("PARAM") || strCmd.StartsWith("ENDDATA"))
                    {
                    }
                    else
                    {
                        // Eight-character prefix of "BEGIN BULK": the rest of the stream is read
                        // as bulk data.
                        if (strCmd == "BEGIN BU")	// beginning of BULK
                        {
                            ReadBulkDataSection(sr, nastran, logger);
                        }
                        else if (strCmd == "   SPCFO" || strCmd == "   STRES" || strCmd == "   FORCE" || strCmd == "SUBCASE ") // If it is an outputformat
                        {
                        }

                        else if (strReadText.IndexOf("OUTPUT") > -1)
                            logger += "OUTPUT: Post processing plotting commands will not be implemented in this transformation \r\n";
                        else if (strReadText.IndexOf("SURFACE") > -1 || strReadText.IndexOf("TOPOLOGICAL") > -1 || strReadText.IndexOf("GEOMETRIC") > -1)
                        {
                        }
                        // if the line is continuation of last line
                        else if (strCmd == "        " || strCmd[0] == '*' || strCmd[0] == '+' || oneCardTextList.Count == 0)
                        {
                            // Lines with a blank name field or a '*' or '+' first character
                            // continue the current card. Any line is also accepted when no card
                            // has been collected yet.
                            oneCardTextList.Add(strReadText);
                        }
                        // if the line is new card
                        else
                        {
                            // A new card name hands control to the bulk reader, starting with this
                            // line.
                            ReadBulkDataSection(sr, nastran, logger, strReadText);
                        }
                    }

                    // Check if it is possible to cancel
                    if (nPos++ % 10 == 0)
                    {
                        // Checked on every tenth line only (nPos 0, 10, 20, ...) to limit progress
                        // updates.
                        long procent = 100 * encoded_length / filesize;
                        // The long percentage is cast to int for the listener.
                        progressListener.UpdateProgress((int)procent);
                        if (progressListener.CancelRequested)
                        {
                            result = false;
                            break;
                        }
                    }
                }

                // Lines collected here without being handed to the bulk reader are parsed as one
                // final card.
                if (oneCardTextList.Count > 0)
                {
                    // The return value is not checked; an empty or too-short card is just skipped.
                    SetBDFData(oneCardTextList, sr.LinesRead, logger, nastran);
                }

                progressListener.FinishTask();

                if (progressListener.CancelRequested)
                    result = false;
            }
            catch (Exception e)
            {
                // Logs the message, the loop counter and the last line read, then marks the load
                // as failed and aborts the progress task.
                logger.Error(this, "Error appeared when reading bdf file. {0} line: {1} {2}", e.Message, nPos, strReadText);
                result = false;
                progressListener.AbortTask();
            }
            // Runs after both the normal and the failed path, so the file is closed either way.
            sr.Close();

            // A default subcase is added even when loading failed or was cancelled.
            if (nastran._arSUBCASE_ALL.Count < 1) // Should there be at least one subcase?
            {
                Subcase subCase = new Subcase();
                subCase.Index = 1;
                subCase.NAME = "SubCase";
                subCase.LOAD = 1;
                subCase.SPC = 1;

                nastran._arSUBCASE_ALL.Add(subCase);
            }

            return result;
        }

        /// <summary>
        /// Creates a bulk reader on the shared line reader, feeds it a line already read by the
        /// caller, and then parses every remaining card. This keeps the line that triggered the
        /// switch from being lost.
        /// </summary>
        private void ReadBulkDataSection(LineCountingReader sr, NastranObjectModel nastran, LoggerBase logger,
            string firstLine)
        {
            // The bulk reader reads from the same LineCountingReader, so its LinesRead count
            // continues the caller's.
            var bulkDataReader = new BulkDataReader(sr);

            bulkDataReader.ProcessNextLine(firstLine);

            ReadAllBulkDataCards(nastran, logger, bulkDataReader);
        }

        /// <summary>
        /// Starts bulk parsing at the next unread line, used when the marker line itself holds no
        /// card.
        /// </summary>
        private void ReadBulkDataSection(LineCountingReader sr, NastranObjectModel nastran, LoggerBase logger)
        {
            var bulkDataReader = new BulkDataReader(sr);

            ReadAllBulkDataCards(nastran, logger, bulkDataReader);
        }

        /// <summary>
        /// Pulls cards until ReadCard returns null and sends each through SetBDFData as its raw
        /// lines.
        /// </summary>
        private void ReadAllBulkDataCards(NastranObjectModel nastran, LoggerBase logger, BulkDataReader reader)
        {
            for (var oneCard = reader.ReadCard(); oneCard != null; oneCard = reader.ReadCard())
            {
                // Only the raw text of each line is kept; SetBDFData and the field readers do
                // their own field splitting.
                var oneCardTextList = oneCard.Select(bulkLine => bulkLine.RawLine).ToList();

                SetBDFData(oneCardTextList, reader.LinesRead, logger, nastran);
            }
        }

        /// <summary>
        /// Builds one Subcase from a SUBCASE line and the case control lines that follow it, then
        /// adds it to _arSUBCASE_ALL. It returns the line that ended the block. isReadedData is set
        /// only when that line starts another SUBCASE, which makes the caller process it again.
        /// </summary>
        private string ReadSubcase(ref LoggerBase logger, NastranObjectModel nastran, string readString,
            int potentialPublicSPC, LineCountingReader sr, ref bool isReadedData)
        {
            // Every subcase read here is added to the model, including one cut short by the end of
            // the stream.
            Subcase tmpSubcase = new Subcase();
            // The subcase number is the second whitespace token of the SUBCASE line, for example 3
            // in "SUBCASE 3".
            tmpSubcase.Index = Convert.ToInt32(GetParameterValueScan(readString, 1));
            tmpSubcase.NAME = "";
            // -1 marks a subcase with no LOAD line; it is replaced only by a matching "LOAD ="
            // line.
            tmpSubcase.LOAD = -1;

            // Inherits the default SPC set unless an "SPC =" line inside the block overrides it.
            tmpSubcase.SPC = potentialPublicSPC;

            while (!sr.EndOfStream)
            {
                // Lines are read directly here, so the caller's byte counter does not include
                // them.
                readString = sr.ReadLine();

                // These "$ Subcase name" comment lines are checked before the generic '$' test
                // further down, so they set the name instead of ending the block.
                if (readString.IndexOf("$ Subcase name :") > -1)
                {
                    string strSubtitle = readString.Substring(readString.IndexOf(":") + 1);
                    strSubtitle = strSubtitle.Trim();
                    tmpSubcase.NAME = strSubtitle;
                }
                else if (readString.IndexOf("$ Subcase name ") > -1)
                {
                    // Skips the 15 characters of the "$ Subcase name " prefix.
                    string strSubtitle = readString.Substring(15);
                    strSubtitle = strSubtitle.Trim();
                    tmpSubcase.NAME = strSubtitle;
                }
                else if (readString.ToUpper().IndexOf("SUBTITLE") > -1)
                {
                    // The whole remainder after '=' becomes the name, without trimming.
                    int inx = readString.IndexOf("=");
                    tmpSubcase.NAME = readString.Substring(inx + 1);
                }
                else if (readString.IndexOf("LOAD =") > -1 && readString.IndexOf("OLOAD") < 0)
                {
                    // Lines containing OLOAD are excluded above, so only plain LOAD requests set
                    // the load set id.
                    int inx = readString.IndexOf("=");
                    tmpSubcase.LOAD = Convert.ToInt32(readString.Substring(inx + 1));
                }
                else if (readString.Contains("TEMPERATURE("))
                {
                    // Only TEMPERATURE(LOAD...) sets a value; any other TEMPERATURE( request is
                    // logged as an error and reading continues.
                    if (readString.Contains("TEMPERATURE(LOAD"))
                    {
                        int inx = readString.IndexOf("=");
                        tmpSubcase.TEMPERATURE_LOAD = Convert.ToInt32(readString.Substring(inx + 1));
                    }

                    else logger.Error(this, "{0} is not supported. Only TEMPERATURE(LOAD) is supported during conversion.", readString);

                }
                else if (readString.IndexOf("SPC =") > -1)
                {
                    // Matches "SPC =" with a single space. The outer loop's default check instead
                    // looks for two spaces before '='.
                    int inx = readString.IndexOf("=");
                    tmpSubcase.SPC = Convert.ToInt32(readString.Substring(inx + 1));
                }
                else if (readString.IndexOf("OLOAD") > -1)
                {
                    // Output requests listed here are unsupported and are passed to the logger
                    // through its + operator, one message per matching line.
                    logger += "OLOAD: Applied Load Output Request is not yet implemented or covered by transformation \r\n";
                }
                else if (readString.IndexOf("ESE(P") > -1)
                {
                    logger += "ESE(...): Element Strain Energy Output Request is not yet implemented or covered by transformation \r\n";
                }
                else if (readString.IndexOf("STRAIN(P") > -1)
                {
                    logger += "STRAIN(...): Element Strain Output Request is not yet implemented or covered by transformation \r\n";
                }
                else if (readString.IndexOf("MPCFORCES") > -1)
                {
                    logger += "MPCFORCES: Multipoint Forces of Constraint Output Request is not yet implemented or covered by transformation \r\n";
                }
                else if (readString.IndexOf("GPSTRAIN") > -1)
                {
                    logger += "GPSTRAIN: Grid Point Strain Output Request for Printing Only is not yet implemented or covered by transformation \r\n";
                }
                else if (readString.IndexOf("GPFORCE") > -1)
                {
                    logger += "GPFORCE: Grid Point Force Output Request is not yet implemented or covered by transformation \r\n";
                }
                else if (readString.IndexOf("GPSDCON") > -1)
                {
                    logger += "GPSDCON: Grid Point Stress Discontinuity Output Request is not yet implemented or covered by transformation \r\n";
                }
                else if (readString.IndexOf("ELSDCON") > -1)
                {
                    logger += "ELSDCON: Element Stress Discontinuity Output Request is not yet implemented or covered by transformation \r\n";
                }
                else if (readString.IndexOf("STRFIELD") > -1)
                {
                    logger += "STRFIELD: Grid Point Stress Output Request is not yet implemented or covered by transformation \r\n";
                }
                else if (readString.IndexOf("SPCFORCES") > -1 || readString.IndexOf("STRESS") > -1)
                {
                }
                else if (readString.IndexOf("BEGIN") > -1 || readString.IndexOf("$") > -1 || readString.IndexOf("PARAM") > -1) 	// new BULKDATA
                {
                    // A BEGIN, '$' or PARAM line ends the block; this line goes back to the caller
                    // without the reprocess flag.
                    break;
                }
                else if (readString.TrimStart().StartsWith("SUBCASE"))
                {
                    // A following SUBCASE line must not be lost, so the flag makes the caller
                    // handle it next.
                    isReadedData = true;
                    break;
                }
            }

            // Add subcase to list
            nastran._arSUBCASE_ALL.Add(tmpSubcase);

            // The caller stores this value as its current line.
            return readString;
        }
    }
}
