using System;
using System.IO;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.RuleCalculator
{
    /// <summary>
    /// The rule calculator's entry for 3D-Beam (BeamGrillageLoads): opens a vessel's ship data, exports its frame table, and
    /// loads a beam model to calculate and export its rule loads.
    /// </summary>
    public class GrillageInterface
    {
        private CsisFrameTable _frameTable;

        /// <summary>
        /// Only the frame table is read by OpenShip.
        /// </summary>
        public bool FrameTableOnly { get; set; }

        /// <summary>
        /// shipDataDir holds the CSIS folder of the vessel (its parent folder, or a TempModel folder).
        /// </summary>
        public void OpenShip(string shipDataDir)
        {
            _frameTable = new CsisFrameTable(new DirectoryInfo(shipDataDir).Name);
            using (var stream = File.OpenRead(Path.Combine(shipDataDir, "CSIS", CsisFrameTable.DefaultFileName)))
                _frameTable.ReadStream(stream);
        }

        public void ExportFrameTable(string fileName)
        {
            if (_frameTable == null)
                throw new InvalidOperationException("No ship is open.");
            _frameTable.WriteFile(Path.GetFullPath(fileName));
        }

        // The load path runs the grillage PSM calculation (Model/RV5GrillagePSM.cs), which is not in this build yet.
        public void Load3DBeamModel(string beamFile, int pos1, bool isTrvStiff)
        {
            throw new NotSupportedException("The grillage load calculation (RV5GrillagePSM) is not in this build.");
        }

        public void Calculate()
        {
            throw new NotSupportedException("The grillage load calculation (RV5GrillagePSM) is not in this build.");
        }

        public void ExportLoads(string fileName)
        {
            throw new NotSupportedException("The grillage load calculation (RV5GrillagePSM) is not in this build.");
        }
    }
}
