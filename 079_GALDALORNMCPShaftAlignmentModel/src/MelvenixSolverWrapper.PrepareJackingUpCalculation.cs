using System;
using System.Collections.Generic;
using GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver;
using GALDALOR.NMCP.ShaftAlignment.Solver;
using DoubleHelper = GALDALOR.NMCP.ShaftAlignment.Solver.DoubleHelper;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public partial class MelvenixSolverWrapper
    {
        /// <summary>
        /// Every out list is empty on entry and filled only by this call.
        /// </summary>
        private void PrepareJackingUpCalculation(BeamFiniteElementAnalysis solver, out List<double> originalGap,
            out List<double> originalSpringStiffness, out List<double> originalRadialGapCenterOffset0,
            out List<double> originalRadialGapCenterOffset1, out List<int> negativeLoadBearingIdList,
            out List<int> initialUnloadedBearingIdList, out bool allBearingsWithZeroClearance, out bool negativeLoad, out bool reachStator, bool withMagneticForce = true)
        {
            negativeLoad = false;
            reachStator = false;
            negativeLoadBearingIdList = new List<int>();
            initialUnloadedBearingIdList = new List<int>();
            originalSpringStiffness = new List<double>();
            originalRadialGapCenterOffset0 = new List<double>();
            originalRadialGapCenterOffset1 = new List<double>();
            originalGap = new List<double>();
            allBearingsWithZeroClearance = true;

            // Horizontal magnetic force is disregarded in the jacking calculation, but if this force is larger than the allowable magnetic pull force,
            // and include horizontal force in configuration setting, it will reach stator iron limitation during jacking.
            solver.ResetStatorLimitationToMagneticForceNode();
            _oc.Is2DShaftAlignmentWhenCalculatingJack = true; // Make out of plane thermal expansion and horizontal loads equal to zero.

            if (!_is2DShaftAlignment || (_dataModel.IncludeHorizontalMagneticForce & withMagneticForce))
            {
                LogWarningIfNotExists("Horizontal loads, horizontal bearing offsets and horizontal thermal expansions are disregarded in the jacking calculation.");
                _oc.Is2DShaftAlignmentWhenCalculatingJack = false; // Make out of plane thermal expansion and horizontal loads work in 3d calculation.
            }

            // Only vertical force component 1 and component 5 are kept; all other external loads
            // are zeroed before the first solve.
            foreach (var node in solver.NodeList)
            {
                node.ExternalForce[0, 0] = 0;
                node.ExternalForce[2, 0] = 0;
                node.ExternalForce[3, 0] = 0;
                node.ExternalForce[4, 0] = 0;
            }

            allBearingsWithZeroClearance = true;
            foreach (var node in solver.GapNodeList)
            {
                // Horizontal offsets are saved before zeroing so they can be restored after
                // jacking.
                originalRadialGapCenterOffset1.Add(node.RadialGapCenterOffset[1]);
                node.RadialGapCenterOffset[1] = 0;
                if (!DoubleHelper.AreEqual(node.Gap, 0d))
                {
                    allBearingsWithZeroClearance = false;
                }
            }

            // Analysis runs only when Initialize succeeds; otherwise the displacements and
            // reactions read below come from the prior state.
            if (solver.Initialize())
            {
                solver.Analysis();
            }

            if (_dataModel.ConsiderMagneticForce && _dataModel.ReferenceCondition != null && withMagneticForce)
            {
                CalculateAlignmentConsideringMagneticForce(solver, AlignmentAnalysisType.Jacking);
                reachStator = solver.ReachStator;
                // The stator limitation is reset after reading ReachStator so jacking solves start
                // without it.
                solver.ResetStatorLimitationToMagneticForceNode();
            }

            foreach (var node in solver.GapNodeList)
            {
                // The temp bearing is not considered
                if (node.Id < 10001)
                {
                    originalSpringStiffness.Add(node.SpringStiffness[0]); // Save original stiffness
                    originalRadialGapCenterOffset0.Add(node.RadialGapCenterOffset[0]); // Save original bearing offset
                    originalGap.Add(node.Gap); // Save original gap
                    // The solved vertical displacement becomes the new bearing centre, and with
                    // the gap set to zero the bearing is pinned where the shaft currently sits.
                    node.RadialGapCenterOffset[0] = node.Displacement[1, 0]; // Update radialGapCenterOffset
                    node.Gap = 0;

                    // A bearing counts as unloaded if its vertical reaction is within 1e-10 of
                    // zero or it is not in contact; only loaded, contacting bearings with a
                    // negative reaction are listed as negative load.
                    if (Math.Abs(node.ReactionForce[1, 0] - 0) < 1e-10 || !node.IsContacting)
                    {
                        initialUnloadedBearingIdList.Add(node.Id);
                        // A stiffness of 1 on unloaded bearings keeps the stiffness matrix from
                        // going singular; callers restore it from originalSpringStiffness.
                        node.SpringStiffness[0] = 1; // Add fake stiffness to bearing with 0 load to avoid unexpected model instability
                    }
                    else if (node.ReactionForce[1, 0] < 0)
                    {
                        negativeLoad = true;
                        negativeLoadBearingIdList.Add(node.Id);
                    }
                }
            }
        }
    }
}
