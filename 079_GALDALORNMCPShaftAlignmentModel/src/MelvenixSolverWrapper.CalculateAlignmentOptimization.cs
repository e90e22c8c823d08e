/*
 * Chooses vertical offsets for bearings 2 to n by linear programming. The reaction at bearing 1 is
 * minimized while bearing and group loads, shaft slopes, thrust flange load diagrams and
 * line-bearing collinearity stay within their limits. The reaction influence matrix, RinBase and
 * the section data from the basic solver give each constrained quantity as a base value plus a
 * linear function of the offsets, and each check turns into OptimizationConstraint rows. Input
 * errors are all logged before one failure return. The rows, objective and bounds go to lp_solve,
 * and feasibility is read from its output file. A feasible result is written as an XML summary,
 * applied to the solver's gap nodes and re-analysed, with vertical plane results written when both
 * solvers converged.
 */
using GALDALOR.Brix.Units;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using GALDALOR.NMCP.ShaftAlignment.SolverCommon;
using GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver;
using GALDALOR.NMCP.ShaftAlignment.Solver;
using Force = GALDALOR.Brix.Units.Force;
using DoubleHelper = GALDALOR.NMCP.ShaftAlignment.Solver.DoubleHelper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GALDALOR.NMCP.Common.Core;
using static lpsolve;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public partial class MelvenixSolverWrapper
    {
        /// <summary>
        /// Runs only when OptimizeOffsets is set on the current condition _oc. Failures found
        /// before the solve log and return without touching the gap nodes. A failed
        /// fea.Initialize() after the solve returns after the gap nodes have already been
        /// overwritten with the optimized centres.
        /// </summary>
        private void CalculateAlignmentOptimization()
        {
            #region Offset optimization
            if (_oc.OptimizeOffsets)
            {
                #region Calculate reaction influence matrix for optimization
                // The reaction influence matrix is built from the basic solver before the 2D and
                // offset-limit checks, so it is computed even when those checks then abort the
                // optimization.
                BeamFiniteElementAnalysis fea = _alignmentBasicSolver; 

                // Each row of matrixRIN is a bearing and each column a bearing offset. Column 0
                // (bearing 1) is never used as a variable: every row below takes columns 1 to
                // bearingCount-1, which line up with the LP columns.
                Matrix matrixRIN = CalculateRIN(fea, true);
                #endregion Calculate reaction influence matrix for optimization

                #region Check if the shafting is two-dimension
                // The LP has one offset variable per bearing in the vertical plane only, so
                // shafting with horizontal offsets or external loads is rejected before any
                // constraint is built.
                if (!_is2DShaftAlignment)
                {
                    _logger.Log("Optimization cannot be calculated for shafting with horizontal bearing offsets or/and external loads.", LogCategory.Error);
                    _logger.Log("Optimization fails.", LogCategory.Error);
                    return;
                }
                #endregion Check if the shafting is two-dimension

                #region Check if any bearing has offset limitations
                if (!_dataModel.HasBearingOffsetLimits())
                {
                    _logger.Log("No bearing has offset limitations.", LogCategory.Error);
                    _logger.Log("Optimization fails.", LogCategory.Error);
                    return;
                }
                #endregion Check if any bearing has offset limitations

                #region Calculate maneuver reference offset
                // Per-bearing vertical reference: correction plus thermal expansion plus hull
                // deflection, minus half of clearance plus wear. For example, thermal 0.2 mm,
                // deflection 0.1 mm, clearance 0.6 mm and no wear or correction give 0.3 - 0.3 = 0
                // mm.
                int bearingCount = _dataModel.Bearings.Count;
                DenseMatrix refVerManyRes = new DenseMatrix(bearingCount, 1);

                for (int i = 0; i < bearingCount; ++i)
                {
                    Bearing bi = _dataModel.Bearings[i];
                    // Clearance is taken as zero when vertical offsets are measured from the shaft
                    // centre, so only wear is halved in that case.
                    double clearance_i = _dataModel.UseShaftCenterAsBearingVerticalOffsetRef ? 0.0 : bi.Clearance.ConvertTo(Length.Meter);
                    double wear_i = 0.0;
                    double thermalExpansion_i = 0.0;
                    double deflection_i = 0.0;
                    double vertOffsetCorrection_i = 0.0;
                    // Without conditional input for _oc, wear, thermal expansion, deflection and
                    // correction all stay zero, and the reference reduces to minus half the
                    // clearance.
                    if (bi.HasConditionalInput(_oc))
                    {
                        wear_i = bi.conditionalInput[bi.ConditionalInputIndex(_oc)].Wear.ConvertTo(Length.Meter);
                        thermalExpansion_i = bi.conditionalInput[bi.ConditionalInputIndex(_oc)].ThermalExpansionVertical.ConvertTo(Length.Meter);
                        deflection_i = bi.conditionalInput[bi.ConditionalInputIndex(_oc)].HullDeflection.ConvertTo(Length.Meter);
                        vertOffsetCorrection_i = bi.conditionalInput[bi.ConditionalInputIndex(_oc)].VerticalOffsetCorrection.ConvertTo(Length.Meter);
                    }

                    refVerManyRes[i, 0] = (vertOffsetCorrection_i + thermalExpansion_i + deflection_i - 0.5 * (clearance_i + wear_i));
                }

                // Bearing 1 is the datum. refVer_1 is its reference and b1Diff is its fixed input
                // offset. Neither is a variable of the LP.
                double refVer_1 = refVerManyRes[0, 0];
                double b1Diff = _dataModel.Bearings[0].OffsetVertical.ConvertTo(Length.Meter);
                DenseMatrix y_store = new DenseMatrix(bearingCount, 1);

                // y_store holds each reference relative to bearing 1, so y_store[0] is always 0.
                // With references 0, 0.1 and -0.2 mm, y_store becomes 0, 0.1 and -0.2 mm. With
                // references 0.05 and 0.15 mm, it becomes 0 and 0.1 mm.
                for (int i = 0; i < bearingCount; i++)
                {
                    y_store[i, 0] = refVerManyRes[i, 0] - refVer_1;
                }
                #endregion Calculate maneuver reference offset

                #region Set offset constraints
                // legalCheck collects every input error so that all of them are logged. Once it
                // turns false, no more pressure rows are added, but the later checks still run and
                // log before the single return.
                bool legalCheck = true;
                List<OptimizationConstraint> opKList = new List<OptimizationConstraint>();

                // Called before any row that reads SectionDataBase, which the slope and flange
                // constraints below index by element position.
                CalculateSectionDataBase(_alignmentBasicSolver);

                // At least two bearings are needed, because bearing 1 is fixed and the LP has
                // bearingCount - 1 columns. With one bearing there would be no variable to
                // optimize.
                if (bearingCount > 1)
                {
                    for (int i = 0; i < bearingCount; ++i)
                    {
                        Bearing bi = _dataModel.Bearings[i];

                        #region Set pressure constraints
                        // The pressure limits are validated only when SetPressureLimits is true.
                        // Limits that are not set are never checked or used.
                        if (bi.SetPressureLimits)
                        {
                            if (bi.MinPressure.Amount < 0)
                            {
                                legalCheck = false;
                                _logger.Log("MinPressure of Bearing " + bi.Index.ToString(CultureInfo.InvariantCulture) + " cannot be less than zero.", LogCategory.Error);
                            }

                            if (bi.MaxPressure.Amount < 0)
                            {
                                legalCheck = false;
                                _logger.Log("MaxPressure of Bearing " + bi.Index.ToString(CultureInfo.InvariantCulture) + " cannot be less than zero.", LogCategory.Error);
                            }

                            // The quantities are compared directly, so a minimum above the maximum
                            // is reported even when both are non-negative.
                            if (bi.MinPressure > bi.MaxPressure)
                            {
                                legalCheck = false;
                                _logger.Log("MinPressure of Bearing " + bi.Index.ToString(CultureInfo.InvariantCulture) + " is greater than MaxPressure.", LogCategory.Error);
                            }
                        }
                        #endregion Set pressure constraints
                        #region Set offset constraints
                        // Offset limits of bearing 1 are not checked, because its offset is fixed
                        // at b1Diff and has no LP column.
                        if (i > 0)
                        {
                            if (bi.SetOffsetLimits && bi.MinOffsetVertical > bi.MaxOffsetVertical)
                            {
                                legalCheck = false;
                                _logger.Log("MinOffsetVertical of Bearing " + bi.Index.ToString(CultureInfo.InvariantCulture) + " is greater than MaxOffsetVertical.", LogCategory.Error);
                            }
                        }
                        #endregion Set offset constraints

                        if (legalCheck)
                        {
                            // Every bearing gets a lower-bound row: predicted reaction >= min
                            // pressure times projected area. For bearings in a group, or without
                            // pressure limits, the bound becomes 0, so the row only keeps the
                            // reaction non-negative.
                            int k = i;

                            double c1 = bi.MinPressure.ConvertTo(Pressure.Pa)*bi.AreaProjected.ConvertTo(Area.MeterSquared);
                            if (bi.Group != 0 || !bi.SetPressureLimits)
                                c1 = 0.0;

                            // The left side is row k of matrixRIN over the offset columns, and the
                            // predicted reaction is that row times the offsets plus RinBase[k, 0].
                            OptimizationConstraint lessPkg102 = new OptimizationConstraint
                            {
                                ConstraintType = lpsolve_constr_types.GE,
                                LeftSide = matrixRIN.SubMatrix(k, 1, 1, bearingCount - 1) as Matrix
                            };

                            // Moving the base reaction to the right side leaves only the offset
                            // terms on the left. For example, a limit of 5000 N with RinBase 3000
                            // N gives row·x >= 2000 N.
                            c1 -= RinBase[k, 0];

                            lessPkg102.RightSide = c1;

                            opKList.Add(lessPkg102);

                            // An upper load row is added only for ungrouped bearings with pressure
                            // limits. Grouped bearings are bounded through their group's sum rows
                            // below.
                            if (bi.Group == 0 && bi.SetPressureLimits)
                            {
                                double c2 = bi.MaxPressure.ConvertTo(Pressure.Pa) * bi.AreaProjected.ConvertTo(Area.MeterSquared);

                                OptimizationConstraint lessPkg103 = new OptimizationConstraint
                                {
                                    ConstraintType = lpsolve_constr_types.LE,
                                    LeftSide = matrixRIN.SubMatrix(k, 1, 1, bearingCount - 1) as Matrix
                                };

                                c2 -= RinBase[k, 0];

                                lessPkg103.RightSide = c2;

                                opKList.Add(lessPkg103);
                            }
                        }
                    }

                    #region Bearing group constraints
                    // For each group with pressure limits, the influence rows and base reactions
                    // of its bearings are summed. This bounds the total group reaction by the
                    // group pressure range times the group projected area, as a pair of GE and LE
                    // rows.
                    foreach (BearingGroup group in _dataModel.BearingGroups)
                    {
                        if (group.SetPressureLimits)
                        {
                            double groupLowerLimitc1 = group.MinPressure.ConvertTo(Pressure.Pa) * group.AreaProjected.ConvertTo(Area.MeterSquared);
                            double groupUpperLimitc1 = group.MaxPressure.ConvertTo(Pressure.Pa) * group.AreaProjected.ConvertTo(Area.MeterSquared);

                            OptimizationConstraint sumBearingInGroupGEc1 = new OptimizationConstraint
                            {
                                ConstraintType = lpsolve_constr_types.GE,
                                LeftSide = new DenseMatrix(1, bearingCount - 1),
                                RightSide = groupLowerLimitc1
                            };

                            OptimizationConstraint sumBearingInGroupLEc1 = new OptimizationConstraint
                            {
                                ConstraintType = lpsolve_constr_types.LE,
                                LeftSide = new DenseMatrix(1, bearingCount - 1),
                                RightSide = groupUpperLimitc1
                            };

                            foreach (Bearing b in group.Bearings)
                            {
                                // The matrix row is found by the bearing's position in
                                // _dataModel.Bearings, not by its Index property.
                                int j = _dataModel.Bearings.IndexOf(b);

                                for (int i = 0; i < bearingCount - 1; i++)
                                {
                                    // Column i of the group row takes matrixRIN column i + 1,
                                    // skipping bearing 1's column, as in the single-bearing rows.
                                    sumBearingInGroupGEc1.LeftSide[0, i] = sumBearingInGroupGEc1.LeftSide[0, i] + matrixRIN[j, i + 1];
                                    sumBearingInGroupLEc1.LeftSide[0, i] = sumBearingInGroupLEc1.LeftSide[0, i] + matrixRIN[j, i + 1];
                                }

                                // Each member's base reaction is subtracted from both limits. For
                                // example, a 20000 N lower limit with base reactions of 6000 and
                                // 7000 N leaves 7000 N for the summed offset terms.
                                sumBearingInGroupGEc1.RightSide = sumBearingInGroupGEc1.RightSide - RinBase[j, 0];
                                sumBearingInGroupLEc1.RightSide = sumBearingInGroupLEc1.RightSide - RinBase[j, 0];
                            }

                            opKList.Add(sumBearingInGroupGEc1);
                            opKList.Add(sumBearingInGroupLEc1);
                        }
                    }
                    #endregion Bearing group constraints
                }
                else
                {
                    legalCheck = false;
                    _logger.Log("There are less than two bearings.", LogCategory.Error);
                }

                // Only the last flange visited with SetFlangeLimits is remembered here, together
                // with its weight. That flange alone drives the flange diagram output after the
                // re-analysis.
                bool hasFlangeLimits = false;
                Flange limitedFlange = null;
                double flangeWeightOnTrulyVert = 0.0;

                //Slope constraints
                foreach (Shaft sh in _dataModel.Elements)
                {
                    #region Set slope constraints
                    // The slope limit is turned into a bound on the change of section row 0 across
                    // element k. The values at sections 2k and 2k + 1 are the start and the end of
                    // that element in ElementsByPosition order.
                    if (sh.SetSlopeLimits)
                    {
                        int k = _dataModel.ElementsByPosition.IndexOf(sh);

                        double L_k = sh.Length.ConvertTo(Length.Meter);
                        // MaxSlope is divided by 1000 before being multiplied by the element
                        // length. A limit of 0.3 on a 2 m element allows a change of 0.0003 * 2 =
                        // 0.0006 in that row.
                        double maxSlope_k = sh.MaxSlope / 1000.0;
                        double secDataBase2k = SectionDataBase[2 * k][0, 0];
                        double secDataBase2kp1 = SectionDataBase[2 * k + 1][0, 0];
                        Matrix<double> A2k_iMat = _dataModel.SectionDataInfluenceNumber[2 * k].SubMatrix(0, 1, 1, bearingCount - 1);
                        Matrix<double> A2kp1_iMat = _dataModel.SectionDataInfluenceNumber[2 * k + 1].SubMatrix(0, 1, 1, bearingCount - 1);

                        // The row reads (end influence - start influence)·x <= maxSlope*L + start
                        // base - end base, which is end value - start value <= maxSlope*L. Only
                        // this LE row is added, so only that direction of change is bounded.
                        OptimizationConstraint less2 = new OptimizationConstraint
                        {
                            ConstraintType = lpsolve_constr_types.LE,
                            LeftSide = (A2kp1_iMat - A2k_iMat) as Matrix,
                            RightSide = maxSlope_k * L_k + secDataBase2k - secDataBase2kp1
                        };
                        opKList.Add(less2);
                    }
                    #endregion Set slope constraints

                    #region Set strength constraints
                    // The strength constraints keep the flange's moment–force point inside a
                    // convex polygon given by 4 or 5 user points. There is one LE row per edge.
                    if (sh is Flange)
                    {
                        Flange fl = sh as Flange;

                        if (fl.SetFlangeLimits)
                        {
                            hasFlangeLimits = true;
                            limitedFlange = fl;
                            // The turning wheel weight is converted to a force with
                            // BeamFiniteElementAnalysis.G. It shifts the vertical force in every
                            // edge row and in the reported flange point.
                            flangeWeightOnTrulyVert = fl.WeightOfTurningWheel.Amount * BeamFiniteElementAnalysis.G;
                            string numberOfPoints = fl.NumberOfPoints;

                            List<double[]> flangeDiagram = new List<double[]>();

                            int k = _dataModel.ElementsByPosition.IndexOf(sh);
                            int k2 = 2 * k;

                            // NumberOfPoints is compared as a string. Any value other than "4" or
                            // "5" adds no flange rows and raises no error.
                            if (numberOfPoints == "4")
                            {
                                double[] flangeDiagram1 = {
                                    fl.BendingMoment1.ConvertTo(MomentOfForce.NewtonMeter), fl.ShearForce1.ConvertTo(Force.Newton) };
                                flangeDiagram.Add(flangeDiagram1);
                                double[] flangeDiagram2 = {
                                    fl.BendingMoment2.ConvertTo(MomentOfForce.NewtonMeter), fl.ShearForce2.ConvertTo(Force.Newton) };
                                flangeDiagram.Add(flangeDiagram2);
                                double[] flangeDiagram3 = {
                                    fl.BendingMoment3.ConvertTo(MomentOfForce.NewtonMeter), fl.ShearForce3.ConvertTo(Force.Newton) };
                                flangeDiagram.Add(flangeDiagram3);
                                double[] flangeDiagram4 = {
                                    fl.BendingMoment4.ConvertTo(MomentOfForce.NewtonMeter), fl.ShearForce4.ConvertTo(Force.Newton) };
                                flangeDiagram.Add(flangeDiagram4);

                                // The self-join counts ordered pairs of equal points, including
                                // each point with itself. Four distinct points give 4, one
                                // duplicated pair gives 6 (still accepted), and two duplicated
                                // pairs or a triple give 8 or more and are rejected.
                                if (flangeDiagram
                                    .SelectMany(point => flangeDiagram, (point, tempPoint) => new { point, tempPoint })
                                    .Where(b => DoubleHelper.AreEqual(b.point[0], b.tempPoint[0]) && DoubleHelper.AreEqual(b.point[1], b.tempPoint[1]))
                                    .Select(b => b.point).Count() > 6)
                                {
                                    legalCheck = false;
                                    _logger.Log("There are too many same points of thrust flange diagram (" + fl.Name + ").", LogCategory.Error);
                                }
                                else
                                {
                                    // det is the cross product (P1 - P2) × (P3 - P2) at vertex 2,
                                    // and det12, det23 and det34 do the same at vertices 3, 4 and
                                    // 1. For the clockwise square (0,1), (1,1), (1,0), (0,0) every
                                    // value is +1.
                                    double det1 = flangeDiagram1[0] - flangeDiagram2[0];
                                    double det2 = flangeDiagram1[1] - flangeDiagram2[1];
                                    double det3 = flangeDiagram3[0] - flangeDiagram2[0];
                                    double det4 = flangeDiagram3[1] - flangeDiagram2[1];
                                    double det = det1 * det4 - det2 * det3;

                                    det1 = flangeDiagram2[0] - flangeDiagram3[0];
                                    det2 = flangeDiagram2[1] - flangeDiagram3[1];
                                    det3 = flangeDiagram4[0] - flangeDiagram3[0];
                                    det4 = flangeDiagram4[1] - flangeDiagram3[1];
                                    double det12 = det1 * det4 - det2 * det3;

                                    det1 = flangeDiagram3[0] - flangeDiagram4[0];
                                    det2 = flangeDiagram3[1] - flangeDiagram4[1];
                                    det3 = flangeDiagram1[0] - flangeDiagram4[0];
                                    det4 = flangeDiagram1[1] - flangeDiagram4[1];
                                    double det23 = det1 * det4 - det2 * det3;

                                    det1 = flangeDiagram4[0] - flangeDiagram1[0];
                                    det2 = flangeDiagram4[1] - flangeDiagram1[1];
                                    det3 = flangeDiagram2[0] - flangeDiagram1[0];
                                    det4 = flangeDiagram2[1] - flangeDiagram1[1];
                                    double det34 = det1 * det4 - det2 * det3;

                                    // All four cross products must be strictly positive. A
                                    // counter-clockwise order, a reflex vertex, three collinear
                                    // points or any repeated vertex makes at least one of them
                                    // zero or negative.
                                    if (det <= 0 || det12 <= 0 || det23 <= 0 || det34 <= 0)
                                    {
                                        legalCheck = false;
                                        _logger.Log("Thrust flange diagram must be a convex quadrilateral and inputted in a clock-wise sequence (" + fl.Name + ").", LogCategory.Error);
                                    }
                                    else
                                    {
                                        // Edge 1→2 as a unit direction (cos, sin) in the
                                        // moment–force plane. Here det1/det2 are the moment/force
                                        // of the start point and det3/det4 those of the end point.
                                        det1 = fl.BendingMoment1.ConvertTo(MomentOfForce.NewtonMeter);
                                        det3 = fl.BendingMoment2.ConvertTo(MomentOfForce.NewtonMeter);
                                        det2 = fl.ShearForce1.ConvertTo(Force.Newton);
                                        det4 = fl.ShearForce2.ConvertTo(Force.Newton);
                                        double lengthOfLine12 = Math.Pow(Math.Pow(det3 - det1, 2) + Math.Pow(det4 - det2, 2), 0.5);
                                        // The length test guards the division. An edge of zero
                                        // length adds no row.
                                        if(lengthOfLine12 > 0.0)
                                        {
                                            double cosAngleOfLine1 = (det3 - det1) / lengthOfLine12;
                                            double sinAngleOfLine1 = (det4 - det2) / lengthOfLine12;
                                            // The flange point is taken at section 2k: moment M =
                                            // row 3 base + row 3 influence·x, and vertical force V
                                            // = flange weight - (row 2 base + row 2 influence·x).
                                            // This is the same form as fv and fb in the flange
                                            // output.
                                            double sectionData_2k4 = SectionDataBase[k2][3, 0];
                                            Matrix<double> influenceNumber_2k4 = _dataModel.SectionDataInfluenceNumber[k2].SubMatrix(3, 1, 1, bearingCount - 1);
                                            double sectionData_2k3 = SectionDataBase[k2][2, 0];
                                            Matrix<double> influenceNumber_2k3 = _dataModel.SectionDataInfluenceNumber[k2].SubMatrix(2, 1, 1, bearingCount - 1);
                                            // The row rearranges to cos*(V - V1) - sin*(M - M1) <=
                                            // 0, so the point stays on the right of the directed
                                            // edge, which is the inside for a clockwise polygon.
                                            // For edge (-100, 500)→(100, 500), cos = 1 and sin =
                                            // 0, which gives V <= 500.
                                            OptimizationConstraint constraint1 = new OptimizationConstraint
                                            {
                                                LeftSide = (-sinAngleOfLine1 * influenceNumber_2k4 - cosAngleOfLine1 * influenceNumber_2k3)
                                                as Matrix,
                                                ConstraintType = lpsolve_constr_types.LE,
                                                RightSide = -sinAngleOfLine1 * (det1 - sectionData_2k4) + cosAngleOfLine1 * (det2 + sectionData_2k3 - flangeWeightOnTrulyVert)
                                            };
                                            opKList.Add(constraint1);
                                        }

                                        // Same row for edge 2→3, with its own direction and start
                                        // point.
                                        det1 = fl.BendingMoment2.ConvertTo(MomentOfForce.NewtonMeter);
                                        det3 = fl.BendingMoment3.ConvertTo(MomentOfForce.NewtonMeter);
                                        det2 = fl.ShearForce2.ConvertTo(Force.Newton);
                                        det4 = fl.ShearForce3.ConvertTo(Force.Newton);
                                        double lengthOfLine23 = Math.Pow(Math.Pow(det3 - det1, 2) + Math.Pow(det4 - det2, 2), 0.5);
                                        if (lengthOfLine23 > 0.0)
                                        {
                                            double cosAngleOfLine2 = (det3 - det1) / lengthOfLine23;
                                            double sinAngleOfLine2 = (det4 - det2) / lengthOfLine23;
                                            double sectionData_2k4 = SectionDataBase[k2][3, 0];
                                            Matrix<double> influenceNumber_2k4 = _dataModel.SectionDataInfluenceNumber[k2].SubMatrix(3, 1, 1, bearingCount - 1);
                                            double sectionData_2k3 = SectionDataBase[k2][2, 0];
                                            Matrix<double> influenceNumber_2k3 = _dataModel.SectionDataInfluenceNumber[k2].SubMatrix(2, 1, 1, bearingCount - 1);
                                            OptimizationConstraint constraint2 = new OptimizationConstraint
                                            {
                                                LeftSide = (-sinAngleOfLine2 * influenceNumber_2k4 - cosAngleOfLine2 * influenceNumber_2k3)
                                                as Matrix,
                                                ConstraintType = lpsolve_constr_types.LE,
                                                RightSide = -sinAngleOfLine2 * (det1 - sectionData_2k4) + cosAngleOfLine2 * (det2 + sectionData_2k3 - flangeWeightOnTrulyVert)
                                            };
                                            opKList.Add(constraint2);
                                        }

                                        // Same row for edge 3→4.
                                        det1 = fl.BendingMoment3.ConvertTo(MomentOfForce.NewtonMeter);
                                        det3 = fl.BendingMoment4.ConvertTo(MomentOfForce.NewtonMeter);
                                        det2 = fl.ShearForce3.ConvertTo(Force.Newton);
                                        det4 = fl.ShearForce4.ConvertTo(Force.Newton);
                                        double lengthOfLine34 = Math.Pow(Math.Pow(det3 - det1, 2) + Math.Pow(det4 - det2, 2), 0.5);
                                        if (lengthOfLine34 > 0.0)
                                        {
                                            double cosAngleOfLine3 = (det3 - det1) / lengthOfLine34;
                                            double sinAngleOfLine3 = (det4 - det2) / lengthOfLine34;
                                            double sectionData_2k4 = SectionDataBase[k2][3, 0];
                                            Matrix<double> influenceNumber_2k4 = _dataModel.SectionDataInfluenceNumber[k2].SubMatrix(3, 1, 1, bearingCount - 1);
                                            double sectionData_2k3 = SectionDataBase[k2][2, 0];
                                            Matrix<double> influenceNumber_2k3 = _dataModel.SectionDataInfluenceNumber[k2].SubMatrix(2, 1, 1, bearingCount - 1);
                                            OptimizationConstraint constraint3 = new OptimizationConstraint
                                            {
                                                LeftSide = (-sinAngleOfLine3 * influenceNumber_2k4 - cosAngleOfLine3 * influenceNumber_2k3)
                                                as Matrix,
                                                ConstraintType = lpsolve_constr_types.LE,
                                                RightSide = -sinAngleOfLine3 * (det1 - sectionData_2k4) + cosAngleOfLine3 * (det2 + sectionData_2k3 - flangeWeightOnTrulyVert)
                                            };
                                            opKList.Add(constraint3);
                                        }

                                        // The closing edge 4→1 completes the polygon, so all four
                                        // sides bound the flange point.
                                        det1 = fl.BendingMoment4.ConvertTo(MomentOfForce.NewtonMeter);
                                        det3 = fl.BendingMoment1.ConvertTo(MomentOfForce.NewtonMeter);
                                        det2 = fl.ShearForce4.ConvertTo(Force.Newton);
                                        det4 = fl.ShearForce1.ConvertTo(Force.Newton);
                                        double lengthOfLine41 = Math.Pow(Math.Pow(det3 - det1, 2) + Math.Pow(det4 - det2, 2), 0.5);
                                        if (lengthOfLine41 > 0.0)
                                        {
                                            double cosAngleOfLine4 = (det3 - det1) / lengthOfLine41;
                                            double sinAngleOfLine4 = (det4 - det2) / lengthOfLine41;
                                            double sectionData_2k4 = SectionDataBase[k2][3, 0];
                                            Matrix<double> influenceNumber_2k4 = _dataModel.SectionDataInfluenceNumber[k2].SubMatrix(3, 1, 1, bearingCount - 1);
                                            double sectionData_2k3 = SectionDataBase[k2][2, 0];
                                            Matrix<double> influenceNumber_2k3 = _dataModel.SectionDataInfluenceNumber[k2].SubMatrix(2, 1, 1, bearingCount - 1);
                                            OptimizationConstraint constrain4 = new OptimizationConstraint
                                            {
                                                LeftSide = (-sinAngleOfLine4 * influenceNumber_2k4 - cosAngleOfLine4 * influenceNumber_2k3)
                                                as Matrix,
                                                ConstraintType = lpsolve_constr_types.LE,
                                                RightSide = -sinAngleOfLine4 * (det1 - sectionData_2k4) + cosAngleOfLine4 * (det2 + sectionData_2k3 - flangeWeightOnTrulyVert)
                                            };
                                            opKList.Add(constrain4);
                                        }
                                    }
                                }

                            }
                            else if (numberOfPoints == "5")
                            {
                                // The five-point branch repeats the four-point logic with one more
                                // vertex and one more closing edge.
                                double[] flangeDiagram1 = { fl.BendingMoment1.ConvertTo(MomentOfForce.NewtonMeter), fl.ShearForce1.ConvertTo(Force.Newton) };
                                flangeDiagram.Add(flangeDiagram1);
                                double[] flangeDiagram2 = { fl.BendingMoment2.ConvertTo(MomentOfForce.NewtonMeter), fl.ShearForce2.ConvertTo(Force.Newton) };
                                flangeDiagram.Add(flangeDiagram2);
                                double[] flangeDiagram3 = { fl.BendingMoment3.ConvertTo(MomentOfForce.NewtonMeter), fl.ShearForce3.ConvertTo(Force.Newton) };
                                flangeDiagram.Add(flangeDiagram3);
                                double[] flangeDiagram4 = { fl.BendingMoment4.ConvertTo(MomentOfForce.NewtonMeter), fl.ShearForce4.ConvertTo(Force.Newton) };
                                flangeDiagram.Add(flangeDiagram4);
                                double[] flangeDiagram5 = { fl.BendingMoment5.ConvertTo(MomentOfForce.NewtonMeter), fl.ShearForce5.ConvertTo(Force.Newton) };
                                flangeDiagram.Add(flangeDiagram5);

                                // With five points, distinct input counts 5 and one duplicated
                                // pair counts 7 (still accepted). Any further duplication reaches
                                // at least 9 and is rejected.
                                if (flangeDiagram
                                    .SelectMany(point => flangeDiagram, (point, tempPoint) => new { point, tempPoint })
                                    .Where(b => DoubleHelper.AreEqual(b.point[0], b.tempPoint[0]) && DoubleHelper.AreEqual(b.point[1], b.tempPoint[1]))
                                    .Select(b => b.point).Count() > 7)
                                {
                                    legalCheck = false;
                                    _logger.Log("There are too many same points of thrust flange diagram (" + fl.Name + ").", LogCategory.Error);
                                }
                                else
                                {
                                    // There are five cross products, one per vertex in cyclic
                                    // order. All must be positive for a convex clockwise pentagon.
                                    double det1 = flangeDiagram1[0] - flangeDiagram2[0];
                                    double det2 = flangeDiagram1[1] - flangeDiagram2[1];
                                    double det3 = flangeDiagram3[0] - flangeDiagram2[0];
                                    double det4 = flangeDiagram3[1] - flangeDiagram2[1];
                                    double det = det1 * det4 - det2 * det3;

                                    det1 = flangeDiagram2[0] - flangeDiagram3[0];
                                    det2 = flangeDiagram2[1] - flangeDiagram3[1];
                                    det3 = flangeDiagram4[0] - flangeDiagram3[0];
                                    det4 = flangeDiagram4[1] - flangeDiagram3[1];
                                    double det12 = det1 * det4 - det2 * det3;

                                    det1 = flangeDiagram3[0] - flangeDiagram4[0];
                                    det2 = flangeDiagram3[1] - flangeDiagram4[1];
                                    det3 = flangeDiagram5[0] - flangeDiagram4[0];
                                    det4 = flangeDiagram5[1] - flangeDiagram4[1];
                                    double det23 = det1 * det4 - det2 * det3;

                                    det1 = flangeDiagram4[0] - flangeDiagram5[0];
                                    det2 = flangeDiagram4[1] - flangeDiagram5[1];
                                    det3 = flangeDiagram1[0] - flangeDiagram5[0];
                                    det4 = flangeDiagram1[1] - flangeDiagram5[1];
                                    double det34 = det1 * det4 - det2 * det3;

                                    det1 = flangeDiagram5[0] - flangeDiagram1[0];
                                    det2 = flangeDiagram5[1] - flangeDiagram1[1];
                                    det3 = flangeDiagram2[0] - flangeDiagram1[0];
                                    det4 = flangeDiagram2[1] - flangeDiagram1[1];
                                    double det45 = det1 * det4 - det2 * det3;

                                    // A vertex repeated among five points makes some edge or some
                                    // pair of adjacent edge vectors coincide, so it fails here
                                    // even when the duplicate count above accepted it.
                                    if (det <= 0 || det12 <= 0 || det23 <= 0 || det34 <= 0 || det45 <= 0)
                                    {
                                        legalCheck = false;
                                        _logger.Log("Thrust flange diagram must be a convex quadrilateral and inputted in a clock-wise sequence (" + fl.Name + ").", LogCategory.Error);
                                    }
                                    else
                                    {
                                        // Edge rows for the pentagon follow: 1→2, 2→3, 3→4, 4→5
                                        // and the closing edge 5→1, each with the same
                                        // inside-of-edge form as in the four-point branch.
                                        det1 = fl.BendingMoment1.ConvertTo(MomentOfForce.NewtonMeter);
                                        det3 = fl.BendingMoment2.ConvertTo(MomentOfForce.NewtonMeter);
                                        det2 = fl.ShearForce1.ConvertTo(Force.Newton);
                                        det4 = fl.ShearForce2.ConvertTo(Force.Newton);
                                        double lengthOfLine12 = Math.Pow(Math.Pow(det3 - det1, 2) + Math.Pow(det4 - det2, 2), 0.5);
                                        if(lengthOfLine12 > 0.0)
                                        {
                                            double cosAngleOfLine1 = (det3 - det1) / lengthOfLine12;
                                            double sinAngleOfLine1 = (det4 - det2) / lengthOfLine12;
                                            double sectionData_2k4 = SectionDataBase[k2][3, 0];
                                            Matrix<double> influenceNumber_2k4 = _dataModel.SectionDataInfluenceNumber[k2].SubMatrix(3, 1, 1, bearingCount - 1);
                                            double sectionData_2k3 = SectionDataBase[k2][2, 0];
                                            Matrix<double> influenceNumber_2k3 = _dataModel.SectionDataInfluenceNumber[k2].SubMatrix(2, 1, 1, bearingCount - 1);
                                            OptimizationConstraint constraint1 = new OptimizationConstraint
                                            {
                                                LeftSide = (-sinAngleOfLine1 * influenceNumber_2k4 - cosAngleOfLine1 * influenceNumber_2k3)
                                                as Matrix,
                                                ConstraintType = lpsolve_constr_types.LE,
                                                RightSide = -sinAngleOfLine1 * (det1 - sectionData_2k4) + cosAngleOfLine1 * (det2 + sectionData_2k3 - flangeWeightOnTrulyVert)
                                            };
                                            opKList.Add(constraint1);
                                        }

                                        det1 = fl.BendingMoment2.ConvertTo(MomentOfForce.NewtonMeter);
                                        det3 = fl.BendingMoment3.ConvertTo(MomentOfForce.NewtonMeter);
                                        det2 = fl.ShearForce2.ConvertTo(Force.Newton);
                                        det4 = fl.ShearForce3.ConvertTo(Force.Newton);
                                        double lengthOfLine23 = Math.Pow(Math.Pow(det3 - det1, 2) + Math.Pow(det4 - det2, 2), 0.5);
                                        if (lengthOfLine23 > 0.0)
                                        {
                                            double cosAngleOfLine2 = (det3 - det1) / lengthOfLine23;
                                            double sinAngleOfLine2 = (det4 - det2) / lengthOfLine23;
                                            double sectionData_2k4 = SectionDataBase[k2][3, 0];
                                            Matrix<double> influenceNumber_2k4 = _dataModel.SectionDataInfluenceNumber[k2].SubMatrix(3, 1, 1, bearingCount - 1);
                                            double sectionData_2k3 = SectionDataBase[k2][2, 0];
                                            Matrix<double> influenceNumber_2k3 = _dataModel.SectionDataInfluenceNumber[k2].SubMatrix(2, 1, 1, bearingCount - 1);
                                            OptimizationConstraint constraint2 = new OptimizationConstraint
                                            {
                                                LeftSide = (-sinAngleOfLine2 * influenceNumber_2k4 - cosAngleOfLine2 * influenceNumber_2k3)
                                                as Matrix,
                                                ConstraintType = lpsolve_constr_types.LE,
                                                RightSide = -sinAngleOfLine2 * (det1 - sectionData_2k4) + cosAngleOfLine2 * (det2 + sectionData_2k3 - flangeWeightOnTrulyVert)
                                            };
                                            opKList.Add(constraint2);
                                        }

                                        det1 = fl.BendingMoment3.ConvertTo(MomentOfForce.NewtonMeter);
                                        det3 = fl.BendingMoment4.ConvertTo(MomentOfForce.NewtonMeter);
                                        det2 = fl.ShearForce3.ConvertTo(Force.Newton);
                                        det4 = fl.ShearForce4.ConvertTo(Force.Newton);
                                        double lengthOfLine34 = Math.Pow(Math.Pow(det3 - det1, 2) + Math.Pow(det4 - det2, 2), 0.5);
                                        if (lengthOfLine34 > 0.0)
                                        {
                                            double cosAngleOfLine3 = (det3 - det1) / lengthOfLine34;
                                            double sinAngleOfLine3 = (det4 - det2) / lengthOfLine34;
                                            double sectionData_2k4 = SectionDataBase[k2][3, 0];
                                            Matrix<double> influenceNumber_2k4 = _dataModel.SectionDataInfluenceNumber[k2].SubMatrix(3, 1, 1, bearingCount - 1);
                                            double sectionData_2k3 = SectionDataBase[k2][2, 0];
                                            Matrix<double> influenceNumber_2k3 = _dataModel.SectionDataInfluenceNumber[k2].SubMatrix(2, 1, 1, bearingCount - 1);
                                            OptimizationConstraint constraint3 = new OptimizationConstraint
                                            {
                                                LeftSide = (-sinAngleOfLine3 * influenceNumber_2k4 - cosAngleOfLine3 * influenceNumber_2k3)
                                                as Matrix,
                                                ConstraintType = lpsolve_constr_types.LE,
                                                RightSide = -sinAngleOfLine3 * (det1 - sectionData_2k4) + cosAngleOfLine3 * (det2 + sectionData_2k3 - flangeWeightOnTrulyVert)
                                            };
                                            opKList.Add(constraint3);
                                        }

                                        // Edge 4→5 exists only in the five-point branch.
                                        det1 = fl.BendingMoment4.ConvertTo(MomentOfForce.NewtonMeter);
                                        det3 = fl.BendingMoment5.ConvertTo(MomentOfForce.NewtonMeter);
                                        det2 = fl.ShearForce4.ConvertTo(Force.Newton);
                                        det4 = fl.ShearForce5.ConvertTo(Force.Newton);
                                        double lengthOfLine45 = Math.Pow(Math.Pow(det3 - det1, 2) + Math.Pow(det4 - det2, 2), 0.5);
                                        if (lengthOfLine45 > 0.0)
                                        {
                                            double cosAngleOfLine4 = (det3 - det1) / lengthOfLine45;
                                            double sinAngleOfLine4 = (det4 - det2) / lengthOfLine45;
                                            double sectionData_2k4 = SectionDataBase[k2][3, 0];
                                            Matrix<double> influenceNumber_2k4 = _dataModel.SectionDataInfluenceNumber[k2].SubMatrix(3, 1, 1, bearingCount - 1);
                                            double sectionData_2k3 = SectionDataBase[k2][2, 0];
                                            Matrix<double> influenceNumber_2k3 = _dataModel.SectionDataInfluenceNumber[k2].SubMatrix(2, 1, 1, bearingCount - 1);
                                            OptimizationConstraint constraint4 = new OptimizationConstraint
                                            {
                                                LeftSide = (-sinAngleOfLine4 * influenceNumber_2k4 - cosAngleOfLine4 * influenceNumber_2k3)
                                                as Matrix,
                                                ConstraintType = lpsolve_constr_types.LE,
                                                RightSide = -sinAngleOfLine4 * (det1 - sectionData_2k4) + cosAngleOfLine4 * (det2 + sectionData_2k3 - flangeWeightOnTrulyVert)
                                            };
                                            opKList.Add(constraint4);
                                        }

                                        // The closing edge 5→1 completes the pentagon.
                                        det1 = fl.BendingMoment5.ConvertTo(MomentOfForce.NewtonMeter);
                                        det3 = fl.BendingMoment1.ConvertTo(MomentOfForce.NewtonMeter);
                                        det2 = fl.ShearForce5.ConvertTo(Force.Newton);
                                        det4 = fl.ShearForce1.ConvertTo(Force.Newton);
                                        double lengthOfLine51 = Math.Pow(Math.Pow(det3 - det1, 2) + Math.Pow(det4 - det2, 2), 0.5);
                                        if (lengthOfLine51 > 0.0)
                                        {
                                            double cosAngleOfLine5 = (det3 - det1) / lengthOfLine51;
                                            double sinAngleOfLine5 = (det4 - det2) / lengthOfLine51;
                                            double sectionData_2k4 = SectionDataBase[k2][3, 0];
                                            Matrix<double> influenceNumber_2k4 = _dataModel.SectionDataInfluenceNumber[k2].SubMatrix(3, 1, 1, bearingCount - 1);
                                            double sectionData_2k3 = SectionDataBase[k2][2, 0];
                                            Matrix<double> influenceNumber_2k3 = _dataModel.SectionDataInfluenceNumber[k2].SubMatrix(2, 1, 1, bearingCount - 1);
                                            OptimizationConstraint constraint5 = new OptimizationConstraint
                                            {
                                                LeftSide = (-sinAngleOfLine5 * influenceNumber_2k4 - cosAngleOfLine5 * influenceNumber_2k3)
                                                as Matrix,
                                                ConstraintType = lpsolve_constr_types.LE,
                                                RightSide = -sinAngleOfLine5 * (det1 - sectionData_2k4) + cosAngleOfLine5 * (det2 + sectionData_2k3 - flangeWeightOnTrulyVert)
                                            };
                                            opKList.Add(constraint5);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion Set strength constraints
                }

                #region Ensure line bearings on the same straight line
                // notLineFirstBearingIndex ends as the last bearing with BearingsOnLine set. Only
                // one such bearing is allowed, so it marks where the straight line starts.
                bool hasLineBearing = false;
                int lineBearingCount = 0;
                int notLineFirstBearingIndex = -1;
                for (int i = 0; i < bearingCount; i++)
                {
                    if (_dataModel.Bearings[i].BearingsOnLine)
                    {
                        hasLineBearing = true;
                        ++lineBearingCount;
                        notLineFirstBearingIndex = i;
                    }
                }

                if (hasLineBearing)
                {
                    // Two or more flagged bearings are an input error, and nothing is constrained
                    // for any of them.
                    if (lineBearingCount > 1)
                    {
                        legalCheck = false;
                        _logger.Log(lineBearingCount.ToString(CultureInfo.InvariantCulture) + " bearings have true BearingsOnLine property.", LogCategory.Error);
                    }
                    else if (notLineFirstBearingIndex < bearingCount - 1)
                    {
                        // The condition tests AllowInclination being false, as the message says.
                        if (notLineFirstBearingIndex == 0 && !_dataModel.Bearings[notLineFirstBearingIndex].AllowInclination)
                        {
                            legalCheck = false;
                            _logger.Log(" Bearing 1 has true BearingsOnLine property, but AllowInclination is false.", LogCategory.Error);
                        }
                        else
                        {
                            // Each bearing strictly between the flagged bearing N and the aft
                            // bearing A is kept on the line through N and A. Nothing is added when
                            // the flagged bearing is the aft bearing itself.
                            Bearing bearingNotLineFirst = _dataModel.Bearings[notLineFirstBearingIndex];
                            Bearing bearingAft = _dataModel.Bearings[bearingCount - 1];
                            // Rows of y_store are addressed by Index - 1, and the LP column is one
                            // less again. This maps bearing Index 1 to row 0 with no column,
                            // matching the list order used elsewhere.
                            int indexOffset_nlf = bearingNotLineFirst.Index - 1;
                            int indexOffset_aft = bearingAft.Index - 1;
                            for (int i = notLineFirstBearingIndex + 1; i < bearingCount - 1; i++)
                            {
                                Bearing bearingI = _dataModel.Bearings[i];
                                int indexOffset_i = bearingI.Index - 1;
                                // A GE row and an LE row with the same sides together force
                                // equality. The left side is (xA - xI)*vN - (xA - xN)*vI + (xI -
                                // xN)*vA with positions in metres.
                                OptimizationConstraint constraint_i_1 = new OptimizationConstraint
                                {
                                    ConstraintType = lpsolve_constr_types.GE,
                                    LeftSide = new DenseMatrix(1, bearingCount - 1)
                                };
                                // When N is bearing 1 it has no column, and its relative offset is
                                // zero by construction, so only its y_store term (which is zero)
                                // stays on the right.
                                if (indexOffset_nlf > 0)
                                {
                                    constraint_i_1.LeftSide[0, indexOffset_nlf - 1] = (bearingAft.Position - bearingI.Position).ConvertTo(Length.Meter);
                                }
                                constraint_i_1.LeftSide[0, indexOffset_i - 1] = -(bearingAft.Position - bearingNotLineFirst.Position).ConvertTo(Length.Meter);
                                constraint_i_1.LeftSide[0, indexOffset_aft - 1] = (bearingI.Position - bearingNotLineFirst.Position).ConvertTo(Length.Meter);
                                // The same combination of y_store on the right makes the equality
                                // hold for offset relative to bearing 1, because each variable
                                // equals that relative offset plus y_store. Positions 0, 2 and 5 m
                                // with relative offsets 0, 0.4 and 1.0 mm give 3*0 - 5*0.4 + 2*1.0
                                // = 0.
                                constraint_i_1.RightSide = (bearingAft.Position - bearingI.Position).ConvertTo(Length.Meter) * y_store[indexOffset_nlf, 0]
                                    - (bearingAft.Position - bearingNotLineFirst.Position).ConvertTo(Length.Meter) * y_store[indexOffset_i, 0]
                                    + (bearingI.Position - bearingNotLineFirst.Position).ConvertTo(Length.Meter) * y_store[indexOffset_aft, 0];
                                opKList.Add(constraint_i_1);

                                OptimizationConstraint constraint_i_2 = new OptimizationConstraint
                                {
                                    ConstraintType = lpsolve_constr_types.LE,
                                    LeftSide = new DenseMatrix(1, bearingCount - 1)
                                };
                                if (indexOffset_nlf > 0)
                                {
                                    constraint_i_2.LeftSide[0, indexOffset_nlf - 1] = (bearingAft.Position - bearingI.Position).ConvertTo(Length.Meter);
                                }
                                constraint_i_2.LeftSide[0, indexOffset_i - 1] = -(bearingAft.Position - bearingNotLineFirst.Position).ConvertTo(Length.Meter);
                                constraint_i_2.LeftSide[0, indexOffset_aft - 1] = (bearingI.Position - bearingNotLineFirst.Position).ConvertTo(Length.Meter);
                                constraint_i_2.RightSide = (bearingAft.Position - bearingI.Position).ConvertTo(Length.Meter) * y_store[indexOffset_nlf, 0]
                                    - (bearingAft.Position - bearingNotLineFirst.Position).ConvertTo(Length.Meter) * y_store[indexOffset_i, 0]
                                    + (bearingI.Position - bearingNotLineFirst.Position).ConvertTo(Length.Meter) * y_store[indexOffset_aft, 0];
                                opKList.Add(constraint_i_2);
                            }
                            // Without allowed inclination, the variables of N and A are also
                            // forced to differ by exactly y_store[N] - y_store[A]. Their offsets
                            // relative to bearing 1 are then equal, so the line is level.
                            if (!bearingNotLineFirst.AllowInclination)
                            {
                                OptimizationConstraint constraint_inc_1 = new OptimizationConstraint
                                {
                                    ConstraintType = lpsolve_constr_types.GE,
                                    LeftSide = new DenseMatrix(1, bearingCount - 1)
                                };
                                // The guard leaves out both inclination rows when the flagged
                                // bearing has no LP column.
                                if (indexOffset_nlf > 0)
                                {
                                    constraint_inc_1.LeftSide[0, indexOffset_nlf - 1] = 1.0;
                                    constraint_inc_1.LeftSide[0, indexOffset_aft - 1] = -1.0;
                                    constraint_inc_1.RightSide = y_store[indexOffset_nlf, 0] - y_store[indexOffset_aft, 0];
                                    opKList.Add(constraint_inc_1);
                                }

                                OptimizationConstraint constraint_inc_2 = new OptimizationConstraint
                                {
                                    ConstraintType = lpsolve_constr_types.LE,
                                    LeftSide = new DenseMatrix(1, bearingCount - 1)
                                };
                                if (indexOffset_nlf > 0)
                                {
                                    constraint_inc_2.LeftSide[0, indexOffset_nlf - 1] = 1.0;
                                    constraint_inc_2.LeftSide[0, indexOffset_aft - 1] = -1.0;
                                    constraint_inc_2.RightSide = y_store[indexOffset_nlf, 0] - y_store[indexOffset_aft, 0];
                                    opKList.Add(constraint_inc_2);
                                }
                            }
                        }
                    }
                }
                #endregion Ensure line bearings on the same straight line

                // This is the single exit for every input error logged above. It runs before any
                // lp_solve model is created.
                if (!legalCheck)
                {
                    _logger.Log("Optimization fails.", LogCategory.Error);
                    return;
                }

                //Optimization
                int colNum = bearingCount - 1;
                // The model starts with no rows and one column per bearing after bearing 1. Rows
                // are added one by one below.
                IntPtr lp = make_lp(0, colNum);

                if (lp == IntPtr.Zero)
                {
                    _logger.Log("Failed to create optimization solver instance.", LogCategory.Error);
                    return;
                }

                // lp_solve rows are 1-based and element 0 is ignored. The objective is therefore
                // bearing 1's influence row over columns 1..n-1, so the LP minimizes the
                // offset-dependent part of bearing 1's reaction under lp_solve's default
                // minimization.
                double[] row1 = new double[colNum + 1];

                row1[0] = 0.0;
                for (int i = 1; i < bearingCount; ++i)
                {
                    row1[i] = matrixRIN[0, i];
                }

                set_obj_fn(lp, row1);

                // Each constraint row is copied into a 1-based array of colNum + 1 values and
                // added with its GE/LE type and right side.
                foreach (OptimizationConstraint c in opKList)
                {
                    double[] row = new double[colNum + 1];
                    row[0] = 0.0;
                    for (int i = 0; i < colNum; ++i)
                    {
                        row[i + 1] = c.LeftSide[0, i];
                    }
                    add_constraint(lp, row, c.ConstraintType, c.RightSide);
                }

                // Column i is bearing i in list order. Without offset limits both bounds equal the
                // current offset, so that bearing's offset is fixed.
                for (int i = 1; i < bearingCount; ++i)
                {
                    Bearing bi = _dataModel.Bearings[i];
                    double lowerLimit = bi.OffsetVertical.ConvertTo(Length.Meter);
                    double upperLimit = bi.OffsetVertical.ConvertTo(Length.Meter);
                    if (bi.SetOffsetLimits)
                    {
                        lowerLimit = bi.MinOffsetVertical.ConvertTo(Length.Meter);
                        upperLimit = bi.MaxOffsetVertical.ConvertTo(Length.Meter);
                    }

                    // Bounds are shifted into variable space: variable = offset - b1Diff +
                    // y_store. With limits 0.1 and 0.5 mm, b1Diff 0.2 mm and y_store 0.05 mm, the
                    // bounds become -0.05 and 0.35 mm.
                    double lowerBound = lowerLimit - b1Diff + y_store[i, 0];
                    double upperBound = upperLimit - b1Diff + y_store[i, 0];
                    set_bounds(lp, i, lowerBound, upperBound);
                }

                // lp_solve writes its messages and print_lp writes the model to result.txt in the
                // temp folder, and that file is read for the feasibility check.
                string outputFile = Path.Combine(FileVisitor.GetTempPath(), "result.txt");
                set_outputfile(lp, outputFile);
                solve(lp);
                print_lp(lp);

                // The arrays are sized from the model, so varArray has one value per offset column
                // in column order.
                double[] varArray = new double[get_Ncolumns(lp)];
                get_variables(lp, varArray);

                double[] conArray = new double[get_Nrows(lp)];
                get_constraints(lp, conArray);

                // Feasibility is taken from the text lp_solve wrote. A copy of the output file is
                // read, searched case-insensitively for "infeasible", and deleted.
                string outputFile_temp = FileVisitor.GetTempFileName();
                File.Copy(outputFile, outputFile_temp, true);
                bool baseFeasible = true;
                using (StreamReader r = new StreamReader(outputFile_temp))
                {
                    string res = r.ReadToEnd();
                    if (res.ToUpper().Contains("infeasible".ToUpper()))
                    {
                        baseFeasible = false;
                    }
                }
                FileVisitor.DeleteFile(outputFile_temp);

                if (baseFeasible)
                {
                    DenseMatrix res_matrixRIO = new DenseMatrix(bearingCount, 1);
                    DenseMatrix res_matrixRIN = new DenseMatrix(bearingCount, 1);
                    DenseMatrix resBearingLoad = new DenseMatrix(bearingCount, 1);

                    // The variables are mapped back: offset = variable + b1Diff - y_store, which
                    // undoes the bounds shift. Bearing 1 keeps b1Diff.
                    res_matrixRIO[0, 0] = b1Diff;
                    // Gap centre = variable + b1Diff + refVer_1, which equals offset plus that
                    // bearing's own reference. For bearing 1 this is b1Diff + refVer_1.
                    res_matrixRIN[0, 0] = b1Diff + refVer_1;
                    for (int i = 1; i < bearingCount; i++)
                    {
                        res_matrixRIO[i, 0] = varArray[i - 1] + b1Diff - y_store[i, 0];
                        res_matrixRIN[i, 0] = varArray[i - 1] + b1Diff + refVer_1;
                        // resBearingLoad holds the optimal variables, with row 0 left at zero. It
                        // is the offset vector multiplied by matrixRIN below.
                        resBearingLoad[i, 0] = varArray[i - 1];
                    }

                    // The predicted reactions use the same linear model as the constraints:
                    // influence times variables plus the base reactions.
                    Matrix<double> bearingReaction = matrixRIN * resBearingLoad + RinBase;

                    // The summary is written as XML in SI units, with one Bearing element per
                    // bearing giving the original and the optimized offset, load and pressure.
                    outputFile = Path.Combine(AlignmentBasicSolver.ResultFolder, Results.GetFileNameForTextResult("Bearing optimization summary"));
                    using (StreamWriter sw = new StreamWriter(outputFile))
                    {
                        sw.WriteLine("<?xml version=\"1.0\" ?>");
                        sw.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                        sw.WriteLine("<!-- Bearing offset optimization -->");
                        sw.WriteLine("<!-- All numbers are in SI-units -->");
                        sw.WriteLine("<BearingOffsetOptimization>");

                        for (int i = 0; i < _dataModel.Bearings.Count; i++)
                        {
                            Bearing b = _dataModel.Bearings[i];
                            double projA = b.AreaProjected.ConvertTo(Area.MeterSquared);
                            int index = b.Index;
                            double orgOffset = b.OffsetVertical.ConvertTo(Length.Meter);
                            // Original loads come from BearingLoad, indexed like
                            // _dataModel.Bearings.
                            double orgLoad = BearingLoad[i];
                            double orgPressure = 0.0;

                            double aftOffset = res_matrixRIO[i, 0];
                            double aftLoad = bearingReaction[i, 0];
                            double aftPressure = 0.0;

                            // Group 0 marks an ungrouped bearing, whose pressure is load over its
                            // own projected area. The pressure stays 0 when that area is not
                            // positive.
                            if (b.Group == 0)
                            {
                                if (projA > 0)
                                {
                                    orgPressure = orgLoad / projA;
                                    aftPressure = aftLoad / projA;
                                }
                            }
                            else
                            {
                                // A grouped bearing reports the pressure of its whole group: the
                                // summed loads over the group's projected area. The pressure stays
                                // 0 when the group is not found.
                                BearingGroup group = _dataModel.FindBearingGroup(b);
                                if (group != null)
                                {
                                    double totalOrgLoad = 0.0;
                                    double totalAftLoad = 0.0;
                                    foreach (Bearing gb in group.Bearings)
                                    {
                                        // Member loads are looked up by Index - 1 here, not by
                                        // position in the list.
                                        totalOrgLoad = totalOrgLoad + BearingLoad[gb.Index - 1];
                                        totalAftLoad = totalAftLoad + bearingReaction[gb.Index - 1, 0];
                                    }
                                    orgPressure = totalOrgLoad / group.AreaProjected.ConvertTo(Area.MeterSquared);
                                    aftPressure = totalAftLoad / group.AreaProjected.ConvertTo(Area.MeterSquared);
                                }
                            }
                            sw.WriteLine("<Bearing Index=\"" + index.ToString(CultureInfo.InvariantCulture) + "\" " +
                                "OrgOffset=\"" + orgOffset.ToString(CultureInfo.InvariantCulture) + "\" " +
                                "OrgLoad=\"" + orgLoad.ToString(CultureInfo.InvariantCulture) + "\" " +
                                "OrgPressure=\"" + orgPressure.ToString(CultureInfo.InvariantCulture) + "\" " +
                                "AftOffset=\"" + aftOffset.ToString(CultureInfo.InvariantCulture) + "\" " +
                                "AftLoad=\"" + aftLoad.ToString(CultureInfo.InvariantCulture) + "\" " +
                                "AftPressure=\"" + aftPressure.ToString(CultureInfo.InvariantCulture) + "\" />");
                        }
                        sw.WriteLine("</BearingOffsetOptimization>");
                    }

                    // The optimized centres are written into the gap nodes in bearing order, with
                    // zero gap and zero horizontal offset, before the model is re-initialized and
                    // re-analysed.
                    for (int i = 0; i < bearingCount; i++)
                    {
                        NodeWithRadialGap node = fea.GapNodeList[i];
                        node.Gap = 0.0;
                        node.RadialGapCenterOffset[0] = res_matrixRIN[i, 0];
                        node.RadialGapCenterOffset[1] = 0.0;
                    }

                    // If initialization fails, the optimization is reported as having no feasible
                    // offset set, even though the LP itself was feasible.
                    if (fea.Initialize())
                    {
                        fea.Analysis();

                        // The adjustment is made after Analysis, so the analysis ran with the
                        // unadjusted centres and only the results written below see the adjusted
                        // ones.
                        for (int i = 0; i < bearingCount; i++)
                        {
                            NodeWithRadialGap node = fea.GapNodeList[i];
                            Bearing bi = _dataModel.Bearings[i];
                            double wear_i = 0.0;
                            if (bi.HasConditionalInput(_oc))
                            {
                                wear_i = bi.conditionalInput[bi.ConditionalInputIndex(_oc)].Wear.ConvertTo(Length.Meter);
                            }
                            // This adds back half the clearance plus wear, which the reference
                            // subtracted, so the reported centre offsets match the bearing-surface
                            // convention. Clearance is left out when offsets are measured from the
                            // shaft centre.
                            node.RadialGapCenterOffset[0] += 0.5 * ((_dataModel.UseShaftCenterAsBearingVerticalOffsetRef ? 0.0 : bi.Clearance.ConvertTo(Length.Meter)) + wear_i);
                        }

                        #region Output
                        // Output files are written only when both the basic solver and this
                        // wrapper report convergence. Otherwise the re-analysis leaves no result
                        // files.
                        if (AlignmentBasicSolver.IsConvergence && IsConvergence)
                        {
                            outputFile = Path.Combine(fea.ResultFolder, Results.GetFileNameForTextResult("State of vertical plane - optimization"));
                            OutputAlignmentBasicVerticalPlane(fea, outputFile, "State of vertical plane - optimization");
                            outputFile = Path.Combine(fea.ResultFolder, Results.GetFileNameForTextResult("Bearing reactions in vertical - optimization"));
                            OutputAlignmentBasicBearingVerticalReaction(fea, outputFile);
                            outputFile = Path.Combine(fea.ResultFolder, Results.GetFileNameForChartResult("\rDeflections - vertical - optimization"));
                            OutputAlignmentBasicVerticalDeflection(fea, outputFile);

                            // The flange point is recomputed from the beam whose start node lies
                            // at the remembered flange position. If several beams match, the last
                            // one wins, and if none match, fv and fb stay 0.
                            if (hasFlangeLimits)
                            {
                                double fv = 0.0;
                                double fb = 0.0;
                                foreach (Beam b in fea.BeamList)
                                {
                                    if (IsSamePosition(b.StartNode.Coordinate.X, limitedFlange.Position.ConvertTo(Length.Meter)))
                                    {
                                        // The vertical force is the negated start shear plus the
                                        // turning wheel weight, the same form as V in the edge
                                        // rows, so the plotted point can be checked against the
                                        // diagram.
                                        fv = -b.BeamPointShearingForceY[0] + flangeWeightOnTrulyVert;
                                        fb = b.BeamPointBendingMomentZ[0];
                                    }
                                }

                                outputFile = Path.Combine(fea.ResultFolder, Results.GetFileNameForChartResult("\rFlange diagram - optimization"));
                                OutputAlignmentBasicFlangeDiagram(limitedFlange, fv, fb, outputFile);
                            }
                        }
                        #endregion Output
                    }
                    else
                    {
                        _logger.Log("No feasible bearing offset set meets the constraints.", LogCategory.Error);
                        _logger.Log("Optimization fails.", LogCategory.Error);
                        return;
                    }
                }
                else
                {
                    // This branch runs when "infeasible" appeared in the lp_solve output. The gap
                    // nodes are left unchanged.
                    _logger.Log("No feasible bearing offset set meets the constraints.", LogCategory.Error);
                    _logger.Log("Optimization fails.", LogCategory.Error);
                }
                #endregion

            }
            #endregion Offset optimization
        }
    }
}
