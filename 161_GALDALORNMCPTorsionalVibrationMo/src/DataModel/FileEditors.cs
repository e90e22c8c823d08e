namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Grid editor that picks a file with an open-file dialog; cancel keeps the old value.
    /// </summary>
    public class FileDialogEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (var dlg = new OpenFileDialog { FileName = value as string ?? string.Empty })
            {
                return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : value;
            }
        }
    }

    /// <summary>
    /// Grid editor that picks normal firing excitation data from a file or the engine library.
    /// </summary>
    public class NormalFiringFileDialogEditor : UITypeEditor
    {
        protected virtual bool IsNormalFiring => true;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (var dlg = new DlgSelectExcitationData(IsNormalFiring) { FileName = value as string })
            {
                return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : value;
            }
        }
    }

    /// <summary>
    /// Grid editor that picks misfiring excitation data from a file or the engine library.
    /// </summary>
    public class MisFiringFileDialogEditor : NormalFiringFileDialogEditor
    {
        protected override bool IsNormalFiring => false;
    }

    /// <summary>
    /// Grid editor that shows the imported normal firing data as text.
    /// </summary>
    public class NormalFiringFileFileContentEditor : UITypeEditor
    {
        protected virtual byte[] GetData(DieselEngine.ExcitationDataHarmonicsMethod harmonics)
        {
            return harmonics.NormalFiringData;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var harmonics = context?.Instance as DieselEngine.ExcitationDataHarmonicsMethod;
            var data = harmonics == null ? null : GetData(harmonics);
            if (data == null)
            {
                MessageBox.Show("No excitation data is imported.", "Excitation data", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return value;
            }

            using (var form = new Form { Text = "Excitation data", Width = 800, Height = 600, StartPosition = FormStartPosition.CenterScreen })
            {
                form.Controls.Add(new TextBox
                {
                    Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill,
                    Font = new System.Drawing.Font("Courier New", 9), Text = Encoding.Default.GetString(data)
                });
                form.ShowDialog();
            }

            return value;
        }
    }

    /// <summary>
    /// Grid editor that shows the imported misfiring data as text.
    /// </summary>
    public class MisfiringFileFileContentEditor : NormalFiringFileFileContentEditor
    {
        protected override byte[] GetData(DieselEngine.ExcitationDataHarmonicsMethod harmonics)
        {
            return harmonics.MisfiringData;
        }
    }
}
