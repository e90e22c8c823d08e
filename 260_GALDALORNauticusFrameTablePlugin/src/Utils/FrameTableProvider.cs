/*
 * Finds the frame table among the current workspace's children and wraps it in an adapter on
 * request.
 */
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils.GirderPositions;

namespace GALDALOR.Nauticus.FrameTable.Plugin.Utils
{
    public class FrameTableProvider : IFrameTableProvider
    {
        /// <summary>
        /// The workspace is queried again on every read, so each adapter wraps whichever table is
        /// current at that moment.
        /// </summary>
        public IFrameTableModel FrameTable => GetFrameTable();

        public IFrameTableAdapter CreateFrameTableAdapter()
        {
            return new FrameTableAdapter(FrameTable);
        }

        /// <summary>
        ///     Gets the frame table.
        /// </summary>
        /// <returns></returns>
        public static IFrameTableModel GetFrameTable()
        {
            // The cast throws if the current workspace is not a PluginWorkspace; the result is
            // null when no child implements IFrameTableModel.
            return ((PluginWorkspace) ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace)
                .Children
                .OfType<IFrameTableModel>()
                .FirstOrDefault();
        }
    }
}
