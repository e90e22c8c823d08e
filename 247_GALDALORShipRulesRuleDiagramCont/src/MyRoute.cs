using System.Windows;
using System.Windows.Controls;
using Northwoods.GoXam;
using Northwoods.GoXam.Model;
using GALDALOR.ShipRules.RuleDiagram.Model;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Route that keeps the link points stored in the link data.
    /// </summary>
    public class MyRoute : Route
    {
        private DiaLinkData _linkData;
        public static bool DoUpdatePoints;
        public MyRoute(DiaLinkData linkData)
        {
            Routing = LinkRouting.Normal;
            _linkData = linkData;
            
        }

        /// <summary>
        /// Stored points win over computed ones unless DoUpdatePoints is set, so a saved route
        /// keeps its shape until a node is moved.
        /// </summary>
        protected override bool ComputePoints()
        {
            // A link with no model connection gets no points.
            if (_linkData.Connection == null) 
                return false;
            // An empty stored route always falls through to normal routing.
            if (_linkData.Route.Count > 0 && !DoUpdatePoints)
            {
                Points.Clear();
                foreach(Point p in _linkData.Route)
                {
                    Points.Add(p);
                }
                return true;
            }
            bool ret = base.ComputePoints();
            // The flag is static and stays set until the layout pass has run, so every link of a
            // moved node recomputes; a stored route is replaced by the recomputed points so the
            // new shape is kept.
            if (ret && _linkData.Route.Count > 0)
                UpdateRoute();
            if (DoUpdatePoints)
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() => DoUpdatePoints = false));
            return ret;
        }

        /// <summary>
        /// Replaces the stored route with the current points; later ComputePoints calls read it
        /// back while DoUpdatePoints is false.
        /// </summary>
        public void UpdateRoute()
        {
            _linkData.Route.Clear();
            foreach (Point p in Points)
            {
                _linkData.Route.Add(p);
            }
        }
    }
}
