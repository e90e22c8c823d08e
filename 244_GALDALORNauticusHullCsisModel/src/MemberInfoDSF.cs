/*
 * Reads and writes a per-member enum stored as text in a single tag of the form
 * "name,index;name,index;", held either in a row's mMemberInfoTag column or in a plain string. The
 * row overloads first check that both mMemberInfoTag and the named member are columns of the row's
 * table, and throw otherwise. The string overloads skip that check. MemberInfo.IndexOfMemberInfo
 * and MemberInfo.MemberInfoFromIndexString convert between the enum and its index text.
 */
using System;
using System.Data;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    public class MemberInfoDSF
    {
        /// <summary>
        /// Scans entries in order and returns the first one whose name matches. An entry that does
        /// not split into exactly two parts ends the scan with Undefined, even if a matching entry
        /// follows it.
        /// </summary>
        public static MemberInfoEnum GetMemberInfo(DataRow row, string memberName)
        {
            if (ValidMemberName(row, "mMemberInfoTag") == false)
            {
                throw (new Exception("the input column name 'mMemberInfoTag' is not a valid column in the data table!"));
            }
            if (ValidMemberName(row, memberName) == false)
            {
                throw (new Exception("the input column name 'memberName' is not a valid column in the data table!"));
            }

            string memberInfoTag = row["mMemberInfoTag"].ToString();

            if (memberInfoTag == null)
            {
                return MemberInfoEnum.Undefined;
            }

            char[] charSep1 = { ';' };
            char[] charSep2 = { ',' };

            // Empty entries are kept here. For "mLength,3;" the parts are "mLength,3" and "", so
            // asking for mLength returns the enum for "3", while asking for any other name reaches
            // "" and returns Undefined. An empty tag likewise returns Undefined.
            string[] tempStr = memberInfoTag.Split(charSep1);
            if (tempStr.Length == 0)
            {
                return MemberInfoEnum.Undefined;
            }
            foreach(string theMember in tempStr)
            {
                string[] finalStr2 = theMember.Split(charSep2);

                if (finalStr2.Length != 2)
                {
                    return MemberInfoEnum.Undefined;
                }
                if (finalStr2[0] == memberName)
                {
                    return MemberInfo.MemberInfoFromIndexString(finalStr2[1]);
                }
            }
            return MemberInfoEnum.Undefined; // this kind of member info has not been set.
        }

        /// <summary>
        /// Parses the same way as the row overload, but on a tag string the caller holds; a null
        /// tag gives Undefined.
        /// </summary>
        public static MemberInfoEnum GetMemberInfo(string tag, string memberName)
        {
            if (tag == null)
            {
                return MemberInfoEnum.Undefined;
            }

            char[] separator1 = { ';' };
            char[] separator2 = { ',' };

            string[] members = tag.Split(separator1);
            if (members.Length == 0)
            {
                return MemberInfoEnum.Undefined;
            }

            foreach(string theMember in members)
            {
                string[] segments = theMember.Split(separator2);
                if (segments.Length != 2)
                {
                    return MemberInfoEnum.Undefined;
                }
                if (segments[0] == memberName)
                {
                    return MemberInfo.MemberInfoFromIndexString(segments[1]);
                }
            }

            return MemberInfoEnum.Undefined; // this kind of member info has not been set.
        }

        /// <summary>
        /// Rewrites the whole tag. Well-formed entries for other names are kept in order, every
        /// entry for memberName is replaced in place by the new one, and the new entry is appended
        /// if none matched. Entries that do not have exactly two comma-separated parts are dropped.
        /// If IndexOfMemberInfo returns 5, setting b in "a,1;b,2;" gives "a,1;b,5;", and setting c
        /// gives "a,1;b,2;c,5;".
        /// </summary>
        public static void SetMemberInfo(DataRow row, string memberName, MemberInfoEnum info)
        {
            if (ValidMemberName(row, "mMemberInfoTag") == false)
            {
                throw (new Exception("the input column name 'mMemberInfoTag' is not a valid column in the data table!"));
            }
            if (ValidMemberName(row, memberName) == false)
            {
                throw (new Exception("the input column name 'memberName' is not a valid column in the data table!"));
            }

            // A DBNull column value reads as an empty string here, so it takes the
            // direct-assignment path below.
            string firstStr = row["mMemberInfoTag"].ToString();
            string currentStrForAppend = memberName + "," + MemberInfo.IndexOfMemberInfo(info) + ";";
            if (firstStr == null||firstStr=="")
            {
                row["mMemberInfoTag"] = currentStrForAppend;
                return;
            }
            char[] separator1 = { ';' };
            char[] separator2 = { ','};
            // Empty entries are removed so that a trailing ';' does not count as an entry.
            string[] members = firstStr.Split(separator1, StringSplitOptions.RemoveEmptyEntries);
            if (members.Length == 0)
            {
                // Execution continues after this. With no entries, the loop adds nothing and the
                // final assignment writes the same single entry.
                row["mMemberInfoTag"] = currentStrForAppend;
            }

            string sendbackStr = "";
            bool hasDefined = false;
            foreach(string theMember in members)
            {
                string[] tempStr2 = theMember.Split(separator2);
                if (tempStr2.Length==2)
                {
                    if (tempStr2[0]==memberName)
                    {
                        //overwrite with the new setting.
                        sendbackStr += currentStrForAppend;
                        hasDefined = true;
                    }
                    else
                    {
                        sendbackStr = sendbackStr + theMember + ";";
                    }
                }
            }
            if (!hasDefined)
            {
                //only need to append
                sendbackStr += currentStrForAppend;
            }
            row["mMemberInfoTag"] = sendbackStr;
        }
        /// <summary>
        /// Rewrites the tag the same way as the row overload and writes the result back through the
        /// ref parameter. A null or empty tag becomes just the new entry.
        /// </summary>
        public static void SetMemberInfo(ref string tag, string memberName, MemberInfoEnum info)
        {
            string currentStrForAppend = memberName + "," + MemberInfo.IndexOfMemberInfo(info) + ";";
            if (tag == null || tag == "")
            {
                tag = currentStrForAppend;
                return;
            }
            char[] separator1 = { ';' };
            char[] separator2 = { ',' };
            string[] members = tag.Split(separator1, StringSplitOptions.RemoveEmptyEntries);
            if (members.Length == 0)
            {
                tag = currentStrForAppend;
            }

            string sendbackStr = "";
            bool hasDefined = false;
            foreach (string theMember in members)
            {
                string[] tempStr2 = theMember.Split(separator2);
                if (tempStr2.Length == 2)
                {
                    if (tempStr2[0] == memberName)
                    {
                        //overwrite with the new setting.
                        sendbackStr += currentStrForAppend;
                        hasDefined = true;
                    }
                    else
                    {
                        sendbackStr = sendbackStr + theMember + ";";
                    }
                }
            }
            if (!hasDefined)
            {
                //only need to append
                sendbackStr += currentStrForAppend;
            }
            tag = sendbackStr;
        }

        /// <summary>
        /// Compares the name exactly and case-sensitively against each column name of the row's
        /// table.
        /// </summary>
        private static bool ValidMemberName(DataRow row, string memberName)
        {
            foreach (DataColumn theMemberName in row.Table.Columns)
            {
                if (theMemberName.ColumnName == memberName)
                {
                    return true;
                }
            }
            return false;
        }

    }
}
