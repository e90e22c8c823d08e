/*
 * Property-grid editor that opens the condition-dependent loads dialog in a modal window. For a
 * single Shaft, the dialog gets that shaft; for a multi-selection made up only of shafts, it gets
 * the grid context instead. Every path returns an empty string.
 */
using System.ComponentModel;
using System.Drawing.Design;
using GALDALOR.NMCP.Common.Core.Interface;
using System.Windows.Forms;
using System;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    internal class ShaftLoadsEditor : UITypeEditor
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
            // `as` also matches subclasses of Shaft, so any Shaft-derived element opens the
            // single-element dialog.
            var shaft = context.Instance as Shaft;

            if (shaft != null)
            {
                NumberFormats numberFormats = new NumberFormats(Properties.Settings.Default.NumberFormats);
                DlgConditionDependent dlgConditionDependent = new DlgConditionDependent(shaft, shaft.DataModel, numberFormats,
                    InputTypeEnum.Loads, null);
                dlgConditionDependent.ShowDialog();
            }

            if (context.Instance is Array)
            {
                // The instance array is cast to IScriptableObject[]. If any element is not a
                // Shaft, the method returns at once and shows no dialog.
                var instances = (IScriptableObject[])context.Instance;
                for (int i = 0; i < instances.Length; i++)
                {
                    if (!(instances[i] is Shaft))
                        return string.Empty;
                }
                NumberFormats numberFormats = new NumberFormats(Properties.Settings.Default.NumberFormats);
                // Only the first selected shaft supplies the data model; the selection itself
                // reaches the dialog through the context.
                Shaft shaft1 = instances[0] as Shaft;
                DlgConditionDependent dlgConditionDependent = new DlgConditionDependent(null, shaft1.DataModel, numberFormats,
                    InputTypeEnum.MultiLoads, context);
                dlgConditionDependent.ShowDialog();
                
            }

            // An empty string is returned whether or not a dialog was shown or changed anything.
            return string.Empty;
        }

        #endregion
    }
}
