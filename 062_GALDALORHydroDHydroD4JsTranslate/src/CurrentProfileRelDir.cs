/*
 * Turns a current profile array into a CurrentProfile in the water folder, setting its type and
 * adding one item per depth group.
 */
using System;
using System.Text;
using GALDALOR.HydroD.HydroModeling;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
	public class CurrentProfileRelDir : H4ConceptBase
	{
		public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
		{
            // Removing every Array( and ) and splitting on commas flattens the argument: all z
            // values come first, then all directions, then all velocities, and finally the profile
            // type.
            string[] strarr = dataInfo.Replace("Array(", "").Replace(")", "").Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            // Only 3n + 1 entries are accepted; anything else emits nothing. An empty array gives
            // 0 and is rejected, while a lone type gives a profile with no items.
            if (strarr.Length%3 != 1)
            {
                return "";
            }
            StringBuilder strbuilder = new StringBuilder();
            Translator.Workspace.AppendCreateScripts_Water(strbuilder);
            strbuilder.AppendLine(conceptName + " = new CurrentProfile(" + Translator.Workspace.WaterFolder + ", \"" + conceptName + "\");");
            //Add profile type
            string type = strarr[strarr.Length - 1].Trim();
            // A type that matches none of the three names leaves Type unset.
            if (type.Equals("dtRelativeHeading"))
            {
                strbuilder.AppendLine(conceptName + ".Type = CurrentProfileType.RelativeHeading;");
            }
            else if (type.Equals("dtRelativeX"))
            {
                strbuilder.AppendLine(conceptName + ".Type = CurrentProfileType.RelativeX;");
            }
            else if (type.Equals("dtAlongHeading"))
            {
                strbuilder.AppendLine(conceptName + ".Type = CurrentProfileType.AlongHeading;");
            }

            // Example: with seven entries, groupCount is 2; item 1 takes z from entry 1, direction from
            // entry 3 and velocity from entry 5.
            int groupCount = (strarr.Length - 1) / 3;//Number of z/dir/v groups
            // Apart from the type, entries are written untrimmed, so any space after a comma stays
            // in the script text.
            for (int i = 0; i < groupCount; i++)
			{
				strbuilder.AppendLine(conceptName + ".Items.Add(new CurrentProfileItem());");
                strbuilder.AppendLine(string.Format("{0}.Items[{1}].Z = {2};", new object[]
				{
					conceptName,
					i,
                    strarr[i]
				}));
				strbuilder.AppendLine(string.Format("{0}.Items[{1}].Direction = {2};", new object[]
				{
					conceptName,
					i,
                    strarr[i+groupCount]
				}));
				strbuilder.AppendLine(string.Format("{0}.Items[{1}].Velocity = {2};", new object[]
				{
					conceptName,
					i,
                    strarr[i+2*groupCount]
				}));
			}
			return strbuilder.ToString();
		}
	}
}
