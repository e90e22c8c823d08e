/*
 * Reads and writes one RDPOINTS card. Initialize parses a flat double array made of nine header
 * values, then one slot per cell of the Nok×Noj×Noi grid (a point id, followed by x, y, z only
 * when the id is positive), then Nrptra 3x3 matrices of nine values each. The raw array is kept in
 * _dataArray. GetLfData patches three reference numbers into it, but edits made through
 * UpdateCoordinates and UpdateTransformation reach it only when Update rebuilds the array with
 * GetUpdatedArray and re-parses it through Initialize. Global points for positive ids are built
 * lazily into a cached list that Initialize and UpdateCoordinates invalidate. Per-element-type
 * tables give index permutations for reflected result points.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System;
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;
using static System.Environment;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// RDPOINTS  Result data directons at points
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Nfield = {Nfield}   Irpalt = {Irpalt}   Iielno = {Iielno}   Icoref = {Icoref}   Ieltyp = {Ieltyp}   Nrp = {Nrp}   Ijkdim = {Ijkdim}   Nrptra = {Nrptra}")]
    public class Rdpoints : Card, IByValueComparable<Rdpoints>
    {
        /// <summary>
        /// Backing value for Ijkdim; its setter also derives Nok, Noj and Noi from it.
        /// </summary>
        int _ijkdim;

        /// <summary>
        /// Raw card values, cut to Nfield entries by Initialize; GetUpdatedArray copies its nine
        /// header values and GetLfData returns a patched clone, so both need Initialize to have run
        /// first.
        /// </summary>
        double[] _dataArray;

        /// <summary>
        /// Cache flag for _resultPointGlobalCoordinates: false after Initialize and
        /// UpdateCoordinates, true once the list has been built.
        /// </summary>
        bool _isResultPointGlobalCoordinatesComputed;

        /// <summary>
        /// Points built from slots with a positive id, in grid order.
        /// </summary>
        List<IPoint> _resultPointGlobalCoordinates;

        /// <summary>
        /// Leaves every array null; an Initialize overload must be called before GetLfData,
        /// GetUpdatedArray or the point queries are used.
        /// </summary>
        public Rdpoints()
            : base("RDPOINTS")
        {
            IsNotFinished = true;
            // No edited copy of the matrices exists yet, so GetUpdatedArray writes Rij until
            // UpdateTransformation is first called.
            BRijUpdIsNotCreated = true;
        }

        public Rdpoints(double[] dataArray)
            : base("RDPOINTS")
        {
            IsNotFinished = true;
            BRijUpdIsNotCreated = true;

            // Parses the full card at once; see Initialize(double[]) for the expected layout.
            Initialize(dataArray);
        }

        /// <summary>
        /// Rd pointer to reference to element coordinate system
        /// </summary>
        [OutputRef(typeof(Rdielcor))]
        public int Icoref { get; set; }

        /// <summary>
        /// Element type
        /// </summary>
        public SesamFiniteElementType Ieltyp { get; protected set; }

        /// <summary>
        /// Gelmnt1 pointer : Element number
        /// </summary>
        [OutputRef(typeof(Gelmnt1))]
        public int Iielno { get; set; }

        /// <summary>
        /// Length of nok*noJ*noI arrays
        /// </summary>
        public int Ijkdim
        {
            get { return _ijkdim; }
            set
            {
                _ijkdim = value;
                if (_ijkdim > 0)
                {
                    // Example: 10201 gives Nok 1, Noj 2, Noi 1.
                    DecodeIjkdim(_ijkdim, out var nok, out var noj, out var noi);

                    Nok = nok;
                    Noj = noj;
                    Noi = noi;
                }
                else
                {
                    // Zero or negative codes give zero dimensions, which Initialize counts as 1
                    // each, so the card gets one point slot.
                    Nok = 0;
                    Noj = 0;
                    Noi = 0;
                }
            }
        }

        /// <summary>
        /// Pointer to point identifier [NoK, NoJ, NoI]-array for non-existing points (zero)
        /// </summary>
        public double[] Ipoint { get; protected set; }

        /// <summary>
        /// Pointer to RDRPALT to be used for point of interest (if 0, Ipoint must be non-zero for all existing points in the [NoK, NoJ, NoI]-array)
        /// </summary>
        [InputRef]
        public int Irpalt { get; protected set; }

        /// <summary>
        /// Number of output layers
        /// </summary>
        public int Nlay { get; protected set; }

        /// <summary>
        /// Length of x,y,z-direction I loop for element
        /// </summary>
        public int Noi { get; protected set; }

        /// <summary>
        /// Length of x,y,z-direction J loop for element
        /// </summary>
        public int Noj { get; protected set; }

        /// <summary>
        /// Length of x,y,z-direction K loop for element
        /// </summary>
        public int Nok { get; protected set; }

        /// <summary>
        /// Number of result points referenced for results
        /// </summary>
        public int Nrp { get; protected set; }

        /// <summary>
        /// Number of result direction to be evaluated for code checking
        /// </summary>
        public int Nrptra { get; protected set; }

        /// <summary>
        /// Rij - 3x3-transformation matrix from global to local result directions
        /// </summary>
        public List<double[]> Rij { get; protected set; }

        /// <summary>
        /// x-direction global coordinate of [Nok, Noj, Noi]-array in global coords
        /// </summary>
        public double[] Xglob { get; protected set; }

        /// <summary>
        /// y-direction global coordinate of [Nok, Noj, Noi]-array in global coords
        /// </summary>
        public double[] Yglob { get; protected set; }

        /// <summary>
        /// z-direction global coordinate of [Nok, Noj, Noi]-array in global coordinates
        /// </summary>
        public double[] Zglob { get; protected set; }

        /// <summary>
        /// Card update handling
        /// </summary>
        public bool IsNotFinished { get; set; }

        /// <summary>
        /// Editable copy of Rij made by the first UpdateTransformation call; once created,
        /// GetUpdatedArray writes it instead of Rij.
        /// </summary>
        List<double[]> RijUpd { get; set; }

        /// <summary>
        /// True until UpdateTransformation creates RijUpd; this class never sets it back to true.
        /// </summary>
        bool BRijUpdIsNotCreated { get; set; }

        /// <summary>
        /// Use xx, yyy and zzz to compute global coordinates of all result points
        /// </summary>
        void ComputeResultPointGlobalCoordinates()
        {
            //
            // Calculate global coordinates of result points     
            //
            if (!_isResultPointGlobalCoordinatesComputed)
            {
                // The flag is set before the list is filled; UpdateCoordinates and Initialize
                // clear it so the cached points are rebuilt on the next query.
                _isResultPointGlobalCoordinatesComputed = true;

                // A fresh list is built each time, so lists handed out earlier keep the old
                // points.
                _resultPointGlobalCoordinates = new List<IPoint>();

                var i = 0;

                // i follows the slot position in Ipoint, so coordinates stay aligned with ids even
                // though slots with id 0 or less add no point.
                foreach (var rp in Ipoint)
                {
                    if (rp > 0)
                    {
                        // The id is stored as a double in Ipoint and truncated to int for the
                        // point.
                        _resultPointGlobalCoordinates.Add(PointFactory.Create((int)rp, Xglob[i], Yglob[i], Zglob[i]));
                    }
                    i++;
                }
            }
        }

        public static bool operator ==(Rdpoints left, Rdpoints right)
        {
            // object.Equals handles null on either side and then calls the Equals(object)
            // override.
            return Equals(left, right);
        }

        public static bool operator !=(Rdpoints left, Rdpoints right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Ijkdim packs three decimal fields: Nok above 10000, Noj in the hundreds, Noi in the
        /// units. Example: 30204 gives nok 3, noj 2, noi 4. Noj and Noi therefore fit only 0 to 99.
        /// </summary>
        public static void DecodeIjkdim(int ijkdim, out int nok, out int noj, out int noi)
        {
            nok = ijkdim / 10000;
            noj = (ijkdim % 10000) / 100;
            noi = ijkdim % 100;
        }

        /// <summary>
        /// Inverse of DecodeIjkdim: (3, 2, 4) gives 30204. A noj or noi above 99 would carry into
        /// the next field and not decode back.
        /// </summary>
        public static int CodeIjkdim(int nok, int noj, int noi)
        {
            return (nok * 10000) + (noj * 100) + noi;
        }

        public static void CreateRdpointsArray(int irpalt
                                             , int iielno
                                             , int icoref
                                             , SesamFiniteElementType elementType
                                             , int nrp
                                             , int ijkdim
                                             , List<double> theRegularIjkPlanesInGlobalCoordinates
                                             , List<ITransformationMatrix> theTransformationMatrices
                                             , out double[] rdpointsArray)
        {
            // Header in card order: Nfield placeholder, Irpalt, Iielno, Icoref, element type, Nrp,
            // Ijkdim, the matrix count as Nrptra, and Nlay written as 0.
            var rdpointsList = new List<double>
            {
                0,
                irpalt,
                iielno,
                icoref,
                (int)elementType,
                nrp,
                ijkdim,
                theTransformationMatrices.Count,
                0
            };

            //
            // Global coordinates
            //
            rdpointsList.AddRange(theRegularIjkPlanesInGlobalCoordinates);

            //
            // Local coordinates
            //
            foreach (var rij in theTransformationMatrices)
            {
                // Each matrix contributes the values of its Transpose, appended in list order
                // after all coordinates, which is where Initialize reads Nrptra rows of nine.
                rdpointsList.AddRange(rij.Transpose);
            }

            // Once every part is appended, the list length is the field count and replaces the
            // placeholder at position 0. Example: a coordinate list holding id 5 with x, y, z and
            // one 0 slot, plus one matrix, gives 9 + 4 + 1 + 9 = 23.
            rdpointsList[0] = rdpointsList.Count;
            // LF-style (first element, Nfield, is actually 0, since the length of the array is yet unknown)
            rdpointsArray = rdpointsList.ToArray();
        }

        #region Methodes

        /// <summary>
        /// Get all result points Global coordinates
        /// </summary>
        /// <returns>List of IPoint</returns>
        public List<IPoint> ResultPointGlobalCoordinates()
        {
            // Builds the cache on first use. The returned list is the cached instance itself, so
            // changes a caller makes to it are seen by later calls until the cache is rebuilt.
            if (!_isResultPointGlobalCoordinatesComputed)
            {
                ComputeResultPointGlobalCoordinates();
            }

            return _resultPointGlobalCoordinates;
        }

        /// <summary>
        /// Get the result point global coordinates for specific result point
        /// </summary>
        /// <param name="resultPointNumber">The result point Number</param>
        /// <returns></returns>
        public IPoint ResultPointGlobalCoordinates(int resultPointNumber)
        {
            if (!_isResultPointGlobalCoordinatesComputed)
            {
                ComputeResultPointGlobalCoordinates();
            }

            // Linear search by point id; if ids repeat, the first slot in grid order wins.
            foreach (var resultPoint in _resultPointGlobalCoordinates)
            {
                if (resultPoint.Id == resultPointNumber)
                {
                    return resultPoint;
                }
            }

            // Ids of 0 or less never enter the list, so asking for them always ends here.
            throw new ApplicationException(
                "Rdpoints.ResultPointGlobalCoordinates - Result point not found - resultPointNumber = " +
                resultPointNumber.ToString(CultureInfo.InvariantCulture));
        }

        #region IComparable

        public bool Equals(Rdpoints other)
        {
            /*
             * Ignoring the Integer-Values seems to be correct. These artifical Indices have no
             * influence on the identity
             */

            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Value comparison ignores Irpalt, Iielno, Icoref and Nlay, so two cards differing
            // only in those count as equal.
            return CompareToByValue(other);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type check: an instance of a derived class is never equal to an Rdpoints, even
            // with the same values.
            if (obj.GetType() != typeof(Rdpoints)) return false;

            return Equals((Rdpoints)obj);
        }

        #endregion

        public override double[] GetLfData()
        {
            // Only these three header values are refreshed from the properties; coordinate and
            // matrix edits reach _dataArray only through Update.
            _dataArray[1] = Irpalt;
            _dataArray[2] = Iielno;
            _dataArray[3] = Icoref;

            // A clone is returned, so callers cannot change the stored card through it.
            return (double[])_dataArray.Clone();
        }

        public override double[] GetSifDataArray()
        {
            return GetLfData();
        }

        /// <summary>
        /// Update Deck handling coordinates and transformation
        /// </summary>
        public void Update()
        {
            // Built before clearing _dataArray, because GetUpdatedArray copies its header from it.
            var theUpdatedRdpointList = GetUpdatedArray();

            _dataArray = null;
            // Re-parsing refreshes Rij, the coordinate arrays and the point cache from the rebuilt
            // array.
            Initialize(theUpdatedRdpointList);
        }

        public double[] GetUpdatedArray()
        {
            const int dataLength = 9;
            var IpointLength = Ipoint.Length;
            var ipointPartLength = 0;

            // Sizes the point section by the same rule Initialize reads it with: four values for a
            // slot with a positive id, one for any other.
            for (var i = 0; i < IpointLength; i++)
            {
                if (Ipoint[i] > 0)
                {
                    ipointPartLength += 4;
                }
                else
                {
                    ipointPartLength += 1;
                }
            }

            var rijLength = Nrptra * 9;
            // Example: ids {5, 0} and Nrptra 1 give 9 + 5 + 9 = 23 values.
            var x = dataLength + ipointPartLength + rijLength;
            var deckEndIndex = x;

            var updatedArray = new double[deckEndIndex];

            // The header is copied unchanged, including the Nfield at position 0; Irpalt, Iielno
            // and Icoref are taken as last patched into _dataArray by GetLfData.
            for (var i = 0; i < dataLength; i++)
            {
                updatedArray[i] = _dataArray[i];
            }

            var pipointArrayIndex = dataLength;

            for (var i = 0; i < IpointLength; i++)
            {
                if (Ipoint[i] > 0)
                {
                    updatedArray[pipointArrayIndex++] = Ipoint[i];
                    updatedArray[pipointArrayIndex++] = Xglob[i];
                    updatedArray[pipointArrayIndex++] = Yglob[i];
                    updatedArray[pipointArrayIndex++] = Zglob[i];
                }
                else
                {
                    // Slots with id 0 or less keep only the id, so coordinates set for them
                    // through UpdateCoordinates are not written.
                    updatedArray[pipointArrayIndex++] = Ipoint[i];
                }
            }

            // Writes the edited matrices once UpdateTransformation has run, otherwise the parsed
            // ones; the space reserved is Nrptra times nine, matching the rows Initialize created.
            if (BRijUpdIsNotCreated)
            {
                foreach (var row in Rij)
                {
                    for (var i = 0; i < 9; i++)
                    {
                        updatedArray[pipointArrayIndex++] = row[i];
                    }
                }
            }
            else
            {
                foreach (var row in RijUpd)
                {
                    for (var i = 0; i < 9; i++)
                    {
                        updatedArray[pipointArrayIndex++] = row[i];
                    }
                }
            }

            return updatedArray;
        }

        public void UpdateCoordinates(int i, double[] vector)
        {
            // Drops the point cache so the next query sees the new position; i is the grid slot
            // index, not the point id.
            _isResultPointGlobalCoordinatesComputed = false;
            Xglob[i] = vector[0];
            Yglob[i] = vector[1];
            Zglob[i] = vector[2];
        }

        public void UpdateTransformation(int i, double[] vector)
        {
            // On the first call, copies every Rij row into RijUpd so later edits leave Rij
            // untouched; Rij and GetTransformation keep the loaded values until Update re-parses
            // the card.
            if (BRijUpdIsNotCreated)
            {
                RijUpd = new List<double[]>();

                foreach (var row in Rij)
                {
                    RijUpd.Add(new double[] { row[0], row[1], row[2], row[3], row[4], row[5], row[6], row[7], row[8] });
                }

                BRijUpdIsNotCreated = false;
            }

            // Overwrites all nine values of matrix i, so vector needs at least nine entries.
            RijUpd[i][0] = vector[0];
            RijUpd[i][1] = vector[1];
            RijUpd[i][2] = vector[2];
            RijUpd[i][3] = vector[3];
            RijUpd[i][4] = vector[4];
            RijUpd[i][5] = vector[5];
            RijUpd[i][6] = vector[6];
            RijUpd[i][7] = vector[7];
            RijUpd[i][8] = vector[8];
        }

        /// <summary>
        /// Get Transformation based on index i, but also account for the
        /// situation, where there is only one set of transformations
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public double[] GetTransformation(int i)
        {
            // A single matrix is shared by all points, so any i, even one out of range, returns a
            // copy of it.
            if (Rij.Count == 1)
            {
                return new[]
                {
                    Rij[0][0], Rij[0][1], Rij[0][2], Rij[0][3], Rij[0][4], Rij[0][5], Rij[0][6], Rij[0][7], Rij[0][8]
                };
            }
            else if (Rij.Count > 1
                     && i >= 0 && i < Rij.Count)
            {
                // With several matrices, i must be a valid row index; a new array is returned, not
                // the stored row.
                return new[]
                {
                    Rij[i][0], Rij[i][1], Rij[i][2], Rij[i][3], Rij[i][4], Rij[i][5], Rij[i][6], Rij[i][7], Rij[i][8]
                };
            }

            // Reached when Rij is empty, or when i is outside 0..Count-1 and there is more than
            // one matrix; the parameter name is set to the text of i.
            throw new ArgumentOutOfRangeException(i.ToString(CultureInfo.InvariantCulture),
                "Rdpoints.GetTransformation i = " + i.ToString(CultureInfo.InvariantCulture));
        }

        public double[] GetXglob()
        {
            // Returns a copy, so callers change coordinates only through UpdateCoordinates.
            return (double[])Xglob.Clone();
        }

        public double[] GetYglob()
        {
            return (double[])Yglob.Clone();
        }

        public double[] GetZglob()
        {
            return (double[])Zglob.Clone();
        }

        #endregion

        #region Initializers

        /// <summary>
        /// Initializer, converting List<float> into double[]
        /// </summary>
        /// <param name="dataArray"></param>
        public void Initialize(List<float> dataArray)
        {
            // Values are widened to double and parsed by Initialize(double[]).
            Initialize(dataArray.Select(i => (double)i).ToArray());
        }

        /// <summary>
        /// Initializer, converting float[] into double[]
        /// </summary>
        /// <param name="dataArray"></param>
        public void Initialize(float[] dataArray)
        {
            Initialize(dataArray.Select(i => (double)i).ToArray());
        }

        public override void InitializeSif(double[] dataArray)
        {
            Initialize(dataArray);
        }

        #endregion

        public override int GetHashCode()
        {
            // Mixes by multiplying by 397 and XOR over the header counts, then over the arrays
            // element by element; Irpalt, Iielno and Icoref are left out, as in CompareToByValue.
            var hashCode = _ijkdim;
            hashCode = hashCode * 397 ^ (int)Ieltyp;

            if (Ipoint is null)
                hashCode = hashCode * 397 ^ 0;
            else
            {
                this.GetHashCodeForArray(ref hashCode, Ipoint);
            }

            hashCode = hashCode * 397 ^ Nlay;
            hashCode = hashCode * 397 ^ Noi;
            hashCode = hashCode * 397 ^ Noj;
            hashCode = hashCode * 397 ^ Nok;
            hashCode = hashCode * 397 ^ Nrp;
            hashCode = hashCode * 397 ^ Nrptra;
            hashCode = hashCode * 397 ^ Nfield;

            if (Rij is null)
                hashCode = hashCode * 397 ^ 0;
            else
            {
                // via https://stackoverflow.com/questions/16328280/how-do-i-calculate-the-hashcode-of-a-list-in-c
                for (int i = 0; i < Rij.Count; i++)
                {
                    // Every row of Rij is hashed, not only the first Nrptra.
                    for (int j = 0; j< Rij[i].Length; j++)
                    {
                        hashCode = hashCode * 397 ^ Rij[i][j].GetHashCode();
                    }
                }
            }

            if (Xglob is null)
                hashCode = hashCode * 397 ^ 0;
            else
            {
                this.GetHashCodeForArray(ref hashCode, Xglob);
            }

            if (Yglob is null)
                hashCode = hashCode * 397 ^ 0;
            else
            {
                this.GetHashCodeForArray(ref hashCode, Yglob);
            }

            if (Zglob is null)
                hashCode = hashCode * 397 ^ 0;
            else
            {
                this.GetHashCodeForArray(ref hashCode, Zglob);
            }

            return hashCode;
        }

        public bool CompareToByValue(Rdpoints compareTo)
        {
            // compareTo must not be null here; Equals checks this before calling.
            if (Nfield == compareTo.Nfield &&
            Ieltyp == compareTo.Ieltyp &&
            Nrp == compareTo.Nrp &&
            Ijkdim == compareTo.Ijkdim &&
            Nrptra == compareTo.Nrptra &&
            Ipoint.CompareByValue(compareTo.Ipoint) &&
            Xglob.CompareByValue(compareTo.Xglob) &&
            Yglob.CompareByValue(compareTo.Yglob) &&
            Zglob.CompareByValue(compareTo.Zglob))
            {
                // Matrices are compared only after all scalar and array checks pass, and only the
                // first Nrptra rows, which is every row Initialize creates.
                for (var it = 0; it < Nrptra; it++)
                    if (!Rij[it].CompareByValue(compareTo.Rij[it]))
                        return false;

                return true;
            }

            return false;
        }

        public int[] GetReflectedResultPointIndices()
        {
            // index counts down from Nrp to fill the reversed order.
            var index = Nrp;
            var reflectedPointIndices = new int[index];

            switch (Ieltyp)
            {
                //
                // EPT, EPS, EPC - reverse order
                //
                case SesamFiniteElementType.EPT:
                case SesamFiniteElementType.EPS:
                case SesamFiniteElementType.EPC:
                case SesamFiniteElementType.MPL:
                case SesamFiniteElementType.MPT:
                    // Reverses the point order: Nrp 4 gives {3, 2, 1, 0}.
                    for (var i = 0; i < Nrp; i++)
                    {
                        reflectedPointIndices[i] = --index;
                    }

                    return reflectedPointIndices;
                // Only the point counts listed are supported; any other Nrp throws.
                case SesamFiniteElementType.BAR:
                    if (Nrp == 1)
                        return new[] { 0 };

                    if (Nrp == 8)
                        return new[] {0, 3, 2, 1, 4, 7, 6, 5};

                    throw new Exception("Invalid number of result points for eltyp 3.");
                case SesamFiniteElementType.SHLQ:
                    if (Nrp == 4)
                        return new[] { 0, 3, 2, 1 };

                    if (Nrp == 8)
                        return new[] { 0, 3, 2, 1, 4, 7, 6, 5 };


                    throw new Exception("Invalid number of result points for eltyp 6.");

                case SesamFiniteElementType.SHLT:
                    if (Nrp == 4)
                        return new[] { 0, 2, 1, 3 };

                    if (Nrp == 10)
                        return new[] { 0, 3, 2, 1, 4, 5, 8, 7, 6, 9 };

                    throw new Exception("Invalid number of result points for eltyp 8.");

                case SesamFiniteElementType.SHLAX:
                    if (Nrp == 5)
                        return new[] { 0, 3, 2, 1, 4 };

                    if (Nrp == 10)
                        return new[] { 0, 3, 2, 1, 4, 5, 8, 7, 6, 9 };
                    throw new Exception("Invalid number of result points for eltyp 9.");
                case SesamFiniteElementType.SPAQ:
                case SesamFiniteElementType.SPAH:
                    // The array is sized by Nrp, so this case needs Nrp of at least 10 or the
                    // writes throw IndexOutOfRangeException; with more, the remaining entries stay
                    // 0.
                    reflectedPointIndices[0] = 0;
                    reflectedPointIndices[1] = 3;
                    reflectedPointIndices[2] = 2;
                    reflectedPointIndices[3] = 1;
                    reflectedPointIndices[4] = 4;
                    reflectedPointIndices[5] = 5;
                    reflectedPointIndices[6] = 8;
                    reflectedPointIndices[7] = 7;
                    reflectedPointIndices[8] = 6;
                    reflectedPointIndices[9] = 9;

                    return reflectedPointIndices;
                case SesamFiniteElementType.SPBQ:
                case SesamFiniteElementType.SPBH:
                    // Needs Nrp of at least 8, for the same reason as the case above.
                    reflectedPointIndices[0] = 0;
                    reflectedPointIndices[1] = 3;
                    reflectedPointIndices[2] = 2;
                    reflectedPointIndices[3] = 1;
                    reflectedPointIndices[4] = 4;
                    reflectedPointIndices[5] = 7;
                    reflectedPointIndices[6] = 6;
                    reflectedPointIndices[7] = 5;

                    return reflectedPointIndices;
                case SesamFiniteElementType.SPHFV:
                    // Needs Nrp of at least 6; the first, fourth and last pair of points swap
                    // within pairs.
                    reflectedPointIndices[0] = 0;
                    reflectedPointIndices[1] = 2;
                    reflectedPointIndices[2] = 1;
                    reflectedPointIndices[3] = 3;
                    reflectedPointIndices[4] = 5;
                    reflectedPointIndices[5] = 4;

                    return reflectedPointIndices;
                case SesamFiniteElementType.SPHFQ:
                    // Needs Nrp of at least 8.
                    reflectedPointIndices[0] = 0;
                    reflectedPointIndices[1] = 2;
                    reflectedPointIndices[2] = 1;
                    reflectedPointIndices[3] = 3;
                    reflectedPointIndices[4] = 4;
                    reflectedPointIndices[5] = 6;
                    reflectedPointIndices[6] = 5;
                    reflectedPointIndices[7] = 7;

                    return reflectedPointIndices;

                default:
                    throw new NotImplementedException(
                        "Rdpoints.GetReflectedResultPointIndices -- For element type = " + Ieltyp.ToString());
            }
        }

        /// <summary>
        /// Get the reflected Result Point Order
        /// NOTE: these are the reflected indices after the indices got reflected, i.e. AFTER GetReflectedResultPointIndices
        /// </summary>
        /// <returns></returns>
        public int[] GetResultResultPointOrder()
        {
            // Only two element types have an order here; each lists the even positions first, then
            // the odd ones.
            switch (Ieltyp)
            {
                case SesamFiniteElementType.SPHFV:
                    return new[] { 0, 2, 4, 1, 3, 5 };

                case SesamFiniteElementType.SPHFQ:
                    return new[] { 0, 2, 4, 6, 1, 3, 5, 7 };

                default:
                    throw new NotImplementedException(
                        "Rdpoints.GetResultResultPointOrder -- For element type = " + Ieltyp.ToString());
            }
        }

        /// <summary>
        /// Used for RVSTRESS
        /// </summary>
        /// <returns></returns>
        public int[] GetRVSTRESStoMatrixIndex()
        {
            // Same tables as GetResultResultPointOrder.
            switch (Ieltyp)
            {
                case SesamFiniteElementType.SPHFV:
                    return new[] { 0, 2, 4, 1, 3, 5 };

                case SesamFiniteElementType.SPHFQ:
                    return new[] { 0, 2, 4, 6, 1, 3, 5, 7 };

                default:
                    throw new NotImplementedException("Rdpoints.GetRVSTRESStoMatrixIndex -- " + Ieltyp.ToString());
            }
        }

        /// <summary>
        /// Needs to be used when the RVSTRESS matrix has been reflected.
        /// </summary>
        /// <returns></returns>
        public int[] GetRVSTRESStoMatrixIndexReflected()
        {
            // Each entry equals GetRVSTRESStoMatrixIndex taken at the position given by
            // GetReflectedResultPointIndices: for SPHFV, reflection {0, 2, 1, 3, 5, 4} applied to
            // {0, 2, 4, 1, 3, 5} gives {0, 4, 2, 1, 5, 3}.
            switch (Ieltyp)
            {
                case SesamFiniteElementType.SPHFV:
                    return new[] { 0, 4, 2, 1, 5, 3 };

                case SesamFiniteElementType.SPHFQ:
                    return new[] { 0, 4, 2, 6, 1, 5, 3, 7 };

                default:
                    throw new NotImplementedException(
                        "Rdpoints.GetRVSTRESStoMatrixIndexReflected -- " + Ieltyp.ToString());
            }
        }

        public int[] GetRVSTRESStoRVSTRESSreflected()
        {
            // These tables are the same as the SPHFV and SPHFQ cases of
            // GetReflectedResultPointIndices.
            switch (Ieltyp)
            {
                case SesamFiniteElementType.SPHFV:
                    return new[] { 0, 2, 1, 3, 5, 4 };

                case SesamFiniteElementType.SPHFQ:
                    return new[] { 0, 2, 1, 3, 4, 6, 5, 7 };

                default:
                    throw new NotImplementedException("Rdpoints.GetRVSTRESStoRVSTRESSreflected -- " + Ieltyp.ToString());
            }
        }

        public bool MirroredCoordinateTransformationIsDefined()
        {
            // Lists the same element types as GetReflectedResultPointIndices; it never returns
            // false, because other types throw instead.
            switch (Ieltyp)
            {
                case SesamFiniteElementType.BAR:
                case SesamFiniteElementType.SHLQ:
                case SesamFiniteElementType.SHLAX:
                case SesamFiniteElementType.SHLT:
                case SesamFiniteElementType.EPT:
                case SesamFiniteElementType.EPS:
                case SesamFiniteElementType.EPC:
                case SesamFiniteElementType.SPAQ:
                case SesamFiniteElementType.SPAH:
                case SesamFiniteElementType.MPL:
                case SesamFiniteElementType.MPT:
                case SesamFiniteElementType.SPBQ:
                case SesamFiniteElementType.SPHFV:
                case SesamFiniteElementType.SPHFQ:
                case SesamFiniteElementType.SPBH:
                    return true;

                default:
                    throw new NotImplementedException("Rdpoints.MirroredCoordinateTransformationIsDefined -- NOT DEFINED -- " + Ieltyp.ToString());
            }
        }

        /// <summary>
        /// Derived from GetLfData
        /// References beautified
        /// </summary>
        /// <param name="dataArray"></param>
        public sealed override void Initialize(double[] dataArray)
        {
            // Values beyond Nfield are dropped from the stored copy, while parsing below still
            // indexes the input array.
            _dataArray = dataArray.Take((int)dataArray[0]).ToArray();
            // Any cached points belong to the previous data.
            _isResultPointGlobalCoordinatesComputed = false;

            Nfield = (int)dataArray[0];
            Irpalt = (int)dataArray[1];
            Iielno = (int)dataArray[2];
            Icoref = (int)dataArray[3];
            Ieltyp = (SesamFiniteElementType)(int)dataArray[4];
            Nrp = (int)dataArray[5];
            // Setting Ijkdim also sets Nok, Noj and Noi, which size the arrays below.
            Ijkdim = (int)dataArray[6];
            Nrptra = (int)dataArray[7];
            Nlay = (int)dataArray[8];

            // Must run after Nfield and Nrptra are read, since it uses both to find where the
            // matrices start.
            var coordinateLength = ComputeTheCoordinateLength(9, dataArray);

            // Zero dimensions count as 1: Ijkdim 10201 gives 1 x 2 x 1 = 2 slots, and Ijkdim 0
            // gives 1.
            var dataLength = (Nok == 0 ? 1 : Nok) * (Noj == 0 ? 1 : Noj) * (Noi == 0 ? 1 : Noi);
            Ipoint = new double[dataLength];
            Xglob = new double[dataLength];
            Yglob = new double[dataLength];
            Zglob = new double[dataLength];

            var dataArrayIndex = 0;
            var i = 9;

            // Each slot has an id, followed by x, y, z only when the id is positive; slots with id
            // 0 or less keep coordinates 0.
            for (; i < 9 + coordinateLength;)
            {
                Ipoint[dataArrayIndex] = (int)dataArray[i++];

                if (Ipoint[dataArrayIndex] > 0)
                {
                    Xglob[dataArrayIndex] = dataArray[i++];
                    Yglob[dataArrayIndex] = dataArray[i++];
                    Zglob[dataArrayIndex] = dataArray[i++];
                }

                dataArrayIndex++;
            }

            Rij = new List<double[]>();

            // i continues from the end of the point section, so the Nrptra matrices of nine values
            // are read straight after it.
            for (var k = 0; k < Nrptra; k++)
            {
                var row = new double[9];

                for (var j = 0; j < 9; j++)
                {
                    row[j] = dataArray[i++];
                }

                Rij.Add(row);                
            }
        }

        /// <summary>
        /// Walks the point section with the same id rule to find its length, stopping where the
        /// last Nrptra*9 values begin. Example: Nfield 23 and Nrptra 1 give a limit of 14; from 9,
        /// id 5 moves to 13 and a 0 moves to 14, so the length is 5.
        /// </summary>
        int ComputeTheCoordinateLength(int dataDefLength, double[] dataArray)
        {
            var traceDecForLhsToFindCoordinates = Nrptra * 9;

            var index = dataDefLength;
            var tmpCoordinateLength = 0;

            while (index < Nfield - traceDecForLhsToFindCoordinates)
            {
                if ((int)dataArray[index] > 0)
                {
                    index += 4;
                    tmpCoordinateLength += 4;
                }
                else
                {
                    index++;
                    tmpCoordinateLength++;
                }
            }

            return tmpCoordinateLength;
        }
    }
}
