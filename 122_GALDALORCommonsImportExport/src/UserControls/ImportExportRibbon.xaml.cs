/*
 * WPF user control for the import and export ribbon. Its code-behind only loads the XAML and
 * exposes the control's Tag through IUserControl.
 */
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.ImportExport.UserControls
{
   /// <summary>
   /// Interaction logic for ImportExportRibbon.xaml
   /// </summary>
   public partial class ImportExportRibbon : UserControl, IUserControl
   {
      public ImportExportRibbon()
      {
         InitializeComponent();
      }

      object IUserControl.Tag => Tag;
   }
}
