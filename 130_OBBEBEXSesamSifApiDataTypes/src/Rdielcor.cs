using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using OBBEBEX.Sesam.Sif.FiniteElement.Helper;
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// This class describes the SIF record type RDIELCOR.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Nfield = {Nfield}   Icoref = {Icoref}   Igrid = {Igrid}   Ieltyp = {Ieltyp}   Ijkdim = {Ijkdim}   Nok = {Nok}   Noj = {Noj}   Noi = {Noi}   Nlay = {Nlay}")]
    public class Rdielcor : Card
    {
        private double[] _tex;
        private double[] _texMex;
        private double[] _texMidSide;

        /// <summary>
        /// Constructs an instance of this class.
        /// </summary>
        public Rdielcor() : base("RDIELCOR")
        {
            TexOrder              = -1;
            TexIsNotComputed      = true;
            TexMexIsNotComputed   = true;
            ElementHasMidsideNodes = false;
            Ieltyp                = (SesamFiniteElementType)(-1);
            Ijkdim                = -1;
            Nlay                  = 0;
        }

        /// <summary>
        /// Constructs an instance of this class.
        /// </summary>
        /// <param name="dataArray">Initialization data given as an array.</param>
        public Rdielcor(double[] dataArray) : base("RDIELCOR")
        {
            TexOrder              = -1;
            TexIsNotComputed      = true;
            TexMexIsNotComputed   = true;
            ElementHasMidsideNodes = false;
            Ieltyp                = (SesamFiniteElementType)(-1);
            Ijkdim                = -1;
            // Every constructor starts from the same uncomputed state: both Tex flags set, so
            // Tex(), TexMidSide() and TexMex() throw until the matching Compute method runs. Nlay
            // is never set above zero here, so Initialize never reads the laminate block.
            Nlay                  = 0;
            Initialize(dataArray);
        }

        /// <summary>
        /// Constructs an instance of this class.
        /// </summary>
        /// <param name="dataArray">Initialization data given as an array.</param>
        /// <param name="ieltyp"> The element type, i.e. a Lclmnt.Ieltyp</param>
        /// <param name="ijkdim"> The coordinate dimensions of the element type, i.e. a Linp1.Ijkdim</param>
        public Rdielcor(double[] dataArray, SesamFiniteElementType ieltyp, int ijkdim) : base("RDIELCOR")
        {
            // TexOrder comes from the node count of the element type. Only this constructor sets
            // the type, the dimensions and the grid sizes; the other two leave Nok, Noj and Noi at
            // zero, so Initialize reads no coordinates.
            TexOrder              = Gelmnt1.GetNumberOfNodes((int)ieltyp);
            TexIsNotComputed      = true;
            TexMexIsNotComputed   = true;
            Ieltyp                = ieltyp;
            Ijkdim                = ijkdim;
            ElementHasMidsideNodes = GetElementHasMidsideNodes(Ieltyp);
            int nok, noj, noi;
            // Ijkdim packs the three grid sizes into one integer. They must be known before
            // Initialize, because they set how many values it reads from dataArray.
            Rdpoints.DecodeIjkdim(Ijkdim,out nok,out noj,out noi);
            Nok  = nok;
            Noj  = noj;
            Noi  = noi;
            Nlay = 0;
            // Initialize runs last because it reads the Gamma, Beta and Alpha blocks using Nok,
            // Noj and Noi.
            Initialize(dataArray);
        }

        // Properties representing fields in record
        /// <summary> Reference to RDPOINTS record containing coordinate directions on a rectangular grid.</summary>
        [InputRef(typeof(Rdpoints))]
        public int Icoref { get; set; }
        /// <summary> Grid type</summary>
        public int Igrid { get; protected set; }
        /// <summary> Element type</summary>
        public SesamFiniteElementType Ieltyp { get;}
        /// <summary> Coordinate dimensions of the element type</summary>
        public int Ijkdim { get;}
        /// <summary> Number of points in the local z-direction or Gamma</summary>
        public int Nok { get;}
        /// <summary> Number of points in the local y-direction or Beta</summary>
        public int Noj { get;}
        /// <summary> Number of points in the local x-direction or Alpha</summary>
        public int Noi { get;}
        /// <summary> Number of layers</summary>
        public int Nlay { get;}
        /// <summary> Gamma coordinate  </summary>
        public double[] Gamma { get; private set; }
        /// <summary> Beta coordinate</summary>
        public double[] Beta { get; private set; }
        /// <summary> Alpha coordinate</summary>
        public double[] Alpha { get; private set; }
        /// <summary> Laminate Gamma coordinates </summary>
        public double[] Gammin { get; private set; }
        /// <summary>  The consecutive number of the nodal planes  </summary>
        public int[] Noklay { get; private set; }

        /// <summary> Is true if the element type has mid side nodes </summary>
        public bool ElementHasMidsideNodes { get; }

        /// <summary> Order of the extrapolation, The Tex order</summary>
        public int TexOrder                { get; }

        /// <summary>
        /// These flags stay true until the matching Compute method runs. The Tex() and TexMex()
        /// getters check them so a matrix that was never built is not handed out.
        /// </summary>
        bool  TexIsNotComputed             { get; set; }
        bool  TexMexIsNotComputed          { get; set; }
        /// <summary>
        /// Coords holds the raw data after the three header fields, so GetLfData can write the
        /// record back unchanged whatever the grid sizes are.
        /// </summary>
        internal double[] Coords { get; private set; }

        /// <summary>
        /// Initializes the attributes of this instance.
        /// </summary>
        /// <param name="dataArray">Initialization data given as an array.</param>
        public sealed override void Initialize(double[] dataArray)
        {
            // Number of fields ( length of the input array )
            Nfield = (int)dataArray[0];
            // Reference to RDPOINTS record containing coordinate directions on a rectangular grid.
            Icoref = (int)dataArray[1];
            // Meaning of data block ( 0 = general RDIELCOR-kind / 1 = results in all layers which belong to same
            // result point in the xy-plane are stored consecutively )
            Igrid  = (int)dataArray[2];

            // Nfield is the whole record length including the three header fields. For example,
            // Nfield = 10 gives 7 coordinate values starting at index 3. If Nfield is below 3 the
            // array size is negative and the allocation throws.
            Coords = new double[Nfield - 3];
            Array.Copy(dataArray, 3, Coords, 0, Nfield - 3);

            // The blocks are laid out one after another in the order Gamma, Beta, Alpha, then
            // (gamma, plane number) pairs for the laminate. The order must match
            // CreateRdielcorArray.
            int counter = 3;
            // Gamma coordinates ( Evaenly distributed in interval –1, 1 )
            if (Nok > 0)
            {
                Gamma = new double[Nok];
                for (int i = 0; i < Nok; i++)
                {
                    Gamma[i] = dataArray[counter++];
                }
            }
            else Gamma = new double[0];

            // Beta coordinates ( Evaenly distributed in interval –1, 1 )
            if (Noj > 0)
            {
                Beta = new double[Noj];
                for (int i = 0; i < Noj; i++)
                {
                    Beta[i] = dataArray[counter++];
                }
            }
            else Beta = new double[0];

            // Alpha coordinates ( Evaenly distributed in interval –1, 1 )
            if (Noi > 0)
            {
                Alpha = new double[Noi];
                for (int i = 0; i < Noi; i++)
                {
                    Alpha[i] = dataArray[counter++];
                }
            }
            else Alpha = new double[0];

            // Laminate Gamma coordinates ( gamma values of each nodal plane in laminate )
            if (Nlay > 0)
            {
                Gammin = new double[Nlay];
                Noklay = new int[Nlay];
                for (int i = 0; i < Nlay; i++)
                {
                    Gammin[i] = dataArray[counter++];
                    // Each laminate entry uses two slots: a gamma value, then the plane number
                    // stored as a double.
                    Noklay[i] = Convert.ToInt32(dataArray[counter++]);
                }
            }
            else
            {
                Gammin = new double[0];
                Noklay = new int[0];
            }
        }

        /// <summary>
        /// Returns the extrapolation matrix to the corner nodes.
        /// </summary>
        /// <returns>Tex Extrapolation matrix to be used in stress extrapolation. </returns>
        public double[] Tex()
        {
            // ComputeTex must be called first. It clears this flag before it builds the matrix.
            if (TexIsNotComputed)
            {
                throw new ApplicationException("Rdielcor.Tex -- Extrapolation matrix is not computed.");
            }

            return _tex;
        }

        /// <summary>
        /// Returns the extrapolation matrix to the midside nodes.
        /// </summary>
        /// <returns>TexMidSide Extrapolation matrix to be used in extrapolation to midside nodes. </returns>
        public double[] TexMidSide()
        {
            // This uses the same flag as Tex(). _texMidSide is set only for the element types that
            // ComputeMidSideNodeTex handles, so for other types this can return null after
            // ComputeTex.
            if (TexIsNotComputed)
            {
                throw new ApplicationException("Rdielcor.TexMidSide -- Extrapolation matrix is not computed.");
            }
            return _texMidSide;
        }

        /// <summary>
        /// Returns the extrapolation matrix through the thickness.
        /// </summary>
        /// <returns>TexMex Extrapolation matrix to be used in extrapolation from the gamma values of the result points to the bottom and top of the element.</returns>
        public double[] TexMex()
        {
            // ComputeTexMex sets this flag only when Nok == 2. For any other Nok it throws and the
            // flag stays set.
            if (TexMexIsNotComputed)
            {
                throw new ApplicationException("Rdielcor.TexMex -- Extrapolation matrix is not computed.");
            }
            return _texMex;
        }

        /// <summary>
        /// Returns the stress integration at the centroid.
        /// </summary>
        /// <returns>stress integration at centroid</returns>
        public double[] TIntCentroid() 
        {
            return null;
        }

        /// <summary>
        /// Returns a list of results points in global coordinates, which only contains the mandatory ones, 
        /// for the element type given as input. 
        /// </summary>
        /// <param name="elementType"> The SesamFiniteElementType for which to get mandatory points. </param>
        /// <param name="ipoint"> The ipoint array, i.e. the field Ipoint in the record T1pvnam</param>
        /// <returns>List of results points which are mandatory.</returns>
        public List<IPoint> ComputeMandatoryResultPoints(SesamFiniteElementType elementType, double[] ipoint)
        {
            // Only Igrid 0, the general layout, is handled. Igrid 1, where layers are stored
            // consecutively, throws NotImplementedException, and any other value counts as
            // illegal.
            if (this.Igrid == 0)
            {
                return ComputeMandatoryResultPoints(GetMandatoryPointIndices(elementType), ipoint);
            }

            if (this.Igrid == 1)
            {
                throw new NotImplementedException("Rdielcor.ComputeMandatoryResultPoints -- Igrid = 1 -- not implemented ");
            }

            throw new ApplicationException("Rdielcor.ComputeMandatoryResultPoints -- Illegal Igrid = " + Igrid.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Returns a list of integer indices which represent the location of the mandatory results in list of all
        /// results  for the element type given as input. 
        /// </summary>
        /// <param name="elementType"> The SesamFiniteElementType for which to get mandatory point indices. </param>
        /// <param name="ipoint"> The ipoint array, i.e. the field Ipoint in the record T1pvnam</param>
        /// <returns>List of integer indices of results points which are mandatory.</returns>
        public List<int> ComputeMandatoryResultPointIndices(SesamFiniteElementType elementType, double[] ipoint)
        {
            if (this.Igrid == 0)
            {
                return ComputeMandatoryResultPointIndices(GetMandatoryPointIndices(elementType), ipoint);
            }

            if (this.Igrid == 1)
            {
                throw new NotImplementedException("Rdielcor.ComputeMandatoryResultPointIndices -- Igrid = 1 -- not implemented ");
            }

            throw new ApplicationException("Rdielcor.ComputeMandatoryResultPointIndices -- Illegal Igrid = " + Igrid.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Returns a list of all results points in global coordinates. Each point number also contain information about 
        /// which stress to fetch, see method ComputeStress3DCaseOne() in the stress computation package, or the class 
        /// Point. If there is a zero in the position of the point number, then the point don't shall be included in the
        /// list.
        /// </summary>
        /// <returns>List of all results points for the element type.</returns>
        public List<IPoint> ComputeAllResultPoints(double[] ipoint)
        {
            // ipoint is read in the same order as the loops, gamma outermost and alpha innermost,
            // one entry per grid point. It must hold at least Nok*Noj*Noi entries. A zero or
            // negative entry drops that grid point but still advances the counter.
            var resultPoints = new List<IPoint>();
            int counter = 0;
            for (int igam = 0; igam < Nok; igam++) // Foreach Gamma value
            {
                for (int ibet = 0; ibet < Noj; ibet++) // Foreach Beta value
                {
                    for (int ialf = 0; ialf < Noi; ialf++) // Foreach Alpha value
                    {
                        if (ipoint[counter] > 0.0d)  // Mandatory -- always: if ( ipoint( ( ibet - 1 ) * noi + ialf + ( igam - 1 ) * noi * noj ) > 0.0D ) then 
                        {
                            resultPoints.Add(PointFactory.Create(Convert.ToInt32(ipoint[counter]), Alpha[ialf], Beta[ibet], Gamma[igam]));
                        }
                        // Ending condition!
                        counter++;
                    }
                }
            }           
            return resultPoints;
        }

        /// <summary>
        /// Returns a list of all results points in global coordinates. Each point number also contain information about 
        /// which stress to fetch, see method ComputeStress3DCaseOne() in the stress computation package.
        /// </summary>
        /// <returns>List of all results points for the element type.</returns>
        public List<IResultPointLayer> ComputeResultPointLayers(double[] ipoint)
        {
            // Each gamma value makes one layer, even when every point in it is skipped, so the
            // list always holds Nok layers.
            var resultPointLayers = new List<IResultPointLayer>(Nok);
            int counter = 0;
            for (int igam = 0; igam < Nok; igam++) // Foreach Gamma value
            {
                var resultPoints = new List<IPoint>();
                for (int ibet = 0; ibet < Noj; ibet++) // Foreach Beta value
                {
                    for (int ialf = 0; ialf < Noi; ialf++) // Foreach Alpha value
                    {
                        if (ipoint[counter] > 0.0d)  // Mandatory -- always: if ( ipoint( ( ibet - 1 ) * noi + ialf + ( igam - 1 ) * noi * noj ) > 0.0D ) then
                        {
                            resultPoints.Add(PointFactory.Create(Convert.ToInt32(ipoint[counter]), Alpha[ialf], Beta[ibet], Gamma[igam]));
                        }
                        // Ending condition!
                        counter++;
                    }
                }
                resultPointLayers.Add(ResultPointLayerFactory.Create(resultPoints));
            }
            return resultPointLayers;
        }

        /// <summary>
        /// Returns a list of all mandatory and non mandatory results points in global coordinates. Each point number also contain information about 
        /// which stress to fetch, see method ComputeStress3DCaseOne() in the stress computation package, or the class 
        /// Point. If there is a zero in the position of the point number, then the point don't shall be included in the
        /// list.
        /// </summary>
        /// <param name="elementType"></param>
        /// <param name="ipoint"></param>
        /// <returns>List of all results points for the element type, first element is the list of mandatory, second is list of non mandatory</returns>
        public KeyValuePair<List<IResultPointLayer>, List<IResultPointLayer>> ComputeMAndNonMResultPointLayers(SesamFiniteElementType elementType, double[] ipoint) 
        {
            if (this.Igrid == 0)
            {
                return ComputeMAndNonMResultPointLayers(GetMandatoryPointIndices(elementType), ipoint);
            }

            if (this.Igrid == 1)
            {
                throw new NotImplementedException("Rdielcor.ComputeMAndNonMResultPointLayers -- Igrid = 1 -- not implemented ");
            }

            throw new ApplicationException("Rdielcor.ComputeMAndNonMResultPointLayers -- Illegal Igrid = " + Igrid.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Returns a list of all mandatory results points in global coordinates. Each point number also contain information about 
        /// which stress to fetch, see method ComputeStress3DCaseOne() in the stress computation package, or the class 
        /// Point. If there is a zero in the position of the point number, then the point don't shall be included in the
        /// list.
        /// </summary>
        /// <param name="elementType"></param>
        /// <param name="ipoint"></param>
        /// <returns>List of all results points for the element type</returns>
        public List<IResultPointLayer> ComputeMandatoryResultPointLayers(SesamFiniteElementType elementType, double[] ipoint)
        {
            if (this.Igrid == 0)
            {
                return ComputeMandatoryResultPointLayers(GetMandatoryPointIndices(elementType), ipoint);
            }

            if (this.Igrid == 1)
            {
                throw new NotImplementedException("Rdielcor.ComputeMandatoryResultPointLayers -- Igrid = 1 -- not implemented ");
            }

            throw new ApplicationException("Rdielcor.ComputeMandatoryResultPointLayers -- Illegal Igrid = " + Igrid.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Returns a list of all non mandatory results points in global coordinates. Each point number also contain information about 
        /// which stress to fetch, see method ComputeStress3DCaseOne() in the stress computation package, or the class 
        /// Point. If there is a zero in the position of the point number, then the point don't shall be included in the
        /// list.
        /// </summary>
        /// <param name="elementType"></param>
        /// <param name="ipoint"></param>
        /// <returns>List of all non mandatory results points for the element type</returns>
        public List<IResultPointLayer> ComputeNonMandatoryResultPointLayers(SesamFiniteElementType elementType, double[] ipoint)
        {
            if (this.Igrid == 0)
            {
                return ComputeNonMandatoryResultPointLayers(GetMandatoryPointIndices(elementType), ipoint);
            }

            if (this.Igrid == 1)
            {
                throw new NotImplementedException("Rdielcor.ComputeNonMandatoryResultPointLayers -- Igrid = 1 -- not implemented ");
            }

            throw new ApplicationException("Rdielcor.ComputeNonMandatoryResultPointLayers -- Illegal Igrid = " + Igrid.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// This method returns the array representing this SIF record.
        /// </summary>
        /// <returns>LF data associated with this SIF record.</returns>
        public override double[] GetLfData()
        {
            // The record is rebuilt from the stored header fields and the raw Coords, not from the
            // parsed arrays. Changes made to Alpha, Beta or Gamma are therefore not written out,
            // but a change to Icoref is.
            var lfData = new double[Nfield];

            lfData[0] = Nfield;
            lfData[1] = Icoref;
            lfData[2] = Igrid;

            Array.Copy(Coords, 0, lfData, 3, Coords.Length);                                 

            return lfData;
        }

        /// <summary>
        /// This method is required for each type of SIF record. It has to return the array representing this SIF
        /// record. This method returns the same content as the method GetLfData(). 
        /// </summary>
        /// <returns>LF data associated with this SIF record.</returns>
        public override double[] GetSifDataArray()
        {
            return GetLfData();
        }

        /// <summary>
        /// This method is required for each type of SIF record. It has to initialize the attributes of this instance.
        /// <param name="dataArray">Initialization data</param>
        /// This method Invoke the initialize method.
        /// </summary>
        public override void InitializeSif(double[] dataArray)
        {
            Initialize(dataArray); 
        }

        /// <summary>
        /// Computes the extrapolation matrices to the nodes, if not already computed.
        /// </summary>
        public void ComputeTex(double[] ipoint)
        {
            if(TexIsNotComputed)
            {
                // The flag is cleared before the work is done. If a Compute*D method throws, later
                // calls neither retry nor throw from Tex(); they return whatever _tex holds,
                // possibly null.
                TexIsNotComputed = false;
                if (CoreDefinitions.Is1DElement(Ieltyp))
                {
                    ComputeTex1D(ipoint);
                }
                else if (CoreDefinitions.Is2DElement(Ieltyp))
                {
                    ComputeTex2D(ipoint);
                }
                else if (CoreDefinitions.Is3DElement(Ieltyp))
                {
                    ComputeTex3D(ipoint);
                }
                else
                {
                    throw new NotImplementedException("Rdielcor.ComputeTex - not implemented for element type -- Ieltyp = " + Ieltyp.ToString());
                }
            }
        }

        /// <summary>
        /// Computes the extrapolation matrix through the thickness, if not already computed.
        /// </summary>
        public void ComputeTexMex()
        {
            if (TexMexIsNotComputed)
            {
                // Extrapolating through the thickness needs exactly two gamma result points, one
                // below and one above.
                if (this.Nok == 2)
                {
                    TexMexIsNotComputed        = false;
                    var nodalPointCoordinates = CoreDefinitions.GetUnitDomainBottomAndTopCoordinates(Ieltyp);
                    // Each 2x2 matrix is laid out as [z0, 0, 0, z1] with the zeros off the
                    // diagonal. The bottom and top coordinates of the unit domain are the targets,
                    // and the two result gammas are the sources.
                    var resultPoints          = new double[4] { nodalPointCoordinates[0].Z, 0, 0, nodalPointCoordinates[1].Z };
                    var nodalPoints           = new double[4] { Gamma[0], 0, 0, Gamma[1] };

                    // The argument names are swapped compared with the call in ComputeTex1D: here
                    // the nodal coordinates go in as the result points. Keep the call order
                    // exactly as Extrapolation.Tex expects it.
                    _texMex = Extrapolation.Tex(2, nodalPoints, resultPoints);
                }
                else
                {
                    throw new ApplicationException("Rdielcor.ComputeTexMex - cannot be computed for element type -- Ieltyp = " + Ieltyp.ToString());
                }
            }
        }

        /// <summary>
        /// Computes the stress integration at the centroid.
        /// </summary>
        public void ComputeTIntCentroid() 
        {
            throw new NotImplementedException("Rdielcor.ComputeTIntCentroid - not implemented for element type -- Ieltyp = " + Ieltyp.ToString());
        }

        /// <summary>
        /// This method tells if the element type supports extrapolation to nodes or not.
        /// </summary>
        public bool ElementSupportExtrapolationToNodes()
        {
            // For these types ComputeTex does not build a real extrapolation from the result
            // points. The returned flag lets callers avoid relying on that matrix.
            switch (Ieltyp)
            {
                case SesamFiniteElementType.SCTS:
                case SesamFiniteElementType.SCQS:
                case SesamFiniteElementType.ITET:
                case SesamFiniteElementType.TPRI:
                case SesamFiniteElementType.TETR:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// This method tells if the element needs extrapolation through the thickness or not.
        /// </summary>
        public bool ExtrapolationThroughThicknessIsNeeded()
        {
            if (TexMexIsNotComputed)
            {
                throw new ApplicationException("Rdielcor.ExtrapolationThroughThicknessIsNeeded - At this point TexMex should have been computed.");
            }
            // If the matrix matches the 2x2 identity within 1e-6, the result gammas already sit at
            // the bottom and top, here Gamma = {-1, 1}. In that case no extrapolation through the
            // thickness is needed.
            if (Math.Abs(_texMex[0] - 1.0d) > 1.0e-6) return true;
            if (Math.Abs(_texMex[3] - 1.0d) > 1.0e-6) return true;
            if (Math.Abs(_texMex[1]) > 1.0e-6) return true;
            if (Math.Abs(_texMex[2]) > 1.0e-6) return true;
            return false;
        }

        /// <summary>
        /// This method creates a double array based on the input, that follows the specifications in the Sesam documentation.
        /// </summary>
        /// <param name="icoref"></param>
        /// <param name="resultPointCoordinates"></param>
        /// <param name="rdielcorArray"></param>
        /// <param name="noi"></param>
        /// <param name="noj"></param>
        /// <param name="nok"></param>
        public static void CreateRdielcorArray(int icoref, List<IPoint> resultPointCoordinates, out double[] rdielcorArray, out int noi, out int noj, out int nok)
        {
            // Index 0 is filled in after the counts are known. Igrid is always written as 0, so
            // the arrays built here load through the Igrid == 0 paths.
            var list = new List<double>(){ 0.0, icoref, 0.0 };  // Length is unknown per now. Update index 0 at end. Igrid is set to 0 always in this library!
            // The sorted sets remove duplicate coordinates and sort them in ascending order. For
            // example, X values {1, -1, 1} become {-1, 1} and noi = 2. The points must therefore
            // lie on a full tensor grid to round-trip.
            var alphaSortedSet = new SortedSet<double>();
            var betaSortedSet  = new SortedSet<double>();
            var gammaSortedSet = new SortedSet<double>();
            foreach (var point in resultPointCoordinates)
            {
                alphaSortedSet.Add(point.X); // alfa
                betaSortedSet.Add(point.Y);  // beta
                gammaSortedSet.Add(point.Z); // gamma
            }
            noi = alphaSortedSet.Count;
            noj = betaSortedSet.Count;
            nok = gammaSortedSet.Count;
            // The header holds 3 fields plus one value per distinct coordinate. Laminate pairs are
            // never written.
            list[0] = 3 + noi + noj + nok; // Update
            // The append order Gamma, Beta, Alpha matches the order Initialize reads the blocks.
            list.AddRange(gammaSortedSet);
            list.AddRange(betaSortedSet);
            list.AddRange(alphaSortedSet);
            rdielcorArray = list.ToArray();
        }

        /// <summary>
        /// This method  returns the result points which are mandatory for all elements in this Package, for a given 
        /// Sesam element type.
        /// </summary>
        /// <param name="elementType">Input element type.</param>
        public static List<IPoint> GetTheStandardUnitDomainResultPointCoordinatesOfSesam(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.CSTA:
                case SesamFiniteElementType.FTRS:
                case SesamFiniteElementType.FTRSL:
                case SesamFiniteElementType.FTRSC:
                    return new List<IPoint>()
                    {
                        PointFactory.Create( 1, -1.000000000000000E+000, -1.000000000000000E+000, -1.000000000000000E+000),
                        PointFactory.Create( 2,  1.000000000000000E+000, -1.000000000000000E+000, -1.000000000000000E+000),
                        PointFactory.Create( 3,  0.000000000000000E+000, -3.333333333333333E-001, -1.000000000000000E+000),
                        PointFactory.Create( 4,  0.000000000000000E+000,  1.000000000000000E+000, -1.000000000000000E+000),
                        PointFactory.Create( 5, -1.000000000000000E+000, -1.000000000000000E+000,  1.000000000000000E+000),
                        PointFactory.Create( 6,  1.000000000000000E+000, -1.000000000000000E+000,  1.000000000000000E+000),
                        PointFactory.Create( 7,  0.000000000000000E+000, -3.333333333333333E-001,  1.000000000000000E+000),
                        PointFactory.Create( 8,  0.000000000000000E+000,  1.000000000000000E+000,  1.000000000000000E+000)
                    };
                case SesamFiniteElementType.ILST:        
                    return new List<IPoint>()               
                    {                                       
                        PointFactory.Create( 1, -4.000000000000000E-001, -6.000000000000000E-001, -1.000000000000000E+000),
                        PointFactory.Create( 2,  4.000000000000000E-001, -6.000000000000000E-001, -1.000000000000000E+000),
                        PointFactory.Create( 3,  0.000000000000000E+000, -3.333333333333333E-001, -1.000000000000000E+000),
                        PointFactory.Create( 4,  0.000000000000000E+000,  2.000000000000000E-001, -1.000000000000000E+000),
                        PointFactory.Create( 5, -4.000000000000000E-001, -6.000000000000000E-001,  1.000000000000000E+000),
                        PointFactory.Create( 6,  4.000000000000000E-001, -6.000000000000000E-001,  1.000000000000000E+000),
                        PointFactory.Create( 7,  0.000000000000000E+000, -3.333333333333333E-001,  1.000000000000000E+000),
                        PointFactory.Create( 8,  0.000000000000000E+000,  2.000000000000000E-001,  1.000000000000000E+000)
                    };                                              
                case SesamFiniteElementType.IQQE:
                case SesamFiniteElementType.LQUA:
                    return new List<IPoint>() 
                    {
                        PointFactory.Create( 1, -1.0 / Math.Sqrt(3.0), -1.0 / Math.Sqrt(3.0), -1.000000000000000E+000),
                        PointFactory.Create( 2,  1.0 / Math.Sqrt(3.0), -1.0 / Math.Sqrt(3.0), -1.000000000000000E+000),
                        PointFactory.Create( 3,  0.000000000000000E+000,  0.000000000000000E+000, -1.000000000000000E+000),
                        PointFactory.Create( 4,  -1.0 / Math.Sqrt(3.0),  1.0 / Math.Sqrt(3.0), -1.000000000000000E+000),
                        PointFactory.Create( 5,  1.0 / Math.Sqrt(3.0),  1.0 / Math.Sqrt(3.0), -1.000000000000000E+000),
                        PointFactory.Create( 6, -1.0 / Math.Sqrt(3.0), -1.0 / Math.Sqrt(3.0),  1.000000000000000E+000),
                        PointFactory.Create( 7,  1.0 / Math.Sqrt(3.0), -1.0 / Math.Sqrt(3.0),  1.000000000000000E+000),
                        PointFactory.Create( 8,  0.000000000000000E+000,  0.000000000000000E+000,  1.000000000000000E+000),
                        PointFactory.Create( 9,  -1.0 / Math.Sqrt(3.0),  1.0 / Math.Sqrt(3.0),  1.000000000000000E+000),
                        PointFactory.Create(10,  1.0 / Math.Sqrt(3.0),  1.0 / Math.Sqrt(3.0),  1.000000000000000E+000)
                    };
                case SesamFiniteElementType.FQUS:
                case SesamFiniteElementType.FQUSL:
                case SesamFiniteElementType.FQUSC:
                    return new List<IPoint>() 
                    {
                        PointFactory.Create( 1, -1.000000000000000E+000, -1.000000000000000E+000, -1.000000000000000E+000),
                        PointFactory.Create( 2,  1.000000000000000E+000, -1.000000000000000E+000, -1.000000000000000E+000),
                        PointFactory.Create( 3,  0.000000000000000E+000,  0.000000000000000E+000, -1.000000000000000E+000),
                        PointFactory.Create( 4, -1.000000000000000E+000,  1.000000000000000E+000, -1.000000000000000E+000),
                        PointFactory.Create( 5,  1.000000000000000E+000,  1.000000000000000E+000, -1.000000000000000E+000),
                        PointFactory.Create( 6, -1.000000000000000E+000, -1.000000000000000E+000,  1.000000000000000E+000),
                        PointFactory.Create( 7,  1.000000000000000E+000, -1.000000000000000E+000,  1.000000000000000E+000),
                        PointFactory.Create( 8,  0.000000000000000E+000,  0.000000000000000E+000,  1.000000000000000E+000),
                        PointFactory.Create( 9, -1.000000000000000E+000,  1.000000000000000E+000,  1.000000000000000E+000),
                        PointFactory.Create(10,  1.000000000000000E+000,  1.000000000000000E+000,  1.000000000000000E+000)
                    };
                case SesamFiniteElementType.SCTS:
                     return new List<IPoint>() 
                    {
                        PointFactory.Create( 1, -0.5, -2.0 / 3.0,  -1.0 / Math.Sqrt(3)),
                        PointFactory.Create( 2,  0.5, -2.0 / 3.0,  -1.0 / Math.Sqrt(3)),
                        PointFactory.Create( 3,  0.0,  1.0 / 3.0,  -1.0 / Math.Sqrt(3)),
                        PointFactory.Create( 4, -0.5, -2.0 / 3.0,   1.0 / Math.Sqrt(3)),
                        PointFactory.Create( 5,  0.5, -2.0 / 3.0,   1.0 / Math.Sqrt(3)),
                        PointFactory.Create( 6,  0.0,  1.0 / 3.0,   1.0 / Math.Sqrt(3))
                    };
                case SesamFiniteElementType.SCQS:
                    return new List<IPoint>() 
                    {
                        PointFactory.Create( 1, -1.0 / Math.Sqrt(3),  -1.0 / Math.Sqrt(3),  -1.0 / Math.Sqrt(3)),
                        PointFactory.Create( 2,  1.0 / Math.Sqrt(3),  -1.0 / Math.Sqrt(3),  -1.0 / Math.Sqrt(3)),
                        PointFactory.Create( 3, -1.0 / Math.Sqrt(3),   1.0 / Math.Sqrt(3),  -1.0 / Math.Sqrt(3)),
                        PointFactory.Create( 4,  1.0 / Math.Sqrt(3),   1.0 / Math.Sqrt(3),  -1.0 / Math.Sqrt(3)),
                        PointFactory.Create( 5, -1.0 / Math.Sqrt(3),  -1.0 / Math.Sqrt(3),   1.0 / Math.Sqrt(3)),
                        PointFactory.Create( 6,  1.0 / Math.Sqrt(3),  -1.0 / Math.Sqrt(3),   1.0 / Math.Sqrt(3)),
                        PointFactory.Create( 7, -1.0 / Math.Sqrt(3),   1.0 / Math.Sqrt(3),   1.0 / Math.Sqrt(3)),
                        PointFactory.Create( 8,  1.0 / Math.Sqrt(3),   1.0 / Math.Sqrt(3),   1.0 / Math.Sqrt(3))
                    };
                default:
                    throw new NotImplementedException("GetTheStandardUnitDomainResultPointCoordinatesOfSesam - element type = " + elementType.ToString()); 
            }
        }

        #region private methods

        // Help functions for the method EmbeddedIntegration.Dielcor.Tex (called from this class)

        private void ComputeTex1D(double[] ipoint)
        {
            // The mandatory points are the sources and the corner nodes are the targets. Both
            // sides must have the same count for the square matrix in Extrapolation.Tex.
            List<IPoint> resultPoints = ComputeMandatoryResultPoints(Ieltyp, ipoint);
            List<IPoint> nodalPoints  = CoreDefinitions.GetNodalPointUnitDomainCornerNodeCoordinates(Ieltyp);
           
            if (resultPoints.Count > nodalPoints.Count)
            {
                throw new ApplicationException("Rdielcor.ComputeTex.ComputeTex1D -- Too many result points for element type = " + Ieltyp.ToString() + ",   resultPoints.Count = " + resultPoints.Count.ToString(CultureInfo.InvariantCulture) + ",   nodalPoints.Count = " + nodalPoints.Count.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                if (resultPoints.Count == nodalPoints.Count)
                {
                    _tex = Extrapolation.Tex(nodalPoints.Count, GetMatrixFromList(1, resultPoints), GetMatrixFromList(1, nodalPoints));
                }
                else
                {
                    // For TESS a count mismatch is resolved with an identity matrix instead of an
                    // extrapolation.
                    if (this.Ieltyp == SesamFiniteElementType.TESS)
                    {
                        _tex = Extrapolation.TexIdentity(nodalPoints.Count);
                    }
                    else
                    {
                        throw new ApplicationException("Rdielcor.ComputeTex.ComputeTex1D -- The number of result points and the number of nodal points are not equal for element type " + Ieltyp.ToString() + "-- Number of result points = " + resultPoints.Count.ToString(CultureInfo.InvariantCulture) + " -- Number of nodal points = " + nodalPoints.Count.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        private void ComputeTex2D(double[] ipoint)
        {
            List<IPoint> resultPoints = ComputeMandatoryResultPoints(Ieltyp, ipoint);
            List<IPoint> nodalPoints  = CoreDefinitions.GetNodalPointUnitDomainCornerNodeCoordinates(Ieltyp); // Only corner nodes - to be used even if midside nodes are present
          
            if (resultPoints.Count > nodalPoints.Count)
            {
                throw new ApplicationException("Rdielcor.ComputeTex.ComputeTex2D -- Too many result points for element type = " + Ieltyp.ToString() + ",   resultPoints.Count = " + resultPoints.Count.ToString(CultureInfo.InvariantCulture) + ",   nodalPoints.Count = " + nodalPoints.Count.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                if (resultPoints.Count == nodalPoints.Count)
                {
                    switch (this.Ieltyp)
                    {
                        case SesamFiniteElementType.ILST:
                        case SesamFiniteElementType.IQQE:
                        case SesamFiniteElementType.SCTS:
                        case SesamFiniteElementType.SCQS:
                            // These types also get a matrix to the midside nodes, built from the
                            // same result points.
                            ComputeMidSideNodeTex(2, resultPoints, nodalPoints);
                            break;
                        default:
                            _tex = Extrapolation.Tex(nodalPoints.Count, GetMatrixFromList(2, resultPoints), GetMatrixFromList(2, nodalPoints));
                            break;
                    }
                }
                else
                {
                    // For CSTA a count mismatch gives an identity matrix, so the result values
                    // pass straight to the nodes.
                    if (this.Ieltyp == SesamFiniteElementType.CSTA)
                    {
                        _tex = Extrapolation.TexIdentity(nodalPoints.Count);
                    }
                    else
                    {
                        throw new ApplicationException("Rdielcor.ComputeTex.ComputeTex2D -- The number of result points and the number of nodal points are not equal for element type " + Ieltyp.ToString() + "-- Number of result points = " + resultPoints.Count.ToString(CultureInfo.InvariantCulture) + " -- Number of nodal points = " + nodalPoints.Count.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        private void ComputeTex3D(double[] ipoint)
        {
            List<IPoint> resultPoints = ComputeMandatoryResultPoints(Ieltyp, ipoint);
            List<IPoint> nodalPoints  = CoreDefinitions.GetNodalPointUnitDomainCornerNodeCoordinates(Ieltyp); // Only corner nodes - to be used even if midside nodes are present
          
            if (resultPoints.Count > nodalPoints.Count)
            {
                throw new ApplicationException("Rdielcor.ComputeTex.ComputeTex3D -- Too many result points for element type = " + Ieltyp.ToString() + ",   resultPoints.Count = " + resultPoints.Count.ToString(CultureInfo.InvariantCulture) + ",   nodalPoints.Count = " + nodalPoints.Count.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                if (resultPoints.Count == nodalPoints.Count)
                {
                    switch (Ieltyp)
                    {
                        case SesamFiniteElementType.IHEX:
                        case SesamFiniteElementType.IPRI:
                        case SesamFiniteElementType.ITET:
                            ComputeMidSideNodeTex(3, resultPoints, nodalPoints);
                            break;
                        default:
                            _tex = Extrapolation.Tex(nodalPoints.Count, GetMatrixFromList(3, resultPoints), GetMatrixFromList(3, nodalPoints));
                            break;
                    }
                }
                else
                {
                    if (Ieltyp == SesamFiniteElementType.TPRI)
                    {
                        // For TPRI the grid-derived points are replaced by a fixed set of six
                        // prism points, so the matrix is square against the six corners.
                        _tex = Extrapolation.Tex(nodalPoints.Count, GetMatrixFromList(3, GetMandatoryResultPointsTriangularPrism()), GetMatrixFromList(3, nodalPoints));
                    }
                    else if (Ieltyp == SesamFiniteElementType.TETR)
                    {
                        _tex = Extrapolation.TexIdentity(nodalPoints.Count);
                    }
                    else
                    {
                        throw new ApplicationException("Rdielcor.ComputeTex.ComputeTex3D -- The number of result points and the number of nodal points are not equal for element type " + Ieltyp.ToString() + "-- Number of result points = " + resultPoints.Count.ToString(CultureInfo.InvariantCulture) + " -- Number of nodal points = " + nodalPoints.Count.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        private void ComputeMidSideNodeTex(int elementFormulationDimension, List<IPoint> resultPoints, List<IPoint> nodalPoints)
        {
            var resultPointMatrix = GetMatrixFromList(elementFormulationDimension, resultPoints);
            // To corner nodes
            _tex                  = Extrapolation.Tex(nodalPoints.Count, resultPointMatrix, GetMatrixFromList(elementFormulationDimension, nodalPoints));
            // To mid-side nodes, list may be empty if no mid-side nodes exista
            var midsideNodePointList = GetNodalPointUnitDomainMidSideCoordinates(Ieltyp);
            // The midside matrix must also be square, so the number of midside nodes must equal
            // the number of result points.
            if (resultPoints.Count == midsideNodePointList.Count)
            {
                _texMidSide = Extrapolation.Tex(midsideNodePointList.Count, resultPointMatrix, GetMatrixFromList(elementFormulationDimension, midsideNodePointList));
            }
            else
            {
                throw new ApplicationException("Rdielcor.ComputeTex.ComputeTex2D.ComputeTexCurvedShells -- The number of result points and the number of midside nodal points are not equal -- Number of result points = " + resultPoints.Count.ToString(CultureInfo.InvariantCulture) + " -- Number of midside nodal points = " + midsideNodePointList.Count.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Returns a vector representation of the point coordinates on row-wise format with dimensions clipped to 
        /// request. Ex. if two dimensional input with three points are requested but the points contains three 
        /// coordinates, the third coordinate in each point is ignored. If the options is two dimensional an three points
        /// is given as input and the points contains two coordinates, only the two coordinates from the points are
        /// used. 
        /// </summary>
        /// <param name="elementFormulationDimension">Requested dimension of the input point vector fx. one or two or three</param>
        /// <param name="list"> List of mandatory points</param>
        private double[] GetMatrixFromList(int elementFormulationDimension, List<IPoint> list)
        {
            // Each row of the row-major matrix holds one polynomial term evaluated at every point,
            // ending with a row of ones for the constant term. The number of points picks the
            // basis. For example, 4 points in 2D give 1, x, y and xy, a bilinear basis. Other
            // count and dimension pairs throw.
            switch(list.Count)
            {
                case 2:
                    if (elementFormulationDimension == 1)
                    {
                        return new double[] { list[0].X, list[1].X, 1, 1 };
                    }
                    break;
                case 3:
                    if (elementFormulationDimension == 2)
                    {
                        return new double[] { list[0].X, list[1].X, list[2].X, list[0].Y, list[1].Y, list[2].Y, 1, 1, 1 };
                    }
                    break;
                case 4:
                    if (elementFormulationDimension == 2)
                    {
                        return new double[] { list[0].X, list[1].X, list[2].X, list[3].X, list[0].Y, list[1].Y, list[2].Y, list[3].Y, list[0].X * list[0].Y, list[1].X * list[1].Y, list[2].X * list[2].Y, list[3].X * list[3].Y, 1, 1, 1, 1 };
                    }
                    if (elementFormulationDimension == 3)
                    {
                        return new double[] { list[0].X, list[1].X, list[2].X, list[3].X, list[0].Y, list[1].Y, list[2].Y, list[3].Y, list[0].Z, list[1].Z, list[2].Z, list[3].Z, 1, 1, 1, 1 };
                    }
                    break;
                case 6:
                    if (elementFormulationDimension == 3)
                    {
                        return new double[] { list[0].X, list[1].X, list[2].X, list[3].X, list[4].X, list[5].X, list[0].Y, list[1].Y, list[2].Y, list[3].Y, list[4].Y, list[5].Y, list[0].Z, list[1].Z, list[2].Z, list[3].Z, list[4].Z, list[5].Z, list[0].X * list[0].Z, list[1].X * list[1].Z, list[2].X * list[2].Z, list[3].X * list[3].Z, list[4].X * list[4].Z, list[5].X * list[5].Z, list[0].Y * list[0].Z, list[1].Y * list[1].Z, list[2].Y * list[2].Z, list[3].Y * list[3].Z, list[4].Y * list[4].Z, list[5].Y * list[5].Z, 1, 1, 1, 1, 1, 1 };
                    }
                    break;
                case 8:
                    if (elementFormulationDimension == 3)
                    {
                        return new double[] { list[0].X, list[1].X, list[2].X, list[3].X, list[4].X, list[5].X, list[6].X, list[7].X, list[0].Y, list[1].Y, list[2].Y, list[3].Y, list[4].Y, list[5].Y, list[6].Y, list[7].Y, list[0].Z, list[1].Z, list[2].Z, list[3].Z, list[4].Z, list[5].Z, list[6].Z, list[7].Z, list[0].X * list[0].Y, list[1].X * list[1].Y, list[2].X * list[2].Y, list[3].X * list[3].Y, list[4].X * list[4].Y, list[5].X * list[5].Y, list[6].X * list[6].Y, list[7].X * list[7].Y, list[0].X * list[0].Z, list[1].X * list[1].Z, list[2].X * list[2].Z, list[3].X * list[3].Z, list[4].X * list[4].Z, list[5].X * list[5].Z, list[6].X * list[6].Z, list[7].X * list[7].Z, list[0].Y * list[0].Z, list[1].Y * list[1].Z, list[2].Y * list[2].Z, list[3].Y * list[3].Z, list[4].Y * list[4].Z, list[5].Y * list[5].Z, list[6].Y * list[6].Z, list[7].Y * list[7].Z, list[0].X * list[0].Y * list[0].Z, list[1].X * list[1].Y * list[1].Z, list[2].X * list[2].Y * list[2].Z, list[3].X * list[3].Y * list[3].Z, list[4].X * list[4].Y * list[4].Z, list[5].X * list[5].Y * list[5].Z, list[6].X * list[6].Y * list[6].Z, list[7].X * list[7].Y * list[7].Z, 1, 1, 1, 1, 1, 1, 1, 1 };
                    }
                    break;
            }
            throw new NotImplementedException("Rdielcor.GetMatrixFromList - not implemented for matrix dimension = " + list.Count.ToString(CultureInfo.InvariantCulture));
        }

        // Help functions for method ComputeMandatoryResultPoints 

        private List<int> ComputeMandatoryResultPointIndices(MandatoryPointList<int> list, double[] ipoint)
        {
            var resultPointIndices = new List<int>();
            // Two counters run together. ampCounter walks every grid slot of ipoint.
            // mandatoryCounter counts only the active slots, so each index is a position among the
            // positive entries, not a grid position.
            long ampCounter        = 0;
            long mandatoryCounter  = 0;
            for (int igam = 0; igam < Nok; igam++) // Foreach Gamma value
            {
                // The match index restarts at each gamma layer, so the same in-plane pattern is
                // found again in each layer. Xi and Eta are compared 1-based with the 0-based loop
                // indices.
                int mandatoryXETtpExceptionCounter = 0;
                // In the second layer of the 10-node tetrahedron the mandatory points start at index 3.
                if (this.Ieltyp == SesamFiniteElementType.ITET && igam == 1)
                {
                    mandatoryXETtpExceptionCounter += 3;
                }
                for (int ibet = 0; ibet < Noj; ibet++) // Foreach Beta value
                {
                    for (int ialf = 0; ialf < Noi; ialf++) // Foreach Alpha value
                    {
                        if (ipoint[ampCounter] > 0.0d)
                        {
                            // Matches are checked in list order only. The mandatory points must
                            // appear in ipoint in the same order as Xi and Eta, or later ones are
                            // never matched. When every entry is matched, the next compare reads
                            // past the end and throws IndexOutOfRangeException, unless no active
                            // point follows.
                            if ((ialf + 1 == list.Xi[mandatoryXETtpExceptionCounter]) && (ibet + 1 == list.Eta[mandatoryXETtpExceptionCounter]))
                            {
                                resultPointIndices.Add(Convert.ToInt32(mandatoryCounter));
                                mandatoryXETtpExceptionCounter++;
                            }
                            // Ending condition!
                            mandatoryCounter++;
                        }
                        ampCounter++;
                    }
                }
            }
            return resultPointIndices;
        }


        private List<IPoint> ComputeMandatoryResultPoints(MandatoryPointList<int> list, double[] ipoint)
        {
            if (list.NumberOfDimensions <= 0 || list.NumberOfDimensions >= 4)
            {
                throw new ArgumentException("Rdielcor.ComputeMandatoryResultPoints -- Invoked with the wrong number of Finite Element Formulation Dimension = " + list.NumberOfDimensions.ToString(CultureInfo.InvariantCulture));
            }

            var resultPoints = new List<IPoint>();
            int ampCounter   = 0;

            // A 2D formulation reads only the first gamma layer and places the points at z = 0. 1D
            // and 3D formulations read all Nok layers.
            int numberOfLayers = list.NumberOfDimensions == 2 ? 1 : Nok;
            for (int igam = 0, mandatoryCounter = 0; igam < numberOfLayers; igam++) // Foreach Gamma value
            {
                for (int ibet = 0; ibet < Noj; ibet++) // Foreach Beta value
                {
                    for (int ialf = 0; ialf < Noi; ialf++) // Foreach Alpha value
                    {
                        if (ipoint[ampCounter] > 0.0d)  // Mandatory -- always: if ( ipoint( ( ibet - 1 ) * noi + ialf + ( igam - 1 ) * noi * noj ) > 0.0D ) then 
                        {
                            // The in-plane pair (Xi, Eta) is compared. For a 3D formulation the
                            // Gamma column must also match the current layer.
                            if ((list.NumberOfDimensions != 3 || igam + 1 == list.Gamma[mandatoryCounter]) && (ialf + 1 == list.Xi[mandatoryCounter]) && (ibet + 1 == list.Eta[mandatoryCounter]))
                            {
                                var index = Convert.ToInt32(ipoint[ampCounter]);
                                resultPoints.Add(list.NumberOfDimensions == 2 ? PointFactory.Create(index, Alpha[ialf], Beta[ibet], 0.0) 
                                                                              : PointFactory.Create(index, Alpha[ialf], Beta[ibet], Gamma[igam]));
                                mandatoryCounter++;
                            }
                        }
                        ampCounter++; // Ending condition!
                    }
                }
            }
            return resultPoints;
        }

        private List<IResultPointLayer> ComputeMandatoryResultPointLayers(MandatoryPointList<int> list, double[] ipoint)
        {
            var resultPointLayers = new List<IResultPointLayer>(Nok);
            int counter = 0;
            for (int igam = 0; igam < Nok; igam++) // Foreach Gamma value
            {
                // In the second layer of the 10-node tetrahedron the mandatory points start at index 3.
                int mandatoryXETtpExceptionCounter = 0;
                // For ITET the second layer starts matching at entry 3 of the list, the single
                // apex point. The first layer uses entries 0 to 2.
                if (this.Ieltyp == SesamFiniteElementType.ITET && igam == 1)
                {
                    mandatoryXETtpExceptionCounter += 3;
                }
                var resultPoints = new List<IPoint>();
                for (int ibet = 0; ibet < Noj; ibet++) // Foreach Beta value
                {
                    for (int ialf = 0; ialf < Noi; ialf++) // Foreach Alpha value
                    {
                        if (ipoint[counter] > 0.0d)  // Mandatory -- always -- See method EmbeddedIntegration.Dielcor.ComputeMandatoryResultPoints
                        {
                            if (ialf + 1 == list.Xi[mandatoryXETtpExceptionCounter] && ibet + 1 == list.Eta[mandatoryXETtpExceptionCounter])  // Mandatory only for these triples from index 4 and 16 
                            {
                                resultPoints.Add(PointFactory.Create(Convert.ToInt32(ipoint[counter]), Alpha[ialf], Beta[ibet], Gamma[igam]));
                                mandatoryXETtpExceptionCounter++; // Ending condition!
                            }
                        }
                        counter++;
                    }
                }
                resultPointLayers.Add(ResultPointLayerFactory.Create(resultPoints));
            }
            return resultPointLayers;
        }


        private List<IResultPointLayer> ComputeNonMandatoryResultPointLayers(MandatoryPointList<int> list, double[] ipoint)
        {
            var resultPointLayers = new List<IResultPointLayer>(Nok);
            int counter = 0;
            for (int igam = 0; igam < Nok; igam++) // Foreach Gamma value
            {
                int mandatoryXETtpExceptionCounter = 0;
                var resultPoints = new List<IPoint>();
                for (int ibet = 0; ibet < Noj; ibet++) // Foreach Beta value
                {
                    for (int ialf = 0; ialf < Noi; ialf++) // Foreach Alpha value
                    {
                        if (ipoint[counter] > 0.0d)  // Mandatory -- always -- See method EmbeddedIntegration.Dielcor.ComputeMandatoryResultPoints
                        {
                            if (ialf + 1 == list.Xi[mandatoryXETtpExceptionCounter] && ibet + 1 == list.Eta[mandatoryXETtpExceptionCounter])  // Mandatory only for these triples from index 4 and 16 
                            {
                                mandatoryXETtpExceptionCounter++; // Ending condition!
                            }
                            else
                            {
                                // ITET points that are active but not mandatory are dropped. Its
                                // non-mandatory layers are always empty.
                                if (this.Ieltyp != SesamFiniteElementType.ITET) // Tetrahedron has no non mandatory results.
                                {
                                    resultPoints.Add(PointFactory.Create(Convert.ToInt32(ipoint[counter]), Alpha[ialf], Beta[ibet], Gamma[igam]));
                                }
                            }
                        }
                        counter++;
                    }
                }
                resultPointLayers.Add(ResultPointLayerFactory.Create(resultPoints));
            }
            return resultPointLayers;
        }

        private KeyValuePair<List<IResultPointLayer>, List<IResultPointLayer>> ComputeMAndNonMResultPointLayers(MandatoryPointList<int> list, double[] ipoint)
        {   
            var mandatoryPointLayers    = new List<IResultPointLayer>(Nok);
            var nonMandatoryPointLayers = new List<IResultPointLayer>(Nok);
            var counter                 = 0;
            for (int igam = 0; igam < Nok; igam++) // Foreach Gamma value
            {
                int mandatoryXETtpExceptionCounter = 0;
                // In the second layer of the 10-node tetrahedron the mandatory points start at index 3.
                if (this.Ieltyp == SesamFiniteElementType.ITET && igam == 1)
                {
                    mandatoryXETtpExceptionCounter += 3;
                }
                var mandatoryResultPoints    = new List<IPoint>();
                var nonMandatoryResultPoints = new List<IPoint>();
                for (int ibet = 0; ibet < Noj; ibet++) // Foreach Beta value
                {
                    for (int ialf = 0; ialf < Noi; ialf++) // Foreach Alpha value
                    {
                        if (ipoint[counter] > 0.0d) // See method ComputeMandatoryResultPoints
                        {
                            if (ialf + 1 == list.Xi[mandatoryXETtpExceptionCounter] && ibet + 1 == list.Eta[mandatoryXETtpExceptionCounter])  // Mandatory only for these triples from index 4 and 16 
                            {
                                mandatoryResultPoints.Add(PointFactory.Create(Convert.ToInt32(ipoint[counter]), Alpha[ialf], Beta[ibet], Gamma[igam]));
                                mandatoryXETtpExceptionCounter++; // Ending condition!
                            }
                            else
                            {
                                // The non-mandatory split here has no ITET check, unlike
                                // ComputeNonMandatoryResultPointLayers.
                                nonMandatoryResultPoints.Add(PointFactory.Create(Convert.ToInt32(ipoint[counter]), Alpha[ialf], Beta[ibet], Gamma[igam]));
                            }
                        }
                        counter++;
                    }
                }
                mandatoryPointLayers.Add(ResultPointLayerFactory.Create(mandatoryResultPoints));
                nonMandatoryPointLayers.Add(ResultPointLayerFactory.Create(nonMandatoryResultPoints));
            }
            return new KeyValuePair<List<IResultPointLayer>, List<IResultPointLayer>>(mandatoryPointLayers, nonMandatoryPointLayers);
        }

        internal class MandatoryPointList<T> where T : new()
        {
            public MandatoryPointList(int numberOfMandatoryPoints, T[] xi, T[] eta)
            {
                // This two-argument form always means a 2D formulation with no Gamma column. That
                // makes ComputeMandatoryResultPoints read only the first layer.
                NumberOfDimensions      = 2;
                NumberOfMandatoryPoints = numberOfMandatoryPoints;
                Xi                      = xi;
                Eta                     = eta;
                Gamma                   = new T[0];
            }

            public MandatoryPointList(int numberOfMandatoryPoints, T[] xi, T[] eta, T[] gamma, int numberOfDimensions = 3)
            {
                NumberOfDimensions      = numberOfDimensions;
                NumberOfMandatoryPoints = numberOfMandatoryPoints;
                Xi                      = xi;
                Eta                     = eta;
                Gamma                   = gamma;
            }

            public int NumberOfDimensions { get; }
            public int NumberOfMandatoryPoints { get; }
            public T[] Xi { get; }
            public T[] Eta { get; }
            public T[] Gamma { get; }
        }

        private MandatoryPointList<int> GetMandatoryPointIndices(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.BEAS:
                    return new MandatoryPointList<int>(2, new int[] { 1, 3 }, new int[] { 1, 1 }, new int[]{1,1}, 1);
                case SesamFiniteElementType.TESS:
                case SesamFiniteElementType.BTSS:
                    return new MandatoryPointList<int>(2, new int[] { 1, 2 }, new int[] { 1, 1 }, new int[]{1,1}, 1);
                case SesamFiniteElementType.CSTA:
                case SesamFiniteElementType.ILST:
                case SesamFiniteElementType.FTRS:
                case SesamFiniteElementType.SCTS:
                case SesamFiniteElementType.FTRSL:
                case SesamFiniteElementType.FTRSC:
                    // Triangle corners on the grid are the first and last alpha of the first beta
                    // row, and the middle alpha of the last beta row. For example, Noi = 3 gives
                    // the middle alpha 3/2 + 1 = 2 by integer division.
                    return new MandatoryPointList<int>(3, new int[] { 1, Noi,  (Noi/2)+1}, new int[] { 1,  1,  Noj});
                case SesamFiniteElementType.IQQE:
                case SesamFiniteElementType.LQUA:
                case SesamFiniteElementType.FQUS:
                case SesamFiniteElementType.SCQS:
                case SesamFiniteElementType.FQUSL:
                case SesamFiniteElementType.FQUSC:
                    // The quadrilateral corners are listed by rows: the bottom row at both alpha
                    // ends, then the top row. This is the order ipoint is traversed.
                    return new MandatoryPointList<int>(4, new int[] { 1, Noi, 1, Noi}, new int[] { 1,  1, Noj, Noj});
                case SesamFiniteElementType.IHEX:
                case SesamFiniteElementType.LHEX:
                    return new MandatoryPointList<int>(8, new int[] { 1, Noi, 1, Noi, 1, Noi, 1, Noi }, new int[] { 1, 1, Noj, Noj, 1, 1, Noj, Noj }, new int[] { 1, 1, 1, 1, Nok, Nok, Nok, Nok });
                case SesamFiniteElementType.IPRI:
                case SesamFiniteElementType.TPRI:
                    return new MandatoryPointList<int>(6, new int[] { 1,   Noi, (Noi / 2) + 1, 1,   Noi, (Noi / 2) + 1 }, new int[] { 1,  1, Noj, 1,  1, Noj }, new int[]{ 1,   1,   1, Nok, Nok, Nok});
                case SesamFiniteElementType.ITET:
                case SesamFiniteElementType.TETR:
                    // The apex uses the middle alpha and middle beta of the last gamma layer,
                    // which is why layer 1 of ITET starts matching at entry 3.
                    return new MandatoryPointList<int>(4, new int[] { 1, Noi, (Noi / 2) + 1, (Noi / 2) + 1 }, new int[] { 1,  1, Noj, (Noj / 2) + 1 },new int[]{1,1,1,Nok});
                default:
                    throw new NotImplementedException("Rdielcor.GetMandatoryPointIndices -- Illegal element type -- elementType = " + elementType.ToString());
            }
        }

        /// <summary>
        /// Returns the mandatory result points of the triangular prism.
        /// </summary>
        /// <returns>A list with six points of the type IPoint </returns>
        private static List<IPoint> GetMandatoryResultPointsTriangularPrism()
        {
            return new List<IPoint>()
            {    
                PointFactory.Create(1, -0.4, -0.6, -1.0 / Math.Sqrt(3)),
                PointFactory.Create(2,  0.4, -0.6, -1.0 / Math.Sqrt(3)),
                PointFactory.Create(3,  0.0,  0.2, -1.0 / Math.Sqrt(3)),
                PointFactory.Create(4, -0.4, -0.6,  1.0 / Math.Sqrt(3)),
                PointFactory.Create(5,  0.4, -0.6,  1.0 / Math.Sqrt(3)),
                PointFactory.Create(6,  0.0,  0.2,  1.0 / Math.Sqrt(3))
            };
        }

        /// <summary>
        /// Returns the mandatory result points of the tetrahedron.
        /// </summary>
        /// <returns>A list with four points of the type IPoint </returns>
        private static List<IPoint> GetMandatoryResultPointsTetrahedron()
        {
            return new List<IPoint>()
            {  
                PointFactory.Create(1, -1, -1, -1),   
                PointFactory.Create(2,  1, -1, -1),
                PointFactory.Create(3,  0, -1.0/3, 1),  // Inconsistent with other 3D elements, normally the z coord should be located before this point. 
                PointFactory.Create(4,  0,  1,-1)
            };
        }

        /// <summary>
        /// Returns the mandatory result points of the truss.
        /// </summary>
        /// <returns>A list with two points of the type IPoint </returns>
        private static List<IPoint> GetMandatoryResultPointsTruss()
        {
            return new List<IPoint>()
            {    
                PointFactory.Create(1, -1.0,  0.0,  0.0),   
                PointFactory.Create(2,  1.0,  0.0,  0.0)
            };
        }


        #endregion
    }
}
