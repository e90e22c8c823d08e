/*
 * Remembers the part whose reshape adornments were updated last. When DiaPartManager reports
 * reshaped link points, UpdateRoute copies the current points of that link into its stored route,
 * but only if it is a Link using MyRoute.
 */
using System.Windows;
using System.Windows.Controls;
using Northwoods.GoXam.Tool;
using Northwoods.GoXam;
using GALDALOR.ShipRules.RuleDiagram.Model;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Customized version of LinkReshapingTool
    /// </summary>
    public class MyLinkReshapingTool : LinkReshapingTool
    {
        private Part _lastUpdatePart;
        public override void UpdateAdornments(Part part)
        {
            base.UpdateAdornments(part);
            _lastUpdatePart = part;
        }
        

        public void UpdateRoute()
        {
            if (_lastUpdatePart is Link)
            {
                Link updatelink = (Link)_lastUpdatePart;
                if (updatelink.Route is MyRoute)
                {
                    ((MyRoute)updatelink.Route).UpdateRoute();
                }
            }
        }
    }
}
