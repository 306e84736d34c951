/*
 * Code-behind for a tab control whose ucScope button handler only switches the main window, held
 * in StaticInfo.MainWin, to the wait cursor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ErrorTabOri.xaml
    /// </summary>
    public partial class ErrorTabOri : UserControl
    {
        public ErrorTabOri()
        {
            InitializeComponent();
        }


        private void ucScope_OnBtnClick(object sender, EventArgs e)
        {
            StaticInfo.MainWin.Cursor = Cursors.Wait;
        }

    }
}
