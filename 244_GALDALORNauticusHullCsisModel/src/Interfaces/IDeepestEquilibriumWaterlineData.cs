/*
 * Five read-only damage waterline values across the ship's width: port side, port mid, centreline,
 * starboard mid and starboard side.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{
    public interface IDeepestEquilibriumWaterlineData
    {
        double DamageWaterlinePortSide { get; }
        double DamageWaterlinePortMid { get; }
        double DamageWaterlineCL { get; }
        double DamageWaterlineStbMid { get; }
        double DamageWaterlineStbSide { get; }
    }
}
