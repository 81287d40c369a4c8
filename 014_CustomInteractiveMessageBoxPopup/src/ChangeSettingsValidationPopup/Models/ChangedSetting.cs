/*
 * One row of the apply confirmation: a setting's name with its value on the device (applied) and
 * the value about to be written (edited). GetChangedSettings picks the rows to show from the two
 * name-to-text tables the configuration screens build.
 */
using System.Collections.Generic;

namespace ChangeSettingsValidationPopup.Models
{
    public class ChangedSetting
    {
        public ChangedSetting(string name, string appliedValue, string editedValue)
        {
            Name = name;
            AppliedValue = appliedValue;
            EditedValue = editedValue;
        }

        public string Name { get; }

        public string AppliedValue { get; }

        public string EditedValue { get; }

        /// <summary>
        /// Returns each setting whose text differs between the two tables (ordinal comparison), in
        /// the order of the edited table, followed by the settings only the applied table holds.
        /// A setting missing from one side has an empty value there; a null table counts as empty.
        /// </summary>
        public static List<ChangedSetting> GetChangedSettings(IDictionary<string, string> applied, IDictionary<string, string> edited)
        {
            applied = applied ?? new Dictionary<string, string>();
            edited = edited ?? new Dictionary<string, string>();
            var changes = new List<ChangedSetting>();

            foreach (KeyValuePair<string, string> setting in edited)
            {
                bool isApplied = applied.TryGetValue(setting.Key, out string appliedValue);
                if (!isApplied || !string.Equals(appliedValue, setting.Value))
                {
                    changes.Add(new ChangedSetting(setting.Key, isApplied ? appliedValue : string.Empty, setting.Value));
                }
            }

            foreach (KeyValuePair<string, string> setting in applied)
            {
                if (!edited.ContainsKey(setting.Key))
                {
                    changes.Add(new ChangedSetting(setting.Key, setting.Value, string.Empty));
                }
            }

            return changes;
        }
    }
}
