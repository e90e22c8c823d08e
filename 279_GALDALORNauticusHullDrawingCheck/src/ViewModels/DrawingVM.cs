/*
 * Carries only the command object that the plugin assigns to it.
 */
using GALDALOR.Nauticus.Hull.DrawingCheckPlugin.Commands;

namespace GALDALOR.Nauticus.Hull.DrawingCheckPlugin.ViewModels
{
    class DrawingVM
    {
        public DrawCheck_Commands Commands { get; internal set; }
    }
}
