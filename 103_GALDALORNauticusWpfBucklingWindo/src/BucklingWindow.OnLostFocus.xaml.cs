/*
 * Event handlers of the buckling window: they open picker dialogs for allowable utilisation,
 * safety factors and material values, switch the visible inputs between the two rule sets, and
 * tidy text box entries when focus leaves them. Picker dialogs start from either -1 or the current
 * parsed value, and the window takes the result back only when it is positive. A rule switch
 * refreshes the slenderness values, the grillage stress and the hole details visibility. Unit
 * handlers add a default unit when none is found, parse and reformat with the display culture, and
 * paint the box light coral when parsing throws. Length edits feed SetShearPanelVisibility, which
 * picks the shear inputs shown and their titles.
 */
using GALDALOR.Nauticus.Hull.ProfileWindows;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using System.Net.Mail;
using log4net;

namespace GALDALOR.Nauticus.WpfBucklingWindows
{
  public partial class BucklingWindow
  {
    private void AllowUF_Click(object sender, RoutedEventArgs e)
    {
      // -1 is the starting value; only a positive selection is written back, so if the dialog
      // leaves -1 in place the current text stays.
      AllowableUtilFactWindow window = new AllowableUtilFactWindow {SelectedAllowable = -1 };
      // Under the MELVENIX/GL rule the dialog opens on the tab for that rule's values.
      if (IsObbeBexRule()) window.Rv5RuleTabItem.Focus();
      window.ShowDialog();
      var aUf = window.SelectedAllowable;
      if (aUf > 0) AllowUF.Text = aUf.ToString("0.00", _displayCulture);
    }

    private void SafetyFactorPlate_Click(object sender, RoutedEventArgs e)
    {
      SafetyFactorWindow window = new SafetyFactorWindow {SelectedSafetyFactor = -1 };
      // Plate safety factor; uses the same -1 start and positive-only write-back as the allowable
      // utilisation dialog.
      if (IsObbeBexRule()) window.ObbeBexRuleTabItem.Focus();
      window.ShowDialog();
      var sF = window.SelectedSafetyFactor;
      if (sF > 0) SafetyF.Text = sF.ToString("0.00", _displayCulture);
    }

    private void SafetyFactorStiff_Click(object sender, RoutedEventArgs e)
    {
      SafetyFactorWindow window = new SafetyFactorWindow { SelectedSafetyFactor = -1 };
      // Stiffener safety factor: the same dialog as for the plate, but the result goes to
      // StiffSafetyFact.
      if (IsObbeBexRule()) window.ObbeBexRuleTabItem.Focus();
      window.ShowDialog();
      var sF = window.SelectedSafetyFactor;
      if (sF > 0) StiffSafetyFact.Text = sF.ToString("0.00", _displayCulture);
    }

    private void PlateMaterial_Click(object sender, RoutedEventArgs e)
    {
      MaterialSelectionForm form = new MaterialSelectionForm();
      // The form starts from the yield stress now shown in the box.
      form.SelectedYieldStress = Quantity<Stress>.Parse(Yield.Text, _displayCulture);
      form.ShowDialog();
      var sF = form.SelectedYieldStress;
      // A non-positive yield stress means no selection, so none of the three boxes is changed.
      if (sF.Amount <= 0) return;
      // Dividing by Stress.Megapascal.Amount gives the stress as a count of megapascals; a stress
      // equal to 235 MPa shows as "235.0 MPa".
      Yield.Text = (sF.Amount/Stress.Megapascal.Amount).ToString("0.0", _displayCulture) + " MPa";
      EModule.Text = (form.SelectedEmodule.Amount/Stress.Megapascal.Amount).ToString("0.0") + " MPa";
      Contraction.Text = form.SelectedPoisson.ToString("0.00", _displayCulture);
    }

    private void YieldStiff1Title_Click(object sender, RoutedEventArgs e)
    {
      // Stiffener material picker; only the yield stress is taken back, not the E-module or
      // Poisson ratio.
      MaterialSelectionForm form = new MaterialSelectionForm { SelectedYieldStress = Quantity<Stress>.Parse(YieldStiff1.Text, _displayCulture) };
      form.ShowDialog();
      var sF = form.SelectedYieldStress;
      if (sF.Amount <= 0) return;
      YieldStiff1.Text = (sF.Amount / Stress.Megapascal.Amount).ToString("0.0", _displayCulture) + " MPa";
    }

    private void YieldStiff2Title_Click(object sender, RoutedEventArgs e)
    {
      MaterialSelectionForm form = new MaterialSelectionForm {SelectedYieldStress = Quantity<Stress>.Parse(YieldStiff2.Text, _displayCulture)};
      form.ShowDialog();
      var sF = form.SelectedYieldStress;
      if (sF.Amount <= 0) return;
      YieldStiff2.Text = (sF.Amount / Stress.Megapascal.Amount).ToString("0.0", _displayCulture) + " MPa";
    }

