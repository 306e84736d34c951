/*
 * Builds a language-selection menu from the shared dictionary list and opens it below the main
 * button when that button is clicked. The menu is filled once, on the first Loaded event. Each
 * entry carries its language code as a command parameter and passes it to a command bound by name.
 */
using Seltefen.Priv;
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
    /// Interaction logic for ucLanguageSelectionButton_02.xaml
    /// </summary>
    public partial class ucLanguageSelectionButton_02 : UserControl
    {
        public ucLanguageSelectionButton_02()
        {
            InitializeComponent();
        }

        #region Override_Methods

        private bool loaded;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control re-enters the visual tree, so this flag stops
            // the click handler from being attached twice and the menu from being rebuilt. The
            // flag is set before the design-mode check, so a designer load also counts as the
            // first load.
            if (!loaded)
            {
                loaded = true;
                if (DesignerProperties.GetIsInDesignMode(this)) { return; }
                this.mainBTN.OnBtnClick += Button_Click;
                this.mainBTN.ContextMenu.Items.Clear();
                for (int i = 0; i < Dispaccio.Instance.DictionarList.Count; i++)
                {
                    string nameImg;
                    // An entry with no image name falls back to Diz_Unk.png, taken from the Img
                    // folder of this assembly.
                    nameImg = string.IsNullOrEmpty(Dispaccio.Instance.DictionarList[i].ImgName) ? "Diz_Unk.png" : Dispaccio.Instance.DictionarList[i].ImgName;

                    string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                    BitmapImage SourceImage = new BitmapImage(new Uri(@"pack://application:,,,/" + assemblyName + ";component/Img/" + nameImg));
                    MenuItem menuItem = new MenuItem
                    {
                        //Use Data Class object because there is the name // msg
                        Header = Dispaccio.Instance.DictionarList[i].Name,
                        CommandParameter = "LANGUAGE" + "=#=" + Dispaccio.Instance.DictionarList[i].CodDictionar,
                        Icon = new Image { Source = SourceImage, Height = 50 }
                    };

                    // Binds the item's Command to a property named btnCommand on its data context,
                    // so a click sends the parameter above to that command.
                    menuItem.SetBinding(Button.CommandProperty, "btnCommand");
                    this.mainBTN.ContextMenu.Items.Add(menuItem);
                }
            }
        }

        void Button_Click(object sender, EventArgs e)
        {
            this.mainBTN.ContextMenu.IsEnabled = true;
            this.mainBTN.ContextMenu.PlacementTarget = this.mainBTN;
            this.mainBTN.ContextMenu.Placement = PlacementMode.Bottom;
            this.mainBTN.ContextMenu.IsOpen = true;
        }
        #endregion Methods
    }
}
