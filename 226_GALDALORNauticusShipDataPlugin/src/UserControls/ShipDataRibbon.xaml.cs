/*
 * Ribbon for the ship data plugin, whose buttons bind to a new ShipDataCommands instance set as
 * its DataContext.
 */
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.ShipData.Plugin.Commands;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls;

public partial class ShipDataRibbon : IUserControl
{
    public ShipDataRibbon()
    {
        InitializeComponent();

        DataContext = new ShipDataCommands();
    }

    object IUserControl.Tag => Tag;
}
