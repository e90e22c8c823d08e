/*
 * Builds a new stiffener path position when the property grid asks for a collection item, and
 * stops the grid from adding items on its own.
 */
using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class CustomPositionListConverter : ExpandableCollectionConverter
    {
        /// <summary>
        /// Returns null when the grid target is not a stiffener path view model or when its path is
        /// not position-based.
        /// </summary>
        public override object CreateItem(IPropertyDataAccessor propertyDataAccessor)
        {
            var stiffenerPath = propertyDataAccessor.Target as StiffenerPathViewModel;
            if (stiffenerPath == null)
            {
                return null;
            }
            var stiffenerPositions = stiffenerPath.Stiffener.Path as PathPositions;
            if (stiffenerPositions == null)
            {
                return null;
            }
            // The suffix is computed before CreatePosition runs. With three existing positions,
            // the name ends in _position1.
            var position = stiffenerPositions.CreatePosition(stiffenerPath.Stiffener.Name + "_position" + (stiffenerPositions.Positions.Count-2));
            // Places the new position 2 m past the position just before it. A previous value of
            // 3.5 m gives the expression 5.5m.
            position.DistanceValue.Expression = (stiffenerPositions.Positions[stiffenerPositions.Positions.IndexOf(position)-1].DistanceValue.ValueInMeter+2).ToString()+"m";
            position.DistanceReference.Value = EnumDistRef.DISTCURVE;
            return position;
        }

        /// <summary>
        /// Both overrides return false, so the grid is told that items cannot be added through this
        /// converter.
        /// </summary>
        public override bool AddItem(IPropertyDataAccessor propertyDataAccessor, object item)
        {
            return false;
        }
        public override bool CanAddItem(IPropertyDataAccessor propertyDataAccessor)
        {
            return false;
        }
    }
}
