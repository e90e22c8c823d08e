using DynamicGeometry;
using GALDALOR.Commons.Plugin.Service.Model;
using System.Windows;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    /// <summary>
    /// Base class for Node Commands
    /// </summary>
    /// <seealso cref="GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands.ContextCommandBase" />
    public abstract class SingleGeometryNodeCommandBase : ContextCommandBase
    {
        /// <summary>
        /// Determines whether the command should be visible in the given context.
        /// </summary>
        /// <param name="context">The context in which the command may be presented.</param>
        /// <returns>True if the command should be visible.</returns>
        public override bool IsVisible(ContextMenuContext context)
        {
            // Hidden in the global model; only one selected geometry node makes it visible.
            return  !context.IsGlobalModel && context.IsSingleGeometryNodeSelected;
        }

        /// <summary>
        /// Determines whether the command is enabled in the given context.
        /// </summary>
        /// <param name="context">The context in which the command may be presented.</param>
        /// <returns>True if the command should be enabled.</returns>
        public override bool IsEnabled(ContextMenuContext context)
        {
            // This does not check IsGlobalModel; visibility already does that.
            return context.IsSingleGeometryNodeSelected;
        }
    }
}
