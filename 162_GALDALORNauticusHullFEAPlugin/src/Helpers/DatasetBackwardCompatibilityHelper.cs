/*
 * Reads stored boundary-condition XML for each FE analysis in the workspace and copies the values
 * into that analysis's general settings and boundary conditions. SetVewModelFromXML picks an HSR
 * or GALRETO reader from the ship's rule category and points it at each analysis folder in turn.
 * ReadXML then fills this object's public fields by ref and writes its arrays in place. These
 * fields are shared working storage reused for every analysis, so after the loop they hold
 * whatever the last ReadXML call left in them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.ShipRules.Common;
using static GALDALOR.Nauticus.Hull.FEAPlugin.Model.BoundaryConditions;
using GALDALOR.ShipRules.GALRETO;
using GALDALOR.ShipRules.HSR;
using Model = GALDALOR.Nauticus.Hull.FEAPlugin.Model;


namespace GALDALOR.Nauticus.Hull.FEAPlugin.Helpers
{
    public class DatasetBackwardCompatibilityHelper
    {
        /// <summary>
        /// Reader chosen in SetVewModelFromXML. It is replaced on every call and one instance
        /// serves all analyses of that call.
        /// </summary>
        FEMCommands_BoundaryConditions _hullPrimaryBCModel;

        /// <summary>
        /// Scalar values written by ReadXML through ref parameters.
        /// </summary>
        public double endBeamMOI;
        public double endBeamArea;
        public double verticalTorsionRef;

        /// <summary>
        /// Text extents and limits written by ReadXML through ref and copied unchanged into the
        /// analysis GeneralSettings.
        /// </summary>
        public string straftPos = "";
        public string strfwdPos = "";
        public string minY = "";
        public string maxY = "";
        public string minZ = "";
        public string maxZ = "";
        public CargoRegionEnum cargoRegion = CargoRegionEnum.MidshipCargoArea;
        /// <summary>
        /// NaN marks a neutral-axis coordinate as absent. The copy step stores an empty string for
        /// it.
        /// </summary>
        public double nay = double.NaN;
        public double naz = double.NaN;
        /// <summary>
        /// Each array holds six integer flags in the order Dx, Dy, Dz, Rx, Ry, Rz, matching how the
        /// loop maps indexes 0 to 5. ReadXML writes into these same array instances, so every
        /// analysis in the loop shares them.
        /// </summary>
        public int[] bcIndependentAft = new int[6];
        public int[] bcIndependentFwd = new int[6];
        public int[] bcLongitudinalAft = new int[6];
        public int[] bcLongitudinalFwd = new int[6];
        public int[] bcPointCLFwd = new int[6];
        public double[] bhdPositions = new double[4];

        private readonly IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        private readonly IPluginStorageService storageService = ServiceContainer.Current.Resolve<IPluginStorageService>();

        /// <summary>
        /// Reads the CSIS ship from the CompAndLoads instance and the folder root from the storage
        /// and workspace services. Each analysis is then updated from its own folder, independently
        /// of the others.
        /// </summary>
        public void SetVewModelFromXML(FEAnalyses feaAnalyses, ShipData.Plugin.Model.ShipData shipData)
        {
            var csisShip = CompAndLoads.CurrentInstance().CsisShip;

            // The high-speed rule categories use the HSR boundary-condition reader. Every other
            // category uses the GALRETO reader.
            if (shipData.ApplicableRules.RuleCategory == RuleCategory.OBBEBEX_HSLC ||
                shipData.ApplicableRules.RuleCategory == RuleCategory.OBBEBEX_RUNAV ||
                shipData.ApplicableRules.RuleCategory == RuleCategory.HighSpeed)
            {
                _hullPrimaryBCModel = new HSRFEMCommands_BoundaryConditions(csisShip);
            }
            else
            {
                _hullPrimaryBCModel =
                    new GALRETOFEMCommands_BoundaryConditions(csisShip);
            }

            // Make sure all analyses have the correct settings
            foreach (Model.FEAnalysis fea in feaAnalyses.Children.OfType<Model.FEAnalysis>())
            {
                // Path example: client root R, workspace path W and analysis folder F1 combine to
                // R/W/FEAnalyses/F1, using the platform separator.
                var folderName = Path.Combine(Path.Combine(Path.Combine(storageService.ClientRoot,
                    workspaceService.CurrentWorkspace.RelativePath), "FEAnalyses"), fea.FolderName);
                // Set per analysis because one reader instance serves the whole loop.
                _hullPrimaryBCModel.SetDataDirectory(folderName);
                
                // A file that fails to read is skipped. That analysis keeps its current settings,
                // and the other analyses are still updated.
                if (!_hullPrimaryBCModel.ReadXML(ref endBeamMOI, ref endBeamArea, ref verticalTorsionRef, ref straftPos,
                    ref strfwdPos, ref cargoRegion, ref nay, ref naz, bcIndependentAft, bcIndependentFwd,
                    bcLongitudinalAft, bcLongitudinalFwd, bcPointCLFwd, bhdPositions, ref minY, ref maxY, ref minZ,
                    ref maxZ))
                    continue;

                // Reached only when ReadXML returned true for this analysis.
                fea.GeneralSettings.AftModelExtentTxt = straftPos;
                fea.GeneralSettings.FwdModelExtentTxt = strfwdPos;
                fea.GeneralSettings.MinY = minY;
                fea.GeneralSettings.MaxY = maxY;
                fea.GeneralSettings.MinZ = minZ;
                fea.GeneralSettings.MaxZ = maxZ;
                fea.GeneralSettings.CargoHoldRegion = cargoRegion;
                NeutralAxes dualAxis = fea.BoundaryConditions.NeutralAxis;
                // NaN, or a value whose invariant text equals the default text, is stored as an
                // empty string; any other value is stored as its invariant text. Example: nay 2.5
                // with yDefault "2.5" stores "", and with yDefault "3" stores "2.5".
                if (Double.IsNaN(nay) ||
                    nay.ToString(CultureInfo.InvariantCulture) == dualAxis.yDefault)
                    dualAxis.y = "";
                else
                    dualAxis.y = nay.ToString(CultureInfo.InvariantCulture);
                if (Double.IsNaN(naz) ||
                    naz.ToString(CultureInfo.InvariantCulture) == dualAxis.zDefault)
                    dualAxis.z = "";
                else
                    dualAxis.z = naz.ToString(CultureInfo.InvariantCulture);

                // Invariant culture keeps the text free of culture-specific formatting. Indexes 0
                // to 2 go to Dx, Dy, Dz and 3 to 5 go to Rx, Ry, Rz. For example, {1,1,1,0,0,0}
                // gives Dx, Dy and Dz "1", and Rx, Ry and Rz "0".
                fea.BoundaryConditions.IndependentAft.Dx = bcIndependentAft[0].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.IndependentAft.Dy = bcIndependentAft[1].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.IndependentAft.Dz = bcIndependentAft[2].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.IndependentAft.Rx = bcIndependentAft[3].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.IndependentAft.Ry = bcIndependentAft[4].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.IndependentAft.Rz = bcIndependentAft[5].ToString(CultureInfo.InvariantCulture);

                fea.BoundaryConditions.IndependentFwd.Dx = bcIndependentFwd[0].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.IndependentFwd.Dy = bcIndependentFwd[1].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.IndependentFwd.Dz = bcIndependentFwd[2].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.IndependentFwd.Rx = bcIndependentFwd[3].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.IndependentFwd.Ry = bcIndependentFwd[4].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.IndependentFwd.Rz = bcIndependentFwd[5].ToString(CultureInfo.InvariantCulture);

                fea.BoundaryConditions.LongitudinalAft.Dx = bcLongitudinalAft[0].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.LongitudinalAft.Dy = bcLongitudinalAft[1].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.LongitudinalAft.Dz = bcLongitudinalAft[2].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.LongitudinalAft.Rx = bcLongitudinalAft[3].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.LongitudinalAft.Ry = bcLongitudinalAft[4].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.LongitudinalAft.Rz = bcLongitudinalAft[5].ToString(CultureInfo.InvariantCulture);

                fea.BoundaryConditions.LongitudinalFwd.Dx = bcLongitudinalFwd[0].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.LongitudinalFwd.Dy = bcLongitudinalFwd[1].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.LongitudinalFwd.Dz = bcLongitudinalFwd[2].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.LongitudinalFwd.Rx = bcLongitudinalFwd[3].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.LongitudinalFwd.Ry = bcLongitudinalFwd[4].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.LongitudinalFwd.Rz = bcLongitudinalFwd[5].ToString(CultureInfo.InvariantCulture);

                // Same six-index mapping as the sets above, applied to the forward centre-line
                // point set.
                fea.BoundaryConditions.PointCLFwd.Dx = bcPointCLFwd[0].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.PointCLFwd.Dy = bcPointCLFwd[1].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.PointCLFwd.Dz = bcPointCLFwd[2].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.PointCLFwd.Rx = bcPointCLFwd[3].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.PointCLFwd.Ry = bcPointCLFwd[4].ToString(CultureInfo.InvariantCulture);
                fea.BoundaryConditions.PointCLFwd.Rz = bcPointCLFwd[5].ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
