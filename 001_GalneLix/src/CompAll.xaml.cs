/*
 * Shows a read-only table of compensation parameters for users at the Taratura level. When the
 * window loads, it builds a DataTable with 57 rows. Each row reads a value and a percentage for
 * four quantities from the view model's named parameters. The table is then bound to grid1, and
 * the window's width is fitted to its content.
 */
using Seltefen;
using Seltefen.Priv;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{ 
    /// <summary>
    /// Logica di interazione per CompAll.xaml
    /// </summary>
    public partial class CompAll : Window
    {
        public CompAll()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the Taratura user level may see these values; any other level closes the
            // window.
            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel != EnumUserLevel.Taratura)
            {
                this.Close();
            }
            
            #region

            // Columns are added without a type, so every cell holds text.
            DataTable tblDatos = new DataTable();
            // NRiga holds the row index as text. The same index is the suffix of every parameter
            // name read for that row.
            tblDatos.Columns.Add("NRiga");

            // T_Acqua
            tblDatos.Columns.Add("x");
            tblDatos.Columns.Add("T_Rid_°C");
            tblDatos.Columns.Add("T_Rid_%");

            // T_GAS
            tblDatos.Columns.Add("xx");
            tblDatos.Columns.Add("T_GAS_C");
            tblDatos.Columns.Add("T_GAS_%");

            // P_GAS
            tblDatos.Columns.Add("xxx");
            tblDatos.Columns.Add("P_GAS_mBar");
            tblDatos.Columns.Add("P_GAS_%");

            // P_Multi
            tblDatos.Columns.Add("xxxx");
            tblDatos.Columns.Add("P_Multi_mBar");
            tblDatos.Columns.Add("P_Multi_%");

            // Rows 0 through 56 are filled, and each parameter name is a prefix plus the index.
            // For example, row 3 reads COMP_TEMP_GAS_VAL_3 and COMP_TEMP_GAS_PERC_3.
            for (int i = 0; i < 57; i++)
            {
                // The argument order must match the column order: the index, then for each
                // quantity a single-space spacer, its VAL parameter and its PERC parameter.
                tblDatos.Rows.Add(i.ToString(), " ",
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_TEMP_ACQUA_VAL_" + i.ToString()).Value.ToString(),
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_TEMP_ACQUA_PERC_" + i.ToString()).Value.ToString(),
                    " ",
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_TEMP_GAS_VAL_" + i.ToString()).Value.ToString(),
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_TEMP_GAS_PERC_" + i.ToString()).Value.ToString(),
                    " ",
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_PRESS_GAS_VAL_" + i.ToString()).Value.ToString(),
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_PRESS_GAS_PERC_" + i.ToString()).Value.ToString(),
                    " ",
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_MULTIAIR_VAL_" + i.ToString()).Value.ToString(),
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_MULTIAIR_PERC_" + i.ToString()).Value.ToString()
                );
            }
            // The grid shows the table through its DefaultView.
            grid1.ItemsSource = tblDatos.DefaultView;

            #endregion

            // Only the width follows the grid's content; the height stays as set.
            this.SizeToContent = SizeToContent.Width;
        }

    }
}
