/*
 * Maps internal pressure cases to display text and builds lists of code/label pairs for binding.
 * ShortText turns an integer code into its label. Each of the three list properties builds a fresh
 * set of codes, pairs each code with its ShortText label in an entry object, and returns them in
 * an ArrayList. The sets differ: a general set, the general set plus two maximum combinations, and
 * a fatigue set. The codes are the enum's implicit values, so the order of its members fixes them.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Members take implicit values from 0 (P1) to 12 (PiFatigue); inserting or reordering members
    /// changes the integer codes stored in PressureType and matched in ShortText.
    /// </summary>
    public enum MELVENIXInternalPressureEnum
    {
        P1,
        P2,
        P3,
        P4,
        P5,
        Pheeled,
        Pdamaged,
        Static,
        NoPressure,
        P1Fatigue,
        MaxP1_1p15xP4_P5,
        Max1p15xP4_P5,
        PiFatigue
    };



    /// <summary>
    /// Pairs an integer pressure code with its label, so a list control can show DisplayString and
    /// return PressureType.
    /// </summary>
    public class MELVENIXInternalPressureEntry
    {
        int _pressureType;
        string _displayString;

        public MELVENIXInternalPressureEntry(int pressureType, string displayString)
        {
            this._pressureType = pressureType;
            this._displayString = displayString;
        }

        public int PressureType
        {
            get { return _pressureType; }
            set { _pressureType = value; }
        }

        public string DisplayString
        {
            get { return _displayString; }
            set { _displayString = value; }
        }
    }

    public class MELVENIXInternalPressure
    {
        /// <summary>
        /// Looks up the label for an integer code. A value with no matching case, such as -1 or 13,
        /// falls through and keeps the default "No pressure", the same text that NoPressure itself
        /// gets.
        /// </summary>
        public static string ShortText(int type)
        {
            string text = "No pressure";
            switch (type)
            {
                case (int)MELVENIXInternalPressureEnum.P1:
                    text = "P1";
                    break;
                case (int)MELVENIXInternalPressureEnum.P2:
                    text = "P2";
                    break;
                case (int)MELVENIXInternalPressureEnum.P3:
                    text = "P3";
                    break;
                case (int)MELVENIXInternalPressureEnum.P4:
                    text = "P4";
                    break;
                case (int)MELVENIXInternalPressureEnum.P5:
                    text = "P5";
                    break;
                case (int)MELVENIXInternalPressureEnum.Pheeled:
                    text = "P heeled";
                    break;
                case (int)MELVENIXInternalPressureEnum.Pdamaged:
                    text = "P damaged";
                    break;
                case (int)MELVENIXInternalPressureEnum.Static:
                    text = "Static";
                    break;
                case (int)MELVENIXInternalPressureEnum.NoPressure:
                    text = "No pressure";
                    break;
                case (int)MELVENIXInternalPressureEnum.P1Fatigue:
                    text = "P1 (fatigue)";
                    break;
                case (int)MELVENIXInternalPressureEnum.MaxP1_1p15xP4_P5:
                    text = "Max(P1, 1.15xP4, P5)";
                    break;
                case (int)MELVENIXInternalPressureEnum.Max1p15xP4_P5:
                    text = "Max(1.15xP4, P5)";
                    break;
                case (int)MELVENIXInternalPressureEnum.PiFatigue:
                    text = "Pi (fatigue)";
                    break;
            }
            return text;
        }

        /// <summary>
        /// Casts to int and reuses the integer overload, so both overloads share one table of
        /// labels.
        /// </summary>
        public static String ShortText(MELVENIXInternalPressureEnum type)
        {
            return MELVENIXInternalPressure.ShortText((int)type);
        }

        /// <summary>
        /// General pressure list of eight entries, built anew on every read. Static is placed
        /// before Pheeled and Pdamaged, so the list order differs from the enum order. NoPressure
        /// and the fatigue cases are not offered here.
        /// </summary>
        public static ArrayList DataSource
        {
            get
            {
                List<int> enumList = new List<int>();
                enumList.Add((int)MELVENIXInternalPressureEnum.P1);
                enumList.Add((int)MELVENIXInternalPressureEnum.P2);
                enumList.Add((int)MELVENIXInternalPressureEnum.P3);
                enumList.Add((int)MELVENIXInternalPressureEnum.P4);
                enumList.Add((int)MELVENIXInternalPressureEnum.P5);
                enumList.Add((int)MELVENIXInternalPressureEnum.Static);
                enumList.Add((int)MELVENIXInternalPressureEnum.Pheeled);
                enumList.Add((int)MELVENIXInternalPressureEnum.Pdamaged);

                
                ArrayList arr = new ArrayList();

                for (int i = 0; i < enumList.Count; i++)
                {
                    // Each label comes from ShortText, so the text shown in a list matches the
                    // single-value lookup.
                    arr.Add(new MELVENIXInternalPressureEntry(enumList[i], ShortText(enumList[i])));
                }
                return arr;
            }
        }

        /// <summary>
        /// Holds the same eight entries as DataSource in the same order, followed by the two
        /// maximum combinations, for ten in all.
        /// </summary>
        public static ArrayList DataSourceContainer
        {
            get
            {
                List<int> enumList = new List<int>();
                enumList.Add((int)MELVENIXInternalPressureEnum.P1);
                enumList.Add((int)MELVENIXInternalPressureEnum.P2);
                enumList.Add((int)MELVENIXInternalPressureEnum.P3);
                enumList.Add((int)MELVENIXInternalPressureEnum.P4);
                enumList.Add((int)MELVENIXInternalPressureEnum.P5);
                enumList.Add((int)MELVENIXInternalPressureEnum.Static);
                enumList.Add((int)MELVENIXInternalPressureEnum.Pheeled);
                enumList.Add((int)MELVENIXInternalPressureEnum.Pdamaged);
                enumList.Add((int)MELVENIXInternalPressureEnum.MaxP1_1p15xP4_P5);
                enumList.Add((int)MELVENIXInternalPressureEnum.Max1p15xP4_P5);

                ArrayList arr = new ArrayList();

                for (int i = 0; i < enumList.Count; i++)
                {
                    arr.Add(new MELVENIXInternalPressureEntry(enumList[i], ShortText(enumList[i])));
                }
                return arr;
            }
        }

        /// <summary>
        /// Fatigue list of three entries: the two fatigue cases followed by Static.
        /// </summary>
        public static ArrayList DataSourceFatigue
        {
            get
            {
                List<int> enumList = new List<int>();
                enumList.Add((int)MELVENIXInternalPressureEnum.P1Fatigue);
                enumList.Add((int)MELVENIXInternalPressureEnum.PiFatigue);
                enumList.Add((int)MELVENIXInternalPressureEnum.Static);


                ArrayList arr = new ArrayList();

                for (int i = 0; i < enumList.Count; i++)
                {
                    arr.Add(new MELVENIXInternalPressureEntry(enumList[i], ShortText(enumList[i])));
                }
                return arr;
            }
        }

    }

}
