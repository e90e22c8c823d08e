/*
 * Highlights the selectable model under the mouse pointer and restores its normal material when
 * the pointer leaves it. Only the first hit of each move is considered, and the highlighted model
 * is kept between events. Models that are selected themselves, or that have a selected element
 * under their top-level composite, are never recoloured, so hover does not overwrite selection
 * colouring. Propellers, supports and jacks are highlighted as their whole top-level element;
 * other models are highlighted individually.
 */
using System.Linq;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Graphics.GestureManager;
using GALDALOR.NMCP.Common.Graphics.Interface;
using GALDALOR.NMCP.Common.Graphics.Models;

namespace GALDALOR.NMCP.Common.Graphics.Gestures
{
  internal class MouseHoverColoredGestureRecognizer : MouseHoverGestureRecognizer
  {
    /// <summary>
    /// Model currently shown with the hover material, or null when none is.
    /// </summary>
    private ISelectableModel _hoverModel;
    public MouseHoverColoredGestureRecognizer()
    {
    }

    public override bool Handle(IVisualizationView sender, InputEventArgs args)
    {
      if (args is MouseMoveArgs move)
      {
        var point = move.Position;
        var hits = sender.HitTest(point);
        if (hits != null)
        {
          var model = hits.FirstOrDefault()?.Model;
          if (model == null)
          {
            return RestoreModelColor();
          }

          if (model is ISelectableModel selectableModel)
          {
            // The hover result is discarded, so Handle returns false after highlighting; only a
            // restore reports the event as handled.
            ApplyHoverColor(selectableModel);
          }
          else
          {
            return RestoreModelColor();
          }
        }
      }
      return false;
    }

    private bool RestoreModelColor()
    {
      if (_hoverModel != null)
      {
        // A selected model keeps its selection material and remains the remembered hover model.
        if (IsAnySelected(_hoverModel))
        {
          return true;
        }
        // The reset starts from the top-level model, so a whole highlighted element subtree
        // returns to normal.
        SetNormalMaterial(GetTopModel(_hoverModel as Model));
        _hoverModel = null;
        return true;
      }

      return false;
    }

    private bool ApplyHoverColor(ISelectableModel model)
    {
      // Moving within the same model does nothing and returns false.
      if (_hoverModel == null || _hoverModel != model)
      {
        if (_hoverModel != null && !IsAnySelected(_hoverModel))
        {
          SetNormalMaterial(GetTopModel(_hoverModel as Model));
        }

        _hoverModel = model;
        if (IsAnySelected(_hoverModel))
        {
          return true;
        }

        if (GetTopModel(model as Model) is ElementModel em &&
            (em.Type == ShaftObjectType.Propeller || em.Type == ShaftObjectType.Support ||
             em.Type == ShaftObjectType.Jack))
        {
          SetHoverMaterial(em);
        }
        else
        {
          SetHoverMaterial(model as Model);
        }
        return true;
      }

      return false;
    }

    private void SetNormalMaterial(Model model)
    {
      if (model is ISelectableModel selectableModel)
      {
        selectableModel.Material = selectableModel.Materials?.NormalMaterial;
      }

      if (model is CompositeModel composite)
      {
        foreach (Model child in composite.Children)
        {
          SetNormalMaterial(child);
        }
      }
    }

    private void SetHoverMaterial(Model model, Material material = null)
    {
      // Accepts either a selectable model or an ElementModel wrapping one, then applies the same
      // hover material down through all composite children.
      ISelectableModel selectableModel = model as ISelectableModel 
        ?? (model as ElementModel)?.Model as ISelectableModel;
      var tempMaterial = material;
      if (selectableModel != null)
      {
        selectableModel.Material = selectableModel.Materials?.GetMaterial(false, true);
        tempMaterial = selectableModel.Materials?.GetMaterial(false, true);
      }
      if (model is CompositeModel composite)
      {
        foreach (Model child in composite.Children)
        {
          SetHoverMaterial(child, tempMaterial);
        }
      }
    }

    private bool IsAnySelected(ISelectableModel model)
    {
      if (model.IsSelected)
      {
        return true;
      }

      if (GetTopModel(model as Model) is CompositeModel composite)
      {
        // Checks sibling elements under the same top-level composite, so hovering any part of a
        // partly selected element leaves it unchanged.
        return composite.Children.Any(c => c is ElementModel e && e.Model is ISelectableModel s && s.IsSelected);
      }

      return false;
    }

    /// <summary>
    /// Returns the ancestor directly below the root: for root→A→B→C, GetTopModel(C) yields A, and a
    /// model without a parent returns itself.
    /// </summary>
    private Model GetTopModel(Model model)
    {
      if (model.Parent != null)
      {
        if (model.Parent.Parent == null)
        {
          return model;
        }
        else
        {
          return GetTopModel(model.Parent);
        }
      }

      return model;
    }
  }
}
