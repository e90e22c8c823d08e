/*
 * Picks a material id for plates and stiffeners of a cross-section part when none has been chosen.
 * Both public setters reduce their item to a Z range and an X range and pass them to one shared
 * rule. A plate uses its bounding box, and a stiffener uses its path end points. The rule first
 * decides whether the X range overlaps the high-strength frame span. It then tests Z against the
 * highest deck, the deck band below depth D and the bottom band, and takes the first matching part
 * material. Items outside the span get the ship default.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Helpers
{
  public static class MaterialUtilities
  {
    /// <summary>
    /// Sets the Plate Material using default HS and Normal material set on the CS part, if a materialId
    /// was not provided.
    /// </summary>
    /// <param name="plate"></param>
    /// <param name="shipData"></param>
    /// <param name="part"></param>
    /// <param name="frameTab"></param>
    /// <param name="materialId">The preferred material, optional</param>
    
    public static void SetPlateMaterial(Plate plate, ShipData.Plugin.Model.ShipData shipData, StructuralPartModel part, FrameTable.Plugin.Model.FrameTable frameTab, int materialId)
    {
      // Any id of 0 or more is taken as given; only a negative id asks for the default rule.
      if (materialId > -1)
      {
        plate.MaterialId = materialId;
        return;
      }

      // The plate's full bounding box supplies both ranges, so a plate that crosses a band limit
      // counts as inside that band.
      var boundingBox = plate.GetBoundingBox();
      plate.MaterialId = GetDefaultMaterialId(shipData, part, frameTab, boundingBox.MinPoint.Z, boundingBox.MaxPoint.Z, boundingBox.MinPoint.X, boundingBox.MaxPoint.X);
    }

    /// <summary>
    /// Sets the Stiffener Material using default HS and Normal material set on the CS part, if the material was
    /// not set to something else in the existing material.
    /// </summary>
    /// <param name="stiff"></param>
    /// <param name="shipData"></param>
    /// <param name="csPart"></param>
    /// <param name="frameTab"></param>
    
    public static void SetStiffenerMaterial(Stiffener stiff, ShipData.Plugin.Model.ShipData shipData, StructuralPartModel csPart, FrameTable.Plugin.Model.FrameTable frameTab)
    {
      // A stiffener that already has an id of 0 or more keeps it.
      if (stiff.MaterialId > -1)
        return;

      // A stiffener without a PathPositions path cannot supply coordinates, so it gets the ship
      // default without the range rule.
      if (!(stiff.Path is PathPositions path))
      {
        stiff.MaterialId = shipData.Materials.MaterialDefault;
        return;
      }

      // Min and Max make the result independent of which end of the path is the start.
      stiff.MaterialId = GetDefaultMaterialId(shipData, csPart, frameTab, Math.Min(GetPoint(path.StartPosition).Z, GetPoint(path.EndPosition).Z),
          Math.Max(GetPoint(path.StartPosition).Z, GetPoint(path.EndPosition).Z), Math.Min(GetPoint(path.StartPosition).X, GetPoint(path.EndPosition).X),
          Math.Max(GetPoint(path.StartPosition).X, GetPoint(path.EndPosition).X));
    }

    /// <summary>
    /// A position without a point falls back to a default-constructed Point3D instead of failing.
    /// </summary>
    private static OBBEBEX.One.Geometry.Point3D GetPoint(Position position) => position.Point == null ? new OBBEBEX.One.Geometry.Point3D() : position.Point.Value;

    private static int GetDefaultMaterialId(ShipData.Plugin.Model.ShipData shipData, StructuralPartModel part, IFrameTable frameTab, double minZ,
                                            double maxZ, double minX, double maxX)
    {
      // The value 1 is returned when ShipData has no materials, and it is kept if an exception is
      // thrown below.
      var materialId = 1;
      if (shipData?.Materials == null)
      {
        return materialId;
      }

      try
      {
        var materials = shipData.Materials;
        var withinHS = false;
        if (materials.EntireShip)
        {
          withinHS = true;
        }
        else if (string.IsNullOrEmpty(materials.HsFrameStart) || string.IsNullOrEmpty(materials.HsFrameEnd))
        {
          // If either frame bound is missing, the whole ship is treated as high-strength and an
          // error is logged.
          withinHS = true;
          LogService.Error("Error ShipData, Materials: missing from or to for HS steel!");
        }
        else
        {
          var hsStart = frameTab.GetPosOfFrameNo(materials.HsFrameStart);
          var hsEnd = frameTab.GetPosOfFrameNo(materials.HsFrameEnd);
          // Frame positions are divided by 1000 before comparing. The strict overlap test means an
          // item that only touches a span edge is outside. Example: with start 20000 and end 80000
          // the span is 20 to 80, so an item from X 75 to 90 falls within.
          if (minX < hsEnd / 1000 && maxX > hsStart / 1000)
          {
            withinHS = true;
          }
        }

        var abDeckArea = 0.0;
        var abDeck = false;
        var abDeckList = part.FindAllSurfacesOfType(EnumSurfaceFunctionType.SUPER_DECK, 0);
        var decList = part.FindAllSurfacesOfType(EnumSurfaceFunctionType.DeckGeneral, 0);
        // Finds the highest top Z among general and super decks. Because abDeckArea starts at 0,
        // decks whose top is at or below 0 never set abDeck.
        foreach (var surface in decList.Concat(abDeckList).ToList())
        {
          var bb = (surface as GeneralPanel3D)?.GetBoundingBox();
          if (bb != null)
          {
            if (bb.MaxPoint.Z > abDeckArea)
            {
              abDeckArea = bb.MaxPoint.Z;
              abDeck = true;
            }
          }
        }

        // The item must reach strictly above the highest deck top.
        var isMaterialAbDeck = abDeck && maxZ > abDeckArea;
        // Example: with D = 20 m and HSSteel_Deck = 2000 mm, any item with maxZ of 18 or more
        // counts as deck.
        var isMaterialDeck = maxZ >= shipData.MainDimensions.D.ValueInMeter - part.HSSteel_Deck.ValueInMillimeter / 1000;
        // Example: with HSSteel_Bottom = 1500 mm, any item with minZ of 1.5 or less counts as
        // bottom.
        var isMaterialBottom = minZ <= part.HSSteel_Bottom.ValueInMillimeter / 1000;

        // The checks are tried in order and the first match wins, so an item reaching from the
        // bottom band into the deck band gets the deck material.
        if (withinHS && isMaterialAbDeck)
        {
          materialId = part.Material_AbDeck;
        }
        else if (withinHS && isMaterialDeck)
        {
          materialId = part.Material_Deck;
        }
        else if (withinHS && isMaterialBottom)
        {
          materialId = part.Material_Bottom;
        }
        else if (withinHS)
        {
          materialId = part.Material_Between;
        }
        else
        {
          // Outside the high-strength span, the Z bands are ignored.
          materialId = materials.MaterialDefault;
        }
      }
      catch (Exception exp)
      {
        // Errors are logged and swallowed, so the caller still gets an id.
        LogService.Error(exp);
      }

      return materialId;
    }
  }
}
