/*
 * Opens a window showing the given element in its viewer, set after InitializeComponent creates
 * that viewer.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.GenericDataControl.PrintOut;

namespace GALDALOR.Commons.GenericDataControl.UserControls
{
  public partial class GenericDataControlPrintPreview : Window
  {
    #region Constructor

    public GenericDataControlPrintPreview(FrameworkElement content)
    {
      InitializeComponent();
      Viewer.Content = content;
    }

    #endregion
  }
}
