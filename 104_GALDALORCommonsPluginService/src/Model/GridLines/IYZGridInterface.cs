/*
 * Contract for querying grid line concepts as separate Y and Z sets, either as the lines inside a
 * bounding box or as counts per axis.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using System.Collections.Generic;

namespace GALDALOR.Commons.Plugin.Service.Model.GridLines
{
    public interface IYZGridInterface
    {
        bool GetGridLinesInsideBox(IBoundingBox boundingBox, out List<IGridLineConcept> gridLineYList, out List<IGridLineConcept> gridLineZList);
        void GetGridLinesCount(out int yCount, out int zCount);
    }
}
