/*
 * Builds the splash window shown while the bootstrapper runs. The constructor sets the icon,
 * chooses a loading message from ImperialGlobalVar.SelectedLanguage and applies the Ixmerix name,
 * logo and colors. Because it reads SelectedLanguage, App must set that value before creating this
 * window.
 */
using GallaVik.GlobalVariables;
using BrateRen.Helpers;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BrateRen.Views
{
    /// <summary>
    /// Logique d'interaction pour CustomSplashscreen.xaml
    /// </summary>
    public partial class CustomSplashscreen : Window
    {
        public CustomSplashscreen()
        {
            // Runs before InitializeComponent, so the icon is in place before the XAML content
            // loads.
            AppIconHelper.InitAppIcon(this);
            InitializeComponent();

            // ToLower makes the match ignore case, so "IT-IT" still selects the Italian text. A
            // null SelectedLanguage throws NullReferenceException here.
            switch (ImperialGlobalVar.SelectedLanguage.ToLowerInvariant())
            {
                case "de-de":
                    LoadingTextLabel.Content = "Wird geladen, bitte warten";
                    break;

                case "ko-kr":
                    LoadingTextLabel.Content = "로드 중, 잠시만 기다려주세요 ...";
                    break;

                case "zh-cn":
                    LoadingTextLabel.Content = "正在加载，请稍候";
                    break;

                case "ja-jp":
                    LoadingTextLabel.Content = "読み込み中です。";
                    break;

                case "es-es":
                    LoadingTextLabel.Content = "Cargando, por favor espere";
                    break;

                case "it-it":
                    LoadingTextLabel.Content = "Caricamento in corso, attendere";
                    break;

                case "nl-nl":
                    LoadingTextLabel.Content = "Bezig met laden, even geduld a.u.b";
                    break;

                case "fr-fr":
                    LoadingTextLabel.Content = "Chargement, veuillez patienter";
                    break;

                // Any tag not listed, including a bare code such as "it", gets the English text.
                default:
                    LoadingTextLabel.Content = "Loading, please wait";
                    break;
            }

            // Runs after the XAML has loaded and replaces the declared name, background, logo and
            // text colors.
            InitIxmerixStyle();
        }

        /// <summary>
        /// Sets the same four elements as InitIxmerixStyle, using the general application name and
        /// the other logo and colors.
        /// </summary>
        private void InitMainStyle()
        {
            ApplicationNameLabel.Content = LanguageSupport.Properties.Resources.GENERAL_APPLICATION_NAME;

            // ColorConverter returns object, so the result must be cast to Color before the brush
            // can be built.
            ContentBorder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#202123"));
            LogoPath.Source = new BitmapImage(new Uri("pack://application:,,,/Images/visioscanset.png"));

            ApplicationNameLabel.Foreground = new SolidColorBrush(Colors.White);
            LoadingTextLabel.Foreground = new SolidColorBrush(Colors.White);
        }

        private void InitIxmerixStyle()
        {
            ApplicationNameLabel.Content = LanguageSupport.Properties.Resources.GENERAL_IXMERIX_APPLICATION_NAME;

            ContentBorder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FAFAFA"));
            LogoPath.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Ixmerix/ROD_Red_bg.png"));

            ApplicationNameLabel.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#636465"));
            LoadingTextLabel.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#636465"));

        }
        
    }
}
