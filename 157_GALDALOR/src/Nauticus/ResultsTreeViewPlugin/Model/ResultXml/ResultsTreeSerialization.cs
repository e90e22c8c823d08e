/*
 * Describes a named tree of result tables for XML and reads or writes it with XmlSerializer. The
 * XmlInclude list tells the serializer about the table, row, column, cell and metadata types that
 * may appear in the tree. Deserialize reads a TreeNodeXml root, while Serialize writes a
 * CrossSectionResultsXml.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.RuleInprocService.MetaData;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ResultXml
{
	[XmlInclude(typeof(MTable))]
	[XmlInclude(typeof(MRow))]
	[XmlInclude(typeof(MColumn))]
	[XmlInclude(typeof(MCellCollection))]
	[XmlInclude(typeof(ColumnMetaData))]
	[XmlInclude(typeof(TableMetaData))]
	[XmlInclude(typeof(EnumColumnVisible))]
	public class TreeNodeXml
	{
		public string Name { get; set; }
		public ResultTableXml ResultTable { get; set; }
		/// <summary>
		/// The list starts empty, so a node with no children can be walked without a null check.
		/// </summary>
		public List<TreeNodeXml> Children { get; set; } = new List<TreeNodeXml>();
	}

	public class ResultTreeXmlSerializer
	{
		public static TreeNodeXml Deserialize(Stream stream)
		{
			var serialiser = new XmlSerializer(typeof(TreeNodeXml));
			return (TreeNodeXml)serialiser.Deserialize(stream);
		}

		public static void Serialize(Stream stream, CrossSectionResultsXml csResult)
		{
			var overrides = new XmlAttributeOverrides();
			var attrs = new XmlAttributes();
			attrs.XmlIgnore = true;
			// The serializer is built for CrossSectionResultsXml, so the written root element is
			// of that type rather than TreeNodeXml.
			var serialiser = new XmlSerializer(typeof(CrossSectionResultsXml));
			serialiser.Serialize(stream, csResult);
		}

	}
}
