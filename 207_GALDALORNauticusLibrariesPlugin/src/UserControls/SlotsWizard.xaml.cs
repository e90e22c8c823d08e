/*
 * Modal dialog that lets the user choose one of nine slot types from an image gallery and builds a
 * new Slot with default values for that type. Selecting a gallery item suggests a name, sets
 * CurrentSlotType and enables OK. The OK button, a double-click on an image and the Enter key all
 * run OkButton_Click, which fills CurrentSlot and closes the dialog with DialogResult true. When
 * DisableCreationOfNewCurrentSlotUponOk is set, OK closes with true without building anything.
 * Cancel and Escape close the dialog with false, and callers read CurrentSlotType or CurrentSlot
 * after it returns.
 */
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for SlotsWizard.xaml
    /// </summary>
    public partial class SlotsWizard : Window
    {
        /// <summary>
        /// Keeps the last gallery choice, and OK uses it as the new slot's type.
        /// </summary>
        public SlotTypes CurrentSlotType { get; private set; }

        public SlotsWizard()
        {
            try
            {
                CurrentSlotType = default(SlotTypes);
                InitializeComponent();
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            catch(Exception exp)
            {
                // A constructor failure is logged rather than thrown, so the window can still
                // appear partly built.
                LogService.Error("Error on loading slots wizard: " + exp.Message, true, false);
            }
        }

        #region default properties
        /// <summary>
        /// Every numeric geometry field of a new slot starts at 0.0, and all three material fields
        /// start at 1.
        /// </summary>
        private const double defaultDouble = 0.0;
        private const int defaultMaterial = 1;
        #endregion default properties

        private void Gallery_SelectedItemChanged(object sender, ActiproSoftware.Windows.ObjectPropertyChangedRoutedEventArgs e)
        {
            // IndexOf gives -1 when nothing is selected, so index becomes 0 and OK is disabled.
            // Picking the third image gives 3, which means "Direct with lug" and ID3, so the
            // gallery order has to match the SlotTypes order.
            int index = gallery.Items.IndexOf(gallery.SelectedItem) + 1;

            if (index > 0)
            {
                switch (index)
                {
                    case 1:
                        nameTextbox.Text = "Watertight";
                        CurrentSlotType = SlotTypes.ID1;
                        break;
                    case 2:
                        nameTextbox.Text = "Direct without lug";
                        CurrentSlotType = SlotTypes.ID2;
                        break;
                    case 3:
                        nameTextbox.Text = "Direct with lug";
                        CurrentSlotType = SlotTypes.ID3;
                        break;
                    case 4:
                        nameTextbox.Text = "Double lug";
                        CurrentSlotType = SlotTypes.ID4;
                        break;
                    case 5:
                        nameTextbox.Text = "Slit";
                        CurrentSlotType = SlotTypes.ID5;
                        break;
                    case 6:
                        nameTextbox.Text = "Direct without lug asym";
                        CurrentSlotType = SlotTypes.ID6;
                        break;
                    case 7:
                        nameTextbox.Text = "Direct with lug asym";
                        CurrentSlotType = SlotTypes.ID7;
                        break;
                    case 8:
                        nameTextbox.Text = "Double lug asym";
                        CurrentSlotType = SlotTypes.ID8;
                        break;
                    case 9:
                        nameTextbox.Text = "Slit asym";
                        CurrentSlotType = SlotTypes.ID9;
                        break;
                    // A position beyond nine gets a generic name and the enum's default type, and
                    // OK is still enabled.
                    default:
                        nameTextbox.Text = "Slot";
                        CurrentSlotType = default(SlotTypes);
                        break;
                }
                OkButton.IsEnabled = true;
            }
            else
                OkButton.IsEnabled = false;
        }

        /// <summary>
        /// Null until a successful OK with creation enabled, and after that it holds the most
        /// recently built slot.
        /// </summary>
        public Slot CurrentSlot { get; private set; }

        /// <summary>
        /// When true, OK builds nothing and CurrentSlot keeps its previous value, so the caller can
        /// use only CurrentSlotType.
        /// </summary>
        public bool DisableCreationOfNewCurrentSlotUponOk { get; set; }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            if(!DisableCreationOfNewCurrentSlotUponOk)
                try
                {
                    Slot newSlot = new Slot();
                    newSlot.SlotType = CurrentSlotType;

                    // The name comes from the textbox, so a user's edit of the suggested name is
                    // used before GetUniqueName turns it into a unique name.
                    string name = newSlot.GetUniqueName(nameTextbox.Text);
                    newSlot.SetmItemAndInit(name);

                    // T is only the starting value: the switch below replaces it for ID2 to ID9,
                    // so only ID1 and types not listed there keep T.
                    newSlot.mProfType = Slot.ProfileType.T;//Defaul
                    newSlot.mRTop = defaultDouble;
                    newSlot.mRBot = defaultDouble;
                    newSlot.mPos1HTop = defaultDouble;
                    newSlot.mPos1HBot = defaultDouble;
                    newSlot.mPos2HTop = defaultDouble;
                    newSlot.mPos2HBot = defaultDouble;
                    newSlot.mMat1 = defaultMaterial;
                    newSlot.mMat2 = defaultMaterial;
                    newSlot.mFlange = false;
                    newSlot.mPos1Offset = defaultDouble;
                    newSlot.mPos2Offset = defaultDouble;
                    newSlot.mPos1Thickness = defaultDouble;
                    newSlot.mPos2Thickness = defaultDouble;
                    newSlot.mFlangeThickness = defaultDouble;
                    newSlot.mMatFlange = defaultMaterial;

                    // Flags by type: ID1 sets both connections and both collar plates; ID2 and ID6
                    // set only the first connection; ID3 and ID7 set the first connection and the
                    // second collar plate; ID4 and ID8 set both collar plates and no connections;
                    // ID5 and ID9 set both connections and no collar plates. Types 2 to 5 get an
                    // Undefined profile and types 6 to 9 get L.
                    switch (CurrentSlotType)
                    {
                        case SlotTypes.ID1:
                            newSlot.mPos1Conn = true;
                            newSlot.mPos2Conn = true;
                            newSlot.mPos1CollarPlate = true;
                            newSlot.mPos2CollarPlate = true;
                            break;
                        case SlotTypes.ID2:
                            newSlot.mPos1Conn = true;
                            newSlot.mPos2Conn = false;
                            newSlot.mPos1CollarPlate = false;
                            newSlot.mPos2CollarPlate = false;
                            newSlot.mProfType = Slot.ProfileType.Undefined;
                            break;
                        case SlotTypes.ID3:
                            newSlot.mPos1Conn = true;
                            newSlot.mPos2Conn = false;
                            newSlot.mPos1CollarPlate = false;
                            newSlot.mPos2CollarPlate = true;
                            newSlot.mProfType = Slot.ProfileType.Undefined;
                            break;
                        case SlotTypes.ID4:
                            newSlot.mPos1Conn = false;
                            newSlot.mPos2Conn = false;
                            newSlot.mPos1CollarPlate = true;
                            newSlot.mPos2CollarPlate = true;
                            newSlot.mProfType = Slot.ProfileType.Undefined;
                            break;
                        case SlotTypes.ID5:
                            newSlot.mPos1Conn = true;
                            newSlot.mPos2Conn = true;
                            newSlot.mPos1CollarPlate = false;
                            newSlot.mPos2CollarPlate = false;
                            newSlot.mProfType = Slot.ProfileType.Undefined;
                            break;
                        case SlotTypes.ID6:
                            newSlot.mPos1Conn = true;
                            newSlot.mPos2Conn = false;
                            newSlot.mPos1CollarPlate = false;
                            newSlot.mPos2CollarPlate = false;
                            newSlot.mProfType = Slot.ProfileType.L;
                            break;
                        case SlotTypes.ID7:
                            newSlot.mPos1Conn = true;
                            newSlot.mPos2Conn = false;
                            newSlot.mPos1CollarPlate = false;
                            newSlot.mPos2CollarPlate = true;
                            newSlot.mProfType = Slot.ProfileType.L;
                            break;
                        case SlotTypes.ID8:
                            newSlot.mPos1Conn = false;
                            newSlot.mPos2Conn = false;
                            newSlot.mPos1CollarPlate = true;
                            newSlot.mPos2CollarPlate = true;
                            newSlot.mProfType = Slot.ProfileType.L;
                            break;
                        case SlotTypes.ID9:
                            newSlot.mPos1Conn = true;
                            newSlot.mPos2Conn = true;
                            newSlot.mPos1CollarPlate = false;
                            newSlot.mPos2CollarPlate = false;
                            newSlot.mProfType = Slot.ProfileType.L;
                            break;
                    }

                    // Assigned only after every field is set, so an exception above leaves the
                    // previous CurrentSlot untouched.
                    CurrentSlot = newSlot;
                }
                catch(Exception exp)
                {
                    Console.WriteLine("Unexpected error on Slot Wizard: " + exp.Message);
                    // The dialog closes as cancelled, with CurrentSlot not updated.
                    this.DialogResult = false;
                    return;
                }

            // Also reached when creation is disabled, so OK always reports success unless building
            // the slot threw.
            this.DialogResult = true;
        }

        /// <summary>
        /// The Cancel button and the Escape key handler both use this path.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void Image_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a multi-click acts as OK, and it uses the type set by the selection change that
            // the first click caused.
            if(e.ClickCount > 1)
            {
                e.Handled = true;
                OkButton_Click(this, null);
            }
        }

        private void WizardWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter accepts only while the selected gallery item is a BitmapImage and OK is
                // enabled; otherwise the event is left unhandled.
                if (gallery.SelectedItem is BitmapImage && OkButton.IsEnabled)
                {
                    OkButton_Click(this, null);
                    e.Handled = true;
                    return;
                }
            }

            if (e.Key == Key.Escape)
            {
                CancelButton_Click(this, null);
                e.Handled = true;
            }
        }
    }
}
