/*
 * Two property-grid collection converters for node lists: one builds each new item through the
 * target panel's NewNode call, and the other passes fixed arguments to its base and reports that
 * no item can be added.
 */
using System.Windows.Media.Media3D;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class CustomNodeListConverter : ExpandableCollectionConverter
    {
        public override object CreateItem(IPropertyModel propertyModel)
        {
            // The target is used only when it implements IGeneralPanelPropertyGrid. Any other
            // target, including null, yields a null item.
            IGeneralPanelPropertyGrid generalPanelMirroredPropertyGrid = propertyModel.Target as IGeneralPanelPropertyGrid;

            if (generalPanelMirroredPropertyGrid != null)
            {
                UVSegment segment;
                // The segment returned through the out argument is discarded, so only the NewNode
                // result reaches the grid.
                return generalPanelMirroredPropertyGrid.GeneralPanel.NewNode(true, out segment, null);
            }
            return null;
        }

        public override bool AddItem(IPropertyModel propertyModel, object item)
        {
            return true;
        }

        public override bool CanAddItem(IPropertyModel propertyModel)
        {
            // Adding is reported as unavailable, although CreateItem and AddItem are still
            // defined.
            return false;
        }
    }

    public class ReadOnlyUVNodeCollectionConverter : ExpandableCollectionConverter
    {
        public ReadOnlyUVNodeCollectionConverter() : base(true, false)
        {
        }

        public override bool CanAddItem
        (
            IPropertyModel propertyModel
        )
        {
            return false;
        }
    }
}
