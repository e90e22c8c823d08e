/*
 * Declares a static Read method that takes a file path and is typed to return a list of
 * WasimResponseResults.
 */
namespace GALDALOR.HydroD.Analysis;

using System.Collections.Generic;
using QuantityTypes;

internal static class WasimMotionResultsReader
{
    public static List<WasimResponseResults> Read(string filePath)
    {
        return null;
    }
}
