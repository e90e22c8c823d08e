/*
 * Chooses the draught used for the vertical wave bending moment. A fatigue assessment of a
 * container carrier uses Td, and a fatigue assessment in ballast or heavy ballast uses Tma. Every
 * other case uses the scantling draught T.
 */
namespace GALDALOR.ShipRules.GALRETO;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using System;
using static System.Math;

public class DraughtProvider
{
    private readonly Ship _ship;
    public DraughtProvider(Ship ship)
    {
        _ship = ship;
    }

    public double GetDraughtForVerticalWaveBendingMoment(AssessmentTypeEnum assessmentType, LoadingConditionEnum loadingCondition)
    {
        bool isFatigue = assessmentType == AssessmentTypeEnum.Fatigue;
        bool isAnyTypeOfBallast = loadingCondition == LoadingConditionEnum.Ballast || loadingCondition == LoadingConditionEnum.HeavyBallast;
        if (isFatigue)
        {
            // The container check comes first, so a container carrier in ballast still gets Td.
            if (_ship.ApplicableRules.IsContainerCarrier)
            {
                return _ship.GeneralShipData.Td;
            }
            if (isAnyTypeOfBallast)
            {
                return _ship.GeneralShipData.Tma;
            }
        }
        return _ship.MainDimensions.T;
    }
}
