/*
 * These tests run the rule tasks that save rule object lists to text or HDF5 files and load them
 * back, all through a shared context. Each test puts paths, separators, a row template and an
 * ErrorList into the context by key. It then executes the write task and the read task in that
 * order and reads the rows back from the context. The last test saves a BinaryBlob and a
 * RuleErrorList to XML and loads them through a namespace manager.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using GALDALOR.BRIX.Rules.Tasks;
using Weldetec.TaskExecution;
using Xunit;

namespace GALDALOR.ShipRules.Common.Tests
{
    /// <summary>
    /// The header "Name;Thickness;Count" shows that both properties and the public field are
    /// written as columns, in declaration order.
    /// </summary>
    public class PanelRow
    {
        public string Name { get; set; }
        public double Thickness { get; set; }
        public int Count;
    }

    public class RuleObjectFileTests
    {
        [Fact]
        public void TextFileWriteThenReadGivesTheSameRows()
        {
            var file = Path.Combine(Path.GetTempPath(), "rules166_" + Guid.NewGuid() + ".txt");
            var context = new DualRuleTaskExecutionContext();
            // The text tasks record failures in this list and do not throw, which is why it must
            // be present.
            context["ErrorList"] = new RuleErrorList();
            context["rows"] = new object[] { new PanelRow { Name = "p1", Thickness = 12.5, Count = 3 }, new PanelRow { Name = "p2", Thickness = 8.0, Count = 1 } };
            context["file"] = file;
            // Here the task properties name context keys. The test with the leading blank line
            // passes the path and separator directly, and both forms work.
            context["sep"] = ";";
            // A template instance that tells the reader which type to create for each row.
            context["rowType"] = new PanelRow();
            try
            {
                new WriteRuleObjectsToTextFile { CalcOutputTextFile = "file", ItemsSeperatorChar = "sep", ItemsListArrayName = "rows" }.Execute(context);
                Assert.Equal("Name;Thickness;Count", File.ReadAllLines(file)[0]);

                // The rows are read into a new list stored under the key "back".
                new ReadRuleObjectsFromTextFile { ArrayInputTextFile = "file", ItemsSeperatorChar = "sep", ListRowInterfaceId = "rowType", ItemsListArrayName = "back" }.Execute(context);

                Assert.Empty((RuleErrorList)context["ErrorList"]);
                var back = ((IEnumerable)context["back"]).Cast<PanelRow>().ToList();
                Assert.Equal(new[] { "p1", "p2" }, back.Select(r => r.Name));
                Assert.Equal(12.5, back[0].Thickness);
                Assert.Equal(3, back[0].Count);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TextFileWithLeadingBlankLineStillTakesTheHeader()
        {
            var file = Path.Combine(Path.GetTempPath(), "rules166_" + Guid.NewGuid() + ".txt");
            // The first line is blank, so the reader must skip it and still find the header on the
            // next line.
            File.WriteAllText(file, "\nName;Thickness;Count\np1;12.5;3\n");
            var context = new DualRuleTaskExecutionContext();
            context["ErrorList"] = new RuleErrorList();
            context["rowType"] = new PanelRow();
            try
            {
                new ReadRuleObjectsFromTextFile { ArrayInputTextFile = file, ItemsSeperatorChar = ";", ListRowInterfaceId = "rowType", ItemsListArrayName = "back" }.Execute(context);

                var back = ((IEnumerable)context["back"]).Cast<PanelRow>().ToList();
                Assert.Equal("p1", Assert.Single(back).Name);
                Assert.Equal(12.5, back[0].Thickness);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ReadingAMissingFileIsRecordedAsError()
        {
            var context = new DualRuleTaskExecutionContext();
            var errors = new RuleErrorList();
            context["ErrorList"] = errors;
            context["rowType"] = new PanelRow();
            // The file does not exist. Execute returns normally and records exactly one Error
            // entry.
            new ReadRuleObjectsFromTextFile { ArrayInputTextFile = Path.Combine(Path.GetTempPath(), "missing166.txt"), ItemsSeperatorChar = ";", ListRowInterfaceId = "rowType", ItemsListArrayName = "back" }.Execute(context);
            Assert.Single(errors);
            Assert.Equal(GALDALOR.Common.MessageType.Error, errors[0].Type);
        }

        [Fact]
        public void HDF5WriteThenReadGivesTheSameRows()
        {
            var file = Path.Combine(Path.GetTempPath(), "rules166_" + Guid.NewGuid() + ".h5");
            var context = new DualRuleTaskExecutionContext();
            // The HDF5 tasks take the file and group from these fixed context keys, and HDF5Table
            // chooses the table inside the group.
            context["HDF5Path"] = file;
            context["HDF5Group"] = "Panels";
            context["rows"] = new System.Collections.Generic.List<PanelRow> { new PanelRow { Name = "p1", Thickness = 12.5, Count = 3 }, new PanelRow { Name = "p2", Thickness = 8.0, Count = 1 } };
            var back = new System.Collections.Generic.List<PanelRow>();
            // The reader fills this existing list in place, so the asserts read back from back
            // itself.
            context["back"] = back;
            try
            {
                new RunActivity(new WriteRuleObjectsToHDF5 { ItemArrayName = "rows", HDF5Table = "Plates" }).Execute(context);
                new RunActivity(new ReadRuleObjectsFromHDF5 { ItemArrayName = "back", HDF5Table = "Plates" }).Execute(context);

                Assert.Equal(new[] { "p1", "p2" }, back.Select(r => r.Name));
                Assert.Equal(8.0, back[1].Thickness);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// A minimal load context that supplies only the namespace manager.
        /// </summary>
        class Persistence : IXmlPersistenceContext
        {
            public XmlNamespaceManager NamespaceManager { get; set; }
        }

        [Fact]
        public void BlobAndErrorListGoThroughXml()
        {
            var blob = new BinaryBlob { Name = "b", ByteArray = new byte[] { 1, 2, 3 } };
            var errors = new RuleErrorList { Name = "errors" };
            errors.AddWarning("w", "d");
            var text = new StringWriter();
            // Both objects are saved as children of one root element, each as an element named
            // after its type.
            using (var writer = XmlWriter.Create(text))
            {
                writer.WriteStartElement("root");
                blob.Save(writer, null);
                errors.Save(writer, null);
                writer.WriteEndElement();
            }
            var doc = new XPathDocument(new StringReader(text.ToString()));
            var nav = doc.CreateNavigator();
            var ns = new XmlNamespaceManager(nav.NameTable);
            // The prefix is bound to the CLR namespace the saved elements use, so the XPath
            // lookups below can find them.
            ns.AddNamespace("al", "clr-namespace:Weldetec.TaskExecution");
            var context = new Persistence { NamespaceManager = ns };

            var blobBack = new BinaryBlob();
            blobBack.Load(nav.SelectSingleNode("root/al:BinaryBlob", ns), context);
            var errorsBack = new RuleErrorList();
            errorsBack.Load(nav.SelectSingleNode("root/al:RuleErrorList", ns), context);

            Assert.Equal(new byte[] { 1, 2, 3 }, blobBack.ByteArray);
            // Oid is written and read back too, so the loaded blob keeps its identity.
            Assert.Equal(blob.Oid, blobBack.Oid);
            Assert.Equal("errors", errorsBack.Name);
            // The one warning added before saving comes back with its text and its Warning type.
            Assert.Equal("w", errorsBack.Single().Text);
            Assert.Equal(GALDALOR.Common.MessageType.Warning, errorsBack.Single().Type);
        }
    }
}
