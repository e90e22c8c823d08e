/*
 * Defines four data cards that convert between two flat numeric layouts: Gbeamg and Gbox hold
 * section values under a Geono, Gcoord holds a node number and coordinates, and Geccen holds an
 * eccentricity number and offsets. In each card the LF layout starts with a field count and the
 * SIF layout drops it, so the field at SIF index k sits at LF index k+1. Initialize reads LF,
 * InitializeSif reads SIF, and GetLfData and GetSifDataArray write the same orders back. Most
 * readers fill short input with zeros; Gbox needs its first eight values.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

using OBBEBEX.Sesam.SifApi.Core;

#endregion

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Layout: Geono, then a reserved slot that is written as 0 and skipped on read, then fourteen
    /// section values; LF has 17 entries and SIF has 16.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Geono = {" + nameof(Geono) + "}" +
                     "   Area = {" + nameof(Area) + "}" +
                     "   Ix = {" + nameof(Ix) + "}" +
                     "   Iy = {" + nameof(Iy) + "}" +
                     "   Iz = {" + nameof(Iz) + "}" +
                     "   Iyz = {" + nameof(Iyz) + "}" +
                     "   Wxmin = {" + nameof(Wxmin) + "}" +
                     "   Wymin = {" + nameof(Wymin) + "}" +
                     "   Wzmin = {" + nameof(Wzmin) + "}" +
                     "   Shary = {" + nameof(Shary) + "}" +
                     "   Sharz = {" + nameof(Sharz) + "}" +
                     "   Shceny = {" + nameof(Shceny) + "}" +
                     "   Shcenz = {" + nameof(Shcenz) + "}" +
                     "   Sy = {" + nameof(Sy) + "}" +
                     "   Sz = {" + nameof(Sz) + "}")]
    public class Gbeamg : SectionGeometry
    {
        #region Public Constructors and Destructors
        public Gbeamg() : base("GBEAMG  ") {}

        #endregion Public Constructors and Destructors

        #region Public Properties
        /// <summary>
        /// Returns this instance, carrying its own section values.
        /// </summary>
        public override Gbeamg SectionParameters => this;
        /// <summary>
        /// Set only by the readers, since every setter is private.
        /// </summary>
        public double Area { get; private set; }
        public double Ix { get; private set; }
        public double Iy { get; private set; }
        public double Iz { get; private set; }
        public double Iyz { get; private set; }
        public double Wxmin { get; private set; }
        public double Wymin { get; private set; }
        public double Wzmin { get; private set; }
        public double Shary { get; private set; }
        public double Sharz { get; private set; }
        public double Shceny { get; private set; }
        public double Shcenz { get; private set; }
        public double Sy { get; private set; }
        public double Sz { get; private set; }
        #endregion Public Properties

        #region LF Deck Constructor and Initializers


        /// <summary>
        /// Each field is read only if the array reaches its index and is 0 otherwise; a 4-entry
        /// array, for example, sets Geono from index 1 and Area from index 3 and leaves Ix through
        /// Sz at 0. Index 2 is never read.
        /// </summary>
        public override void Initialize(double[] dataArray)
        {
            Geono = dataArray.Length > 1 ? (int)dataArray[1] : 0;
            Area = dataArray.Length > 3 ? dataArray[3] : 0.0;
            Ix = dataArray.Length > 4 ? dataArray[4] : 0.0;
            Iy = dataArray.Length > 5 ? dataArray[5] : 0.0;
            Iz = dataArray.Length > 6 ? dataArray[6] : 0.0;
            Iyz = dataArray.Length > 7 ? dataArray[7] : 0.0;
            Wxmin = dataArray.Length > 8 ? dataArray[8] : 0.0;
            Wymin = dataArray.Length > 9 ? dataArray[9] : 0.0;
            Wzmin = dataArray.Length > 10 ? dataArray[10] : 0.0;
            Shary = dataArray.Length > 11 ? dataArray[11] : 0.0;
            Sharz = dataArray.Length > 12 ? dataArray[12] : 0.0;
            Shceny = dataArray.Length > 13 ? dataArray[13] : 0.0;
            Shcenz = dataArray.Length > 14 ? dataArray[14] : 0.0;
            Sy = dataArray.Length > 15 ? dataArray[15] : 0.0;
            Sz = dataArray.Length > 16 ? dataArray[16] : 0.0;
        }

        /// <summary>
        /// The SIF version of the same read, one index lower; index 1 is skipped.
        /// </summary>
        public override void InitializeSif(double[] dataArray)
        {
            Geono = dataArray.Length > 0 ? (int)dataArray[0] : 0;
            Area = dataArray.Length > 2 ? dataArray[2] : 0.0;
            Ix = dataArray.Length > 3 ? dataArray[3] : 0.0;
            Iy = dataArray.Length > 4 ? dataArray[4] : 0.0;
            Iz = dataArray.Length > 5 ? dataArray[5] : 0.0;
            Iyz = dataArray.Length > 6 ? dataArray[6] : 0.0;
            Wxmin = dataArray.Length > 7 ? dataArray[7] : 0.0;
            Wymin = dataArray.Length > 8 ? dataArray[8] : 0.0;
            Wzmin = dataArray.Length > 9 ? dataArray[9] : 0.0;
            Shary = dataArray.Length > 10 ? dataArray[10] : 0.0;
            Sharz = dataArray.Length > 11 ? dataArray[11] : 0.0;
            Shceny = dataArray.Length > 12 ? dataArray[12] : 0.0;
            Shcenz = dataArray.Length > 13 ? dataArray[13] : 0.0;
            Sy = dataArray.Length > 14 ? dataArray[14] : 0.0;
            Sz = dataArray.Length > 15 ? dataArray[15] : 0.0;
        }

        /// <summary>
        /// Always 17 entries, with the count at index 0 and 0 in the reserved slot, so reading the
        /// result back restores every field.
        /// </summary>
        public override double[] GetLfData()
        {
            double[] dataArray = new double[17];
            dataArray[0] = 17;
            dataArray[1] = Geono;
            dataArray[2] = 0;
            dataArray[3] = Area;
            dataArray[4] = Ix;
            dataArray[5] = Iy;
            dataArray[6] = Iz;
            dataArray[7] = Iyz;
            dataArray[8] = Wxmin;
            dataArray[9] = Wymin;
            dataArray[10] = Wzmin;
            dataArray[11] = Shary;
            dataArray[12] = Sharz;
            dataArray[13] = Shceny;
            dataArray[14] = Shcenz;
            dataArray[15] = Sy;
            dataArray[16] = Sz;
            return dataArray;
        }

        #endregion LF Deck Constructor and Initializers

        #region SIF Deck Constructor and Initializers

        /// <summary>
        /// The same values without the count: 16 entries.
        /// </summary>
        public override double[] GetSifDataArray()
        {
            double[] dataArray = new double[16];
            dataArray[0] = Geono;
            dataArray[1] = 0;
            dataArray[2] = Area;
            dataArray[3] = Ix;
            dataArray[4] = Iy;
            dataArray[5] = Iz;
            dataArray[6] = Iyz;
            dataArray[7] = Wxmin;
            dataArray[8] = Wymin;
            dataArray[9] = Wzmin;
            dataArray[10] = Shary;
            dataArray[11] = Sharz;
            dataArray[12] = Shceny;
            dataArray[13] = Shcenz;
            dataArray[14] = Sy;
            dataArray[15] = Sz;
            return dataArray;
        }

        #endregion SIF Deck Constructor and Initializers
    }

    /// <summary>
    /// Box section card: Geono, seven dimension and factor values, and two counts that may be
    /// absent.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Geono = {" + nameof(Geono) + "}" +
                     "   Hz = {" + nameof(Hz) + "}" +
                     "   Ty = {" + nameof(Ty) + "}" +
                     "   Tb = {" + nameof(Tb) + "}" +
                     "   Tt = {" + nameof(Tt) + "}" +
                     "   By = {" + nameof(By) + "}" +
                     "   Sfy = {" + nameof(Sfy) + "}" +
                     "   Sfz = {" + nameof(Sfz) + "}" +
                     "   Nloby = {" + nameof(Nloby) + "}" +
                     "   Nlobz = {" + nameof(Nlobz) + "}")]
    public class Gbox : SectionGeometry
    {
        #region Public Constructors and Destructors
        public Gbox() : base("GBOX    ") {}
        #endregion Public Constructors and Destructors

        #region Public Properties
        public override Gbeamg SectionParameters => throw new NotImplementedException("Gbox.SectionParameters -- not implemented.");
        public double Hz { get; private set; }
        public double Ty { get; private set; }
        public double Tb { get; private set; }
        public double Tt { get; private set; }
        public double By { get; private set; }
        public double Sfy { get; private set; }
        public double Sfz { get; private set; }
        public int Nloby { get; private set; }
        public int Nlobz { get; private set; }
        #endregion Public Properties

        #region LF Deck Constructor and Initializers


        /// <summary>
        /// Indices 1 through 8 must exist, or the read throws IndexOutOfRangeException; Nloby and
        /// Nlobz default to 0 when the array ends after 9 entries, and the int casts truncate them.
        /// </summary>
        public override void Initialize(double[] dataArray)
        {
            Geono = (int) dataArray[1];
            Hz = dataArray[2];
            Ty = dataArray[3];
            Tb = dataArray[4];
            Tt = dataArray[5];
            By = dataArray[6];
            Sfy = dataArray[7];
            Sfz = dataArray[8];
            Nloby = dataArray.Length > 9 ? (int) dataArray[9] : 0;
            Nlobz = dataArray.Length > 10 ? (int) dataArray[10] : 0;
        }

        /// <summary>
        /// SIF order, one index lower: indices 0 through 7 are required, and the counts at 8 and 9
        /// are optional.
        /// </summary>
        public override void InitializeSif(double[] dataArray)
        {
            Geono = (int)dataArray[0];
            Hz = dataArray[1];
            Ty = dataArray[2];
            Tb = dataArray[3];
            Tt = dataArray[4];
            By = dataArray[5];
            Sfy = dataArray[6];
            Sfz = dataArray[7];
            Nloby = dataArray.Length > 8 ? (int)dataArray[8] : 0;
            Nlobz = dataArray.Length > 9 ? (int)dataArray[9] : 0;
        }

        /// <summary>
        /// 11 LF entries with the count first; the two counts are written as doubles.
        /// </summary>
        public override double[] GetLfData()
        {
            double[] dataArray = new double[11];
            dataArray[0] = 11;
            dataArray[1] = Geono;
            dataArray[2] = Hz;
            dataArray[3] = Ty;
            dataArray[4] = Tb;
            dataArray[5] = Tt;
            dataArray[6] = By;
            dataArray[7] = Sfy;
            dataArray[8] = Sfz;
            dataArray[9] = Nloby;
            dataArray[10] = Nlobz;
            return dataArray;
        }

        #endregion LF Deck Constructor and Initializers

        #region SIF Deck Constructor and Initializers

        /// <summary>
        /// 10 SIF entries: the LF array without its count.
        /// </summary>
        public override double[] GetSifDataArray()
        {
            double[] dataArray = new double[10];
            dataArray[0] = Geono;
            dataArray[1] = Hz;
            dataArray[2] = Ty;
            dataArray[3] = Tb;
            dataArray[4] = Tt;
            dataArray[5] = By;
            dataArray[6] = Sfy;
            dataArray[7] = Sfz;
            dataArray[8] = Nloby;
            dataArray[9] = Nlobz;
            return dataArray;
        }

        #endregion SIF Deck Constructor and Initializers
    }

    /// <summary>
    /// Node card: a node number and three coordinates, with helpers to move a node and measure
    /// distance.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Id = {" + nameof(Nodeno) + "}" +
                     "   X = {" + nameof(Xcoord) + "}" +
                     "   Y = {" + nameof(Ycoord) + "}" +
                     "   Z = {" + nameof(Zcoord) + "}")]
    public class Gcoord : Card
    {
        #region Public Constructors
        public Gcoord() : base("GCOORD  ") {}

        /// <summary>
        /// Z defaults to 0, so a planar node can omit it.
        /// </summary>
        public Gcoord(int nodeNumber, double x, double y, double z = 0) : base("GCOORD  ")  
        {
            Nodeno = nodeNumber;
            Xcoord = x;
            Ycoord = y;
            Zcoord = z;
        }

        /// <summary>
        /// isSifData picks the layout. True reads the number at index 0 and X, Y, Z at 1 to 3, and
        /// needs four entries; false passes the array to Initialize, which accepts LF arrays of two
        /// or more entries. Convert.ToInt32 rounds to the nearest value, with ties to even, while
        /// the Initialize path truncates, so 3.6 gives 4 here and 3 there.
        /// </summary>
        public Gcoord(double[] data, bool isSifData = true) : base("GCOORD  ")
        {
            if (isSifData)
            {
                Nodeno = Convert.ToInt32(data[0]);
                Xcoord = data[1];
                Ycoord = data[2];
                Zcoord = data[3];
            }
            else
            {
                Initialize(data);
            }
        }

        /// <summary>
        /// Widens the floats to doubles and reads them in LF order.
        /// </summary>
        public Gcoord(List<float> data) : base("GCOORD  ")
        {
            Initialize(data.Select(i => (double)i).ToArray());
        }

        /// <summary>
        /// Copy constructor; all fields are value types, so the two cards share nothing afterwards.
        /// </summary>
        public Gcoord(Gcoord gcoord) : base("GCOORD  ")
        {
            Nodeno = gcoord.Nodeno;
            Xcoord = gcoord.Xcoord;
            Ycoord = gcoord.Ycoord;
            Zcoord = gcoord.Zcoord;
        }

        /// <summary>
        /// Missing trailing coordinates default to 0: {1.5, 2} gives X 1.5, Y 2 and Z 0, and an
        /// empty array puts the node at the origin. Entries after the third are ignored.
        /// </summary>
        public Gcoord(int nodeno, double[] coord) : base("GCOORD  ")
        {
            Nodeno = nodeno;
            if (coord.Length > 2)
            {
                Xcoord = coord[0];
                Ycoord = coord[1];
                Zcoord = coord[2];
            }
            else if (coord.Length == 0)
            {
                Xcoord = 0;
                Ycoord = 0;
                Zcoord = 0;
            }
            else if (coord.Length == 1)
            {
                Xcoord = coord[0];
                Ycoord = 0;
                Zcoord = 0;
            }
            else if (coord.Length == 2)
            {
                Xcoord = coord[0];
                Ycoord = coord[1];
                Zcoord = 0;
            }
            else
            {
                throw new InvalidOperationException("Gcoord.Gcoord -- Incomplete data - cannot build node coordinate");
            }
        }

        #endregion
        #region Public Properties

        public int Nodeno { get; set; }
        public double Xcoord { get; set; }
        public double Ycoord { get; set; }
        public double Zcoord { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Writes two lines: a column header, then the number right-aligned in 8 characters and
        /// each coordinate right-aligned in 16 in scientific notation with eight decimals, so 1.5
        /// becomes 1.50000000E+00.
        /// </summary>
        public void Write(StreamWriter sw)
        {
            sw.Write("  Nodeno  ");
            sw.Write("     X          ");
            sw.Write("     Y          ");
            sw.Write("     Z          ");
            sw.WriteLine();
            sw.Write(string.Format(CultureInfo.InvariantCulture, "{0:0}", Nodeno).PadLeft(8));
            sw.Write(string.Format(CultureInfo.InvariantCulture, "{0:0.00000000E+00}", Xcoord).PadLeft(16));
            sw.Write(string.Format(CultureInfo.InvariantCulture, "{0:0.00000000E+00}", Ycoord).PadLeft(16));
            sw.Write(string.Format(CultureInfo.InvariantCulture, "{0:0.00000000E+00}", Zcoord).PadLeft(16));
            sw.WriteLine();
        }

        #endregion


        /// <summary>
        /// Shifts the node in place by the given offsets.
        /// </summary>
        public void UpdateCoordinates(double dx, double dy, double dz)
        {
            Xcoord += dx;
            Ycoord += dy;
            Zcoord += dz;
        }

        /// <summary>
        /// Euclidean distance: (0,0,0) to (3,4,0) gives 5.
        /// </summary>
        public double DistanceToOtherPoint(Gcoord otherPoint)
        {
            return Math.Sqrt(Math.Pow(Xcoord - otherPoint.Xcoord, 2) + Math.Pow(Ycoord - otherPoint.Ycoord, 2) + Math.Pow(Zcoord - otherPoint.Zcoord, 2));
        }

        #region LF Deck Constructor and Initializers


        /// <summary>
        /// LF reader that needs at least the count and the number; missing coordinates at the end
        /// become 0, so length 3 sets X only. Length 0 or 1 throws InvalidOperationException. Being
        /// sealed, it cannot be replaced by a subclass, although the constructors call it.
        /// </summary>
        public sealed override void Initialize(double[] dataArray)
        {
            if (dataArray.Length > 4)
            {
                Nodeno = (int) dataArray[1];
                Xcoord = dataArray[2];
                Ycoord = dataArray[3];
                Zcoord = dataArray[4];
            }
            else
            {
                if (dataArray.Length == 2)
                {
                    Nodeno = (int)dataArray[1];
                    Xcoord = 0;
                    Ycoord = 0;
                    Zcoord = 0;
                }
                else if (dataArray.Length == 3)
                {
                    Nodeno = (int)dataArray[1];
                    Xcoord = dataArray[2];
                    Ycoord = 0;
                    Zcoord = 0;
                }
                else if (dataArray.Length == 4)
                {
                    Nodeno = (int)dataArray[1];
                    Xcoord = dataArray[2];
                    Ycoord = dataArray[3];
                    Zcoord = 0;
                }
                else
                {
                    throw new InvalidOperationException("Gcoord.Initialize -- Incomplete data - cannot build node coordinate");
                }
            }
        }

        #endregion LF Deck Constructor and Initializers

        #region SIF Deck Constructor and Initializers

        /// <summary>
        /// SIF reader, one index lower: one entry gives a node at the origin, and an empty array
        /// throws InvalidOperationException.
        /// </summary>
        public override void InitializeSif(double[] dataArray)
        {
            if (dataArray.Length > 3)
            {
                Nodeno = (int) dataArray[0];
                Xcoord = dataArray[1];
                Ycoord = dataArray[2];
                Zcoord = dataArray[3];
            }
            else
            {
                if (dataArray.Length == 1)
                {
                    Nodeno = (int)dataArray[0];
                    Xcoord = 0;
                    Ycoord = 0;
                    Zcoord = 0;
                }
                else if (dataArray.Length == 2)
                {
                    Nodeno = (int)dataArray[0];
                    Xcoord = dataArray[1];
                    Ycoord = 0;
                    Zcoord = 0;
                }
                else if (dataArray.Length == 3)
                {
                    Nodeno = (int)dataArray[0];
                    Xcoord = dataArray[1];
                    Ycoord = dataArray[2];
                    Zcoord = 0;
                }
                else
                {
                    throw new InvalidOperationException("Gcoord.InitializeSif -- Incomplete data - cannot build node coordinate");
                }
            }
        }

        /// <summary>
        /// Sets Nfield to 5 before sizing the array, so the count written at index 0 is always 5.
        /// </summary>
        public override double[] GetLfData()
        {
            Nfield = 5;
            double[] dataArray = new double[Nfield];
            dataArray[0] = Nfield;
            dataArray[1] = Nodeno;
            dataArray[2] = Xcoord;
            dataArray[3] = Ycoord;
            dataArray[4] = Zcoord;
            return dataArray;
        }

        #endregion LF Deck Constructor and Initializers

        #region SIF Deck Constructor and Initializers

        /// <summary>
        /// Four entries: the number, then X, Y and Z.
        /// </summary>
        public override double[] GetSifDataArray()
        {
            Nfield = 5; 
            double[] dataArray = new double[Nfield-1];
            dataArray[0] = Nodeno;
            dataArray[1] = Xcoord;
            dataArray[2] = Ycoord;
            dataArray[3] = Zcoord;
            return dataArray;
        }

        #endregion SIF Deck Constructor and Initializers

        /// <summary>
        /// Returns a new array on each call, so changing it leaves the node unchanged.
        /// </summary>
        public double[] GetCoordinateVector()
        {
            double[] vec = {Xcoord, Ycoord, Zcoord};
            return vec;
        }

        /// <summary>
        /// Reads the first three entries; fewer than three throws IndexOutOfRangeException, and
        /// extra entries are ignored.
        /// </summary>
        public void SetCoordinateVector(double[] vec)
        {
            Xcoord = vec[0];
            Ycoord = vec[1];
            Zcoord = vec[2];
        }
    }

    /// <summary>
    /// Eccentricity card: a number plus X, Y and Z offsets, with the same LF and SIF layouts and
    /// zero-filling as Gcoord.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Id = {" + nameof(Eccno) + "}" +
                     "   Ex = {" + nameof(Ex) + "}" +
                     "   Ey = {" + nameof(Ey) + "}" +
                     "   Ez = {" + nameof(Ez) + "}")]
    public class Geccen : Card
    {
        #region Public Constructors and Destructors
        public Geccen() : base("GECCEN  ") {}

        /// <summary>
        /// isSifData picks InitializeSif or the LF Initialize; both set
        /// HasNonTrivialEccentricities.
        /// </summary>
        public Geccen(double[] data, bool isSifData = true) : base("GECCEN  ")
        {
            if (isSifData)
            {
                InitializeSif(data);
            }
            else
            {
                Initialize(data);
            }
        }
        #endregion Public Constructors and Destructors

        #region Public Properties
        /// <summary>
        /// True when Eccno is positive; it is set at the end of each reader and depends only on the
        /// number, not on the offsets.
        /// </summary>
        public bool HasNonTrivialEccentricities { get; private set; }
        public int Eccno { get; protected set; }
        public double Ex { get; private set; }
        public double Ey { get; private set; }
        public double Ez { get; private set; }
        #endregion Public Properties

        #region LF Deck Constructor and Initializers


        /// <summary>
        /// Accepts two or more entries and fills missing offsets with 0: {5, 3, 0.2} gives Eccno 3,
        /// Ex 0.2, and Ey and Ez 0. Shorter input throws InvalidOperationException.
        /// </summary>
        public sealed override void Initialize(double[] dataArray)
        {
            if (dataArray.Length > 4)
            {
                Eccno = (int) dataArray[1];
                Ex = dataArray[2];
                Ey = dataArray[3];
                Ez = dataArray[4];
            }
            else if (dataArray.Length == 2)
            {
                Eccno = (int)dataArray[1];
                Ex = 0;
                Ey = 0;
                Ez = 0;
            }
            else if (dataArray.Length == 3)
            {
                Eccno = (int)dataArray[1];
                Ex = dataArray[2];
                Ey = 0;
                Ez = 0;
            }
            else if (dataArray.Length == 4)
            {
                Eccno = (int)dataArray[1];
                Ex = dataArray[2];
                Ey = dataArray[3];
                Ez = 0;
            }
            else
            {
                throw new InvalidOperationException("Geccen.Initialize -- Incomplete data - cannot build eccentricity");
            }
            HasNonTrivialEccentricities = Eccno > 0;
        }

        #endregion LF Deck Constructor and Initializers

        #region SIF Deck Constructor and Initializers


        /// <summary>
        /// SIF version, one index lower: a single entry is enough, and an empty array throws.
        /// </summary>
        public sealed override void InitializeSif(double[] dataArray)
        {
            if (dataArray.Length > 3)
            {
                Eccno = (int) dataArray[0];
                Ex = dataArray[1];
                Ey = dataArray[2];
                Ez = dataArray[3];
            }
            else if (dataArray.Length == 1)
            {
                Eccno = (int)dataArray[0];
                Ex = 0;
                Ey = 0;
                Ez = 0;
            }
            else if (dataArray.Length == 2)
            {
                Eccno = (int)dataArray[0];
                Ex = dataArray[1];
                Ey = 0;
                Ez = 0;
            }
            else if (dataArray.Length == 3)
            {
                Eccno = (int)dataArray[0];
                Ex = dataArray[1];
                Ey = dataArray[2];
                Ez = 0;
            }
            else
            {
                throw new InvalidOperationException("Geccen.InitializeSif -- Incomplete data - cannot build eccentricity");
            }
            HasNonTrivialEccentricities = Eccno > 0;
        }

        /// <summary>
        /// Fixed 5-entry LF array, with the count 5 at index 0.
        /// </summary>
        public override double[] GetLfData()
        {
            double[] dataArray = new double[5];
            dataArray[0] = 5;
            dataArray[1] = Eccno;
            dataArray[2] = Ex;
            dataArray[3] = Ey;
            dataArray[4] = Ez;
            return dataArray;
        }

        #endregion LF Deck Constructor and Initializers

        #region SIF Deck Constructor and Initializers

        /// <summary>
        /// Fixed 4-entry SIF array: the number, then Ex, Ey and Ez.
        /// </summary>
        public override double[] GetSifDataArray()
        {
            double[] dataArray = new double[4];
            dataArray[0] = Eccno;
            dataArray[1] = Ex;
            dataArray[2] = Ey;
            dataArray[3] = Ez;
            return dataArray;
        }

        #endregion SIF Deck Constructor and Initializers
    }
}
