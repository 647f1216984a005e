using PRIVIVAN.DNL2.Core.Collections;
using Xunit;

namespace RenveVo.Tests
{
    public class CoreTests
    {
        [Fact]
        public void CircularBufferOverwritesOldestWhenFull()
        {
            var buffer = new CircularBuffer<byte>(3, true);
            buffer.Put(new byte[] { 1, 2, 3, 4 });
            var got = new byte[4];
            Assert.Equal(3, buffer.Get(got, 0, 4));
            Assert.Equal(new byte[] { 2, 3, 4, 0 }, got);
            Assert.Equal(0, buffer.Size);
        }
    }
}
