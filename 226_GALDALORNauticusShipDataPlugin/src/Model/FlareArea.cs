/*
 * Holds a vessel's flare figures (projected deck area, waterplane areas and vertical distance from
 * summer load waterline to deck) and writes every change back into the CVesselFlareAttr record of
 * the attached CsisShipData. SetHasLargeFlare derives the large-flare flag from the applicable
 * rules. When it reads from the record, the stored flag or any nonzero figure also counts. Changes
 * to the relevant rule properties recompute the flag. The vertical distance is also a data-flow
 * parameter, and PerformAction copies its changes into the record.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using System;
using System.Linq;
using System.ComponentModel;
using QuantityTypes;

// Model (Source of data)
namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
	public class FlareArea : WorkspaceObject
	{
		private bool hasLargeFlare;
		private double areaOfWaterplane;
		double areaOfWaterplaneAtTSC_Aw;
		CsisShipData csisShipData;
		private double projectedDeckArea;
		RelationalProperty<LengthParameter> vertDistSummerLoadWLToDeck;
		ApplicableRules _applicableRules = null;
		/// <summary>
		/// While true, SetHasLargeFlare returns at once, so the setters run inside InitFlareArea do
		/// not compute the flag from half-assigned inputs.
		/// </summary>
		bool _initializing = false;

		public void InitFlareArea(CsisShipData csisShipData, ApplicableRules applicableRules)
		{
			_initializing = true;

			CsisShipData = csisShipData;
			ApplicableRules = applicableRules;

			_initializing = false;
			// This is the only flag computation during initialization, made once both inputs are
			// in place; fromCsis lets the record's stored flag take part.
			SetHasLargeFlare(true);
		}

		public CsisShipData CsisShipData
		{
			get { return csisShipData; }
			set
			{
				csisShipData = value;
				// Each setter called here writes its value back into the record.
				ProjectedDeckArea = csisShipData.CVesselFlareAttr.mDeckArea;
				AreaOfWaterplane = csisShipData.CVesselFlareAttr.mWLArea;
				// A null field in the record is loaded as 0, and the setter then writes that 0
				// into the record.
				AreaOfWaterplaneAtTSC_Aw = csisShipData.CVesselFlareAttr.IsmWaterplaneAreaAtTSCNull()
					? 0
					: csisShipData.CVesselFlareAttr.mWaterplaneAreaAtTSC;

				VertDistSummerLoadWLToDeck.ValueInMillimeter = csisShipData.CVesselFlareAttr.IsmZDeckFPNull()
					? 0
					: csisShipData.CVesselFlareAttr.mZDeckFP;
				SetHasLargeFlare(true);
			}
		}

		public ApplicableRules ApplicableRules
		{
			get { return _applicableRules; }
			set
			{
				if (_applicableRules == value)
					return;
				// Unhooking the old rules stops their later changes from recomputing this flag.
				if (_applicableRules != null)
				{
					_applicableRules.PropertyChanged -= OnApplicableRulesPropertyChanged;
				}

				_applicableRules = value;
				if (_applicableRules != null)
				{
					_applicableRules.PropertyChanged += OnApplicableRulesPropertyChanged;
					SetHasLargeFlare();
				}
			}
		}

		private void OnApplicableRulesPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e == null)
				return;
			if (e.PropertyName == nameof(ApplicableRules.IsContainerCarrier) ||
				e.PropertyName == nameof(ApplicableRules.IsContainerWithS11A) ||
				e.PropertyName == nameof(ApplicableRules.IsPassenger) ||
				e.PropertyName == nameof(ApplicableRules.IsRoRo) ||
				e.PropertyName == nameof(ApplicableRules.RuleCategory))
			{
				// Recomputes from the rules alone, because fromCsis is false, so any flag taken
				// from the record is replaced.
				SetHasLargeFlare();
			}
		}

		public bool HasLargeFlare
		{
			get { return hasLargeFlare; }
			set
			{
				if (csisShipData != null)
				{
					csisShipData.CVesselFlareAttr.mHasLargeFlare = value;
				}
				SetValue(ref hasLargeFlare, value);
			}
		}

		private void SetHasLargeFlare(bool fromCsis = false)
		{
			if (_initializing)
				return;

			var hasLargeFlareValue = false;
			if (ApplicableRules != null)
				hasLargeFlareValue =
					(ApplicableRules.RuleCategory == Enums.RuleCategory.GALRETO &&
					(ApplicableRules.IsContainerCarrier || ApplicableRules.IsPassenger || ApplicableRules.IsRoRo));

			if (fromCsis && csisShipData != null)
			{
				// With no stored flag, any nonzero deck area, waterplane area or vertical distance
				// also means large flare. For example, rules outside GALRETO with a deck area of
				// 12.5 give true. The area at TSC is not checked.
				HasLargeFlare = csisShipData.CVesselFlareAttr.IsmHasLargeFlareNull()
					? hasLargeFlareValue ||
						Math.Abs(ProjectedDeckArea) > 0 ||
						Math.Abs(AreaOfWaterplane) > 0 ||
						Math.Abs(VertDistSummerLoadWLToDeck.ValueInMillimeter) > 0
					: csisShipData.CVesselFlareAttr.mHasLargeFlare;

				// IsContainerWithS11A forces true, even over a stored false.
				if (ApplicableRules != null && ApplicableRules.IsContainerWithS11A)
				{
					HasLargeFlare = true;
				}
			}
			else
			{
				HasLargeFlare = hasLargeFlareValue;
			}
		}

		public double ProjectedDeckArea
		{
			get { return projectedDeckArea; }
			set
			{ 
				// This writes through csisShipData without a null check, so CsisShipData must be
				// assigned before this setter runs.
				csisShipData.CVesselFlareAttr.mDeckArea = value;
				SetValue(ref projectedDeckArea, value);
			}
		}

		public double AreaOfWaterplane
		{
			get { return areaOfWaterplane; }
			set
			{
				csisShipData.CVesselFlareAttr.mWLArea = value;
				SetValue(ref areaOfWaterplane, value);
			}
		}

		public double AreaOfWaterplaneAtTSC_Aw
		{
			get { return areaOfWaterplaneAtTSC_Aw; }
			set
			{
				csisShipData.CVesselFlareAttr.mWaterplaneAreaAtTSC = value;
				SetValue(ref areaOfWaterplaneAtTSC_Aw, value);
			}
		}

		public LengthParameter VertDistSummerLoadWLToDeck
		{
			get
			{
				// Created on first access and bound to this object under the property's name.
				return (LengthParameter)(vertDistSummerLoadWLToDeck ??= new RelationalProperty<LengthParameter>(this, nameof(VertDistSummerLoadWLToDeck), CreateParameter<LengthParameter>));
			}
		}

		protected override void OnAttached()
		{
			// Each attach registers under the "Geometry" group with a newly generated GUID as key.
			DataFlowService.Service.Register("Geometry", Guid.NewGuid().ToString(), this);
			AddReference(VertDistSummerLoadWLToDeck);
		}

		public override void UpdateDataFlowRelations()
		{
			foreach (var child in GetChildren())
			{
				AddReference(child as IDataFlowSource);
			}
		}

		public override void PerformAction(IDataFlowSource[] sourceArray)
		{
			// Only a change to the vertical distance is copied into the record, in millimetres.
			if (sourceArray.Contains(VertDistSummerLoadWLToDeck))
			{
				csisShipData.CVesselFlareAttr.mZDeckFP = VertDistSummerLoadWLToDeck.ValueInMillimeter;
			}
		}
	}
}
