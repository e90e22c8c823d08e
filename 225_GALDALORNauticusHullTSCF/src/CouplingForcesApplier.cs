/*
 * Derives horizontal coupling forces at the supports of cargo tanks and writes them as nodal loads
 * into a cargo hold FEM model. ReadDataSources must run first. It loads the step-1 SIN data (sets,
 * load combinations, accelerations, truss axial forces) and the FEM model whose load cards and
 * writer are used later, and it reads the optional TSCF load case list. ApplyCouplingForces then
 * handles each load combination. It balances tank pressure, support reaction and inertia into a
 * horizontal resultant, shares that among compressed support trusses up to a friction limit, and
 * queues Bnload cards that SaveCards flushes to the writer. WriteResultingFemFile runs last: it
 * closes the writer and produces the output FEM file.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Loads;
using GALDALOR.Sesam.Commons.IO.SifLib.IO;
using System.Linq;
using System.IO;


namespace GALDALOR.Nauticus.Hull.TSCF
{
    public class CouplingForcesApplier
    {
        /// <summary>
        /// Expected in the same folder as the step-1 SIN file; its LCAS record selects which load
        /// combinations take part in the TSCF analysis.
        /// </summary>
        const string _sestraIputFileNameStep1 = "sestra_tc1.inp";

        List<string> _programIdentification;
        string _cargoHoldFemFileName;
        string _cargoHoldSinFileNameStep1;
        string _cargoHoldFemFileNameStep2;
        double _minimumFrictionCoefficient;
        string _setSupports;
        string _setCargoTanks;
        /// <summary>
        /// Supplies sets, load combinations, accelerations and truss axial forces; set to null at
        /// the end of ApplyCouplingForces, so ReadDataSources must run again before another call.
        /// </summary>
        FemDataSource _cargoHoldFemDSStep1;
        /// <summary>
        /// Serves both as the source of tank pressure load cards and as the writer that receives
        /// the generated Bnload cards.
        /// </summary>
        FemDataSource _cargoHoldFemDSStep2;
        /// <summary>
        /// Filled by AddNodeLoad and emptied by SaveCards after every flush, so no card is written
        /// twice.
        /// </summary>
        List<Card> _addCards;
        /// <summary>
        /// Set only by CheckAndLogTankType, which must run before either flag is read.
        /// </summary>
        bool _isCylindricalTank;
        enum CylindricalTankDirection { Transverse, Longitudinal};
        /// <summary>
        /// Defaults to Transverse, the first enum value; it is only meaningful once
        /// _isCylindricalTank is true.
        /// </summary>
        CylindricalTankDirection _cylindricalTankDirection;

        /// <summary>
        /// An empty list means every combination counts as TSCF-connected and keeps its own number
        /// when truss axial forces are read.
        /// </summary>
        List<int> _tscfLoadCaseNos = new List<int>();


        /// <summary>
        /// Only stores the inputs; no file is touched until ReadDataSources.
        /// </summary>
        public CouplingForcesApplier(List<string> programIdentification, string cargoHoldFemFileName, string cargoHoldSinFileNameStep1, string cargoHoldFemFileNameStep2, string setSupports, string setCargoTanks, double minimumFrictionCoefficient)
        {
            _programIdentification = programIdentification;
            _cargoHoldFemFileName = cargoHoldFemFileName;
            _cargoHoldSinFileNameStep1 = cargoHoldSinFileNameStep1;
            _cargoHoldFemFileNameStep2 = cargoHoldFemFileNameStep2;
            _setSupports = setSupports;
            _setCargoTanks = setCargoTanks;
            _minimumFrictionCoefficient = minimumFrictionCoefficient;
        }

        /// <summary>
        /// Echo/log the input data given by user.
        /// </summary>
        public void LogInputData()
        {
            foreach (string line in _programIdentification)
            {
                Logger.Info(this, line);
            }
            Logger.NewLine();
            
            Logger.Info(this, "{INPUT DATA}");
            Logger.Info(this, "Cargo hold model FEM file: " + _cargoHoldFemFileName);
            Logger.Info(this, "Cargo hold model SIN file, step 1: " + _cargoHoldSinFileNameStep1);
            Logger.Info(this, "Cargo hold model FEM file, step 2: " + _cargoHoldFemFileNameStep2);
            Logger.Info(this, "Set icluding supports: " + _setSupports);
            Logger.Info(this, "Set icluding cargo tanks: " + _setCargoTanks);
            Logger.Info(this, "Minimum friction coefficient: " + _minimumFrictionCoefficient.ToString());
            Logger.NewLine();
        }

        /// <summary>
        /// Read cargo hold fem files, from both step 1 and step 2.
        /// </summary>
        /// <returns>True if succesful, false if failed.</returns>
        public bool ReadDataSources()
        {
            Logger.NewLine();
            Logger.Info(this, "{LOADING CARGO HOLD SIN FILE INCLUDING LOAD COMBINATIONS APPLICABLE FOR APPLICATION OF COUPLING FORCES}");
            // Read as SIN because the truss axial forces and load combinations used by
            // ApplyCouplingForces come from this file.
            _cargoHoldFemDSStep1 = new FemDataSource(_cargoHoldSinFileNameStep1);
            _cargoHoldFemDSStep1.ReadSIN();

            Logger.NewLine();
            Logger.Info(this, "{LOADING CARGO HOLD FEM FILE FOR APPLICATION OF COUPLING FORCES}");
            // Read from the original FEM file name; the result is written under
            // _cargoHoldFemFileNameStep2 in WriteResultingFemFile.
            _cargoHoldFemDSStep2 = new FemDataSource(_cargoHoldFemFileName);
            _cargoHoldFemDSStep2.ReadFEM();

            // Locates sestra_tc1.inp next to the step-1 SIN file; if that file is absent the list
            // stays empty. The method returns true in every case.
            _tscfLoadCaseNos = this.ReadTscfLoadCaseNos();

            return true;
        }

        /// <summary>
        /// Apply coupling forces. Based on the old tscf-program, but updated in respect of
        /// added support for Trigonometry.Vector and trigonometry library.
        /// </summary>
        /// <returns>True if succesful, false if failed.</returns>
        public bool ApplyCouplingForces()
        {
            _addCards = new List<Card>();

            Logger.NewLine();
            Logger.Info(this, "{CALCULATING COPUPLING FORCES}");

            // Both named sets must exist in the step-1 data; otherwise the method returns false
            // before any card is queued.
            var setElementsSetStep1 = _cargoHoldFemDSStep1.SetElements;

            Dictionary<int, Element> elementsFromSetCargoTanks;
            if (!setElementsSetStep1.TryGetValue(_setCargoTanks, out elementsFromSetCargoTanks))
            {
                Logger.Info(this, "ERROR: Was not able to get set including shell elements representing cargo tanks");
                return false;
            }

            Dictionary<int, Element> elementsFromSetSupport;
            if (!setElementsSetStep1.TryGetValue(_setSupports, out elementsFromSetSupport))
            {
                Logger.Info(this, "ERROR: Was not able to get set including truss elements representing supports");
                return false;
            }

            // Elements in the support set that are not trusses are ignored for both the force sums
            // and the applied loads.
            List<Truss> supportTrusses = new List<Truss>();
            foreach (var element in elementsFromSetSupport)
            {
                Truss truss = element.Value as Truss;
                if (truss != null)
                {
                    supportTrusses.Add(truss);
                }
            }
            // Must run before the loop, because the tank type and orientation it sets decide the
            // projections, node ordering and kept force components below.
            if (!CheckAndLogTankType(supportTrusses))
                return false;

            Logger.IncreaseIndent();

            foreach (KeyValuePair<string, int> combination in _cargoHoldFemDSStep1.LoadsByName)
            {
                Logger.NewLine();
                string line = "".PadLeft(66, '*');
                Logger.Info(this, line);
                Logger.Info(this, " Loading combination: " + combination.Key);
                Logger.Info(this, line);

                // Calculate resultant force due to pressures
                int llc = combination.Value;
                // Example: with TSCF list {3, 5, 7}, combination 5 is connected and combination 4
                // is not; with an empty list every combination is connected.
                bool isConnectedToTscf = (_tscfLoadCaseNos.Count == 0 || _tscfLoadCaseNos.Count > 0 && _tscfLoadCaseNos.Contains(llc));

                // For consistency in structure model, a new load combination number is scheduled if TCSF load combinations are defined,
                // even if a load combination is not considered in the TSCF-analysis
                int lcSN_ = llc;
                // Example: with TSCF list {3, 5, 7} and 10 combinations, llc 5 reads axial forces
                // from result case 2 (its position + 1) and llc 4 from case 11; with an empty list
                // llc is used as it is.
                if (_tscfLoadCaseNos.Count > 0)
                {
                    lcSN_ = _cargoHoldFemDSStep1.LoadsByName.Count + 1;
                    if (isConnectedToTscf)
                    {
                        lcSN_ = _tscfLoadCaseNos.IndexOf(llc) + 1;
                    }
                }

                // Pressures come from the step-2 load cards, looked up with the step-1 combination
                // number llc.
                Vector F_tank = CalculateResultantForceTanks(combination.Value, elementsFromSetCargoTanks);
                double F_tank_mag = Math.Sqrt(F_tank.x * F_tank.x + F_tank.y * F_tank.y);

                // Calculate resultant force due to supports
                double sumAxialForceFromTrusses;
                double sumAxialForceFromTrusses_verticalProjection;
                // Only compressive (negative) truss forces are summed, so both totals are zero or
                // negative.
                GetTotalAxialForceVerticalProjection(supportTrusses, lcSN_, out sumAxialForceFromTrusses, out sumAxialForceFromTrusses_verticalProjection);

                // Calculate resultant force due to inertia loads
                double bgravied_X = 0;
                double bgravied_Y = 0;
                double bgravied_Z = 0;
                double M_tank = 0;
                if (_cargoHoldFemDSStep1.Bgravs.ContainsKey(combination.Value))
                {
                    bgravied_X = _cargoHoldFemDSStep1.Bgravs[combination.Value].Gx;
                    bgravied_Y = _cargoHoldFemDSStep1.Bgravs[combination.Value].Gy;
                    bgravied_Z = _cargoHoldFemDSStep1.Bgravs[combination.Value].Gz;
                }
                
                // True when the vertical acceleration is nonzero, which is the case where a tank
                // mass can be derived. Example: Z_total −1000, Z_pressure −200 and Acc_Z −9.81
                // give Mass_tank = −800 / −9.81 ≈ 81.5.
                bool invalidBGRAV = Math.Abs(bgravied_Z) > 1E-6;
                if (invalidBGRAV)
                {
                    M_tank = (sumAxialForceFromTrusses_verticalProjection - F_tank.z) / bgravied_Z;
                }

                // When Acc_Z is near zero, M_tank stays 0, so the inertia terms vanish and only
                // the pressure resultant remains.
                double F_inertia_X = M_tank * bgravied_X;
                double F_inertia_Y = M_tank * bgravied_Y;         
                double F_inertia_XY = Math.Sqrt(F_inertia_X * F_inertia_X + F_inertia_Y * F_inertia_Y);

                // Sum of all forces
                double F_total_X = F_inertia_X + F_tank.x;
                double F_total_Y = F_inertia_Y + F_tank.y;
                double F_total_XY = Math.Sqrt(F_total_X * F_total_X + F_total_Y * F_total_Y);

                // Log calculated forces
                if (invalidBGRAV)
                {
                    Logger.NewLine();
                    Logger.Info(this, "Global acceleration field (for application of inertia loads):");
                    Logger.IncreaseIndent();
                    Logger.Info(this, "Acc_X: " + bgravied_X.ToString("E4").PadLeft(12));
                    Logger.Info(this, "Acc_Y: " + bgravied_Y.ToString("E4").PadLeft(12));
                    Logger.Info(this, "Acc_Z: " + bgravied_Z.ToString("E4").PadLeft(12));
                    Logger.DecreaseIndent();
                }

                Logger.NewLine();
                Logger.Info(this, "Horizontal resultant force due to tank pressures:");
                Logger.IncreaseIndent();
                Logger.Info(this, "X_pressure: " + F_tank.x.ToString("E6").PadLeft(16));
                Logger.Info(this, "Y_pressure: " + F_tank.y.ToString("E6").PadLeft(16));
                Logger.Info(this, "XY_pressure: " + F_tank_mag.ToString("E6").PadLeft(15));
                Logger.DecreaseIndent();

                Logger.NewLine();
                Logger.Info(this, "Vertical resultant force due to tank pressure:");
                Logger.IncreaseIndent();
                Logger.Info(this, "Z_pressure:" + F_tank.z.ToString("E6").PadLeft(15));
                Logger.DecreaseIndent();
                Logger.NewLine();

                if (_isCylindricalTank)
                {
                    Logger.Info(this, "Vertical projection of total axial force in truss elements:");
                    Logger.IncreaseIndent();
                    Logger.Info(this, "Z_total:   " + sumAxialForceFromTrusses_verticalProjection.ToString("E6").PadLeft(15));
                }
                else
                {
                    Logger.Info(this, "Total axial force in vertical truss elements:");
                    Logger.IncreaseIndent();
                    Logger.Info(this, "Z_total:   " + sumAxialForceFromTrusses.ToString("E6").PadLeft(15));
                }

                Logger.DecreaseIndent();

                if (invalidBGRAV)
                {
                    Logger.NewLine();
                    Logger.Info(this, "Mass of tank structure ([Z_total - Z_pressure] / Acc_Z)");
                    Logger.IncreaseIndent();
                    Logger.Info(this, "Mass_tank: " + M_tank.ToString("E6").PadLeft(15));
                    Logger.DecreaseIndent();

                    Logger.NewLine();
                    Logger.Info(this, "Horizontal resultant force due to inertia loads (Mass_tank * Acc):");
                    Logger.IncreaseIndent();
                    Logger.Info(this, "X_inertia: " + F_inertia_X.ToString("E6").PadLeft(16));
                    Logger.Info(this, "Y_inertia: " + F_inertia_Y.ToString("E6").PadLeft(16));
                    Logger.Info(this, "XY_inertia: " + F_inertia_XY.ToString("E6").PadLeft(15));
                    Logger.DecreaseIndent();

                    Logger.NewLine();
                    Logger.Info(this, "Total horizontal resultant force (pressure + inertial):");
                    Logger.IncreaseIndent();
                    Logger.Info(this, "X_total: " + F_total_X.ToString("E6").PadLeft(16));
                    Logger.Info(this, "Y_total: " + F_total_Y.ToString("E6").PadLeft(16));
                    Logger.Info(this, "XY_total: " + F_total_XY.ToString("E6").PadLeft(15));
                    Logger.DecreaseIndent();
                }

                // A cylindrical tank keeps only the horizontal component along its axis (X for
                // longitudinal, Y for transverse), and the magnitude becomes the absolute value of
                // that component.
                if (_isCylindricalTank)
                {
                    Logger.NewLine();
                    if (_cylindricalTankDirection == CylindricalTankDirection.Longitudinal)
                    {
                        F_total_Y = 0.0;
                        F_total_XY = Math.Abs(F_total_X);
                        Logger.Info(this, "Horizontal force in longitudinal direction applied on the ends of truss elements:");
                    }
                    else
                    {
                        F_total_X = 0;
                        F_total_XY = Math.Abs(F_total_Y);
                        Logger.Info(this, "Horizontal force in transverse direction applied on the ends of truss elements:");
                    }
                }


                // Apply/add nodal loads
                Vector F_horizontal = new Vector(F_total_X, F_total_Y, 0.0);
                F_horizontal.unit();
                F_horizontal.x = Math.Round(F_horizontal.x, 3, MidpointRounding.AwayFromZero);
                F_horizontal.y = Math.Round(F_horizontal.y, 3, MidpointRounding.AwayFromZero);

                if (!_isCylindricalTank)
                {
                    Logger.NewLine();
                    Logger.Info(this, "Horizontal unit vector giving direction for applied coupling forces:");
                    Logger.IncreaseIndent();
                    Logger.Info(this, "X: " + F_horizontal.x.ToString("F3").PadLeft(6));
                    Logger.Info(this, "Y: " + F_horizontal.y.ToString("F3").PadLeft(6));
                    Logger.DecreaseIndent();
                }

                int llcStep2;
                // Loads go only to a step-2 combination with the same name; otherwise the support
                // table and the loads are skipped for this combination.
                if (_cargoHoldFemDSStep2.LoadsByName.TryGetValue(combination.Key, out llcStep2))
                {
                    Logger.NewLine();
                    if (!_isCylindricalTank)
                    {
                        Logger.Info(this, "Horizontal force applied on the ends of vertical truss elements:");
                    }
                    string header_line = "Element      Axial force          Node            Fx            Fy";
                    string dash_line = "".PadLeft(header_line.Length, '-');
                    Logger.Info(this, header_line);
                    Logger.Info(this, dash_line);

                    double totalForce_X = 0;
                    double totalForce_Y = 0;

                    // Recomputed for every combination from the same tank set; null only when that
                    // set is empty.
                    Point3D tankCentroid = this.GetTankCentroid(elementsFromSetCargoTanks.Values.ToList<Element>());
                    if (tankCentroid == null)
                    {
                        Logger.Info(this, "ERROR: Unable to get tank centroid");
                        return false;
                    }

                    foreach (Truss truss in supportTrusses)
                    {
                        double axialForce = truss.GetAxialForce(lcSN_);
                        Node node0 = truss.Nodes[0];
                        Node node1 = truss.Nodes[truss.Nodes.Count - 1];

                        // After the swap, node0 is the upper end of a prismatic tank's support, or
                        // the end nearer the tank axis of a cylindrical tank, measured in its
                        // cross-section plane.
                        bool turnNodes = false;
                        if (!_isCylindricalTank)
                        {
                            if (node1.Gcoord.z > node0.Gcoord.z)
                            {
                                turnNodes = true;
                            }
                        }
                        else if (this.GetNodeTankCentroidDistance(node0, tankCentroid) > this.GetNodeTankCentroidDistance(node1, tankCentroid))
                        {
                            turnNodes = true;
                        }

                        if (turnNodes)
                        {
                            Node node_tmp = node0;
                            node0 = node1;
                            node1 = node_tmp;
                        }

                        Vector F_clamp_node0 = new Vector();
                        Vector F_clamp_node1 = new Vector();

                        // Trusses in tension or without force get no load, and their zero vectors
                        // are still logged.
                        if (axialForce < 0)
                        {
                            F_clamp_node0.copy(F_horizontal);
                            F_clamp_node1.copy(F_horizontal);

                            // For a compressed truss and a positive friction coefficient, the
                            // scale is negative in both branches of GetLateralForceScale. So node0
                            // is pushed against F_horizontal and node1 along it, an equal and
                            // opposite pair. Outside the TSCF list, the unscaled unit direction is
                            // applied at both ends.
                            if (isConnectedToTscf)
                            {
                                double scale = GetLateralForceScale(sumAxialForceFromTrusses, F_total_XY, axialForce);
                                F_clamp_node0.scale(scale);
                                F_clamp_node1.scale(-scale);
                            }

                            this.AddNodeLoad(llcStep2, node0.Id, F_clamp_node0);
                            this.AddNodeLoad(llcStep2, node1.Id, F_clamp_node1);
                        }


                        // Log calculated forces
                        string info = truss.Id.ToString().PadLeft(7);
                        info += axialForce.ToString("E6").PadLeft(17);
                        info += node0.Id.ToString().PadLeft(14);
                        info += F_clamp_node0.x.ToString("E4").PadLeft(14);
                        info += F_clamp_node0.y.ToString("E4").PadLeft(14);
                        Logger.Info(this, info);

                        info = node1.Id.ToString().PadLeft(38);
                        info += F_clamp_node1.x.ToString("E4").PadLeft(14);
                        info += F_clamp_node1.y.ToString("E4").PadLeft(14);
                        Logger.Info(this, info);

                        // Only the node1 forces are summed. Below the friction capacity their
                        // magnitude is close to F_total_XY, apart from rounding of the unit
                        // vector; otherwise it equals |sum of axial forces| × friction
                        // coefficient.
                        totalForce_X += F_clamp_node1.x;
                        totalForce_Y += F_clamp_node1.y;
                    }

                    if (isConnectedToTscf)
                    {
                        double totalForce_XY = Math.Sqrt(totalForce_X * totalForce_X + totalForce_Y * totalForce_Y);

                        Logger.NewLine();
                        if (_isCylindricalTank)
                        {
                            Logger.Info(this, "Sum of horizontal forces transferred in way of tank supports:");
                        }
                        else
                        {
                            Logger.Info(this, "Sum of horizontal forces transferred in way of vertical supports:");
                        }

                        // Uses the same capacity test as GetLateralForceScale, to state in the log
                        // when the friction limit governed the shares.
                        if (Math.Abs(F_total_XY) > Math.Abs(sumAxialForceFromTrusses * _minimumFrictionCoefficient))
                        {
                            Logger.Info(this, "(limited by friction capacity: F_Z * Minimum friction coefficient)");
                        }

                        Logger.IncreaseIndent();
                        Logger.Info(this, "X:  " + totalForce_X.ToString("E8").PadLeft(16));
                        Logger.Info(this, "Y:  " + totalForce_Y.ToString("E8").PadLeft(16));
                        Logger.Info(this, "XY:" + totalForce_XY.ToString("E8").PadLeft(17));
                        Logger.DecreaseIndent();
                    }

                    // Flushing when more than 500000 cards are queued keeps memory bounded;
                    // SaveCards clears the list.
                    if (_addCards.Count > 500000)
                    {
                        SaveCards();
                    }
                }
            }

            Logger.DecreaseIndent();

            // Writes the cards still queued after the last combination.
            SaveCards();

            // Dropping the step-1 data means this method cannot be repeated without calling
            // ReadDataSources again.
            _cargoHoldFemDSStep1 = null; // Release memory

            return true;
        }
        /// <summary>
        /// Averages node coordinates over every element occurrence, so a node shared by several
        /// elements counts once per element. Example: two triangles sharing an edge contribute six
        /// points, and the two shared nodes are weighted twice.
        /// </summary>
        private Point3D GetTankCentroid(List<Element> elements)
        {
            if (elements == null || elements.Count == 0) return null;

            List<Node> allNodes = elements
                                      .SelectMany(e => e.Nodes)  // flatten all nodes
                                      .ToList();
            double x = allNodes.Average(n => n.Gcoord.x);
            double y = allNodes.Average(n => n.Gcoord.y);
            double z = allNodes.Average(n => n.Gcoord.z);
            return new Point3D(x, y, z);
        }

        private double GetNodeTankCentroidDistance(Node node1, Point3D centroid)
        {
            // Returns 0 when the node or the centroid is missing, so no swap happens for that
            // truss.
            if (node1 == null || centroid == null) return 0;

            double dx = node1.Gcoord.x - centroid.X;
            double dy = node1.Gcoord.y - centroid.Y;
            double dz = node1.Gcoord.z - centroid.Z;

            // Removes the coordinate along the tank axis so the distance lies in the tank
            // cross-section. Example: longitudinal tank, node at (5, 3, 4) and centroid at (0, 0,
            // 0) give √(9 + 16) = 5.
            if (_cylindricalTankDirection == CylindricalTankDirection.Longitudinal)
            {

                dx = 0;
            }
            else if (_cylindricalTankDirection == CylindricalTankDirection.Transverse)
            {
                dy = 0;
            }
            double dist = Math.Sqrt(dx * dx + dy * dy + dz * dz);
            return dist;
        }

        private bool CheckAndLogTankType(List<Truss> supportTrusses)
        {

            // Returns false only on null; an empty list passes and is treated as a prismatic tank.
            if (supportTrusses == null)
            {
                Logger.Info(this, "ERROR: No truss elements were found in set " + _setSupports);
                return false;
            }

            Vector verticalDir = new Vector(0, 0, 1);
            bool isRotatedTruss = false;
            List<Vector> trussesDirections = new List<Vector>();
            foreach (var truss in supportTrusses)
            {
                Vector vec0 = truss.Nodes.First().Gcoord;
                Vector vec1 = truss.Nodes.Last().Gcoord;
                Vector vec2 = new Vector(vec0, vec1);
                vec2.unit();
                trussesDirections.Add(vec2);
                // Angle between the truss line and the vertical, in degrees, ignoring which end
                // comes first. Example: direction (0, 0.5, 0.866) gives acos(0.866) = 30°, which
                // marks the truss as inclined.
                double angleToVerticalPlan = Math.Acos(Math.Abs(vec2.dot(verticalDir))) * 180 / Math.PI; // degrees
                if (angleToVerticalPlan > 10)
                {
                    isRotatedTruss = true;
                }
            }
            Logger.IncreaseIndent();

            if (isRotatedTruss)
            {
                _isCylindricalTank = true;
                Logger.Info(this, "Cylindrical tank, with saddle supports, identified as minimum one truss element has an angle to a vertical plane");

                
                Vector X = new Vector(1.0, 0, 0);
                Vector Y = new Vector(0, 1.0, 0);

                List<double> trussAngleToX = new List<double>();
                List<double> trussAngleToY = new List<double>();

                // Every truss is tested, including vertical ones, against the same 80–100 band
                // used below.
                for (int trussCounter = 0; trussCounter < trussesDirections.Count; trussCounter++)
                {
                    double angleToX = Vector.angle(X, trussesDirections[trussCounter]);
                    double angleToY = Vector.angle(Y, trussesDirections[trussCounter]);

                    trussAngleToX.Add(angleToX);
                    trussAngleToY.Add(angleToY);
                }

                // Vertical trusses are also perpendicular to both X and Y, so the inclined trusses
                // decide the outcome. The X test runs first, so all trusses near the YZ plane give
                // a longitudinal tank.
                if (trussAngleToX.All(a => Math.Abs(a) > 80 && Math.Abs(a) < 100))
                {
                    _cylindricalTankDirection = CylindricalTankDirection.Longitudinal;
                    Logger.Info(this, "Cylindrical tank arranged in longitudinal direction, as all truss elements are in YZ-plane");
                }
                else if (trussAngleToY.All(a => Math.Abs(a) > 80 && Math.Abs(a) < 100))
                {
                    _cylindricalTankDirection = CylindricalTankDirection.Transverse;
                    Logger.Info(this, "Cylindrical tank arranged in transverse direction, as all truss elements are in XZ-plane");
                }
                else
                {
                    // An inclined truss outside both planes makes the orientation undecidable, and
                    // ApplyCouplingForces stops with false.
                    Logger.Info(this, "Error: Not able to determine tank orientation (longitudinal / transverse)");
                    Logger.DecreaseIndent();
                    return false;
                }
            }
            else
            {
                Logger.Info(this, "Prismatic tank, with vertical wooden supports, identified as all truss elements are arranged in vertical direction");
            }

            Logger.DecreaseIndent();
            return true;
        }

        /// <summary>
        /// Get text line with marks before and after reference text
        /// </summary>
        /// <param name="refText">Text which will have marks before and after</param>
        /// <returns>Plus marks before and after refText. Will have a total length of 66 or more</returns>
        private string GetDashLineWithTextAtMiddle(string refText)
        {
            // Example: a 10-character text gives width 66 with 28 dashes on each side; an
            // 11-character text gives 27 dashes before and 28 after, because the odd dash goes
            // last.
            int lineLength = Math.Max(66, refText.Length + 6);
            string preMarks = "".PadLeft((lineLength - refText.Length) / 2, '-');
            string postMarks = "".PadLeft(lineLength - preMarks.Length - refText.Length, '-');

            return preMarks + refText + postMarks;
        }

        /// <summary>
        /// Get total axial force in trusses
        /// </summary>
        /// <param name="supportTrusses">List of truss elements</param>
        /// <param name="lcSN">SN Loading combination to get axial force for</param>
        /// <param name="sumAxialForceFromTrusses">Sum of axial force, in trusses, for LLC 'lcSN'</param>
        /// <param name="sumAxialForceFromTrusses_verticalProjection">Sum of axial force in trusses, in vertical direction, for llc 'lcSN'</param>
        private void GetTotalAxialForceVerticalProjection(List<Truss> supportTrusses, int lcSN, out double sumAxialForceFromTrusses, out double sumAxialForceFromTrusses_verticalProjection)
        {
            // Both outputs start at zero, so a list without compressed trusses yields 0 and 0.
            sumAxialForceFromTrusses = 0.0;
            sumAxialForceFromTrusses_verticalProjection = 0.0;

            Vector verticalDir = new Vector(0, 0, 1);
            foreach (var truss in supportTrusses)
            {
                double axialForce = truss.GetAxialForce(lcSN);

                if (axialForce >= 0)
                {
                    // Only axial forces that are compression forces are used
                    continue;
                }

                sumAxialForceFromTrusses += axialForce;

                Vector trussDirection = new Vector(truss.Nodes[0].Gcoord, truss.Nodes[truss.Nodes.Count - 1].Gcoord);
                trussDirection.unit();
                double scale = trussDirection.dot(verticalDir);
                // Trusses within 0.1 rad (about 5.7°) of vertical count in full; others are scaled
                // by |cos|. Example: −100 at 30° adds −86.6.
                if (Math.Acos(Math.Abs(scale)) < 0.1)
                {
                    sumAxialForceFromTrusses_verticalProjection += axialForce;

                }
                else
                {
                    sumAxialForceFromTrusses_verticalProjection += axialForce * Math.Abs(scale);
                }
            }
        }

        /// <summary>
        /// To scale lateral force (tangential force) so the sum of lateral forces on rigid nodes only transfers "lateral" forces down to a friction surface limit
        /// </summary>
        /// <param name="totalForce_Axial">Total axial force in the support trusses</param>
        /// <param name="totalForce_lateral">Total force (XY-direction)</param>
        /// <param name="axialForce">Axial force in the current truss</param>
        /// <returns>Scale for the lateral force on the current truss</returns>
        private double GetLateralForceScale(double totalForce_Axial, double totalForce_lateral, double axialForce)
        {
            // Compares friction capacity with the lateral demand. Example with μ = 0.1, total −400
            // and truss −100: demand 30 is below capacity 40, so the scale is 100·30/−400 = −7.5,
            // and the shares of all compressed trusses add up to 30. Demand 50 gives −100·0.1 =
            // −10, capping the total at 40.
            if (-totalForce_Axial * _minimumFrictionCoefficient > totalForce_lateral)
            {
                if (totalForce_Axial < 0 && axialForce < 0)
                    return -axialForce * totalForce_lateral / totalForce_Axial;
                else
                    return 0;
            }
            else
            {
                return axialForce * _minimumFrictionCoefficient;
            }
        }

        /// <summary>
        /// Add nodal load
        /// </summary>
        /// <param name="llc">Loading combination</param>
        /// <param name="nodeNo">Node number</param>
        /// <param name="force">Nodal load, giving in GLOBAL coordinate system</param>
        private void AddNodeLoad(int llc, int nodeNo, Vector force)
        {
            // Carries the load combination, node number and the three global force components
            // among fixed fields; the card is only queued here and is written by SaveCards.
            var dConstants = new double[] { 13, llc, 1, 0, 0, nodeNo, 6, force.x, force.y, force.z, 0, 0, 0 };
            Bnload bnload = new Bnload();
            bnload.Initialize(dConstants);
            
            _addCards.Add(bnload);
        }

        /// <summary>
        /// Calculate resultant force due to pressure from tanks
        /// </summary>
        /// <param name="llc">Loading combination to be calculated for</param>
        /// <param name="elements">Element to take shell elements from (representing tank structure)</param>
        /// <returns>Returns resulting vector, of force resulting from tank pressure</returns>
        private Vector CalculateResultantForceTanks(int llc, Dictionary<int, Element> elements)
        {
            Vector F_T = new Vector();

            // Pressure cards are keyed by element number; elements without cards, or without a
            // Shell, add nothing.
            LoadContainer loadContainer = _cargoHoldFemDSStep2.LoadCardSource.Load(llc);

            // Sum forces from all tanks
            foreach (var element in elements)
            {
                Shell shell = element.Value as Shell;
                List<Beuslo> beusloSs;
                if (shell != null && loadContainer.TryGetValue(element.Key, out beusloSs))
                {
                    if (beusloSs != null)
                    {
                        // Sum forces from tscf-load special
                        foreach (Beuslo beuslo in beusloSs)
                        {
                            // Calculate force on tank element
                            Vector F_T_this_Shell = this.CalculateElementForce(beuslo, shell);

                            // Sum all tank-forces
                            F_T.add(F_T_this_Shell);
                        }
                    }
                }
            }

            return F_T;
        }

        /// <summary>
        /// Calculate resultant force due to pressure from tanks
        /// </summary>
        /// <param name="beuslo">Beuslo class with data about type of load, size, etc</param>
        /// <param name="shell">Element to take shell elements from (representing tank structure)</param>
        /// <returns>Returns resulting vector, of force resulting from tank pressure</returns>
        private Vector CalculateElementForce(Beuslo beuslo, Shell shell)
        {
            Vector F_T = new Vector();
            // Example: Ndof 4 with pressures 10, 12, 14, 16 averages to 13, and an area of 2 gives
            // 26 along the shell normal.
            if (beuslo.Lotyp == 1)      // Uniform pressure specified
            {
                // Calculate average pressure
                double p_ave = 0;
                for (int i = 0; i < beuslo.Ndof; i++)
                {
                    p_ave += beuslo.Rload[i];
                }
                p_ave = p_ave / (beuslo.Ndof * 1.0);

                // Calculate force: Force = Perpendicular pressure * Surface Area
                double F_ave = p_ave * shell.Area;

                // Resultant force as a vector
                F_T.init(F_ave * shell.Normal.x, F_ave * shell.Normal.y, F_ave * shell.Normal.z);
            }
            else if (beuslo.Lotyp == 2) // Uniform force specified
            {
                // Sum force components
                Vector F_comp = new Vector();
                // Rload holds one (x, y, z) triple per point. Example: Ndof 6 with (1,0,0) and
                // (3,0,0) sums to (4,0,0), and scaling by 3/6 gives the average (2,0,0), then
                // multiplied by area. Other load types return a zero vector.
                for (int i = 0; i < beuslo.Ndof; i = i + 3)
                {
                    F_comp.add(beuslo.Rload[i], beuslo.Rload[1 + i], beuslo.Rload[2 + i]);
                }

                // Average force
                F_comp.scale(3.0 / (beuslo.Ndof * 1.0));            // Ave_Force = Sum_Force / (Ndof / 3)
                F_T.copy(F_comp);
                F_T.scale(shell.Area);
            }
            return F_T;
        }

        /// <summary>
        /// To save cards updated or created
        /// </summary>
        private void SaveCards()
        {
            if (_addCards == null)
            {
                return;
            }

            if (_addCards.Count <= 0)
            {
                return;
            }

            // Dispatch matches the exact runtime type, so each card reaches its typed SaveCard
            // overload; any other type is only logged.
            foreach (Card card in _addCards)
            {
                var cardType = card.GetType();
                if (cardType == typeof(Tdload))
                {
                    _cargoHoldFemDSStep2.Writer.SaveCard(card as Tdload);
                }
                else if (cardType == typeof(Bgrav))
                {
                    _cargoHoldFemDSStep2.Writer.SaveCard(card as Bgrav);
                }
                else if (cardType == typeof(Beuslo))
                {
                    _cargoHoldFemDSStep2.Writer.SaveCard(card as Beuslo);
                }
                else if (cardType == typeof(Beload1))
                {
                    _cargoHoldFemDSStep2.Writer.SaveCard(card as Beload1);
                }
                else if (cardType == typeof(Bello2))
                {
                    _cargoHoldFemDSStep2.Writer.SaveCard(card as Bello2);
                }
                else if (cardType == typeof(Bnload))
                {
                    _cargoHoldFemDSStep2.Writer.SaveCard(card as Bnload);
                }
                else
                {
                    Logger.Error(this, "Unknown card type");
                }
            }
            _addCards.Clear();
        }

        /// <summary>
        /// Write updated FEM-file, including results and updated loads
        /// </summary>
        public void WriteResultingFemFile()
        {
            Logger.NewLine();
            Logger.Info(this, "{WRITING CARGO HOLD MODEL FEM FILE INCLUDING COUPLING FORCES}");

            // Order matters: the Date card is written, the writer is closed, the SIN data is
            // converted to the output FEM file, and then that file's last line is rewritten.
            _cargoHoldFemDSStep2.Writer.SaveCard(new Date(_programIdentification.ToArray()));
            _cargoHoldFemDSStep2.Writer.Close();

            _cargoHoldFemDSStep2.ConvertSinToFem(_cargoHoldFemFileNameStep2);

            this.UpdateFEMFileLastLine(_cargoHoldFemFileNameStep2);

            Logger.Info(this, "{EXPORTED FEM SUCCESSFULLY} to " + _cargoHoldFemFileNameStep2);
        }

        /// <summary>
        /// Update last line in cargo hold model FEM-file to a valid "IEND"
        /// </summary>
        /// <param name="fileName">File to update last line for</param>
        private void UpdateFEMFileLastLine(string fileName)
        {
            // An empty name or a missing file leaves everything unchanged.
            if (fileName == "")
            {
                return;
            }

            if (!File.Exists(fileName))
            {
                return;
            }

            // Copies the file line by line into a temporary file and then replaces the original.
            // Only the final line changes, and only if it starts with IEND.
            string tempFile = fileName + "_temp";

            StreamReader scrFile = new StreamReader(fileName);
            StreamWriter outFile = new StreamWriter(tempFile, false);

            while (!scrFile.EndOfStream)
            {
                string aLine = scrFile.ReadLine();
                if (scrFile.EndOfStream && aLine.StartsWith("IEND"))
                {
                    aLine = "IEND      0.00000000E+00  0.00000000E+00  0.00000000E+00  0.00000000E+00";
                }
                outFile.WriteLine(aLine);
            }

            scrFile.Close();
            outFile.Close();

            File.Delete(fileName);
            File.Move(tempFile, fileName);
        }

        private List<int> ReadTscfLoadCaseNos()
        {
            string lastLcas_text = "LCAS ";
            string lastLcas_text_dash_line = "   ";

            // Replaces the file name part of the SIN path, so folder/model.SIN becomes
            // folder/sestra_tc1.inp.
            string cargoHoldFemFolder = Path.GetFileName(_cargoHoldSinFileNameStep1);
            string sestraIputPath = _cargoHoldSinFileNameStep1.Replace(cargoHoldFemFolder, _sestraIputFileNameStep1);
            string total = string.Empty;
            bool save = false;

            if (File.Exists(sestraIputPath))
            {
                StreamReader rFile = new StreamReader(sestraIputPath);

                // Collection starts at a line beginning with "LCAS " and continues through the
                // following lines that start with three spaces. Any later LCAS block is appended
                // as well.
                while (!rFile.EndOfStream)
                {
                    string line = rFile.ReadLine();
                    if (line.StartsWith(lastLcas_text))
                    {
                        save = true;
                    }
                    if (save && !line.StartsWith(lastLcas_text) && !line.StartsWith(lastLcas_text_dash_line))
                    {
                        save = false;
                    }

                    if (save)
                    {
                        total += line;
                    }
                }
                rFile.Close();
            }

            List<int> llcNos = new List<int>();
            if (total != string.Empty)
            {
                // Example: "LCAS 1. 1. 3. 5. 7." becomes "1.1.3.5.7."; splitting on dots and
                // parsing gives 1, 1, 3, 5, 7, and the trailing empty piece is dropped.
                total = total.Replace(lastLcas_text, "").Replace(" ", "");
                List<string> items = total.Split('.').ToList();
                List<int> valueFields = new List<int>();
                foreach (var item in items)
                {
                    int value;
                    if (int.TryParse(item, out value))
                        valueFields.Add(value);
                }
                if (valueFields.Count > 2)
                {
                    // Field 0 is ignored and field 1 selects the form. With type 1 the rest is the
                    // list, so 1, 1, 3, 5, 7 gives {3, 5, 7}. Type 2 needs exactly five fields as
                    // start, step and end, so 1, 2, 1, 2, 9 gives {1, 3, 5, 7, 9}. Anything else
                    // gives an empty list.
                    int type = valueFields[1];
                    if (type == 1)
                    {
                        llcNos = valueFields.GetRange(2, valueFields.Count - 2);
                    }
                    else if (type == 2 && valueFields.Count == 5)
                    {
                        for (int i = valueFields[2]; i <= valueFields[4]; i += valueFields[3])
                            llcNos.Add(i);
                    }
                }
            }
            return llcNos;
        }
    }
}
