/*
 * Checks that the cache groups teeth by type in the order they were first added, and ignores
 * repeated pairs.
 */
using Xunit;

namespace SylaNex.ThreeM.Tests {
    public class ToothInfo2ToTeethCacheTests {
        [Fact]
        public void Cache_GroupsTeethInOrderAddedWithoutRepeats() {
            var cache = new ToothInfo2ToTeethCache();
            Assert.True(cache.IsEmpty);
            cache.AddToothInfoToothPair("Crown", "14");
            cache.AddToothInfoToothPair("Abutment", "44");
            cache.AddToothInfoToothPair("Crown", "12");
            // Repeating the pair for tooth 14 leaves the Crown list unchanged. An unknown type
            // gives an empty list, not null.
            cache.AddToothInfoToothPair("Crown", "14");

            Assert.Equal(new[] { "Crown", "Abutment" }, cache.GetToothInfos());
            Assert.Equal(new[] { "14", "12" }, cache.GetTeethForToothInfo("Crown"));
            Assert.Empty(cache.GetTeethForToothInfo("Pontic"));
            Assert.Equal(2, cache.ToothInfoCount);
        }
    }
}
