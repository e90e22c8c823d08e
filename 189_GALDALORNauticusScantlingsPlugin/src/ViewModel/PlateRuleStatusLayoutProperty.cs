using System.Linq;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// The view model of the plate page: the general plate page's entries for a plate of a strake, with the position of
    /// the strake's end seam (its distance and reference), which the seam dialog sets through UpdatePosition.
    /// </summary>
    public class PlateRuleStatusLayoutProperty : GeneralPlateRuleStatusLayoutProperty
    {
        public new static PlateRuleStatusLayoutProperty Current { get; set; }

        /// <summary>The end seam of the strake of the first selected plate (null for a plate outside a strake).</summary>
        private PathPositions Seam => ((_selectedPlates.FirstOrDefault() as PlateStrakePlate)?.ParentGroup as PlateStrake)?.SeamEnd as PathPositions;

        public bool IsGeneralCrossSection => _csPart?.IsGeneralCrossSection == true;

        public string DistValueString => Seam?.StartPosition?.DistanceValue.Expression;

        public EnumDistRef Reference => Seam?.StartPosition?.DistanceReference.Value ?? EnumDistRef.UNDEFINED;

        /// <summary>Places the seam at the distance and by the reference chosen in the dialog.</summary>
        public void UpdatePosition(DistRefValueEditorViewModel model)
        {
            UpdatePosition(model.DistanceValueExpression, model.DistanceReference);
        }

        /// <summary>Places every position of the seam at <paramref name="distance"/> by <paramref name="reference"/>.</summary>
        public void UpdatePosition(string distance, EnumDistRef reference)
        {
            var seam = Seam;
            if (seam == null)
                return;
            using (var scope = _selectedPlates[0].ParentPart.BeginUndoScope())
            {
                foreach (var position in seam.Positions)
                {
                    position.DistanceReference.Value = reference;
                    position.DistanceValue.Expression = distance;
                }
                scope.Complete();
            }
            PublishModelModified();
            RaisePropertyChanged(nameof(DistValueString));
            RaisePropertyChanged(nameof(Reference));
        }
    }
}
