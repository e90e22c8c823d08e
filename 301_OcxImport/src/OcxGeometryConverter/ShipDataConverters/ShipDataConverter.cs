/*
 * Imports vessel-wide ship data by handing each category to a converter created through
 * DexConverterFactory. The stiffener, bracket and plate lists are read from the vessel once, in
 * the constructor, and passed to the end-connection and penetration converters. Convert runs
 * materials, bar sections, frame table and YZ grid in that order. When a WPF dispatcher exists,
 * each step is queued on it and waited for before the next starts; otherwise the steps are called
 * directly. End-connection and penetration results are merged into the vessel's id-to-type
 * mappings, and entries already there are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using OcxImport.General;
using OcxImport.Interfaces;
using OcxImport.Tools;
using log4net;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using Bracket = OcxReader.OcxConceptModel.Bracket;
using ConnectionConfiguration = OcxReader.OcxConceptModel.ConnectionConfigurations.ConnectionConfiguration;
using Material = OcxReader.OcxConceptModel.Material;
using Plate = OcxReader.OcxConceptModel.Plate;
using Stiffener = OcxReader.OcxConceptModel.Stiffener;

namespace OcxImport.OcxGeometryConverter.ShipDataConverters
{
	public class ShipDataConverter : DexConverterBase
	{
		public static double WebFramePositionToleranceInMeters = 0.1;

		/// <summary>
		/// Filled once in the constructor and shared by the end-connection and penetration
		/// conversions.
		/// </summary>
		private List<Stiffener> OcxStiffeners { get; }
		private List<Bracket> OcxBrackets { get; }
		private List<Plate> OcxPlates { get; }

		public void Convert()
		{
			if (IsDispatcherValid())
			{
				InvokeWithDispatcher(ConvertMaterials);
				InvokeWithDispatcher(ConvertBarSections);
				InvokeWithDispatcher(ConvertFrameTable);
				InvokeWithDispatcher(ConvertYzGrid);
			}
			else
			{
				ConvertMaterials();
				ConvertBarSections();
				ConvertFrameTable();
				ConvertYzGrid();
			}
		}

		private void InvokeWithDispatcher(Action method)
		{
			// BeginInvoke queues the action on the application's dispatcher, and Wait blocks the
			// caller until it has run, so the steps still happen one at a time and in order.
			System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, method).Wait();
		}
		
		public void ConvertGirdersAndBulkheads()
		{
			var girdersAndBulkheadsConverter = DexConverterFactory.Create<GirdersAndBulkheadsConverter>();

			if (IsDispatcherValid())
				InvokeWithDispatcher(girdersAndBulkheadsConverter.Convert);
			else
				girdersAndBulkheadsConverter.Convert();
		}

		public void ConvertGeneralShipData()
		{
			var generalShipDataConverter = DexConverterFactory.Create<GeneralShipDataConverter>();

			if (IsDispatcherValid())
				InvokeWithDispatcher(generalShipDataConverter.Convert);
			else
				generalShipDataConverter.Convert();
		}

		/// <summary>
		/// Application.Current is null when no WPF application is running, and callers then invoke
		/// the converters directly on the current thread.
		/// </summary>
		private static bool IsDispatcherValid()
		{
			return System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher != null;
		}

		public void ConvertFrameTable()
		{
			// When the frame table option is off, the step does nothing at all, and no converter
			// is created.
			if (!ImportOptions.IncludeFrameTable)
				return;
			
			var frameTableConverter = DexConverterFactory.Create<FrameTableConverter>();
			frameTableConverter.ConvertFrameTable();
		}

		private void ConvertYzGrid()
		{
			if (!ImportOptions.IncludeYZGrid)
				return;

			var yzGridConverter = DexConverterFactory.Create<YzGridConverter>();
			yzGridConverter.Convert();
		}

		public void ConvertConnectionConfigurations()
		{
			// Region-only imports skip connection configurations entirely.
			if (ImportOptions.IncludeRegionOnly)
				return;

			var converter = DexConverterFactory.Create<EndConnectionConverter>(OcxStiffeners, OcxBrackets);
			var ocxEndConnections = OcxVesselDataProvider.GetEndConnections(Vessel);
			var result = converter.Convert(ocxEndConnections);
			UpdateDictionary(result, Vessel.EndConnectionIdToNhTypeMapping);
		}

		public void ConvertPenetrations()
		{
			if (ImportOptions.IncludeRegionOnly)
				return;
			
			var converter = DexConverterFactory.Create<PenetrationConverter>(OcxStiffeners, OcxBrackets, OcxPlates);

			var shipData = ShipData.CurrentInstance();
			// Default slot templates are added before any penetration is converted, but only if a
			// ShipData instance exists.
			shipData?.Slots.AddDefaultTemplates();

			var ocxPenetrations = OcxVesselDataProvider.GetPenetrations(Vessel);
			// A separate converter handles the end connections carried by the penetrations first.
			// Its result is not stored; only the penetration converter's result reaches
			// SlotIdToNhTypeMapping.
			ConvertEndConnectionsInPenetrations(ocxPenetrations);

			var result = converter.Convert(ocxPenetrations);
			UpdateDictionary(result, Vessel.SlotIdToNhTypeMapping);
		}

		private void ConvertEndConnectionsInPenetrations(IEnumerable<OcxReader.OcxConceptModel.ConnectionConfigurations.Penetration> ocxPenetrations)
		{
			var endConnectionConverter = DexConverterFactory.Create<EndConnectionConverter>(OcxStiffeners, OcxBrackets);
			endConnectionConverter.Convert(ocxPenetrations.Cast<ConnectionConfiguration>().ToArray());
		}

		/// <summary>
		/// Existing keys win. If toBeUpdated holds A→1 and dictionary holds A→2 and B→3, the result
		/// is A→1 and B→3.
		/// </summary>
		private static void UpdateDictionary(Dictionary<string, int> dictionary, IDictionary<string, int> toBeUpdated)
		{
			foreach (var valueType in dictionary)
			{
				if (toBeUpdated.ContainsKey(valueType.Key))
					continue;

				toBeUpdated.Add(valueType.Key, valueType.Value);
			}
		}

		protected override string ErrorMessageObjectInfo()
		{
			return "Ship Data";
		}

		private void ConvertMaterials()
		{
			var converter = DexConverterFactory.Create<MaterialConverter>();
			// A null catalogue becomes an empty array. The returned mapping replaces
			// MaterialToNhTypeMapping outright rather than being merged.
			var ocxMaterials = Vessel.MaterialCatalogue?.ToArray() ?? new Material[0];
			var result = converter.Convert(ocxMaterials);
			Vessel.MaterialToNhTypeMapping = result;
		}

		private void ConvertBarSections()
		{
			var converter = DexConverterFactory.Create<BarSectionConverter>();
			// The same null fallback applies here, and the converter's return value is not kept.
			var ocxBarSections = Vessel.BarSections?.ToArray() ?? new OcxReader.OcxConceptModel.BarSection[0];
			converter.Convert(ocxBarSections);
		}

		public ShipDataConverter(GALDALOR.Commons.StructuralModelConcept.StructuralPart model, IGeometryAsyncService geometryService, OcxReader.OcxConceptModel.Vessel vessel, IOcxConverterFactory factory)
			: base(model, geometryService, vessel, factory)
		{
			OcxStiffeners = OcxVesselDataProvider.GetStiffeners(vessel);
			OcxBrackets = OcxVesselDataProvider.GetBrackets(vessel);
			OcxPlates = OcxVesselDataProvider.GetPlates(vessel);
		}
	}
}
