/*
 * Solves a shaft modelled as beam finite elements for nodal displacements, and iterates the
 * contact state of nodes that sit inside radial bearing gaps until every node passes its
 * convergence test. Initialize validates the node and beam lists, assembles the global stiffness
 * matrix and force vector from each beam's element matrices and the nodal forces, resets the gap
 * nodes and runs a first solve. Analysis must follow it, because it refuses to run otherwise and
 * clears the flag when done. Each solve copies the assembled matrices, applies node boundary
 * conditions as springs or fixed values, solves with a banded Gaussian elimination or MathNet, and
 * writes displacements back to nodes and beams. Between solves, the 2D or 3D update step switches
 * gap nodes between contacting and free or moves a contact angle, and the last updated node and
 * the iteration counters are shared across steps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;

namespace GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver
{
    /// <summary>
    /// Holds the model lists, the assembled and constrained system matrices, and the iteration
    /// flags that Initialize, Analysis and the update steps read and write in turn. An instance is
    /// reused by calling Initialize again before each Analysis.
    /// </summary>
    public class BeamFiniteElementAnalysis
    {
        #region Basic property and field

        /// <summary>
        /// Shared by every instance. When true, IsDataCorrect requires some beam material with
        /// nonzero density instead of a nonzero applied load.
        /// </summary>
        public static bool Gravity = false;          /* 静态变量。*/

        private List<Node> _nodeList = new List<Node>();
        /// <summary>
        /// Node order defines the global numbering: node i owns rows i*Node.NodeFreedoms up to
        /// (i+1)*Node.NodeFreedoms-1 of every global matrix, so reordering the list after assembly
        /// would misalign the results. Assigning null throws.
        /// </summary>
        public List<Node> NodeList
        {
            get { return _nodeList; }
            private set
            {
                if (value != null)
                {
                    _nodeList = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("NodeList", value, "Invalid node list.");
                }
            }
        }

        private List<Beam> _beamList = new List<Beam>();
        /// <summary>
        /// Beams reference nodes by object identity, and assembly looks each end node up in
        /// NodeList, so every beam node has to be an element of that list. Assigning null throws.
        /// </summary>
        public List<Beam> BeamList
        {
            get { return _beamList; }
            private set
            {
                if (value != null)
                {
                    _beamList = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("BeamList", value, "Invalid beam list.");
                }
            }
        }

        private List<bool> _bearingContactedList = new List<bool>();
        /// <summary>
        /// Rebuilt by Postprocessing after every solve, with one contact flag per gap node in
        /// NodeList order. Unlike the node and beam lists, a null assignment is ignored rather than
        /// rejected.
        /// </summary>
        public List<bool> BearingContactedList
        {
            get => _bearingContactedList;
            private set
            {
                if (value != null)
                {
                    _bearingContactedList = value;
                }
            }
        }

        private Dictionary<int, Node> _dicMagneticForceNodeReplacedByBearing;
        /// <summary>
        /// Maps a NodeList index to the node that ResetStatorLimitationToMagneticForceNode puts
        /// back at that index. It starts null, and null assignments are ignored.
        /// </summary>
        public Dictionary<int, Node> DicMagneticForceNodeReplacedByBearing
        {
            get { return _dicMagneticForceNodeReplacedByBearing; }
            set
            {
                if (value != null)
                {
                    _dicMagneticForceNodeReplacedByBearing = value;
                }
            }
        }

        private Dictionary<int, Node> _dicMagneticForceNodeReplacedByNegativeStiffness;
        /// <summary>
        /// Same index-to-node map as the bearing one, consumed by
        /// ResetNegativeStiffnessToMagneticForceNode. It starts null, and null assignments are
        /// ignored.
        /// </summary>
        public Dictionary<int, Node> DicMagneticForceNodeReplacedByNegativeStiffness
        {
            get { return _dicMagneticForceNodeReplacedByNegativeStiffness; }
            set
            {
                if (value != null)
                {
                    _dicMagneticForceNodeReplacedByNegativeStiffness = value;
                }
            }
        }

        private Dictionary<int, MagneticForceNode> _dicMagneticForceNode = new Dictionary<int, MagneticForceNode>();
        /// <summary>
        /// Cleared at the start of every Initialize call. Null assignments are ignored, so this
        /// setter cannot replace the dictionary with null.
        /// </summary>
        public Dictionary<int, MagneticForceNode> DicMagneticForceNode
        {
            get { return _dicMagneticForceNode; }
            set
            {
                if (value != null)
                {
                    _dicMagneticForceNode = value;
                }
            }
        }

        /// <summary>
        /// True only when the bearing replacement map exists and holds at least one entry.
        /// </summary>
        public bool ReachStator
        {
            get { return DicMagneticForceNodeReplacedByBearing != null && DicMagneticForceNodeReplacedByBearing.Count > 0; }
        }

        #endregion


        #region Initialization method

        /// <summary>
        /// Assignments go through the validating setters, so a null list or a folder that cannot be
        /// created throws here. No assembly happens until Initialize.
        /// </summary>
        public BeamFiniteElementAnalysis(List<Node> nodeList, List<Beam> beamList, string resultFolder)
        {
            NodeList = nodeList;
            BeamList = beamList;
            ResultFolder = resultFolder;
        }

        /// <summary>
        /// Unconstrained assembly. IntroduceBoundaryCondition copies it on every solve, so it stays
        /// the same across all contact iterations.
        /// </summary>
        public Matrix GlobalStiffnessMatrix { get; private set; }
        /// <summary>
        /// Constrained copy rebuilt on each solve: spring DOFs get their stiffness added on the
        /// diagonal, and rigid DOFs become an identity row and column.
        /// </summary>
        public Matrix GlobalStiffnessMatrixC { get; private set; }

        public Matrix GlobalForceVector { get; private set; }
        /// <summary>
        /// Constrained load. After boundary conditions are applied, each rigid entry holds its
        /// prescribed displacement, which CalculateDisplacement relies on when it fills the rigid
        /// rows.
        /// </summary>
        public Matrix GlobalForceVectorC { get; private set; }

        public Matrix GlobalDisplacementVectorC { get; private set; }

        /// <summary>
        /// Global DOF indices treated as rigid, refilled in ascending order by
        /// IntroduceBoundaryCondition.
        /// </summary>
        private List<int> _globalFixedIndexC = new List<int>();
        public List<int> GlobalFixedIndexC
        {
            get => _globalFixedIndexC;
            private set => _globalFixedIndexC = value;
        }

        /// <summary>
        /// Indices of spring DOFs, in ascending order. CalculateDisplacement solves only these rows
        /// and columns when both index lists are non-empty.
        /// </summary>
        private List<int> _globalNotFixedIndexC = new List<int>();
        public List<int> GlobalNotFixedIndexC
        {
            get => _globalNotFixedIndexC;
            private set => _globalNotFixedIndexC = value;
        }

        public bool IsConvergence { get; private set; }
        /// <summary>
        /// Set from the comparison of consecutive deviation lists. It is cleared before each retry
        /// pass but not at the start of Analysis.
        /// </summary>
        public bool IsSameDeviation { get; private set; }
        /// <summary>
        /// Set by Initialize and cleared at the end of Analysis, so each Analysis call needs its
        /// own preceding Initialize.
        /// </summary>
        public bool IsInitializationDone { get; set; }

        private bool _willCalculateBeamLineResults = true;
        public bool WillCalculateBeamLineResults
        {
            get => _willCalculateBeamLineResults;
            set => _willCalculateBeamLineResults = value;
        }

        /// <summary>
        /// Default cap. InitializeMaxIterationNumber replaces it when gap nodes exist, the 2D path
        /// resets it to ten per gap node, and in 3D it only bounds the third pass.
        /// </summary>
        public int MaxIterationNumber = 2000;

        /// <summary>
        /// Counts update steps in the current pass; retry passes reset it to zero.
        /// </summary>
        public int IterationNumber { get; private set; }

        /// <summary>
        /// The order matters: the magnetic node map is cleared, the iteration cap set, the system
        /// assembled and the gap nodes put in their start contact state, and only then is the model
        /// solved once, so Analysis starts from a computed displacement field. When IsDataCorrect
        /// fails, it returns false without touching the matrices; a joint beam with no stiffness
        /// makes it throw instead.
        /// </summary>
        public bool Initialize()
        {
            if (IsDataCorrect())
            {
                ResetMagneticForceNodeResult();

                InitializeMaxIterationNumber();

                InitializeStiffnessMatrixForceVector();

                InitializeGapNodes();
                FiniteElementAnalysis();

                IsInitializationDone = true;
            }
            else
            {
                IsInitializationDone = false;
            }

            return IsInitializationDone;
        }

        private void ResetMagneticForceNodeResult()
        {
            if (DicMagneticForceNode == null || DicMagneticForceNode.Count <= 0) return;

            DicMagneticForceNode.Clear();
        }

        /// <summary>
        /// Puts the nodes stored in the bearing replacement map back into the model. Calling it
        /// while the map is null or empty does nothing.
        /// </summary>
        public void ResetStatorLimitationToMagneticForceNode()
        {
            ResetMagneticForceNode(DicMagneticForceNodeReplacedByBearing);
        }

        public void ResetNegativeStiffnessToMagneticForceNode()
        {
            ResetMagneticForceNode(DicMagneticForceNodeReplacedByNegativeStiffness);
        }

        /// <summary>
        /// Each key is a NodeList index and must be in range, or RemoveAt throws. A node is swapped
        /// only when one beam ends and another starts at its X (within 1e-10), so a node at either
        /// end of a beam chain is left alone. For a match, both beams are rewired to the stored
        /// node object.
        /// </summary>
        private void ResetMagneticForceNode(Dictionary<int, Node> dicMagneticNode)
        {
            if (dicMagneticNode == null || dicMagneticNode.Count <= 0) return;
            /* 逻辑： 
             1、遍历磁力重新定义节点字典，查找终点和起点的 coordinate.X 与目标磁力节点 X 一致的梁。
             2、将节点列表中字典键对应索引位置的节点替换为字典值。
             3、将这两根梁的尾节点和前节点替换为字典值。
             */
            foreach (KeyValuePair<int, Node> node in dicMagneticNode)	
            {
                var beam = BeamList.FirstOrDefault(b => Math.Abs(b.EndNode.Coordinate.X - node.Value.Coordinate.X) < 1e-10);
                var beam1 = BeamList.FirstOrDefault(b => Math.Abs(b.StartNode.Coordinate.X - node.Value.Coordinate.X) < 1e-10);
                if (beam != null && beam1 != null)
                {
                    // Removing and then inserting at the same index replaces the node in place and
                    // keeps every other node's index, and with it the global DOF numbering.
                    NodeList.RemoveAt(node.Key);
                    NodeList.Insert(node.Key, node.Value);
                    beam.EndNode= node.Value;
                    beam1.StartNode = node.Value;
                }

            }
        }

        /// <summary>
        /// With the default flag, every gap node restarts at angle -π/2. The new iteration logic
        /// instead restarts each node from its current contact angle.
        /// </summary>
        private void InitializeGapNodes(bool isNewIterationLogic = false)
        {
            if (GapNodeList.Count > 0)
            {
                foreach (var node in GapNodeList)
                {
                    var initialPosition = isNewIterationLogic ? node.ContactPositionAngle : -Math.PI / 2;
                    node.InitializeContactStatus(initialPosition);
                }
            }

        }

        /// <summary>
        /// Builds both global arrays from zero on each call. Every beam is initialized before any
        /// assembly. Its element matrix Ke is then added at the rows and columns of its start and
        /// end node, so entries from beams that share a node sum. For example, with the start node
        /// at index 2 and the end node at index 3, r lists 2*NodeFreedoms to 3*NodeFreedoms-1
        /// followed by 3*NodeFreedoms to 4*NodeFreedoms-1. Nodal external forces are added last.
        /// </summary>
        internal void InitializeStiffnessMatrixForceVector()
        {
            int size = NodeList.Count * Node.NodeFreedoms;
            GlobalStiffnessMatrix = new DenseMatrix(size, size);
            GlobalForceVector = new DenseMatrix(size, 1);

            foreach (Beam beam in BeamList)
            {
                beam.Initialize();
            }

            foreach (Beam beam in BeamList)
            {
                // IndexOf matches the node object itself. Initialize reaches this only after
                // IsDataCorrect has found every beam node in NodeList; a missing node would give
                // -1 here.
                int indexStart = NodeList.IndexOf(beam.StartNode);
                int indexEnd = NodeList.IndexOf(beam.EndNode);

                // Element rows 0 to NodeFreedoms-1 map to the start node's DOFs and the remaining
                // rows to the end node's, so Ke and Fe are read in that order.
                int[] r = new int[Node.NodeFreedoms * 2];
                int[] c = new int[Node.NodeFreedoms * 2];

                for (int i = 0; i < Node.NodeFreedoms; i++)
                {
                    r[i] = indexStart * Node.NodeFreedoms + i;
                    c[i] = r[i];
                    r[i + Node.NodeFreedoms] = indexEnd * Node.NodeFreedoms + i;
                    c[i + Node.NodeFreedoms] = r[i + Node.NodeFreedoms];
                }

                GlobalStiffnessMatrix = AddToGlobalStiffnessMatrix(GlobalStiffnessMatrix, r, c, beam.Ke);
                GlobalForceVector = AddToGlobalForceVector(GlobalForceVector, r, beam.Fe);
            }

            foreach (var node in NodeList)
            {
                // A full-length zero vector receives only this node's force rows, so adding it
                // changes no other entry.
                DenseMatrix fe = new DenseMatrix(size, 1);

                int indexNode = NodeList.IndexOf(node);
                int[] r = new int[Node.NodeFreedoms];

                for (int i = 0; i < Node.NodeFreedoms; i++)
                {
                    r[i] = indexNode * Node.NodeFreedoms + i;
                }

                MathNetHelp.SetMatrixWithDefinedRows(fe, r, 0, node.ExternalForce);

                GlobalForceVector = GlobalForceVector + fe as Matrix;
            }
        }

        /// <summary>
        /// Adds in place and returns the same matrix. Entries r[i] and c[j] map element row i and
        /// column j to global positions, so the element matrix must be r.Count by c.Count.
        /// </summary>
        private static Matrix AddToGlobalStiffnessMatrix(Matrix globalStiffnessMatrix, IList<int> r, IList<int> c, Matrix subStiffnessMatrix)
        {
            for (int i = 0; i < r.Count; i++)
            {
                for (int j = 0; j < c.Count; j++)
                {
                    globalStiffnessMatrix[r[i], c[j]] += subStiffnessMatrix[i, j];
                }
            }

            return globalStiffnessMatrix;
        }
        /// <summary>
        /// Adds element force row i into global row r[i] in place and returns the same vector.
        /// </summary>
        private static Matrix AddToGlobalForceVector(Matrix globalForceVector, IList<int> r, Matrix subForceVector)
        {
            for (int i = 0; i < r.Count; i++)
            {
                globalForceVector[r[i], 0] += subForceVector[i, 0];
            }

            return globalForceVector;
        }

        /// <summary>
        /// Scales the cap with the gap count: GapNodeNumber times π divided by the gap tolerance,
        /// truncated to int. For example, with 3 gap nodes and a tolerance of 0.01, π/0.01 = 314.16
        /// truncates to 314, and the cap becomes 942. With no gap nodes, the previous value stays.
        /// </summary>
        private void InitializeMaxIterationNumber()
        {
            if (GapNodeNumber > 0)
            {
                MaxIterationNumber = GapNodeNumber * (int)(Math.PI / NodeWithRadialGap.Tolerance);
            }
        }

        #endregion

        #region Calculation

        /// <summary>
        /// Works on fresh copies, so the assembled system is never altered and each contact
        /// iteration starts clean. A DOF whose spring stiffness ks is below its diagonal times
        /// RigidStiffnessRatio stays a spring: ks is added to the diagonal and ks*xs to the load,
        /// so the spring pulls toward the forced displacement xs. A stiffer DOF is treated as rigid
        /// and eliminated. Each node's results are cleared before its DOFs are processed.
        /// </summary>
        private void IntroduceBoundaryCondition()
        {
            GlobalStiffnessMatrixC = DenseMatrix.OfMatrix(GlobalStiffnessMatrix);
            GlobalForceVectorC = DenseMatrix.OfMatrix(GlobalForceVector);

            GlobalNotFixedIndexC = new List<int>();
            GlobalFixedIndexC = new List<int>();

            for (int i = 0; i < NodeList.Count; i++)
            {
                Node node = NodeList[i];
                node.ClearResutls();

                for (int j = 0; j < node.BoundaryCondition.Length; j++)
                {
                    int k = i * Node.NodeFreedoms + j;

                    double ks = node.BoundaryCondition[j].SpringStiffness;
                    double xs = node.BoundaryCondition[j].ForcedDisplacement;

                    // Example: with a diagonal of 2e8 and a ratio of 100, a spring of 1e9 stays a
                    // spring, and one of 5e10 makes the DOF rigid.
                    if (ks < GlobalStiffnessMatrixC[k, k] * NodeBoundaryCondition.RigidStiffnessRatio)
                    {
                        GlobalNotFixedIndexC.Add(k);

                        GlobalStiffnessMatrixC[k, k] += ks;
                        GlobalForceVectorC[k, 0] += xs * ks;
                    }
                    else
                    {
                        GlobalFixedIndexC.Add(k);

                        // Zeroing the whole row and column decouples this DOF, and the unit
                        // diagonal with load xs forces the solution for it to equal xs exactly.
                        for (int n = 0; n < NodeList.Count * Node.NodeFreedoms; n++)
                        {
                            GlobalStiffnessMatrixC[n, k] = 0;
                            GlobalStiffnessMatrixC[k, n] = 0;
                        }
                        GlobalStiffnessMatrixC[k, k] = 1;
                        GlobalForceVectorC[k, 0] = xs;

                        // The coupling term K[k,r]*xs moves to the right-hand side of the other
                        // DOFs. It reads the unconstrained GlobalStiffnessMatrix because row k of
                        // the copy was just zeroed. The spring test is re-evaluated against the
                        // copy's current diagonal, which is 1 for DOFs already made rigid.
                        for (int m = 0; m < NodeList.Count; m++)
                        {
                            for (int l = 0; l < Node.NodeFreedoms; l++)
                            {
                                int r = m * Node.NodeFreedoms + l;
                                if (NodeList[m].BoundaryCondition[l].SpringStiffness < GlobalStiffnessMatrixC[r, r] * NodeBoundaryCondition.RigidStiffnessRatio)
                                {
                                    GlobalForceVectorC[r, 0] -= GlobalStiffnessMatrix[k, r] * xs;
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// When the model has both rigid and spring DOFs, only the spring rows and columns are
        /// solved, with the banded elimination; otherwise MathNet's Solve handles the whole
        /// constrained system. Any exception from either route is replaced by an
        /// InvalidOperationException reporting a singular matrix, and the original exception is not
        /// kept.
        /// </summary>
        public void CalculateDisplacement()
        {
            try
            {
                if (GlobalFixedIndexC.Count > 0 && GlobalNotFixedIndexC.Count > 0)
                {
                    // Because the computational speed is too slow when the size of global stiffness matrix is large.So do this operation manually.
                    int[] notFixedIndexes = GlobalNotFixedIndexC.ToArray();
                    Matrix forceVectorC = MathNetHelp.GetMatrixWithDefinedRows(GlobalForceVectorC, notFixedIndexes, 0);
                    Matrix stiffnessMatrixC = MathNetHelp.GetMatrixWithDefinedRowsAndColumns(GlobalStiffnessMatrixC, notFixedIndexes, notFixedIndexes);
                    Matrix notFixedDisplacement = GaussMethodSolveBeamMatrix(stiffnessMatrixC, forceVectorC);
                    // Cloning the constrained load gives the rigid rows their prescribed
                    // displacements, since IntroduceBoundaryCondition wrote xs there. The solved
                    // values then overwrite the spring rows.
                    GlobalDisplacementVectorC = GlobalForceVectorC.Clone() as Matrix;
                    MathNetHelp.SetMatrixWithDefinedRows(GlobalDisplacementVectorC, notFixedIndexes, 0, notFixedDisplacement);
                }
                else
                {
                    GlobalDisplacementVectorC = GlobalStiffnessMatrixC.Solve(GlobalForceVectorC) as Matrix;
                }

                // Passing false skips the matrix dump.
                Debug(false);
            }
            catch
            {
                throw new InvalidOperationException("Calculation fails, because global stiffness matrix is singular.");
            }
        }

        /// <summary>
        /// Solves K u = F by Gaussian elimination without pivoting. It stores only the diagonal and
        /// up to 11 entries to its right for each row, and reads upper entries as the matching
        /// lower ones, so K must be symmetric and every row's nonzeros must lie within 12 columns
        /// from the diagonal; entries outside that band are ignored. The diagonal must stay nonzero
        /// during elimination. The passed force vector is reduced in place. Loop indices run from
        /// 1, with 1 subtracted on every access.
        /// </summary>
        public Matrix GaussMethodSolveBeamMatrix(Matrix stiffnessMatrix, Matrix forceVector)
        {
            //全局节点自由度个数
            int n = forceVector.RowCount;
            DenseMatrix displacementVector = new DenseMatrix(n, 1);
            //矩阵带宽
            int W = 12;
            //此处小于该值为非零行
            int t = n - W + 1;
            // Banded storage: bandedStiffness[i, d] holds the full entry at row i, column i+d.
            // For example with W = 12, entry (5, 9) is kept at [5, 4].
            DenseMatrix bandedStiffness = new DenseMatrix(stiffnessMatrix.RowCount, W);
            //这里用二次遍历将方程数RowCount，带宽N方程组存放至n*W的矩阵A（i,j）中
            for (int i = 1; i <= bandedStiffness.RowCount; i++)
            {
                int bandEndColumn = 0;
                if (i < t)
                {
                    bandEndColumn = i + W - 1;
                }
                else
                {
                    bandEndColumn = n;
                }
                for (int j = i; j <= bandEndColumn; j++)
                {
                    bandedStiffness[i - 1, j - i] = stiffnessMatrix[i - 1, j - 1];
                }
            }
            // Forward elimination: row k clears column k in the rows below it that fall inside its
            // band. The multiplier uses the stored A[k,i] as A[i,k]. Gaussian elimination keeps
            // the remaining submatrix symmetric, so this substitution stays valid at every step.
            // Zero band entries are skipped.
            for (int k = 1; k <= n - 1; k++)
            {
                int bandEndRow = 0;
                if (k < t)
                {
                    bandEndRow = k + W - 1;
                }
                else
                {
                    bandEndRow = n;
                }
                for (int i = k + 1; i <= bandEndRow; i++)
                {
                    // Row k stores column i at band offset i-k; adding one keeps the loop's
                    // 1-based convention.
                    int pivotBandColumn = i - k + 1;
                    if (bandedStiffness[k - 1, pivotBandColumn - 1] != 0)
                    {
                        double multiplier = (double)bandedStiffness[k - 1, pivotBandColumn - 1] / (double)bandedStiffness[k - 1, 0];
                        forceVector[i - 1, 0] -= multiplier * forceVector[k - 1, 0];
                        // Row i is updated only up to the end of row k's band, since row k has no
                        // stored entries beyond it.
                        for (int j = i; j <= bandEndRow; j++)
                        {
                            int targetBandColumn = j - i + 1;
                            int sourceBandColumn = j - k + 1;
                            if (bandedStiffness[k - 1, sourceBandColumn - 1] != 0)
                            {
                                bandedStiffness[i - 1, targetBandColumn - 1] -= multiplier * bandedStiffness[k - 1, sourceBandColumn - 1];
                            }
                        }
                    }
                }
            }
            // Back substitution starts from the last equation, which holds a single unknown after
            // elimination.
            displacementVector[n - 1, 0] = forceVector[n - 1, 0] / bandedStiffness[n - 1, 0];
            for (int i = n - 1; i >= 1; i--)
            {
                int bandEndColumn = 0;
                if (i < t)
                {
                    bandEndColumn = i + W - 1;
                }
                else
                {
                    bandEndColumn = n;
                }
                for (int j = i + 1; j <= bandEndColumn; j++)
                {
                    int bandColumn = j - i + 1;
                    if (bandedStiffness[i - 1, bandColumn - 1] != 0)
                    {
                        forceVector[i - 1, 0] -= bandedStiffness[i - 1, bandColumn - 1] * displacementVector[j - 1, 0];
                    }
                }
                displacementVector[i - 1, 0] = forceVector[i - 1, 0] / bandedStiffness[i - 1, 0];
            }
            return displacementVector;
        }


        /// <summary>
        /// Writes the constrained and unconstrained stiffness matrices, both force vectors and the
        /// displacement vector to Matrix.txt in ResultFolder, overwriting the file. Each matrix is
        /// written in exponent format as bracketed rows, with commas between entries and semicolons
        /// between rows. With false, it writes nothing.
        /// </summary>
        private void Debug(bool debugging)
        {
            if (debugging)
            {
                using (StreamWriter sw = new StreamWriter(Path.Combine(ResultFolder, "Matrix.txt")))
                {


                    #region StiffnessMatrixC
                    sw.WriteLine("Kc = [");
                    for (int i = 0; i < GlobalStiffnessMatrixC.RowCount; i++)
                    {
                        for (int j = 0; j < GlobalStiffnessMatrixC.ColumnCount - 1; j++)
                        {
                            sw.Write(GlobalStiffnessMatrixC[i, j].ToString("E") + ",   ");
                        }
                        sw.WriteLine(GlobalStiffnessMatrixC[i, GlobalStiffnessMatrixC.ColumnCount - 1].ToString("E") + ";");
                    }
                    sw.WriteLine("];");
                    #endregion


                    #region StiffnessMatrixString
                    sw.WriteLine("K = [");
                    for (int i = 0; i < GlobalStiffnessMatrix.RowCount; i++)
                    {
                        for (int j = 0; j < GlobalStiffnessMatrix.ColumnCount - 1; j++)
                        {
                            sw.Write(GlobalStiffnessMatrix[i, j].ToString("E") + ",   ");
                        }
                        sw.WriteLine(GlobalStiffnessMatrix[i, GlobalStiffnessMatrix.ColumnCount - 1].ToString("E") + ";");
                    }
                    sw.WriteLine("];");
                    #endregion


                    #region ForceVectorC
                    sw.WriteLine("Fc = [");
                    for (int i = 0; i < GlobalForceVectorC.RowCount; i++)
                    {
                        for (int j = 0; j < GlobalForceVectorC.ColumnCount - 1; j++)
                        {
                            sw.Write(GlobalForceVectorC[i, j].ToString("E") + ",   ");
                        }
                        sw.WriteLine(GlobalForceVectorC[i, GlobalForceVectorC.ColumnCount - 1].ToString("E") + ";");
                    }
                    sw.WriteLine("];");
                    #endregion


                    #region ForceVector
                    sw.WriteLine("F = [");
                    for (int i = 0; i < GlobalForceVector.RowCount; i++)
                    {
                        for (int j = 0; j < GlobalForceVector.ColumnCount - 1; j++)
                        {
                            sw.Write(GlobalForceVector[i, j].ToString("E") + ",   ");
                        }
                        sw.WriteLine(GlobalForceVector[i, GlobalForceVector.ColumnCount - 1].ToString("E") + ";");
                    }
                    sw.WriteLine("];");
                    #endregion


                    #region DisplacementVectorC
                    sw.WriteLine("Uc = [");
                    for (int i = 0; i < GlobalDisplacementVectorC.RowCount; i++)
                    {
                        for (int j = 0; j < GlobalDisplacementVectorC.ColumnCount - 1; j++)
                        {
                            sw.Write(GlobalDisplacementVectorC[i, j].ToString("E") + ",   ");
                        }
                        sw.WriteLine(GlobalDisplacementVectorC[i, GlobalDisplacementVectorC.ColumnCount - 1].ToString("E") + ";");
                    }
                    sw.WriteLine("];");
                    #endregion 

                }
            }
        }
        /// <summary>
        /// Must run after CalculateDisplacement. Each node takes its slice of the global
        /// displacement, beams then compute their results from node data, and only the last beam in
        /// the list receives true. The contact flags are rebuilt after each gap node updates its
        /// deviation, so the list matches the latest solve.
        /// </summary>
        public void Postprocessing()
        {
            for (int i = 0; i < NodeList.Count; i++)
            {
                NodeList[i].Displacement = GlobalDisplacementVectorC.SubMatrix(i * Node.NodeFreedoms, Node.NodeFreedoms, 0, 1) as Matrix;
            }
            foreach (Beam beam in BeamList)
            {
                bool endBeam = BeamList.IndexOf(beam) == BeamList.Count - 1;
                beam.Postprocessing(endBeam);
            }

            this.BearingContactedList.Clear();

            foreach (var node in GapNodeList)
            {
                node.UpdateDeviation();
                this.BearingContactedList.Add(node.IsContacting);
            }

        }

        /// <summary>
        /// Runs each beam's result calculation along its length. Analysis calls it once at the end
        /// when WillCalculateBeamLineResults is set, not on every iteration.
        /// </summary>
        public void CalculateBeamLineResults()
        {
            foreach (Beam beam in BeamList)
            {
                beam.CalculateResultAlongBeamline();
            }
        }

        /// <summary>
        /// True only when every node passes its own test. The loop stops at the first failure, and
        /// an empty node list counts as converged.
        /// </summary>
        private bool ConvergenceTest(double tolerance)
        {
            bool convergence = true;
            foreach (Node node in NodeList)
            {
                if (!node.IsConvergence(tolerance))
                {
                    convergence = false;
                    break;
                }
            }
            return convergence;
        }

        /// <summary>
        /// Collects each gap node's deviation in NodeList order, so successive lists can be
        /// compared position by position.
        /// </summary>
        private List<double> DeviationList()
        {
            List<double> deviations = new List<double>();
            foreach (Node node in NodeList)
            {
                if (node is NodeWithRadialGap)
                {
                    NodeWithRadialGap gapNode = node as NodeWithRadialGap;
                    deviations.Add(gapNode.Deviation);
                }
            }
            return deviations;
        }

        /// <summary>
        /// Reports equality only when both lists are non-null, equally long, and every pair differs
        /// by at most the tolerance. Two empty lists return false because the loop never runs, so
        /// with no gap nodes the repeated-deviation stop never fires.
        /// </summary>
        private bool SequenceEqual(IReadOnlyList<double> list1, IReadOnlyList<double> list2, double tolerance = 1e-9)
        {
            bool equal = false;
            if (list1 != null && list2 != null & list1.Count == list2.Count)
            {
                for (int i = 0; i < list1.Count; i++)
                {
                    if (Math.Abs(list1[i] - list2[i]) > tolerance)
                    {
                        equal = false;
                        break;
                    }
                    else
                    {
                        equal = true;
                    }
                }
            }
            return equal;
        }

        /// <summary>
        /// Kept across iterations and calls. The 3D step skips this node when other candidates
        /// exist, so the same node is not picked twice in a row.
        /// </summary>
        public NodeWithRadialGap LastUpdatedGapNode { get; private set; }

        /// <summary>
        /// One 3D contact step. Gap nodes are sorted into contacting nodes whose deviation exceeds
        /// the tolerance and free nodes lying outside the gap boundary. Free outside nodes take
        /// priority: all of them become contacting at their displacement angle, and one solve
        /// follows. Otherwise, the contacting node with the largest deviation is freed, swapped for
        /// a random free node, or has its contact angle searched, with a solve after each change.
        /// </summary>
        private void UpdateRadialGapStatus_3DShaftAlignment(bool isNewIterationLogic = false)
        {
            if (GapNodeNumber > 0)
            {
                List<NodeWithRadialGap> contactNodeList = new List<NodeWithRadialGap>();
                List<NodeWithRadialGap> freeNodeListWithDevOuterCircle = new List<NodeWithRadialGap>();
                List<double> contactDeviationList = new List<double>();


                foreach (var node in GapNodeList)
                {
                    if (node.IsContacting && node.Deviation > NodeWithRadialGap.Tolerance)
                    {
                        contactNodeList.Add(node);
                        contactDeviationList.Add(node.Deviation);
                    }

                    if (!node.IsContacting && !node.IsInsideGapBoundary)
                    {
                        freeNodeListWithDevOuterCircle.Add(node);
                    }
                }

                if (freeNodeListWithDevOuterCircle.Count > 0) // First :  Find the nodes deviate from outer circle. 
                {
                    foreach (var node in freeNodeListWithDevOuterCircle)
                    {
                        node.IsContacting = true;
                        node.NextContactPositionAngle = node.DisplacementAngle;
                    }

                    this.FiniteElementAnalysis();
                }
                else if (contactNodeList.Count > 0) // second :  Find the first updated gap node. 
                {
                    // The previous pick is excluded only when another candidate remains, so Max
                    // below never sees an empty list.
                    if (contactNodeList.Count >= 2 && this.LastUpdatedGapNode != null)
                    {
                        var lastIndex = contactNodeList.IndexOf(this.LastUpdatedGapNode);
                        if (contactNodeList.IndexOf(this.LastUpdatedGapNode) >= 0)
                        {
                            contactNodeList.Remove(this.LastUpdatedGapNode);
                            contactDeviationList.RemoveAt(lastIndex);
                        }
                    }

                    // IndexOf finds the first occurrence, so when deviations are equal, the node
                    // earlier in GapNodeList order wins.
                    double maxContactDeviation = contactDeviationList.ToArray().Max();
                    int index = contactDeviationList.IndexOf(maxContactDeviation);
                    var maxContactNode = contactNodeList[index];

                    this.LastUpdatedGapNode = maxContactNode;

                    // Freeing is allowed only when more than two contacting gap nodes lie on the
                    // connected beam chain, so the shaft keeps at least two other supports.
                    if (CanSwichFromContacting2Free(maxContactNode))
                    {
                        // Switch from contacting to free, and re-calculate the deviation.
                        maxContactNode.FreeFromContacting();
                        maxContactNode.IsContacting = false;

                        this.FiniteElementAnalysis();

                        // If the node with biggest deviation on the free position is not located inside, it switch from free to contacting.
                        if (!maxContactNode.IsInsideGapBoundary)
                        {
                            maxContactNode.IsContacting = true;
                            maxContactNode.NextContactPositionAngle = maxContactNode.DisplacementAngle;

                            this.FiniteElementAnalysis();

                            // Find the next suitable position for this node.
                            if (maxContactNode.Deviation > NodeWithRadialGap.Tolerance)
                            {
                                FindNextContactPosition(maxContactNode, isNewIterationLogic);
                            }
                        }
                    }
                    else //Find another suitable node to change for decreasing the contacting nodes, and the node with maximum deviation will deviate from the outer circle. 
                    {
                        // A new Random is created on each call, so which free node takes over the
                        // contact is not reproducible between runs.
                        var freeNodeList = this.GapNodeList.Where(gapNode => !gapNode.IsContacting).ToList();
                        // The swap needs at least one free node and a deviation of at least
                        // DevitionFromContact2Free; otherwise, the contact angle is searched
                        // instead.
                        if (freeNodeList.Count > 0 && maxContactNode.Deviation >= NodeWithRadialGap.DevitionFromContact2Free)
                        {
                            Random random = new Random();
                            NodeWithRadialGap randomNode = freeNodeList[random.Next(freeNodeList.Count)];

                            maxContactNode.FreeFromContacting();
                            maxContactNode.IsContacting = false;

                            randomNode.NextContactPositionAngle = randomNode.DisplacementAngle;
                            randomNode.IsContacting = true;

                            this.FiniteElementAnalysis();
                        }
                        else
                        {
                            // Find the next suitable position for this node.
                            FindNextContactPosition(maxContactNode, isNewIterationLogic);
                        }
                    }
                }
            }

            // Because OutputIterationInformation is always true, iteration information is recorded
            // after every step whenever gap nodes exist.
            if (OutputIterationInformation && GapNodeNumber > 0)
            {
                RecordIterationInformation();
            }
        }

        /// <summary>
        /// One 2D contact step, with the same priority order and chain rule as the 3D step, but
        /// with a single change per call and no angle search. Among free nodes outside the gap,
        /// only the one furthest beyond it becomes contacting. Among contacting nodes with a
        /// deviation, the one with the largest absolute ReactionForce[1,0] is chosen.
        /// </summary>
        private void UpdateRadialGapStatus_2DShaftAlignment()
        {
            if (GapNodeNumber > 0)
            {
                List<NodeWithRadialGap> contactNodeList = new List<NodeWithRadialGap>();
                List<NodeWithRadialGap> freeNodeListWithDevOuterCircle = new List<NodeWithRadialGap>();
                List<double> contactDeviationList = new List<double>();


                foreach (var node in GapNodeList)
                {
                    if (node.IsContacting && node.Deviation > NodeWithRadialGap.Tolerance)
                    {
                        contactNodeList.Add(node);
                        contactDeviationList.Add(node.Deviation);
                    }

                    if (!node.IsContacting && !node.IsInsideGapBoundary)
                    {
                        freeNodeListWithDevOuterCircle.Add(node);
                    }
                }

                if (freeNodeListWithDevOuterCircle.Count > 0) // First :  Find the nodes deviate from outer circle. 
                {
                    // The measure is how far the node's component-1 displacement, taken from
                    // RadialGapCenterOffset[0], exceeds the gap; minDynamicBorePosition holds the
                    // largest of these values. For example, a displacement of 0.25, an offset of
                    // 0.05 and a gap of 0.15 give |0.25-0.05|-0.15 = 0.05.
                    var dynamicBorePosition = freeNodeListWithDevOuterCircle.Select(t => Math.Abs(t.Displacement[1, 0] - t.RadialGapCenterOffset[0]) - t.Gap).ToList();
                    var minDynamicBorePosition = dynamicBorePosition.ToArray().Max();
                    var maxIndex = dynamicBorePosition.IndexOf(minDynamicBorePosition);

                    freeNodeListWithDevOuterCircle[maxIndex].NextContactPositionAngle = freeNodeListWithDevOuterCircle[maxIndex].DisplacementAngle;
                    freeNodeListWithDevOuterCircle[maxIndex].IsContacting = true;
                    this.FiniteElementAnalysis();
                }
                else if (contactNodeList.Count > 0) // second :  Find the first updated gap node. // the node location at displacment line. 
                {
                    // LastUpdatedGapNode is recorded here but, unlike in the 3D step, not excluded
                    // from the choice.
                    var contactForces = contactNodeList.Select(t => Math.Abs(t.ReactionForce[1, 0])).ToList();
                    var maxContactForces = contactForces.ToArray().Max();
                    var maxIndex = contactForces.IndexOf(maxContactForces);

                    var maxContactNode = contactNodeList[maxIndex];
                    this.LastUpdatedGapNode = maxContactNode;

                    if (CanSwichFromContacting2Free(maxContactNode))
                    {
                        // Switch from contacting to free, and re-calculate the deviation.
                        maxContactNode.FreeFromContacting();
                        maxContactNode.IsContacting = false;

                        this.FiniteElementAnalysis();

                        // If the node with biggest deviation on the free position is not located inside, it switch from free to contacting.
                        if (!maxContactNode.IsInsideGapBoundary)
                        {
                            maxContactNode.IsContacting = true;
                            maxContactNode.NextContactPositionAngle = maxContactNode.DisplacementAngle;

                            this.FiniteElementAnalysis();

                        }

                    }
                    else //Find another suitable node to change for decreasing the contacting nodes, and the node with maximum deviation will deviate from the outer circle. 
                    {
                        // When the node cannot be freed, its contact angle is turned by π so it
                        // rests on the opposite side of the gap, and it stays contacting.
                        maxContactNode.NextContactPositionAngle = maxContactNode.ContactPositionAngle + Math.PI;
                        maxContactNode.IsContacting = true;

                        this.FiniteElementAnalysis();

                    }
                }
            }

            if (OutputIterationInformation && GapNodeNumber > 0)
            {
                RecordIterationInformation();
            }
        }

        /// <summary>
        /// One complete solve. The assembled matrices are reused unchanged, so only state held by
        /// the nodes, read through their boundary conditions and by beam postprocessing, changes
        /// the outcome between calls.
        /// </summary>
        private void FiniteElementAnalysis()
        {
            IntroduceBoundaryCondition();
            this.CalculateDisplacement();
            this.Postprocessing();
        }

        /// <summary>
        /// Searches the contact angle of one contacting node whose deviation exceeds the tolerance,
        /// solving after each trial angle; other nodes are left as they are. The first trial step
        /// is the smaller of π/36 (5 degrees) and the deviation, taken in the node's
        /// UpdateDirection.
        /// </summary>
        private void FindNextContactPosition(NodeWithRadialGap gapNode2Update, bool isNewIterationLogic = false)
        {
            if (gapNode2Update.IsContacting)
            {
                double lrn_Position = gapNode2Update.ContactPositionAngle;
                double lrn_Direction = gapNode2Update.UpdateDirection;

                if (gapNode2Update.Deviation > NodeWithRadialGap.Tolerance)
                {
                    double lrn_AngularRange = Math.Min(Math.PI / 36, gapNode2Update.Deviation);
                    double lrn_TestPosition = lrn_Position + lrn_Direction * lrn_AngularRange;

                    gapNode2Update.NextContactPositionAngle = lrn_TestPosition;
                    this.FiniteElementAnalysis();
                    gapNode2Update.UpdateDeviation();

                    // Original search: keep stepping while UpdateDirection keeps its sign, then
                    // bisect. For example, a deviation of 0.03 gives a step of 0.03. Halving
                    // reaches 0.0000586 after nine rounds, below the 0.0001 floor, unless the
                    // deviation falls under half the tolerance first.
                    if (!isNewIterationLogic)
                    {
                        // first iteration, make sure the deviation is decreasing
                        while (lrn_Direction * gapNode2Update.UpdateDirection > 0)
                        {
                            lrn_Position = lrn_TestPosition;
                            lrn_Direction = gapNode2Update.UpdateDirection;

                            lrn_TestPosition = lrn_Position + lrn_Direction * lrn_AngularRange;

                            gapNode2Update.NextContactPositionAngle = lrn_TestPosition;
                            this.FiniteElementAnalysis();
                            gapNode2Update.UpdateDeviation();
                        }

                        // Each trial starts from the last accepted position. A trial is accepted
                        // only when the direction sign still matches, so the bracket narrows
                        // toward the point where the direction flips.
                        while (gapNode2Update.Deviation > 0.5 * NodeWithRadialGap.Tolerance && lrn_AngularRange > 0.0001)
                        {
                            // second iteration, make the deviation reach minimum
                            lrn_AngularRange = 0.5 * lrn_AngularRange;
                            double lrn_TestPosition2 = lrn_Position + lrn_Direction * lrn_AngularRange;

                            gapNode2Update.NextContactPositionAngle = lrn_TestPosition2;
                            this.FiniteElementAnalysis();
                            gapNode2Update.UpdateDeviation();
                            double lrn_Direction2 = gapNode2Update.UpdateDirection;
                            if (lrn_Direction * lrn_Direction2 > 0)
                            {
                                lrn_Position = lrn_TestPosition2;
                                lrn_Direction = lrn_Direction2;
                            }
                        }
                    }
                    else
                    {
                        double deviationChangedValue = 0;   // If > 0, increase; if < 0, decrease; if = 0, unchanged 
                        double currentDeviation = gapNode2Update.Deviation;
                        double oldContactPositionAngle = gapNode2Update.ContactPositionAngle;

                        // New search: take repeated small steps, each the smaller of 5% of the
                        // deviation and five tolerances, and accept them while the deviation does
                        // not grow. deviationChangedValue starts at 0, so at least one step is
                        // taken when the other conditions hold. For example, a deviation of 0.02
                        // gives a step of 0.001 unless five tolerances are smaller.
                        while (gapNode2Update.Deviation > NodeWithRadialGap.Tolerance && lrn_AngularRange > 0.0001 && deviationChangedValue <= 0)
                        {
                            // The angle before each step is kept, so the bisection below can
                            // restart from the last point before the deviation grew.
                            oldContactPositionAngle = gapNode2Update.ContactPositionAngle;

                            lrn_AngularRange = Math.Min(0.05 * gapNode2Update.Deviation, 5 * NodeWithRadialGap.Tolerance);
                            double newContactPositionAngle = gapNode2Update.ContactPositionAngle + gapNode2Update.UpdateDirection * lrn_AngularRange;

                            gapNode2Update.NextContactPositionAngle = newContactPositionAngle;

                            this.FiniteElementAnalysis();

                            gapNode2Update.UpdateDeviation();

                            deviationChangedValue = gapNode2Update.Deviation - currentDeviation;

                            if (deviationChangedValue <= 0)
                            {
                                currentDeviation = gapNode2Update.Deviation;
                            }
                        }

                        // just keep the search direction of the first time. 
                        while (gapNode2Update.Deviation > NodeWithRadialGap.Tolerance && lrn_AngularRange > 0.0001 && deviationChangedValue > 0)
                        {
                            // Halves the step from that saved angle until the deviation no longer
                            // exceeds the last accepted one, the tolerance is met, or the step is
                            // no longer above 0.0001.
                            lrn_AngularRange = 0.5 * lrn_AngularRange;
                            gapNode2Update.NextContactPositionAngle = oldContactPositionAngle + gapNode2Update.UpdateDirection * lrn_AngularRange;

                            this.FiniteElementAnalysis();
                            gapNode2Update.UpdateDeviation();

                            deviationChangedValue = gapNode2Update.Deviation - currentDeviation;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Finds the first beam touching the node. It then walks the chain backward through beams
        /// ending at the current start node and forward through beams starting at the current end
        /// node, counting contacting gap nodes, including the first beam's two ends. A node on no
        /// beam gives a count of zero and false. For example, three contacting bearings on one
        /// continuous shaft give 3 and allow freeing; two give 2 and do not.
        /// </summary>
        private bool CanSwichFromContacting2Free(NodeWithRadialGap gapNode2Update)
        {
            Beam originBeam = null;
            Node startNode = null, endNode = null;

            foreach (var beam in BeamList)
            {
                if (beam.IsStartNode(gapNode2Update) || beam.EndNode == gapNode2Update)
                {
                    originBeam = beam;
                    startNode = originBeam.StartNode;
                    endNode = originBeam.EndNode;
                    break;
                }
            }

            int numberContacting = 0;

            var currentBeam = originBeam;
            while (currentBeam != null)
            {
                if (startNode is NodeWithRadialGap && (startNode as NodeWithRadialGap).IsContacting)
                {
                    numberContacting++;
                }

                currentBeam = null;

                foreach (var beam in BeamList)
                {
                    if (beam.IsEndNode(startNode))
                    {
                        currentBeam = beam;
                        startNode = beam.StartNode;
                        break;
                    }
                }
            }

            currentBeam = originBeam;
            while (currentBeam != null)
            {
                if (endNode is NodeWithRadialGap && (endNode as NodeWithRadialGap).IsContacting)
                {
                    numberContacting++;
                }

                currentBeam = null;

                foreach (var beam in BeamList)
                {
                    if (beam.IsStartNode(endNode))
                    {
                        currentBeam = beam;
                        endNode = beam.EndNode;
                        break;
                    }
                }
            }

            return numberContacting > 2;
        }

        #endregion




        #region Update related

        /// <summary>
        /// this is the property to store gap nodes, used in the process of iteration.
        /// </summary>
        public List<NodeWithRadialGap> GapNodeList
        {
            // Built anew from NodeList in node order on every access, so changes to the node list
            // show up immediately and each caller gets a separate list.
            get
            {
                return NodeList.OfType<NodeWithRadialGap>().Select(node => node).ToList();
            }
        }


        /// <summary>
        /// An existing folder is kept as it is, and a missing one is created. A path that cannot be
        /// created, including null, makes the setter throw ArgumentOutOfRangeException.
        /// </summary>
        public string ResultFolder
        {
            get { return _resultFolder; }
            private set
            {
                if (Directory.Exists(value))
                {
                    _resultFolder = value;
                }
                else
                {
                    try
                    {
                        if (Directory.CreateDirectory(value).Exists)
                        {
                            _resultFolder = value;
                        }
                    }
                    catch
                    {
                        throw new ArgumentOutOfRangeException("ResultFolder", value, "Path doesn't exist or cannot be created.");
                    }
                }
            }
        }

        public string IterationFileName => "Iteration.txt";
        public string BeamLineResultsFileName => "Beamline.txt";

        /// <summary>
        /// This is the system temp path, used until the constructor's setter accepts a folder.
        /// </summary>
        private string _resultFolder = Path.GetTempPath();


        /// <summary>
        /// Always true, so iteration recording and beam line output run whenever their other
        /// conditions hold.
        /// </summary>
        public bool OutputIterationInformation => true;

        /// <summary>
        /// Start resumes without a reset, so elapsed time adds up across Analysis calls on one
        /// instance.
        /// </summary>
        private readonly Stopwatch _stw = new Stopwatch();

        /// <summary>
        /// Runs the contact iteration after Initialize and returns whether the final convergence
        /// test passed; without Initialize, it throws. 2D models iterate the 2D step up to ten
        /// times the gap count. 3D models run the original-search passes, reset the gap nodes if
        /// those fail, and then run the new-search passes. Beam line results are computed once at
        /// the end, and the initialization flag is cleared, so the next call needs a new
        /// Initialize.
        /// </summary>
        public bool Analysis()
        {
            if (IsInitializationDone)
            {
                List<double> preList = new List<double>();
                IterationNumber = 0;


                _stw.Start();

                double tolerance = NodeWithRadialGap.Tolerance;

                if (OutputIterationInformation && GapNodeNumber > 0)
                {
                    InitializeIterationFile();
                }

                // A model that already converges after Initialize's solve skips every iteration
                // loop.
                IsConvergence = ConvergenceTest(tolerance);

                if (Is2DShaftAlignment)
                {
                    if (GapNodeNumber > 0)
                    {
                        MaxIterationNumber = GapNodeNumber * 10;
                    }

                    // Stops on convergence, on reaching the cap, or when two consecutive
                    // iterations leave every gap deviation within 1e-9 of its previous value.
                    while (!IsConvergence && IterationNumber < MaxIterationNumber && !IsSameDeviation)
                    {
                        IterationNumber++;

                        this.UpdateRadialGapStatus_2DShaftAlignment();
                        IsConvergence = ConvergenceTest(tolerance);

                        List<double> deviations = DeviationList();

                        if (IterationNumber == 1)
                        {
                            preList = deviations;
                        }
                        else
                        {
                            IsSameDeviation = this.SequenceEqual(preList, deviations);
                            preList = deviations;
                        }
                    }

                    // A failed 2D run restores the default start contact state and solves again,
                    // so node and beam results describe that state rather than the last trial.
                    if (!IsConvergence)
                    {
                        InitializeGapNodes();
                        FiniteElementAnalysis();
                        IsSameDeviation = false;
                    }
                }

                if (!Is2DShaftAlignment)
                {
                    this.Analysis3DShaftAlignment(false);
                    // First Step,  Decrease the contact moment. 
                    if (!IsConvergence)
                    {
                        InitializeGapNodes();
                        // Restarting the counter gives the new-search passes their full iteration
                        // budget.
                        IterationNumber = 0;
                        IsSameDeviation = false;
                    }

                    // Second Step, Decrease the contact force.
                    Analysis3DShaftAlignment(true);
                }

                if (WillCalculateBeamLineResults)
                {
                    this.CalculateBeamLineResults();
                }

                if (OutputIterationInformation && GapNodeNumber > 0)
                {
                    RecordIterationInformation();
                }

                _stw.Stop();
                if (OutputIterationInformation)
                {
                    OutputBeamLineResults();
                }

                this.IsInitializationDone = false;

                return IsConvergence;
            }
            else
            {
                throw new InvalidOperationException("Solver is not initialized before analysis.");
            }
        }

        /// <summary>
        /// Runs up to three passes of the 3D step, each until convergence, the cap, or unchanged
        /// deviations. The first pass continues from the current state and counter, with the base
        /// tolerance and a cap of max(20 per gap node, 200). Each failed pass resets the gap nodes
        /// and the counter, and the next retries with twice and then three times the tolerance; the
        /// last pass is capped by MaxIterationNumber. For example, 4 gap nodes give a cap of 200,
        /// and 15 give 300. IsConvergence can therefore end up true under a loosened tolerance.
        /// </summary>
        private void Analysis3DShaftAlignment(bool isNewIterationLogic)
        {
            List<double> preList = new List<double>();
            List<double> deviations;
            double tolerance = NodeWithRadialGap.Tolerance;

            while (!IsConvergence && IterationNumber < Math.Max(GapNodeNumber * 20, 200) && !IsSameDeviation)
            {
                IterationNumber++;

                this.UpdateRadialGapStatus_3DShaftAlignment(isNewIterationLogic);
                IsConvergence = ConvergenceTest(tolerance);

                deviations = DeviationList();

                if (IterationNumber == 1)
                {
                    preList = deviations;
                }
                else
                {
                    IsSameDeviation = this.SequenceEqual(preList, deviations);
                    preList = deviations;
                }
            }

            if (!IsConvergence)
            {
                InitializeGapNodes(isNewIterationLogic);
                IterationNumber = 0;
                tolerance = 2 * NodeWithRadialGap.Tolerance;
                IsSameDeviation = false;

                while (!IsConvergence && IterationNumber < Math.Max(GapNodeNumber * 20, 200) && !IsSameDeviation)
                {
                    IterationNumber++;

                    this.UpdateRadialGapStatus_3DShaftAlignment(isNewIterationLogic);
                    IsConvergence = ConvergenceTest(tolerance);

                    deviations = DeviationList();

                    if (IterationNumber == 1)
                    {
                        preList = deviations;
                    }
                    else
                    {
                        IsSameDeviation = this.SequenceEqual(preList, deviations);
                        preList = deviations;
                    }
                }
            }

            if (!IsConvergence)
            {
                InitializeGapNodes(isNewIterationLogic);
                IterationNumber = 0;
                tolerance = 3 * NodeWithRadialGap.Tolerance;
                IsSameDeviation = false;

                while (!IsConvergence && IterationNumber < MaxIterationNumber && !IsSameDeviation)
                {
                    IterationNumber++;

                    this.UpdateRadialGapStatus_3DShaftAlignment(isNewIterationLogic);
                    IsConvergence = ConvergenceTest(tolerance);

                    deviations = DeviationList();

                    if (IterationNumber == 1)
                    {
                        preList = deviations;
                    }
                    else
                    {
                        IsSameDeviation = this.SequenceEqual(preList, deviations);
                        preList = deviations;
                    }
                }
            }


        }

        private void OutputBeamLineResults()
        {
        }

        /// <summary>
        /// Returns false for null lists, any beam listed twice, a beam whose two ends are the same
        /// node, a beam node set that differs from NodeList, or a model with nothing to load it.
        /// Without Gravity, at least one nonzero nodal force or beam end load is needed; with
        /// Gravity, at least one beam with nonzero density. An empty model therefore fails. Joint
        /// beams without positive bending and shear stiffness throw instead of returning false.
        /// </summary>
        public bool IsDataCorrect()
        {
            if (BeamList == null)
            {
                return false;
            }
            if (NodeList == null)
            {
                return false;
            }

            bool correctness = true;
            List<Node> nodeList2Check = new List<Node>();

            foreach (Beam beam in BeamList)
            {
                // A duplicate beam returns false at once, before any other check.
                if (BeamList.Distinct().Count() != BeamList.Count)
                {
                    return false;
                }

                if (beam.StartNode == beam.EndNode)
                {
                    correctness = false;
                }
                else
                {
                    if (nodeList2Check.IndexOf(beam.StartNode) < 0)
                    {
                        nodeList2Check.Add(beam.StartNode);
                    }

                    if (nodeList2Check.IndexOf(beam.EndNode) < 0)
                    {
                        nodeList2Check.Add(beam.EndNode);
                    }
                }
            }

            // Equal counts, plus finding every beam node in NodeList, mean the two hold the same
            // nodes as long as NodeList has no repeats.
            if (nodeList2Check.Count != NodeList.Count)
            {
                correctness = false;
            }
            else
            {
                // Try to search all the nodes from beam list in node list
                foreach (Node node in nodeList2Check)
                {
                    if (NodeList.IndexOf(node) < 0)
                    {
                        correctness = false;
                    }
                }
            }

            if (!Gravity)
            {
                bool hasExternalLoad = false;

                foreach (Node node in NodeList)
                {
                    if (!DoubleHelper.AreEqual(node.ExternalForce.L2Norm(), 0))
                    {
                        hasExternalLoad = true;
                    }
                }
                foreach (Beam beam in BeamList)
                {
                    if (!DoubleHelper.AreEqual(beam.PStart.Vector.Norm(2), 0) ||
                        !DoubleHelper.AreEqual(beam.PEnd.Vector.Norm(2), 0))
                    {
                        hasExternalLoad = true;
                    }
                }

                if (!hasExternalLoad)
                {
                    correctness = false;
                }
            }
            else
            {
                bool isMaterialDensityZero = true;

                foreach (Beam beam in BeamList)
                {
                    if (!DoubleHelper.AreEqual(beam.Material.Density, 0))
                    {
                        isMaterialDensityZero = false;
                    }
                }

                if (isMaterialDensityZero)
                {
                    correctness = false;
                }
            }

            // Check the joint beam's stiffness are already defined correctly
            foreach (JointBeam beam in BeamList.OfType<JointBeam>().Select(beam => beam))
            {
                if (beam.BendingStiffness <= 0)
                {
                    throw new InvalidOperationException("The bending stiffness for the joint is not defined");
                }

                if (beam.ShearingStiffness <= 0)
                {
                    throw new InvalidOperationException("The shear stiffness for the joint is not defined");
                }
            }

            return correctness;
        }

        /// <summary>
        /// True only when every node lies on the X axis (Y and Z zero), nodal force components 0,
        /// 2, 3 and 4 are zero, beam end loads have zero FX and FZ, and no gap centre has a nonzero
        /// offset component 1. Any single violation selects the 3D path in Analysis.
        /// </summary>
        public bool Is2DShaftAlignment
        {
            get
            {
                bool is2D = true;

                foreach (Node node in this.NodeList)
                {
                    if (!DoubleHelper.AreEqual(node.Coordinate.Y, 0) || !DoubleHelper.AreEqual(node.Coordinate.Z, 0))
                    {
                        is2D = false;
                    }
                    if (!DoubleHelper.AreEqual(node.ExternalForce[0, 0], 0)
                        || !DoubleHelper.AreEqual(node.ExternalForce[2, 0], 0)
                        || !DoubleHelper.AreEqual(node.ExternalForce[3, 0], 0)
                        || !DoubleHelper.AreEqual(node.ExternalForce[4, 0], 0))
                    {
                        is2D = false;
                    }
                }

                foreach (Beam beam in BeamList)
                {
                    if (!DoubleHelper.AreEqual(beam.PStart.FX, 0) || !DoubleHelper.AreEqual(beam.PStart.FZ, 0))
                    {
                        is2D = false;
                    }

                    if (!DoubleHelper.AreEqual(beam.PEnd.FX, 0) || !DoubleHelper.AreEqual(beam.PEnd.FZ, 0))
                    {
                        is2D = false;
                    }
                }

                // if the gap nodes is not modified in Y direction
                foreach (NodeWithRadialGap node in GapNodeList)
                {
                    if (!DoubleHelper.AreEqual(node.RadialGapCenterOffset[1], 0))
                    {
                        is2D = false;
                    }
                }

                return is2D;
            }
        }

        /// <summary>
        /// Rebuilds GapNodeList on every read, so each use repeats the type filter over all nodes.
        /// </summary>
        public int GapNodeNumber => GapNodeList.Count;

        private void RecordIterationInformation()
        {
        }

        private void InitializeIterationFile()
        {
        }

        #endregion

        public static double G = 9.80665;
    }
}
