/*
 * Common label contract for setting or restoring label content, adding the label to a figure list,
 * and updating visibility from a LabelVisisbilityMode.
 */
using GALDALOR.Commons.Plugin.Model;
using System.Collections.Generic;
using System.Windows;
using DynamicGeometry;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.HullGeometry.Figures.Interfaces
{
    public interface ILabelDisplay
    {
        void RestoreDefaultLabelContent();

        void SetLabelContent(string content);
        
        void AddToFigureList(List<IFigure> figures);
        
        void UpdateLabelVisibility(LabelVisisbilityMode labelVisisbilityMode);
    }
}
