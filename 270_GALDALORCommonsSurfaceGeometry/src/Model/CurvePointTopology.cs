/*
 * Holds per-point topology data for a curve point as public fields, and counts constructed
 * instances in a static counter shared by the whole class.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.SurfaceGeometry.Model;

public class CurvePointTopology
{
    /// <summary>
    /// Incremented by each constructor and never decreased, so ConsoleWrite reports how many have
    /// been created, not how many are alive.
    /// </summary>
    private static int _numberOfInstances;

    public PointUV _pointUV;

    public Face _intersectFaceStart;
    public readonly List<CurvePointInsertionInfo> _insertionInfo = new List<CurvePointInsertionInfo>();
    public List<String> _intersectSeamNames;
    public ConnectionNodeSurfaceCurvePointInfo _connectionNodeSurfaceInfo;
    public EnumSurfaceFunctionType _functionTypeIn;
    public EnumSurfaceFunctionType _functionTypeOut;
    public Boolean _alwaysKeepVertex = false;
    public IPoint2D Point2D { get; set; }

    public CurvePointTopology()
    {
        _numberOfInstances++;
    }

    public static void ConsoleWrite()
    {
        Console.WriteLine($"CurvePointTopology _numberOfInstances={_numberOfInstances}");
    }
}