    /// <summary>
    /// Changes available user inputs either RV5 or CR_S - all user visible inputs!
    /// </summary>
    private void RuleVersion_SelectionChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
    {
      if (IsObbeBexRule())
      {
        Title = WindowTitlePrefixObbeBex + _currentlyOpenedInputFile;
        HeaderMainTitle.Text = " Buckling of plate and stiffeners";
        HeaderRuleTitle.Text = " MELVENIX Rules for Ships - Part 3, Chapter 8.  ";
        HideOrShowDesignCondAcceptanceCriteria(Visibility.Visible);
        Rv5PlateSlenderCoeff.Visibility = Visibility.Visible;
        PlateSlenderCoeff.Visibility = Visibility.Hidden;
      }
      else
      {
        Title = WindowTitlePrefixCsrBt + _currentlyOpenedInputFile;
        HeaderMainTitle.Text = " Buckling of plate and stiffeners";
        HeaderRuleTitle.Text = " Common Structural Rules for Bulk Carriers and Oil Tankers - Part 1, Chapter 8. Sec. 5";
        HideOrShowDesignCondAcceptanceCriteria(Visibility.Hidden);
        Rv5PlateSlenderCoeff.Visibility = Visibility.Hidden;
        PlateSlenderCoeff.Visibility = Visibility.Visible;
      }
      // The slenderness values and grillage stress are recalculated after the rule switch; null is
      // passed as the event args.
      UpdatePlateSlenderness(sender, null);
      UpdateStiffSlenderness(sender, null);
      CalculateGrillageStress();
      // The view model decides the hole details visibility from the plate Da and Db texts; the
      // null checks skip this step when the controls are absent.
      if(HoleDetailStack != null){
        HoleDetailStack.Visibility = _viewModel.GetVisibilityForHoleDetails(PlateDa?.Text , PlateDb?.Text);
      }
    }

    ///  Used as pairs user input/title and nothing else
    private void HideOrShowDesignCondAcceptanceCriteria(Visibility hideOrShow)
    {
      LoadTypeTitle.Visibility = hideOrShow;
      LoadType.Visibility = hideOrShow;
    }

    private void PsmOpeningOptionSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      SetShearPanelVisibility();
    }

    private void SetShearPanelVisibility()
    {
      // Choosing Un_stiffened1 counts as covered for both shear directions.
      bool withoutStifferFreeEdges = Equals(StiffenerSelection1.SelectedValue, Un_stiffened1);
      // A shear dimension counts as covered when it reads "0 mm", matches the plate dimension text
      // exactly, or there is no stiffener.
      bool shearLCoveredByAlternativeCheck = ShearL.Text == "0 mm" || ShearL.Text == PlateL.Text || withoutStifferFreeEdges;
      bool shearWCoveredByAlternativeCheck = ShearW.Text == "0 mm" || ShearW.Text == PlateW.Text || withoutStifferFreeEdges;

      // Example: with another opening option and a stiffener present, ShearW "0 mm" and ShearL
      // "500 mm" against PlateL "800 mm" give false here. The next test is then true because
      // ShearL is not covered, so only ShearL and its title are shown.
      if (Equals(PsmOpeningOptions.SelectedItem, OpeningNotModelledNoEdgeReinf) || !shearWCoveredByAlternativeCheck)
      {
        ShearL.Visibility = Visibility.Visible;
        ShearW.Visibility = Visibility.Visible;
        TitleShearL.Visibility = Visibility.Visible;
        TitleShearW.Visibility = Visibility.Visible;
      }
      else if (Equals(PsmOpeningOptions.SelectedItem, OpeningNotModelledWithEdgeReinf) || !shearLCoveredByAlternativeCheck )
      {
        ShearL.Visibility = Visibility.Visible;
        ShearW.Visibility = Visibility.Hidden;
        TitleShearL.Visibility = Visibility.Visible;
        TitleShearW.Visibility = Visibility.Hidden;
      }
      else
      {
        ShearL.Visibility = Visibility.Hidden;
        ShearW.Visibility = Visibility.Hidden;
        TitleShearL.Visibility = Visibility.Hidden;
        TitleShearW.Visibility = Visibility.Hidden;
      }

      // Titles depend only on the opening option, not on which boxes are visible.
      if (Equals(PsmOpeningOptions.SelectedItem, OpeningNotModelledNoEdgeReinf) || Equals(PsmOpeningOptions.SelectedItem, OpeningNotModelledWithEdgeReinf) )
        TitleShearL.Text = " shear p.length:";
      else
        TitleShearL.Text = " stiff. length:";
      if (Equals(PsmOpeningOptions.SelectedItem, OpeningNotModelledNoEdgeReinf) )
        TitleShearW.Text = " shear p. width:";
      else
        TitleShearW.Text = " stiff. spacing:";
    }

