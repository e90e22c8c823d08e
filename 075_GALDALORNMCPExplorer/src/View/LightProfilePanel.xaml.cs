/*
 * Drives a WPF side panel of item buttons whose highlight follows one active button held in the
 * static ItemButton.ActiveButton. Activate turns a button name into that shared active button,
 * then Refresh redraws every button and reports the active one through ActiveItemChanged.
 * DisableCommonWork greys out three of the buttons, and later refreshes leave them in their
 * disabled look.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;

namespace GALDALOR.NMCP.Explorer.View
{
    /// <summary>
    /// Interaction logic for LightProfilePanel.xaml
    /// </summary>
    public partial class LightProfilePanel: StackPanel, IProfilePanel
    {
        public delegate void ActiveItemChangedHandler(object sender, string activeItemText);
        public event ActiveItemChangedHandler ActiveItemChanged;
        /// <summary>
        /// Filled in the constructor, after InitializeComponent has created the named buttons;
        /// Refresh visits the buttons in this order.
        /// </summary>
        private readonly IList<ItemButton> _buttons = new List<ItemButton>();

        public LightProfilePanel()
        {
            InitializeComponent();

            _buttons.Add(softwareUpdates);
            _buttons.Add(gettingStarted);
            _buttons.Add(dataConvert);
            _buttons.Add(projectsAndCalculationsWPF);
            _buttons.Add(activeCalculations);
            _buttons.Add(help);
            _buttons.Add(materialDatabase);
            _buttons.Add(unitConversion);
            _buttons.Add(ToolLibraryWPF);
            _buttons.Add(EngineLibraryWPF);
            _buttons.Add(settingWPF);
        }

        public void Refresh()
        {
            foreach (var b in _buttons)
            {
                // The casts make this a plain reference comparison, so only the exact instance
                // stored in ActiveButton counts as active.
                if ((object)b == (object)ItemButton.ActiveButton)
                {
                    b.Activate();
                    // Raised only for the matching button; if ActiveButton is none of these
                    // buttons, Refresh raises no event.
                    if (ActiveItemChanged != null)
                        ActiveItemChanged(b, b.Text);
                }
                else
                {
                    // A disabled button gets Disable rather than UnActivate, so buttons greyed out
                    // by DisableSpecificWork keep their disabled look.
                    if (b.IsEnabled)
                        b.UnActivate();
                    else
                        b.Disable();
                }
            }
        }

        public void Activate(string itemName)
        {
            // Only seven names are mapped. Any other name, such as "help", leaves ActiveButton as
            // it was, but the panel is still refreshed.
            switch (itemName)
            {
                case "softwareUpdates":
                    ItemButton.ActiveButton = softwareUpdates;
                    break;
                case "activeCalculations":
                    ItemButton.ActiveButton = activeCalculations;
                    break;
                case "projectsAndCalculationsWPF":
                    ItemButton.ActiveButton = projectsAndCalculationsWPF;
                    break;
                case "gettingStarted":
                    ItemButton.ActiveButton = gettingStarted;
                    break;
                case "ToolLibraryWPF":
                    ItemButton.ActiveButton = ToolLibraryWPF;
                    break;
                case "EngineLibraryWPF":
                    ItemButton.ActiveButton = EngineLibraryWPF;
                    break;
                case "settingWPF":
                    ItemButton.ActiveButton = settingWPF;
                    break;
                default:
                    break;
            }

            Refresh();
        }

        public void DisableCommonWork()
        {
            DisableSpecificWork(projectsAndCalculationsWPF);
            DisableSpecificWork(ToolLibraryWPF);
            DisableSpecificWork(EngineLibraryWPF);
        }

        private void DisableSpecificWork(ItemButton button)
        {
            if (button == null)
                return;

            // WPF normally hides tooltips on disabled controls; this keeps the explanation below
            // visible after IsEnabled is set to false.
            ToolTipService.SetShowOnDisabled(button, true);
            button.IsEnabled = false;
            button.ToolTip = "Disabled due to current settings - Database connection and Licence.";
            button.Foreground = Brushes.Gray;
        }
    }
}
