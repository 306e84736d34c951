/*
 * Shows the distribution's logo and a picture for the current language. On load it decodes the
 * logo bytes and loads the language picture. Refresh, from IRefresh, queues a new language lookup
 * on the dispatcher, so it can be called from other threads.
 */
using Seltefen.Priv;
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for UCECUinfo_04.xaml
    /// </summary>
    public partial class EcuInfoPanel : UserControl, IRefresh
    {
        public EcuInfoPanel()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            var bi = new BitmapImage();
            using (var stream = new MemoryStream(Dispaccio.Instance.DistributionInUse.Logo))
            {
                bi.BeginInit();
                // OnLoad reads the whole stream during EndInit, which is why the MemoryStream can
                // be disposed right after.
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.StreamSource = stream;
                bi.EndInit();
            };
            LogoImage.Source = bi;
            GetLanguageImage();
        }

        /// <summary>
        /// Aggiorna l'immagine della lingua in uso
        /// </summary>
        public void Refresh()
        {
            _ = this.Dispatcher.BeginInvoke(new Action(() =>
            {
                GetLanguageImage();
            }));
        }

        /// <summary>
        /// Get dall'asm delle imm nelle risorse
        /// </summary>
        private void GetLanguageImage()
        {
            string resourceDirName = Assembly.GetExecutingAssembly().GetName().Name;
            if (!string.IsNullOrEmpty(Dispaccio.Instance.DictionarInUse.ImgName))
            {
                // Builds a pack URI into this assembly's Img folder; an empty ImgName or a failed
                // load leaves the previous picture in place.
                Uri url = new Uri(@"pack://application:,,,/" + resourceDirName + @";component/Img/" + Dispaccio.Instance.DictionarInUse.ImgName);
                try
                {
                    lng.Source = new BitmapImage(url);
                }
                catch { }
            }
        }
    }
}
