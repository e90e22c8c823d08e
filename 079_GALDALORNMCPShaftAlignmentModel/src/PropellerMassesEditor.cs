/*
 * Property-grid editors that open modal dialogs for propeller masses, bearing offsets and shaft
 * generator offsets. Each EditValue takes the edited object from context.Instance, builds
 * NumberFormats from the stored NumberFormats setting, and shows a dialog with that object and its
 * DataModel. When the grid edits several objects at once, Instance is an array, and a multi-object
 * dialog gets the descriptor context in place of a single object. Every path of each EditValue
 * returns string.Empty rather than the incoming value.
 */
using System;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Drawing.Drawing2D;
using GALDALOR.NMCP.Common.Core.Interface;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    #region PropellerMassesEditor
    class PropellerMassesEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {

            // If Instance is not a Propeller, or its DataModel is null, no dialog opens and
            // string.Empty is still returned.
            Propeller prop = context.Instance as Propeller;
            if (prop != null)
            {
                NumberFormats numberFormats = new NumberFormats(GALDALOR.NMCP.ShaftAlignment.Model.Properties.Settings.Default.NumberFormats);
                if (prop.DataModel != null)
                {
                    DlgPropeller dlg = new DlgPropeller(prop, prop.DataModel, numberFormats);
                    dlg.ShowDialog();
                }
            }
            return string.Empty;
        }
    }
    #endregion
    #region BearingOffsetsEditor
    class BearingOffsetsEditor : System.Drawing.Design.UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {

            Bearing bea = context.Instance as Bearing;
            if (bea != null)
            {
                NumberFormats numberFormats = new NumberFormats(GALDALOR.NMCP.ShaftAlignment.Model.Properties.Settings.Default.NumberFormats);
                if (bea.DataModel != null)
                {
                    // The dialog is told which input to show through InputTypeEnum. Offsets
                    // selects the single-bearing case, and the last argument is null because only
                    // one object is edited.
                    DlgConditionDependent dlg = new DlgConditionDependent(
                        bea,
                        bea.DataModel,
                        numberFormats,
                        InputTypeEnum.Offsets,
                        null);
                    dlg.ShowDialog();
                }
            }

            // This check is separate from the single-bearing branch above. A lone Bearing is not
            // an Array, so at most one of the two branches opens a dialog.
            if (context.Instance is Array)
            {
                IScriptableObject[] objects;
                // An array whose element type is not IScriptableObject or derived from it makes
                // this cast throw InvalidCastException.
                objects = (IScriptableObject[])context.Instance;

                // Every selected element must be a Bearing. For example, a selection of two
                // bearings and one shaft returns string.Empty at the shaft, before any dialog
                // opens.
                for (int i = 0; i < objects.Length; i++)
                {
                    if (!(objects[i] is Bearing))
                    {
                        return string.Empty;
                    }
                }
                NumberFormats numberFormats = new NumberFormats(GALDALOR.NMCP.ShaftAlignment.Model.Properties.Settings.Default.NumberFormats);
                // The first element only supplies the DataModel. The dialog receives null as the
                // object and the whole context instead, with InputTypeEnum.MultiOffsets.
                Bearing bearing = objects[0] as Bearing;
                if (bearing != null)
                {
                    DlgConditionDependent dlg = new DlgConditionDependent(
                        null,
                        bearing.DataModel,
                        numberFormats,
                        InputTypeEnum.MultiOffsets,
                        context);
                    dlg.ShowDialog();
                }
            }
            return string.Empty;
        }
    }
    #endregion
    #region Shaft Generator Offsets Editor
    class ShaftGeneratorOffsetsEditor : UITypeEditor
    {
        /// <summary>
        /// Decides if the ... Button for Editor should appear, the flag "ConsiderMagneticForce" defines if the cell must be editable or not
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // A single Shaft decides the style from its ConsiderMagneticForce flag alone.
            Shaft shaft = context.Instance as Shaft;
            if (shaft != null)
            {
                if (shaft.ConsiderMagneticForce)
                {
                    return UITypeEditorEditStyle.Modal;
                }
                else
                {
                    return UITypeEditorEditStyle.None;
                }
            }
            // For a multiselection, every element must be a Shaft with ConsiderMagneticForce set.
            // For example, two shafts where one has the flag false give None, so no button
            // appears.
            if (context.Instance is Array)
            {
                IScriptableObject[] iscriptableObjects = (IScriptableObject[])context.Instance;
                foreach (IScriptableObject iscriptableObject in iscriptableObjects)
                {
                    Shaft shaftMulti = iscriptableObject as Shaft;
                    if (shaftMulti == null)
                    {
                        return UITypeEditorEditStyle.None;
                    }
                    if (!shaftMulti.ConsiderMagneticForce)
                    {
                        return UITypeEditorEditStyle.None;
                    }
                }
                return UITypeEditorEditStyle.Modal;
            }
            // An instance that is neither a Shaft nor an array falls through to Modal.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // This follows the same order as BearingOffsetsEditor.EditValue: first the
            // single-shaft case with GeneratorOffsets, then the array case.
            Shaft shaft = context.Instance as Shaft;
            if (shaft != null)
            {
                NumberFormats numberFormats = new NumberFormats(GALDALOR.NMCP.ShaftAlignment.Model.Properties.Settings.Default.NumberFormats);
                if (shaft.DataModel != null)
                {
                    DlgConditionDependent dlg = new DlgConditionDependent(
                        shaft,
                        shaft.DataModel,
                        numberFormats,
                        InputTypeEnum.GeneratorOffsets,
                        null);
                    dlg.ShowDialog();
                }
            }
            if (context.Instance is Array)
            {
                IScriptableObject[] objects;
                objects = (IScriptableObject[])context.Instance;

                // Any non-Shaft element ends the edit with string.Empty before any dialog opens.
                for (int i = 0; i < objects.Length; i++)
                {
                    if (!(objects[i] is Shaft))
                    {
                        return string.Empty;
                    }
                }
                NumberFormats numberFormats = new NumberFormats(GALDALOR.NMCP.ShaftAlignment.Model.Properties.Settings.Default.NumberFormats);
                // The first shaft supplies the DataModel, and the dialog gets the context with
                // MultiGeneratorOffsets instead of a single shaft.
                Shaft shaftMulti = objects[0] as Shaft;
                if (shaftMulti != null)
                {
                    DlgConditionDependent dlg = new DlgConditionDependent(
                        null,
                        shaftMulti.DataModel,
                        numberFormats,
                        InputTypeEnum.MultiGeneratorOffsets,
                        context);
                    dlg.ShowDialog();
                }
            }
            return string.Empty;
        }
    }
    #endregion
}
