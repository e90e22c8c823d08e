/*
 * Keeps a per-view table of filter entries, seeded with one ViewFilterEntry per
 * SelectionFilterEnum item type, each holding a visibility flag, a selectability flag and a label
 * mode. The constructor seeds 27 entries, and Create3D and Create2D build on that same seed by
 * appending more item types. Every other method edits the entries in place, either by looping over
 * Entries or through Get, which hands back the stored entry object itself. The named presets write
 * only the item types they list, so every other entry keeps its earlier state, and the order in
 * which bulk edits and presets are called decides the final table.
 */
using System.Collections.Generic;
using System.Linq;

using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Commons.Plugin.Service.Model
{
    /// <summary>
    /// A mutable table that is edited in place and never rebuilt. ViewFilterEntry must be a class,
    /// because the foreach loops below assign to members of the iteration variable, and C# allows
    /// that only for reference types; every edit therefore lands on the entry stored in the list.
    /// </summary>
    public class ViewFilterContext
    {
        /// <summary>
        /// Public and settable, so the whole list can be replaced, and every method reads whatever
        /// list is assigned at call time. The presets assume the constructor's item types are
        /// present: for an absent type Get returns null, and the chained property write then throws
        /// NullReferenceException.
        /// </summary>
        public List<ViewFilterEntry> Entries { get; set; }

        /// <summary>
        /// Seeds the defaults that every factory and preset starts from. Of the 27 entries, 10
        /// start hidden (SeaState, StaticLoading, SeaLoad, BulkCarrierLoadCase, LongitudinalMember,
        /// Opening, SfLoadingMap, SfResult, SfLocalLoadCaseResult, SfFePanel) and 4 start
        /// non-selectable (BulkCarrierLoadCase, LongitudinalMember, Opening, SfLoadingMap). The two
        /// flags are set independently, so SfResult, for example, starts hidden yet selectable.
        /// </summary>
        public ViewFilterContext()
        {
            // List order is the order in which the loops visit entries and in which Get searches.
            // Each item type appears exactly once here, so Get finds one match for each of them.
            // The label modes set here hold only until a preset that names the item writes its
            // own.
            Entries = new List<ViewFilterEntry>
                      {
                              new ViewFilterEntry
                              {
                                      // SecondaryStiffenersInterCell and PanelProfilesInterRegion
                                      // are the two entries that ShowGeometry and HideGeometry
                                      // test for, and every preset sets them too.
                                      ItemType = SelectionFilterEnum.SecondaryStiffenersInterCell,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Always,
                                      Selectable = true,
                                      Visible = true
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.TransverseBulkHeads,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Always,
                                      Selectable = true,
                                      Visible = true
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.SeaState,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Never,
                                      Selectable = true,
                                      Visible = false
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.LongitudinalBulkHeads,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Always,
                                      Selectable = true,
                                      Visible = true
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.Panels,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Never,
                                      Selectable = true,
                                      Visible = true
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.PanelRegions,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Always,
                                      Selectable = true,
                                      Visible = true
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.PointCloudProjectedStiffeners,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Always,
                                      Selectable = true,
                                      Visible = true
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.PanelProfilesInterRegion,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Never,
                                      Selectable = true,
                                      Visible = true
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.StaticLoading,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Never,
                                      Selectable = true,
                                      Visible = false
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.SeaLoad,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Always,
                                      Selectable = true,
                                      Visible = false
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.BulkCarrierLoadCase,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Always,
                                      Selectable = false,
                                      Visible = false
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.LongitudinalMember,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Always,
                                      Selectable = false,
                                      Visible = false
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.CofGDraft,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Always,
                                      Selectable = true,
                                      Visible = true
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.HeadingCondition,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Always,
                                      Selectable = true,
                                      Visible = true
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.StiffenedBulkhead,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Always,
                                      Selectable = true,
                                      Visible = true
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.Opening,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Always,
                                      Selectable = false,
                                      Visible = false
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.SfStiffenedFePanel,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Never,
                                      Selectable = true,
                                      Visible = true
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.SfLoadingMap,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Never,
                                      Selectable = false,
                                      Visible = false
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.SfComponent,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Never,
                                      Selectable = true,
                                      Visible = true
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.SfMember,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Never,
                                      Selectable = true,
                                      Visible = true
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.SfResult,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Never,
                                      Selectable = true,
                                      Visible = false
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.SfBoundary,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Never,
                                      Selectable = true,
                                      Visible = true
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.SfLoadCase,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Never,
                                      Selectable = true,
                                      Visible = true
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.SfLocalLoadCaseResult,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Never,
                                      Selectable = true,
                                      Visible = false
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.SfFePanel,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Never,
                                      Selectable = true,
                                      Visible = false
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.SfHorizontalPOI,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Never,
                                      Selectable = true,
                                      Visible = true
                              },
                              new ViewFilterEntry
                              {
                                      ItemType = SelectionFilterEnum.HCSMember,
                                      LabelVisisbilityMode = LabelVisisbilityMode.Never,
                                      Selectable = true,
                                      Visible = true
                              }
                      };
        }


        /// <summary>
        /// The filters of the 3D view: the presets' entries and, visible and selectable, the kinds of objects the 3D
        /// view draws (the combined surfaces are not selectable until that mode is chosen).
        /// </summary>
        public static ViewFilterContext Create3D()
        {
            // Starts from the constructor's 27 entries, so the result holds 27 + 14 = 41 entries,
            // and every preset below still finds the item types it writes.
            var context = new ViewFilterContext();
            // None of these 14 names appears in the constructor list, so appending them adds no
            // second entry for Get to shadow.
            foreach (var itemType in new[] { SelectionFilterEnum.Structure, SelectionFilterEnum.CombinedSurface, SelectionFilterEnum.StandardText3D,
                SelectionFilterEnum.StandardText2D, SelectionFilterEnum.Plate, SelectionFilterEnum.Stiffener, SelectionFilterEnum.GirderLike,
                SelectionFilterEnum.GirderUnit, SelectionFilterEnum.Intersection, SelectionFilterEnum.Weld, SelectionFilterEnum.Local,
                SelectionFilterEnum.Load, SelectionFilterEnum.Hydrostatic, SelectionFilterEnum.ShellGroupLCSys })
            {
                // Selectable is derived per item. For Plate the comparison yields true, and for
                // CombinedSurface it yields false, which makes CombinedSurface the only appended
                // entry that starts non-selectable. All 14 appended entries start visible with
                // label mode Never.
                context.Entries.Add(new ViewFilterEntry
                {
                    ItemType = itemType,
                    LabelVisisbilityMode = LabelVisisbilityMode.Never,
                    Selectable = itemType != SelectionFilterEnum.CombinedSurface,
                    Visible = true
                });
            }

            return context;
        }

        /// <summary>
        /// The filters of the 2D drawings: the presets' entries and, visible and selectable, the kinds of figures the
        /// drawings hit-test (nodes, segments, cut-outs, plates, seams, stiffeners, spans, cells and connections).
        /// </summary>
        public static ViewFilterContext Create2D()
        {
            // Uses the same 27-entry seed as Create3D, so the result holds 27 + 19 = 46 entries.
            // Plate and Stiffener are appended here as well, but each factory builds its own
            // context, so the 3D and 2D entries for them are separate objects.
            var context = new ViewFilterContext();
            foreach (var itemType in new[] { SelectionFilterEnum.CutOut, SelectionFilterEnum.Node, SelectionFilterEnum.Plate,
                SelectionFilterEnum.Segment, SelectionFilterEnum.Stiffener, SelectionFilterEnum.TrvStiffener, SelectionFilterEnum.Compartment,
                SelectionFilterEnum.Epp, SelectionFilterEnum.TrvBulkPlate, SelectionFilterEnum.TrvBulkPlateStiffener, SelectionFilterEnum.TrvBulkEpp,
                SelectionFilterEnum.TrvSurfaceGeometry, SelectionFilterEnum.TrvSurfaceScantlings, SelectionFilterEnum.TrvBulkPlateSeam,
                SelectionFilterEnum.Connections, SelectionFilterEnum.PlateStiffenerSpanPlateIntersection, SelectionFilterEnum.PlateCell,
                SelectionFilterEnum.PlateCellStiffenerSpanPlateIntersection, SelectionFilterEnum.Volume })
            {
                // Unlike Create3D, no item is singled out: all 19 appended entries start visible,
                // selectable and with label mode Never.
                context.Entries.Add(new ViewFilterEntry
                {
                    ItemType = itemType,
                    LabelVisisbilityMode = LabelVisisbilityMode.Never,
                    Selectable = true,
                    Visible = true
                });
            }

            return context;
        }

        /// <summary>
        /// A linear scan with FirstOrDefault. It returns the first entry in list order whose
        /// ItemType matches, or null when none does, and a null list makes the LINQ call throw
        /// ArgumentNullException. The result is the stored reference, so a property written through
        /// it changes the table.
        /// </summary>
        public static ViewFilterEntry Get(List<ViewFilterEntry> entries, SelectionFilterEnum itemType)
        {
            return entries.FirstOrDefault(i => i.ItemType == itemType);
        }

        /// <summary>
        /// The instance form that every preset uses. Each call rescans Entries from the start, so
        /// each Get line in a preset is a separate pass over the list.
        /// </summary>
        public ViewFilterEntry Get(SelectionFilterEnum itemType)
        {
            return Get(Entries, itemType);
        }

        /// <summary>
        /// Writes only Selectable and leaves visibility and label modes as they were. It also
        /// reaches entries appended by Create3D or Create2D. On an empty list it changes nothing.
        /// </summary>
        public void SetAllSelectable()
        {
            foreach (var entry in Entries)
            {
                entry.Selectable = true;
            }
        }
        /// <summary>
        /// The counterpart of SetAllSelectable. It clears Selectable on every entry, including the
        /// appended 3D or 2D types, and does not touch Visible or the label modes.
        /// </summary>
        public void SetNoneSelectable()
        {
            foreach (var entry in Entries)
            {
                entry.Selectable = false;
            }
        }

        /// <summary>
        /// Every entry that matches becomes selectable and every other entry becomes
        /// non-selectable. If no entry has itemType, the call ends with nothing selectable, the
        /// same as SetNoneSelectable. Example: SetSelectableOnly(Panels) on a constructor context
        /// leaves 1 of the 27 entries selectable.
        /// </summary>
        public void SetSelectableOnly(SelectionFilterEnum itemType)
        {
            foreach (var entry in Entries)
            {
                if (entry.ItemType == itemType)
                    entry.Selectable = true;
                else
                    entry.Selectable = false;
            }
        }

        /// <summary>
        /// Turns on Visible for every entry, including those the constructor starts hidden, such as
        /// SeaState and SfResult. Selectable and the label modes are not touched.
        /// </summary>
        public void ShowAll()
        {
            foreach (var entry in Entries)
            {
                entry.Visible = true;
            }
        }
        /// <summary>
        /// Clears Visible on every entry and leaves Selectable and the label modes as they were, so
        /// a later ShowAll brings back the same selection state.
        /// </summary>
        public void HideAll()
        {
            foreach (var entry in Entries)
            {
                entry.Visible = false;
            }
        }

        /// <summary>
        /// The visibility counterpart of SetSelectableOnly. An itemType that no entry has hides
        /// everything, the same as HideAll. Example: ShowOnly(SfMember) on a Create2D context
        /// leaves 1 of the 46 entries visible.
        /// </summary>
        public void ShowOnly(SelectionFilterEnum itemType)
        {
            foreach (var entry in Entries)
            {
                if (entry.ItemType == itemType)
                    entry.Visible = true;
                else
                    entry.Visible = false;
            }
        }

        /// <summary>
        /// Not the inverse of HideGeometry. It makes PanelProfilesInterRegion and
        /// SecondaryStiffenersInterCell the only visible entries and hides every other entry,
        /// appended 3D and 2D types included. Example: on a Create3D context, 2 of the 41 entries
        /// end visible. Selectable is left as it was.
        /// </summary>
        public void ShowGeometry()
        {
            foreach (var entry in Entries)
            {
                // The same two-type test appears in HideGeometry, so adding or removing a type
                // here without doing the same there makes the two methods act on different sets.
                if (entry.ItemType == SelectionFilterEnum.PanelProfilesInterRegion ||
                    entry.ItemType == SelectionFilterEnum.SecondaryStiffenersInterCell)
                {
                    entry.Visible = true;
                }
                else
                {
                    entry.Visible = false;
                }
            }
        }

        /// <summary>
        /// Hides only the same two entries and leaves every other entry as it was. So ShowGeometry
        /// followed by HideGeometry ends with nothing visible; it does not bring back the state
        /// from before ShowGeometry.
        /// </summary>
        public void HideGeometry()
        {
            foreach (var entry in Entries)
            {
                if (entry.ItemType == SelectionFilterEnum.PanelProfilesInterRegion ||
                    entry.ItemType == SelectionFilterEnum.SecondaryStiffenersInterCell)
                {
                    entry.Visible = false;
                }
            }
        }

        /// <summary>
        /// Preset for scantlings views. With transverseBulkhead true, all the work goes to
        /// SetPredefinedScantlingsFilterTB; otherwise the entries below are written in place.
        /// Entries not named here (SfHorizontalPOI, HCSMember and every type appended by Create3D
        /// or Create2D) keep the state they had before the call.
        /// </summary>
        public void SetPredefinedScantlingsFilter(bool transverseBulkhead, bool ib3D)
        {
            if (transverseBulkhead)
            {
                SetPredefinedScantlingsFilterTB(ib3D);
                // Returning here stops the non-transverse values below from overwriting those of
                // the transverse-bulkhead branch, for example its Never labels on
                // TransverseBulkHeads and PanelRegions.
                return;
            }

            // Two consecutive Get lines on one item type each rescan the list but return the same
            // stored object, so the visibility and label writes land on a single entry.
            Get(SelectionFilterEnum.TransverseBulkHeads).Visible = true;
            Get(SelectionFilterEnum.TransverseBulkHeads).LabelVisisbilityMode = LabelVisisbilityMode.Always;

            Get(SelectionFilterEnum.LongitudinalBulkHeads).Visible = true;
            // On this branch only this label depends on ib3D: true gives Never and false gives
            // Always. The transverse-bulkhead branch uses Never for this label in both cases.
            Get(SelectionFilterEnum.LongitudinalBulkHeads).LabelVisisbilityMode =
                ib3D ? LabelVisisbilityMode.Never : LabelVisisbilityMode.Always;

            Get(SelectionFilterEnum.Panels).Visible = true;
            Get(SelectionFilterEnum.Panels).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.PanelRegions).Visible = true;
            Get(SelectionFilterEnum.PanelRegions).LabelVisisbilityMode = LabelVisisbilityMode.Always;

            Get(SelectionFilterEnum.PanelProfilesInterRegion).Visible = true;
            Get(SelectionFilterEnum.PointCloudProjectedStiffeners).Visible = true;

            Get(SelectionFilterEnum.SecondaryStiffenersInterCell).Visible = true;
            Get(SelectionFilterEnum.SecondaryStiffenersInterCell).LabelVisisbilityMode = LabelVisisbilityMode.Always;

            // All load and condition entries are hidden here. Only Visible is written, so their
            // Selectable flags carry over from before the call; for example, CofGDraft stays
            // non-selectable after an earlier geometry preset.
            Get(SelectionFilterEnum.StaticLoading).Visible = false;
            Get(SelectionFilterEnum.SeaLoad).Visible = false;
            Get(SelectionFilterEnum.BulkCarrierLoadCase).Visible = false;
            Get(SelectionFilterEnum.LongitudinalMember).Visible = false;
            Get(SelectionFilterEnum.SeaState).Visible = false;
            Get(SelectionFilterEnum.CofGDraft).Visible = false;
            Get(SelectionFilterEnum.HeadingCondition).Visible = false;

            // StiffenedBulkhead is both shown and made selectable. Opening only has Selectable
            // cleared, and its Visible flag keeps its previous value.
            Get(SelectionFilterEnum.StiffenedBulkhead).Visible = true;
            Get(SelectionFilterEnum.StiffenedBulkhead).Selectable = true;
            Get(SelectionFilterEnum.Opening).Selectable = false;
            // SfFePanel is hidden only on this branch. The transverse-bulkhead branch never writes
            // it, so there it keeps its previous visibility.
            Get(SelectionFilterEnum.SfFePanel).Visible = false;

            Get(SelectionFilterEnum.SfComponent).Visible = true;
            Get(SelectionFilterEnum.SfComponent).Selectable = true;

            Get(SelectionFilterEnum.SfMember).Visible = true;
            Get(SelectionFilterEnum.SfMember).Selectable = true;

            Get(SelectionFilterEnum.SfStiffenedFePanel).Visible = true;
            Get(SelectionFilterEnum.SfStiffenedFePanel).Selectable = true;

            Get(SelectionFilterEnum.SfLoadingMap).Visible = false;
            Get(SelectionFilterEnum.SfLoadingMap).Selectable = false;

            Get(SelectionFilterEnum.SfResult).Visible = false;
            // SfBoundary ends hidden, non-selectable and unlabelled. Its three writes are
            // independent, so their order does not affect the result.
            Get(SelectionFilterEnum.SfBoundary).Selectable = false;

            Get(SelectionFilterEnum.SfBoundary).Visible = false;
            Get(SelectionFilterEnum.SfBoundary).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            // SfLoadCase stays visible and selectable with label Always here, while the
            // transverse-bulkhead branch gives it Never.
            Get(SelectionFilterEnum.SfLoadCase).Selectable = true;
            Get(SelectionFilterEnum.SfLoadCase).Visible = true;
            Get(SelectionFilterEnum.SfLoadCase).LabelVisisbilityMode = LabelVisisbilityMode.Always;

            Get(SelectionFilterEnum.SfLocalLoadCaseResult).Visible = false;
        }
        /// <summary>
        /// Runs the full scantlings preset first and then overrides SfLoadingMap, which that preset
        /// has just hidden and made non-selectable. Swapping the two steps would leave the loading
        /// map off. Because the override follows either branch, a call with transverseBulkhead true
        /// also ends with SfLoadingMap visible and selectable.
        /// </summary>
        public void SetPredefinedResultsFilter(bool transverseBulkhead, bool ib3D)
        {
            SetPredefinedScantlingsFilter(transverseBulkhead, ib3D);

            Get(SelectionFilterEnum.SfLoadingMap).Visible = true;
            Get(SelectionFilterEnum.SfLoadingMap).Selectable = true;
        }

        /// <summary>
        /// The transverse-bulkhead branch of the scantlings preset, reached only through
        /// SetPredefinedScantlingsFilter. It writes the same item types as the other branch except
        /// SfFePanel. It sets the labels of TransverseBulkHeads, LongitudinalBulkHeads,
        /// PanelRegions and SfLoadCase to Never, where the other branch uses Always for all four
        /// when ib3D is false.
        /// </summary>
        private void SetPredefinedScantlingsFilterTB(bool ib3D)
        {
            // Here ib3D decides only whether TransverseBulkHeads is visible: true shows it and
            // false hides it. Its label is Never either way.
            if (ib3D)
            {
                Get(SelectionFilterEnum.TransverseBulkHeads).Visible = true;
            }
            else
            {
                Get(SelectionFilterEnum.TransverseBulkHeads).Visible = false;
            }

            Get(SelectionFilterEnum.TransverseBulkHeads).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.LongitudinalBulkHeads).Visible = true;
            Get(SelectionFilterEnum.LongitudinalBulkHeads).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.Panels).Visible = true;
            Get(SelectionFilterEnum.Panels).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.PanelRegions).Visible = true;
            Get(SelectionFilterEnum.PanelRegions).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.PanelProfilesInterRegion).Visible = true;
            Get(SelectionFilterEnum.PointCloudProjectedStiffeners).Visible = true;
            // SecondaryStiffenersInterCell keeps label Always on both scantlings branches, while
            // the neighbouring panel entries on this branch get Never.
            Get(SelectionFilterEnum.SecondaryStiffenersInterCell).Visible = true;
            Get(SelectionFilterEnum.SecondaryStiffenersInterCell).LabelVisisbilityMode = LabelVisisbilityMode.Always;

            Get(SelectionFilterEnum.StaticLoading).Visible = false;
            Get(SelectionFilterEnum.SeaLoad).Visible = false;
            Get(SelectionFilterEnum.BulkCarrierLoadCase).Visible = false;
            Get(SelectionFilterEnum.LongitudinalMember).Visible = false;
            Get(SelectionFilterEnum.SeaState).Visible = false;
            Get(SelectionFilterEnum.CofGDraft).Visible = false;
            Get(SelectionFilterEnum.HeadingCondition).Visible = false;

            Get(SelectionFilterEnum.StiffenedBulkhead).Visible = true;
            Get(SelectionFilterEnum.StiffenedBulkhead).Selectable = true;
            // As on the other branch, Opening only loses Selectable and keeps the visibility it
            // had.
            Get(SelectionFilterEnum.Opening).Selectable = false;

            Get(SelectionFilterEnum.SfComponent).Visible = true;
            Get(SelectionFilterEnum.SfComponent).Selectable = true;

            Get(SelectionFilterEnum.SfMember).Visible = true;
            Get(SelectionFilterEnum.SfMember).Selectable = true;

            Get(SelectionFilterEnum.SfStiffenedFePanel).Visible = true;
            Get(SelectionFilterEnum.SfStiffenedFePanel).Selectable = true;

            // SfLoadingMap is switched off here as well, which is why SetPredefinedResultsFilter
            // has to turn it back on after this method returns.
            Get(SelectionFilterEnum.SfLoadingMap).Visible = false;
            Get(SelectionFilterEnum.SfLoadingMap).Selectable = false;

            Get(SelectionFilterEnum.SfResult).Visible = false;
            Get(SelectionFilterEnum.SfBoundary).Selectable = false;

            Get(SelectionFilterEnum.SfBoundary).Visible = false;
            Get(SelectionFilterEnum.SfBoundary).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.SfLoadCase).Selectable = true;
            Get(SelectionFilterEnum.SfLoadCase).Visible = true;
            Get(SelectionFilterEnum.SfLoadCase).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.SfLocalLoadCaseResult).Visible = false;
        }

        /// <summary>
        /// Geometry preset. It hides the bulkheads, panels, panel regions,
        /// PointCloudProjectedStiffeners and the Sf entries it names, and shows
        /// PanelProfilesInterRegion, SecondaryStiffenersInterCell, CofGDraft, HeadingCondition and
        /// StiffenedBulkhead. With transverseBulkhead true it hands off to
        /// SetPredefinedGeometryFilterTB. Like the scantlings preset, it leaves unnamed entries,
        /// such as SfFePanel, SfHorizontalPOI and HCSMember, untouched.
        /// </summary>
        public void SetPredefinedGeometryFilter(bool transverseBulkhead, bool ib3D)
        {
            if (transverseBulkhead)
            {
                SetPredefinedGeometryFilterTB(ib3D);
                return;
            }

            Get(SelectionFilterEnum.TransverseBulkHeads).Visible = false;
            Get(SelectionFilterEnum.TransverseBulkHeads).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.LongitudinalBulkHeads).Visible = false;
            Get(SelectionFilterEnum.LongitudinalBulkHeads).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.Panels).Visible = false;
            Get(SelectionFilterEnum.Panels).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.PanelRegions).Visible = false;
            Get(SelectionFilterEnum.PanelRegions).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.PanelProfilesInterRegion).Visible = true;
            Get(SelectionFilterEnum.PointCloudProjectedStiffeners).Visible = false;
            Get(SelectionFilterEnum.SecondaryStiffenersInterCell).Visible = true;
            Get(SelectionFilterEnum.SecondaryStiffenersInterCell).LabelVisisbilityMode = LabelVisisbilityMode.Always;

            Get(SelectionFilterEnum.StaticLoading).Visible = false;
            Get(SelectionFilterEnum.SeaLoad).Visible = false;
            Get(SelectionFilterEnum.BulkCarrierLoadCase).Visible = false;
            Get(SelectionFilterEnum.LongitudinalMember).Visible = false;
            Get(SelectionFilterEnum.SeaState).Visible = false;
            // CofGDraft and HeadingCondition are shown but made non-selectable. Among the presets,
            // only the compartment preset writes their Selectable again, and it also sets false,
            // so they stay non-selectable until SetAllSelectable or SetSelectableOnly runs.
            Get(SelectionFilterEnum.CofGDraft).Visible = true;
            Get(SelectionFilterEnum.CofGDraft).Selectable = false;
            Get(SelectionFilterEnum.HeadingCondition).Visible = true;
            Get(SelectionFilterEnum.HeadingCondition).Selectable = false;

            Get(SelectionFilterEnum.StiffenedBulkhead).Visible = true;
            Get(SelectionFilterEnum.StiffenedBulkhead).Selectable = true;
            Get(SelectionFilterEnum.Opening).Selectable = false;

            // Every Sf entry written on this branch ends hidden and non-selectable. SfBoundary is
            // the one that the transverse-bulkhead branch turns on instead.
            Get(SelectionFilterEnum.SfComponent).Visible = false;
            Get(SelectionFilterEnum.SfComponent).Selectable = false;

            Get(SelectionFilterEnum.SfMember).Visible = false;
            Get(SelectionFilterEnum.SfMember).Selectable = false;

            Get(SelectionFilterEnum.SfStiffenedFePanel).Visible = false;
            Get(SelectionFilterEnum.SfStiffenedFePanel).Selectable = false;

            Get(SelectionFilterEnum.SfLoadingMap).Visible = false;
            Get(SelectionFilterEnum.SfLoadingMap).Selectable = false;

            Get(SelectionFilterEnum.SfResult).Visible = false;
            Get(SelectionFilterEnum.SfBoundary).Selectable = false;

            Get(SelectionFilterEnum.SfBoundary).Visible = false;
            Get(SelectionFilterEnum.SfBoundary).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.SfLoadCase).Selectable = false;
            Get(SelectionFilterEnum.SfLoadCase).Visible = false;
            Get(SelectionFilterEnum.SfLoadCase).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.SfLocalLoadCaseResult).Visible = false;
        }
        /// <summary>
        /// Writes the same item types with the same values as the non-transverse geometry branch,
        /// with one difference: SfBoundary ends visible and selectable instead of hidden and
        /// non-selectable.
        /// </summary>
        private void SetPredefinedGeometryFilterTB(bool ib3D)
        {
            Get(SelectionFilterEnum.TransverseBulkHeads).Visible = false;
            Get(SelectionFilterEnum.TransverseBulkHeads).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.LongitudinalBulkHeads).Visible = false;
            Get(SelectionFilterEnum.LongitudinalBulkHeads).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.Panels).Visible = false;
            Get(SelectionFilterEnum.Panels).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.PanelRegions).Visible = false;
            Get(SelectionFilterEnum.PanelRegions).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.PanelProfilesInterRegion).Visible = true;
            Get(SelectionFilterEnum.PointCloudProjectedStiffeners).Visible = false;
            Get(SelectionFilterEnum.SecondaryStiffenersInterCell).Visible = true;
            Get(SelectionFilterEnum.SecondaryStiffenersInterCell).LabelVisisbilityMode = LabelVisisbilityMode.Always;

            Get(SelectionFilterEnum.StaticLoading).Visible = false;
            Get(SelectionFilterEnum.SeaLoad).Visible = false;
            Get(SelectionFilterEnum.BulkCarrierLoadCase).Visible = false;
            Get(SelectionFilterEnum.LongitudinalMember).Visible = false;
            Get(SelectionFilterEnum.SeaState).Visible = false;
            Get(SelectionFilterEnum.CofGDraft).Visible = true;
            Get(SelectionFilterEnum.CofGDraft).Selectable = false;
            Get(SelectionFilterEnum.HeadingCondition).Visible = true;
            Get(SelectionFilterEnum.HeadingCondition).Selectable = false;

            Get(SelectionFilterEnum.StiffenedBulkhead).Visible = true;
            Get(SelectionFilterEnum.StiffenedBulkhead).Selectable = true;
            Get(SelectionFilterEnum.Opening).Selectable = false;

            Get(SelectionFilterEnum.SfComponent).Visible = false;
            Get(SelectionFilterEnum.SfComponent).Selectable = false;

            Get(SelectionFilterEnum.SfMember).Visible = false;
            Get(SelectionFilterEnum.SfMember).Selectable = false;

            Get(SelectionFilterEnum.SfStiffenedFePanel).Visible = false;
            Get(SelectionFilterEnum.SfStiffenedFePanel).Selectable = false;

            Get(SelectionFilterEnum.SfLoadingMap).Visible = false;
            Get(SelectionFilterEnum.SfLoadingMap).Selectable = false;

            Get(SelectionFilterEnum.SfResult).Visible = false;
            // This line and the SfBoundary visibility line below it are the only values that
            // differ from the other geometry branch; the label stays Never on both.
            Get(SelectionFilterEnum.SfBoundary).Selectable = true;

            Get(SelectionFilterEnum.SfBoundary).Visible = true;
            Get(SelectionFilterEnum.SfBoundary).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.SfLoadCase).Selectable = false;
            Get(SelectionFilterEnum.SfLoadCase).Visible = false;
            Get(SelectionFilterEnum.SfLoadCase).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.SfLocalLoadCaseResult).Visible = false;
        }

        /// <summary>
        /// Compartment preset. It applies one fixed table in which StaticLoading and
        /// PanelProfilesInterRegion are the only visible entries among those it names. As with the
        /// other presets, entries it does not name, such as SfHorizontalPOI, HCSMember and the
        /// appended 3D or 2D types, keep their earlier state.
        /// </summary>
        public void SetPredefinedCompartmentFilter(bool transverseBulkhead, bool ib3D)
        {
            Get(SelectionFilterEnum.TransverseBulkHeads).Visible = false;
            Get(SelectionFilterEnum.TransverseBulkHeads).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.LongitudinalBulkHeads).Visible = false;
            Get(SelectionFilterEnum.LongitudinalBulkHeads).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.Panels).Visible = false;
            Get(SelectionFilterEnum.Panels).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.PanelRegions).Visible = false;
            Get(SelectionFilterEnum.PanelRegions).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.PanelProfilesInterRegion).Visible = true;
            Get(SelectionFilterEnum.PointCloudProjectedStiffeners).Visible = false;
            Get(SelectionFilterEnum.SecondaryStiffenersInterCell).Visible = false;
            // SecondaryStiffenersInterCell is hidden here while PanelProfilesInterRegion stays
            // visible. The scantlings and geometry presets show both.
            Get(SelectionFilterEnum.SecondaryStiffenersInterCell).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.StaticLoading).Visible = true;
            Get(SelectionFilterEnum.SeaLoad).Visible = false;
            Get(SelectionFilterEnum.BulkCarrierLoadCase).Visible = false;
            Get(SelectionFilterEnum.LongitudinalMember).Visible = false;
            Get(SelectionFilterEnum.SeaState).Visible = false;
            Get(SelectionFilterEnum.CofGDraft).Visible = false;
            // CofGDraft and HeadingCondition are both hidden and made non-selectable, so a later
            // scantlings preset, which writes only their visibility, leaves them non-selectable.
            Get(SelectionFilterEnum.CofGDraft).Selectable = false;
            Get(SelectionFilterEnum.HeadingCondition).Visible = false;
            Get(SelectionFilterEnum.HeadingCondition).Selectable = false;

            Get(SelectionFilterEnum.StiffenedBulkhead).Visible = false;
            // StiffenedBulkhead is hidden but keeps Selectable true, since each preset writes the
            // two flags separately.
            Get(SelectionFilterEnum.StiffenedBulkhead).Selectable = true;
            Get(SelectionFilterEnum.Opening).Selectable = false;
            Get(SelectionFilterEnum.SfFePanel).Visible = false;

            Get(SelectionFilterEnum.SfComponent).Visible = false;
            Get(SelectionFilterEnum.SfComponent).Selectable = false;

            Get(SelectionFilterEnum.SfMember).Visible = false;
            Get(SelectionFilterEnum.SfMember).Selectable = false;

            Get(SelectionFilterEnum.SfStiffenedFePanel).Visible = false;
            Get(SelectionFilterEnum.SfStiffenedFePanel).Selectable = false;
            // SfLoadingMap ends off here too. Only SetPredefinedResultsFilter, SetAllSelectable,
            // ShowAll or the single-type methods turn it back on.
            Get(SelectionFilterEnum.SfLoadingMap).Visible = false;
            Get(SelectionFilterEnum.SfLoadingMap).Selectable = false;

            Get(SelectionFilterEnum.SfResult).Visible = false;
            Get(SelectionFilterEnum.SfBoundary).Selectable = false;

            Get(SelectionFilterEnum.SfBoundary).Visible = false;
            Get(SelectionFilterEnum.SfBoundary).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.SfLoadCase).Selectable = false;
            Get(SelectionFilterEnum.SfLoadCase).Visible = false;
            Get(SelectionFilterEnum.SfLoadCase).LabelVisisbilityMode = LabelVisisbilityMode.Never;

            Get(SelectionFilterEnum.SfLocalLoadCaseResult).Visible = false;
        }
        public void SetPredefinedFiniteElementsFilter()
        {

        }
    }
}
