/*
 * Shows the drawing and section properties of a chosen stiffener profile. TriggerUpdateProfile
 * remembers the profile and runs UpdateProfile. UpdateProfile adds or clears the standard plate
 * according to the shared ProfileGridView.StandardPlateSize flag, fixes the orientation angles,
 * recalculates and draws the profile. It then pushes the results to the ProfileProperties control
 * that the plugin service's current category supplies for StiffenerProfile.
 * UpdatePropertiesForProfile sets the title and hands the results to ProfileProps, which writes
 * the scaled values into the text boxes. The plate checkbox and the button both re-run the update
 * on the last remembered profile.
 */
namespace GALDALOR.Nauticus.ProfileEditor.Plugin.UserControls
{
     using System;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Ink;
    using System.Windows.Media;
	using System.Windows.Media.Animation;
	using System.Windows.Threading;


	using ActiproSoftware.Windows.Controls.Ribbon;
	using ActiproSoftware.Windows.Controls.Ribbon.Controls;
	using CheckBox = System.Windows.Controls.CheckBox;
	using ActiproSoftware.Windows.Controls.Ribbon.Input;
	using GALDALOR.Commons.Plugin.Service;
	using GALDALOR.Nauticus.Hull.ProfileLibrary;
	using GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations;
	using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
	using GALDALOR.Nauticus.Hull.ProfileWindows.ProfileSelector;

    /// <summary>
 /// Interaction logic for ProfileProperties.xaml
 /// </summary>
 public partial class ProfileProperties : GALDALOR.Commons.Plugin.Interfaces.IUserControl
 {
     private StiffenerProfile _lastSelectedProfile;
     private PropertiesForHeavyCalculations _calcProp;

     /// <summary>
		/// Constructor
		/// </summary>
		public ProfileProperties()
		{
			this.InitializeComponent();
			// Uses the zoom control's background for the geometry view, or WhiteSmoke when none is
			// set.
			this.ProfGeomControl.MakeNEOConfiguration((zoomContentControl1.Background == null ? Brushes.WhiteSmoke: zoomContentControl1.Background ),Brushes.Black,2.0);

		// Starts the checkbox in step with the shared flag, which AddPlateCheck_Click writes back.
		this.AddPlateCheck.IsChecked = ProfileGridView.StandardPlateSize;
		}
     public void TriggerUpdateProfile(StiffenerProfile newProfile)
	 {
	     // A null profile is ignored and the last one stays remembered; the profile is stored only
	     // after UpdateProfile returns, so one whose update throws is not remembered.
	     if (newProfile != null)
	     {
		     this.UpdateProfile(newProfile);
			 this._lastSelectedProfile = newProfile;
		     
	     }
	 }

     private void UpdateProfile(StiffenerProfile newProfile)
	 {
	     // Records the last step reached, for the catch to log: 0 until the service is resolved,
	     // then 11, 12 and 15.
	     var position = 0;
		     try
		     {
				 if (newProfile != null)
				 {
				     if (ProfileGridView.StandardPlateSize)
				     {
				         MainCalculations.AddStandardPlateToProfile(newProfile);
				         AddPlateCheck.Content = "Add standard plate size " + newProfile.PlateEffectiveWidthInMilliMeter.ToString() +
				                                 " x " + newProfile.PlateBruttoThicknessInMilliMeter.ToString();
				     }
				     else
				     {
				         AddPlateCheck.Content = "Add standard plate size";
				         // With the flag off, the plate width and thickness are set to zero so
				         // that a plate added earlier is dropped before recalculation.
				         newProfile.PlateEffectiveWidthInMilliMeter = 0.0;
				         newProfile.PlateBruttoThicknessInMilliMeter = 0.0;
				     }

				     // Orientation angles are overwritten with fixed values on every update,
				     // before RecalculateProperties uses them.
				     newProfile.PlateSlopeAngleInDegrees = 0.0;
				     newProfile.WebSlopeAngleInDegrees = -90.0;
				     newProfile.FlangeToWebAngleInDegrees = 270.0;
				     newProfile.RecalculateProperties();
				     if (this.ProfGeomControl != null)
				     {
				         this.ProfGeomControl.CurrentProfile = newProfile;
				         ProfGeomControl.UpdateLayout();
				     }
				     else
				     {
				         LogService.Error("ProfGeomControl == null in UpdateProfile during initialization", true, false);
				     }

				     PluginService service = (GALDALOR.Commons.ComponentModel.ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Interfaces.IPluginService>()) as GALDALOR.Commons.Plugin.Service.PluginService;
				     position = 11;
				     // If the resolved service is not a PluginService or has no current category,
				     // the properties panel is not updated and no error is raised.
				     if (service != null && service.CurrentCategory != null)
				     {
				         Type type = typeof(StiffenerProfile);
				         position = 12;
				         GALDALOR.Commons.Plugin.Interfaces.IUserControl uc = service.CurrentCategory.GetPropertyControl(type);
				         if (uc != null)
				         {
				             // The supplied control may be this instance or another one; only a
				             // ProfileProperties receives the results.
				             ProfileProperties props = uc as ProfileProperties;
				             position = 15;
				             if (props != null)
				             {
				                 props.UpdatePropertiesForProfile(newProfile);
				             }
				         }
				     }
				}
				 else
				 {
				     AddPlateCheck.Content = "Add standard plate size";
				 }

		     }
		     catch (Exception err)
		     {
				 LogService.ErrorFormat("Error in UpdateProfile at position: " + position, err);
				 // Rethrows after logging, so callers such as the click handlers still see the
				 // exception.
				 throw;
		     }
	 }
		public void UpdatePropertiesForProfile(StiffenerProfile newProfile)
		{
			this.PropertiesTitleLabel.Text = "Properties for profile: ";
			// The title becomes the fixed prefix, the profile type text, a space, and the
			// dimensions formatted in the current culture.
			PropertiesTitleLabel.Text += ProfileTypeDescription.ProfileTypeToString(newProfile.ProfileType) + " ";
			PropertiesTitleLabel.Text +=  StiffenerProfileToDimensionsString.StiffenerProfileToDimString(newProfile, CultureInfo.CurrentCulture);

			// Sets the simple calculation option before ResultsFromCalculation is read.
			newProfile.CalculationOption = CalculationOptions.Simple;
			this.ProfileProps = newProfile.ResultsFromCalculation;
		}
		private void ButtonClicked(object sender, RoutedEventArgs e)
		{
			// When no profile has been chosen yet, this passes null, and UpdateProfile then only
			// resets the checkbox text.
			this.UpdateProfile(this._lastSelectedProfile);
		}



