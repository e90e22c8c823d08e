using System;
using System.Linq;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry.Parser;
using Xunit;

namespace GALDALOR.Commons.SurfaceGeometry.Tests
{
    /// <summary>
    /// The rules of reading a geometry macro (a SOLDEMEX file) into the concepts of a geometry part.
    /// </summary>
    [Collection("Workspace")]
    public class MacroParserTests
    {
        // A deck at Z = 10 through four boundary curves; the surface comes before the curves it names.
        internal const string Deck =
            "SURFACE DECK\n" +
            "THROUGH A B C D\n" +
            "CURVE A\nZ 10\nXY (0, 0) (20, 0)\n" +
            "CURVE B\nZ 10\nXY (20, 0) (20, 8)\n" +
            "CURVE C\nZ 10\nXY (20, 8) (0, 8)\n" +
            "CURVE D\nZ 10\nXY (0, 8) (0, 0)\n";

        [Fact]
        public void Definitions_AreSortedSoThatEachComesAfterTheOnesItNames()
        {
            var parser = new MacroParserForConcepts(CreateGeometryPartCommand.Create("Hull form"), Deck);

            parser.Parse();

            Assert.Equal(new[] { "A", "B", "C", "D", "DECK" }, parser.Definitions.Select(d => d.Name));
        }

        [Fact]
        public void Macro_DefiningOneCurveTwice_IsRefused()
        {
            var part = CreateGeometryPartCommand.Create("Hull form");
            var parser = new MacroParserForConcepts(part, "CURVE A\nZ 10\nXY (0, 0) (20, 0)\nCURVE A\nZ 10\nXY (0, 8) (20, 8)\n");

            var error = Assert.Throws<NotSupportedException>(() => parser.Parse());

            Assert.Contains("duplicate", error.Message);
        }
    }
}
