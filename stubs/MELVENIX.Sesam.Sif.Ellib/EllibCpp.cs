// Stand-in for the Sesam element library (MELVENIX.Sesam.Sif.Ellib.Cpp, a wrapper over the native ellib
// shell-stress routines). The pinned buffers work; the native routines are not available here, so each
// hub call refuses with NotSupportedException.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MELVENIX.Sesam.Sif.Ellib.Cpp
{
    public class Material
    {
        public double YoungsModulus { get; set; }

        public double PoissonRatio { get; set; }
    }

    /// <summary>
    /// Element input packed into one pinned array: element number, E, nu, then x, y, z, point,
    /// thicknesses and displacements as given.
    /// </summary>
    public sealed class PinnedStressInputData : IDisposable
    {
        private readonly double[] _data;
        private GCHandle _handle;

        public PinnedStressInputData(int elementNumber, Material material, double[] x, double[] y, double[] z,
            double[] point, double[] thicknesses, double[] displacements)
        {
            var data = new List<double> { elementNumber, material.YoungsModulus, material.PoissonRatio };
            foreach (var part in new[] { x, y, z, point, thicknesses, displacements })
            {
                data.AddRange(part ?? new double[0]);
            }
            _data = data.ToArray();
            _handle = GCHandle.Alloc(_data, GCHandleType.Pinned);
        }

        public IntPtr GetData() => _handle.AddrOfPinnedObject();

        public void Dispose()
        {
            if (_handle.IsAllocated) _handle.Free();
        }
    }

    /// <summary>
    /// Pinned buffer the native routine writes the stresses into.
    /// </summary>
    public sealed class PinnedStressOutputData : IDisposable
    {
        private readonly double[] _sigma;
        private GCHandle _handle;

        public PinnedStressOutputData(int numberOfStressValues)
        {
            _sigma = new double[numberOfStressValues];
            _handle = GCHandle.Alloc(_sigma, GCHandleType.Pinned);
        }

        public IntPtr GetData() => _handle.AddrOfPinnedObject();

        public double[] GetSigmaArray() => (double[])_sigma.Clone();

        public void Dispose()
        {
            if (_handle.IsAllocated) _handle.Free();
        }
    }

    public static class EllibCpp
    {
        public static void ftrs32Hub(IntPtr input, IntPtr output) => throw NotAvailable("ftrs32Hub");

        public static void fqus32Hub(IntPtr input, IntPtr output) => throw NotAvailable("fqus32Hub");

        public static void scts32Hub(IntPtr input, IntPtr output) => throw NotAvailable("scts32Hub");

        public static void scqs32Hub(IntPtr input, IntPtr output) => throw NotAvailable("scqs32Hub");

        private static Exception NotAvailable(string routine) =>
            new NotSupportedException("The native element library routine " + routine + " is not available.");
    }
}
