/*
 * Fills the grid panel with one button per entry of Dispaccio.Instance.DictionarList, in rows of
 * at most eight. Each button shows the entry's name and image, carries "LANGUAGE=#=" followed by
 * the entry's code as its command argument, and is marked AlwaysEnabled. The layout is built only
 * on the first Loaded event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucLanguageSelection.xaml
    /// </summary>
    public partial class ucLanguageSelection : UserControl
    {
        private bool loaded = false;

        public ucLanguageSelection()
        {
            this.InitializeComponent();
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                this.loaded = true;

                int NumberOfColumns = 8;

                // Children and definitions are cleared so the grid is rebuilt from the list alone.
                panel.Children.RemoveRange(0, panel.Children.Count);
                panel.ColumnDefinitions.Clear();
                panel.RowDefinitions.Clear();

                var count = Dispaccio.Instance.DictionarList.Count;
                // Row count rounds up: 10 entries over 8 columns gives ceil(1.25) = 2 rows. With 0
                // entries there are no rows, no columns and no buttons.
                int numberOfLines = (int)Math.Ceiling((decimal)count / (decimal)NumberOfColumns);
                for (int line = 0; line < numberOfLines; line++)
                {
                    var row = new RowDefinition();
                    panel.RowDefinitions.Add(row);
                }

                // With fewer than eight entries the grid narrows, so 3 entries give 3 columns.
                int countRow = NumberOfColumns;
                if (count < countRow)
                    countRow = count;

                for (int i = 0; i < countRow; i++)
                {
                    ColumnDefinition col = new ColumnDefinition();
                    panel.ColumnDefinitions.Add(col);
                }

                for (int i = 0; i < count; i++)
                {
                    ucPulsanteImgSopra uc = new ucPulsanteImgSopra();
                    uc.Margin = new Thickness(5);


                    uc.Text = Dispaccio.Instance.DictionarList[i].Name;
                    // Entries with no image name fall back to "Diz_Unk.png".
                    uc.ImgName = string.IsNullOrEmpty(Dispaccio.Instance.DictionarList[i].ImgName)
                                  ? "Diz_Unk.png"
                                  : Dispaccio.Instance.DictionarList[i].ImgName;
                    uc.CommandArgs = "LANGUAGE=#=" + Dispaccio.Instance.DictionarList[i].CodDictionar;
                    uc.AlwaysEnabled = true;

                    panel.Children.Add(uc);

                    // Entries are placed row by row: entry 9 goes to row 9 / 8 = 1 and column 9 -
                    // 8 = 1.
                    int row = i / NumberOfColumns;
                    Grid.SetRow(uc, row);

                    int column = i - (row * NumberOfColumns);
                    Grid.SetColumn(uc, column);
                }
            }
        }
    }
}
