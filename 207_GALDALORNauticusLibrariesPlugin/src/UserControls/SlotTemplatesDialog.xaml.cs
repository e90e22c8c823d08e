/*
 * A dialog for choosing a slot template. Each pick, whether from a ribbon button or from an image,
 * goes to TemplateSlotViewModel.CheckSelectedSlot. On OK, the window title decides whether the
 * view model adds a new template or edits the slot passed to the second constructor.
 */
using System.Windows;
using System.Windows.Input;
using GALDALOR.Nauticus.Libraries.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls;

/// <summary>
/// Interaction logic for SlotTemplatesDialog.xaml
/// </summary>
public partial class SlotTemplatesDialog : Window
{
    private TemplateSlotViewModel? _tmpSlotViewModel = null;
    private Slot _selectedSlot = null;

    /// <summary>
    /// If the view model is null, the constructor returns before InitializeComponent runs, so the
    /// window has no loaded content and no DataContext.
    /// </summary>
    public SlotTemplatesDialog(TemplateSlotViewModel tmpSlotsViewModel)
    {
        if (tmpSlotsViewModel == null)
        {
            return;
        }

        InitializeComponent();
        _tmpSlotViewModel = tmpSlotsViewModel;
        DataContext = _tmpSlotViewModel;
    }

    /// <summary>
    /// Used for editing. Both arguments must be non-null for the window to initialize and keep the
    /// slot that BtnOk_OnClick later passes to EditSlotTemplate.
    /// </summary>
    public SlotTemplatesDialog(TemplateSlotViewModel tmpSlotsViewModel, Slot selectedSlot)
    {

        if (tmpSlotsViewModel == null)
        {
            return;
        }
        if (selectedSlot == null)
        {
            return;
        }

        InitializeComponent();
        _tmpSlotViewModel = tmpSlotsViewModel;
        DataContext = _tmpSlotViewModel;
        _selectedSlot = selectedSlot;
    }
    private void BtnSlot1_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
    {
        ActiproSoftware.Windows.Controls.Ribbon.Controls.Button? bt = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
        if (bt == null)
        {
            return;
        }

        // The button's Name is the key that tells the view model which slot was picked.
        _tmpSlotViewModel.CheckSelectedSlot(bt.Name);

    }

    private void BtnCancel_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
    {
        DialogResult = false;
    }

    private void BtnOk_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
    {
        // The titles are compared exactly. A window with any other title does nothing on OK and
        // stays open.
        if (Title == "Add Slot")
        {
            // The dialog closes only when the view model reports success. A false result keeps it
            // open with the current entries.
            if (_tmpSlotViewModel.AddSlotTemplate())
            {
                DialogResult = true;
            }
        }
        else if (Title == "Edit Slot")
        {
            if (_tmpSlotViewModel.EditSlotTemplate(_selectedSlot))
            {
                DialogResult = true;
            }
        }
    }

    private void UIElement_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        System.Windows.Controls.Image? bt = sender as System.Windows.Controls.Image;
        if (bt == null)
        {
            return;
        }

        // The image's source string is used as the key here, so CheckSelectedSlot receives either
        // a button name or a source string.
        string selectedTemplateName = bt.Source.ToString();

        _tmpSlotViewModel.CheckSelectedSlot(selectedTemplateName);

    }
}
