/*
 * Reads, writes, copies and compares Data_v1.XLAnalysis objects, and passes ship, compartment and
 * frame-table data on to helper classes that fill them in. Save and Open wrap XmlSerializer around
 * a file or a stream, and Copy makes its deep copy by saving to and reading back from an in-memory
 * stream. IsEqual and IsUserDataEqual compare a new analysis with an old one section by section.
 * They append readable lines to a StringBuilder that the caller supplies, and return false on any
 * difference. If they find a difference while the builder is still empty, they write a fixed
 * fallback message.
 */
using System;
using System.Text;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.SpreadsheetLauncher
{
    public static class AnalysisExtensions
    {
        /// <summary>
        /// Both comparisons append this when they return false and the builder is still empty. This
        /// happens, for example, when every changed value had a blank old value and so went
        /// unreported. The caller is therefore never left with false and an empty builder.
        /// </summary>
        public const string EMPTYMSG = "Old was empty.\n";

        /// <summary>
        /// Saves to the indicated file in XML.
        /// </summary>
        /// <param name="XmlAnalysis">The XML analysis.</param>
        /// <param name="file">The file.</param>
        public static void Save(this Data_v1.XLAnalysis XmlAnalysis, string file)
        {
            // File.Create replaces any existing file. The using block closes the stream even if
            // serialization throws.
            using (System.IO.Stream stream = System.IO.File.Create(file))
            {
                XmlAnalysis.Save(stream);
            }
        }

        /// <summary>
        /// Saves to the given stream.
        /// </summary>
        /// <param name="XmlAnalysis">The XML analysis.</param>
        /// <param name="stream">The stream.</param>
        public static void Save(this Data_v1.XLAnalysis XmlAnalysis, System.IO.Stream stream)
        {
            // A serializer is built on each call. The stream stays open and ends up positioned
            // after the XML, so the caller still owns it and must close it.
            var ser=new System.Xml.Serialization.XmlSerializer(typeof(Data_v1.XLAnalysis));
            ser.Serialize(stream,XmlAnalysis);

        }

        /// <summary>
        /// Opens from the indicated file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns></returns>
        public static Data_v1.XLAnalysis Open(string file)
        {
            Data_v1.XLAnalysis ret = null;
            // The file is opened read-only and is closed before the result is returned. Malformed
            // XML makes the stream overload throw, and the exception passes through to the caller.
            using (System.IO.FileStream stream = System.IO.File.OpenRead(file))
            {
                ret = Open(stream);
            }
            return ret;
        }

        /// <summary>
        /// Opens from the given stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns></returns>
        public static Data_v1.XLAnalysis Open(System.IO.Stream stream)
        {
            var ser= new System.Xml.Serialization.XmlSerializer(typeof(Data_v1.XLAnalysis));
            return (Data_v1.XLAnalysis)ser.Deserialize(stream);
        }

        /// <summary>
        /// Copies the specified XML analysis.
        /// </summary>
        /// <param name="XmlAnalysis">The XML analysis.</param>
        /// <returns></returns>
        public static Data_v1.XLAnalysis Copy(this Data_v1.XLAnalysis XmlAnalysis)
        {
            // This is a deep copy made by serialization, so only what XmlSerializer writes
            // survives the round trip.
            using (System.IO.Stream stream = new System.IO.MemoryStream())
            {
                XmlAnalysis.Save(stream);
                // The stream must be rewound, because after Save its position is at the end and
                // Deserialize would find no XML to read.
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                var ser = new System.Xml.Serialization.XmlSerializer(typeof(Data_v1.XLAnalysis));
                return (Data_v1.XLAnalysis)ser.Deserialize(stream);
            }
        }

        /// <summary>
        /// Copies the specified data item.
        /// </summary>
        /// <param name="thisDI">The data item.</param>
        /// <returns></returns>
        public static Data_v1.DataItem Copy(this Data_v1.DataItem thisDI)
        {
            // Only these four properties are carried over. This is a field-by-field copy, not a
            // serialization round trip.
            return new Data_v1.DataItem()
            {
                Name = thisDI.Name,
                Value = thisDI.Value,
                Description = thisDI.Description,
                Mapping = thisDI.Mapping
            };
        }

        public static string GetName(this Data_v1.XLAnalysisCompartmentsCompartment comp)
        {
            if (comp == null) return "Null compartment";
            // The name is looked up under the key "Comp.Name", with "?" passed as the default.
            // IsEqual uses the result to prefix each compartment value message.
            return comp.GetValue("Comp.Name", "?");
        }

        /// <summary>
        /// Determines whether the specified <paramref name="newCalc"/> is equal to <paramref name="oldCalc"/>.
        /// </summary>
        /// <param name="newCalc">The new calc.</param>
        /// <param name="oldCalc">The old calc.</param>
        /// <param name="diffMessages"></param>
        /// <returns>
        ///   <c>true</c> if the specified new calc is equal; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsEqual(this Data_v1.XLAnalysis newCalc, Data_v1.XLAnalysis oldCalc, StringBuilder diffMessages)
        {
            bool isEqual = true;
            // Common input items are matched by position. When the counts differ, no values are
            // compared at all. Both analyses must have non-null CommonInput and Item arrays.
            if (newCalc.CommonInput.Item.Length != oldCalc.CommonInput.Item.Length)
            {
                isEqual = false;
                diffMessages.Append("CommonInput not comparable. Number of common input has changed from "
                    + oldCalc.CommonInput.Item.Length + " to " + newCalc.CommonInput.Item.Length + "\n");
            }
            else
            {
                for (int i = 0; i < newCalc.CommonInput.Item.Length; i++)
                {
                    string newVal = newCalc.CommonInput.Item[i].Value;
                    string oldVal = oldCalc.CommonInput.Item[i].Value;

                    // This is an ordinal string comparison. A change whose old value is null or
                    // blank still makes the result false but writes no message. For example, old
                    // "" and new "12" gives false and no text.
                    if (newVal != oldVal)
                    {
                        isEqual = false;
                        if (!String.IsNullOrWhiteSpace(oldVal))
                        {
                            diffMessages.Append(oldCalc.CommonInput.Item[i].Name +
                                " has changed from '" + oldVal + "' to '" + newVal + "'.\n");
                        }
                    }
                }
            }

            // The compartment section is skipped only when the new analysis has none. If it has
            // some, oldCalc.Compartments must also be non-null.
            if (newCalc.Compartments != null)
            {
                if (newCalc.Compartments.Compartment.Length != oldCalc.Compartments.Compartment.Length)
                {
                    isEqual = false;
                    // A count mismatch always makes the result false, but the wording treats a
                    // single compartment as none. Old 3 and new 1 reports "to none". Old 2 and new
                    // 4 reports both counts. Old 1 and new 3 writes nothing.
                    if (oldCalc.Compartments.Compartment.Length != 1
                        || (newCalc.Compartments.Compartment.Length == 1
                        && oldCalc.Compartments.Compartment.Length > 1))
                    {
                        if (newCalc.Compartments.Compartment.Length == 1
                            && oldCalc.Compartments.Compartment.Length > 1)
                        {
                            diffMessages.Append("Number of compartments has changed from " + oldCalc.Compartments.Compartment.Length + " to none.\n");
                        }
                        else
                        {
                            diffMessages.Append("Number of compartments has changed from " + oldCalc.Compartments.Compartment.Length + " to " + newCalc.Compartments.Compartment.Length + "\n");
                        }
                    }
                }
                else
                {
                    // Compartments and their items are matched by index, so reordering them counts
                    // as a change.
                    for (int i = 0; i < newCalc.Compartments.Compartment.Length; i++)
                    {
                        // A changed item count is reported and sets isEqual to false, as do value
                        // differences within equal-length compartments.
                        if (newCalc.Compartments.Compartment[i].Item.Length != oldCalc.Compartments.Compartment[i].Item.Length)
                        {
                            isEqual = false;
                            diffMessages.Append("Requested number of compartment data has changed from "
                                + oldCalc.Compartments.Compartment[i].Item.Length + " to " + newCalc.Compartments.Compartment[i].Item.Length + "\n");
                        }
                        else
                        {
                            // The name is taken from the new compartment and is used for every
                            // message about that compartment.
                            string compName = newCalc.Compartments.Compartment[i].GetName();
                            for (int j = 0; j < newCalc.Compartments.Compartment[i].Item.Length; j++)
                            {
                                string newVal = newCalc.Compartments.Compartment[i].Item[j].Value;
                                string oldVal = oldCalc.Compartments.Compartment[i].Item[j].Value;
                                if (newVal != oldVal)
                                {
                                    isEqual = false;
                                    if (!String.IsNullOrWhiteSpace(oldVal))
                                    {
                                        diffMessages.Append(compName + ": " + oldCalc.Compartments.Compartment[i].Item[j].Name + " has changed from '" + oldVal + "' to '" + newVal + "'.\n");
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (newCalc.FrameTable != null)
            {
                // The old table counts as having no frames when it has no spacing entries, or only
                // one entry whose spacing is below 0.0001. For example, old Spacing [{Spacing 0}]
                // sets noframes. Frame differences then still return false, but they write no
                // text. They may therefore end in EMPTYMSG.
                bool noframes = (oldCalc.FrameTable.Spacing.Length <= 1
                    && (oldCalc.FrameTable.Spacing.Length == 0 || oldCalc.FrameTable.Spacing[0].Spacing < 0.0001));

                // The checks stop at the first aspect that differs: FrameRef, then offset, then
                // entry count, then each entry. So at most one frame-table message is written.
                // oldCalc.FrameTable must be non-null.
                if (newCalc.FrameTable.FrameRef != oldCalc.FrameTable.FrameRef)
                {
                    if (!noframes)
                    {
                        diffMessages.Append(
                            "Frame table has changed from '"
                            + oldCalc.FrameTable.FrameRef.ToString() + "' to '" + newCalc.FrameTable.FrameRef.ToString() + "'\n");
                    }
                    isEqual = false;
                }
                else if (newCalc.FrameTable.FrameOffset != oldCalc.FrameTable.FrameOffset)
                {
                    if (!noframes)
                    {
                        diffMessages.Append("Frame table offset has changed.\n");
                    }
                    isEqual = false;
                }
                else if (newCalc.FrameTable.Spacing.Length != oldCalc.FrameTable.Spacing.Length)
                {
                    if (!noframes)
                    {
                        diffMessages.Append("Frame table has changed.\n");
                    }
                    isEqual = false;
                }
                else
                {
                    // Entries are compared in order, and the loop breaks at the first mismatch.
                    // Spacing values are compared exactly, with none of the tolerance that
                    // IsItemAlmostEqual applies to user data.
                    for (int i = 0; i < newCalc.FrameTable.Spacing.Length; i++)
                    {
                        string newVal = newCalc.FrameTable.Spacing[i].FrameNo;
                        string oldVal = oldCalc.FrameTable.Spacing[i].FrameNo;
                        if (newVal != oldVal)
                        {
                            isEqual = false;
                            if (!noframes)
                            {
                                diffMessages.Append("Frame table has changed.\n");
                            }
                            break;
                        }
                        else
                        {
                            double newValS = newCalc.FrameTable.Spacing[i].Spacing;
                            double oldValS = oldCalc.FrameTable.Spacing[i].Spacing;
                            if (newValS != oldValS)
                            {
                                isEqual = false;
                                if (!noframes)
                                {
                                    diffMessages.Append("Frame table spacing has changed.\n");
                                }
                                break;
                            }
                        }
                    }
                }
            }

            // The Length test counts any text already in the builder, including text the caller
            // added before the call.
            if (!isEqual && diffMessages.Length == 0)
            {
                diffMessages.Append(EMPTYMSG);
            }
            return isEqual;
        }

        /// <summary>
        /// Determines whether the user data of the specified <paramref name="newCalc"/> is equal to that of <paramref name="oldCalc"/>.
        /// </summary>
        /// <param name="newCalc">The new calc.</param>
        /// <param name="oldCalc">The old calc.</param>
        /// <param name="diffMessages"></param>
        /// <returns>
        ///   <c>true</c> if the user data of the specified new calc is equal; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsUserDataEqual(this Data_v1.XLAnalysis newCalc, Data_v1.XLAnalysis oldCalc, StringBuilder diffMessages)
        {
            bool isEqual = true;

            // User data entries are matched by position. A count change stops the per-item
            // comparison, the same way as for common input.
            if (newCalc.UserData.Length != oldCalc.UserData.Length)
            {
                isEqual = false;
                diffMessages.Append("UserData not comparable. Number of UserData has changed from " + oldCalc.UserData.Length + " to " + newCalc.UserData.Length + "\n");
            }
            else
            {
                for (int i = 0; i < newCalc.UserData.Length; i++)
                {
                    // Unlike common input, every differing entry is reported, even when its old
                    // values are blank. The message lists all five fields for both old and new.
                    if (!newCalc.UserData[i].IsEqual(oldCalc.UserData[i]))
                    {
                        isEqual = false;
                        diffMessages.Append("User data item " + i + " has changed." +
                            "\n  Old: Name='" + oldCalc.UserData[i].Name + "' Sheet='" + oldCalc.UserData[i].Sheet +
                                "' Row='" + oldCalc.UserData[i].Row + "' Column='" + oldCalc.UserData[i].Column + "' Formula='" + oldCalc.UserData[i].Formula + "'" +
                            "\n  New: Name='" + newCalc.UserData[i].Name + "' Sheet='" + newCalc.UserData[i].Sheet +
                                "' Row='" + newCalc.UserData[i].Row + "' Column='" + newCalc.UserData[i].Column + "' Formula='" + newCalc.UserData[i].Formula + "'\n");
                    }
                }
            }

            if (!isEqual && diffMessages.Length == 0)
            {
                diffMessages.Append(EMPTYMSG);
            }
            return isEqual;
        }

        /// <summary>
        /// Determines whether the specified <paramref name="newItem"/> is equal to <paramref name="oldItem"/>.
        /// </summary>
        /// <param name="newItem">The new item.</param>
        /// <param name="oldItem">The old item.</param>
        /// <returns>
        ///   <c>true</c> if the specified new item is equal; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsEqual(this Data_v1.XLAnalysisItem newItem, Data_v1.XLAnalysisItem oldItem)
        {
            // Returns false at the first field that differs beyond tolerance. All five fields are
            // compared as strings or as parsed numbers.
            if (!IsItemAlmostEqual(oldItem.Name, newItem.Name)) return false;
            if (!IsItemAlmostEqual(oldItem.Sheet, newItem.Sheet)) return false;
            if (!IsItemAlmostEqual(oldItem.Row, newItem.Row)) return false;
            if (!IsItemAlmostEqual(oldItem.Column, newItem.Column)) return false;
            if (!IsItemAlmostEqual(oldItem.Formula, newItem.Formula)) return false;
            return true;
        }

        /// <summary>
        /// Values are compared as numbers only when both parse with the invariant culture and
        /// NumberStyles.Any. The test is then relative to the old value: the difference divided by
        /// o1 must be at most 0.0001 in size. For example, "100" against "100.005" gives 0.00005
        /// and counts as equal, while "100" against "100.02" gives 0.0002 and differs. An old value
        /// of 0 matches only an exact 0. Anything else falls back to ordinal string equality, so
        /// "A1" differs from "a1" and null equals null.
        /// </summary>
        private static bool IsItemAlmostEqual(string o1, string o2)
        {
            if (double.TryParse(o1, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double d1) &&
                double.TryParse(o2, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double d2))
            {
                var diff = d1 - d2;
                if (diff == 0) return true;
                if (d1 == 0) return false;
                var diffper = diff / d1;
                if (Math.Abs(diffper) > 0.0001) return false;
                return true;
            }
            return o1 == o2;
        }

        /// <summary>
        /// Hands the ship data to ShipInfo.FillIn, which does the filling.
        /// </summary>
        public static void FillInShipData(this Data_v1.XLAnalysis XmlAnalysis, CsisShipData shipData)
        {
            ShipInfo.FillIn(XmlAnalysis, shipData);
        }

        /// <summary>
        /// Hands the compartment and load data to CompInfo.FillIn.
        /// </summary>
        public static void FillInCompInfo(this Data_v1.XLAnalysis XmlAnalysis, CsisCompAndLoads comLoads)
        {
            CompInfo.FillIn(XmlAnalysis, comLoads);
        }

        /// <summary>
        /// Hands the frame table to FrameTableInfo.FillIn, which fills in the FrameTable section
        /// that IsEqual compares.
        /// </summary>
        public static void FillInFrameTable(this Data_v1.XLAnalysis XmlAnalysis, CsisFrameTable frameTable)
        {
            FrameTableInfo.FillIn(XmlAnalysis, frameTable);
        }

    }
}
