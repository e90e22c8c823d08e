using System;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
    /// <summary>
    /// A position along the ship: its frame (e.g. "#12" or "#12+125") and its x position in millimetres.
    /// </summary>
    public class LongitudinalPos : IComparable<LongitudinalPos>
    {
        public LongitudinalPos(string frame, double mmPos)
        {
            Frame = frame;
            this.mmPos = mmPos;
        }

        public string Frame { get; }
        public double mmPos { get; }
        public double mmPosD { get { return mmPos; } }
        /// <summary>The x position in metres.</summary>
        public double mPosD { get { return mmPos / 1000; } }

        /// <summary>
        /// The position moved by mm millimetres; the frame is given as an offset from this one, e.g. "#50-10".
        /// </summary>
        public static LongitudinalPos operator +(LongitudinalPos pos, double mm)
        {
            return new LongitudinalPos(pos.Frame + (mm < 0 ? "-" : "+") + Math.Abs(mm), pos.mmPos + mm);
        }

        public static LongitudinalPos operator -(LongitudinalPos pos, double mm)
        {
            return pos + -mm;
        }

        public int CompareTo(LongitudinalPos other)
        {
            return other == null ? 1 : mmPos.CompareTo(other.mmPos);
        }

        public override bool Equals(object obj)
        {
            return obj is LongitudinalPos other && Frame == other.Frame && mmPos == other.mmPos;
        }

        public override int GetHashCode()
        {
            return mmPos.GetHashCode();
        }
    }
}
