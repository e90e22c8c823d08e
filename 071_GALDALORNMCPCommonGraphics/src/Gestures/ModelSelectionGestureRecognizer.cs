/*
 * Turns left-button gestures in the visualization view into element selection. A press starts a
 * selection, each move while selecting draws a rubber-band rectangle, and the release picks
 * elements. If the release is farther than MaximumDistance from the press, it runs an
 * enclosed-rectangle hit test. Otherwise it does a geometric pick in world X/Z against cone and
 * support profiles, falling back to a point hit test. Bearings, bearing groups, jacks and supports
 * expand to related elements. Ctrl at release toggles the picked elements instead of replacing the
 * current selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Graphics.GestureManager;
using GALDALOR.NMCP.Common.Graphics.Interface;
using GALDALOR.NMCP.Common.Graphics.Models;
using GALDALOR.NMCP.Common.Graphics.Utilities;
using GALDALOR.NMCP.Common.Logger;

namespace GALDALOR.NMCP.Common.Graphics.Gestures
{
  internal class ModelSelectionGestureRecognizer : MouseClickGestureRecognizer
  {
    /// <summary>
    /// Press position, kept from mouse down until mouse up so the drag rectangle and drag distance
    /// can be computed.
    /// </summary>
    private Point mouseDownPosition;

    private bool _enabled = true;

    /// <summary>
    /// True between an accepted mouse down and the matching mouse up; move and up events are
    /// ignored while it is false.
    /// </summary>
    private bool isSelecting;

    public bool Enabled
    {
      get { return _enabled; }
      set
      {
        _enabled = value;
        if (!value)
        {
          // Dropping the pending drag means a later mouse up cannot complete a selection that
          // began before the recognizer was disabled.
          isSelecting = false;
        }
      }
    }
    public ModelSelectionGestureRecognizer()
    {
      Button = MouseButton.Left;
      MinimumDuration = 0;
      MaximumDuration = 500; // 0.5 seconds
      // Drag length threshold in mouse-position units: a release exactly 5 away still counts as a
      // click, while one 6 away makes a box selection.
      MaximumDistance = 5;
    }

    public override bool Handle(IVisualizationView sender, InputEventArgs args)
    {
      if (!Enabled)
      {
        return false;
      }

      // Null when the sender is not a control hosted directly in a GraphicPanel; every later use
      // goes through null-conditional access, so bearing expansion and geometric picking are then
      // skipped.
      var mainViewModel = ((sender as System.Windows.Controls.Control)?.Parent as GraphicPanel)?.DataContext as GraphicPanelViewModel;
      if (args is MouseDownArgs mouseDown && mouseDown.Button == Button && mouseDown.ModifierKeys == ModifierKeys)
      {
        mouseDownPosition = mouseDown.Position;
        isSelecting = true;
        return true;
      }

      if (args is MouseMoveArgs mouseMove && isSelecting)
      {
        var point = mouseMove.Position;

        Rectangle rect = RectangleFromPoints(mouseDownPosition, point);

        sender.ShowRectangle(rect);

        return true;
      }

      if (args is MouseUpArgs mouseUp && mouseUp.Button == Button && isSelecting)
      {
        isSelecting = false;

        sender.HideRectangle();
        Point endPosition = mouseUp.Position;
        // Euclidean drag length, e.g. press (10,10) and release (13,14) give 5, which is not above
        // MaximumDistance and so takes the single-pick branch.
        var moveVector = mouseUp.Position - mouseDownPosition;
        var distance = moveVector.Length;
        Rectangle rect = RectangleFromPoints(mouseDownPosition, endPosition);
        List<ElementModel> sList = new List<ElementModel>();
        // box selection
        if (distance > MaximumDistance)
        {
          try
          {
            HitTestOptions options = new HitTestOptions
            {
              RectangleHitMode = RectangleHitMode.Enclosed
            };

            // Several primitives of one element map to the same host, so Distinct collapses them
            // and OfType drops hits with no element; only elements fully enclosed by the rectangle
            // are returned.
            var selectedModels = sender.HitTest(rect, options)?.Select(x => GetElementModelHost(x)?.ElementModel)?
              .Distinct()?.OfType<ElementModel>()?.Where(x => x.IsSelectable || x.Type == ShaftObjectType.BearingGroup)
              .ToList();

            // A null hit-test result leaves the list empty.
            sList = selectedModels ?? sList;
          }
          catch (Exception e)
          {
            // On failure the list stays empty, so a release without Ctrl still clears the current
            // selection.
            var log = new Logger.Logger();
            log.Error(typeof(ModelSelectionGestureRecognizer), "Selection region should be a rectangle!", e);
          }
        }
        // single selection
        else
        {
          // The release point is turned into world X (along the axis) and Z, whose absolute value
          // serves as the radius in the cone and support tests.
          double xPos = Utility.GetPositionFromPixel(sender.Camera.GetRay(sender, endPosition), Axis.X);
          double zPos = Utility.GetPositionFromPixel(sender.Camera.GetRay(sender, endPosition), Axis.Z);
          // The geometric pick wins; the point hit test is only a fallback and takes its first
          // selectable or bearing-group element.
          var selectedModel = PickupModel(xPos, zPos, mainViewModel?.Elements) ??
            sender.HitTest(endPosition)?.Select(x => GetElementModelHost(x)?.ElementModel)
            .Distinct().OfType<ElementModel>()
            .Where(x => x.IsSelectable || x.Type == ShaftObjectType.BearingGroup).FirstOrDefault();
          // A picked bearing is replaced by the bearing group whose cone child contains the point;
          // if none does, all element siblings under the bearing's composite parent are taken
          // instead.
          if (selectedModel?.Type == ShaftObjectType.Bearing)
          {
            // If it is a bearing, select the bearing rather than the 3D model.
            var selected = mainViewModel?.Elements.Where(e => e.Type == ShaftObjectType.BearingGroup
            && e.Children.Any(c => (c as ElementModel)?.Model is ConeModel2 bearingModel && IsHitInsideCone(
              xPos,
              zPos,
              bearingModel.Bottom.X,
              bearingModel.Top.X,
              bearingModel.BottomOuterDiameter / 2,
              bearingModel.TopOuterDiameter / 2))).FirstOrDefault();
            if (selected != null)
            {
              sList.Add(selected);
            }
            else
            {
              var siblings = (selectedModel.Parent as CompositeModel)?.Children.OfType<ElementModel>();
              if (siblings != null)
              {
                sList.AddRange(siblings);
              }
            }
          }
          else if (selectedModel?.Type == ShaftObjectType.BearingGroup)
          {
            // If in the bearing group, firstly select all models in the group.
            var selected = mainViewModel?.Elements.Where(e => e.Type == ShaftObjectType.Bearing
            && e.Model is CompositeModel bearings
            && e.Children.Any(c => (c as ElementModel)?.Model is ConeModel2 bearingModel && IsHitInsideCone(
              xPos,
              zPos,
              bearingModel.Bottom.X,
              bearingModel.Top.X,
              bearingModel.BottomOuterDiameter / 2,
              bearingModel.TopOuterDiameter / 2)))?.FirstOrDefault()?
            .Children.OfType<ElementModel>();
            // A null or empty result leaves nothing picked from this branch.
            if (selected?.Count() > 0)
            {
              sList.Clear();
              sList.AddRange(selected);
            }
          }
          // Only add other selected models, please note, one by one
          else if (selectedModel != null)
          {
            // Jacks and supports are taken as a whole: every element child of the parent element,
            // or of the model itself when its parent is not an ElementModel.
            if (selectedModel.Type == ShaftObjectType.Jack || selectedModel.Type == ShaftObjectType.Support)
            {
              var selObj = selectedModel.Parent as ElementModel ?? selectedModel;
              sList.AddRange(selObj.Children.OfType<ElementModel>());
            }
            else
            {
              sList.Add(selectedModel);
            }
          }
        }

        // For one by one pick up, no need to clear all selected models.
        if (mouseUp.ModifierKeys != ModifierKeys.Control)
        {
          // Without Ctrl the release replaces the selection, so a click on empty space, which
          // leaves the list empty, just clears it.
          sender.SelectionManager.ClearSelection();
        }
        if (sList.Count >= 1)
        {
          // Selected one by one.
          if (mouseUp.ModifierKeys != ModifierKeys.Control)
          {
            sender.SelectionManager.Select(sList);
          }
          else
          {
            // With Ctrl each picked element flips state; elements whose model is not
            // ISelectableModel fall into neither list and are left alone.
            var toBeSelected = sList.Where(x => !((x.Model as ISelectableModel)?.IsSelected ?? true)).ToList();
            var toBeDeselected = sList.Where(x => (x.Model as ISelectableModel)?.IsSelected ?? false).ToList();
            sender.SelectionManager.DeSelect(toBeDeselected);
            sender.SelectionManager.Select(toBeSelected);
          }
        }

        // A release that ends a selection is always consumed; a release with no pending selection
        // falls through to false.
        return true;
      }

      return false;
    }

    /// <summary>
    /// Line-like primitives report their parent element's model as host, so clicking an outline
    /// selects the element it belongs to; other models qualify only if they are hosts themselves.
    /// </summary>
    private IElementModelHost GetElementModelHost(HitTestResult hitTestResult)
    {
      var model = hitTestResult.Model;
      if (model is GridLineModel || model is CircleLineModel || model is LineModel)
      {
        if (model.Parent is ElementModel composite)
        {
          return composite.Model as IElementModelHost;
        }
      }

      if (model is IElementModelHost host)
        return host;

      return null;
    }
    /// <summary>
    /// Treats the cone as a straight radius profile from zBottom at xBottom to zTop at xTop. Both
    /// branches evaluate the same line. Example: x 0..10, radii 2..4, xPos 5 gives radius 3, so
    /// zPos -2.5 is inside. It expects xBottom &lt;= xTop, otherwise the range check rejects every
    /// point; a zero-length cone yields NaN and never matches.
    /// </summary>
    private bool IsHitInsideCone(double xPos, double zPos, double xBottom, double xTop,
      double zBottom, double zTop)
    {
      var zP = Math.Abs(zPos);
      var isConeIncreased = zTop >= zBottom;
      if (xPos < xBottom || xPos > xTop)
      {
        return false;
      }

      if (isConeIncreased && zP <= (zTop - zBottom) / (xTop - xBottom) * (xPos - xBottom) + zBottom)
      {
        return true;
      }
      if (!isConeIncreased && zP <= (zBottom - zTop) / (xTop - xBottom) * (xTop - xPos) + zTop)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Tests a below-axis box whose X range may be given in either order. Because of the check at
    /// 251, the point's depth may not exceed the smaller radius: radii 3 and 5 reject depth 4.
    /// </summary>
    private bool IsHitInsideSupport(double xPos, double zPos, double xBottom, double xTop,
      double zBottom, double zTop)
    {
      // Only get the hitting infor. below the baseline.
      if (zPos > 0)
      {
        return false;
      }

      var zP = Math.Abs(zPos);
      var xMin = Math.Min(xBottom, xTop);
      var xMax = Math.Max(xBottom, xTop);
      var zMax = Math.Max(zBottom, zTop);
      var zMin = Math.Min(zBottom, zTop);
      if (xPos < xMin || xPos > xMax)
      {
        return false;
      }

      if (zP > zMin || zP > zMax)
      {
        return false;
      }

      return true;
    }
    /// <summary>
    /// Utility method for creating a <see cref="Rectangle"/> from two <see cref="Point"/>s.
    /// </summary>
    /// <param name="p1">The first point</param>
    /// <param name="p2">The second point</param>
    private static Rectangle RectangleFromPoints(Point p1, Point p2)
    {
      // Sorting each coordinate gives the same rectangle whichever direction the drag went.
      return new Rectangle(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y));
    }

    /// <summary>
    /// Supports are tried first, so a point inside a support box selects the support even if a cone
    /// also contains it. After that, the first selectable element in list order whose own model is
    /// a cone containing the point is returned. A null list gives null.
    /// </summary>
    private ElementModel PickupModel(double xPos, double zPos, IList<ElementModel> elements)
    {
      ///pickup the support inside its outer envelope
      var support =
        elements?.Where((e) => e.Type == ShaftObjectType.Support)
          ?.ToList()
          ?.FirstOrDefault(s => s.Children.Any(c =>
          (c as ElementModel)?.Model is ConeModel2 supportModel &&
          IsHitInsideSupport(
            xPos,
            zPos,
            supportModel.Bottom.X,
            supportModel.Top.X,
            supportModel.BottomOuterDiameter / 2,
            supportModel.TopOuterDiameter / 2)));

      if (support != null)
      {
        return support;
      }

      if (elements == null)
        return null;

      return elements.FirstOrDefault(e =>
      {
        if (!e.IsSelectable)
          return false;

        if (!(e.Model is ConeModel2 cone))
          return false;

        return IsHitInsideCone(
          xPos,
          zPos,
          cone.Bottom.X,
          cone.Top.X,
          cone.BottomOuterDiameter / 2,
          cone.TopOuterDiameter / 2
        );
      });
    }
  }
}
