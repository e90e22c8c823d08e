/*
 * Lets the user pick a node, a stiffener or a panel on a 2D drawing, highlights what is under the
 * cursor and reports each click. MouseDown hit-tests nodes and, in Stiffener mode, stiffeners,
 * subject to the workspace selection filters. It settles a node/stiffener overlap against the
 * first selection, resolves a panel and its X position, then raises OnItemSelected.
 * UpdateGraphicSelection takes a list of zero to two figures, marks them selected and starts or
 * stops a rubberband segment anchored on the first one. MouseMove stretches that segment's free
 * end and moves the hover highlight; the selections, the hover figure and the rubberband are
 * shared fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using DynamicGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
   public class AddTrvStiffenerBehavior : CommonDragger
   {
      #region Fields
      /// <summary>
      /// Kept between clicks: it changes only when a click resolves a panel, so a click that
      /// resolves none reports the previous value.
      /// </summary>
      public double XPosition;
      private IFigure _firstSelection;
      private IFigure _secondSelection;
      /// <summary>
      /// Figure currently highlighted under the cursor, tracked apart from the two selections so
      /// that clearing the hover never unselects them.
      /// </summary>
      private IFigure _currentOver;
      #endregion

      #region Events
      public event ItemSelectedHandler OnItemSelected;
      #endregion

      #region Properties
      public Segment StiffenerRubberband { get; set; }
      public TrvStiffenerBehaviorMode Mode { get; set; }
      #endregion

      #region Methods
      public override void MouseDown(object sender, MouseButtonEventArgs e)
      {
         var coordinates = base.Coordinates(e);
         IFigure selection = null;
         // A stiffener is hit-tested only in Stiffener mode with the stiffener filter selectable;
         // otherwise it stays null.
         var frame = Mode == TrvStiffenerBehaviorMode.Stiffener && Workspace.FilterContext.Get(SelectionFilterEnum.Stiffener).Selectable ? Drawing.Figures.HitTest(coordinates, figure => figure is GrStiffener2D) as GrStiffener2D : null;
         var node = Workspace.FilterContext.Get(SelectionFilterEnum.Node).Selectable ? Drawing.Figures.HitTest(coordinates, figure => (figure is GrUVNode) && figure.Visible) as GrUVNode : null;
         // The generic ISelectable hit test runs only when neither a node nor a stiffener was hit,
         // so at most one of these routes sets the pick.
         if (node == null && frame == null)
         {
            selection = Drawing.Figures.HitTest(coordinates, figure => figure is ISelectable);
         }
         // When both a node and a stiffener are hit after a first pick, one is dropped. If the
         // node, or any of its slave or closest nodes, lies on the first pick's panel, the
         // stiffener is discarded. Otherwise, if the stiffener lies on that panel, the node is
         // discarded. If neither holds, both are kept.
         if (frame != null && node != null && _firstSelection != null)
         {
            var firstPanel = GetPanel(_firstSelection);
            var stiff = GetStiffenerFromSelection(frame);
            var uvNode = GetUvNodeFromSelection(node);
            if (uvNode.ParentPanel3D.GetScantlingsPanel() == firstPanel || uvNode.GetSlavesOrClosestNodes().Any(n => n.ParentPanel3D.GetScantlingsPanel() == firstPanel))
            {
               frame = null;
            }
            else if (stiff.Panel == firstPanel)
            {
               node = null;
            }
         }
         // The panel is chosen by priority: a directly picked panel, then the stiffener's panel,
         // then the node's scantlings panel.
         var panel = GetSelectedPanel(GetPanelFromSelection(selection as ISelectable), GetStiffenerFromSelection(frame), GetUvNodeFromSelection(node));
         if (panel != null)
         {
            // X comes from P1 of the panel's first projection when that projection is a
            // Projection2D; otherwise it falls back to 0.
            XPosition = (panel.StructuralObject.ProjectionList[0] as Projection2D)?.P1.X ?? 0;
         }
         // Drawing X maps to Y and drawing Y maps to Z, with X offset by one. For example, with
         // XPosition 12.5 and a click at (3, 4), the event gets X 13.5, Y 3 and Z 4.
         OnItemSelected?.Invoke(new ClickData { X = XPosition + 1, Y = coordinates.X, Z = coordinates.Y }, node, frame, selection);
         e.Handled = true;
      }

      /// <summary>
      /// Returns the panel of a node or stiffener figure, and null for any other figure type.
      /// </summary>
      private static Panel GetPanel(IFigure figure)
      {
         if (figure == null)
         {
            return null;
         }
         var node = figure as GrUVNode;
         if (node != null)
         {
            var uvNode = GetUvNodeFromSelection(node);
            if (uvNode == null)
            {
               return null;
            }
            return uvNode.ParentPanel3D.GetScantlingsPanel();
         }
         var stiffener = figure as GrStiffener2D;
         return stiffener != null ? GetStiffenerFromSelection(stiffener)?.Panel : null;
      }

      /// <summary>
      /// Counts of 0, 1 and 2 are handled. For any larger count, the old selections are unselected
      /// but the fields and the rubberband are left as they were.
      /// </summary>
      public void UpdateGraphicSelection(List<IFigure> figures)
      {
         // deactivate previous selection
         if (_firstSelection != null)
         {
            _firstSelection.Selected = false;
         }
         if (_secondSelection != null)
         {
            _secondSelection.Selected = false;
         }
         // last selection was deleted
         if (figures.Count == 0)
         {
            _firstSelection = null;
            _secondSelection = null;
            DeactivateRubberband();
         }
         // one selection (node or stiffener)
         if(figures.Count == 1)
         {
            _firstSelection = figures[0];
            _firstSelection.Selected = true;
            InitializeStiffenerRubberband(_firstSelection);
         }
         // two selection (node and stiffener)
         if(figures.Count == 2)
         {
            _firstSelection = figures[0];
            _firstSelection.Selected = true;
            _secondSelection = figures[1];
            _secondSelection.Selected = true;
            DeactivateRubberband();
         }
      }

      public void ResetBehaviorGraphics()
      {
         if (_firstSelection != null)
         {
            _firstSelection.Selected = false;
         }
         if (_secondSelection != null)
         {
            _secondSelection.Selected = false;
         }
         DeactivateRubberband();
      }

      /// <summary>
      /// Both points start at the figure's centre. Dependency 0 stays fixed and dependency 1 is the
      /// free end that UpdateRubberband moves.
      /// </summary>
      private void InitializeStiffenerRubberband(IFigure figure)
      {
         if (figure == null)
            return;

         if (StiffenerRubberband != null)
         {
            DeactivateRubberband();
         }

         var freePointCenter = new System.Windows.Point(figure.Center.X, figure.Center.Y);
         var fixedPoint = Factory.CreateFreePoint(Drawing, freePointCenter);
         var arrowPoint = Factory.CreateFreePoint(Drawing, freePointCenter);

         StiffenerRubberband = Factory.CreateSegment(Drawing, new List<IFigure> { fixedPoint, arrowPoint });
         DynamicGeometry.Actions.Add(Drawing, StiffenerRubberband);
      }

      private void DeactivateRubberband()
      {
         if (StiffenerRubberband == null)
         {
            return;
         }

         // The segment is removed from the drawing before its dependencies are cleared and the
         // reference is dropped. A later call is then a no-op.
         Actions.Remove(StiffenerRubberband);
         StiffenerRubberband.Dependencies.Clear();
         StiffenerRubberband = null;
      }

      private void UpdateRubberband(System.Windows.Point currentCoordinates)
      {
         if (StiffenerRubberband == null)
         {
            return;
         }

         // Relies on the dependency order set in InitializeStiffenerRubberband, where index 1 is
         // the movable point.
         var arrow = StiffenerRubberband.Dependencies[1] as FreePoint;
         arrow?.MoveTo(currentCoordinates);
         StiffenerRubberband.UpdateVisual();
      }

      public override void MouseMove(object sender, MouseEventArgs e)
      {
         try
         {
            base.MouseMove(sender, e);
            var newCoordinates = Coordinates(e);

            Highlight(newCoordinates);
            UpdateRubberband(newCoordinates);
         }
         catch (Exception exception)
         {
            // Any failure while tracking the mouse is logged, and the drawing reverts to its
            // default behavior instead of propagating the exception.
            Console.WriteLine(@"Failure occurs on mouse move event: " + exception.Message);
            Drawing.SetDefaultBehavior();
         }
      }

      private void Highlight(System.Windows.Point coordinates)
      {
         IFigure node = Workspace.FilterContext.Get(SelectionFilterEnum.Node).Selectable ? Drawing.Figures.HitTest<GrUVNode>(coordinates) : null;
         IFigure stiffener = Mode == TrvStiffenerBehaviorMode.Stiffener && Workspace.FilterContext.Get(SelectionFilterEnum.Stiffener).Selectable ? Drawing.Figures.HitTest<GrStiffener2D>(coordinates) : null;

         // A node wins over a stiffener when both lie under the cursor. The previous hover figure
         // is unselected unless it is one of the two selections.
         if (node != null || stiffener != null)
         {
            if (_currentOver != null && _currentOver != _firstSelection && _currentOver != _secondSelection)
            {
               _currentOver.Selected = false;
            }
            _currentOver = node ?? stiffener;
            _currentOver.Selected = true;
         }
         else
         {
            if (_currentOver != null && _currentOver != _firstSelection && _currentOver != _secondSelection)
            {
               _currentOver.Selected = false;
            }
         }
      }

      private static UVNode GetUvNodeFromSelection(GrUVNode grNode)
      {
         return grNode?.Node;
      }

      private static Stiffener GetStiffenerFromSelection(GrStiffener2D grStiff)
      {
         return grStiff?.Stiffener.Stiffener;
      }

      private static Panel GetPanelFromSelection(ISelectable panel)
      {
         // A panel is returned only when the parent's 2D graphic is a GrPanelPlatesIntersection;
         // any other pick yields null.
         return (panel?.Parent?.Model2DGrafic) is GrPanelPlatesIntersection ? (panel.Parent.Model2DGrafic as GrPanelPlatesIntersection).Panel : null;
      }

      private Panel GetSelectedPanel(Panel panel, Stiffener stiffener, UVNode node)
      {
         if (panel != null)
         {
            return panel;
         }
         if (stiffener != null)
         {
            return stiffener.Panel;
         }
         return node?.ParentPanel3D.GetScantlingsPanel();
      }
      #endregion
   }
}
