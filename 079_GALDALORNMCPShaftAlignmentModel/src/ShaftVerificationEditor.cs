/*
 * Property-grid editor that opens the condition-dependent verification dialog in a modal window.
 * For one Shaft-derived instance it uses the single-element verification mode. For a
 * multi-selection of Shafts, the exact runtime type of the first element picks the shaft, flange
 * or shrink-fit mode, and the grid context is passed so the dialog can reach the whole selection.
 */
using System.ComponentModel;
using System.Drawing.Design;
using GALDALOR.NMCP.Common.Core.Interface;
using System.Windows.Forms;
using System;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    internal class ShaftVerificationEditor : UITypeEditor
    {
        #region Methods

        /// <summary>
        /// Determines whether the method that EditValue supports is
        /// modal or not.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Display a dialog box and return the value.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A single selected object of any Shaft-derived type goes to the plain Verification
            // mode.
            var shaft = context.Instance as Shaft;

            if (shaft != null)
            {
                NumberFormats numberFormats = new NumberFormats(Properties.Settings.Default.NumberFormats);
                DlgConditionDependent dlgConditionDependent = new DlgConditionDependent(shaft, shaft.DataModel, numberFormats,
                    InputTypeEnum.Verification, null);
                dlgConditionDependent.ShowDialog();
            }

            if (context.Instance is Array)
            {
                var instances = (IScriptableObject[])context.Instance;
                for (int i = 0; i < instances.Length; i++)
                {
                    // Every selected object must pass `is Shaft`; one that fails ends the method
                    // without a dialog.
                    if (!(instances[i] is Shaft))
                        return string.Empty;
                }
                NumberFormats numberFormats = new NumberFormats(Properties.Settings.Default.NumberFormats);

                // GetType() is compared for exact equality, so a subclass matches none of the
                // three checks. For example, a selection that starts with a Spacerring opens no
                // dialog at all. Only the first element's type is checked, so a mixed selection is
                // handled as the first element's kind.
                if ((instances[0]).GetType() == typeof(Shaft))
                {
                    Shaft shaft1 = instances[0] as Shaft;

                    if (shaft1 != null)
                    {
                        DlgConditionDependent dlgConditionDependent = new DlgConditionDependent(null, shaft1.DataModel, numberFormats,
                            InputTypeEnum.MultiVerificationShaft, context);
                        dlgConditionDependent.ShowDialog();
                    }
                }

                if ((instances[0]).GetType() == typeof(Flange))
                {
                    Flange flange = instances[0] as Flange;

                    if (flange != null)
                    {
                        DlgConditionDependent dlgConditionDependent = new DlgConditionDependent(null, flange.DataModel, numberFormats,
                            InputTypeEnum.MultiVerificationFlange, context);
                        dlgConditionDependent.ShowDialog();
                    }
                }

                if ((instances[0]).GetType() == typeof(ShrinkFit))
                {
                    ShrinkFit shrinkFit = instances[0] as ShrinkFit;

                    if (shrinkFit != null)
                    {
                        DlgConditionDependent dlgConditionDependent = new DlgConditionDependent(null, shrinkFit.DataModel, numberFormats,
                            InputTypeEnum.MultiVerificationShrinkFit, context);
                        dlgConditionDependent.ShowDialog();
                    }
                }
            }

            // An empty string is returned on every path, including when no branch matched.
            return string.Empty;
        }

        #endregion
    }
}
