/*
 * Stores the user's language, theme and settings-confirmation choice in the current user's
 * registry hive, under SOFTWARE, then the COMPANY_KEY subkey, then the VISIOSCAN_KEY subkey. Each
 * Get and Set goes through a private helper that opens the needed subkey for writing and creates
 * any missing level, so even the first read builds the key path. Values that are missing fall back
 * to defaults: language en-us, theme 0 and confirmation true.
 */
using GallaVik.Enum;
using Microsoft.Win32;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace GallaVik.RegistryHelper
{
    public class StarfleetRegistry
    {
        private const string COMPANY_KEY = "Quavovik";
        private const string VISIOSCAN_KEY = "VisioscanSet";
        private const string RODCONFIG_KEY = "RodConfig";
        private const string SETTINGS_CONFIRM_KEY = "SettingsConfirm";
        private const string SETTINGS_CONFIRM_VALUE = "DisplayConfirmPanel";
        private const string LANGUAGE_KEY = "Language";
        private const string LOCALE_KEY = "Locale";
        private const string THEME_KEY = "Theme";
        private const string LANGUAGECODE_VALUE = "Code";
        private const string THEME_VALUE = "CurrentTheme";

        private const string APP_KEY = "VisioscanSet";

        public static void SetAppLanguage(string language)
        {
            using RegistryKey key = GetLanguageMainKey();
            // The string is stored as a registry string value named by LANGUAGECODE_VALUE, under
            // Language and then Locale.
            key.SetValue(LANGUAGECODE_VALUE, language);
        }

        public static void SetTheme(int theme)
        {
            using RegistryKey key = GetThemeMainKey();
            // An int is stored as a DWORD value, which GetTheme reads back through ToString and
            // int.Parse.
            key.SetValue(THEME_VALUE, theme);
        }

        public static string GetAppLanguage()
        {
            var assemblyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // A langue.txt file next to the assembly works as a one-time override. Its text, trimmed,
            // becomes the stored language and the confirmation flag is set to true. The file is
            // then deleted, so later calls read only the registry.
            if (File.Exists(assemblyLocation + "\\langue.txt"))
            {
                SetAppLanguage(File.ReadAllText(assemblyLocation + "\\langue.txt").Trim());
                SetSettingsConfirm(true);
                File.Delete(assemblyLocation + "\\langue.txt");
            }

            using RegistryKey key = GetLanguageMainKey();
            object o = key.GetValue(LANGUAGECODE_VALUE);
            string code = "en-us";
            if (o != null)
            {
                code = o.ToString();
            }

            return code;
        }

        public static void CleanRegistry()
        {
            var keySoftware = Registry.CurrentUser.OpenSubKey("SOFTWARE", true);
            var keyCo = keySoftware.OpenSubKey(COMPANY_KEY, true);
            keySoftware.Close();
            if (keyCo != null)
            {
                // Removes the whole VISIOSCAN_KEY subtree, including the language, theme and
                // confirmation values. Later reads then fall back to their defaults, and the
                // helpers recreate the keys.
                keyCo.DeleteSubKeyTree(VISIOSCAN_KEY, false);
                keyCo.Close();
            }
        }

        private static RegistryKey GetMainKey()
        {
            RegistryKey rootRegKey;
            RegistryKey regKey;
            rootRegKey = Registry.CurrentUser.OpenSubKey("SOFTWARE", true);
            if (rootRegKey == null)
            {
                rootRegKey = Registry.CurrentUser.CreateSubKey("SOFTWARE", true);
            }

            // Each level is opened for writing if it exists and created otherwise. The key
            // returned is the deepest one, reached through SOFTWARE, COMPANY_KEY and
            // VISIOSCAN_KEY.
            regKey = rootRegKey.OpenSubKey(COMPANY_KEY, true);
            var parentKey = rootRegKey;
            if (regKey == null)
            {
                rootRegKey = rootRegKey.CreateSubKey(COMPANY_KEY, true);
            }
            else
            {
                rootRegKey = regKey;
            }
            parentKey.Close();

            regKey = rootRegKey.OpenSubKey(VISIOSCAN_KEY, true);
            parentKey = rootRegKey;
            if (regKey == null)
            {
                rootRegKey = rootRegKey.CreateSubKey(VISIOSCAN_KEY, true);
            }
            else
            {
                rootRegKey = regKey;
            }
            parentKey.Close();

            return rootRegKey;
        }

        private static RegistryKey GetThemeMainKey()
        {
            RegistryKey rootRegKey = GetMainKey();
            RegistryKey regKey = rootRegKey.OpenSubKey(THEME_KEY, true);
            var parentKey = rootRegKey;
            if (regKey == null)
            {
                rootRegKey = rootRegKey.CreateSubKey(THEME_KEY, true);
            }
            else
            {
                rootRegKey = regKey;
            }
            parentKey.Close();

            return rootRegKey;
        }

        private static RegistryKey GetLanguageMainKey()
        {
            RegistryKey rootRegKey = GetMainKey();
            RegistryKey regKey = rootRegKey.OpenSubKey(LANGUAGE_KEY, true);
            var parentKey = rootRegKey;
            if (regKey == null)
            {
                rootRegKey = rootRegKey.CreateSubKey(LANGUAGE_KEY, true);
            }
            else
            {
                rootRegKey = regKey;
            }
            parentKey.Close();

            // Language values sit one level deeper than the other settings, under Language and
            // then Locale.
            regKey = rootRegKey.OpenSubKey(LOCALE_KEY, true);
            parentKey = rootRegKey;
            if (regKey == null)
            {
                rootRegKey = rootRegKey.CreateSubKey(LOCALE_KEY, true);
            }
            else
            {
                rootRegKey = regKey;
            }
            parentKey.Close();

            return rootRegKey;
        }

        private static RegistryKey GetSettingsConfirmMainKey()
        {
            RegistryKey rootRegKey = GetMainKey();
            RegistryKey regKey = rootRegKey.OpenSubKey(SETTINGS_CONFIRM_KEY, true);
            var parentKey = rootRegKey;
            if (regKey == null)
            {
                rootRegKey = rootRegKey.CreateSubKey(SETTINGS_CONFIRM_KEY, true);
            }
            else
            {
                rootRegKey = regKey;
            }
            parentKey.Close();

            return rootRegKey;
        }

        public static void SetSettingsConfirm(bool value)
        {
            using RegistryKey key = GetSettingsConfirmMainKey();
            // A bool is not an int, so the registry stores it as the string True or False, which
            // GetSettingsConfirm turns back into a bool with bool.Parse.
            key.SetValue(SETTINGS_CONFIRM_VALUE, value);
        }

        public static bool GetSettingsConfirm()
        {
            using RegistryKey key = GetSettingsConfirmMainKey();
            object o = key.GetValue(SETTINGS_CONFIRM_VALUE);
            // A missing value means true, so the setting is on by default. A stored string other
            // than True or False makes bool.Parse throw.
            return o == null || bool.Parse(o.ToString());
        }

        public static int GetTheme()
        {
            using RegistryKey key = GetThemeMainKey();
            object o = key.GetValue(THEME_VALUE);
            if (o != null)
            {
                return int.Parse(o.ToString());
            }

            return 0;
        }
    }
}
