using DynamicGeometry;
using GALDALOR.Nauticus.HullGeometry;
using Xunit;

namespace GALDALOR.Nauticus.HullGeometry.Tests
{
    public class PropertyGridValueTests
    {
        private class Stiffener
        {
            public StiffenerOrientationType Orientation { get; set; }

            public StiffenerOrientationType Shown => Orientation;
        }

        // Job: the property grid edits a stiffener's orientation with the orientation picker; the value's signature
        // (its name, whether it can be set, its type) tells which selected figures share one editor.
        [Fact]
        public void OrientationValuesShareAnEditorOnlyWhenBothCanBeSet()
        {
            var settable = new StiffenerOrientationPropertyValueProvider { Property = typeof(Stiffener).GetProperty("Orientation"), Parent = new Stiffener() };
            var other = new StiffenerOrientationPropertyValueProvider { Property = typeof(Stiffener).GetProperty("Orientation"), Parent = new Stiffener() };
            var readOnly = new StiffenerOrientationPropertyValueProvider { Property = typeof(Stiffener).GetProperty("Shown"), Parent = new Stiffener() };

            Assert.Equal("OrientationTrue" + typeof(StiffenerOrientationType), settable.GetSignature());
            Assert.Equal(settable.GetSignature(), other.GetSignature());
            Assert.NotEqual(settable.GetSignature(), readOnly.GetSignature());
        }
    }
}
