using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.ShipRules.GALRETO
{
    #region Class FEMCommands_Compartments
    /// <summary>
    /// Defines a Ship Rules FEM Compartments object to be used with the GALRETO rule.
    /// </summary>
	/// 
	public class GALRETOFEMCommands_Compartments : FEMCommands_Compartments
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GALRETOFEMCommands_Compartments"/> class.
		/// </summary>
		/// <param name="csisShip">The CSIS ship model.</param>
        public GALRETOFEMCommands_Compartments(CsisShip csisShip) :
            base(csisShip)
        {
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="GALRETOFEMCommands_Compartments"/> class.
		/// </summary>
		/// <param name="command">The command object to initialize it from.</param>
        public GALRETOFEMCommands_Compartments(FEMCommands_Parent command) :
            base(command.GetCSISShip())
        {
			// Initializes the object from the other object
            Initialize(command);
        }

        /// <summary>
        /// Returns the testing load height for the CSIS compartment, or 0 if it is not defined.
        /// </summary>
        /// <param name="csisComp">The CSIS compartment.</param>
        /// <returns>The testing load height for the CSIS compartment, or 0 if it is not defined.</returns>
        public static double GetCSISCompartmentTestingLoadHeight(CCompartment csisComp)
        {
            if (csisComp == null)
            {
                // Exit without action
                return 0;
            }

            // Initialize the result
            double testLoadHeight = 0;

            // Retrieve the rows in the compartment geometry attributes table
            CCompGeometryAttr[] geomRows = csisComp.GetCCompGeometryAttrRows();
            // Only the first geometry row is read; a null test height gives 0.
            if (geomRows != null && geomRows.Length > 0)
            {
                // Retrieve the first record in the geometry attributes
                CCompGeometryAttr geomRow = geomRows[0];
                if (!geomRow.IsmTestHeightNull())
                {
                    // Assign the testing load height
                    testLoadHeight = geomRow.mTestHeight;
                }
            }
            return testLoadHeight;
        }

        /// <summary>
        /// Returns the CSIS compartment M full.
        /// </summary>
        /// <param name="csisComp">The CSIS compartment.</param>
        /// <returns>The CSIS compartment M full.</returns>
        public static double GetCSISCompartmentMFull(CCompartment csisComp)
        {
            if (csisComp == null)
            {
                // Exit without action
                return 0;
            }

            // Get the compartment's full volume
            double volFull = GetCSISCompartmentVolume(csisComp);

            // Retrieve the compartment's maximum heeled volume
            double mHeeled = GetCSISCompartmentMh(csisComp);

            // Retrieve the maximum volume between the full volume and the heeled volume
            return Math.Max(Math.Max(1.0 * volFull, mHeeled), 0.0);
        }

        /// <summary>
        /// Returns the holdNo of the cargo hold, tank or ballast tank just forward of the frame/section with the X-coordinate x.
        /// </summary>
        /// <param name="x">The X-coordinate.</param>
        /// <returns>The holdNo of the cargo hold, tank or ballast tank just forward of the frame/section with the X-coordinate x.</returns>
        public override int GetCSISTankHoldNoAtX(double x)
        {
            // Initialize the result
            int holdNo = -1;

            // Retrieve the relevant compartments
            List<CCompartment> csisCompartments = new List<CCompartment>();
            // The compartment whose longitudinal centre is nearest to x wins, which is not
            // necessarily the one just forward of x. With no candidates, or only null ones, the
            // result stays -1.
            if (IsDryCargoShip) // Dry-cargo ship
            {
                // Retrieve the cargo holds
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.DryBulkCargoHold);
            }
            else if (IsContainerCarrier) // Container carrier
            {
                // Retrieve the container holds
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.CellularContainerHold);
            }
            else if (IsTanker) // Tanker
            {
                // Retrieve the cargo tanks
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.OilCargoTank); // Cargo tanks
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.CrudeOilTank); // Cargo tanks
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.CrudeOilTank); // Cargo tanks
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.COMPTYPE_SLOPTK); // Cargo tanks
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.COMPTYPE_SLOPTK); // Cargo tanks
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.COMPTYPE_SLOPTK); // Cargo tanks

                // Retrieve the ullage tanks
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.CSR_ULLAGE); // Ullage tanks
            }
            else // All other cases
            {
                // Retrieve the ballast tanks
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.BallastWaterTank); // Ballast tanks
            }

            // Retrieve the compartment ond
            CCompartment compOnd = null;
            // Starting value large enough that the first compartment always replaces it.
            double minDist = 9.99e100;

            // Iterate through the compartments
            for (int i = 0; i < csisCompartments.Count; i++)
            {
                CCompartment csisComp = csisCompartments[i];
                if (csisComp != null)
                {
                    // Retrieve the bounding box of the compartment
                    Vector minPt = new Vector();
                    Vector maxPt = new Vector();
                    GetCSISCompartmentBoundingBox(csisComp, minPt, maxPt);

                    // Measure the compartment dimensions
                    double centerX = (minPt.x + maxPt.x) / 2.0;

                    // Measure the area and distance to X
                    double dist = Math.Abs(centerX - x);

                    if (dist < minDist)
                    {
                        // Assign the compartment OND
                        compOnd = csisComp;
                        minDist = dist;
                    }
                }
            }

            if (compOnd != null)
            {
                // Retrieve the hold no of the compartment OND
                holdNo = GetCSISCompartmentHoldNo(compOnd);
            }
            return holdNo;
        }

        /// <summary>
        /// Returns the holdNo at the fore end bulkhead of the foremost container hold and the holdNo of the aft end bulkhead of the aftmost container hold.
        /// </summary>
        /// <param name="aftHold">The aft hold No.</param>
        /// <param name="fwdHold">The fwd hold No.</param>
        public void GetCsisContainerHoldNoAftAndFwd(out int aftHold, out int fwdHold)
        {
            // Initialize the result
            aftHold = -1;
            fwdHold = -1;

            if (!IsContainerCarrier)
            {
                //Exit withot action
                return;
            }

            // Retrieve the container hold compartments from the CSIS model
            List<CCompartment> containerHoldCompartments = new List<CCompartment>();
            GetCSISCompartments(containerHoldCompartments, (int)CSRCompartmentTypeEnum.CellularContainerHold);

            // Iterate through the compartments
            CCompartment csisCompAft = null;
            CCompartment csisCompFwd = null;
            double minLongCenter = double.MaxValue;
            double maxLongCenter = double.MinValue;
            for (int i = 0; i < containerHoldCompartments.Count; i++)
            {
                var csisComp = containerHoldCompartments[i];
                if (csisComp != null)
                {
                    // Retrieve the bounding box of the compartment
                    var minPt = new Vector();
                    var maxPt = new Vector();
                    GetCSISCompartmentBoundingBox(csisComp, minPt, maxPt);

                    // Measure the compartment dimensions
                    double longCenter = (minPt.x + maxPt.x) / 2.0;

                    // Two separate if statements so a single compartment can be both aftmost and
                    // foremost when it is the only hold.
                    if (longCenter < minLongCenter)
                    {
                        csisCompAft = csisComp;
                        minLongCenter = longCenter;
                    }

                    if (longCenter > maxLongCenter)
                    {
                        csisCompFwd = csisComp;
                        maxLongCenter = longCenter;
                    }
                }
            }

            if (csisCompAft != null)
            {
                // Retrieve the hold no of the compartment OND
                aftHold = GetCSISCompartmentHoldNo(csisCompAft);
            }

            if (csisCompFwd != null)
            {
                // Retrieve the hold no of the compartment OND
                fwdHold = GetCSISCompartmentHoldNo(csisCompFwd);
            }
        }

        /// <summary>
        /// Returns the X of the cargo hold, tank or ballast tank with hold number tankNo.
        /// </summary>
        /// <param name="tankNo">The hold no.</param>
        /// <returns>The X of the cargo hold, tank or ballast tank with hold number tankNo.</returns>
        public double GetXAtCSISTankHoldNo(int tankNo)
        {
            // Initialize the result
            double x = 0;

            // Retrieve the relevant compartments
            List<CCompartment> csisCompartments = new List<CCompartment>();
            if (IsDryCargoShip) // Dry-cargo ship
            {
                // Retrieve the cargo holds
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.DryBulkCargoHold);
            }
            else if (IsContainerCarrier) // Container carrier
            {
                // Retrieve the container holds
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.CellularContainerHold);
            }
            else if (IsTanker || ShipHM.ApplicableRules.IsOBBEBEX_Offshore) // Tanker
            {
                // Retrieve the cargo tanks
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.OilCargoTank); // Cargo tanks
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.CrudeOilTank); // Cargo tanks
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.CrudeOilTank); // Cargo tanks
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.COMPTYPE_SLOPTK); // Cargo tanks
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.COMPTYPE_SLOPTK); // Cargo tanks
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.COMPTYPE_SLOPTK); // Cargo tanks
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.CSR_OIL_TYPE_ACCEPTED_DRY_GAS); // Dry Gas tank
            }
            else // Other vessels
            {
                // Retrieve the ballast tanks
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.BallastWaterTank); // Ballast tanks
            }

            // Falls back to double-bottom and slop oil tanks only when the ship-type search
            // returned nothing.
            if (csisCompartments.Count <= 0)
            {
                // Retrieve the double-bottom tanks and slop oil tanks
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.DoubleBottom); // Double-bottom tanks
                GetCSISCompartments(csisCompartments, (int)CSRCompartmentTypeEnum.COMPTYPE_SLOPTK); // Slop oil tanks
            }

            // Initialize the number of compartments and the sum of the compartment X
            int nCompartments = 0;
            double sumCompX = 0.0;

            // Iterate through the compartments
            foreach (CCompartment csisComp in csisCompartments)
            {
                if (GetCSISCompartmentHoldNo(csisComp) == tankNo)
                {
                    // Retrieve the bounding box of the compartment
                    Vector minPt = new Vector();
                    Vector maxPt = new Vector();
                    GetCSISCompartmentBoundingBox(csisComp, minPt, maxPt);

                    // Measure the compartment dimensions
                    double centerX = (minPt.x + maxPt.x) / 2.0;

                    nCompartments++;
                    sumCompX = sumCompX + centerX;
                }
            }

            // The compartments with hold number tankNo are averaged, and the centre nearest that
            // average is returned, so the result is always an actual compartment centre. Example:
            // centres 10, 12 and 20 give an average of 14, so 12 is returned. With no match the
            // result is 0.
            if (nCompartments > 0)
            {
                // Compute the average X
                double avgCompX = sumCompX / (nCompartments * 1.0);

                // Initialize the minimum distance between X and the average
                double minDist = 9.999e100;

                // Iterate through the compartments
                foreach (CCompartment csisComp in csisCompartments)
                {
                    if (GetCSISCompartmentHoldNo(csisComp) == tankNo)
                    {
                        // Retrieve the bounding box of the compartment
                        Vector minPt = new Vector();
                        Vector maxPt = new Vector();
                        GetCSISCompartmentBoundingBox(csisComp, minPt, maxPt);

                        // Measure the compartment dimensions
                        double centerX = (minPt.x + maxPt.x) / 2.0;

                        // Measure the distance from the average
                        double dist = Math.Abs(centerX - avgCompX);
                        if (dist < minDist)
                        {
                            minDist = dist;
                            x = centerX;
                        }
                    }
                }
            }
            return x;
        }

        /// <summary>
        /// Returns true if Pressure/Vacuum valve is applicable for CSIS compartment
        /// </summary>
        /// <param name="csisComp">CSIS Compartment</param>
        /// <returns>true if Pressure/Vacuum valve is applicable, and false otherwise</returns>
        public static bool IsPressureValveApplicable(CCompartment csisComp)
        {
            if (csisComp == null)
            {
                return false;
            }
            // Only cargo tank types can have the valve; other types return false before the data
            // set is read.
            if (!CompartmentData.CargoTankTypes.Contains((CSRCompartmentTypeEnum)GetCSISCompartmentCSRType(csisComp)))
            {
                return false;
            }
            return CompartmentsDSF.CSISCompartmentPressureValveEnabled(csisComp);
        }

        /// <summary>
        /// Returns three compartments in the middle hold with hold no = midHoldNo, if stored in the CSIS model.
        /// </summary>
        /// <param name="midHoldNo">The hold no of the middle cargo hold.</param>
        /// <param name="cargoHoldCompartments">The compartments in the cargo space as a list.</param>
        public void GetCSISCargoHoldCompartments(int midHoldNo, List<CCompartment> cargoHoldCompartments)
        {
            // First make sure that the CSIS model has been created
            if (_csisShip == null)
            {
                // Exit without action
                return;
            }

            // Make sure that cargoHoldCompartments is not null
            if (cargoHoldCompartments == null)
            {
                // Exit without action
                return;
            }

            // Make sure that the CSIS model has CompAndLoads table
            if (_csisShip.CompAndLoads.DataSet == null)
            {
                // Exit without action
                return;
            }

            // Initialize the aft, middle and fore compartments
            List<CCompartment> holdCompartments = new List<CCompartment>();

            // Divide cargo hold compartments into aft, middle and fore region
            // Get all cargo hold compartments first
            GetCSISCompartments(holdCompartments);

            // Initialize the remaining hold nos
            List<int> remainingHoldNos = new List<int> { midHoldNo + 1, midHoldNo, midHoldNo - 1 };

            // Iterate through all cargo hold compartments
            for (int i = 0; i < holdCompartments.Count; i++)
            {
                CCompartment csisComp = holdCompartments[i];
                if (csisComp != null)
                {
                    // Retrieve the compartment CSR type
                    int compType = GetCSISCompartmentCSRType(csisComp);

                    // Check if it is a cargo hold compartment
                    if (compType == (int)CSRCompartmentTypeEnum.DryBulkCargoHold)
                    {
                        // Get the hold no of the compartment
                        int holdNo = GetCSISCompartmentHoldNo(csisComp);

                        // Check remaining hold nos
                        bool foundMiddle = false;
                        for (int j = 0; j < remainingHoldNos.Count && !foundMiddle; j++)
                        {
                            if (remainingHoldNos[j] == holdNo)
                            {
                                // Found the middle hold
                                foundMiddle = true;
                                cargoHoldCompartments.Add(csisComp);

                                // Remove the hold no from hold nos because it has been added to the cargo hold compartments
                                remainingHoldNos.RemoveAt(j);
                            }
                        }
                    }
                }
            }

            // Check if any of the compartment contain any additional compartments
            for (int i = 0; i < cargoHoldCompartments.Count - 1; i++)
            {
                for (int j = i + 1; j < cargoHoldCompartments.Count; j++)
                {
                    CCompartment csisComp1 = cargoHoldCompartments[i];
                    CCompartment csisComp2 = cargoHoldCompartments[j];

                    // Get bounding box of csisComp1
                    double csisComp1Xmin = 0;
                    double csisComp1Ymin = 0;
                    double csisComp1Zmin = 0;
                    double csisComp1Xmax = 0;
                    double csisComp1Ymax = 0;
                    double csisComp1Zmax = 0;
                    GetCSISCompartmentBoundingBox(csisComp1, ref csisComp1Xmin, ref csisComp1Ymin, ref
                        csisComp1Zmin, ref csisComp1Xmax, ref csisComp1Ymax, ref csisComp1Zmax);

                    // Measure the center of csisComp1
                    double csisComp1CenterX = (csisComp1Xmin + csisComp1Xmax) / 2.0;

                    // Get bounding box of csisComp2
                    double csisComp2Xmin = 0;
                    double csisComp2Ymin = 0;
                    double csisComp2Zmin = 0;
                    double csisComp2Xmax = 0;
                    double csisComp2Ymax = 0;
                    double csisComp2Zmax = 0;
                    GetCSISCompartmentBoundingBox(csisComp2, ref csisComp2Xmin, ref csisComp2Ymin, ref
                        csisComp2Zmin, ref csisComp2Xmax, ref csisComp2Ymax, ref csisComp2Zmax);

                    // Measure the center of csisComp2
                    double csisComp2CenterX = (csisComp2Xmin + csisComp2Xmax) / 2.0;

                    if (csisComp2CenterX < csisComp1CenterX) // csisComp2 is located aft of csisComp1
                    {
                        // Swap csisComp1 and csisComp2 in the list
                        cargoHoldCompartments[i] = csisComp2;
                        cargoHoldCompartments[j] = csisComp1;
                    }
                }
            }
        }

        /// <summary>
        /// Returns three compartments above the fuel oil tanks in the middle tank tank with tank no = midTankNo, if stored in the CSIS model.
        /// </summary>
        /// <param name="midTankNo">The tank no of the middle tank.</param>
        /// <param name="aftCompartments">The compartments in the aft region as a list.</param>
        /// <param name="midCompartments">The compartments  in the mid region as a list.</param>
        /// <param name="fwdCompartments">The compartments in the fwd region as a list.</param>
        public void GetCSISLiquidCargoCompartments(int midTankNo, List<CCompartment> aftCompartments, List<CCompartment> midCompartments, List<CCompartment> fwdCompartments)
        {
            GetCsisCargoCompartments(midTankNo, CompartmentData.CargoTankTypes, aftCompartments, midCompartments, fwdCompartments);
        }

        /// <summary>
        /// Returns three compartments above the fuel oil tanks in the middle tank tank with tank no = midTankNo, if stored in the CSIS model.
        /// </summary>
        /// <param name="midTankNo">The tank no of the middle tank.</param>
        /// <param name="aftCompartments">The compartments in the aft region as a list.</param>
        /// <param name="midCompartments">The compartments  in the mid region as a list.</param>
        /// <param name="fwdCompartments">The compartments in the fwd region as a list.</param>
        public void GetCSISCargoSpaceCompartments(int midTankNo, List<CCompartment> aftCompartments, List<CCompartment> midCompartments, List<CCompartment> fwdCompartments)
        {
            GetCsisCargoCompartments(midTankNo, new[]
                    {
                CSRCompartmentTypeEnum.CSR_OIL_TYPE_ACCEPTED_DRY_GAS
                    }, aftCompartments, midCompartments, fwdCompartments);
        }

        /// <summary>
        /// Returns three compartments above the fuel oil tanks in the middle tank tank with tank no = midTankNo, if stored in the CSIS model.
        /// </summary>
        /// <param name="midTankNo">The tank no of the middle tank.</param>
        /// <param name="csisCompartmentTypes">The CSR types of the requested tanks.</param>
        /// <param name="aftCompartments">The compartments in the aft region as a list.</param>
        /// <param name="midCompartments">The compartments  in the mid region as a list.</param>
        /// <param name="fwdCompartments">The compartments in the fwd region as a list.</param>
        private void GetCsisCargoCompartments(int midTankNo, IEnumerable<CSRCompartmentTypeEnum> csisCompartmentTypes, List<CCompartment> aftCompartments, List<CCompartment> midCompartments, List<CCompartment> fwdCompartments)
        {
            // First make sure that the CSIS model has been created
            if (_csisShip == null)
            {
                // Exit without action
                return;
            }

            // Make sure that the requested compartments are not null
            if (aftCompartments == null || midCompartments == null || fwdCompartments == null)
            {
                // Exit without action
                return;
            }

            // Initialize the aft, middle and fore compartments

            List<CCompartment> holdCompartments = new List<CCompartment>();

            // Divide cargo hold compartments into aft, middle and fore region
            // Get all cargo hold compartments first

            foreach (var csisCompartmentType in csisCompartmentTypes)
            {
                // Results for all requested types are collected into one list before sorting into
                // regions.
                GetCSISCompartments(holdCompartments, (int)csisCompartmentType);
            }

            // Index 0 of this list is midTankNo + 1 and goes to aftCompartments, index 2
            // (midTankNo - 1) goes to fwdCompartments, so higher tank numbers are treated as lying
            // aft.
            var remainingHoldNos = new List<int> { midTankNo + 1, midTankNo, midTankNo - 1 };

            // Iterate through all compartments
            for (int i = 0; i < holdCompartments.Count; i++)
            {
                CCompartment csisComp = holdCompartments[i];
                if (csisComp != null)
                {
                    // Multiple compartment types, no need to check type here.

                    // Get the hold no of the compartment
                    int holdNo = GetCSISCompartmentHoldNo(csisComp);

                    // Check remaining hold nos
                    for (int j = 0; j < remainingHoldNos.Count; j++)
                    {
                        if (remainingHoldNos[j] == holdNo)
                        {
                            // Found the hold
                            switch (j)
                            {
                                // Add hold to provided lists
                                case 0:
                                    aftCompartments.Add(csisComp);
                                    break;
                                case 1:
                                    midCompartments.Add(csisComp);
                                    break;
                                case 2:
                                    fwdCompartments.Add(csisComp);
                                    break;
                            }
                            // No break here, since we want to test all hold numbers, even after a match has been found.
                        }
                    }
                }
            }

            // Check if any of the compartment contain any additional compartments
            for (int i = 0; i < 3; i++)
            {
                List<CCompartment> csisCompartments = null;

                switch (i)
                {
                    case 0:
                        csisCompartments = aftCompartments;
                        break;
                    case 1:
                        csisCompartments = midCompartments;
                        break;
                    case 2:
                        csisCompartments = fwdCompartments;
                        break;
                }

                if (csisCompartments != null)
                {
                    for (int j = 0; j < csisCompartments.Count - 1; j++)
                    {
                        for (int k = j + 1; k < csisCompartments.Count; k++)
                        {
                            CCompartment csisComp1 = csisCompartments[j];
                            CCompartment csisComp2 = csisCompartments[k];

                            // Get bounding box of csisComp1
                            Vector Csiscomp1BBMin = new Vector();
                            Vector Csiscomp1BBMax = new Vector();
                            GetCSISCompartmentBoundingBox(csisComp1, Csiscomp1BBMin, Csiscomp1BBMax);

                            // Measure the center of csisComp1
                            double csisComp1CenterY = (Csiscomp1BBMin.y + Csiscomp1BBMax.y) / 2.0;

                            // Get bounding box of csisComp2
                            Vector csisComp2BBMin = new Vector();
                            Vector csisComp2BBMax = new Vector();
                            GetCSISCompartmentBoundingBox(csisComp2, csisComp2BBMin, csisComp2BBMax);

                            // Measure the center of csisComp2
                            double csisComp2CenterY = (csisComp2BBMin.y + csisComp2BBMax.y) / 2.0;

                            if (csisComp2CenterY > csisComp1CenterY) // csisComp2 has a larger Y-coordinate than csisComp1
                            {
                                // Swap csisComp1 and csisComp2 in the list
                                csisCompartments[j] = csisComp2;
                                csisCompartments[k] = csisComp1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns three ballast compartments aft, in mid othe and fore the cargo region with tank no = midTankNo, if stored in the CSIS model.
        /// </summary>
        /// <param name="midTankNo">The tank no of the middle tank.</param>
        /// <param name="cargoRegion">The cargo region.</param>
        /// <param name="aftBallastCompartments">The compartments aft of the cargo region as a list.</param>
        /// <param name="midBallastCompartments">The compartments  in front od the cargo region as a list.</param>
        /// <param name="fwdBallastCompartments">The compartments in fore of the cargo region as a list.</param>
        public void GetCSISBallastCompartments(int midTankNo, CargoRegionEnum cargoRegion, List<CCompartment> aftBallastCompartments, List<CCompartment> midBallastCompartments, List<CCompartment> fwdBallastCompartments)
        {
            // Make sure that compartments is not null
            if (aftBallastCompartments == null)
            {
                // Exit without action
                return;
            }

            // Make sure that the requested compartments are not null
            if (midBallastCompartments == null)
            {
                // Exit without action
                return;
            }

            // Make sure that the requested compartments are not null
            if (fwdBallastCompartments == null)
            {
                // Exit without action
                return;
            }

            // Divide tank top compartments into aft, middle and fore region

            // Get the requested tanks.
            List<CCompartment> holdCompartments = new List<CCompartment>();
            List<CCompartment> middleHoldCompartments = new List<CCompartment>();
            List<CCompartment> holdCompartmentsFwd = new List<CCompartment>();
            // Regions come from the liquid cargo tanks, so the X limits follow cargo tanks, not
            // holds.
            GetCSISLiquidCargoCompartments(midTankNo, holdCompartments, middleHoldCompartments, holdCompartmentsFwd);

            // Get all tank top compartments
            List<CCompartment> ballastCompartments = new List<CCompartment> { };
            GetCSISCompartments(ballastCompartments, (int)CSRCompartmentTypeEnum.DoubleBottom);

            // Calculate X limits
            double[] tankXMin = new double[3];
            double[] tankXMax = new double[3];

            for (int i = 0; i <= 2; i++)
            {
                List<CCompartment> tankCompartments = null;
                List<CCompartment> ballastCompartments2 = null;

                switch (i)
                {
                    case 0:
                        tankCompartments = holdCompartments;
                        ballastCompartments2 = aftBallastCompartments;
                        break;
                    case 1:
                        tankCompartments = middleHoldCompartments;
                        ballastCompartments2 = midBallastCompartments;
                        break;
                    case 2:
                        tankCompartments = holdCompartmentsFwd;
                        ballastCompartments2 = fwdBallastCompartments;
                        break;
                }

                // A region with no liquid cargo tanks keeps tankXMin and tankXMax at 0 and
                // collects no ballast tanks.
                if (tankCompartments.Count > 0)
                {
                    double minX = 9.999e100;
                    double maxX = -9.999e100;

                    // Iterate through the tank top compartments
                    foreach (CCompartment csisComp in tankCompartments)
                    {
                        Vector minPt = new Vector();
                        Vector maxPt = new Vector();
                        GetCSISCompartmentBoundingBox(csisComp, minPt, maxPt);

                        minX = Math.Min(minX, minPt.x);
                        maxX = Math.Max(maxX, maxPt.x);
                    }

                    tankXMin[i] = minX;
                    tankXMax[i] = maxX;

                    // Sort remaining compartments
                    for (int j = 0; j < ballastCompartments.Count; j++)
                    {
                        CCompartment csisComp = ballastCompartments[j];

                        if (csisComp != null)
                        {
                            // Get bounding box of csisComp1
                            Vector minPt = new Vector();
                            Vector maxPt = new Vector();
                            GetCSISCompartmentBoundingBox(csisComp, minPt, maxPt);

                            // Measure the overlap
                            double overlap = GetOverlapLength(minPt.x, maxPt.x, minX, maxX);

                            // Check if there is overlap
                            if (overlap > 2)
                            {
                                ballastCompartments2.Add(csisComp);
                                ballastCompartments.RemoveAt(j);
                                j--;
                            }
                        }
                    }
                }
            }

            // For the fore and aft parts of the midship 0.4*L, add compartments on either side of the ship
            if (cargoRegion == CargoRegionEnum.ForemostCargoHold)
            {
                // Check tank compartments
                foreach (CCompartment csisComp in ballastCompartments)
                {
                    if (csisComp != null) // Safety
                    {
                        Vector vCog = new Vector();
                        GetCSISCompartmentCentreOfGravity(csisComp, vCog);

                        if (vCog.x > tankXMax[1])
                        {
                            fwdBallastCompartments.Add(csisComp);
                        }
                    }
                }
            }
            else if (cargoRegion == CargoRegionEnum.AftmostCargoHold)
            {
                // Check tank compartments
                foreach (CCompartment csisComp in ballastCompartments)
                {
                    if (csisComp != null) // Safety
                    {
                        Vector vCog = new Vector();
                        GetCSISCompartmentCentreOfGravity(csisComp, vCog);

                        if (vCog.x < tankXMin[1])
                        {
                            aftBallastCompartments.Add(csisComp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns three fuel oil compartments aft, in mid othe and fore the cargo region with tank no = midTankNo, if stored in the CSIS model.
        /// </summary>
        /// <param name="midTankNo">The tank no of the middle tank.</param>
        /// <param name="cargoRegion">The cargo region.</param>
        /// <param name="aftFuelOilCompartments">The compartments aft of the cargo region as a list.</param>
        /// <param name="midFuelOilCompartments">The compartments  in front od the cargo region as a list.</param>
        /// <param name="fwdFuelOilCompartments">The compartments in fore of the cargo region as a list.</param>
        public void GetCSISFuelOilCompartments(int midTankNo, CargoRegionEnum cargoRegion, List<CCompartment> aftFuelOilCompartments, List<CCompartment> midFuelOilCompartments, List<CCompartment> fwdFuelOilCompartments)
        {
            // Make sure that compartments is not null
            if (aftFuelOilCompartments == null)
            {
                // Exit without action
                return;
            }

            // Make sure that the requested compartments are not null
            if (midFuelOilCompartments == null)
            {
                // Exit without action
                return;
            }

            // Make sure that the requested compartments are not null
            if (fwdFuelOilCompartments == null)
            {
                // Exit without action
                return;
            }

            // Divide tank top compartments into aft, middle and fore region

            // Get the requested tanks.
            List<CCompartment> holdCompartments = new List<CCompartment>();
            List<CCompartment> middleHoldCompartments = new List<CCompartment>();
            List<CCompartment> holdCompartmentsFwd = new List<CCompartment>();
            GetCSISLiquidCargoCompartments(midTankNo, holdCompartments, middleHoldCompartments, holdCompartmentsFwd);

            // Get all tank top compartments
            List<CCompartment> fuelOilCompartments = new List<CCompartment> { };
            GetCSISCompartments(fuelOilCompartments, (int)CSRCompartmentTypeEnum.COMPTYPE_SLOPTK);

            // Calculate X limits
            double[] tankXMin = new double[3];
            double[] tankXMax = new double[3];

            for (int i = 0; i <= 2; i++)
            {
                List<CCompartment> tankCompartments = null;
                List<CCompartment> fuelOilCompartments2 = null;

                switch (i)
                {
                    case 0:
                        tankCompartments = holdCompartments;
                        fuelOilCompartments2 = aftFuelOilCompartments;
                        break;
                    case 1:
                        tankCompartments = middleHoldCompartments;
                        fuelOilCompartments2 = midFuelOilCompartments;
                        break;
                    case 2:
                        tankCompartments = holdCompartmentsFwd;
                        fuelOilCompartments2 = fwdFuelOilCompartments;
                        break;
                }

                // Same grouping as for ballast tanks, with slop oil tanks as the pool: overlap
                // over 2 m assigns a tank to a region and removes it from the pool.
                if (tankCompartments.Count > 0)
                {
                    double minX = 9.999e100;
                    double maxX = -9.999e100;

                    // Iterate through the tank top compartments
                    foreach (CCompartment csisComp in tankCompartments)
                    {
                        Vector minPt = new Vector();
                        Vector maxPt = new Vector();
                        GetCSISCompartmentBoundingBox(csisComp, minPt, maxPt);

                        minX = Math.Min(minX, minPt.x);
                        maxX = Math.Max(maxX, maxPt.x);
                    }

                    tankXMin[i] = minX;
                    tankXMax[i] = maxX;

                    // Sort remaining compartments
                    for (int j = 0; j < fuelOilCompartments.Count; j++)
                    {
                        CCompartment csisComp = fuelOilCompartments[j];

                        if (csisComp != null)
                        {
                            // Get bounding box of csisComp1
                            Vector minPt = new Vector();
                            Vector maxPt = new Vector();
                            GetCSISCompartmentBoundingBox(csisComp, minPt, maxPt);

                            // Measure the overlap
                            double overlap = GetOverlapLength(minPt.x, maxPt.x, minX, maxX);

                            // Check if there is overlap
                            if (overlap > 2)
                            {
                                fuelOilCompartments2.Add(csisComp);
                                fuelOilCompartments.RemoveAt(j);
                                j--;
                            }
                        }
                    }
                }
            }

            // For the fore and aft parts of the midship 0.4*L, add compartments on either side of the ship
            if (cargoRegion == CargoRegionEnum.ForemostCargoHold)
            {
                // Check tank compartments
                foreach (CCompartment csisComp in fuelOilCompartments)
                {
                    if (csisComp != null) // Safety
                    {
                        Vector vCog = new Vector();
                        GetCSISCompartmentCentreOfGravity(csisComp, vCog);

                        if (vCog.x > tankXMax[1])
                        {
                            fwdFuelOilCompartments.Add(csisComp);
                        }
                    }
                }
            }
            else if (cargoRegion == CargoRegionEnum.AftmostCargoHold)
            {
                // Check tank compartments
                foreach (CCompartment csisComp in fuelOilCompartments)
                {
                    if (csisComp != null) // Safety
                    {
                        Vector vCog = new Vector();
                        GetCSISCompartmentCentreOfGravity(csisComp, vCog);

                        if (vCog.x < tankXMin[1])
                        {
                            aftFuelOilCompartments.Add(csisComp);
                        }
                    }
                }
            }
        }

        private IEnumerable<CCompartment> GetAllCsisCompartments()
        {
            List<CCompartment> compartments = new List<CCompartment> { };
            GetCSISCompartments(compartments);
            return compartments;
        }

        /// <summary>
        /// Returns compartments satisfying the predicate. Compartments are created as required.
        /// </summary>
        /// <param name="predicate">Predicate filtering the compartments.</param>
        /// <returns>Compartments satisfying the predicate.</returns>
        public IEnumerable<DNVRV5CompartmentData> GetCompartmentsWhere(Func<DNVRV5CompartmentData, bool> predicate)
        {
            return GetAllCsisCompartments()
                .Select(csisCompartment =>
                {
                    return new DNVRV5CompartmentData(Ship, csisCompartment, false);
                })
                .Where(predicate);
        }

        /// <summary>
        /// Returns true if the ship has container bays in compartments located in container holds. The frist four bays are these with highests holdSpacesAft.
        /// </summary>
        public bool GetContainerBays(List<CCompartment> containerHoldCompartments, bool hasFuelOilTanks, CContainerBay bayAboveFuelOilTanks, List<CContainerBay> containerBays, ref string message)
        {
            // containerHoldCompartments is expected in aft-to-fore order with at least three
            // entries in the non-fuel-oil path; index 0 is treated as the aft hold, 1 as mid and 2
            // as fore.
            if (containerHoldCompartments == null) return false;

            if (containerHoldCompartments.Count < 2) return false;

            if (containerBays == null) return false;

            if (hasFuelOilTanks)

            {
                // The fuel oil path needs only two holds, so the three-hold check comes after it.
                return GetContainerBaysHfo(containerHoldCompartments, bayAboveFuelOilTanks, containerBays, ref message);
            }

            if (containerHoldCompartments.Count < 3) return false;

            var ok = true;

            // Retrieve the aft container hold compartment
            CCompartment aftHoldCompartment = containerHoldCompartments[0];

            // Retrieve the container bays in the aft hold
            var containerBaysAftHold = new List<CContainerBay>();
            GetCSISCompartmentContainerBays(aftHoldCompartment, containerBaysAftHold);

            // Each of the three holds must have exactly two bays; fewer or more sets ok to false
            // but the remaining holds are still checked, so the message lists every failing hold.
            // containerBays may then be partly filled.
            if (containerBaysAftHold.Count < 2)
            {
                // Blank lines separate this text from anything already in message, which must not
                // be null.
                if (message.Length > 0) message += "\n\n";
                if (containerBaysAftHold.Count == 0)
                    message += "No container bays were";
                else
                    message += "Only one container bay was";
                message += " found for hold " + GetCSISCompartmentName(aftHoldCompartment);
                message += "\nTwo container bays are required to be able to create standard loading conditions";
                ok = false;
            }
            else if (containerBaysAftHold.Count == 2)
            {
                containerBays.Add(containerBaysAftHold[0]);
                containerBays.Add(containerBaysAftHold[1]);
            }
            else
            {
                if (message.Length > 0) message += "\n\n";
                message += containerBaysAftHold.Count + " container bays were found for hold " + GetCSISCompartmentName(aftHoldCompartment);
                message += "\nTwo container bays are required to be able to create standard loading conditions";
                ok = false;
            }

            // Retrieve the mid container hold compartment
            CCompartment midHoldCompartment = containerHoldCompartments[1];

            // Retrieve the container bays in the mid hold
            var containerBaysMidHold = new List<CContainerBay>();
            GetCSISCompartmentContainerBays(midHoldCompartment, containerBaysMidHold);

            if (containerBaysMidHold.Count < 2)
            {
                if (message.Length > 0) message += "\n\n";
                if (containerBaysMidHold.Count == 0)
                    message += "No container bays were";
                else
                    message += "Only one container bay was";
                message += " found for hold " + GetCSISCompartmentName(midHoldCompartment);
                message += "\nTwo container bays are required to be able to create standard loading conditions";
                ok = false;
            }
            else if (containerBaysMidHold.Count == 2)
            {
                containerBays.Add(containerBaysMidHold[0]);
                containerBays.Add(containerBaysMidHold[1]);
            }
            else
            {
                if (message.Length > 0) message += "\n\n";
                message += containerBaysMidHold.Count + " container bays were found for hold " + GetCSISCompartmentName(midHoldCompartment);
                message += "\nTwo container bays are required to be able to create standard loading conditions";
                ok = false;
            }

            // Retrieve the fore container hold compartment
            CCompartment foreHoldCompartment = containerHoldCompartments[2];

            // Retrieve the container bays in the fore hold
            var containerBaysForeHold = new List<CContainerBay>();
            GetCSISCompartmentContainerBays(foreHoldCompartment, containerBaysForeHold);

            if (containerBaysForeHold.Count < 2)
            {
                if (message.Length > 0) message += "\n\n";
                if (containerBaysForeHold.Count == 0)
                    message += "No container bays were";
                else
                    message += "Only one container bay was";
                message += " found for hold " + GetCSISCompartmentName(foreHoldCompartment);
                message += "\nTwo container bays are required to be able to create standard loading conditions";
                ok = false;
            }
            else if (containerBaysForeHold.Count == 2)
            {
                containerBays.Add(containerBaysForeHold[0]);
                containerBays.Add(containerBaysForeHold[1]);
            }
            else
            {
                if (message.Length > 0) message += "\n\n";
                message += containerBaysForeHold.Count + " container bays were found for hold " + GetCSISCompartmentName(foreHoldCompartment);
                message += "\nTwo container bays are required to be able to create standard loading conditions";
                ok = false;
            }

            // The closing advice is added once, after all holds were checked.
            if (!ok)
            {
                message += "\n\nWas not able to create standard loading conditions.";
                message += "\nPlease check the container bays for the compartments.";
            }
            return ok;
        }

        /// <summary>
        /// The result always holds six slots, filled with null first, so callers can index 0 to 5
        /// even when holds have too few bays. Slots 0 and 1 come from the aftmost hold in the list,
        /// 4 and 5 from the last hold, 3 from the bay above the fuel oil tanks if given, and 2 to 3
        /// from the holds in between.
        /// </summary>
        private bool GetContainerBaysHfo(List<CCompartment> containerHoldCompartments, CContainerBay bayAboveFuelOilTanks, List<CContainerBay> containerBays, ref string message)
        {
            if (containerBays == null) return false;
            for (var i = 0; i < 6; i++)
                containerBays.Add(null);
            if (containerHoldCompartments == null) return false;
            if (containerHoldCompartments.Count < 2)
            {
                // The message is overwritten here rather than appended, unlike in
                // GetContainerBays.
                message = containerHoldCompartments.Count <= 0 ? "No container holds were found" : "Only " + containerHoldCompartments.Count + " was found";
                return false;
            }
            var container40ftBays = new List<CContainerBay>();
            var containerBaysV4 = new List<CContainerBay>();
            GetCSISCompartmentContainerBays(containerHoldCompartments[0], containerBaysV4);
            if (containerBaysV4.Count > 0)
            {
                switch (containerBaysV4.Count)
                {
                    case 1:
                        containerBays[1] = containerBaysV4[0];
                        break;
                    case 2:
                        // With exactly two bays the last two are taken, which here are simply both
                        // bays in list order.
                        containerBays[0] = containerBaysV4[containerBaysV4.Count - 2];
                        containerBays[1] = containerBaysV4[containerBaysV4.Count - 1];
                        break;
                    default:
                        foreach (var containerBayV4 in containerBaysV4)
                        {
                            if (GetCSISContainerBay40ft(containerBayV4))
                            {
                                container40ftBays.Add(containerBayV4);
                            }
                        }
                        // With three or more bays the last two 40 ft bays are preferred; with
                        // fewer than two 40 ft bays the last two of all bays are used.
                        if (container40ftBays.Count > 1)
                        {
                            containerBays[0] = container40ftBays[container40ftBays.Count - 2];
                            containerBays[1] = container40ftBays[container40ftBays.Count - 1];
                        }
                        else
                        {
                            containerBays[0] = containerBaysV4[containerBaysV4.Count - 2];
                            containerBays[1] = containerBaysV4[containerBaysV4.Count - 1];
                        }
                        break;
                }
            }

            containerBaysV4.Clear();
            container40ftBays.Clear();
            GetCSISCompartmentContainerBays(containerHoldCompartments[containerHoldCompartments.Count - 1], containerBaysV4);
            if (containerBaysV4.Count > 0)
            {
                switch (containerBaysV4.Count)
                {
                    case 1:
                        containerBays[4] = containerBaysV4[0];
                        break;
                    case 2:
                        containerBays[4] = containerBaysV4[0];
                        containerBays[5] = containerBaysV4[1];
                        break;
                    default:
                        foreach (var containerBayV4 in containerBaysV4)
                        {
                            if (GetCSISContainerBay40ft(containerBayV4))
                            {
                                container40ftBays.Add(containerBayV4);
                            }
                        }
                        // In the last hold the first two bays are taken instead of the last two,
                        // so both chosen ends lie next to the middle holds if the bays are listed
                        // aft to fore.
                        if (container40ftBays.Count > 1)
                        {
                            containerBays[4] = container40ftBays[0];
                            containerBays[5] = container40ftBays[1];
                        }
                        else
                        {
                            containerBays[4] = containerBaysV4[0];
                            containerBays[5] = containerBaysV4[1];
                        }
                        break;
                }
            }

            if (bayAboveFuelOilTanks != null)
            {
                containerBays[3] = bayAboveFuelOilTanks;
            }

            // Middle-hold bays fill only slots 2 and 3; index keeps counting past 3 but further
            // bays are not stored. When a 40 ft bay equals the bay above the fuel oil tanks, index
            // is stepped back so that slot is not consumed twice.
            var index = 2;
            for (var containerHoldIndex = 1; containerHoldIndex < containerHoldCompartments.Count - 1; containerHoldIndex++)
            {
                containerBaysV4.Clear();
                container40ftBays.Clear();
                GetCSISCompartmentContainerBays(containerHoldCompartments[containerHoldIndex], containerBaysV4);
                foreach (var containerBayV4 in containerBaysV4)
                {
                    if (GetCSISContainerBay40ft(containerBayV4))
                    {
                        container40ftBays.Add(containerBayV4);
                    }
                }
                for (var i = 0; i < container40ftBays.Count; i++)
                {
                    if (index <= 3)
                    {
                        if (container40ftBays[i] != bayAboveFuelOilTanks)
                            containerBays[index] = container40ftBays[i];
                        else
                            index--;
                    }
                    index++;
                    // Bays lying wholly within the span of a 40 ft bay are removed, so the 20 ft
                    // bays it covers are not used again in the loop that follows.
                    for (var m = containerBaysV4.Count - 1; m >= 0; m--)
                    {
                        if (containerBaysV4[m].mXAft >= container40ftBays[i].mXAft && containerBaysV4[m].mXFwd <= container40ftBays[i].mXFwd)
                        {
                            containerBaysV4.RemoveAt(m);
                        }
                    }
                }

                for (var m = 0; m < containerBaysV4.Count; m++)
                {
                    if (index <= 3)
                    {
                        containerBays[index] = containerBaysV4[m];
                    }
                    index++;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the default filling height for the CSIS compartment as a percentage in the range from 0.00 to 100.00.
        /// </summary>
        /// <param name="csisComp">CSIS Compartment</param>
        /// <param name="fillingPercentage">Filling percentage</param>
        /// <returns>The default filling height for the CSIS compartment as a percentage in the range from 0.00 to 100.00</returns>
        public static double GetCsisCompartmentDefaultFillingHeight(CCompartment csisComp, int fillingPercentage = 100)
        {
            if (csisComp == null)
            {
                // Exit without action
                return 0;
            }

            Vector bbMin = new Vector();
            Vector bbMax = new Vector();
            GetCSISCompartmentBoundingBox(csisComp, bbMin, bbMax);
            // Default filling height is the top of the tank
            double filHeight = bbMax.z;
            double hullOffsetZmax = bbMin.z;

            int type = GetCSISCompartmentCSRType(csisComp);

            //If HMIS tank type is CTg/HC
            if ((type == (int)CSRCompartmentTypeEnum.DryBulkCargoHold) || (type == (int)CSRCompartmentTypeEnum.CellularContainerHold))
            {
                // Default filling height.
                filHeight = Math.Max(filHeight, GetCSISCompartmentTopOfHatch(csisComp));
            }

            // Compartment maximal points among: fwdPortHeel, aftPortHeel, fwdStbdHeel, aftStbdHeel
            double xHeelMax = 0;
            double yHeelMax = 0;
            double zHeelMax = 0;
            double cHeelMax = 0;

            // Get CSIS Compartment Max point among the heel postitions
            if (GetCSISCompartmentMaxPointsInHeel(csisComp, ref xHeelMax, ref yHeelMax, ref zHeelMax, ref cHeelMax))
            {
                // Only yHeelMax and cHeelMax are compared here; xHeelMax and zHeelMax are not
                // used.
                filHeight = Math.Max(filHeight, Math.Max(yHeelMax, cHeelMax));
            }

            // modify fillingheight with tank filling percentage if it is not 100%
            if (fillingPercentage < 100)
            {
                double ratio = 0.01 * fillingPercentage;
                filHeight = hullOffsetZmax + ratio * (filHeight - hullOffsetZmax);
            }
            // The result is an absolute height rounded to 3 decimals, not a percentage.
            return Math.Round(filHeight, 3, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Returns longitudinal positions for the main transverse bulkheads from xmin to xmax.
        /// </summary>
        public void GetMainTransverseBulkheadPositions(double xmin, double xmax, List<double> bhdPos)
        {
            if (bhdPos == null)
            {
                return;
            }

            // The positions are cached on first call, so xmin and xmax only take effect the first
            // time; later calls return the same list whatever limits they pass.
            if (_mainTransverseBHDPositions == null)
            {
                _mainTransverseBHDPositions = new List<double>();

                // First get non-fueled tank transverse bulheads
                List<CCompartment> transBhdCompartments = new List<CCompartment>();
                GetCSISCompartments(transBhdCompartments, (int)CSRCompartmentTypeEnum.OilCargoTank);
                GetCSISCompartments(transBhdCompartments, (int)CSRCompartmentTypeEnum.CrudeOilTank);
                GetCSISCompartments(transBhdCompartments, (int)CSRCompartmentTypeEnum.COMPTYPE_SLOPTK);
                GetCSISCompartments(transBhdCompartments, (int)CSRCompartmentTypeEnum.CrudeOilTank);
                GetCSISCompartments(transBhdCompartments, (int)CSRCompartmentTypeEnum.COMPTYPE_SLOPTK);
                GetCSISCompartments(transBhdCompartments, (int)CSRCompartmentTypeEnum.COMPTYPE_SLOPTK);
                GetCSISCompartments(transBhdCompartments, (int)CSRCompartmentTypeEnum.CellularContainerHold);
                GetCSISCompartments(transBhdCompartments, (int)CSRCompartmentTypeEnum.DryBulkCargoHold);
                GetCSISCompartments(transBhdCompartments, (int)CSRCompartmentTypeEnum.BallastWaterTank);

                // Get double-bottom tanks transverse bulkheads
                List<CCompartment> transBhdCompartments2 = new List<CCompartment>();
                GetCSISCompartments(transBhdCompartments2, (int)CSRCompartmentTypeEnum.DoubleBottom);

                // Then get general transverse bulkheads positions
                List<double> bhdPositions = new List<double>();
                transBhdCmd.GetTransBulkheadPositions(xmin, xmax, bhdPositions);

                // Remove main tanks whose ends are not within 3m of a general bulkhead
                for (int i = 0; i < transBhdCompartments.Count; i++)
                {
                    CCompartment csisComp = transBhdCompartments[i];

                    // Get bounding box of csisComp1
                    Vector minPt = new Vector();
                    Vector maxPt = new Vector();
                    GetCSISCompartmentBoundingBox(csisComp, minPt, maxPt);

                    double minDistXMin = 9.999e100;
                    double minDistXMax = 9.999e100;

                    foreach (double bhdX in bhdPositions)
                    {
                        minDistXMin = Math.Min(minDistXMin, Math.Abs(bhdX - minPt.x));
                        minDistXMax = Math.Min(minDistXMax, Math.Abs(bhdX - maxPt.x));
                    }

                    if (minDistXMin > 3 || minDistXMax > 3)
                    {
                        transBhdCompartments.RemoveAt(i);
                        i--;
                    }
                }

                // Remove general bulkheads that overlap a main tank bulkhead
                for (int p = 0; p < bhdPositions.Count; p++)
                {
                    double bhdXall = bhdPositions[p];

                    bool overlapMainTankFound = false;
                    // Iterate through the compartments
                    for (int i = 0; i < transBhdCompartments.Count && !overlapMainTankFound; i++)
                    {
                        // Retrieve the compartment
                        CCompartment csisComp = transBhdCompartments[i];

                        // Retrieve the bounding box of the compartment
                        Vector minPt = new Vector();
                        Vector maxPt = new Vector();
                        GetCSISCompartmentBoundingBox(csisComp, minPt, maxPt);

                        if (bhdXall > minPt.x && bhdXall < maxPt.x)
                        {
                            double distToMin = bhdXall - minPt.x;
                            double distToMax = maxPt.x - bhdXall;

                            overlapMainTankFound = distToMin > 2 && distToMax > 2;
                        }
                    }

                    if (!overlapMainTankFound)
                    {
                        // Add the general bulkhead
                        _mainTransverseBHDPositions.Add(bhdXall);
                    }
                }

                // Remove main tank bulkheads that are closer than 5m from the next one, prioritize oil and container tank bulkheads,
                // unless an empty general transverse bulkhead is located between compartments
                for (int k = 0; k < _mainTransverseBHDPositions.Count - 1; k++)
                {
                    double bhdXk0 = _mainTransverseBHDPositions[k];
                    double bhdXk1 = _mainTransverseBHDPositions[k + 1];

                    if (bhdXk1 - bhdXk0 < 5)
                    {
                        // Next bulkhead found.
                        int bhdIndexErase = -1;

                        // Check if there is a bulkhead between
                        for (int i = 0; i < transBhdCompartments2.Count && bhdIndexErase < 0; i++)
                        {
                            CCompartment csisComp = transBhdCompartments2[i];

                            Vector minPt = new Vector();
                            Vector maxPt = new Vector();
                            GetCSISCompartmentBoundingBox(csisComp, minPt, maxPt);

                            if (Math.Abs(minPt.x - bhdXk0) < 0.01 && maxPt.x > (bhdXk1 + 5))
                            {
                                bhdIndexErase = k + 1;
                            }
                            else if (Math.Abs(maxPt.x - bhdXk1) < 0.01 && minPt.x < (bhdXk0 - 5))
                            {
                                bhdIndexErase = k;
                            }
                        }

                        // Removing index k shifts the list left, so k is stepped back to compare
                        // the new neighbour pair; removing k + 1 needs no step back because index
                        // k stays valid.
                        if (bhdIndexErase == k)
                        {
                            _mainTransverseBHDPositions.RemoveAt(k);
                            k--;
                        }
                        else if (bhdIndexErase == k + 1)
                        {
                            _mainTransverseBHDPositions.RemoveAt(k + 1);
                        }
                    }
                }
            }

            // Return the main transverse bulkhead positions
            bhdPos.AddRange(_mainTransverseBHDPositions);
        }

        /// <summary>
        /// Returns the cargo region of the provided hold no.
        /// </summary>
        /// <param name="holdNo">The hold no.</param>
        /// <returns>The cargo region.</returns>
        public override CargoRegionEnum GetCargoRegion(int holdNo)
        {
            // Initialize the result to mid cargo region
            CargoRegionEnum cargoRegion = CargoRegionEnum.MidshipCargoArea;

            // Get the relevant compartments
            List<CCompartment> csisHoldCompartments = new List<CCompartment>();
            // Only the first oil cargo type is used to find hold numbers here, unlike the wider
            // lists in the position lookups.
            if (IsTanker)
            {
                // Retrieve the cargp tanks
                GetCSISCompartments(csisHoldCompartments, (int)CSRCompartmentTypeEnum.OilCargoTank); // Cargo tanks
            }
            else if (IsContainerCarrier)
            {
                GetCSISCompartments(csisHoldCompartments, (int)CSRCompartmentTypeEnum.CellularContainerHold);
            }
            else // Other ship types
            {
                // Retrieve the cargo holds
                GetCSISCompartments(csisHoldCompartments, (int)CSRCompartmentTypeEnum.DryBulkCargoHold);
            }

            if (csisHoldCompartments.Count > 0)
            {
                int minHoldNo = 1000;
                int maxHoldNo = -1;
                CCompartment csisHoldCompartment = null;

                // Initialize the aft and fore hold nos
                foreach (CCompartment csisComp in csisHoldCompartments)
                {
                    int csisHoldNo = GetCSISCompartmentHoldNo(csisComp);

                    maxHoldNo = Math.Max(maxHoldNo, csisHoldNo);
                    minHoldNo = Math.Min(minHoldNo, csisHoldNo);

                    // If several compartments share holdNo, the last one listed supplies the
                    // centre of gravity.
                    if (csisHoldNo == holdNo)
                    {
                        csisHoldCompartment = csisComp;
                    }
                }

                if (csisHoldCompartment != null)
                {
                    // Retrieve its centerX
                    Vector cogPt = new Vector();
                    GetCSISCompartmentCentreOfGravity(csisHoldCompartment, cogPt);

                    // The mid region spans 0.3 L to 0.7 L measured from Lbp - L. Example: Lbp 200
                    // and L 196 give 62.8 to 141.2.
                    double aftBoundary = ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L + 0.3 * ShipHM.MainDimensions.L;
                    double foreBoundary = ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L + 0.7 * ShipHM.MainDimensions.L;

                    if (cogPt.x >= aftBoundary && cogPt.x <= foreBoundary)
                    {
                        cargoRegion = CargoRegionEnum.MidshipCargoArea;
                    }
                    else if (cogPt.x < aftBoundary)
                    {
                        // The highest hold number is treated as aftmost and the lowest as
                        // foremost, matching the aft-high numbering used above.
                        if (holdNo == maxHoldNo)
                        {
                            // Assign the aftmost cargo hold region
                            cargoRegion = CargoRegionEnum.AftmostCargoHold;
                        }
                        else
                        {
                            // With the ore carrier notation, holds outside the middle span that
                            // are not end holds still count as mid region.
                            cargoRegion = ClassNotationOreCarrier ? CargoRegionEnum.MidshipCargoArea : CargoRegionEnum.AftRegion;
                        }
                    }
                    else if (cogPt.x > foreBoundary)
                    {
                        if (holdNo == minHoldNo)
                        {
                            cargoRegion = CargoRegionEnum.ForemostCargoHold;
                        }
                        else
                        {
                            cargoRegion = ClassNotationOreCarrier ? CargoRegionEnum.MidshipCargoArea : CargoRegionEnum.ForwardRegion;
                        }
                    }
                }
                else if (holdNo > maxHoldNo)
                {
                    cargoRegion = CargoRegionEnum.AftmostCargoHold;
                }
                else if (holdNo < minHoldNo)
                {
                    cargoRegion = CargoRegionEnum.ForemostCargoHold;
                }
            }
            return cargoRegion;
        }

        /// <summary>
        /// Returns the cargo region of the provided ship x-coordinate.
        /// </summary>
        /// <param name="x">The ship x-coordinate.</param>
        /// <returns>The cargo region.</returns>
        public override CargoRegionEnum GetCargoRegion(double x)
        {
            int holdNo = GetCSISTankHoldNoAtX(x);
            return GetCargoRegion(holdNo);
        }

        /// <summary>
        /// Returns fuel compartments in hold. Container Bay returns the container bay above the fuel oil compartments.
        /// </summary>
        public bool GetFuelOilCompartmentsInMidHold(int midHoldNo, List<CCompartment> containerHoldCompartments, List<CCompartment> fuelOilCompartments, out CContainerBay containerBay)
        {
            containerBay = null;

            if (containerHoldCompartments == null) return false;

            if (containerHoldCompartments.Count < 3) return false;

            if (fuelOilCompartments == null) return false;

            var foundFuelOilTank = false;

            var midHoldIndex = -1;
            // The search stops at the first hold with this number that has fuel oil tanks;
            // fuelOilCompartments may already hold entries from the caller, which also count as
            // found.
            for (var i = 0; i < containerHoldCompartments.Count && midHoldIndex < 0; i++)
            {
                var holdCompartment = containerHoldCompartments[i];
                if (GetCSISCompartmentHoldNo(holdCompartment) == midHoldNo)
                {
                    GetCSISFuelOilCompartmentsInHold(holdCompartment, fuelOilCompartments, out containerBay);
                    if (fuelOilCompartments.Count > 0)
                    {
                        midHoldIndex = i;
                        foundFuelOilTank = true;
                    }
                }
            }
            return foundFuelOilTank;
        }
    }
    #endregion
}
