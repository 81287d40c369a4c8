/*
 * Tests that each language the menu (020) offers is the language the program starts in after the
 * restart: the code the menu stores is read back at start into SelectedLanguage, and 019 picks the
 * culture of the string tables from it, whose texts are that language's own.
 */
using System.Collections;
using System.Globalization;
using System.Resources;
using GallaVik.GlobalVariables;
using LanguageSupport.ViewModels;
using Xunit;
using LanguageResources = LanguageSupport.Properties.Resources;

namespace BrateRen.Tests.Menu
{
    public class LanguageMenuTests
    {
        [Fact]
        public void EveryLanguageOfTheMenuSelectsItsCultureAtStart()
        {
            // Menu code (CommandParameter of the Language items) | culture 019 sets.
            var languages = new[,]
            {
                { "en-us", "en" }, { "de-de", "de" }, { "fr-fr", "fr" }, { "it-it", "it" }, { "es-es", "es" },
                { "nl-nl", "nl" }, { "ja-jp", "ja" }, { "ko-kr", "ko" }, { "zh-cn", "zh-CN" }
            };
            string saved = ImperialGlobalVar.SelectedLanguage;
            try
            {
                for (int i = 0; i < languages.GetLength(0); i++)
                {
                    ImperialGlobalVar.SelectedLanguage = languages[i, 0];
                    LanguageSupportViewModel.InitializeCurrentLanguage();
                    Assert.Equal(languages[i, 1], LanguageResources.Culture.Name);
                }
            }
            finally
            {
                ImperialGlobalVar.SelectedLanguage = saved;
                LanguageResources.Culture = null;
            }
        }

        [Fact]
        public void EveryCultureOf019HasItsOwnTextForEveryKey()
        {
            ResourceManager manager = LanguageResources.ResourceManager;
            ResourceSet neutral = manager.GetResourceSet(CultureInfo.InvariantCulture, true, false);
            foreach (string culture in new[] { "de", "fr", "it", "es", "nl", "ja", "ko", "zh-CN" })
            {
                ResourceSet own = manager.GetResourceSet(new CultureInfo(culture), true, false);
                Assert.NotNull(own);
                foreach (DictionaryEntry entry in neutral)
                {
                    Assert.False(string.IsNullOrEmpty(own.GetString((string)entry.Key)), culture + " " + entry.Key);
                }
                Assert.NotEqual(neutral.GetString("MENU_FILE"), own.GetString("MENU_FILE"));
            }
        }
    }
}
