/*
 * Holds a thickness record, Th with an optional Nint, keyed by the Geono inherited from Geometry.
 * One initializer reads the LF layout, which has a count at index 0, and the other reads the SIF
 * layout, which does not. Nint defaults to 0 when the array ends after Th.
 */
using System;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    [System.Diagnostics.DebuggerDisplay("Id = {Geono}   Th = {Th}   Nint = {Nint}")]
    public class Gelth : Geometry
    {
        public Gelth() : base("GELTH   ")
        {
        }

        public Gelth(double[] data, bool isSifData = true) : base("GELTH   ")
        {
            // The flag picks the layout, so a SIF array passed with isSifData false would be read
            // one slot off.
            if (isSifData)
            {
                InitializeSif(data);
            }
            else
            {
                Initialize(data);
            }
        }
        public int Nint { get; private set; }
        public double Th { get; private set; }


        public sealed override void Initialize(double[] dataArray)
        {
            if (dataArray.Length > 3)
            {
                Geono = (int) dataArray[1];
                Th = dataArray[2];
                Nint = (int) dataArray[3];
            }
            else if (dataArray.Length == 3)
            {
                // An LF array of exactly three entries has no Nint; anything shorter throws.
                Geono = (int)dataArray[1];
                Th = dataArray[2];
                Nint = 0;
            }
            else
            {
                throw new InvalidOperationException(
                    "Gelth.Initialize -- Incomplete data - cannot build thickness");
            }
        }

        public sealed override void InitializeSif(double[] dataArray)
        {
            if (dataArray.Length > 2)
            {
                Geono = (int) dataArray[0];
                Th = dataArray[1];
                Nint = (int) dataArray[2];
            }
            else if (dataArray.Length == 2)
            {
                Geono = (int)dataArray[0];
                Th = dataArray[1];
                Nint = 0;
            }
            else
            {
                throw new InvalidOperationException(
                    "Gelth.InitializeSif -- Incomplete data - cannot build thickness");
            }
        }

        public override double[] GetLfData()
        {
            // Always writes the four-field form with 4 as the count, even when Nint was missing on
            // input.
            double[] d = new double[4] {4, Geono, Th, Nint};
            return d;
        }

        public override double[] GetSifDataArray()
        {
            return new double[3] {Geono, Th, Nint};
        }
    }
}
