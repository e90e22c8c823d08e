/*
 * Wraps an optional snap target for display in a combo box; a null target stands for the default,
 * undefined choice. The display text is fixed at construction as the target's Name, or its
 * ScriptableName when asked. A null target shows UVNode.SnapPanelDefault.
 */
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts.GeneralPanels
{
    public class SnapPanelComboBoxItem
    {
        private readonly string comboBoxName;

        public string SnapObjectName
        {
            // Always uses ScriptableName, whatever the display text uses.
            get { return SnapObject == null ? UVNode.SnapPanelDefault : SnapObject.ScriptableName; }
        }

        public IObjectSnappableTo SnapObject
        {
            get;
        }

        public override string ToString()
        {
            return comboBoxName;
        }

        public bool IsSnapObjectSurfaceAndPartlyOfType(EnumSurfaceFunctionType functionType)
        {
            // Returns false when SnapObject is null or not a SurfaceConceptBase; the == true
            // comparison turns the null from ?. into false.
            return (SnapObject as SurfaceConceptBase)?.IsSurfacePartlyOfType(functionType) == true;
        }

        public SnapPanelComboBoxItem(IObjectSnappableTo snapObject, bool showScriptableNameInGui = false)
        {
            SnapObject = snapObject;
            if (showScriptableNameInGui)
            {
                comboBoxName = snapObject != null ? snapObject.ScriptableName : UVNode.SnapPanelDefault;
            }
            else
            {
                comboBoxName = snapObject != null ? snapObject.Name : UVNode.SnapPanelDefault;
            }
        }

        /// <summary>
        /// Create default (undefined) item.
        /// </summary>
        public static SnapPanelComboBoxItem CreateDefaultItem()
        {
            return new SnapPanelComboBoxItem(null);
        }

        public bool IsDefined()
        {
            return SnapObject != null;
        }
    }
}
