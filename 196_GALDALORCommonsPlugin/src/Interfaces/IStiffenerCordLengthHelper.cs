/*
 * Declares two chord-length calculations from a start Y and Z over X values, holding Z or Y
 * constant. Each returns a success bool and gives the lengths out.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IStiffenerCordLengthHelper
    {
        bool GetChordLength_ConstantZ(double startY, double startZ, List<double> xVals, out List<double> coordLengths);
        bool GetChordLength_ConstantY(double startY, double startZ, List<double> xVals, out List<double> coordLengths);
    }
}
