/*
 * Compares member names so that only the case of the first character is ignored. For example,
 * "Name" and "name" match, while "NAME" and "name" do not.
 */
using System;
using System.Xml.Serialization;
using System.Dynamic;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    public class ScriptHelper
    {
        public static bool CompareMemberNames(string name1, string name2)
        {
            if (name1 == name2)
            {
                return true;
            }

            // Names of different lengths cannot match, which also keeps the indexed comparisons
            // below within range.
            if (name1.Length != name2.Length)
            {
                return false;
            }

            if (Char.ToLower(name1[0]) != Char.ToLower(name2[0]))
            {
                return false;
            }

            if (name1.Length > 1)
            {
                // Every character after the first must match exactly, case included.
                for (int i = 1; i < name1.Length; i++)
                {
                    if (name1[i] != name2[i]) return false;
                }
            }

            return true;

        }
    }
}
