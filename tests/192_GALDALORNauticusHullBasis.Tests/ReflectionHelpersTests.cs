/*
 * Exercises two reflection helpers. EnumFacade turns an enum's distinct values into dense
 * zero-based indexes in ascending order and resolves shortText attributes back to values.
 * RuleInterfaceBuilder copies only the properties marked RuleInterfaceVisible onto a target type,
 * matching them by the short name given in the attribute.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.ShipRules.Common;
using Xunit;

namespace GALDALOR.Nauticus.Hull.Basis.Tests
{
    public class ReflectionHelpersTests
    {
        /// <summary>
        /// Cargo and Hold share the value 1, so the facade sees only two distinct values: 1 at
        /// index 0 and 5 at index 1.
        /// </summary>
        public enum Tank
        {
            [shortText("WB")] Ballast = 5,
            Cargo = 1,
            Hold = 1,
        }

        public class Plate
        {
            /// <summary>
            /// Only this property is marked, and it is exposed under the name "t" that
            /// PlateInterface declares.
            /// </summary>
            [RuleInterfaceVisible("t", "System.Double", false, "thickness")]
            public double Thickness { get; set; }

            public string Note { get; set; }
        }

        public class PlateInterface
        {
            public double t { get; set; }
        }

        [Fact]
        public void EnumFacadeIndexesValuesInOrderWithoutGapsAndFindsShortTexts()
        {
            var facade = new EnumFacade<Tank>();

            Assert.Equal(0, facade.IndexFromEnum[Tank.Cargo]);
            Assert.Equal(Tank.Ballast, facade.EnumFromIndex[1]);
            // A short text declared by an attribute resolves to its own member.
            Assert.Equal(Tank.Ballast, facade.GetEnumFromShortText("WB"));
            // A text that no attribute declares yields Cargo, the value at index 0.
            Assert.Equal(Tank.Cargo, facade.GetEnumFromShortText("unknown"));
        }

        [Fact]
        public void RuleInterfaceGetsTheVisibleProperties()
        {
            // Note carries no attribute, so only Thickness reaches the interface object, as t.
            List<PlateInterface> list = RuleInterfaceBuilder<PlateInterface>.BuildList(new[] { new Plate { Thickness = 12.5, Note = "x" } });

            Assert.Equal(12.5, Assert.Single(list).t);
        }
    }
}
