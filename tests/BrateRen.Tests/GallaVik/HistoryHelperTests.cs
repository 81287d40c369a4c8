/*
 * Tests of the undo/redo histories of GallaVik.Settings: the bound, insertion after the cursor and
 * the behaviour at both ends.
 */
using GallaVik.Settings;
using Xunit;

namespace BrateRen.Tests.GallaVik
{
    public class HistoryHelperTests
    {
        [Fact]
        public void BoundDropsTheOldestValue()
        {
            var history = new HistoryHelper<string>(3);
            foreach (var item in new[] { "A", "B", "C", "D" })
            {
                history.AddToHistory(item);
            }

            Assert.Equal(3, history.ItemCount);
            Assert.Equal("C", history.GetPrevious());
            Assert.Equal("B", history.GetPrevious());
            Assert.False(history.IsAnyPrevious());
        }

        [Fact]
        public void AddInsertsAfterTheCursorAndMovesTheCursor()
        {
            var history = new HistoryHelper<string>();
            history.AddToHistory("A");
            history.AddToHistory("B");
            history.AddToHistory("C");
            history.GetPrevious();
            history.GetPrevious();

            history.AddToHistory("D");

            Assert.Equal("D", history.GetCurrent());
            Assert.Equal("B", history.GetNext());
            Assert.Equal("C", history.GetNext());
            history.GetPrevious();
            history.GetPrevious();
            Assert.Equal("A", history.GetPrevious());
        }

        [Fact]
        public void TrimmedCursorPutsTheNewValueFirst()
        {
            var history = new HistoryHelper<string>(2);
            history.AddToHistory("A");
            history.AddToHistory("B");
            history.GetPrevious();

            history.AddToHistory("C");

            Assert.Equal("C", history.GetCurrent());
            Assert.False(history.IsAnyPrevious());
            Assert.Equal("B", history.GetNext());
        }

        [Fact]
        public void EndsReturnDefaultAndKeepTheCursor()
        {
            var history = new HistoryHelper<string>();
            Assert.False(history.TryGetCurrent(out _));
            Assert.Null(history.GetPrevious());

            history.AddToHistory("A");
            Assert.Null(history.GetNext());
            Assert.Null(history.GetPrevious());
            Assert.True(history.TryGetCurrent(out var current));
            Assert.Equal("A", current);

            history.ClearHistory();
            Assert.Equal(0, history.ItemCount);
            Assert.False(history.TryGetCurrent(out _));
        }

        [Fact]
        public void AcHistoryWithOneValueReturnsItBothWays()
        {
            var history = new HistoryHelperAC<string>();
            history.AddToHistory("A");

            Assert.True(history.IsAnyPrevious());
            Assert.True(history.IsAnyNext());
            Assert.Equal("A", history.GetPrevious());
            Assert.Equal("A", history.GetNext());

            history.AddToHistory("B");
            Assert.False(history.IsAnyNext());
            Assert.Equal("A", history.GetPrevious());
            Assert.False(history.IsAnyPrevious());
        }
    }
}
