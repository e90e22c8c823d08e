/*
 * Dialog that collects a container count and a per-container mass. CreateOkCommand enables OK only
 * while both values are positive. OK sets DialogResult to true and leaves the entered values in
 * ContainersCount and ContainerMass for the caller. The properties raise no change events, so
 * values set from code after binding are not pushed to the view.
 */
using System;
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Commons.Plugin.Commands;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls;

public partial class TorsionalMomentCalculator : Window
{
    private int _containersCount;    
    private double _containerMass;
    
    public DelegateCommand CreateOkCommand { get; set; }

    public TorsionalMomentCalculator()
    {
        try
        {
            InitializeComponent();

            DataContext = this;

            CreateOkCommand = new DelegateCommand(CreateOk, CanCreateOk);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }
    }

    public int ContainersCount
    {
        get => _containersCount;
        set => _containersCount = value;
    }

    public double ContainerMass
    {
        get => _containerMass;
        set => _containerMass = value;
    }

    private bool CanCreateOk()
    {
        try
        {
            // A count of 0 or a mass of 0 or less, including the defaults, keeps OK disabled.
            return ContainersCount > 0 && ContainerMass > 0;
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            return false;
        }
    }

    private void CreateOk()
    {
        DialogResult = true;
    }
}
