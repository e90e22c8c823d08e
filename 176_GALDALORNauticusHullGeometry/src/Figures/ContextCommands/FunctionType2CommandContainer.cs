/*
 * Builds the Girder submenu, which lets the user set the level-2 function type of selected
 * geometry segments. BuildMenu adds one checkable item for each EnumSurfaceFunctionTypeLevel2
 * value whose attribute group contains Longitudinal, and ticks the item that matches the current
 * selection. Clicking an item calls FunctionClicked, which writes the item's tagged value to the
 * selected UV segments and restyles their figures through SetStyle. Execute is empty because the
 * work happens in the submenu items.
 */
using GuiLabs.Undo;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System;

using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using DynamicGeometry;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.HullGeometry.Styles;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class FunctionType2CommandContainer : ContextCommandBase
    {
        public override string DisplayTitle { get{ return "Girder"; } }

        public override bool IsVisible(ContextMenuContext context)
        {
            // Hidden in the global model but, as IsEnabled shows, still enabled whenever segments
            // are selected.
            return (context.AreMultipleGeometrySegmentsSelected || context.IsSingleGeometrySegmentSelected) && !context.IsGlobalModel;
        }
        public override bool IsEnabled(ContextMenuContext context)
        {
            return context.AreMultipleGeometrySegmentsSelected || context.IsSingleGeometrySegmentSelected;
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
        }

        public override object BuildMenu(ContextMenuContext context)
        {
            MenuItem root = base.BuildMenu(context) as MenuItem;
            // A sorted set drops duplicates, so its count tells whether all selected segments
            // share one type.
            SortedSet<EnumSurfaceFunctionTypeLevel2> funcTypeSet = new SortedSet<EnumSurfaceFunctionTypeLevel2>();

            foreach (UVSegment uVSegment in context.SelectedSegments)
            {
                funcTypeSet.Add(uVSegment.FunctionTypeLevel2GUIExpression);
            }

            foreach (EnumSurfaceFunctionTypeLevel2 funcType in Enum.GetValues(typeof(EnumSurfaceFunctionTypeLevel2)))
            {
                var funcTypeName = funcType.ToName();
                if ((EnumAttributeHelper<EnumSurfaceFunctionTypeLevel2>.GetGroup(funcType)).Contains("Longitudinal"))
                {
                    var menuitem = new MenuItem()
                    {
                        Header = funcTypeName,
                        Tag = funcType
                    };
                    menuitem.Click += (object sender, RoutedEventArgs args) =>
                    {
                        FunctionClicked(args, context);
                    };
                    menuitem.IsCheckable = true;
                    if (context.IsSingleSegmentSelected)
                    {
                        menuitem.IsChecked = funcType.Equals(context.SelectedSegment.FunctionTypeLevel2GUIExpression);
                    }
                    else if (context.AreMultipleSegmentsSelected)
                    {
                        // Only a uniform selection gets a tick: types X and X give the set {X} and
                        // tick X, while X and Y give two entries and tick nothing.
                        if (funcTypeSet.Count == 1)
                        {
                            menuitem.IsChecked = funcTypeSet.First() == funcType;
                        }
                        else
                        {
                            menuitem.IsChecked = false;
                        }
                    }
                    // If the base menu is not a MenuItem, root is null, no items are added and
                    // null is returned.
                    root?.Items.Add(menuitem);
                }
            }

            return root;
        }

        static void FunctionClicked(RoutedEventArgs e, ContextMenuContext context)
        {
            // Ignores clicks whose source is not a menu item carrying a tag.
            if (!(e.OriginalSource is MenuItem menuItem) || menuItem.Tag == null) return;
            if (context.AreMultipleSegmentsSelected)
            {
                // The multiple-segment path opens a Geometry data-flow update and an undo
                // transaction. It writes all segments while a SuspendDataFlowServiceScope is
                // active, then requests an asynchronous Geometry update before closing the
                // transaction.
                DataFlowService.Service.BeginUpdate("Geometry");
                context.UndoRedoService?.BeginUndoTransaction(); ;

                using (new SuspendDataFlowServiceScope(false,false))
                {
                    for (int i = 0; i < context.SelectedSegments.Count; i++)
                    {
                        context.SelectedSegments.ElementAt(i).FunctionTypeLevel2GUIExpression = (EnumSurfaceFunctionTypeLevel2)menuItem.Tag;
                        // Segments and graphic segments are paired by index, so both collections
                        // must hold matching items in the same order.
                        SetStyle(context.SelectedSegments.ElementAt(i), context.SelectedGrSegments.ElementAt(i));
                    }   
                }
                DataFlowService.Service.UpdateAsync("Geometry");

                context.UndoRedoService?.EndUndoTransaction();
                
            }
            else if (context.IsSingleSegmentSelected)
            {
                // A single segment is set and restyled directly, without the update and undo
                // bracketing of the multiple path.
                context.SelectedSegment.FunctionTypeLevel2GUIExpression = (EnumSurfaceFunctionTypeLevel2)menuItem.Tag;
                SetStyle(context.SelectedSegment, context.SelectedGrSegments.First());
            }
            else
            {
                Console.WriteLine("Can not change function type(not selected segment).");
            }
        }
        /// <summary>
        /// Chooses the dummy-panel style when the segment's level-1 position type is DUMMY_PANEL
        /// and the default segment style otherwise, assigning only when the style differs.
        /// </summary>
        static void SetStyle(UVSegment segment, IFigure toSetStyle)
        {
            if (segment.FunctionTypeGUIExpression == EnumSurfaceFunctionType.DUMMY_PANEL)
            {
                if (toSetStyle.Style != StyleCache.DummyPanelStyle)
                    toSetStyle.Style = StyleCache.DummyPanelStyle;
            }
            else
            {
                if (toSetStyle.Style != StyleCache.DefaultSegmentStyle)
                    toSetStyle.Style = StyleCache.DefaultSegmentStyle;
            }
        }
    }
}
