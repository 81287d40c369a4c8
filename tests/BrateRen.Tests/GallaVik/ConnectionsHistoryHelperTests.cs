/*
 * Tests of GallaVik.Wizard.ConnectionsHistoryHelper on a history file in a temporary folder.
 */
using System;
using System.IO;
using GallaVik.Wizard;
using Xunit;

namespace BrateRen.Tests.GallaVik
{
    public class ConnectionsHistoryHelperTests : IDisposable
    {
        public class Entry : IComparable<Entry>
        {
            public string Ip { get; set; }
            public string Name { get; set; }
            public int CompareTo(Entry other) => string.Compare(Ip, other.Ip, StringComparison.Ordinal);
        }

        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public ConnectionsHistoryHelperTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void MissingFileGivesAnEmptyListAndNoUpdate()
        {
            var helper = new ConnectionsHistoryHelper<Entry>(_folder);
            Assert.Empty(helper.HistoryList());
            Assert.Null(helper.GetItemByIdentifier(new Entry { Ip = "a" }));

            helper.UpdateHistoryItem(new Entry { Ip = "a" });
            Assert.False(File.Exists(_folder + "history.hst"));
        }

        [Fact]
        public void AddUpdateGetAndDeleteWorkOnTheFile()
        {
            var helper = new ConnectionsHistoryHelper<Entry>(_folder);
            helper.AddToHistory(new Entry { Ip = "a", Name = "one" });
            helper.AddToHistory(new Entry { Ip = "b", Name = "two" });
            helper.AddToHistory(new Entry { Ip = "a", Name = "three" });
            Assert.True(File.Exists(_folder + "history.hst"));
            Assert.Equal(3, helper.HistoryList().Count);

            helper.UpdateHistoryItem(new Entry { Ip = "a", Name = "new" });
            Assert.All(helper.HistoryList().FindAll(e => e.Ip == "a"), e => Assert.Equal("new", e.Name));
            Assert.Equal("two", helper.GetItemByIdentifier(new Entry { Ip = "b" }).Name);

            helper.DeleteItemByIdentifier(new Entry { Ip = "a" });
            var left = helper.HistoryList();
            Assert.Equal(2, left.Count);
            Assert.Equal("b", left[0].Ip);
            Assert.Equal("a", left[1].Ip);
        }
    }
}
