/*
 * Supplies a property-grid editor whose value template is found through a component resource key
 * tied to this type.
 */
using ActiproSoftware.Windows.Controls.Grids.PropertyEditors;
using System.Windows;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Helpers
{
    public class ExpressionPropertyEditor : PropertyEditor
    {

        public override object ValueTemplateKey
        {
            get
            {
                return expressionPropertyEditorKey;
            }

        }

        /// <summary>
        /// A template must be registered under this same type and name for the editor to show its
        /// value.
        /// </summary>
        private ResourceKey expressionPropertyEditorKey = new ComponentResourceKey(typeof(ExpressionPropertyEditor), "ExpressionPropertyEditor");
    }

}
