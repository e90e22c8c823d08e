/*
 * Lets an item referenced by Guid take colour coding: a mesh colour with back colour, a line
 * colour, and colour-plot overrides using current and default colours and parent references.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    using System.Collections.Generic;
    using GALDALOR.Commons.ModelCore;
    using OBBEBEX.One.Graphics;

    public interface IColorCodeToApply : IReferencable<System.Guid>
    {
        void AssignMeshColor(Color color, Color backColor);

        void AssignLineColor(Color color);

        void OverrideColorPlotProperties(IColorPlotDataChanged colorPlot, Color currentColor, Color defaultColor,
            List<IColorCodeToApply> parentReferences);
    }
}
