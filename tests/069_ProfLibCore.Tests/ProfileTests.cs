/*
 * Tests profile geometry and naming in ProfLibCore. The tests cover centre-of-gravity positions
 * for flat, angle and T bars read from XML profile elements, and the mapping of type codes and
 * name strings to profile types. They also cover culture handling of numbers, and building a
 * section library from profile elements through an XSLT stylesheet. Profile parses an XML string
 * and moves the navigator onto the root element, where the COG methods read attributes or child
 * elements.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using ProfLibCore.Bulb;
using Xunit;
using ProfileConvert = ProfLibCore.Convert;

namespace ProfLibCore.Tests
{
    public class ProfileTests
    {
        private static XPathNavigator Profile(string xml)
        {
            var nav = new XPathDocument(new StringReader(xml)).CreateNavigator();
            nav.MoveToFirstChild();
            return nav;
        }

        [Fact]
        public void FlatBarCogIsHalfThicknessAndHalfHeight()
        {
            // With H 200 and T 10, the COG lies at T/2 = 5 across and H/2 = 100 up. The IS variant
            // reads the same shape in metres from child elements, giving 0.005 and 0.1.
            ProfileConvert.GetProfileCOG(Profile("<profile Type='10' H='200' T='10'/>"), out var ycog, out var zcog);
            Assert.Equal(5.0, ycog, 12);
            Assert.Equal(100.0, zcog, 12);

            ProfileConvert.GetISProfileCOG(Profile("<profile><Type>FB</Type><Dimensions><Height>0.2</Height><WebThickness>0.01</WebThickness></Dimensions></profile>"), out ycog, out zcog);
            Assert.Equal(0.005, ycog, 12);
            Assert.Equal(0.1, zcog, 12);
        }

        [Fact]
        public void AngleBarCogFromPlateMoments()
        {
            // zcog is measured from the end away from the flange: 100 minus the moment sum
            // 41344/1136 ≈ 36.39 gives about 63.61.
            ProfileConvert.GetProfileCOG(Profile("<profile Type='30' H='100' BF='50' T='8' TF='8'/>"), out var ycog, out var zcog);
            // Flange 50x8 and web 92x8; moments taken about the flange and the web's outer face.
            Assert.Equal(100 - (400 * 4 + 736 * 54) / 1136.0, zcog, 9);
            // The flange area is 400 with its centre 25 across, and the web area is 736 with its
            // centre 4 across. So ycog = 12944/1136 ≈ 11.39.
            Assert.Equal((400 * 25 + 736 * 4) / 1136.0, ycog, 9);

            // All-zero dimensions give a COG of 0, 0 instead of a quotient of zero by zero.
            CBulb.GetLAngleCOG(0, 0, 0, 0, out ycog, out zcog);
            Assert.Equal(0, ycog);
            Assert.Equal(0, zcog);
        }

        [Fact]
        public void TBarCogIsOnTheWebCentreLineAtTheHandHeight()
        {
            ProfileConvert.GetProfileCOG(Profile("<profile Type='40' H='200' BF='100' T='10' TF='10'/>"), out var ycog, out var zcog);
            Assert.Equal(0.0, ycog, 6);
            // Web 200x10 under a 100x10 flange: centroid 75 below the flange top, so 135 from the web toe.
            Assert.InRange(zcog, 134.9, 135.1);
        }

        [Fact]
        public void ProfileTypesFollowCodesAndNames()
        {
            // Type code 125 maps to Bulb and code 50 to Unknown. IS profile names are matched by
            // their text, and an HP name counts as an angle bar.
            Assert.Equal(ProfileConvert.ProfileType.Bulb, ProfileConvert.GetProfileType(125));
            Assert.Equal(ProfileConvert.ProfileType.Unknown, ProfileConvert.GetProfileType(50));
            Assert.Equal(ProfileConvert.ProfileType.TBar, ProfileConvert.GetISProfileType("T 300x12"));
            Assert.Equal(ProfileConvert.ProfileType.AngleBar, ProfileConvert.GetISProfileType("HP200x10"));
            // The first two dimensions are rounded to whole numbers and joined with x, so 8.4
            // becomes 8. The third entry does not appear in the name.
            Assert.Equal("Fbar100x8", ProfileConvert.GetProfileName("Fbar", new[] { "100", "8.4", "dummy" }));
        }

        [Fact]
        public void DimensionsWithAPointAreDecimalsUnderACommaCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as the decimal separator and a point for grouping. GetProfileName
            // still reads 8.6 as a decimal and rounds it to 9, while ConvertX parses text in the
            // culture's own format.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal("Fbar100x9", ProfileConvert.GetProfileName("Fbar", new[] { "100", "8.6", "dummy" }));
                // Text in the culture's own format, with or without group separators, still parses.
                Assert.Equal(1.5, ConvertX.ToDouble("1,5"));
                Assert.Equal(1234.5, ConvertX.ToDouble("1.234,5"));
            }
            finally
            {
                // Restoring the culture in finally keeps de-DE from leaking into later tests that
                // run on this thread.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void LibraryIsBuiltOncePerProfileAndTransformed()
        {
            // A throwaway stylesheet that writes one sections element for each input profile,
            // copying its name and h attributes into a library element tagged with the
            // ProfileUnits parameter.
            var xslt = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xslt");
            File.WriteAllText(xslt,
                "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>" +
                "<xsl:param name='ProfileUnits'/>" +
                "<xsl:template match='/'><library units='{$ProfileUnits}'><xsl:for-each select='//profile'>" +
                "<sections name='{@name}' h='{@h}'/></xsl:for-each></library></xsl:template></xsl:stylesheet>");
            try
            {
                var input = new XPathDocument(new StringReader(
                    "<profiles><profile Position='1' RefCode='A' Type='10' H='200' T='10'/>" +
                    "<profile Position='2' RefCode='A' Type='10' H='200' T='10'/>" +
                    "<profile Position='3' RefCode='B' Type='40' H='300' BF='120' T='12' TF='15'/></profiles>")).CreateNavigator();
                var converter = new ProfileConvert { XSLTPath = xslt };
                // Three profiles, two of them sharing RefCode A with the same dimensions, give
                // only two sections. The first section is named Fbar200x10 from H 200 and T 10.
                var sections = converter.CreateProfileLibrary(input.Select("//profile"), 1).Cast<XPathNavigator>()
                    .Select(s => s.GetAttribute("name", "")).ToArray();
                Assert.Equal(2, sections.Length);
                Assert.Equal("Fbar200x10", sections[0]);
            }
            finally
            {
                File.Delete(xslt);
            }
        }

        [Fact]
        public void MissingStylesheetGivesNoSections()
        {
            var input = new XPathDocument(new StringReader(
                "<profiles><profile Position='1' RefCode='A' Type='10' H='200' T='10'/></profiles>")).CreateNavigator();
            var converter = new ProfileConvert { XSLTPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xslt") };
            // A stylesheet path that does not exist gives an empty result with Count 0 rather than
            // an exception.
            Assert.Equal(0, converter.CreateProfileLibrary(input.Select("//profile"), 1).Count);
        }
    }
}
