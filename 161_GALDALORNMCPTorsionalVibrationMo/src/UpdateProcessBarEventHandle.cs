/*
 * Progress callback signature taking a maximum and a current value, so a receiver can show
 * currentValue out of maxValue; for example, 30 of 120 is a quarter done.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.ShaftFatigue.Solver;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Exception;
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;

namespace GALDALOR.NMCP.TorsionalVibration.Model
{
    public delegate void UpdateProcessBarEventHandle(int maxValue, int currentValue);
}
