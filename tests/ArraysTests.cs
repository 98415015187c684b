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
            Assert.Equal("a\t1\t", Arrays.convertToString(new object[] { "a", 1 }, "\t"));
            Assert.Equal("1,2,", Arrays.convertToString(new byte[] { 1, 2 }));
        }
    }
}
