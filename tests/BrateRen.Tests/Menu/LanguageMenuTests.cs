/*
 * Tests that each language the menu (020) offers is the language the program starts in after the
 * restart: the code the menu stores is read back at start into SelectedLanguage, and 019 picks the
 * culture of the string tables from it.
 */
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
    }
}