    private void CorHullStrCheck_OnClick(object sender, RoutedEventArgs e)
    {
      CalculateGrillageStress();
    }

    private void Pressure_OnLostFocus(object sender, RoutedEventArgs e)
    {

      try {
        var text = Pressure.Text;
        // The whitespace test also catches empty text, so a blank box is read as zero.
        if (string.IsNullOrEmpty(text) || string.IsNullOrWhiteSpace(text))
          text = "0";

        // Text with no pressure unit is taken as kPa, so "25" becomes "25 kPa".
        if (!text.Contains("kPa") && !text.Contains("Kilopascal") && !text.Contains("MPa") && !text.Contains("Megapascal"))
          text+=" kPa";

        GALDALOR.Brix.Units.Pressure pressure = Quantity<GALDALOR.Brix.Units.Pressure>.Parse(text, _displayCulture);
        // DisplayUnit is set on the type, so it holds for every pressure formatted after this.
        Quantity<GALDALOR.Brix.Units.Pressure>.DisplayUnit = GALDALOR.Brix.Units.Pressure.Kilopascal;
        var value = pressure.ToString("0.###", _displayCulture);
        Pressure.Text = value.Replace("Kilopascal", "kPa");
      }
      catch (Exception)
      {
        Pressure.Background = new SolidColorBrush(Colors.LightCoral);
      }
    }

    private void Stress_OnLostFocus(object sender, RoutedEventArgs e)
    {
      TextBox tb = sender as TextBox;
      if (tb == null) return;
      var text = tb.Text;
      try {
        // A bare number is taken as MPa, but kPa input is also accepted and converted to MPa for
        // display.
        if (!text.Contains("kPa") && !text.Contains("Kilopascal") && !text.Contains("MPa") && !text.Contains("Megapascal"))
          text += " MPa";

        Stress stress = Quantity<Stress>.Parse(text, _displayCulture);
        Quantity<Stress>.DisplayUnit = Stress.Megapascal;
        var value = stress.ToString("0.###", _displayCulture);
        tb.Text = value.Replace("Megapascal", "MPa");
      }
      catch (Exception)
      {
        tb.Background = new SolidColorBrush(Colors.LightCoral);
      }
    }

    private void Length_OnLostFocus(object sender, RoutedEventArgs e)
    {
      TextBox tb = sender as TextBox;
      if (tb == null) return;
      var text = tb.Text;
      try {
        // Any "m" or "M" counts as a unit, so only text without those letters gets " mm" added;
        // "600" becomes "600 mm".
        if (!text.Contains("millimeter") && !text.Contains("meter") && !text.Contains("mm") && !text.Contains("m") && !text.Contains("M"))
          text += " mm";

        Length length = Quantity<Length>.Parse(text, _displayCulture);
        Quantity<Length>.DisplayUnit = Length.Millimeter;
        var value = length.ToString("0.##", _displayCulture);
        tb.Text = value;
        // A successful parse clears any earlier error colour.
        tb.Background = new SolidColorBrush(Colors.White);
      }
      catch (Exception)
      {
        tb.Background = new SolidColorBrush(Colors.LightCoral);
      }
      // A hidden shear box copies the plate dimension, which makes it count as covered in
      // SetShearPanelVisibility.
      if (Equals(sender, PlateL) && ShearL.Visibility == Visibility.Hidden)
        ShearL.Text = PlateL.Text;
      else if (Equals(sender, PlateW) && ShearW.Visibility == Visibility.Hidden)
        ShearW.Text = PlateW.Text;
      // Visibility is checked again after every length edit, whether or not the parse succeeded.
      SetShearPanelVisibility();
    }

    private void Number_OnLostFocus(object sender, RoutedEventArgs e)
    {
      TextBox tb = sender as TextBox;
      if (tb == null) return;
      var text = tb.Text;
      try {
        // "0.00#" keeps two or three decimals: 1.5 becomes "1.50" and 1.2345 becomes "1.235", with
        // the culture's decimal separator.
        var value = double.Parse(text, _displayCulture).ToString("0.00#", _displayCulture);
        tb.Text = value;
      }
      catch (Exception)
      {
        tb.Background = new SolidColorBrush(Colors.LightCoral);
      }
    }

    private void Number0Decimals_OnLostFocus(object sender, RoutedEventArgs e)
    {
      TextBox tb = sender as TextBox;
      if (tb == null) return;
      var text = tb.Text;
      try {
        // "0.##" drops trailing zeros and keeps at most two decimals: 3 becomes "3" and 2.456
        // becomes "2.46".
        var value = double.Parse(text, _displayCulture).ToString("0.##", _displayCulture);
        tb.Text = value;
      }
      catch (Exception)
      {
        tb.Background = new SolidColorBrush(Colors.LightCoral);
      }
    }

    /// <summary>
    /// Returns Visible in every case.
    /// </summary>
    public Visibility L2AndL3Visible()
    {
      return Visibility.Visible;
    }
  }
}
