/*
 * Tests of GallaVik.Singletons.SimpleSharedQueue: one buffer per type, last in first out, emptied
 * when full. Each test uses its own type argument, since the buffer is static per type.
 */
using GallaVik.Singletons;
using Xunit;

namespace BrateRen.Tests.GallaVik
{
    public class SimpleSharedQueueTests
    {
        private class FirstItem { public int Value; }
        private class SecondItem { public int Value; }

        [Fact]
        public void ReturnsTheLastAddedItemAndDefaultWhenEmpty()
        {
            var queue = SimpleSharedQueue<FirstItem>.Instance;
            Assert.Same(queue, SimpleSharedQueue<FirstItem>.Instance);
            queue.Add(new FirstItem { Value = 1 });
            queue.Add(new FirstItem { Value = 2 });

            Assert.Equal(2, queue.GetSize());
            Assert.Equal(2, queue.GetLast().Value);
            Assert.Equal(1, queue.GetLast().Value);
            Assert.Null(queue.GetLast());
        }

        [Fact]
        public void HundredAndFirstAddClearsTheOlderItems()
        {
            var queue = SimpleSharedQueue<SecondItem>.Instance;
            for (int i = 0; i < 101; i++)
            {
                queue.Add(new SecondItem { Value = i });
            }

            Assert.Equal(1, queue.GetSize());
            Assert.Equal(100, queue.GetLast().Value);
        }
    }
}
