/*
 * Tests of the rows the apply confirmation lists: only settings whose text differs, in the edited
 * table's order, with settings present on one side only shown against an empty value.
 */
using System.Collections.Generic;
using System.Linq;
using ChangeSettingsValidationPopup.Models;
using Xunit;

namespace BrateRen.Tests.Dialogs
{
    public class ChangedSettingTests
    {
        [Fact]
        public void OnlyDifferingSettingsAreListedInEditedOrder()
        {
            var applied = new Dictionary<string, string> { ["Name"] = "ROD", ["Start"] = "-5", ["Stop"] = "185", ["Filter"] = "On" };
            var edited = new Dictionary<string, string> { ["Stop"] = "180", ["Name"] = "ROD", ["Filter"] = "on", ["Start"] = "-5" };

            List<ChangedSetting> changes = ChangedSetting.GetChangedSettings(applied, edited);

            Assert.Equal(new[] { "Stop", "Filter" }, changes.Select(c => c.Name));
            Assert.Equal(new[] { "185", "On" }, changes.Select(c => c.AppliedValue));
            Assert.Equal(new[] { "180", "on" }, changes.Select(c => c.EditedValue));
        }

        [Fact]
        public void SettingsOnOneSideOnlyAreListedAgainstAnEmptyValue()
        {
            var applied = new Dictionary<string, string> { ["Frequency"] = "25 Hz", ["Name"] = "ROD" };
            var edited = new Dictionary<string, string> { ["Name"] = "ROD", ["Protocol"] = "UDP" };

            List<ChangedSetting> changes = ChangedSetting.GetChangedSettings(applied, edited);

            Assert.Equal(2, changes.Count);
            Assert.Equal(("Protocol", "", "UDP"), (changes[0].Name, changes[0].AppliedValue, changes[0].EditedValue));
            Assert.Equal(("Frequency", "25 Hz", ""), (changes[1].Name, changes[1].AppliedValue, changes[1].EditedValue));
        }

        [Fact]
        public void EqualOrMissingTablesGiveNoRows()
        {
            var table = new Dictionary<string, string> { ["Name"] = "ROD" };

            Assert.Empty(ChangedSetting.GetChangedSettings(table, new Dictionary<string, string>(table)));
            Assert.Empty(ChangedSetting.GetChangedSettings(null, null));
        }
    }
}
