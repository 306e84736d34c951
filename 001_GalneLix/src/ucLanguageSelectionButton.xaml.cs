/*
 * User control that wraps a translated button and turns its click into a language menu. On first
 * load it fills the button's context menu with one entry per available dictionary. Each entry
 * shows the dictionary's name and image and carries a LANGUAGE command parameter, and clicking the
 * button opens that menu below it.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ucLanguageSelectionButton.xaml
    /// </summary>
    public partial class ucLanguageSelectionButton : UserControl
    {
        public ucLanguageSelectionButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes straight through to the inner button's translation code, so the label key lives
        /// on mainBTN.
        /// </summary>
        public string IDTranslation
        {
            get
            {
                return mainBTN.TradCode;
            }
            set
            {
                mainBTN.TradCode = value;
            }
        }

        bool loaded = false;
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The guard makes setup run once, even if Loaded fires again when the control is
            // re-added to the visual tree. As a result the click handler is subscribed only once
            // and the menu is not rebuilt. In the designer the flag is still set before returning.
            if (!loaded)
            {
                loaded = true;

                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }
                mainBTN.OnBtnClick += Button_Click;
                // Any items declared in XAML are removed before the dictionary entries are added.
                mainBTN.ContextMenu.Items.Clear();
                for (int i = 0; i < Seltefen.Priv.Dispaccio.Instance.DictionarList.Count; i++)
                {
                    BitmapImage src = null;
                    // An entry with a null or empty image name falls back to Diz_Unk.png. Images
                    // load as pack resources from the Img folder of the running assembly.
                    string imgname = string.IsNullOrEmpty(Seltefen.Priv.Dispaccio.Instance.DictionarList[i].ImgName) ? "Diz_Unk.png" : Seltefen.Priv.Dispaccio.Instance.DictionarList[i].ImgName;
                    string assname = Assembly.GetExecutingAssembly().GetName().Name;
                    src = new BitmapImage(new Uri("pack://application:,,,/" + assname + ";component/Img/" + imgname));
                    // The command parameter is LANGUAGE=#= followed by the dictionary code, e.g.
                    // code IT gives LANGUAGE=#=IT.
                    MenuItem currItem = new MenuItem()
                    {
                        Header = Seltefen.Priv.Dispaccio.Instance.DictionarList[i].Name,
                        CommandParameter = "LANGUAGE=#=" + Seltefen.Priv.Dispaccio.Instance.DictionarList[i].CodDictionar,
                        Icon = new System.Windows.Controls.Image { Source = src, Height = 50 }
                    };
                    // Command binds to the btnCommand path on the menu item's DataContext.
                    currItem.SetBinding(ButtonBase.CommandProperty, "btnCommand");

                    mainBTN.ContextMenu.Items.Add(currItem);
                }
            }
        }

        private void Button_Click(object sender, EventArgs e)
        {
            // Explicit placement against mainBTN opens the menu under the button rather than at
            // the mouse pointer, where a context menu opens by default.
            mainBTN.ContextMenu.IsEnabled = true;
            mainBTN.ContextMenu.PlacementTarget = mainBTN;
            mainBTN.ContextMenu.Placement = PlacementMode.Bottom;
            mainBTN.ContextMenu.IsOpen = true;
        }
    }
}
