/*
 * Backs an editing view for ice class input data. It holds the currently selected IceClassData.
 * When the selection changes, it moves the plot control onto the new object, asks it to redraw,
 * and raises change notifications so that bound tooltip and subscript properties read themselves
 * again. The tooltip getters choose their wording from the rule edition stored in the selection's
 * ship data, and fall back to a default edition when there is none. The internal helpers turn
 * waterline drafts and rule-library region borders into arrays of x/z line points for drawing,
 * interpolating drafts piecewise along the upper and lower ice waterlines. Most members read
 * IceClassData directly, so it must be set before they are used.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.UserControls;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.ShipRules.Common;
using System.Windows.Controls;
using System.Windows.Documents;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
    /// <summary>
    /// Implements IEditSelectedViewModel through SelectionChanged, and derives from Observable for
    /// RaisePropertyChanged, which the refresh methods rely on to make bindings re-read the
    /// computed properties below.
    /// </summary>
    class IceClassDataViewModel : Observable, IEditSelectedViewModel
    {
        /// <summary>
        /// Font size given to the subscript runs in the TextBlock tooltips, so the subscript
        /// letters render smaller than the main symbol beside them.
        /// </summary>
        private const int ReducedFontSize = 9;

        /// <summary>
        /// Leaves IceClassData null. Anything that reads it must wait until a record arrives
        /// through SelectionChanged or the setter.
        /// </summary>
        public IceClassDataViewModel()
        {
        }

        /// <summary>
        /// The record currently being edited. This is a plain auto-property, so setting it directly
        /// raises no change notification. Bindings learn of a new value only through
        /// SelectionChanged, which raises it explicitly.
        /// </summary>
        public IceClassData IceClassData
        {
            get;
            set;
        }

        public void SelectionChanged(SelectionChanged selectionChanged)
        {
            // The as-cast yields null when the selected object is of any other type, so selecting
            // something unrelated clears the current record.
            IceClassData iceClassData = selectionChanged.Selected as IceClassData;

            // The plot control is handed over only when both the old and the new record exist. The
            // old record must still be current here, because its control is read before
            // IceClassData is replaced.
            if (IceClassData != null && iceClassData != null)
            {

                IceClassInputControl iceControlOnPlot = IceClassData.GetControlParenForPlot();
                // The new record takes over the control the old one was drawing into, so the plot
                // stays attached to the same on-screen element across selections.
                iceClassData.SetControlParenForPlot(iceControlOnPlot);
                IceClassData = iceClassData;
            }
            else
            {
                // With either side null there is no control to carry over, so the new value,
                // possibly null, is simply stored.
                IceClassData = iceClassData;
            }
            // Raised unconditionally, so bindings on the record itself refresh even when the
            // ship-data-dependent steps below are skipped.
            RaisePropertyChanged("IceClassData");
            // The redraw and label refresh need ship data. Without it they are skipped, and
            // tooltip bindings keep whatever text they last read.
            if (IceClassData != null && IceClassData.CsisShipData != null)
            {
                // Plot first, then polar subregions, then the edition-dependent labels. The label
                // refreshes depend only on the rule edition, which they read from the record just
                // assigned.
                IceClassData.UpdateShipPlot();
                IceClassData.UpdatePolarSubregions();

                UpdateSubScriptTexts();
                UpdateTooltips();
            }
        }


        /// <summary>
        /// Tells bindings to re-read the two title subscripts, which switch their letters at
        /// edition 202107. Call it whenever the rule edition may have changed.
        /// </summary>
        public void UpdateSubScriptTexts()
        {
            RaisePropertyChanged("ShipLengthLuiTitleSubscript");
            RaisePropertyChanged("DisplacementTitlePolarSubScript");
        }

        /// <summary>
        /// Rule edition used to pick tooltip wording, as an integer compared against thresholds
        /// such as 201907 and 202107. It requires IceClassData to be non-null. When there is no
        /// ship data it returns 201607, which is below every threshold used here, so every
        /// edition-dependent tooltip then shows its oldest wording.
        /// </summary>
        private int RuleEdition_ToolTip
        {
            get { if (IceClassData.CsisShipData != null) return IceClassData.CsisShipData.RuleEdition;  return 201607; }
        }

        /// <summary>
        /// Raises change notifications by name so each bound tooltip calls its getter again and
        /// gets text for the current edition. The strings must match the property names exactly; a
        /// misspelt name raises no error, and that tooltip simply keeps stale text.
        /// </summary>
        private void UpdateTooltips()
        {
            RaisePropertyChanged("ShipLengthLi_ToolTip");
            RaisePropertyChanged("ForeFootAftPos_ToolTip");
            RaisePropertyChanged("UpperBowRegionAft_ToolTip");
            RaisePropertyChanged("DoubleBottomHeight_ToolTip");
            RaisePropertyChanged("IceDisplacementUpperWl_ToolTip");
            RaisePropertyChanged("IceDisplacementLowerWl_ToolTip");
            RaisePropertyChanged("UiwlAftTxtZ_ToolTip");
            RaisePropertyChanged("LiwlAftTxtZ_ToolTip");
            RaisePropertyChanged("UiwlMidTxtZ_ToolTip");
            RaisePropertyChanged("LiwlMidTxtZ_ToolTip");
            RaisePropertyChanged("UiwlFwdTxtZ_ToolTip");
            RaisePropertyChanged("LiwlFwdTxtZ_ToolTip");
            RaisePropertyChanged("MinAllowedForwardDraft_ToolTip");
            RaisePropertyChanged("IsIceBreaker_ToolTip");
            RaisePropertyChanged("IsIntendedForAsternOperation_ToolTip");
            RaisePropertyChanged("IsPoddedPropulsion_ToolTip");
            RaisePropertyChanged("HasEffectiveProtection_ToolTip");
            RaisePropertyChanged("AbrasionIncrement_ToolTip");
            RaisePropertyChanged("BowIsDesignedForIce_ToolTip");
            RaisePropertyChanged("IsBowVertical_ToolTip");
            RaisePropertyChanged("IsBowWithBulb_ToolTip");
            RaisePropertyChanged("Z_Pos_0_Aft_ToolTip");
            RaisePropertyChanged("Z_Pos_0_Fwd_ToolTip");
            RaisePropertyChanged("Z_Pos_10_Fwd_ToolTip");
            RaisePropertyChanged("UIWL_ToolTip");
            RaisePropertyChanged("Hash_ToolTip");
            RaisePropertyChanged("LIWL_ToolTip");
            RaisePropertyChanged("BluntOrWedgeBow_ToolTip");
            RaisePropertyChanged("BowShapeExponent_ToolTip");
            RaisePropertyChanged("StemAngle_ToolTip");
            RaisePropertyChanged("HullWaterlineAngleAtStem_ToolTip");
            RaisePropertyChanged("BowLengthUIWL_ToolTip");
            RaisePropertyChanged("WaterLineAngleAtB4_ToolTip");
            RaisePropertyChanged("WaterLineAngleAtB4LowerWl_ToolTip");
            RaisePropertyChanged("StemRakeAtCl_ToolTip");
            RaisePropertyChanged("StemRakeClLower_ToolTip");
            RaisePropertyChanged("StemRakeAtB4_ToolTip");
            RaisePropertyChanged("StemRakeB4Lower_ToolTip");
            RaisePropertyChanged("UpperIceWlBowArea_ToolTip");
            RaisePropertyChanged("LowerIceWlBowArea_ToolTip");
            RaisePropertyChanged("IcePropellerType_ToolTip");
            RaisePropertyChanged("NumberOfPropellers_ToolTip");
            RaisePropertyChanged("PropellerDiameter_ToolTip");
            RaisePropertyChanged("ActMachineryPower_ToolTip");
            RaisePropertyChanged("Subregion_ToolTip");
            RaisePropertyChanged("DesignLoadPatch_ToolTip");
        }



        /// <summary>
        /// A rich tooltip built from three runs, so the length symbol can carry a smaller
        /// subscript. There are three edition bands: below 201907, below 202107, and the rest. An
        /// edition of exactly 201907 lands in the middle band. Only the newest band changes the
        /// subscript letters as well as the section reference, which matches
        /// ShipLengthLuiTitleSubscript.
        /// </summary>
        public TextBlock ShipLengthLi_ToolTip
        {
            get
            {
                // A new TextBlock is created on every read, so each binding that asks receives its
                // own element instead of sharing one already placed in the visual tree.
                TextBlock tt = new TextBlock();

                if (RuleEdition_ToolTip < 201907)
                {
                    tt.Inlines.Add(new Run { Text = "L" });
                    // BaselineAlignment.Subscript lowers this run and ReducedFontSize shrinks it,
                    // which produces the subscripted symbol after the plain letter.
                    tt.Inlines.Add(new Run { Text = "i", BaselineAlignment = BaselineAlignment.Subscript, FontSize = ReducedFontSize });
                    tt.Inlines.Add(new Run { Text = ", ship length measured at the upper ice waterline, see Pt.6 Ch.6 Sec.5 [4.3.3]." });
                }
                else if (RuleEdition_ToolTip < 202107)
                {
                    tt.Inlines.Add(new Run { Text = "L" });
                    tt.Inlines.Add(new Run { Text = "i", BaselineAlignment = BaselineAlignment.Subscript, FontSize = ReducedFontSize });
                    tt.Inlines.Add(new Run { Text = ", ship length measured at the upper ice waterline, see Pt.6 Ch.6 Sec.6 [4.3.3]." });
                }
                else
                {
                    tt.Inlines.Add(new Run { Text = "L" });
                    // The subscript letters change here, not just the reference, so a title shown
                    // next to this tooltip should use the same letters.
                    tt.Inlines.Add(new Run { Text = "UI", BaselineAlignment = BaselineAlignment.Subscript, FontSize = ReducedFontSize });
                    tt.Inlines.Add(new Run { Text = ", ship length measured at the upper ice waterline, see Pt.6 Ch.6 Sec.7 [4.3.3]." });
                }
                return tt;
            }
        }

        /// <summary>
        /// Same run layout as the newest band of ShipLengthLi_ToolTip, but with no edition branch,
        /// so its text is the same for every edition.
        /// </summary>
        public TextBlock ShipBreadthBui_ToolTip
        {
            get
            {
                TextBlock tt = new TextBlock();
                tt.Inlines.Add(new Run { Text = "B" });
                tt.Inlines.Add(new Run { Text = "UI", BaselineAlignment = BaselineAlignment.Subscript, FontSize = ReducedFontSize });
                tt.Inlines.Add(new Run { Text = ", ship moulded breadth measured at the upper ice waterline, see Pt.6 Ch.6 Sec.7 [4.3.3]." });
                return tt;
            }
        }


        /// <summary>
        /// Two bands split at 202107, and the two strings differ only in the cited section number.
        /// Most of the plain-text tooltips below follow this same two-way pattern.
        /// </summary>
        public string ForeFootAftPos_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "x position: 5 frame positions from fwd end of flat keel. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [8.1.2]";
                }
                else
                {
                    return "x position: 5 frame positions from fwd end of flat keel. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [8.1.2]";
                }
            }
        }

        /// <summary>
        /// Two-way split at 202107. Both paragraph references sit in the same section, so only that
        /// one section number changes between the bands.
        /// </summary>
        public string UpperBowRegionAft_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The aft position of the Upper bow ice belt, from the stem to a position at least 0.2 L abaft the forward perpendicular. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [1.5.1] and [8.1.2]";
                }
                else
                {
                    return "The aft position of the Upper bow ice belt, from the stem to a position at least 0.2 L abaft the forward perpendicular. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [1.5.1] and [8.1.2]";
                }
            }
        }

        /// <summary>
        /// Two-way split at 202107; only the section number differs.
        /// </summary>
        public string DoubleBottomHeight_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "Double bottom height or z-position for top of floors. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [9.1.1]";
                }
                else
                {
                    return "Double bottom height or z-position for top of floors. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [9.1.1]";
                }
            }
        }

        /// <summary>
        /// Three bands like ShipLengthLi_ToolTip, but as plain text. The first reference is shared
        /// by the two older bands, while the second changes in every band.
        /// </summary>
        public string IceDisplacementUpperWl_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 201907)
                {
                    return "The Displacement of the ship, in tonnes, at upper ice waterline in fresh water. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [1.5.2] and [7.3.1], or Sec.5 [4.1.12]";
                }
                else if (RuleEdition_ToolTip < 202107)
                {
                    return "The Displacement of the ship, in tonnes, at upper ice waterline in fresh water. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [1.5.2] and [7.3.1], or Sec.6 [4.1.12]";
                }
                else
                {
                    return "The Displacement of the ship, in tonnes, at upper ice waterline in fresh water. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [1.5.2] and [7.3.1], or Sec.7 [4.1.12]";
                }
            }
        }

        /// <summary>
        /// Two-way split at 202107. Unlike the upper-waterline displacement tooltip, it carries a
        /// single section reference.
        /// </summary>
        public string IceDisplacementLowerWl_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The Displacement of the ship, in tonnes, at lower ice waterline in fresh water. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [1.5.2] and [7.3.1]";
                }
                else
                {
                    return "The Displacement of the ship, in tonnes, at lower ice waterline in fresh water. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [1.5.2] and [7.3.1]";
                }
            }
        }

        /// <summary>
        /// For the six waterline draft tooltips, the newest band points to a table instead of a
        /// paragraph. The split is still at 202107.
        /// </summary>
        public string UiwlAftTxtZ_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The draft at aft end of the upper Ice water line. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.1 [1.5]";

                }
                else
                {
                    return "The draft at aft end of the upper Ice water line. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.1 [1.7.1] Table 3";
                }
            }
        }
        /// <summary>
        /// Same two-way pattern as UiwlAftTxtZ_ToolTip, for the lower ice waterline.
        /// </summary>
        public string LiwlAftTxtZ_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The draft at aft end of the lower Ice water line. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.1 [1.5]";
                }
                else
                {
                    return "The draft at aft end of the lower Ice water line. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.1 [1.7.1] Table 3";
                }
            }
        }
        /// <summary>
        /// The text says a zero mid draft is skipped. GetUpperDraftAtXPos does this by treating a
        /// mid z at or below 1e-06 as absent. Two-way split at 202107.
        /// </summary>
        public string UiwlMidTxtZ_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The draft at an optional point of the upper Ice water line. This point is skipped if value is set to zero. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.1 [1.5]";
                }
                else
                {
                    return "The draft at an optional point of the upper Ice water line. This point is skipped if value is set to zero. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.1 [1.7.1] Table 3";
                }
            }
        }
        /// <summary>
        /// Lower-waterline counterpart. GetLowerDraftAtXPos applies the same skip rule for a zero
        /// mid draft.
        /// </summary>
        public string LiwlMidTxtZ_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The draft at an optional point of the lower Ice water line. This point is skipped if value is set to zero. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.1 [1.5]";
                }
                else
                {
                    return "The draft at an optional point of the lower Ice water line. This point is skipped if value is set to zero. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.1 [1.7.1] Table 3";
                }
            }
        }
        /// <summary>
        /// Two-way split at 202107, same shape as the aft and mid draft tooltips.
        /// </summary>
        public string UiwlFwdTxtZ_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The draft at forward end of the upper Ice water line. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.1 [1.5]";
                }
                else
                {
                    return "The draft at forward end of the upper Ice water line. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.1 [1.7.1] Table 3";
                }
            }
        }
        /// <summary>
        /// Two-way split at 202107 for the forward lower draft.
        /// </summary>
        public string LiwlFwdTxtZ_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The draft at forward end of the lower Ice water line. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.1 [1.5]";
                }
                else
                {
                    return "The draft at forward end of the lower Ice water line. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.1 [1.7.1] Table 3";
                }
            }
        }
        /// <summary>
        /// Two-way split at 202107; only the section number changes.
        /// </summary>
        public string MinAllowedForwardDraft_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "Minimum forward draft requirement as given in Pt.6 Ch.6 Sec.2 [1.5.2]";
                }
                else
                {
                    return "Minimum forward draft requirement as given in Pt.6 Ch.6 Sec.3 [1.5.2]";
                }
            }
        }

        /// <summary>
        /// Three bands: below 201907, below 202107, and the rest. The second reference is the same
        /// in all three.
        /// </summary>
        public string IsIceBreaker_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 201907)
                {
                    return "See MELVENIX-RU-SHIP Pt.6 Ch.6 Sec.5 [1.3.1] and Pt.5 Ch.10 Sec.10";
                }
                else if (RuleEdition_ToolTip < 202107)
                {
                    return "See MELVENIX-RU-SHIP Pt.6 Ch.6 Sec.6 [1.3.1] and Pt.5 Ch.10 Sec.10";
                }
                else
                {
                    return "See MELVENIX-RU-SHIP Pt.6 Ch.6 Sec.7 [1.3.1] and Pt.5 Ch.10 Sec.10";
                }
            }
        }

        /// <summary>
        /// Three bands. Each cites a different paragraph as well as a different section, so the
        /// bands are not just renumbered copies of one reference.
        /// </summary>
        public string IsIntendedForAsternOperation_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 201907)
                {
                    return "Design ice forces adjusted for astern operation. See MELVENIX-RU-SHIP Pt.6 Ch.6 Sec.5 [4.7.4]";
                }
                else if (RuleEdition_ToolTip < 202107)
                {
                    return "Design ice forces adjusted for astern operation. See MELVENIX-RU-SHIP Pt.6 Ch.6 Sec.7 [4.3.4]";
                }
                else
                {
                    return "Design ice forces adjusted for astern operation. See MELVENIX-RU-SHIP Pt.6 Ch.6 Sec.8 [4.3.1]";
                }
            }
        }

        /// <summary>
        /// Three bands; only the section number changes between them.
        /// </summary>
        public string IsPoddedPropulsion_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 201907)
                {
                    return "Specially considered strengthening of stern area. See MELVENIX-RU-SHIP Pt.6 Ch.6 Sec.5 [4.7.3]. Relevant for Polar Ice Class vessel only.";
                }
                else if (RuleEdition_ToolTip < 202107)
                {
                    return "Specially considered strengthening of stern area. See MELVENIX-RU-SHIP Pt.6 Ch.6 Sec.6 [4.7.3]. Relevant for Polar Ice Class vessel only.";
                }
                else
                {
                    return "Specially considered strengthening of stern area. See MELVENIX-RU-SHIP Pt.6 Ch.6 Sec.7 [4.7.3]. Relevant for Polar Ice Class vessel only.";
                }
            }
        }

        /// <summary>
        /// Three bands. Each string holds two references, one for the non-polar classes and one for
        /// polar. The first stays the same in the two older bands, while the second changes in
        /// every band.
        /// </summary>
        public string HasEffectiveProtection_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 201907)
                {
                    return "For Basic and Baltic ice class: Please specify tc. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [8.2.1]. For Polar ice class: Will if checked, use lower values of corrosion/abrasion addition ts. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.5 [10.1.2] Table 11";
                }
                else if (RuleEdition_ToolTip < 202107)
                {
                    return "For Basic and Baltic ice class: Please specify tc. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [8.2.1]. For Polar ice class: Will if checked, use lower values of corrosion/abrasion addition ts. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.6 [10.1.2] Table 11";
                }
                else
                {
                    return "For Basic and Baltic ice class: Please specify tc. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [8.2.1]. For Polar ice class: Will if checked, use lower values of corrosion/abrasion addition ts. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.7 [10.1.2] Table 11";
                }
            }
        }

        /// <summary>
        /// Two-way split at 202107; only the section number changes.
        /// </summary>
        public string AbrasionIncrement_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "For Basic and Baltic ice class: normally 2 mm, but lower values may be approved.. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [8.2.1]";
                }
                else
                {
                    return "For Basic and Baltic ice class: normally 2 mm, but lower values may be approved.. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [8.2.1]";
                }
            }
        }

        /// <summary>
        /// Two-way split at 202107. The newest band cites a different section and paragraph, not
        /// just a renumbered section.
        /// </summary>
        public string BowIsDesignedForIce_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "Reduction in required output of propulsion machinery. See MELVENIX-RU-SHIP Pt.6 Ch.6 Sec.1 [7.1.1]";
                }
                else
                {
                    return "Reduction in required output of propulsion machinery. See MELVENIX-RU-SHIP Pt.6 Ch.6 Sec.2 [3.1.1]";
                }
            }
        }

        /// <summary>
        /// Three bands. The \n in each string breaks the tooltip onto a second line.
        /// </summary>
        public string IsBowVertical_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 201907)
                {
                    return "Specially considered strengthening of stern area. See MELVENIX-RU - SHIP Pt.6 Ch.6 Sec.5[4.1.6]\nRelevant for Polar Ice Class PC(6) and PC(7) vessel only.";
                }
                else if (RuleEdition_ToolTip < 202107)
                {
                    return "Specially considered strengthening of stern area. See MELVENIX-RU - SHIP Pt.6 Ch.6 Sec.6[4.1.6]\nRelevant for Polar Ice Class PC(6) and PC(7) vessel only.";
                }
                else
                {
                    return "Specially considered strengthening of stern area. See MELVENIX-RU - SHIP Pt.6 Ch.6 Sec.7[4.1.6]\nRelevant for Polar Ice Class PC(6) and PC(7) vessel only.";
                }
            }
        }
        /// <summary>
        /// Same three-band layout and line break as IsBowVertical_ToolTip, with a different
        /// paragraph number.
        /// </summary>
        public string IsBowWithBulb_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 201907)
                {
                    return "Specially considered strengthening of stern area. See MELVENIX-RU - SHIP Pt.6 Ch.6 Sec.5[4.1.7]\nRelevant for Polar Ice Class PC(6) and PC(7) vessel only.";
                }
                else if (RuleEdition_ToolTip < 202107)
                {
                    return "Specially considered strengthening of stern area. See MELVENIX-RU - SHIP Pt.6 Ch.6 Sec.6[4.1.7]\nRelevant for Polar Ice Class PC(6) and PC(7) vessel only.";
                }
                else
                {
                    return "Specially considered strengthening of stern area. See MELVENIX-RU - SHIP Pt.6 Ch.6 Sec.7[4.1.7]\nRelevant for Polar Ice Class PC(6) and PC(7) vessel only.";
                }
            }
        }

        /// <summary>
        /// The example in the text shows the two input forms the position field takes: a metre
        /// value, or a frame number with an offset. Two-way split at 202107.
        /// </summary>
        public string Z_Pos_0_Aft_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The frame or x position at aft end of the part of the hull where the ice waterline run parallel to the centre line. Input Example: '86m' or '#45+200mm'. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [1.5.1]";
                }
                else
                {
                    return "The frame or x position at aft end of the part of the hull where the ice waterline run parallel to the centre line. Input Example: '86m' or '#45+200mm'. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [1.5.1]";
                }
            }
        }

        /// <summary>
        /// Forward-end counterpart of Z_Pos_0_Aft_ToolTip, with the same two-way split at 202107.
        /// </summary>
        public string Z_Pos_0_Fwd_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The frame or x position at forward end of the part of the hull where the ice waterline run parallel to the centre line. Input Example: '86m' or '#45+200mm'. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [1.5.1]";
                }
                else
                {
                    return "The frame or x position at forward end of the part of the hull where the ice waterline run parallel to the centre line. Input Example: '86m' or '#45+200mm'. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [1.5.1]";
                }
            }
        }

        /// <summary>
        /// Three bands: below 201907, below 202107, and the rest. Only the section number changes.
        /// </summary>
        public string Z_Pos_10_Fwd_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 201907)
                {
                    return "The frame or x position at the part of the hull where the waterline has 10 degree angle towards the bow centre line. Input Example: '86m' or '#45+200mm'. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.5 [3.2.1] Figure 1";
                }
                else if (RuleEdition_ToolTip < 202107)
                {
                    return "The frame or x position at the part of the hull where the waterline has 10 degree angle towards the bow centre line. Input Example: '86m' or '#45+200mm'. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.6 [3.2.1] Figure 1";
                }
                else
                {
                    return "The frame or x position at the part of the hull where the waterline has 10 degree angle towards the bow centre line. Input Example: '86m' or '#45+200mm'. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.7 [3.2.1] Figure 1";
                }
            }
        }

        /// <summary>
        /// Two-way split at 202107, for the upper ice waterline parallel borderline.
        /// </summary>
        public string UIWL_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The frame or x position at aft and upper borderline of the part of the hull where the upper ice waterline run parallel to the centre line. Input Example: '86m' or '#45+200mm'. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [1.5.1]";
                }
                else
                {
                    return "The frame or x position at aft and upper borderline of the part of the hull where the upper ice waterline run parallel to the centre line. Input Example: '86m' or '#45+200mm'. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [1.5.1]";
                }
            }
        }

        /// <summary>
        /// Three bands with the same text as Z_Pos_10_Fwd_ToolTip in each band.
        /// </summary>
        public string Hash_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 201907)
                {
                    return "The frame or x position at the part of the hull where the waterline has 10 degree angle towards the bow centre line. Input Example: '86m' or '#45+200mm'. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.5 [3.2.1] Figure 1";
                }
                else if (RuleEdition_ToolTip < 202107)
                {
                    return "The frame or x position at the part of the hull where the waterline has 10 degree angle towards the bow centre line. Input Example: '86m' or '#45+200mm'. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.6 [3.2.1] Figure 1";
                }
                else
                {
                    return "The frame or x position at the part of the hull where the waterline has 10 degree angle towards the bow centre line. Input Example: '86m' or '#45+200mm'. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.7 [3.2.1] Figure 1";
                }
            }
        }

        /// <summary>
        /// Two-way split at 202107, for the lower ice waterline parallel borderline.
        /// </summary>
        public string LIWL_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The frame or x position at aft and forward borderline of the part of the hull where the lower ice waterline run parallel to the centre line. Input Example: '86m' or '#45+200mm'. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [1.5.1]";
                }
                else
                {
                    return "The frame or x position at aft and forward borderline of the part of the hull where the lower ice waterline run parallel to the centre line. Input Example: '86m' or '#45+200mm'. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [1.5.1]";
                }
            }
        }

        /// <summary>
        /// Two-way split at 202107 for the upper waterline angle.
        /// </summary>
        public string WaterLineAngleAtB4_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The angle alfa of the upper ice class waterline at B/4, in degrees, see MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [7.1.3] Figure 3";
                }
                else
                {
                    return "The angle alfa of the upper ice class waterline at B/4, in degrees, see MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [7.1.3] Figure 3";
                }
            }
        }

        /// <summary>
        /// Same as WaterLineAngleAtB4_ToolTip, but for the lower ice waterline.
        /// </summary>
        public string WaterLineAngleAtB4LowerWl_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The angle alfa of the lower ice class waterline at B/4, in degrees, see MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [7.1.3] Figure 3";
                }
                else
                {
                    return "The angle alfa of the lower ice class waterline at B/4, in degrees, see MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [7.1.3] Figure 3";
                }
            }
        }
        /// <summary>
        /// A TextBlock holding a single run that carries its own font family. Because it is a UI
        /// element rather than a string, it is rebuilt on every read, like ShipLengthLi_ToolTip.
        /// Two-way split at 202107.
        /// </summary>
        public TextBlock StemRakeAtCl_ToolTip
        {
            get
            {
                TextBlock tt = new TextBlock();

                if (RuleEdition_ToolTip < 202107)
                {
                    tt.Inlines.Add(new Run { Text = "The rake angle φ1 at upper ice waterline of the stem at the centre line, in degrees, see MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [7.1.3] Figure 3. If bulbous bow, then φ1 = 90°", FontFamily = new FontFamily("Calibri") });
                }
                else
                {
                    tt.Inlines.Add(new Run { Text = "The rake angle φ1 at upper ice waterline of the stem at the centre line, in degrees, see MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [7.1.3] Figure 3. If bulbous bow, then φ1 = 90°", FontFamily = new FontFamily("Calibri") });
                }
                return tt;
            }
        }
        /// <summary>
        /// Lower-waterline counterpart of StemRakeAtCl_ToolTip, with the same run font and two-way
        /// split.
        /// </summary>
        public TextBlock StemRakeClLower_ToolTip
        {
            get
            {
                TextBlock tt = new TextBlock();

                if (RuleEdition_ToolTip < 202107)
                {
                    tt.Inlines.Add(new Run { Text = "The rake angle φ1 at lower ice waterline of the stem at the centre line, in degrees, see MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [7.1.3] Figure 3. If bulbous bow, then φ1 = 90°", FontFamily = new FontFamily("Calibri") });
                }
                else
                {
                    tt.Inlines.Add(new Run { Text = "The rake angle φ1 at lower ice waterline of the stem at the centre line, in degrees, see MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [7.1.3] Figure 3. If bulbous bow, then φ1 = 90°", FontFamily = new FontFamily("Calibri") });
                }
                return tt;
            }
        }

        /// <summary>
        /// Single-run TextBlock for the upper waterline rake at B/4. Two-way split at 202107.
        /// </summary>
        public TextBlock StemRakeAtB4_ToolTip
        {
            get
            {
                TextBlock tt = new TextBlock();
                if (RuleEdition_ToolTip < 202107)
                {
                    tt.Inlines.Add(new Run { Text = "The rake angle φ2 of the bow at B/4 at upper ice waterline, in degrees, see MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [7.1.3] Figure 3", FontFamily = new FontFamily("Calibri") });
                }
                else
                {
                    tt.Inlines.Add(new Run { Text = "The rake angle φ2 of the bow at B/4 at upper ice waterline, in degrees, see MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [7.1.3] Figure 3", FontFamily = new FontFamily("Calibri") });
                }
                return tt;
            }
        }

        /// <summary>
        /// Lower-waterline counterpart of StemRakeAtB4_ToolTip.
        /// </summary>
        public TextBlock StemRakeB4Lower_ToolTip
        {
            get
            {
                TextBlock tt = new TextBlock();
                if (RuleEdition_ToolTip < 202107)
                {
                    tt.Inlines.Add(new Run { Text = "The rake angle φ2 of the bow at B/4 at lower ice waterline, in degrees, see MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [7.1.3] Figure 3", FontFamily = new FontFamily("Calibri") });
                }
                else
                {
                    tt.Inlines.Add(new Run { Text = "The rake angle φ2 of the bow at B/4 at lower ice waterline, in degrees, see MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [7.1.3] Figure 3", FontFamily = new FontFamily("Calibri") });
                }
                return tt;
            }
        }

        /// <summary>
        /// Two-way split at 202107 for the upper waterline bow area.
        /// </summary>
        public string UpperIceWlBowArea_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The Area of the waterline of the bow at upper ice waterline, in m2, measured from paralell side point. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [7.1.3] Figure 3";
                }
                else
                {
                    return "The Area of the waterline of the bow at upper ice waterline, in m2, measured from paralell side point. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [7.1.3] Figure 3";
                }
            }
        }

        /// <summary>
        /// Two-way split at 202107 for the lower waterline bow area.
        /// </summary>
        public string LowerIceWlBowArea_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The Area of the waterline of the bow at lower ice waterline, in m2, measured from paralell side point. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [7.1.3] Figure 3";
                }
                else
                {

                    return "The Area of the waterline of the bow at lower ice waterline, in m2, measured from paralell side point. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [7.1.3] Figure 3";
                }
            }
        }
        /// <summary>
        /// Two-way split at 202107. The newest band also cites a different table number, not only a
        /// different section.
        /// </summary>
        public string IcePropellerType_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The propeller type or machinery. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [7.1.4] Table 7";
                }
                else
                {
                    return "The propeller type or machinery. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [7.1.4] Table 5";
                }
            }
        }

        /// <summary>
        /// Same two-way split and table change as IcePropellerType_ToolTip.
        /// </summary>
        public string NumberOfPropellers_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The number of propellers. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [7.1.4] Table 7";
                }
                else
                {
                    return "The number of propellers. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [7.1.4] Table 5";
                }
            }
        }

        /// <summary>
        /// Two-way split at 202107; only the section number changes.
        /// </summary>
        public string PropellerDiameter_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The Diameter of the propeller or outer diameter of nozzle for the nozzle propeller, maximum 1.2 times propeller diameter, in m. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [7.1.4]";
                }
                else
                {
                    return "The Diameter of the propeller or outer diameter of nozzle for the nozzle propeller, maximum 1.2 times propeller diameter, in m. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [7.1.4]";
                }
            }
        }

        /// <summary>
        /// Two-way split at 202107; only the section number changes.
        /// </summary>
        public string ActMachineryPower_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 202107)
                {
                    return "The engine output, in kW. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.2 [7.1.4]";
                }
                else
                {
                    return "The engine output, in kW. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.3 [7.1.4]";
                }
            }
        }

        /// <summary>
        /// Three bands: below 201907, below 202107, and the rest.
        /// </summary>
        public string Subregion_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 201907)
                {
                    return "....See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.5 [...]";
                }
                else if (RuleEdition_ToolTip < 202107)
                {
                    return "....See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.6 [...]";
                }
                else
                {
                    return "....See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.7 [...]";
                }
            }
        }

        /// <summary>
        /// Three bands with the same boundaries as Subregion_ToolTip.
        /// </summary>
        public string DesignLoadPatch_ToolTip
        {
            get
            {
                if (RuleEdition_ToolTip < 201907)
                {
                    return "....See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.5 [4.5.] and [4.6.]";
                }
                else if (RuleEdition_ToolTip < 202107)
                {
                    return "....See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.6 [4.5.] and [4.6.]";
                }
                else
                {
                    return "....See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.7 [4.5.] and [4.6.]";
                }
            }
        }



        /// <summary>
        /// Fixed text with no edition branch. It cites the same section whatever
        /// RuleEdition_ToolTip returns, and it does not read IceClassData.
        /// </summary>
        public string BluntOrWedgeBow_ToolTip
        {
            get
            {
                return "Bow shape type: blunt or wedge. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.7 [6.2]";
            }
        }

        /// <summary>
        /// The \n separators put each exponent value on its own tooltip line. There is no edition
        /// branch.
        /// </summary>
        public string BowShapeExponent_ToolTip
        {
            get
            {
                return "Bow shape exponent e_b.\n1.0 for a simple wedge bow form\n0.4 to 0.6 for a spoon bow form\n0.0 for a landing craft bow form\nSee MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.7 [6.2]";
            }
        }

        /// <summary>
        /// Fixed text with no edition branch.
        /// </summary>
        public string StemAngle_ToolTip
        {
            get
            {
                return "Stem angle γ_stem [°]. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.7 [6.2]";
            }
        }

        /// <summary>
        /// Fixed text with no edition branch.
        /// </summary>
        public string HullWaterlineAngleAtStem_ToolTip
        {
            get
            {
                return "Hull waterline angle at stem α_stem [°]. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.7 [6.2]";
            }
        }

        /// <summary>
        /// Fixed text with no edition branch.
        /// </summary>
        public string BowLengthUIWL_ToolTip
        {
            get
            {
                return "Bow length at UIWL, L_B [m]. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.7 [6.2]";
            }
        }

        /// <summary>
        /// Fixed text with no edition branch, and it does not read IceClassData.
        /// </summary>
        public string WaterplaneAreaAwp_ToolTip
        {
            get
            {
                return "Waterplane area A_wp [m²]. See MELVENIX-RU-SHIP-Pt.6 Ch.6 Sec.7 [6.2]";
            }
        }


        /// <summary>
        /// Builds the two short lines that mark where the ice waterlines run parallel to the centre
        /// line, one at the aft end and one at the forward end. Index 0 of each array lies on the
        /// upper ice waterline and index 1 on the lower one, each with z taken from the
        /// interpolated draft at its x. When a lower parallel position is disabled, the lower point
        /// reuses the upper point's x, so that line becomes vertical.
        /// </summary>
        internal void GetParallelPoints(out IceClassCommonDrawingUtils.LinePoint[] aftPnts, out IceClassCommonDrawingUtils.LinePoint[] fwdPnts)
        {
            // Both arrays are allocated and filled with new points before any branch, so callers
            // always receive two non-null entries per array.
            aftPnts = new IceClassCommonDrawingUtils.LinePoint[2];
            aftPnts[0] = new IceClassCommonDrawingUtils.LinePoint();
            aftPnts[1] = new IceClassCommonDrawingUtils.LinePoint();
            fwdPnts = new IceClassCommonDrawingUtils.LinePoint[2];
            fwdPnts[0] = new IceClassCommonDrawingUtils.LinePoint();
            fwdPnts[1] = new IceClassCommonDrawingUtils.LinePoint();

            //Aft points
            if (IceClassData.IsUiwlZeroDegAftEnabled)
            {
                // Enabled aft position: x comes from the stored upper parallel aft value in
                // metres.
                aftPnts[0].XPos = IceClassData.UiwlParallelAftX.ValueInMeter;
                aftPnts[0].ZPos = GetUpperDraftAtXPos(aftPnts[0].XPos);
            }
            else
            {
                // With the aft upper parallel position disabled, x falls back to 0. The draft
                // there comes from the clamp or interpolation in GetUpperDraftAtXPos.
                aftPnts[0].XPos = 0;
                aftPnts[0].ZPos = GetUpperDraftAtXPos(aftPnts[0].XPos);
            }
            if (IceClassData.IsLiwlZeroDegAftEnabled)
            {
                aftPnts[1].XPos = IceClassData.LiwlParallelAftX.ValueInMeter;
            }
            else
            {
                // Disabled lower aft position reuses the upper x. For example, an upper x of 20 m
                // gives a lower point at 20 m as well.
                aftPnts[1].XPos = aftPnts[0].XPos;
            }
            // Z is computed after the branch, so both cases use the lower waterline draft at
            // whichever x was chosen.
            aftPnts[1].ZPos = GetLowerDraftAtXPos(aftPnts[1].XPos);

            //Forward points
            //always start at UIWL
            fwdPnts[0].XPos = IceClassData.UiwlParallelFwdX.ValueInMeter;
            // The forward upper point has no enable check, unlike the aft one.
            fwdPnts[0].ZPos = GetUpperDraftAtXPos(fwdPnts[0].XPos);
            if (IceClassData.IsLiwlZeroDegFwdEnabled)
            {
                // Enabled lower forward position: x comes from the stored lower parallel forward
                // value.
                fwdPnts[1].XPos = IceClassData.LiwlParallelFwdX.ValueInMeter;
            }
            else
            {
                // Disabled lower forward position reuses the forward upper x, giving a vertical
                // forward line.
                fwdPnts[1].XPos = fwdPnts[0].XPos;
            }
            fwdPnts[1].ZPos = GetLowerDraftAtXPos(fwdPnts[1].XPos);
        }

        /// <summary>
        /// Returns a vertical line at the fore-foot aft position, from z = 0 up to the lower ice
        /// waterline draft at that x. For example, with the position at 150 m and a lower draft
        /// there of 7 m, it yields (150, 0) and (150, 7).
        /// </summary>
        internal void GetLowerBowRegionPoints(out IceClassCommonDrawingUtils.LinePoint[] aftPnts)
        {
            aftPnts = new IceClassCommonDrawingUtils.LinePoint[2];
            aftPnts[0] = new IceClassCommonDrawingUtils.LinePoint();
            aftPnts[1] = new IceClassCommonDrawingUtils.LinePoint();
            aftPnts[0].XPos = IceClassData.ForeFootAftPos.ValueInMeter;
            aftPnts[0].ZPos = 0;
            aftPnts[1].XPos = IceClassData.ForeFootAftPos.ValueInMeter;
            aftPnts[1].ZPos = GetLowerDraftAtXPos(aftPnts[1].XPos);
        }


        /// <summary>
        /// Interpolates the upper ice waterline draft at xPos from three stored points (aft, mid
        /// and fwd), all read in metres. Positions forward of fwdX return fwdZ, and positions at or
        /// aft of aftX return aftZ, so the line is clamped at both ends. Example: aft (0, 8), mid
        /// (50, 9), fwd (100, 10) and xPos 75 give 9 + 25/50 × 1 = 9.5.
        /// </summary>
        private double GetUpperDraftAtXPos(double xPos)
        {
            double aftX = IceClassData.UiwlAftX.ValueInMeter;
            double aftZ = IceClassData.UiwlAftZ.ValueInMeter;
            double midX = IceClassData.UiwlMidX.ValueInMeter;
            double midZ = IceClassData.UiwlMidZ.ValueInMeter;
            double fwdX = IceClassData.UiwlFwdX.ValueInMeter;
            double fwdZ = IceClassData.UiwlFwdZ.ValueInMeter;
            // A mid draft at or near zero means the optional mid point is unused. Moving it onto
            // the forward point turns the curve into one straight aft-to-forward segment. Example:
            // aft (0, 8), fwd (100, 10), mid z 0 and xPos 25 give 8 + 25/100 × 2 = 8.5.
            if (midZ <= 1e-06)
            {
                //special case with no mid point, fake it on forward values
                midZ = fwdZ;
                midX = fwdX;
            }
            if (xPos > fwdX)
            {
                // Clamp forward of the forward point.
                return fwdZ;
            }
            else if (xPos > midX)
            {
                // Reached only when midX < xPos ≤ fwdX, so fwdX − midX is positive and the
                // division is defined. With the mid point collapsed onto fwd, this branch cannot
                // be reached.
                return midZ + (xPos - midX) / (fwdX - midX) * (fwdZ - midZ);
            }
            else if (xPos > aftX && Math.Abs(midX - aftX) > 1e-06)
            {
                // The guard on midX − aftX avoids dividing by zero when the mid point, or the
                // collapsed one, sits on the aft point. That case falls through to aftZ.
                return aftZ + (xPos - aftX) / (midX - aftX) * (midZ - aftZ);
            }
            else
            {
                // Covers xPos at or aft of aftX, and the degenerate case where mid and aft
                // coincide.
                return aftZ;
            }
        }

        /// <summary>
        /// Same piecewise interpolation, clamping and zero-mid rule as GetUpperDraftAtXPos, but
        /// reading the lower ice waterline points. Keep both methods in step when changing either.
        /// </summary>
        private double GetLowerDraftAtXPos(double xPos)
        {
            double aftX = IceClassData.LiwlAftX.ValueInMeter;
            double aftZ = IceClassData.LiwlAftZ.ValueInMeter;
            double midX = IceClassData.LiwlMidX.ValueInMeter;
            double midZ = IceClassData.LiwlMidZ.ValueInMeter;
            double fwdX = IceClassData.LiwlFwdX.ValueInMeter;
            double fwdZ = IceClassData.LiwlFwdZ.ValueInMeter;
            // No mid point: collapse it onto the forward point, so one segment runs from aft to
            // forward.
            if (midZ <= 1e-06)
            {
                //special case with no mid point, fake it on forward values
                midZ = fwdZ;
                midX = fwdX;
            }
            if (xPos > fwdX)
            {
                return fwdZ;
            }
            else if (xPos > midX)
            {
                // Mid-to-forward segment; fwdX − midX is positive here for the same reason as in
                // the upper version.
                return midZ + (xPos - midX) / (fwdX - midX) * (fwdZ - midZ);
            }
            else if (xPos > aftX && Math.Abs(midX - aftX) > 1e-06)
            {
                // Aft-to-mid segment, guarded against coincident aft and mid x.
                return aftZ + (xPos - aftX) / (midX - aftX) * (midZ - aftZ);
            }
            else
            {
                return aftZ;
            }
        }

        /// <summary>
        /// Maps a belt region to the rule library's plate border for it, and converts each returned
        /// point to a LinePoint in metres, keeping the library's order. Any region without a case
        /// here produces an empty array rather than an error. The rule calls take their ship data
        /// from IceClassData, so a selection must be present.
        /// </summary>
        internal IceClassCommonDrawingUtils.LinePoint[] GetIceRegionBorderForPlate(IceBeltRegion iceBelt)
        {
            IceRegionPointCollection calcPoints;
            switch (iceBelt)
            {
                case IceBeltRegion.Bow:
                    // The plate and frame variants differ only in which library method, or which
                    // IceClassStructureType, is used for each region. The trailing numeric
                    // arguments are zero in both.
                    calcPoints = IceClassRulesRegionBorders.IceRegionBowForPlate(IceClassData.CsisShipData, 0);
                    break;
                case IceBeltRegion.Midbody:
                    calcPoints = IceClassRulesRegionBorders.IceRegionMidbodyForPlate(IceClassData.CsisShipData);
                    break;
                case IceBeltRegion.Stern:
                    calcPoints = IceClassRulesRegionBorders.IceRegionSternForPlate(IceClassData.CsisShipData, 0d);
                    break;
                case IceBeltRegion.UpperBow:
                    calcPoints = IceClassRulesRegionBorders.IceRegionUpperBow(IceClassData.CsisShipData, IceClassStructureType.Plates, 0d);
                    break;
                case IceBeltRegion.ForeFoot:
                    calcPoints = IceClassRulesRegionBorders.IceRegionForeFoot(IceClassData.CsisShipData, IceClassStructureType.Plates);
                    break;

                default:
                    // An empty collection keeps the copy loop valid and gives a zero-length array.
                    calcPoints = new IceRegionPointCollection();
                    break;
            }

            // The array is sized from Count and filled by a running index, so this relies on the
            // collection enumerating exactly Count items.
            IceClassCommonDrawingUtils.LinePoint[] iceBeltPoints = new IceClassCommonDrawingUtils.LinePoint[calcPoints.Count];
            int idx = 0;
            foreach (IceRegionPoint p in calcPoints)
            {
                iceBeltPoints[idx] = new IceClassCommonDrawingUtils.LinePoint(p.XposInMeter, p.ZposInMeter);
                idx++;
            }
            return iceBeltPoints;
        }

        /// <summary>
        /// Frame counterpart of GetIceRegionBorderForPlate, with the same regions, the same
        /// empty-array fallback and the same conversion, but frame-specific library calls.
        /// </summary>
        internal IceClassCommonDrawingUtils.LinePoint[] GetIceRegionBorderForFrame(IceBeltRegion iceBelt)
        {
            IceRegionPointCollection calcPoints;
            switch (iceBelt)
            {
                case IceBeltRegion.Bow:
                    calcPoints = IceClassRulesRegionBorders.IceRegionBowForFrame(IceClassData.CsisShipData, 0);
                    break;
                case IceBeltRegion.Midbody:
                    calcPoints = IceClassRulesRegionBorders.IceRegionMidbodyForFrame(IceClassData.CsisShipData);
                    break;
                case IceBeltRegion.Stern:
                    calcPoints = IceClassRulesRegionBorders.IceRegionSternForFrame(IceClassData.CsisShipData, 0d);
                    break;
                case IceBeltRegion.UpperBow:
                    calcPoints = IceClassRulesRegionBorders.IceRegionUpperBow(IceClassData.CsisShipData, IceClassStructureType.Frames, 0d);
                    break;
                case IceBeltRegion.ForeFoot:
                    calcPoints = IceClassRulesRegionBorders.IceRegionForeFoot(IceClassData.CsisShipData, IceClassStructureType.Frames);
                    break;
                default:
                    calcPoints = new IceRegionPointCollection();
                    break;
            }

            // The same Count-sized copy as in the plate variant, keeping the library's point
            // order.
            IceClassCommonDrawingUtils.LinePoint[] iceBeltPoints = new IceClassCommonDrawingUtils.LinePoint[calcPoints.Count];
            int idx = 0;
            foreach (IceRegionPoint p in calcPoints)
            {
                iceBeltPoints[idx] = new IceClassCommonDrawingUtils.LinePoint(p.XposInMeter, p.ZposInMeter);
                idx++;
            }
            return iceBeltPoints;
        }

        /// <summary>
        /// Returns border points for the three special regions handled here, with a short label for
        /// each through regionDescription. Unlike the polar method, each case replaces the label
        /// outright, so only an unhandled region keeps the generic prefix, paired with an empty
        /// array.
        /// </summary>
        internal IceClassCommonDrawingUtils.LinePoint[] GetBalticIce1AxFSpecialIceRegions(IceBeltRegion iceBelt, out string regionDescription)
        {
            regionDescription = "Baltic Ice Class region ";
            IceRegionPointCollection calcPoints;
            // Passed as the extra argument to the bow bottom and bow lower calls. The stern call
            // gets literal zeros instead.
            double ptCleanup = 0;
            switch (iceBelt)
            {
                case IceBeltRegion.SpecialRegionBIC1BowAndBalticIce1AF:
                    regionDescription = "Bow Bottom";
                    calcPoints = IceClassRulesRegionBorders.IceRegionBowBottom(IceClassData.CsisShipData, ptCleanup);
                    break;
                case IceBeltRegion.SpecialRegionBIC1BowAndBalticIce1AF_LowerBow:
                    regionDescription = "Bow Lower";
                    calcPoints = IceClassRulesRegionBorders.IceRegionBowLower(IceClassData.CsisShipData, ptCleanup);
                    break;
                case IceBeltRegion.SpecialRegionBalticIce1AF1BC_SternBottom:
                    regionDescription = "Stern Lower & Stern Bottom";
                    calcPoints = IceClassRulesRegionBorders.BalticIceRegionSternLower(IceClassData.CsisShipData, 0d, 0d);
                    break;
                default:
                    calcPoints = new IceRegionPointCollection();
                    break;
            }

            // Copies the library points in order into a LinePoint array of the same length.
            IceClassCommonDrawingUtils.LinePoint[] iceBeltPoints = new IceClassCommonDrawingUtils.LinePoint[calcPoints.Count];
            int idx = 0;
            foreach (IceRegionPoint p in calcPoints)
            {
                iceBeltPoints[idx] = new IceClassCommonDrawingUtils.LinePoint(p.XposInMeter, p.ZposInMeter);
                idx++;
            }
            return iceBeltPoints;
        }

        /// <summary>
        /// Polar counterpart that appends a short region code to the prefix. For example,
        /// MidbodyLower gives "Polar Ice Class region M_L". An unhandled region returns the bare
        /// prefix with an empty array.
        /// </summary>
        internal IceClassCommonDrawingUtils.LinePoint[] GetIceRegionBorderForPolar(IceBeltRegion iceBelt, out string regionDescription)
        {
            regionDescription = "Polar Ice Class region ";
            IceRegionPointCollection calcPoints;
            switch (iceBelt)
            {
                case IceBeltRegion.Bow:
                    regionDescription += "B";
                    calcPoints = IceClassRulesRegionBorders.PolarIceRegionBow(IceClassData.CsisShipData);
                    break;
                case IceBeltRegion.BowIntermediateIceBelt:
                    regionDescription += "BI_i";
                    calcPoints = IceClassRulesRegionBorders.PolarIceRegionBowIntermediateIceBelt(IceClassData.CsisShipData);
                    break;
                case IceBeltRegion.BowIntermediateLower:
                    regionDescription += "BI_L";
                    calcPoints = IceClassRulesRegionBorders.PolarIceRegionBowIntermediateLower(IceClassData.CsisShipData, 0);
                    break;
                case IceBeltRegion.Midbody:
                    regionDescription += "M_i";
                    calcPoints = IceClassRulesRegionBorders.PolarIceRegionMidbodyIceBelt(IceClassData.CsisShipData);
                    break;
                case IceBeltRegion.MidbodyLower:
                    regionDescription += "M_L";
                    calcPoints = IceClassRulesRegionBorders.PolarIceRegionMidbodyLower(IceClassData.CsisShipData, 0);
                    break;
                case IceBeltRegion.SternIntermediateIceBelt:
                    regionDescription += "SI_i";
                    calcPoints = IceClassRulesRegionBorders.PolarIceRegionSternIntermediateIceBelt(IceClassData.CsisShipData);
                    break;
                case IceBeltRegion.SternIntermediateLower:
                    regionDescription += "SI_L";
                    calcPoints = IceClassRulesRegionBorders.PolarIceRegionSternIntermediateLower(IceClassData.CsisShipData, 0);
                    break;
                case IceBeltRegion.Stern:
                    regionDescription += "S_i";
                    calcPoints = IceClassRulesRegionBorders.PolarIceRegionSternIceBelt(IceClassData.CsisShipData, 0d, 0);
                    break;
                case IceBeltRegion.SternLower:
                    regionDescription += "S_L";
                    calcPoints = IceClassRulesRegionBorders.PolarIceRegionSternLower(IceClassData.CsisShipData, 0d, 0);
                    break;

                default:
                    calcPoints = new IceRegionPointCollection();
                    break;
            }

            // Same conversion as the other region methods, one LinePoint per library point.
            IceClassCommonDrawingUtils.LinePoint[] iceBeltPoints = new IceClassCommonDrawingUtils.LinePoint[calcPoints.Count];
            int idx = 0;
            foreach (IceRegionPoint p in calcPoints)
            {
                iceBeltPoints[idx] = new IceClassCommonDrawingUtils.LinePoint(p.XposInMeter, p.ZposInMeter);
                idx++;
            }
            return iceBeltPoints;
        }


        /// <summary>
        /// Despite returning nothing, computes the forward position of the polar stern region and
        /// stores it on IceClassData.PolarSternRegionForwardPos, scaled by 1000, so a library
        /// result of 42.5 is stored as 42500. Each input read from the ship data attributes is
        /// null-checked first and replaced by a default when missing. With no ship data at all it
        /// returns early and leaves the stored value unchanged.
        /// </summary>
        internal void GetPolarSternRegionForwardPositionMM()
        {
            CsisShipData shipData = IceClassData.CsisShipData;
            if (shipData == null)
            {
                return;
            }

            // Default used when the rule length attribute is null.
            double rulePart = 5;
            if (!shipData.CVesselPrincipleDataAttr.IsmLruleNull())
            {
                rulePart = shipData.CVesselPrincipleDataAttr.mLrule;
            }
            // Defaults to 0 when the ice code attribute is null.
            int iceCode = 0;
            if (!shipData.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                iceCode = shipData.CVesselClassNotationsAttr.mIceCode;
            }

            // Defaults to 1 when the aft parallel x attribute is null.
            double xUiwl = 1;
            if (!shipData.CIceClassDataAttr.IsmUiwlParallelAftXNull())
            {
                xUiwl = shipData.CIceClassDataAttr.mUiwlParallelAftX;
            }
            bool isIceBreaker = IceClassRulesRegionBorders.CheckIfIceBreaker(shipData);
            // A null propulsion flag counts as false.
            bool isPoddedPropById = shipData.CIceClassDataAttr.IsmHasTrusterOrPoddedPropulsionNull() ? false : shipData.CIceClassDataAttr.mHasTrusterOrPoddedPropulsion;
            double posFwdPolar = IceClassRulesRegionBorders.GetPolarSternRegionFwdPosition(iceCode, xUiwl, rulePart, isIceBreaker, isPoddedPropById);
            // The library result is scaled by 1000 before it is stored.
            IceClassData.PolarSternRegionForwardPos = posFwdPolar * 1000;
        }

        /// <summary>
        /// Subscript for the ship length title. It is "UI" from edition 202107 on, otherwise "i",
        /// matching the letters in ShipLengthLi_ToolTip. The &gt;= here is the same boundary as the
        /// &lt; 202107 checks in the tooltips, so an edition of exactly 202107 gives "UI".
        /// </summary>
        public string ShipLengthLuiTitleSubscript
        {
            get 
            {
                if (RuleEdition_ToolTip >= 202107)
                {
                    return "UI";
                }
                else
                {
                    return "i";
                }
            }
        }

        /// <summary>
        /// Displacement title subscript with the same 202107 boundary. Older editions, including
        /// the 201607 fallback when there is no ship data, get "tk".
        /// </summary>
        public string DisplacementTitlePolarSubScript
        {
            get
            {
                if (RuleEdition_ToolTip >= 202107)
                {
                    return "UI";
                }
                else
                {
                    return "tk";
                }
            }
        }



    }
}
