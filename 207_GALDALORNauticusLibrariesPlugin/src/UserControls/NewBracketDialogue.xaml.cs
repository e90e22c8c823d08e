/*
 * Implements a modal dialog for choosing how a stiffener is attached and what shape the bracket's
 * toe and heel have, using radio buttons. Both result properties read the button states each time
 * they are accessed, so callers should read them after the dialog returns true. Enter and Escape
 * call the OK and Cancel handlers. baBr_Checked disables toe and heel options that do not fit the
 * chosen attachment, and moves the selection away from any option it disables.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;

using System.Windows.Interop;



namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for NewBracketDialogue.xaml
    /// </summary>
    public partial class NewBracketDialogue : Window
    {
        public NewBracketDialogue()
        {
            try
            {
                InitializeComponent();
                // The dialog opens centred on its owner window.
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            catch (Exception exception)
            {
                LogService.Error("Error on loading slots wizard: " + exception.Message, true);
            }
        }

        GALDALOR.Nauticus.ShipData.Plugin.Model.SlotTypes _currentSlotType;
        /// <summary>
        /// Buttons are checked in a fixed order, and BackPl is returned when none of the other
        /// three is checked.
        /// </summary>
        public GALDALOR.Nauticus.ShipData.Plugin.Model.StiffenerAttachmentTypes mAttachmentType
        {
            get
            {

                if (webSt.IsChecked == true) return StiffenerAttachmentTypes.WebStiff;
                if (trBr.IsChecked == true) return StiffenerAttachmentTypes.TripBracket;
                if (baBr.IsChecked == true) return StiffenerAttachmentTypes.BackingBracket;
                return StiffenerAttachmentTypes.BackPl;
            }
        }

        /// <summary>
        /// The toe choice sets the shape and straightHeel sets the heel, so a soft toe without a
        /// straight heel gives SoftKH. If toeKey is checked, or no listed toe is checked, the
        /// result is BracketTypes.None.
        /// </summary>
        public GALDALOR.Nauticus.ShipData.Plugin.Model.BracketTypes mBracketType
        {
            get
            {
                if (toeNone.IsChecked == true) return straightHeel.IsChecked == true ? BracketTypes.NoneSH : BracketTypes.NoneKH;
                if (toeStraight.IsChecked == true) return straightHeel.IsChecked == true ? BracketTypes.StraightSH : BracketTypes.StraightKH;
                if (toeSoft.IsChecked == true) return straightHeel.IsChecked == true ? BracketTypes.SoftSH : BracketTypes.SoftKH;
                return BracketTypes.None;
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Setting DialogResult closes a window shown with ShowDialog, and the caller
                // receives true.
                this.DialogResult = true;
            }
            catch (Exception er)
            {
                System.Console.WriteLine("Unexpected error: " + er.Message);
                this.DialogResult = false;
            }
        }



        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }


        private void WizardWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // The handlers do not use their event arguments, so passing null is enough here.
                OkButton_Click(this, null);
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                CancelButton_Click(this, null);
                e.Handled = true;
            }

        }


        private void baBr_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can fire while InitializeComponent is still loading the XAML, before the
            // other radio buttons are assigned.
            if (!IsInitialized) return;

            // All three attachment buttons are read here, so the result is the same whichever one
            // triggered the event.
            if (webSt.IsChecked == true) // web stiffener is attached to base line, hence key toe is not allowed.
            {
                toeNone.IsEnabled = true;
                toeStraight.IsEnabled = true;
                toeSoft.IsEnabled = true;
                toeKey.IsEnabled = false;
                keyHole.IsEnabled = true;
                // If a toe option is disabled while it is selected, the selection moves to an
                // option that is still allowed.
                if (toeKey.IsChecked == true) toeNone.IsChecked = true;

            }
            else if (trBr.IsChecked == true) // triangular bracket is attached to openning, hence straight toe is not allowed. 
            {
                toeNone.IsEnabled = true;
                toeStraight.IsEnabled = false;
                toeSoft.IsEnabled = true;
                toeKey.IsEnabled = true;

                if (toeStraight.IsChecked == true) toeSoft.IsChecked = true;
                keyHole.IsEnabled = true;
            }
            else if (baBr.IsChecked == true) // back bracket is not attached to openning, hence no toe is not allowed. neither is key hole. 
            {
                toeNone.IsEnabled = false;
                toeStraight.IsEnabled = true;
                toeSoft.IsEnabled = true;
                toeKey.IsEnabled = false;

                if (toeKey.IsChecked == true) toeStraight.IsChecked = true;
                if (toeNone.IsChecked == true) toeStraight.IsChecked = true;
                if (keyHole.IsChecked == true) toeStraight.IsChecked = true;

                // Backing brackets require a straight heel, so the heel is set before keyHole is
                // disabled.
                straightHeel.IsChecked = true;
                keyHole.IsEnabled = false;

            }
        }
    }
}
