/*
 * Language button that, on its first load, fills its context menu with one item per entry in the
 * dictionary list. Each item shows the language name and a flag image, and binds to btnCommand
 * with a LANGUAGE parameter. A click on the button opens that menu below it.
 */
using Seltefen;
using Seltefen.Common;
using Seltefen.Priv;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ucLanguageSelectionButton_03.xaml
    /// </summary>
    public partial class ucLanguageSelectionButton_03 : ucBase
    {
        public ucLanguageSelectionButton_03()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The translation code is forwarded to the inner button, so setting it here changes the
        /// button's caption.
        /// </summary>
        public string IDTranslation { get => mainBTN.TradCode; set => mainBTN.TradCode = value; }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The loaded flag makes the menu building and the handler subscription run once, even
            // if Loaded fires again. Without it, every reload would add another click handler.
            if (!loaded)
            {
                loaded = true;
                mainBTN.TextColor = this.TextColor;
                // TextColor is copied before this check, so the designer still shows the colour.
                if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this)) { return; }

                mainBTN.OnBtnClick += new EventHandler(Button_Click);
                // Any items defined in markup are removed, so the menu holds only the generated
                // languages.
                mainBTN.ContextMenu.Items.Clear();
                for (int i = 0; i < Dispaccio.Instance.DictionarList.Count; i++)
                {
                    BitmapImage LogoImg = null;

                    // A dictionary entry with a null or empty ImgName falls back to Diz_Unk.png.
                    string imgName = String.IsNullOrEmpty(Dispaccio.Instance.DictionarList[i].ImgName) ? "Diz_Unk.png" : Dispaccio.Instance.DictionarList[i].ImgName;
                    string ProjectName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                    LogoImg = new BitmapImage(new Uri(@"pack://application:,,,/" + ProjectName + ";component/Img/" + imgName));

                    // For the code IT, the command parameter becomes LANGUAGE=#=IT.
                    MenuItem MI = new MenuItem()
                    {
                        Header = Dispaccio.Instance.DictionarList[i].Name,
                        CommandParameter = "LANGUAGE=#=" + Dispaccio.Instance.DictionarList[i].CodDictionar,
                        Icon = new Image()
                        {
                            Source = LogoImg,
                            Height = 50
                        },
                    };
                    // The path btnCommand is resolved against the menu item's DataContext.
                    MI.SetBinding(MenuItem.CommandProperty, "btnCommand");
                    mainBTN.ContextMenu.Items.Add(MI);
                }
            }
        }

        /// <summary>
        /// Re-enables the menu, anchors it to mainBTN and opens it directly beneath the button.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            mainBTN.ContextMenu.IsEnabled = true;
            mainBTN.ContextMenu.PlacementTarget = mainBTN;
            mainBTN.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            mainBTN.ContextMenu.IsOpen = true;
        }
    }
}
