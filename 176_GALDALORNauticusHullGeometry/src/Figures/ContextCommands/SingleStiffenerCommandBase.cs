using DynamicGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    /// <summary>
    /// Base class for Stiffener Commands
    /// </summary>
    /// <seealso cref="GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands.ContextCommandBase" />
    public abstract class SingleStiffenerCommandBase : ContextCommandBase
    {
        /// <summary>
        /// Determnes whether the command should be visible in the given context.
        /// </summary>
        /// <param name="context">The context in which the command may be presented.</param>
        /// <returns>True if the command should be visible.</returns>
        public override bool IsVisible(ContextMenuContext context)
        {
            // Either an ordinary stiffener or a transverse plate stiffener counts, and the global
            // model is not checked.
            return context.IsSingleStiffenerSelected || context.IsSingleTrvPlateStiffenerSelected;
        }

        /// <summary>
        /// Determines whether the command is enabled in the given context.
        /// </summary>
        /// <param name="context">The context in which the command may be presented.</param>
        /// <returns>True if the command should be enabled.</returns>
        public override bool IsEnabled(ContextMenuContext context)
        {
            // Enabled under exactly the same conditions as visible.
            return context.IsSingleStiffenerSelected || context.IsSingleTrvPlateStiffenerSelected;
        }
    }
}
