/*
 * Maps slot and slot-template objects to data templates assigned from markup, and drives a
 * properties panel that previews a selected slot. SlotsDataTemplateSelector picks a template from
 * a slot's SlotType, or from a SlotTemplate's family string, and falls back to an empty template.
 * SlotsPropertiesControl opens with only the selection prompt visible. CheckAndDrawSlot draws a
 * slot's profile onto a new canvas and shows it through itControl, but only while oldPreview is
 * visible, and show_debug controls that. DrawSlotTemplate puts a template object into the separate
 * preview control, and each CheckAndDrawSlot call hides that preview again.
 */
using ActiproSoftware.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Libraries.Plugin.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    /// <summary>
    /// Every template is an auto-property set from outside the class, usually in markup; one left
    /// unset makes SelectTemplate return null for the items that map to it.
    /// </summary>
    public class SlotsDataTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            Slot slot = item as Slot;
            if (slot != null)
            {
                switch (slot.SlotType)
                {
                    case SlotTypes.ID1: return slot01;
                    case SlotTypes.ID2: return slot02;
                    case SlotTypes.ID3: return slot03;
                    case SlotTypes.ID4: return slot04;
                    case SlotTypes.ID5: return slot05;
                    case SlotTypes.ID6: return slot06;
                    // Types 7 and 8 each have two templates, and the slot's
                    // IsOldUnsymetricalType_7_8 flag chooses the _old one.
                    case SlotTypes.ID7: return slot.IsOldUnsymetricalType_7_8 ? slot07_old : slot07;
                    case SlotTypes.ID8: return slot.IsOldUnsymetricalType_7_8 ? slot08_old : slot08;
                    case SlotTypes.ID9: return slot09;
                }
            }
            else if(item is SlotTemplate)
            {
                // Families match exactly and case-sensitively: "DL" selects slotT3, while "dl" or
                // any unlisted family falls through to the empty template.
                switch (((SlotTemplate)item).mSlotFamily)
                {
                    case "D": return slotT2;
                    case "DL": return slotT3;
                    case "LL": return slotT4;
                    case "S": return slotT5;
                    case "Da": return slotT6;
                    case "DLa": return slotT7;
                    case "LLa": return slotT8;
                    case "Sa": return slotT9;
                }
            } 
            // This fallback is reached by null items, items of other types, SlotType values
            // without a case, and unmatched families, and it builds a new empty DataTemplate on
            // every call.
            return new DataTemplate();
        }


        /// <summary>
        /// slot01 through slot09 serve SlotTypes ID1 through ID9 in order.
        /// </summary>
        public DataTemplate slot01
        {
            get;
            set;
        }

        public DataTemplate slot02
        {
            get;
            set;
        }

        public DataTemplate slot03
        {
            get;
            set;
        }

        public DataTemplate slot04
        {
            get;
            set;
        }

        public DataTemplate slot05
        {
            get;
            set;
        }

        public DataTemplate slot06
        {
            get;
            set;
        }

        public DataTemplate slot07
        {
            get;
            set;
        }

        public DataTemplate slot08
        {
            get;
            set;
        }

        public DataTemplate slot09
        {
            get;
            set;
        }

        /// <summary>
        /// Alternative templates for ID7 and ID8, chosen when the slot's IsOldUnsymetricalType_7_8
        /// is true.
        /// </summary>
        public DataTemplate slot07_old
        {
            get;
            set;
        }

        public DataTemplate slot08_old
        {
            get;
            set;
        }
        
        /// <summary>
        /// slotT2 through slotT9 serve the families D, DL, LL, S, Da, DLa, LLa and Sa in that
        /// order; no slotT1 exists.
        /// </summary>
        public DataTemplate slotT2
        {
            get;
            set;
        }

        public DataTemplate slotT3
        {
            get;
            set;
        }

        public DataTemplate slotT4
        {
            get;
            set;
        }

        public DataTemplate slotT5
        {
            get;
            set;
        }

        public DataTemplate slotT6
        {
            get;
            set;
        }

        public DataTemplate slotT7
        {
            get;
            set;
        }

        public DataTemplate slotT8
        {
            get;
            set;
        }

        public DataTemplate slotT9
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Interaction logic for SlotsPropertiesControl.xaml
    /// </summary>
    public partial class SlotsPropertiesControl : System.Windows.Controls.UserControl, IUserControl
    {
        /// <summary>
        /// CheckAndDrawSlot replaces this with a new canvas on each drawing pass, so nothing from
        /// an earlier slot carries over.
        /// </summary>
        private System.Windows.Controls.Canvas _drawCanvas;

        /// <summary>
        /// Write-only: it just sets oldPreview's visibility, and CheckAndDrawSlot tests that
        /// visibility before drawing, so false stops drawing on later calls without clearing the
        /// canvas already shown.
        /// </summary>
        internal bool show_debug {
            set {
                if (value)
                {
                    oldPreview.Visibility = Visibility.Visible;
                }
                else
                {
                    oldPreview.Visibility = Visibility.Collapsed;
                }
            }
        }

        public SlotsPropertiesControl()
        {
            InitializeComponent();

            // Starting state: the prompt is visible and every drawing surface is hidden, so
            // CheckAndDrawSlot draws nothing until show_debug is set to true.
            txtSelect.Visibility = Visibility.Visible;
            itControl.Visibility = Visibility.Collapsed;
            oldPreview.Visibility = Visibility.Collapsed;
            preview.Visibility = Visibility.Collapsed;
        }

        #region IUserControl Members

        /// <summary>
        /// Explicit interface member that hands callers the control's inherited Tag as a read-only
        /// value.
        /// </summary>
        Object IUserControl.Tag
        {
            get { return base.Tag; }
        }

        #endregion

        public void CheckAndDrawSlot(Slot slot)
        {
            // The template preview is hidden on every call, null slot included, so both previews
            // are never visible from this path.
            preview.Visibility = Visibility.Collapsed;
            try
            {
                if(slot != null && oldPreview.Visibility == Visibility.Visible)
                {
                    DrawProfileHelper profileRdr = new DrawProfileHelper();

                    _drawCanvas = new System.Windows.Controls.Canvas();
                    // Fixed 275 by 325 drawing area, whatever the slot's dimensions.
                    _drawCanvas.Width = 275;
                    _drawCanvas.Height = 325;
                    _drawCanvas.Margin = new Thickness(0,0,0,0);

                    // Flips the vertical axis, so the helper's paths with positive y values appear
                    // above the origin instead of below it.
                    _drawCanvas.LayoutTransform = new ScaleTransform(1, -1);

                    if (slot != null)
                    {
                        switch (slot.mProfType)
                        {
                            case Slot.ProfileType.HP:
                                profileRdr.DrawBeziersForHp(slot);
                                _drawCanvas.Children.Add(profileRdr.ProfilePath);
                                _drawCanvas.Children.Add(profileRdr.HiglightPaths);
                                _drawCanvas.Children.Add(profileRdr.CollarPlatePaths);
                                break;
                            case Slot.ProfileType.I:
                                profileRdr.DrawBeziersForI(slot);
                                _drawCanvas.Children.Add(profileRdr.ProfilePath);
                                _drawCanvas.Children.Add(profileRdr.HiglightPaths);
                                _drawCanvas.Children.Add(profileRdr.CollarPlatePaths);
                                break;
                            case Slot.ProfileType.T:
                            // Undefined draws as T; the wizard gives slot types ID2 to ID5
                            // Undefined, so they are drawn here as T profiles.
                            case Slot.ProfileType.Undefined:
                                profileRdr.DrawBeziersForT(slot);
                                _drawCanvas.Children.Add(profileRdr.ProfilePath);
                                _drawCanvas.Children.Add(profileRdr.HiglightPaths);
                                _drawCanvas.Children.Add(profileRdr.CollarPlatePaths);
                                break;
                            case Slot.ProfileType.L:
                                profileRdr.DrawBeziersForL(slot);
                                _drawCanvas.Children.Add(profileRdr.ProfilePath);
                                _drawCanvas.Children.Add(profileRdr.HiglightPaths);
                                _drawCanvas.Children.Add(profileRdr.CollarPlatePaths);
                                break;
                            // Any other profile type leaves the new canvas with no children.
                            default:
                                _drawCanvas.Children.Clear();
                                break;
                        }

                        ObservableCollection<System.Windows.Controls.Canvas> canvas = new ObservableCollection<System.Windows.Controls.Canvas>() { _drawCanvas };

                        // An empty canvas clears the items source, so nothing is shown rather than
                        // a blank canvas.
                        if(_drawCanvas.Children.Count == 0)
                        {
                            itControl.ItemsSource = null;
                        }
                        else
                        {
                            itControl.ItemsSource = canvas;
                        }
                    }

                    // The items control is made visible even when its source was just set to null.
                    txtSelect.Visibility = Visibility.Collapsed;
                    itControl.Visibility = Visibility.Visible;
                    
                    //Properties Title
                    PropertiesTitleLabel.Text = ("Properties for slot: ");
                    // The title ends with the slot's mItem value.
                    PropertiesTitleLabel.Text += slot.mItem;

                }
                else
                {
                    txtSelect.Visibility = Visibility.Visible;
                    itControl.Visibility = Visibility.Collapsed;

                    PropertiesTitleLabel.Text = ("");
                }
            }
            catch(Exception exp)
            {
                // Drawing errors are printed to the console and swallowed, and any visibility
                // changes already made stay in place.
                Console.WriteLine(exp.Message);
            }
        }

        internal void DrawSlotTemplate(SlotTemplate slot)
        {
            // A null template hides the preview; otherwise the object itself becomes the preview's
            // content and is shown.
            if(slot == null)
            {
                preview.Visibility = Visibility.Collapsed;
                return;
            }

            preview.Content = slot;
            preview.Visibility = Visibility.Visible;
        }
    }
}
