/*
 * Checks cubic and linear splines, the spline pool, the incomplete gamma and error functions,
 * spherical Bessel functions, and the function library and serializer that write and read
 * tabulated functions. The library tests route all file access through MemoryFiles, so generated
 * tables live in memory. FunctionLibrary.Instance is one shared object, so each library test sets
 * its own provider before use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Weldetec.Mathlib;
using Weldetec.Mathlib.Functions;
using Xunit;

namespace Weldetec.Tests
{
    public class SplineAndFunctionTests
    {
        [Fact]
        public void CubicSplineInterpolatesDifferentiatesAndIntegrates()
        {
            // 41 knots at spacing pi/40, from 0 to pi inclusive.
            var x = Enumerable.Range(0, 41).Select(i => i * Math.PI / 40).ToArray();
            var s = new Spline(x, x.Select(Math.Sin).ToArray());
            // The tolerance drops from 5 to 3 to 2 places as the derivative order rises.
            Assert.Equal(Math.Sin(1.0), s.Value(1.0), 5);
            Assert.Equal(Math.Cos(1.0), s.Dy(1.0), 3);
            Assert.Equal(-Math.Sin(1.0), s.D2y(1.0), 2);
            // The integral of sin over [0, pi] is 2; the next line checks a sub-interval, whose
            // integral is cos 0.1 - cos 0.4.
            Assert.Equal(2.0, s.Integrate(0, Math.PI), 4);
            Assert.Equal(Math.Cos(0.1) - Math.Cos(0.4), s.Integrate(0.1, 0.4), 5);
        }

        [Fact]
        public void LinearSplineAndBadInput()
        {
            var s = new Spline(new[] { 0.0, 1.0, 3.0 }, new[] { 0.0, 2.0, 0.0 }, InterpolationMethod.Linear);
            // Knots (0,0), (1,2), (3,0): at 0.5 the line gives 1, the slope on [1, 3] is -2/2 =
            // -1, and the area is the triangle 3 * 2 / 2 = 3.
            Assert.Equal(1.0, s.Value(0.5), 12);
            Assert.Equal(-1.0, s.Dy(2.0), 12);
            Assert.Equal(3.0, s.Integrate(0, 3), 12);
            // One point cannot form a spline; the next line gives x and y of different lengths.
            Assert.Throws<ArgumentException>(() => new Spline(new[] { 0.0 }, new[] { 1.0 }));
            Assert.Throws<ArgumentException>(() => new Spline(new[] { 0.0, 1.0 }, new[] { 1.0 }));
        }

        [Fact]
        public void SplinePoolHandsOutSplinesOverSharedData()
        {
            var pool = new SplinePool("test");
            pool.AddSplineData("sq", new[] { 0.0, 1.0, 2.0, 3.0 }, new[] { 0.0, 1.0, 4.0, 9.0 });
            var a = pool.Checkout("sq");
            var b = pool.Checkout("sq");
            // Each checkout without a prior checkin yields a new spline over the same data, hence
            // the equal values.
            Assert.NotSame(a, b);
            Assert.Equal(a.Value(1.5), b.Value(1.5), 12);
            pool.Checkin("sq", a);
            // After a checkin, the returned spline is the one the next checkout hands out.
            Assert.Same(a, pool.Checkout("sq"));
            Assert.Throws<ArgumentException>(() => pool.Checkout("none"));
        }

        [Fact]
        public void IncompleteGammaAndErrorFunctions()
        {
            Assert.Equal(1 - Math.Exp(-2), Gamma.P(1, 2), 10);
            Assert.Equal(Math.Exp(-2), Gamma.Q(1, 2), 10);
            Assert.Equal(0.5204998778, Statistics.Erf(0.5), 8);
            Assert.Equal(1 - 0.5204998778, Statistics.Erfc(0.5), 8);
            // Errf is checked to only 6 places, and InvErf below to only 2.
            Assert.Equal(0.5204998778, Statistics.Errf(0.5), 6);
            Assert.Equal(0.5, Statistics.InvErf(Statistics.Erf(0.5)), 2);
            // An order of 0 is outside the accepted range.
            Assert.Throws<ArgumentException>(() => Gamma.P(0, 1));
        }

        [Fact]
        public void SphericalBessel()
        {
            var bessel = new Bessel();
            Assert.Equal(Math.Sin(2.0) / 2.0, bessel.jl(0, 2.0), 10);
            // j1(x) = sin x / x^2 - cos x / x, so at 2 this is sin 2 / 4 - cos 2 / 2.
            Assert.Equal(Math.Sin(2.0) / 4.0 - Math.Cos(2.0) / 2.0, bessel.jl(1, 2.0), 10);
            Assert.Equal(1.0, bessel.jl(0, 0.0));
        }

        [Fact]
        public void SphericalBesselAfterZeroArgumentWithSameOrder()
        {
            var bessel = new Bessel();
            double j1 = bessel.jl(1, 2.0);
            Assert.Equal(0.0, bessel.jl(1, 0.0));
            // Exact equality: the zero-argument call in between must not change the next result
            // for the same order.
            Assert.Equal(j1, bessel.jl(1, 2.0));
        }

        class MemoryFiles : IFileStreamProvider
        {
            public readonly Dictionary<string, MemoryStream> Files = new Dictionary<string, MemoryStream>();
            /// <summary>
            /// Returns a new stream over a copy of the bytes, so each reader starts at position 0
            /// and never moves the stored stream.
            /// </summary>
            public Stream OpenReadableFile(string path) { lock (Files) return new MemoryStream(Files[path].ToArray()); }
            /// <summary>
            /// Replaces any earlier stream under the path; the lock keeps all dictionary access
            /// serialized.
            /// </summary>
            public Stream OpenWritableFile(string path, bool replaceIfNotExists = true) { lock (Files) return Files[path] = new MemoryStream(); }
        }

        [Fact]
        public void FunctionLibraryGeneratesAndLoadsBesselTables()
        {
            var files = new MemoryFiles();
            var lib = FunctionLibrary.Instance;
            lib.FileStreamProvider = files;
            FunctionLibrary.GenerateSphericalBesselFiles("lib", 1, 20.0, 200);
            // Orders 0 and 1 give one file each.
            Assert.Equal(2, files.Files.Count);
            lib.RegisterFunctionLibraryLocation("lib");
            lib.LoadSphericalBesselFunctions(new[] { 0, 1 });
            var j0 = lib.CheckoutSphericalBesselFunction(0);
            Assert.Equal(Math.Sin(5.0) / 5.0, j0.Value(5.0), 5);
            lib.CheckinSphericalBesselFunction(0, j0);
        }

        [Fact]
        public void FunctionLibraryReportsMissingBesselTable()
        {
            var lib = FunctionLibrary.Instance;
            lib.FileStreamProvider = new MemoryFiles();
            lib.RegisterFunctionLibraryLocation("lib");
            // This fresh, empty provider holds no table for order 3, so loading must throw.
            Assert.Throws<ArgumentException>(() => lib.LoadSphericalBesselFunctions(new[] { 3 }));
        }

        [Fact]
        public void FunctionSerializerTextRoundTrip()
        {
            var stream = new MemoryStream();
            FunctionSerializer.Serialize(x => x * x, stream, 0, 4, 40, false);
            var s = FunctionSerializer.Deserialize(new MemoryStream(stream.ToArray()), false);
            // 1.5 squared is 2.25; it is checked to 3 places because the result comes from sampled
            // values.
            Assert.Equal(2.25, s.Value(1.5), 3);
        }
    }
}
