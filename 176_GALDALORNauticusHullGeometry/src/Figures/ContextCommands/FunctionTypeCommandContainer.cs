/*
 * Builds the Position submenu for choosing the function type of selected geometry segments. The
 * choices come from GetApplicableFunctionTypes on the selection, which also decides whether the
 * entry is enabled. BuildMenu makes each choice a checkable item, ticked to match the current
 * selection. Clicking an item calls FunctionClicked, which writes the tagged type to the selected
 * UV segments and restyles their figures through SetStyle. Execute is empty because the submenu
 * items do the work.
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
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Nauticus.HullGeometry.Styles;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class FunctionTypeCommandContainer : ContextCommandBase
    {
        public override string DisplayTitle { get { return "Position"; } }

        /// <summary>
        /// In the global model the entry appears only when the selected segments belong to the
        /// outer shell.
        /// </summary>
        public override bool IsVisible(ContextMenuContext context)
        {
            // Visiblity
            return (context.AreMultipleGeometrySegmentsSelected || context.IsSingleGeometrySegmentSelected)
                && (!context.IsGlobalModel || context.AreSegmentsOuterShell);
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
			// Disabled when no function type applies to the selection, even if segments are
			// selected.
			return (context.AreMultipleGeometrySegmentsSelected || context.IsSingleGeometrySegmentSelected)
				&& context.SelectedSegments.GetApplicableFunctionTypes().Count > 0;
		}

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
        }

        public override object BuildMenu(ContextMenuContext context)
        {
            MenuItem root = base.BuildMenu(context) as MenuItem;
            // Duplicates collapse, so a single entry means every selected segment has the same
            // type.
            SortedSet<EnumSurfaceFunctionType> funcTypeSet = new SortedSet<EnumSurfaceFunctionType>();

            foreach (UVSegment uVSegment in context.SelectedSegments)
            {
                funcTypeSet.Add(uVSegment.FunctionTypeGUIExpression);
            }

            // With no segments selected, the menu is returned without items.
            if (System.Linq.Enumerable.FirstOrDefault(context.SelectedSegments) == null)
                return root;

			foreach (EnumSurfaceFunctionType funcType in context.SelectedSegments.GetApplicableFunctionTypes())
			{
				var funcTypeName = funcType.ToName();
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
                    menuitem.IsChecked = funcType.Equals(context.SelectedSegment.FunctionTypeGUIExpression);
                }
                else if (context.AreMultipleSegmentsSelected)
                {
                    // For a mixed selection no item is ticked; for example, types A and A give {A}
                    // and tick A, while A and B tick none.
                    if (funcTypeSet.Count == 1)
                    {
                        menuitem.IsChecked = funcTypeSet.First() == funcType;
                    }
                    else
                    {
                        menuitem.IsChecked = false;
                    }
                }
                root?.Items.Add(menuitem);
            }

            return root;
        }

        private static void FunctionClicked(RoutedEventArgs e, ContextMenuContext context)
        {
            if (!(e.OriginalSource is MenuItem menuItem) || menuItem.Tag == null) return;
            // Several segments are changed inside a Geometry data-flow update and one undo
            // transaction, with the data-flow service suspended while the values are written.
            if (context.AreMultipleSegmentsSelected)
            {
                DataFlowService.Service.BeginUpdate("Geometry");
                context.UndoRedoService?.BeginUndoTransaction(); ;

                using (new SuspendDataFlowServiceScope(false,false))
                {
                    for (int i = 0; i < context.SelectedSegments.Count; i++)
                    {
                        context.SelectedSegments.ElementAt(i).FunctionTypeGUIExpression = (EnumSurfaceFunctionType)menuItem.Tag;
                        // Segments and graphic segments are matched by index, so both collections
                        // need the same order and count.
                        SetStyle(context.SelectedSegments.ElementAt(i), context.SelectedGrSegments.ElementAt(i));
                    }   
                }
                // The model-modified notice is raised once, on the first segment, before the undo
                // transaction closes and the asynchronous Geometry update is requested.
                context.SelectedSegments.First().PublishModelModified();

                context.UndoRedoService?.EndUndoTransaction();
                DataFlowService.Service.UpdateAsync("Geometry");
                
            }
            else if (context.IsSingleSegmentSelected)
            {
                // A single segment is changed and restyled directly, without the data-flow and
                // undo bracketing.
                context.SelectedSegment.FunctionTypeGUIExpression = (EnumSurfaceFunctionType)menuItem.Tag;
                SetStyle(context.SelectedSegment, context.SelectedGrSegments.First());
                
            }
            else
            {
                Console.WriteLine("Can not change function type(not selected segment).");
            }
        }
        /// <summary>
        /// Assigns the dummy-panel style to DUMMY_PANEL segments and the default segment style
        /// otherwise, only when the current style differs.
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
