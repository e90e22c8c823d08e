using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using OBBEBEX.Sesam.SifApi.Core;
using Xunit;

namespace OBBEBEXSesamSifApiCore.Tests
{
    public class SifApiCoreTests
    {
        [Fact]
        public void CachedDictionariesKeepKeyOrderAndFindByKey()
        {
            var byInt = new CachedIntKeySortedDictionary<string>();
            byInt.Add(30, "c");
            byInt.Add(10, "a");
            byInt.Add(20, "b");
            Assert.Equal(new[] { 10, 20, 30 }, byInt.Keys.ToArray());
            Assert.True(byInt.TryGetValue(20, out var value));
            Assert.Equal("b", value);
            Assert.False(byInt.TryGetValue(40, out _));

            var byIndex = new CachedSifIndexKeySortedDictionary<string>();
            byIndex.Add(SifIndexFactory.Create(2, 1), "second");
            byIndex.Add(SifIndexFactory.Create(1, 9), "first");
            Assert.Equal("first", byIndex.Values.First());
            Assert.True(byIndex.TryGetValue(SifIndexFactory.Create(2, 1), out value));
            Assert.Equal("second", value);
        }

        [Fact]
        public void SifIndexRoundTripsThroughBucketStream()
        {
            var index = SifIndexFactory.Create(7, 3);
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            index.WriteIndex(writer);
            index.WriteIndex(writer);
            stream.Position = 0;
            var reader = new BinaryReader(stream);
            Assert.Equal(index, index.GetNextIndex(reader));
            Assert.True(index.ReadIndexAndCompare(reader));
            Assert.True(index.CompareTwoIndices(SifIndexFactory.Create(8, 0)) < 0);
        }

        [Fact]
        public void PairsAndTripletsSortByFirstThenNext()
        {
            var pairs = new List<ComparablePair<int>> { new ComparablePair<int>(2, 0), new ComparablePair<int>(1, 9), new ComparablePair<int>(1, 2) };
            pairs.Sort();
            Assert.Equal(new[] { 2, 9, 0 }, pairs.Select(p => p.Y).ToArray());
            Assert.True(new ComparableTriplet<int>(1, 5, 0) < new ComparableTriplet<int>(1, 5, 2));
        }

        [Fact]
        public void PairListCompareMatchesListsAndSetState()
        {
            var a = PairListFactory<double>.Create(new[] { 1.0, 2.0 }, new[] { 3.0 });
            Assert.True(a.Compare(PairListFactory<double>.Create(new[] { 1.0, 2.0 }, new[] { 3.0 })));
            Assert.False(a.Compare(PairListFactory<double>.Create(new[] { 1.0, 2.0 })));
            Assert.False(a.Compare(PairListFactory<double>.Create(new[] { 1.0, 2.0 }, new[] { 4.0 })));
        }

        [Fact]
        public void TransformationMatrixTransposes()
        {
            var matrix = new TransformationMatrix(1, new double[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, false);
            Assert.Equal(new double[] { 1, 4, 7, 2, 5, 8, 3, 6, 9 }, matrix.Transpose);
        }

        [Fact]
        public void CardTypeDecidesTextLayout()
        {
            Assert.Equal(CoreDefinitions.CardType.BASICTEXTCARD, CoreDefinitions.GetCardType("text"));
            Assert.Equal(CoreDefinitions.CardType.CARD, CoreDefinitions.GetCardType("GNODE"));
            Assert.Equal("AB  ", Encoding.ASCII.GetString(CoreDefinitions.GetTheBytes("AB", CoreDefinitions.CardType.BASICTEXTCARD, 4)));
            Assert.Equal(CoreDefinitions.NAMEBLANK + "AB  ", Encoding.ASCII.GetString(CoreDefinitions.GetTheBytes("AB", CoreDefinitions.CardType.Format16, 12)));
        }

        [Fact]
        public void SetKeepsInsertionOrderWithoutDuplicates()
        {
            var set = new SetInsertionOrder<string>();
            Assert.True(set.Add("b"));
            Assert.True(set.Add("a"));
            Assert.False(set.Add("b"));
            Assert.Equal(new[] { "b", "a" }, set.ToArray());
        }
    }
}
