/*
 * Converts between frame numbers and longitudinal x positions in millimetres. It uses the first
 * frame table among the current workspace's children, resolved through the service container on
 * every call.
 */
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class FrameConverter
    {
        #region --- Static methods ---

        /// <summary>
        /// Returns true when the frame cannot be confirmed: when no workspace service resolves,
        /// with x left at 0, or when the position found does not map back to "#" plus frameNr.
        /// Example: "12" succeeds only if the frame at the returned position is "#12". A missing
        /// frame table throws.
        /// </summary>
        public static bool ConvertFrameStringToXValue(string frameNr, out double xPositionInMilimeters)
        {
            IWorkspaceService wss = ServiceContainer.Current.Resolve<IWorkspaceService>();
            xPositionInMilimeters = 0;
            if (wss == null) return true;
            var myft = ((PluginWorkspace)wss.CurrentWorkspace).Children.OfType<IFrameTable>().FirstOrDefault();
            if (myft == null)
                throw new System.NullReferenceException();
            xPositionInMilimeters = myft.GetPosOfFrameNo(frameNr);
            if (myft.GetFrameNoAtPos(xPositionInMilimeters) != "#" + frameNr)
                return true;
            return false;
        }
        public static string ConvertXValueToFrameString(double iPositionInMillimeters)
        {
            var retVal = string.Empty;
            var wss = ServiceContainer.Current.Resolve<IWorkspaceService>();
            // With no service or workspace, the result is an empty string rather than a frame
            // name.
            if (wss == null || wss.CurrentWorkspace == null) return retVal;
            var myft = ((PluginWorkspace)wss.CurrentWorkspace).Children.OfType<IFrameTable>().FirstOrDefault();

            if (myft != null) retVal = myft.GetFrameNoAtPos(iPositionInMillimeters);
            return retVal;
        }
        #endregion
    }
}
