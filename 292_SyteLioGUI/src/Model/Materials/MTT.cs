using SyteLio.GUI.Logging;
using System;
using System.Linq;

namespace SyteLio.GUI.Model.Materials
{
    public class MTT : Material, ICloneable
    {
        static readonly ILogger logger = LoggingManager.GetLogger<MTT>();


        public double P1 { get; set; }

        public double P2 { get; set; }

        public double P3 { get; set; }

        public double P4 { get; set; }

        public double P5 { get; set; }

        public double P6 { get; set; }

        public double P7 { get; set; }

        public double P8 { get; set; }

        public double P9 { get; set; }
        public MTT() : base()
        {
            logger.Trace("Making a Tafel material");
        }

        /// <summary>
        /// The copy keeps the same ID, so adding a clone through DataStore.AddMaterial gives it a
        /// different ID.
        /// </summary>
        public MTT(MTT other)
            : base(other.ID, other.Name)
        {
            P1 = other.P1;
            P2 = other.P2;
            P3 = other.P3;
            P4 = other.P4;
            P5 = other.P5;
            P6 = other.P6;
            P7 = other.P7;
            P8 = other.P8;
            P9 = other.P9;
        }

        public object Clone()
        {
            return new MTT(this);
        }

        /// <summary>
        /// Equality operator.  MTTs are equal if all fields identical.
        /// </summary>
        /// <param name="m1"></param>
        /// <param name="m2"></param>
        /// <returns></returns>
        public static bool operator ==(MTT m1, MTT m2)
        {
            // The casts to object keep these null tests from calling this operator again.
            if ((object)m1 == null && (object)m2 == null)
            { return true; }
            else if ((object)m1 == null || (object)m2 == null)
            { return false; }
            // Each P value is compared with an absolute tolerance, while Name and ID must match
            // exactly.
            double epsilon = 1e-09;
            if (m1.Name == m2.Name && m1.ID == m2.ID
                && Math.Abs(m1.P1 - m2.P1) < epsilon
                && Math.Abs(m1.P2 - m2.P2) < epsilon
                && Math.Abs(m1.P3 - m2.P3) < epsilon
                && Math.Abs(m1.P4 - m2.P4) < epsilon
                && Math.Abs(m1.P5 - m2.P5) < epsilon
                && Math.Abs(m1.P6 - m2.P6) < epsilon
                && Math.Abs(m1.P7 - m2.P7) < epsilon
                && Math.Abs(m1.P8 - m2.P8) < epsilon
                && Math.Abs(m1.P9 - m2.P9) < epsilon)
            { return true; }
            return false;
        }

        /// <summary>
        /// Non-equality operator.  Returns exactly the opposite of the == operator.
        /// </summary>
        /// <param name="m1"></param>
        /// <param name="m2"></param>
        /// <returns></returns>
        public static bool operator !=(MTT m1, MTT m2)
        { return !(m1 == m2); }

        /// <summary>
        /// Gets the overall hash code for this instance.  The code returned must be such that if x.Equals(y), then x.GetHashCode() == y.GetHashCode().
        /// </summary>
        /// <returns>The overall hash code for this object.</returns>
        public override int GetHashCode()
        {
            // This is not a very good hash code for this object.
            //      Some distinct MTTs will give the same hash code.
            //      Some equal MTTs will not give the same hash code.
            return ID + (int)(100000 * (P1 + P2 + P3 + P4 + P5 + P6 + P7 + P8 + P9));
        }

        public override bool Equals(object other)
        {
            if (other == null) return false;
            return other is MTT && this == (MTT)other;
        }


        /// <summary>
        /// Returns a magnitude that is never zero or negative: the sign is dropped and zero becomes
        /// Double.Epsilon. For example, with P1 = -0.8, p001 = -0.7, P2 = 1, P3 = 0.1 and P4 = 100,
        /// p003 = 0.1, the raw term is 10^1 - 10^-1 = 9.9, it is damped to -9.9 / 1.099 ≈ -9.008,
        /// and 9.008 is returned before the MHE term is added.
        /// </summary>
        public static double CDFP(MTT m, double p001)
        {
            double focd003 = 0;

            double p003 = p001 - m.P1;
            double ILH002 = 1000;


            // An exact match returns zero without evaluating Math.Pow.
            if (p003 == 0)
            {
                focd003 = 0;
            }
            else if (p003 > 30 * m.P3)
            {
                focd003 = -m.P4;
            }
            else if (p003 < -30 * m.P6)
            {
                focd003 = m.P7;
            }
            else if (p003 > 0)
            {
                focd003 = m.P2 * (Math.Pow(10, Math.Abs(p003) / m.P3) - Math.Pow(10, -Math.Abs(p003) / m.P3));
                focd003 = -focd003 / (1d + Math.Abs(focd003) / m.P4);
            }
            else if (p003 < 0)
            {
                focd003 = m.P5 * (Math.Pow(10, Math.Abs(p003) / m.P6) - Math.Pow(10, -Math.Abs(p003) / m.P6));
                focd003 = focd003 / (1d + Math.Abs(focd003) / m.P7);
            }


            // MHE is passed p001 itself, not p003, and applies its own fixed offset.
            focd003 = MHE(p001, focd003, ILH002, m.P8, m.P9);

            return Math.Max(Math.Abs(focd003), Double.Epsilon);
        }

        private static double MHE(double p003, double focd, double ILH, double P8, double P9)
        {
            // A limit this small leaves the value unchanged. With ILH002 fixed at 1000 in CDFP,
            // this return is not reached from there.
            if (ILH <= 0.001) return focd;

            var p31 = p003 + 0.7266;

            // Past 30 * P9 the damped term is taken as its limit, ILH. For p31 >= 0 nothing is
            // added.
            if (p31 < -30 * P9)
            {
                focd += ILH;
            }
            else if (p31 < 0)
            {
                // Both powers use |p31|, so f is never negative and the added term is between 0
                // and ILH.
                var f = P8 * (Math.Pow(10, Math.Abs(p31) / P9) - Math.Pow(10, -Math.Abs(p31) / P9));
                f /= 1 + Math.Abs(f) / ILH;
                focd += f;
            }

            return focd;
        }

    }
}
