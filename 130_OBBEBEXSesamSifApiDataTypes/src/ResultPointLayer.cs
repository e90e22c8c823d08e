/*
 * Wraps the result points of one layer behind IResultPointLayer. The list is kept by reference, so
 * later changes to it show in NumberOfResultPoint.
 */
using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// The result points of one gamma layer of an element.
    /// </summary>
    public class ResultPointLayer : IResultPointLayer
    {
        public ResultPointLayer(List<IPoint> resultPoints)
        {
            ResultPoints = resultPoints;
        }

        public int NumberOfResultPoint => ResultPoints.Count;

        public List<IPoint> ResultPoints { get; }
    }

    public static class ResultPointLayerFactory
    {
        /// <summary>
        /// Lets callers get a layer through the interface type.
        /// </summary>
        public static IResultPointLayer Create(List<IPoint> resultPoints) => new ResultPointLayer(resultPoints);
    }
}
