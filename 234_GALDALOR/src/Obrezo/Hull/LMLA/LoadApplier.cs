/*
 * Holds small load containers and a static logging facade used while loads are applied. LineLoad
 * turns two end forces on a straight segment into end intensities of a linearly varying line load
 * whose total over the segment equals the sum of the forces; all of that work happens in its
 * constructor. PointLoad sums forces and moments added over time and can be reset and reused.
 * Logger sends messages to log4net under the caller's type, prefixed by a settable opening string
 * and a shared indent. It stays silent until Verbocity is set to a nonzero value, and its static
 * state is shared by every caller.
 */
using System;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.SifWrapper;

namespace GALDALOR.Obrezo.Hull.LMLA
{
    public class LineLoad
    {
        Vector _pos1;
        Vector _pos2;
        Vector _int1;
        Vector _int2;

        Vector _F1;
        Vector _F2;

        /// <summary>
        /// Absolute tolerance below which a force component counts as zero when the constructor
        /// chooses a branch.
        /// </summary>
        const double _zeroTol = 1.0E-12;

        /// <summary>
        /// For each of the three components, every branch yields end intensities of 2·F1/L and
        /// 2·F2/L, with L the distance between the positions, so the trapezoid under them carries
        /// F1+F2 over the segment. Example: L = 2, F1 = 3, F2 = 1 gives 3 and 1, and an area of
        /// (3+1)/2·2 = 4. Coincident positions make L zero and the intensities infinite or NaN,
        /// because double division does not throw.
        /// </summary>
        public LineLoad(Vector pos1, Vector pos2, Vector F1, Vector F2)
        {
            _pos1 = pos1;
            _pos2 = pos2;
            _F1 = F1;
            _F2 = F2;

            double elemLength = _pos1.distance(_pos2);
            _int1 = new Vector();
            _int2 = new Vector();

            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(F1.GetComp(i)) < _zeroTol && Math.Abs(F2.GetComp(i)) < _zeroTol)
                {
                    _int1.SetComponent(i, 0.0);
                    _int2.SetComponent(i, 0.0);
                }
                else if (Math.Abs(F1.GetComp(i)) < _zeroTol)
                {
                    _int1.SetComponent(i, 0.0);
                    _int2.SetComponent(i, 2.0 * F2.GetComp(i) / elemLength);
                }
                else if (Math.Abs(F2.GetComp(i)) < _zeroTol)
                {
                    _int1.SetComponent(i, 2.0 * F1.GetComp(i) / elemLength);
                    _int2.SetComponent(i, 0.0);
                }
                else if (Math.Abs(F1.GetComp(i) + F2.GetComp(i)) < _zeroTol)
                {
                    // This case is kept apart because F1/F2 + 1 is zero when F1 = -F2, and the
                    // general formula below divides by it.
                    _int1.SetComponent(i, 2.0 * F1.GetComp(i) / elemLength);
                    _int2.SetComponent(i, 2.0 * F2.GetComp(i) / elemLength);
                }
                else
                {
                    // With F2 nonzero, 2(F1+F2)/((F1/F2+1)L) reduces to 2·F2/L, and the
                    // subtraction leaves 2·F1/L for int1. With F1 = 3, F2 = 1 and L = 2: int2 =
                    // 8/8 = 1 and int1 = 4 - 1 = 3.
                    double int2 = 2.0 * (F1.GetComp(i) + F2.GetComp(i)) / (((F1.GetComp(i) / F2.GetComp(i)) + 1.0) * elemLength);
                    double int1 = 2.0 * (F1.GetComp(i) + F2.GetComp(i)) / elemLength - int2;

                    _int1.SetComponent(i, int1);
                    _int2.SetComponent(i, int2);
                }
            }
        }
    }

    /// <summary>
    /// The Add methods sum into the stored force and moment, and Reset sets both back to zero so
    /// one instance can collect loads again.
    /// </summary>
    public class PointLoad
    {
        private Vector _force;
        private Vector _moment;

        public PointLoad()
        {
            _force = new Vector();
            _moment = new Vector();
        }

        public Vector Force
        {
            // Returns a new Vector built from the stored total, not the field object itself.
            get { return new Vector(_force); }
        }

        public Vector Moment
        {
            get { return new Vector(_moment); }
        }

        public void AddForce(double fx, double fy, double fz)
        {
            _force.add(fx, fy, fz);
        }

        public void AddForce(Vector force)
        {
            _force.add(force);
        }

        public void AddMoment(double mx, double my, double mz)
        {
            _moment.add(mx, my, mz);
        }

        public void AddMoment(Vector moment)
        {
            _moment.add(moment);
        }

        public void Reset()
        {
            _force.init(0, 0, 0);
            _moment.init(0, 0, 0);
        }

        /// <summary>
        /// Any nonzero length counts, with no tolerance, so even a force of length 1E-20 reports a
        /// load.
        /// </summary>
        public bool HasLoad()
        {
            return _force.length() > 0 || _moment.length() > 0;
        }
    }

    public static class Logger
    {
        #region Properties

        /// <summary>
        /// Prefix placed before the indent on every message; set through SetLineOpenningChars.
        /// </summary>
        static string openning = String.Empty;

        #endregion Properties

        #region Class properties

        /// <summary>
        /// DefaultValue is only metadata; the value starts at 0 as any static int does. Indent is
        /// the number of spaces placed after the opening string.
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        public static int Indent { get; set; }

        /// <summary>
        /// While this is 0, its initial value, every logging method returns without writing; any
        /// nonzero value enables them all.
        /// </summary>
        public static int Verbocity { get; set; }

        #endregion Class properties

        #region Public methods

        /// <summary>
        /// The log4net logger is named by the caller's runtime type, or by Logger when
        /// callingObject is null. Only a non-empty args array sends format through string.Format,
        /// so literal braces are safe in messages logged without arguments.
        /// </summary>
        public static void Debug(object callingObject, string format, params object[] args)
        {
            if (Logger.Verbocity == 0)
            {
                return;
            }

            if (args.Count() > 0)
            {
                log4net.LogManager.GetLogger(callingObject != null ? callingObject.GetType() : typeof(Logger)).Debug(PrintWithArgs(format, args));
            }
            else
            {
                log4net.LogManager.GetLogger(callingObject != null ? callingObject.GetType() : typeof(Logger)).Debug(PrintWithoutArgs(format));
            }
        }

        /// <summary>
        /// Increases and decreases must pair up: once Indent is below zero, new string(' ', Indent)
        /// throws on the next message.
        /// </summary>
        public static void DecreaseIndent()
        {
            Indent -= 3;
        }

        public static void Error(object callingObject, string format, params object[] args)
        {
            if (Logger.Verbocity == 0)
            {
                return;
            }

            if (args.Count() > 0)
            {
                log4net.LogManager.GetLogger(callingObject != null ? callingObject.GetType() : typeof(Logger)).Error(PrintWithArgs(format, args));
            }
            else
            {
                log4net.LogManager.GetLogger(callingObject != null ? callingObject.GetType() : typeof(Logger)).Error(PrintWithoutArgs(format));
            }
        }

        public static void SetLineOpenningChars(string openningChars)
        {
            openning = openningChars;
        }

        public static void Fatal(object callingObject, string format, params object[] args)
        {
            if (Logger.Verbocity == 0)
            {
                return;
            }

            if (args.Count() > 0)
            {
                log4net.LogManager.GetLogger(callingObject != null ? callingObject.GetType() : typeof(Logger)).Fatal(PrintWithArgs(format, args));
            }
            else
            {
                log4net.LogManager.GetLogger(callingObject != null ? callingObject.GetType() : typeof(Logger)).Fatal(PrintWithoutArgs(format));
            }
        }

        public static void IncreaseIndent()
        {
            Indent += 3;
        }

        public static void Info(object callingObject, string format, params object[] args)
        {
            if (Logger.Verbocity == 0)
            {
                return;
            }

            if (args.Count() > 0)
            {
                log4net.LogManager.GetLogger(callingObject != null ? callingObject.GetType() : typeof(Logger)).Info(PrintWithArgs(format, args));
            }
            else
            {
                log4net.LogManager.GetLogger(callingObject != null ? callingObject.GetType() : typeof(Logger)).Info(PrintWithoutArgs(format));
            }
        }

        public static void Warn(object callingObject, string format, params object[] args)
        {
            if (Logger.Verbocity == 0)
            {
                return;
            }

            if (args.Count() > 0)
            {
                log4net.LogManager.GetLogger(callingObject != null ? callingObject.GetType() : typeof(Logger)).Warn(PrintWithArgs(format, args));
            }
            else
            {
                log4net.LogManager.GetLogger(callingObject != null ? callingObject.GetType() : typeof(Logger)).Warn(PrintWithoutArgs(format));
            }
        }

        #endregion Public methods

        #region Private methods

        static string GetIndentString()
        {
            return new string(' ', Indent);
        }

        private static log4net.ILog GetLogger(object callingObject)
        {
            return log4net.LogManager.GetLogger(callingObject != null ? callingObject.GetType() : typeof(Logger));
        }

        static string PrintWithArgs(string format, params object[] args)
        {
            // Example: opening "> ", Indent 3, format "Read {0}" and argument 5 give ">    Read
            // 5". Braces in the opening string are parsed as format items here too.
            return string.Format(openning + GetIndentString() + format, args);
        }

        static string PrintWithoutArgs(string format)
        {
            return openning + GetIndentString() + format;
        }

        #endregion Private methods

        /// <summary>
        /// Logs only the opening string and the indent, at Info level under Logger's own type, and
        /// writes nothing while Verbocity is 0.
        /// </summary>
        public static void NewLine()
        {
            Info(null, String.Empty);
        }
    }
}
