/*
 * Wraps one computed shear flow point in unit-typed values for outside callers. The internal
 * constructor reads an SfPoint once. It takes each raw number in a fixed unit (metres, radians,
 * newtons per metre, square metres, millimetres) and multiplies it by the matching unit constant,
 * so each stored quantity carries its unit. After construction the object changes only through
 * internal setters. SectorialCoordinate stores nothing of its own and reads back UnitWarping.
 */
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFFacade
{
    public class MShearFlowPoint
    {
        /// <summary>
        /// Every value is read from the SfPoint here, so the wrapper does not follow later changes
        /// to that source point.
        /// </summary>
        internal MShearFlowPoint(SfPoint shearFlowPoint)
        {
            PosY = shearFlowPoint.PosY.ValueInMeter * Length.Meter;
            PosZ = shearFlowPoint.PosZ.ValueInMeter * Length.Meter;
            CurveDistance = shearFlowPoint.CurveDistance.ValueInMeter * Length.Meter;
            DistOnPlate = shearFlowPoint.DistOnPlate.ValueInMeter * Length.Meter;
            PointNo = shearFlowPoint.PtNo;
            PlateNo = shearFlowPoint.PlatePartNo;
            PlateScriptID = shearFlowPoint.ScriptId;
            Slope = shearFlowPoint.Slope.ValueInRadians * Angle.Radian;
            // Force per length is rebuilt as newtons over metres; for example, a raw 250 N/m
            // becomes 250 * Newton / Meter.
            UnitShearForceForFy = shearFlowPoint.QFy1.ValueInNewtonOnMeter * Force.Newton / Length.Meter;
            UnitShearForceForFz1 = shearFlowPoint.QFz1.ValueInNewtonOnMeter * Force.Newton / Length.Meter;
            UnitShearForceForTorsion1 = shearFlowPoint.Qt1.ValueInNewtonOnMeter * Force.Newton / Length.Meter;
            
            UnitShearForceForRestrainedWarping1 = shearFlowPoint.Qw1.ValueInNewtonOnMeter * Force.Newton / Length.Meter;
            UnitWarping = shearFlowPoint.UnitWarping.ValueInSquareMeter * Area.MeterSquared;
            // The source gives the static sectorial moment as a bare number rather than a unit
            // quantity, so it is cast to double and taken as metres to the fourth.
            StaticSectorialMoment = (double)shearFlowPoint.StaticSectorialMoment * SecondMomentOfArea.MeterTotheFourth;
            // Thickness goes out and back in millimetres while the other lengths go through
            // metres; either way the physical size is the same.
            EffectivePlateThickness = shearFlowPoint.PlateThicknessForStressCalc.ValueInMillimeter * Length.Millimeter;
        }
        public Length PosY { get; internal set; }
        public Length PosZ { get; internal set; }
        public Length CurveDistance { get; internal set; }
        public Length DistOnPlate { get; internal set; }
        public int PointNo { get; internal set; }
        public Angle Slope { get; internal set; }
        public double PlateNo { get; internal set; }
        public string PlateScriptID { get; internal set; }
        /// <summary>
        /// Unit shear force for Fy
        /// </summary>
        public ForcePerUnitLength UnitShearForceForFy { get; internal set; }

        public ForcePerUnitLength UnitShearForceForFz1 { get; internal set; }

        /// <summary>
        /// Unit shear force for torsional moment Mx
        /// </summary>
        public ForcePerUnitLength UnitShearForceForTorsion1 { get; internal set; }


        public ForcePerUnitLength UnitShearForceForRestrainedWarping1 { get; internal set; }

        public Area UnitWarping { get; internal set; }

        public Length EffectivePlateThickness { get; internal set; }

        /// <summary>
        /// Another name for UnitWarping: it returns whatever UnitWarping holds at the time of the
        /// call.
        /// </summary>
        public Area SectorialCoordinate
        {
            get
            {
                return UnitWarping;
            }
        }
        public SecondMomentOfArea StaticSectorialMoment { get; internal set; }
    }
}
