/*
 * Models one stiffener connection on a transverse bulkhead for the panel calculation. The
 * constructor captures the connection concept, scales its logical Y and Z by 1000, finds the spans
 * that end and begin at that point, fills default welding data, and looks up reference ids through
 * EndConnectionConverter. The location checks then pass either the connection point or the edges
 * of the penetrated plate's bounding box to TrvBhdLocalScantling or PcCompartmentHelper, using the
 * front span's compartment. Connection strength and welding results build up in two lists until
 * ClearResults empties them.
 */
using OBBEBEX.ShipRules.PanelCalcComponent;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Nauticus.Hull.CommonModels;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels
{
    /// <summary>
    /// TrvBhdPcStiffenerConnection
    /// </summary>
    public class TrvBhdPcStiffenerConnection : IPcStiffenerConnection
    {
        /// <summary>
        /// Source of the position, thicknesses, penetrated plate and user weld overrides; the
        /// position is read before the null check further down, so the constructor needs a non-null
        /// concept.
        /// </summary>
        private StiffenerConnectionConcept _stiffenerConnectionConcept;
        /// <summary>
        /// Span whose plate intersection ends at this connection; it stays null if no span matches,
        /// and the compartment-based checks call through it.
        /// </summary>
        private IPcStiffenerSpan _pcStiffenerSpanFront;
        /// <summary>
        /// Span whose plate intersection starts at this connection; it stays null if no span
        /// matches.
        /// </summary>
        private IPcStiffenerSpan _pcStiffenerSpanBehind;
        private IPcWelding _welding;
        /// <summary>
        /// Identifier passed in by the caller and returned unchanged through ConnectionId.
        /// </summary>
        private string _connectionId;
        /// <summary>
        /// Logical Y and Z scaled by 1000, so a logical Z of 12.5 is stored as 12500.
        /// </summary>
        private double _yPos;
        private double _zPos;
        /// <summary>
        /// Result lists created once in the constructor and returned as the same instances, so
        /// callers see and can change their contents; null results are never added.
        /// </summary>
        private List<object> _connectionStrengthResults;
        private List<object> _weldingResults;

        /// <summary>
        /// PcStiffener
        /// </summary>
        public IPcStiffener PcStiffener { get; set; }

        /// <summary>
        /// RefIdToCEndConnection
        /// </summary>
        public int RefIdToCEndConnection { get; } = -1;

        /// <summary>
        /// RefIdToCSlot
        /// </summary>
        public int RefIdToCSlot { get; } = -1;

        /// <summary>
        /// Order matters here: PcStiffener and the concept must be set before the span lookups read
        /// PcStiffener.StiffenerSpans and LogicalPosition, and the welding defaults read the
        /// concept's user weld leg lengths.
        /// </summary>
        public TrvBhdPcStiffenerConnection(IPcStiffener pcStiffener,
            StiffenerConnectionConcept stiffenerConnectionConcept, string connectionId)
        {
            PcStiffener = pcStiffener;
            _connectionId = connectionId;
            _stiffenerConnectionConcept = stiffenerConnectionConcept;
            // Scaled by 1000; IsInLowerPart divides ZPos by 1000 again to get back to the logical
            // scale.
            _yPos = _stiffenerConnectionConcept.LogicalPosition.Y * 1000;
            _zPos = _stiffenerConnectionConcept.LogicalPosition.Z * 1000;

            SetPcStiffenerSpanFront();
            SetPcStiffenerSpanBehind();
            SetWeldingDefaultData();

            _connectionStrengthResults = new List<object>();
            _weldingResults = new List<object>();

            // Both reference ids keep their initial value of -1 unless the matching converter call
            // reports success.
            if (this._stiffenerConnectionConcept != null)
            {
                int refId;

                // On success the id from the out parameter replaces the -1 default of the get-only
                // property.
                if (EndConnectionConverter.ConvertToCEndConnection(_stiffenerConnectionConcept.ParentStiffener,
                    this._stiffenerConnectionConcept, out refId))
                {
                    this.RefIdToCEndConnection = refId;
                }

                // Reuses refId; a value left by the previous call is only used if this conversion
                // also succeeds.
                if (EndConnectionConverter.ConvertToCSlot(this._stiffenerConnectionConcept.ParentStiffener,
                    this._stiffenerConnectionConcept, out refId))
                {
                    this.RefIdToCSlot = refId;
                }
            }
        }

        /// <summary>
        /// PcStiffenerSpanFront
        /// </summary>
        public IPcStiffenerSpan PcStiffenerSpanFront
        { get { return _pcStiffenerSpanFront; } }

        /// <summary>
        /// PcStiffenerSpanBehind
        /// </summary>
        public IPcStiffenerSpan PcStiffenerSpanBehind
        { get { return _pcStiffenerSpanBehind; } }

        /// <summary>
        /// PSMThickness
        /// </summary>
        public double PSMThickness
        { get { return _stiffenerConnectionConcept.CurrentPsmThickness(); } }

        /// <summary>
        /// Read live from the concept each time, not cached, so it follows later changes to the
        /// concept's thickness.
        /// </summary>
        public double LugThickness
        { get { return _stiffenerConnectionConcept.CurrentLugThickness(); } }

        /// <summary>
        /// Welding
        /// </summary>
        public IPcWelding Welding
        { get { return _welding; } }

        /// <summary>
        /// StiffenerConnectionConcept
        /// </summary>
        public StiffenerConnectionConcept StiffenerConnectionConcept
        { get { return _stiffenerConnectionConcept; } }

        /// <summary>
        /// ConnectionId
        /// </summary>
        public string ConnectionId
        { get { return _connectionId; } }

        /// <summary>
        /// YPos
        /// </summary>
        public double YPos
        { get { return _yPos; } }

        /// <summary>
        /// ZPos
        /// </summary>
        public double ZPos
        { get { return _zPos; } }

        /// <summary>
        /// IntersectingPanel
        /// </summary>
        public string IntersectingPanel
        {
            get
            {
                // Returns an empty string instead of null when no panel is penetrated.
                if (_stiffenerConnectionConcept.PenetratedPanel.HasValue)
                {
                    return _stiffenerConnectionConcept.PenetratedPanel.Value.Name;
                }
                else
                {
                    return "";
                }

            }
        }
        /// <summary>
        /// SetPcStiffenerSpanFront
        /// </summary>
         public void SetPcStiffenerSpanFront()
        {
            // The typed foreach casts each element to TrvBhdPcStiffenerSpan, so an element of
            // another type throws InvalidCastException; null entries are skipped.
            foreach (TrvBhdPcStiffenerSpan span in PcStiffener.StiffenerSpans)
            {
                if (span != null)
                {
                    // A span counts as the front span when its end point is within 0.01 of the
                    // connection point, measured at the logical scale; the first match wins
                    // because of the break.
                    if (span.StiffenerSpanPlateIntersection.EndPoint.DistanceTo(_stiffenerConnectionConcept.LogicalPosition) < 0.01)
                    {
                        _pcStiffenerSpanFront = span;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// SetPcStiffenerSpanBehind
        /// </summary>
        public void SetPcStiffenerSpanBehind()
        {
            foreach (TrvBhdPcStiffenerSpan span in PcStiffener.StiffenerSpans)
            {
                if (span != null)
                {
                    // Same 0.01 tolerance as the front lookup, but tested against the start point,
                    // which picks the span that continues past the connection.
                    if (span.StiffenerSpanPlateIntersection.StartPoint.DistanceTo(_stiffenerConnectionConcept.LogicalPosition) < 0.01)
                    {
                        _pcStiffenerSpanBehind = span;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// IsContinous
        /// </summary>
        public bool IsContinous
        {
            get
            {
                // Comparing the nullable result with false makes a null concept, or a null
                // IsTerminated, give false rather than true.
                return this._stiffenerConnectionConcept?.IsTerminated == false;
            }
        }

        /// <summary>
        /// IsConnected
        /// </summary>
        public bool IsConnected => false;

        /// <summary>
        /// PSMWebAngleToAttachedPlate
        /// </summary>
        public double PSMWebAngleToAttachedPlate
        {
            get
            {
                // Returns the overridable penetrated plate web angle when it has a value, and 0
                // when it has none or the concept is null.
                if (this._stiffenerConnectionConcept != null &&
                     this._stiffenerConnectionConcept.CurrentValueD(StiffenerConnectionConcept.Overrideables.PenetratedPlateStiffWebAngle).HasValue)
                {
                    return this._stiffenerConnectionConcept.CurrentValueD(StiffenerConnectionConcept.Overrideables.PenetratedPlateStiffWebAngle).Value;
                }

                return 0;
            }
        }

        /// <summary>
        /// IsBetweenTscantAndTmin
        /// </summary>
        public bool IsBetweenTscantAndTmin()
        {
            // Passes ZPos as both the lower and the upper bound, so the connection is checked as a
            // range of zero height.
            return TrvBhdLocalScantling.IsBetweenTscantAndTmin(ZPos, ZPos, PcStiffener.PcPanel);
        }

        /// <summary>
        /// IsPSMBetweenTscantAndTmin
        /// </summary>
        public bool IsPSMBetweenTscantAndTmin()
        {
            // The PSM variants test the penetrated plate's bounding box instead of the connection
            // point and return false when there is no penetrated plate.
            if (this._stiffenerConnectionConcept.PenetratedPlate != null)
            {
                // The plate's lowest and highest Z, each scaled by 1000 to match ZPos, give the
                // vertical range to check.
                return TrvBhdLocalScantling.IsBetweenTscantAndTmin(
                    this._stiffenerConnectionConcept.PenetratedPlate.GetBoundingBox().MinPoint.Z * 1000,
                    this._stiffenerConnectionConcept.PenetratedPlate.GetBoundingBox().MaxPoint.Z * 1000,
                    PcStiffener.PcPanel);
            }

            return false;
        }

        /// <summary>
        /// IsWithin3mAboveBottomChainLocker
        /// </summary>
        public bool IsWithin3mAboveBottomChainLocker()
        {
            // Needs a front span; the compartment comes from the span that ends at this
            // connection.
            return TrvBhdLocalScantling.IsWithin3mAboveBottomChainLocker(
                PcStiffenerSpanFront.GetCurrentCsisCompartment(), ZPos, PcStiffener.PcPanel);
        }

        /// <summary>
        /// IsPSMWithin3mAboveBottomChainLocker
        /// </summary>
        public bool IsPSMWithin3mAboveBottomChainLocker()
        {
            if (this._stiffenerConnectionConcept.PenetratedPlate != null)
            {
                // Uses the plate's lowest Z, scaled by 1000, as the height to check above the
                // chain locker bottom.
                return TrvBhdLocalScantling.IsWithin3mAboveBottomChainLocker(
                    PcStiffenerSpanFront.GetCurrentCsisCompartment(),
                    this._stiffenerConnectionConcept.PenetratedPlate.GetBoundingBox().MinPoint.Z * 1000,
                    PcStiffener.PcPanel);
            }

            return false;
        }

        /// <summary>
        /// IsWithinCorrosionZoneBelowDeck
        /// </summary>
        public bool IsWithinCorrosionZoneBelowDeck()
        {
            // Uses the connection's Y and Z, both at the 1000 scale.
            return TrvBhdLocalScantling.IsWithinCorrosionZoneBelowDeck(YPos, ZPos, PcStiffener.PcPanel);
        }

        /// <summary>
        /// IsPSMWithinCorrosionZoneBelowDeck
        /// </summary>
        public bool IsPSMWithinCorrosionZoneBelowDeck()
        {
            if (this._stiffenerConnectionConcept.PenetratedPlate != null)
            {
                // Uses the top corner of the plate's bounding box, its maximum Y and Z scaled by
                // 1000, as the point nearest the deck.
                return TrvBhdLocalScantling.IsWithinCorrosionZoneBelowDeck(
                    this._stiffenerConnectionConcept.PenetratedPlate.GetBoundingBox().MaxPoint.Y * 1000,
                    this._stiffenerConnectionConcept.PenetratedPlate.GetBoundingBox().MaxPoint.Z * 1000,
                    PcStiffener.PcPanel);
            }

            return false;
        }

        /// <summary>
        /// IsInUpperPartOfCargoHold
        /// </summary>
        public bool IsInUpperPartOfCargoHold()
        {
            return TrvBhdLocalScantling.IsInUpperPartOfCargoHold(
                 PcStiffenerSpanFront.GetCurrentCsisCompartment(), ZPos, PcStiffener.PcPanel);
        }

        /// <summary>
        /// IsPSMInUpperPartOfCargoHold
        /// </summary>
        public bool IsPSMInUpperPartOfCargoHold()
        {
            if (this._stiffenerConnectionConcept.PenetratedPlate != null)
            {
                // The upper-part test uses the plate's highest Z, while the lower-part test below
                // uses its lowest Z.
                return TrvBhdLocalScantling.IsInUpperPartOfCargoHold(
                    PcStiffenerSpanFront.GetCurrentCsisCompartment(),
                    this._stiffenerConnectionConcept.PenetratedPlate.GetBoundingBox().MaxPoint.Z * 1000,
                    PcStiffener.PcPanel);
            }

            return false;
        }

        /// <summary>
        /// IsInLowerPartOfCargoHold
        /// </summary>
        public bool IsInLowerPartOfCargoHold()
        {
            return TrvBhdLocalScantling.IsInLowerPartOfCargoHold(
                  PcStiffenerSpanFront.GetCurrentCsisCompartment(), ZPos, PcStiffener.PcPanel);
        }

        /// <summary>
        /// IsPSMInLowerPartOfCargoHold
        /// </summary>
        public bool IsPSMInLowerPartOfCargoHold()
        {
            if (this._stiffenerConnectionConcept.PenetratedPlate != null)
            {
                return TrvBhdLocalScantling.IsInLowerPartOfCargoHold(
                   PcStiffenerSpanFront.GetCurrentCsisCompartment(),
                    this._stiffenerConnectionConcept.PenetratedPlate.GetBoundingBox().MinPoint.Z * 1000,
                    PcStiffener.PcPanel);
            }

            return false;
        }

        /// <summary>
        /// IsInLowerPart
        /// </summary>
        public bool IsInLowerPart(Ship ship)
        {
            // Stays 0 only on the paths that return false before using it.
            double refHeightForLowerPart = 0;
            //get the height of the bhd;
            var csisCompartment = PcStiffenerSpanFront.GetCurrentCsisCompartment();
            if (csisCompartment != null)
            {
                // Only the first bounding box row of the compartment is used; a missing row or a
                // null MinZ makes the method return false.
                var boundingBoxRow = csisCompartment.GetCBoundingBoxRows().FirstOrDefault();
                if (boundingBoxRow != null && !boundingBoxRow.IsmBBoxMinZNull())
                {
                    // Divided by 1000 to match ZPos / 1000; for example mBBoxMinZ 2000 and ZPos
                    // 5000 are passed as 2.0 and 5.0.
                    refHeightForLowerPart = boundingBoxRow.mBBoxMinZ / 1000;
                    // The cast requires the front span to be a TrvBhdPcStiffenerSpan, which is
                    // where the compartment type comes from.
                    return PcCompartmentHelper.IsLowerPart(ship, ((TrvBhdPcStiffenerSpan)PcStiffenerSpanFront).GetCurrentCompartmentType(),
                        refHeightForLowerPart, this.ZPos / 1000);
                }
            }

            return false;
        }

        /// <summary>
        /// IsPSMInLowerPart
        /// </summary>
        public bool IsPSMInLowerPart(Ship ship)
        {
            if (this._stiffenerConnectionConcept.PenetratedPlate != null)
            {
                double refHeightForLowerPart = 0;
                //get the height of the bhd;
                var csisCompartment = PcStiffenerSpanFront.GetCurrentCsisCompartment();
                if (csisCompartment != null)
                {
                    var boundingBoxRow = csisCompartment.GetCBoundingBoxRows().FirstOrDefault();
                    if (boundingBoxRow != null && !boundingBoxRow.IsmBBoxMinZNull())
                    {
                        refHeightForLowerPart = boundingBoxRow.mBBoxMinZ / 1000;
                        // The plate's lowest Z is passed without scaling, which is the same scale
                        // as the logical position and therefore as ZPos / 1000 in IsInLowerPart.
                        return PcCompartmentHelper.IsLowerPart(ship, ((TrvBhdPcStiffenerSpan)PcStiffenerSpanFront).GetCurrentCompartmentType(), refHeightForLowerPart,
                                this._stiffenerConnectionConcept.PenetratedPlate.GetBoundingBox().MinPoint.Z);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// IsPSMUpperSurfaceOfInternalDeck
        /// </summary>
        public bool IsPSMUpperSurfaceOfInternalDeck()
        {
            // True when the plate's bounding box spans less than 5 in Z at the box's own scale,
            // that is, when it is nearly flat vertically.
            bool plateOrStiff = false;

            if (this._stiffenerConnectionConcept.PenetratedPlate != null)
            {
                if (this._stiffenerConnectionConcept.PenetratedPlate.GetBoundingBox().MaxPoint.Z
                    - this._stiffenerConnectionConcept.PenetratedPlate.GetBoundingBox().MinPoint.Z < 5)
                {
                    plateOrStiff = true;
                }
            }

            // The other three arguments are fixed, so only the flatness flag depends on this
            // connection.
            return PcUtils.IsUpperSurfaceOfInternalDeck(true, MEnumLevel1.TrueStrake, MEnumLevel2.UnknownUse,
                plateOrStiff);
        }

        /// <summary>
        /// ConnectionStrengthResults
        /// </summary>
        public List<object> ConnectionStrengthResults
        {
            get
            {
                return _connectionStrengthResults;
            }
        }

        /// <summary>
        /// WeldingResults
        /// </summary>
        public List<object> WeldingResults
        {
            get
            {
                return _weldingResults;
            }
        }

        /// <summary>
        /// AddConnectionStrengthResult
        /// </summary>
        public void AddConnectionStrengthResult(object result)
        {
            // Null results are dropped silently, so the list never holds null entries.
            if (result != null)
            {
                _connectionStrengthResults.Add(result);
            }
        }

        /// <summary>
        /// AddWeldingResult
        /// </summary>
        public void AddWeldingResult(object result)
        {
            if (result != null)
            {
                _weldingResults.Add(result);
            }
        }

        /// <summary>
        /// SetWeldingDefaultData
        /// </summary>
        public void SetWeldingDefaultData()
        {
            // Looks up the current workspace through the service container; a missing service or
            // workspace leaves csisShipData null, which takes the else branch with a gap of 0.
            var pluginWorkspace =
                ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>()
                    ?.CurrentWorkspace as
                    GALDALOR.Commons.Plugin.Model.PluginWorkspace;
            var csisShipData = pluginWorkspace?.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault()?.CsisShipData;

            // A new welding object replaces any earlier one each time this runs, so user weld leg
            // lengths are applied again as well.
            this._welding = new TrvBhdPcWelding();
            this._welding.F = 1;
            this._welding.L_weld = 1;
            this._welding.Lw = 1;
            this._welding.S_ctr = 1;
            this._welding.WeldingType = 0;
            // Under the CSR-H rule set the gap is fixed at 2 and the welding defaults table is not
            // read.
            if (csisShipData != null && csisShipData.IsCSR_H())
            {
                this._welding.T_gap = 2;
            }
            else
            {
                // Starts at 0 and keeps that value unless the first welding defaults row has a
                // non-empty mTgap.
                this._welding.T_gap = 0;
                //get the default value for Tgap
                var cWeldingDefaults = csisShipData?.DataSet.CWeldingDefaults.Select()
                    as GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.CWeldingDefaultsRow[];
                if (cWeldingDefaults?.Any() == true)
                {
                    // Only the first row of the defaults table is used.
                    var psmGapWeldingDefault = cWeldingDefaults.First();
                    if (!psmGapWeldingDefault.IsmTgapNull() && !string.IsNullOrEmpty(psmGapWeldingDefault.mTgap))
                    {
                        // The stored text is parsed as a length and converted to millimetres
                        // before it is assigned to T_gap.
                        var tgap = new GALDALOR.Commons.Plugin.Service.Model.LengthParameter(psmGapWeldingDefault.mTgap);
                        this._welding.T_gap = tgap.ValueInMillimeter;
                    }
                }
            }

            if (this._stiffenerConnectionConcept != null)
            {
                // User-entered bracket weld leg length overrides the direct leg length only when
                // present; otherwise it keeps the welding object's own default.
                if (this._stiffenerConnectionConcept.User_Bracket_WeldLegLength.HasValue)
                {
                    this._welding.L_leg_act_Direct = this._stiffenerConnectionConcept.User_Bracket_WeldLegLength.Value;
                }
            }

            if (this._stiffenerConnectionConcept != null)
            {
                // User-entered slot weld leg length likewise sets only the shear leg length.
                if (this._stiffenerConnectionConcept.User_Slot_WeldLegLength.HasValue)
                {
                    this._welding.L_leg_act_Shear = this._stiffenerConnectionConcept.User_Slot_WeldLegLength.Value;
                }
            }
        }

        /// <summary>
        /// ClearResults
        /// </summary>
        public void ClearResults()
        {
            // Empties both lists in place, so references obtained earlier through the result
            // properties see the cleared contents.
            _connectionStrengthResults.Clear();
            _weldingResults.Clear();
        }
    }
}
