using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Model;
using OBBEBEX.One.Geometry;
using OCX_Schema.ocx;
using OcxImport.Tools;
using OcxReader.OcxConceptModel;
using Xunit;

namespace OcxImport.Tests
{
    /// <summary>
    /// The import options as the import's filter applies them: kinds of structure left out by the function type
    /// they map to, panels left out by where their outer contour lies.
    /// </summary>
    [Collection("Model workspace")]
    public class ImportFilteringTests
    {
        private static List<OcxCurve> Contour(double x0, double x1, double y) => new List<OcxCurve>
        {
            new OcxCurve { Segments = new List<object> { new PolyLine3D { Points3D = new List<Point3D> { new Point3D(x0, y, 10), new Point3D(x1, y, 10), new Point3D(x1, y + 1, 10) } } } }
        };

        [Fact]
        public void ExcludedKindsOfStructureAndPanelsOutsideTheRegionOrSideAreLeftOut()
        {
            var logger = new OcxLogger();
            var filtering = new Filtering(new OcxConverterFactory(null, null, logger), logger);
            try
            {
                // A bracket maps to no surface function type: it is structure of undefined type.
                Assert.True(filtering.IsIncluded(functionTypeType.EnumValues.eBRACKET));
                ImportOptions.ExcludeUndefinedStructures = true;
                Assert.False(filtering.IsIncluded(functionTypeType.EnumValues.eBRACKET));

                ImportOptions.IncludeRegionOnly = true;
                ImportOptions.RegionStartInM = 10;
                ImportOptions.RegionEndInM = 20;
                Assert.True(filtering.IsExcluded(Contour(2, 8, 1)));
                Assert.False(filtering.IsExcluded(Contour(8, 12, 1)));
                Assert.True(filtering.IsExcluded(Contour(21, 25, 1)));

                ImportOptions.IncludeRegionOnly = false;
                ImportOptions.IncludePort = false;
                Assert.True(filtering.IsExcluded(Contour(2, 8, -3)));
                Assert.False(filtering.IsExcluded(Contour(2, 8, 1)));
            }
            finally
            {
                ImportOptions.ExcludeUndefinedStructures = false;
                ImportOptions.IncludeRegionOnly = false;
                ImportOptions.RegionStartInM = double.MinValue;
                ImportOptions.RegionEndInM = double.MaxValue;
                ImportOptions.IncludePort = true;
            }
        }
    }
}
