using System.Collections.Generic;
using ixroto;
using Xunit;

namespace Tests
{
    public class ArraysTests
    {
        [Fact]
        public void ConvertToStringFollowsEachItemWithTheSeparator()
        {
            // The result ends with the separator; with none given, a comma is used.
            Assert.Equal("a\t1\t", Arrays.convertToString(new object[] { "a", 1 }, "\t"));
            Assert.Equal("1,2,", Arrays.convertToString(new byte[] { 1, 2 }));
        }

        [Fact]
        public void PutToNextFreePlaceFillsTheFirstEmptySlotOrGrows()
        {
            var slots = new string[3] { "a", null, null };
            Assert.Equal(1, Arrays.putToNextFreePlace("b", slots));
            Assert.Equal(new[] { "a", "b", null }, slots);

            var list = new List<string> { "a", "b" };
            // With no null slot the list grows; the next call refills index 0.
            Assert.Equal(2, Arrays.putToNextFreePlace("c", list));
            list[0] = null;
            Assert.Equal(0, Arrays.putToNextFreePlace("d", list));
            Assert.Equal(new[] { "d", "b", "c" }, list);
        }
    }
}
