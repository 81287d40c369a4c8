using System;
using System.Threading.Tasks;
using Prism.Mvvm;
using GallaVik.GlobalVariables;
using Prism.Regions;
using Prism.Events;
using System.Globalization;

namespace LanguageSupport.ViewModels
{
    public class LanguageSupportViewModel : BindableBase
    {
        private RegionManager _regionManager;
        private IEventAggregator _eventAggregator;

        public LanguageSupportViewModel(IEventAggregator eventAggregator, RegionManager regionManager)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
        }

        public static async void InitializeCurrentLanguageAsync()
        {
            await Task.Run(() => {
                InitializeCurrentLanguage();
            });
        }

        /// <summary>
        /// Resources.Culture is static, so setting it changes every later lookup of this assembly's
        /// text resources, not just one view's.
        /// </summary>
        public static void InitializeCurrentLanguage()
        {
            // The host value is lower-cased first, so "DE-DE" and "de-de" both select German. Any
            // value not listed falls back to English.
            switch (ImperialGlobalVar.SelectedLanguage.ToLowerInvariant())
            {
                case "de-de":
                    Properties.Resources.Culture = new CultureInfo("de");
                    break;
                case "ja-jp":
                    Properties.Resources.Culture = new CultureInfo("ja");
                    break;
                case "ko-kr":
                    Properties.Resources.Culture = new CultureInfo("ko");
                    break;
                case "nl-nl":
                    Properties.Resources.Culture = new CultureInfo("nl");
                    break;
                case "it-it":
                    Properties.Resources.Culture = new CultureInfo("it");
                    break;
                case "es-es":
                    Properties.Resources.Culture = new CultureInfo("es");
                    break;
                case "zh-cn":
                    // Only Chinese keeps its region; the other languages map to neutral cultures
                    // without one.
                    Properties.Resources.Culture = new CultureInfo("zh-CN");
                    break;
                case "fr-fr":
                    Properties.Resources.Culture = new CultureInfo("fr");
                    break;
                default:
                    Properties.Resources.Culture = new CultureInfo("en");
                    break;
            }
        }
    }
}
