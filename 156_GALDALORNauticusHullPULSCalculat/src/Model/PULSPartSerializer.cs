/*
 * Reads a PULSPart from XML and, for file streams only, prepares it for use. It adds a Default
 * rule set when there is none, zeroes the stress of every entry in the three prestress tables, and
 * selects the first rule set. Serialize throws for any input, and PULSPart.Save writes with
 * DefaultConceptCategorySerializer instead.
 */
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers;
using System.IO;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model

{

    public class PULSPartSerializer : IConceptCategorySerializer
    {
        public IConceptCategory Deserialize(Stream stream)
        {
            var serializer = new XmlSerializer(typeof(PULSPart));
            var rud = (PULSPart)serializer.Deserialize(stream);

            if (stream is FileStream)
            {
                // A file without rule sets gets a Default entry numbered 0 whose DataSet is the
                // whole file text, read again from the start, which needs a seekable stream.
                if (rud.RulesDataChild.RuleSetEntryList.Count <= 0)
                {
                    stream.Position = 0;

                    StreamReader streamReader = new StreamReader(stream);
                    rud.RulesDataChild.RuleSetEntryList.Add(new PULSSetEntry { Name = "Default", Number = rud.RulesDataChild.RuleSetEntryList.Count, Description = "First Workspace, cannot be deleted", DataSet = streamReader.ReadToEnd() });
                }

                foreach (PULSData.SinglePrestress element in rud.RulesDataChild.PrestressS1S2Table)
                    element.Stress = 0.0;

                foreach (PULSData.SinglePrestress element in rud.RulesDataChild.PrestressS1T12Table)
                    element.Stress = 0.0;

                foreach (PULSData.SinglePrestress element in rud.RulesDataChild.PrestressS2T12Table)
                    element.Stress = 0.0;

                // Entry 0 exists here, either from the file or from the Default entry just added.
                rud.RulesDataChild.SetRuleSetEntryWithoutRefresh(rud.RulesDataChild.RuleSetEntryList[0]);
            }

            return rud;
        }

        public void Serialize(Stream stream, IConceptCategory conceptCategory)
        {
            throw new System.NotSupportedException();
        }
    }
}
