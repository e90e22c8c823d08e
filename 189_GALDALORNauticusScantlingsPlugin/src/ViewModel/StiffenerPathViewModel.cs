using System.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// A stiffener's path as the property grid shows it: its positions, expanded by CustomPositionListConverter.
    /// </summary>
    public class StiffenerPathViewModel
    {
        public StiffenerPathViewModel(Stiffener stiffener)
        {
            Stiffener = stiffener;
        }

        public Stiffener Stiffener { get; }

        [TypeConverter(typeof(CustomPositionListConverter))]
        public RelationalList<GALDALOR.Commons.StructuralModel.Position> Positions => (Stiffener.Path as PathPositions)?.Positions;
    }
}
