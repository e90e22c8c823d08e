using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Annotations;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils.GirderPositions;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.GirderPositions {
  /// <summary>
  ///   Generates positional lookup tables given a frame-table and input parameter.
  /// </summary>
  public class PositionTableGenerator {
    private readonly IFrameTableProvider _frameTableProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="PositionTableGenerator"/> class.
    /// </summary>
    /// <param name="frameTableProvider">The frame table provider.</param>
    public PositionTableGenerator([NotNull] IFrameTableProvider frameTableProvider) {
      if (frameTableProvider == null) {
        throw new ArgumentNullException(nameof(frameTableProvider));
      }
      _frameTableProvider = frameTableProvider;
    }

    /// <summary>
    /// Generates positions for variable spacing positions.
    /// </summary>
    /// <param name="startFrame">The index of the start frame.</param>
    /// <param name="endFrame">The index of the end frame.</param>
    /// <param name="frameStep">Step size in frames.</param>
    /// <param name="webFr">if set to <c>true</c> [web fr].</param>
    /// <param name="trvBhd">if set to <c>true</c> [TRV BHD].</param>
    /// <param name="maxNum">The maximum number.</param>
    /// <returns></returns>
    public IList<GirderPosition> Generate(string startFrame, string endFrame, double frameStep = 1, bool webFr = false, bool trvBhd = false, int maxNum = 999) {
      var positions = new List<GirderPosition>();
      var frameTable = _frameTableProvider.FrameTable;

      string startFrameName, endFrameName, errorMessage;
      double startFrameRelPos, endFrameRelPos;
      if (!frameTable.TryEvaluateXPosString(startFrame, out startFrameName, out startFrameRelPos, out errorMessage)) {
        throw new ApplicationException(errorMessage);
      }
      if (!frameTable.TryEvaluateXPosString(endFrame, out endFrameName, out endFrameRelPos, out errorMessage)) {
        throw new ApplicationException(errorMessage);
      }

      int startFrameIndex, endFrameIndex, numGenerated;
      // parse the numeric part of the string expressions
      var startCutoff = Math.Max(startFrameName.LastIndexOf('-'), startFrameName.LastIndexOf('+'));
      // The first character of the frame name is skipped before parsing, and any "+"/"-" offset
      // suffix found past index 1 is cut off, so only the whole frame number is kept. A name that
      // still isn't an integer after this is rejected.
      if (!int.TryParse((startCutoff > 1 ? startFrameName.Substring(0, startCutoff) : startFrameName).Substring(1), out startFrameIndex)) {
        throw new NotImplementedException("Generation of structural positions is not implemented for lengthened ships.");
      }
      var endCutoff = Math.Max(endFrameName.LastIndexOf('-'), endFrameName.LastIndexOf('+'));
      if (!int.TryParse((endCutoff > 1 ? endFrameName.Substring(0, endCutoff) : endFrameName).Substring(1), out endFrameIndex)) {
        throw new NotImplementedException("Generation of structural positions is not implemented for lengthened ships.");
      }

      numGenerated = 0;
      // frameStep is truncated to int, so 1.5 steps by 1 frame. A step below 1 truncates to 0 and
      // the loop never advances, ending only through maxNum.
      for (var frame = startFrameIndex; frame <= endFrameIndex; frame += (int)frameStep) {
        // Negative frames are written with an "n" prefix, so frame -3 becomes "Trvn3" rather than
        // "Trv-3".
        var framePrefix = frame < 0 ? "n" + -frame : frame.ToString();
        var roundName = "Trv" + framePrefix;
        if (!GirderPosition.IsUniqueName(roundName, positions)) {
          roundName = GirderPosition.SuggestNewElementName(roundName + "_", positions);
        }
        var newPosition = new GirderPosition(roundName, "#" + frame, webFr, trvBhd, false, false, false);
        // Validation stays suspended until every position exists, so duplicate-name checks against
        // the growing list don't fire midway.
        newPosition.BeginSuspendValidation();
        positions.Add(newPosition);

        // maxNum caps the count even when the frame range is longer. With the default of 999, at
        // most 999 positions are produced.
        if (++numGenerated >= maxNum) break;
      }

      foreach (var pos in positions) {
        pos.EndSuspendValidation();
      }

      return positions;
    }

    /// <summary>
    /// Generates XPos lookup table.
    /// </summary>
    /// <param name="shipLength">Length of the ship.</param>
    /// <returns></returns>
    public IList<GirderPosition> Generate(double shipLength) {
      var fta = _frameTableProvider.CreateFrameTableAdapter();
      IList<GirderPosition> positions = new List<GirderPosition>();

      // Sections with zero spacing are dropped because they could not advance the position along
      // the hull.
      var ftSections = fta.FrameSections.Where(x => !x.FrameSpacing.IsZero()).OrderBy(x => x.Index).Select(x => new {
        FrameSpacing = x.FrameSpacing,
        FrameNo = x.FrameNo,
        FrameNumber = FrameUtils.FrameStringToNumber(x.FrameNo)
      }).ToList();

      if (!ftSections.Any()) return positions;
      var frameIndex = ftSections.FirstOrDefault().FrameNumber;

      double frameYPos;
      do {
        // The section in effect is the last one whose start frame is at or before the current
        // frame, so the spacing changes at each section boundary.
        var struc = ftSections.LastOrDefault(x => x.FrameNumber <= frameIndex);
        if (struc == null) break;

        var frName = FrameUtils.CreateFrameName(frameIndex);
        var frameXPos = fta.GetPosition(frName);
        // For a decreasing frame table the position is measured from the other end, so 20 on a 100
        // m ship becomes 80.
        if (fta.IsDecreasing) frameXPos = Math.Abs(shipLength - frameXPos);
        frameYPos = frameXPos + struc.FrameSpacing;
        // A position whose next frame would lie past shipLength is not added. Together with the
        // loop condition, this stops generation at the ship's end.
        if (frameYPos > shipLength) break;
        var newPosition = new GirderPosition(DynamicObject.SuggestNewElementName("XPos", positions), frName, true, false, false, false, false);
        newPosition.BeginSuspendValidation();
        positions.Add(newPosition);
        frameIndex++;
      } while (frameYPos < shipLength);

      foreach (var pos in positions) {
        pos.EndSuspendValidation();
      }

      return positions;
    }
  }
}
