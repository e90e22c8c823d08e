using System.IO;
using System.Xml.Serialization;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using Xunit;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Tests
{
    [Collection("Program workspace")]
    public class CrossSectionPartTests
    {
        /// <summary>
        /// In a workspace of the program, a cross section part as the main window creates it, named and placed,
        /// written as the part writes its file and read back by the part's serializer.
        /// </summary>
        [Fact]
        public void CrossSectionPartIsReadBackFromItsFile()
        {
            var part = new CrossSectionPart { Name = "Midship" };
            part.PositionExpression = "100m";

            var stream = new MemoryStream();
            new XmlSerializer(part.GetType()).Serialize(stream, part);
            stream.Position = 0;
            var read = (CrossSectionPart)new CrossSectionPartSerializer().Deserialize(stream);

            Assert.Equal("Midship", read.Name);
            Assert.Equal("100m", read.PositionExpression);
            Assert.Equal(100.0, read.XPositionInMeter, 6);
        }
    }
}
