using GALDALOR.Commons.ModelCore;
using Xunit;

namespace GALDALOR.Commons.ModelCore.Tests
{
    public class ModelCoreTests
    {
        public class Item
        {
            public bool CanExport { get; set; }
        }

        [Fact]
        public void IsExportable_ReadsNamedBoolProperty_UnknownNameIsFalse()
        {
            var item = new Item { CanExport = true };

            Assert.True(new ExportableMethodAttribute("CanExport").IsExportable(item, null));
            item.CanExport = false;
            Assert.False(new ExportableMethodAttribute("CanExport").IsExportable(item, null));
            Assert.False(new ExportableMethodAttribute("Missing").IsExportable(item, null));
            Assert.False(new ExportableMethodAttribute(null).IsExportable(item, null));
        }

        [Fact]
        public void ObjectLink_FactoryRunsOnEachCall_FixedObjectStaysSame()
        {
            int calls = 0;
            var lazy = new ObjectLink("lazy", () => ++calls);
            var fixedLink = new ObjectLink("fixed", (object)"x");

            lazy.GetObject();
            Assert.Equal(2, lazy.GetObject());
            Assert.Same(fixedLink.GetObject(), fixedLink.GetObject());
            Assert.Equal("fixed", fixedLink.ToString());
        }

        [Fact]
        public void ThreadSafeHashSet_AddRemoveContains()
        {
            var set = new ThreadSafeHashSet<int>();

            Assert.True(set.Add(1));
            Assert.False(set.Add(1));
            Assert.True(set.Contains(1));
            Assert.True(set.Remove(1));
            Assert.False(set.Contains(1));
        }
    }
}
