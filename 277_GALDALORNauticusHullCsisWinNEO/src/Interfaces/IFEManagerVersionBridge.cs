using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.Interfaces
{
    /// <summary>
    /// What the FE load tools ask of the FE analysis they work for: its extents, target bulkhead and web frame
    /// positions, boundary condition data, water line points and frame position strings.
    /// </summary>
    public interface IFEManagerVersionBridge
    {
        bool Initialization(double minX, double maxX);
        void UpdateExtend(double xMinInMillimeter, double xMaxInMillimeter);
        List<Point3D> GetWaterLineCurvePoints(List<double> draughts);
        List<(double, string)> GetTargetWFandBHDPositions();
        double ConvertFromFrameNoToDoubleInmm(string frameString);
        string ConvertFromDoubleToFrameNumber(double doubleValue);
        string ValidateXposString(string newValue, string oldValue);
        Tuple<string[], int, double[], int[]> BCData();
        List<string> GetWebFramePositions();
    }
}
