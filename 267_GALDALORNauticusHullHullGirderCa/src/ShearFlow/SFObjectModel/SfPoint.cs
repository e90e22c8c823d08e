/*
 * Holds one sampling point on a cross-section curve for shear-flow and warping work: its Y/Z
 * position, curve distance, plate thickness data and the length and area step taken since the
 * previous point. The detailed constructor derives that step from the previous point it is given
 * and links back to it through PreviousShearFlowPoint, so points are built in order along the
 * curve. Later stages store their results on the point, such as open-section and total shear
 * flows, torsional flows and warping values. Slope reads the back link to give the direction of
 * the last step in the Y-Z plane.
 */
using System;
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfPoint
    {
        public SfPoint()
        {
            Init();
        }

        /// <summary>
        /// pos is always read; midPt is read whenever plate is non-null and the point is not a
        /// stiffener point; stiff must be non-null when stiffFlag is 2 and prevSfPt is non-null.
        /// </summary>
        public SfPoint(SfLengthValue curveDist, SfPoint pos, SfPoint midPt, SfStiffener stiff, SfPlate plate,
            SfPoint prevSfPt, int pointNo, int plateNo, int stiffFlag, int edgeFlag, SfFractionValue shearEfficiency)
        {
            // Init runs first so that the early return for a null plate leaves every step, flow
            // and link value at zero or null.
            Init();
            PosY = pos.PosY;
            PosZ = pos.PosZ;
            CurveDistance = curveDist;
            PtNo = pointNo;
            PlatePartNo = plateNo;

            if (plate != null)
            {
                // Scaling by the shear efficiency gives the thickness that carries shear, e.g.
                // 0.012 m average thickness at efficiency 0.8 gives 0.0096 m.
                EffectivePlateThickness = plate.AverageThickness * shearEfficiency.FractionValue;
                PlateThicknessForStressCalc = plate.PlatePartThickness;
                PlateThicknessForReports = plate.PlateThicknessForReport;
                ScriptId = plate.ScriptId;
                IsInsideCutOut = plate.IsCutOutPart;
                PlateNo = plate.ParentPlateNumber;
            }
            else
            {
                ScriptId = "";
                // A point with no plate keeps StepLength, StepArea and the mid point at zero, both
                // flags false and no link to the previous point.
                return;
            }

            // Any non-zero flag counts as true here, but the value 2 in stiffFlag also picks the
            // stiffener branch below.
            StiffAtPoint = stiffFlag != 0;
            EdgeAtPoint = edgeFlag != 0;

            if (prevSfPt != null)
            {
                // A stiffener point has no length of its own: its whole scaled stiffener area is
                // lumped at the point, and the area centre is taken at the stiffener root.
                if (stiffFlag == 2)
                {
                    StepLength = 0.0;
                    StepArea = stiff.StiffArea * shearEfficiency.FractionValue;
                    Ym = stiff.RootPositionY;
                    Zm = stiff.RootPositionZ;
                }
                else
                {
                    // Example: curve distances 2.0 and 2.5, average thickness 0.012 and efficiency
                    // 0.8 give StepLength 0.5 and StepArea 0.5 * 0.012 * 0.8 = 0.0048.
                    StepLength = Math.Abs(curveDist - prevSfPt.CurveDistance);
                    StepArea = StepLength * plate.AverageThickness * shearEfficiency.FractionValue;
                    Ym = midPt.PosY;
                    Zm = midPt.PosZ;
                }
            }
            else
            {
                // The first point of a run starts the sums, so it adds no length or area, though
                // it still records the mid point.
                StepLength = 0.0;
                StepArea = 0.0;
                Ym = midPt.PosY;
                Zm = midPt.PosZ;
            }

            PreviousShearFlowPoint = prevSfPt;
        }

        public SfLengthValue PosY { get; set; }
        public SfLengthValue PosZ { get; set; }
        public SfLengthValue CurveDistance { get; set; }
        public SfLengthValue DistOnPlate { get; set; }
        public int PtNo { get; set; }

        /// <summary>
        /// Direction of the step from the previous point to this one, from the signs of dY and dZ;
        /// a point without a previous point has slope 0.
        /// </summary>
        public SfAngleValue Slope
        {
            get
            {
                if (PreviousShearFlowPoint != null)
                {
                    double alfa = 0.0;
                    double dYSlope = PosY - PreviousShearFlowPoint.PosY;
                    double dZSlope = PosZ - PreviousShearFlowPoint.PosZ;
                    // Positive dY gives atan(dZ/dY) in (-pi/2, pi/2); negative dY gives pi -
                    // atan(dZ/|dY|), e.g. a step of (-1, 1) gives 3pi/4; a near-zero dY gives
                    // +pi/2 or -pi/2 by the sign of dZ, and a step of near-zero length gives 0.
                    if (dYSlope > 0.000001)
                        alfa = Math.Atan(dZSlope / dYSlope);
                    else if (dYSlope < -0.000001)
                        alfa = Math.PI - Math.Atan(dZSlope / Math.Abs(dYSlope));
                    else if (Math.Abs(dZSlope) > 0.000001)
                        alfa = Math.PI / 2.0 * Math.Abs(dZSlope) / dZSlope;
                    // Snaps tiny angles to exactly zero so that near-horizontal steps compare
                    // equal to 0.
                    if (Math.Abs(alfa) < 0.000001)
                        alfa = 0.0;
                    return alfa;
                }
                else
                    return 0.0;
            }
        }

        public double PlatePartNo { get; set; }
        public int PlateNo { get; set; }
        public string ScriptId { get; set; }
        public SfLengthValue EffectivePlateThickness { get; set; }
        public SfLengthValue PlateThicknessForStressCalc { get; internal set; }
        public SfLengthValue PlateThicknessForReports { get; internal set; }
        public double StiffNo { get; set; }
        public bool StiffAtPoint { get; set; }
        public bool EdgeAtPoint { get; set; }
        public bool IsInsideCutOut { get; set; }
        public SfLengthValue StepLength { get; set; }
        public SfAreaValue StepArea { get; set; }
        public SfLengthValue Ym { get; set; }
        public SfLengthValue Zm { get; set; }
        public int CalcDir { get; set; }

        /// <summary>
        /// Backing value for QoFy1; the open-section flow is kept apart from QFy1, which the setter
        /// below also writes.
        /// </summary>
        private SfShearFlowValue shearInOpenSlittedSectionFy1 = 0.0;

        public SfShearFlowValue QoFy1
        {
            get => shearInOpenSlittedSectionFy1;
            // Writing the open-section flow also resets QFy1 to the same value, so any correction
            // to QFy1 must be written after QoFy1, or it is lost.
            set
            {
                shearInOpenSlittedSectionFy1 = value;
                QFy1 = value;
            }
        }

        private SfShearFlowValue shearInOpenSlittedSectionFz1 = 0.0;

        public SfShearFlowValue QoFz1
        {
            get => shearInOpenSlittedSectionFz1;
            // Reads the open-section flow only; QFz1 may since have been changed on its own.
            set
            {
                // As with QoFy1, this also resets QFz1, so the order of writes matters.
                shearInOpenSlittedSectionFz1 = value;
                QFz1 = value;
            }
        }

        public SfShearFlowValue QFy1 { get; set; }
        public SfShearFlowValue QFz1 { get; set; }
        public SfShearFlowValue Qt1 { get; set; }
        public SfShearFlowValue Qts { get; set; }
        public SfShearFlowValue Qw1 { get; set; }
        public SfAreaValue UnitWarping { get; set; }
        public SfAreaValue OpenOmega { get; set; }
        public SfInertiaValue OpenSwi { get; set; }
        public SfInertiaValue StaticSectorialMoment { get; set; }
        public SfPoint PreviousShearFlowPoint { get; set; }

        public override string ToString()
        {
            return $"SfPoint, Iw = {UnitWarping.ValueInSquareCentimeter} [cm2],  Pos = {(string)PosY}, {(string)PosZ} Mid = {(string)Ym}, {(string)Zm}";
        }

        /// <summary>
        /// Resets the position, step, flag, flow and warping values and the back link; the plate
        /// thickness values for stress and reports, ScriptId, PlateNo and IsInsideCutOut are not
        /// set here.
        /// </summary>
        private void Init()
        {
            PosY = 0.0;
            PosZ = 0.0;
            CurveDistance = 0.0;
            DistOnPlate = 0.0;
            PtNo = 0;
            PlatePartNo = 0.0;
            StiffNo = 0.0;
            StiffAtPoint = false;
            EdgeAtPoint = false;
            EffectivePlateThickness = 0.0;
            StepLength = 0.0;
            StepArea = 0.0;
            Ym = 0.0;
            Zm = 0.0;
            CalcDir = 0;
            QoFy1 = 0.0;
            QoFz1 = 0.0;
            QFy1 = 0.0;
            QFz1 = 0.0;
            Qt1 = 0.0;
            Qts = 0.0;
            Qw1 = 0.0;
            UnitWarping = 0.0;
            OpenOmega = 0.0;
            OpenSwi = 0.0;
            StaticSectorialMoment = 0.0;
            PreviousShearFlowPoint = null;
        }
    }
}