         public PropertiesForHeavyCalculations ProfileProps
 {
 	set
	{
		this._calcProp = value;
			if (this._calcProp != null )
			{
				// Converts SI values to display units: m² × 10000 gives cm², m³ × 1e6 gives cm³
				// and m⁴ × 1e8 gives cm⁴, so 0.0025 m² shows as "25.00". Gravity centre and weight
				// are shown unscaled.
				this.CrossSectAreaBox.Text = (this._calcProp.CrossSectionAreaInSquareMeter * 10000.0).ToString("0.00");
				this.ShearAreaZDirBox.Text = (this._calcProp.ShearAreaZInMeter2 * 10000.0).ToString("0.00");
				this.SectModulYTopBox.Text = (this._calcProp.WyTopInMeter3 * 1000000.0).ToString("0.00");
				this.SectModulYBotBox.Text = (this._calcProp.WyBotInMeter3 * 1000000.0).ToString("0.0");
				this.InertiaMomIyyBox.Text = (this._calcProp.IyyInMeter4 * 100000000.0).ToString("0.00");
				this.GravityCentrZBox.Text = (this._calcProp.GravityCentreZInMillimeter).ToString("0.00");
				this.SecModWyPlasticB.Text = (this._calcProp.WyPlasticInMeter3 * 1000000.0).ToString("0.00");
				this.WeightPerMetrBox.Text = (this._calcProp.WeightInKgPerMeter).ToString("0.000");

			}
			else
			{
				// A null result clears every box instead of leaving the previous profile's values.
				this.CrossSectAreaBox.Text = string.Empty;
				this.ShearAreaZDirBox.Text =string.Empty;
				this.SectModulYTopBox.Text = string.Empty;
				this.SectModulYBotBox.Text = string.Empty;
				this.InertiaMomIyyBox.Text = string.Empty;
				this.GravityCentrZBox.Text = string.Empty;
				this.SecModWyPlasticB.Text = string.Empty;
				this.WeightPerMetrBox.Text =string.Empty;
				
			}


		}
 }

     private void AddPlateCheck_Click(object sender, RoutedEventArgs e)
		{
                
			if (e.Source is CheckBox)
			{
				// An indeterminate checkbox counts as unchecked; the flag is written before the
				// update so that UpdateProfile reads the new state.
				ProfileGridView.StandardPlateSize = (e.Source as CheckBox).IsChecked ?? false;
				this.TriggerUpdateProfile(this._lastSelectedProfile);
			}
		}

     #region IUserControl Members
     /// <summary>
     /// Explicit interface member returning the control's own Tag.
     /// </summary>
     object GALDALOR.Commons.Plugin.Interfaces.IUserControl.Tag
     {
         get { return this.Tag; }
     }


     #endregion
 }


 
}
