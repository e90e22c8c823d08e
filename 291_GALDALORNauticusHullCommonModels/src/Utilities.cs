/*
 * Builds an MWelding record of welding defaults for a stiffener from the current workspace's ship
 * data. The two public overloads gather actual weld leg lengths, either from a pair of stiffener
 * connection concepts or from the stiffener itself through StiffenerUtilities. Both hand off to a
 * private overload that reads the ship data and the first welding-defaults row, picks the gap
 * value and copies the leg lengths in. If no ship data or no defaults row is found, every overload
 * returns null, so callers must handle that case.
 */
using System.Linq;
using System.Reflection;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using log4net;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
    /// <summary>
    /// Utilities shared from various places
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// The Log.
        /// </summary>
        public static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Methods

        private static MWelding GetMWeldingData(Stiffener stiffener, double stiffenerTgap, double weldLegLength_Shear_Aft, double weldLegLength_Shear_Fwd, double weldLegLength_Direct_Aft, double weldLegLength_Direct_Fwd)
        {
            // Both lookups are null-conditional, so a missing service, a workspace that is not a
            // PluginWorkspace, or one without a ShipData child all end as a null csisShipData.
            var pWorkspace = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>()?.CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace;
            var csisShipData = pWorkspace?.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault()?.CsisShipData;

            if (csisShipData == null)
            {
                return null;
            }

            // Only the first row of the CWeldingDefaults table is read; an empty table returns
            // null even when the stiffener carries its own gap value.
            var wdRow = ((ShipDataDS.CWeldingDefaultsRow[])csisShipData.DataSet.CWeldingDefaults.Select()).FirstOrDefault();
            if (wdRow == null)
            {
                return null;
            }

            // F, L_weld, Lw and S_ctr are set to 1 and WeldingType to 0 here, not read from the
            // defaults row.
            var weldData = new MWelding
            {
                Name = "WeldingDefaults",
                F = 1,
                L_weld = 1,
                Lw = 1,
                S_ctr = 1,
                WeldingType = 0
            };

            // The gap is chosen in priority order: 2.0 when IsCSR_H holds, whatever the stiffener
            // says; then a positive stiffener gap; then the row's mTgap text; else 0. For example,
            // a stiffener gap of 3 with IsCSR_H false gives 3, while a gap of 0 falls through to
            // the row.
            if (csisShipData.IsCSR_H())
            {
                weldData.T_gap = 2.0;
            }
            else if (stiffenerTgap > 0)
            {
                weldData.T_gap = stiffenerTgap;
            }
            else if (wdRow.IsmTgapNull() || string.IsNullOrEmpty(wdRow.mTgap))
            {
                weldData.T_gap = 0.0;
            }
            else
            {
                // The stored gap is text parsed by LengthParameter and converted to millimetres;
                // any parse failure is swallowed and leaves a gap of 0.
                try
                {
                    var aux = new LengthParameter(wdRow.mTgap);
                    weldData.T_gap = aux.ValueInMillimeter;
                }
                catch
                {
                    weldData.T_gap = 0.0;
                }
            }

            weldData.L_leg_act_Shear_Aft = weldLegLength_Shear_Aft;
            weldData.L_leg_act_Shear_Fwd = weldLegLength_Shear_Fwd;
            weldData.L_leg_act_Direct_Aft = weldLegLength_Direct_Aft;
            weldData.L_leg_act_Direct_Fwd = weldLegLength_Direct_Fwd;

            return weldData;
        }

        public static MWelding GetMWeldingData(Stiffener stiffener, StiffenerConnectionConcept staCon, StiffenerConnectionConcept stoCon)
        {
            // Start connection values feed the aft legs and stop connection values the forward
            // legs, and an unset value becomes 0 through GetValueOrDefault. Passing 0 as the
            // stiffener gap means this overload never applies a user-overridden gap.
            return GetMWeldingData(stiffener, 0, staCon.CurrentValueD(StiffenerConnectionConcept.Overrideables.WeldLegLength).GetValueOrDefault(), stoCon.CurrentValueD(StiffenerConnectionConcept.Overrideables.WeldLegLength).GetValueOrDefault(), staCon.CurrentValueD(StiffenerConnectionConcept.Overrideables.WeldLegLengthDirect).GetValueOrDefault(), stoCon.CurrentValueD(StiffenerConnectionConcept.Overrideables.WeldLegLengthDirect).GetValueOrDefault());
        }

        public static MWelding GetMWeldingData(Stiffener stiffener)
        {
            // This overload reads the gap the user may have overridden on the stiffener's
            // connections, so a positive value wins over the defaults row unless IsCSR_H holds.
            var stiffenerTgap = stiffener.Connections.Value.GetWeldingUserOverriddenTgap();

            var weldLegLength_Shear_Aft = GetAftLegLengthShear(stiffener);
            var weldLegLength_Shear_Fwd = GetFwdLegLengthShear(stiffener);
            var weldLegLength_Direct_Aft = GetAftLegLengthDirect(stiffener);
            var weldLegLength_Direct_Fwd = GetFwdLegLengthDirect(stiffener);

            return GetMWeldingData(stiffener, stiffenerTgap, weldLegLength_Shear_Aft, weldLegLength_Shear_Fwd, weldLegLength_Direct_Aft, weldLegLength_Direct_Fwd);
        }

        /// <summary>
        /// This helper and the three below turn a missing leg length from StiffenerUtilities into
        /// 0, so the welding record always holds numbers.
        /// </summary>
        private static double GetAftLegLengthShear(Stiffener stiffener)
        {
            var lengthAft = StiffenerUtilities.GetAftLegLengthShear(stiffener);
            return lengthAft ?? 0;
        }

        private static double GetFwdLegLengthShear(Stiffener stiffener)
        {
            var lengthFwd = StiffenerUtilities.GetFwdLegLengthShear(stiffener);
            return lengthFwd ?? 0;
        }

        private static double GetAftLegLengthDirect(Stiffener stiffener)
        {
            var lengthAft = StiffenerUtilities.GetAftLegLengthDirect(stiffener);
            return lengthAft ?? 0;
        }

        private static double GetFwdLegLengthDirect(Stiffener stiffener)
        {
            var lengthFwd = StiffenerUtilities.GetFwdLegLengthDirect(stiffener);
            return lengthFwd ?? 0;
        }

        #endregion
    }
}
