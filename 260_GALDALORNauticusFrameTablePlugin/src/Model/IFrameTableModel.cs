/*
 * Contract for a vessel's frame table: frame 0 offset, lengthening settings, frame sections, and
 * conversions between frame numbers and longitudinal positions. The script commands reach it
 * through GetPosOfFrameNo and ParseFrames and treat the positions it returns as millimetres.
 */
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.FrameTable.Plugin.Model;

public interface IFrameTableModel
{
    string VesselID { get; }

    double Frame0Offset { get; set; }

    bool IsLengthened { get; set; }

    string ExFrameFromFrame { get; set; }

    string ExFrameFirstNo { get; set; }

    string ExFrameLastNo { get; set; }

    double ExFrameSpacing { get; set; }

    RelationalList<FrameSectionEntry> FrameSections { get; }

    PosType RelativePosition { get; set; }

    int FindNextFrameSectionId();

    void RemapIndices();

    double GetPosition(string frameNo);

    string Convert_FrameToPos(string frame);

    string Convert_PosToFrame(string pos);

    string GetFrameNoAtPos(double xPos);

    double GetPosOfFrameNo(string frame);

    double TryEvaluateXPosString(string frame);

    /// <summary>
    /// This try-pattern overload returns success and reports the frame, position and error text
    /// through out parameters, unlike the overload above, which returns only a double.
    /// </summary>
    bool TryEvaluateXPosString(string proposedXPos, out string frame, out double xpos, out string error);

    bool ParseFrames(string macro);

    bool IsValid();
}
