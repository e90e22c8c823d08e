/*
 * Builds the text label for a 2D compartment cell from its linked 3D compartment and that
 * compartment's CCompartment data row. An empty string is returned when there is no 3D
 * compartment, when the reference is not a CCompartment, or when the row is deleted or detached.
 * When both frame positions are non-blank and the name is set, the label has three lines: name,
 * aft, forward. Otherwise it is the name alone, or empty. Exceptions are logged and the text built
 * so far is returned.
 */
using System;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.Nauticus.HullGeometry.Figures.Helpers
{
    public class CompartmentLabelReader
    {
        /// <summary>
        /// Looks up the current workspace on every read. Returns null when the service, the
        /// PluginWorkspace or a frame-table child is missing.
        /// </summary>
        private IFrameTable _frameTable
        {
            get
            {
                var pluginWorkspace =
                    ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace;
                return pluginWorkspace?.Children.OfType<IFrameTable>().FirstOrDefault();
            }
        }

        private ICell2D Cell2D { get; set; }

        public CompartmentLabelReader(ICell2D cell2D)
        {
            Cell2D = cell2D;
        }

        public string GeLabel()
        {
            var cell3d = (Cell2D?.Compartment2D as Compartment2D)?.Compartment3D;
            if (cell3d == null)
            {
                return string.Empty;
            }
            string aft = null;
            string fwd = null;
            var result = string.Empty;

            var compartmentEntry = cell3d.CsisReference as CCompartment;
            // Deleted and detached rows are filtered out before any column value such as mName is
            // read.
            if (compartmentEntry == null || compartmentEntry.RowState == System.Data.DataRowState.Deleted ||
                compartmentEntry.RowState == System.Data.DataRowState.Detached)
            {
                return string.Empty;
            }

            try
            {
                if (!string.IsNullOrWhiteSpace(cell3d.PosFwdFr) && !string.IsNullOrWhiteSpace(cell3d.PosAftFr) &&
                    compartmentEntry?.mName != null)
                {
                    aft = cell3d.PosAftFr;
                    fwd = cell3d.PosFwdFr;
                    // For example, name "WB1", aft "FR12" and forward "FR30" give "WB1", "FR12"
                    // and "FR30" on three lines, in that order.
                    result += $"{compartmentEntry.mName}{Environment.NewLine}{aft}{Environment.NewLine}{fwd}";
                }
                else if (compartmentEntry?.mName != null)
                {
                    result = compartmentEntry.mName;
                }
            }
            catch (Exception ex)
            {
                LogService.Error($"Exception when reading compartment name {ex.Message}");
            }

            return result;
        }
    }
}
