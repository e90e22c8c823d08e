/*
 * Dialog that derives a rule length from the length between perpendiculars (Lbp) and the extreme
 * length, with a rudder option. The constructor seeds the Lbp from the first ShipData child of the
 * current workspace and runs Calc. Changing either length editor or the rudder option reruns Calc,
 * which writes the result into editRuleLength and the _ruleLength field. OK is allowed only when
 * all three editors hold non-zero values. Most steps catch exceptions and write the message to the
 * console instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls;

public partial class LengthCalculatorWindow : Window
{
    #region Private fields

    private readonly Model.ShipData _shipData;
    private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

    private double _ruleLength;
    private double _exLength;
    private double _tlb;

    #endregion

    #region Public properties

    /// <summary>
    /// Bound from XAML through DataContext = this. Its predicate CanCreateOk gates the OK action.
    /// </summary>
    public DelegateCommand CreateOkCommand { get; set; }

    /// <summary>
    /// These properties only wrap fields and raise no change events. Code that changes the fields
    /// must call NotifyPropertyChanged itself, as the constructor and the value handlers do.
    /// </summary>
    public double RuleLength
    {
        get => _ruleLength;
        set => _ruleLength = value;
    }

    public double ExLength
    {
        get => _exLength;
        set => _exLength = value;
    }

    public double TLbp
    {
        get => _tlb;
        set => _tlb = value;
    }

    #endregion     Public properties

    #region "Ctor..."

    public LengthCalculatorWindow()
    {
        try
        {
            InitializeComponent();

            DataContext = this;

            CreateOkCommand = new DelegateCommand(CreateOk, CanCreateOk);
            RudderExists.IsChecked = true;

            // Takes the first ShipData among the workspace children. If there is none, the fields
            // keep their default of 0.
            _shipData = ((PluginWorkspace)_workspaceService.CurrentWorkspace).Children.OfType<Model.ShipData>().FirstOrDefault();
            if (_shipData != null)
            {
                // Lbp is read in meters, so the dialog works in meters.
                _tlb = _shipData.MainDimensions.Lbp.ValueInMeter;
                Calc();
                NotifyPropertyChanged(nameof(TLbp));
                NotifyPropertyChanged(nameof(RuleLength));
                NotifyPropertyChanged(nameof(ExLength));
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message); 
        }
    }

	#endregion

	#region Command handler's predicates

	/// <summary>
	/// Unboxing a null or non-double Expression throws, and the catch turns that into false, so an
	/// empty editor also disables OK.
	/// </summary>
	private bool CanCreateOk()
    {
        try
        {
            return (double)editLbp.Expression != 0 && (double)editRuleLength.Expression != 0 &&
                   (double)editExLength.Expression != 0;
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            return false;
        }
    }

    private void CreateOk()
    {
        // Setting DialogResult closes a window shown with ShowDialog and hands the result back to
        // the caller.
        DialogResult = true;
    }

	#endregion


    #region INotifyPropertyChanged Members

    public void NotifyPropertyChanged(string propName)
    {
        if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propName));
    }

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    private void BtnCancel_OnClick(object sender, ExecuteRoutedEventArgs e)
    {
        try
        {
            DialogResult = false;
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }
    }

    private void Calc()
    {
        try
        {
            // Handlers can fire during InitializeComponent, before every named editor exists, so
            // Calc quietly exits until they do. It also exits while either length is not a double.
            if (editLbp == null || editExLength == null || RudderExists == null) return;

            if (!(editLbp.Expression is double lbp) || !(editExLength.Expression is double exlength))
                return;

            // A checked RudderExists passes false as withoutRudder, which selects the clamped
            // rule. An unchecked one selects the fixed 97% rule.
            var withoutRudder = RudderExists.IsChecked.GetValueOrDefault();
            
            editRuleLength.Expression = CalcRuleLength(lbp, exlength, !withoutRudder);
            // The value is read back from the editor so the field matches what is displayed.
            _ruleLength = (double)editRuleLength.Expression;
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }
    }

    /// <summary>
    /// Example with extremeLength 100: without a rudder the result is 97. With a rudder, Lbp is
    /// clamped to the range [96, 97], so 95 gives 96, 96.5 stays 96.5 and 98 gives 97.
    /// </summary>
    private static double CalcRuleLength(double lbp, double extremeLength, bool withoutRudder)
    {
        var ruleLength = double.NaN;

        try
        {
            if (withoutRudder)
            {
                ruleLength = extremeLength * 0.97;
            }
            else
            {
                var lowerLbp    = extremeLength * 0.96;
                var upperlimitl = extremeLength * 0.97;

                if (lbp <= lowerLbp)
                {
                    ruleLength = lowerLbp;
                }
                else
                {
                    if (lbp >= upperlimitl)
                    {
                        ruleLength = upperlimitl;
                    }
                    else
                    {
                        ruleLength = lbp;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }

        return ruleLength;
    }

	#region "Event handlers"

    private void RadRudder_OnChecked(object sender, RoutedEventArgs e)
	{
		try
		{
			var isChecked = RudderExists?.IsChecked ?? false;
			// Lbp is editable only when RudderExists is checked, because the other branch of
			// CalcRuleLength ignores Lbp.
			if (RudderExists.IsChecked != null) editLbp.IsEnabled = isChecked;
			Calc();
		}
		catch (Exception ex)
		{
			Console.WriteLine(ex.Message);
		}

	}
	private void EditLbp_OnValueChangedHandler(object sender, RoutedEventArgs e)
	{
		try
		{
			// A cleared editor skips the recalculation, so the previous rule length stays shown.
			if (editLbp.Expression == null) return;

			Calc();

			NotifyPropertyChanged(nameof(TLbp));
			NotifyPropertyChanged(nameof(RuleLength));
			NotifyPropertyChanged(nameof(ExLength));
		}
		catch (Exception ex)
		{
			Console.WriteLine(ex.Message);
		}
	}

	private void EditExLength_OnValueChangedHandler(object sender, RoutedEventArgs e)
	{
		try
		{
			if (editExLength.Expression == null) return;

			Calc();

			NotifyPropertyChanged(nameof(TLbp));
			NotifyPropertyChanged(nameof(RuleLength));
			NotifyPropertyChanged(nameof(ExLength));
		}
		catch (Exception ex)
		{
			Console.WriteLine(ex.Message);
		}
	}

#endregion
}
