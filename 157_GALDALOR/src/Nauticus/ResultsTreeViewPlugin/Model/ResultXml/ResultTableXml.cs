/*
 * Gives a results table a form that XmlSerializer can write. The live DataSet and MetaData are
 * marked to be ignored and are exposed instead as MetaDataXml and TableXml, whose setters discard
 * what they receive. After deserialization, DataSet and MetaData are therefore left unset. The
 * plot, selection and referencable queries all return null, and the result type reads "not
 * available", so callers must handle null results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Extensions;
using GALDALOR.Nauticus.RuleInprocService;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.Messages;
using GALDALOR.Nauticus.Scantlings.Plugin.StatusPlot.Messages;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ResultXml
{
	public class ResultTableXml : IResultsTable
	{
		public ResultTableXml()
		{
		}

		[XmlIgnore]
		public IDataSet DataSet { get; set; }

		[XmlIgnore]
		public ITableMetaData MetaData { get; set; }

		/// <summary>
		/// Only a TableMetaData instance is written; any other ITableMetaData gives null here.
		/// </summary>
		public TableMetaData MetaDataXml { get => MetaData as TableMetaData; set { } }

		[XmlIgnore]
		public string CSVExtension { get; set; }

		public MTable TableXml
		{
			get
			{
				// A new MTable is built from DataSet on every read, so writing the XML reflects
				// the data set's current contents.
				return MTableBuilder.Build(DataSet);
			}

			set { }
		}

		/// <summary>
		/// This property has a working setter, so it survives a round trip through XML.
		/// </summary>
		public bool HasHiddenColumns { get; set; }

		public ColorPlotDataChanged GetColorPlotDataFor(IColumnMetaData column, bool isResult)
		{
			return null;
		}

		public IColumnMetaData GetDefaultColorPlotColumn()
		{
			return null;
		}

		public ProfilePlotDataChanged GetProfilePlotDataFor(IColumnMetaData column, bool usePercentColors)
		{
			return null;
		}

		public IEnumerable<GALDALOR.Commons.ModelCore.IReferencable<System.Guid>> GetReferencables(IEnumerable<object> items)
		{
			return null;
		}

		public IList<object> GetSelectedRows(IEnumerable<WorkspaceObject> selectedScantlings)
		{
			return null;
		}

		public StatusPlotChanged GetStatusPlotData()
		{
			return null;
		}

		public string GetResultTypeString()
		{
			return "not available";
		}
	}
}
