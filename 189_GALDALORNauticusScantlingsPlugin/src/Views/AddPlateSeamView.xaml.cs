/*
 * Limits the view's width to between 500 and 1000 after loading its markup.
 */
namespace GALDALOR.Nauticus.Scantlings.Plugin.Views;

using System.Windows;

public partial class AddPlateSeamView
{
  public AddPlateSeamView()
  {
    this.InitializeComponent();
    this.MinWidth = 500;
    this.MaxWidth = 1000;
  }
}
