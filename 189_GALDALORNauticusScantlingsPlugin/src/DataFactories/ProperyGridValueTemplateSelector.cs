/*
 * Chooses the value cell template for each property-grid row. Rows with a ValuePropertyEditor use
 * that editor's template. Rows on a stiffener connection view model get the rule-and-override,
 * stock or primitive templates, and other rows fall back to their own ValueTemplate. Items that
 * are neither property model kind get null.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Grids;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Nauticus.Scantlings.Plugin.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.DataFactories
{
    public class ProperyGridValueTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Primitive templates
        /// </summary>
        public DataTemplate primitive { get; set; }

        /// <summary>
        /// StiffenerConnectionVM Property templates.
        /// </summary>
        public DataTemplate RuleAndOverrideMmTemplate { get; set; }

        /// <summary>
        /// StiffenerConnectionVM Property templates.
        /// </summary>
        public DataTemplate RuleAndOverrideKeyValTemplate { get; set; }

        /// <summary>
        /// Material Template
        /// </summary>
        public DataTemplate MaterialValueTemplate { get; set; }
       

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            //CODED PROPERTIES
            var cp = item as CodedPropertyDescriptorPropertyModel;
            if (cp != null)
            {
                // This check comes first, so the material rows built by
                // PropDataFactory_StiffenerConnections use MaterialValueTemplate whatever their
                // value type.
                if (cp.ValuePropertyEditor != null)
                {
                    return cp.ValuePropertyEditor.ValueTemplate as DataTemplate;
                }

                //Handle SCVM properties
                if (cp.Target is StiffenerConnectionVM)
                {
                    // Rule-and-override entries get one of the two rule templates. Strings go to a
                    // new stock PropertyGridValueTemplateSelector, and all other values get
                    // primitive.
                    var scvm = cp.Value as RuleAndOverrideValueEntry<StiffenerConnectionConcept.Overrideables>;
                    if (scvm != null)
                    {
                        // An entry with a PossibleItems list gets the key-value template; one
                        // without it gets RuleAndOverrideMmTemplate.
                        if (scvm.PossibleItems != null)
                        {
                            return RuleAndOverrideKeyValTemplate;
                        }
                        return RuleAndOverrideMmTemplate;
                    }
                    else if (cp.Value is string) return new PropertyGridValueTemplateSelector().SelectTemplate(item, container);
                    return primitive;
                }

                return cp.ValueTemplate as DataTemplate;
            }

            //CLASS PROPERTIES

            var tp = item as PropertyDescriptorPropertyModel;
            if (tp != null)
            {
                //Handle SCVM
                if (tp.Target is StiffenerConnectionVM)
                {
                    // Plain descriptor rows differ from coded ones: every rule-and-override entry
                    // gets the key-value template regardless of PossibleItems, and strings get
                    // primitive rather than the stock selector.
                    if (tp.Value is RuleAndOverrideValueEntry<StiffenerConnectionConcept.Overrideables>) return RuleAndOverrideKeyValTemplate;
                    else if (tp.Value is string) return primitive;
                }
                return tp.ValueTemplate as DataTemplate;
            }
            return null;
        }
    }
}
