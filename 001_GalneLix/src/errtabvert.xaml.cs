/*
 * Code-behind for a user control whose handler switches the main window's cursor to the wait
 * cursor when ucScope raises its button click; nothing here restores it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ErrTabVert.xaml
    /// </summary>
    public partial class ErrTabVert : UserControl
    {
        public ErrTabVert()
        {
            InitializeComponent();
        }

        private void ucScope_OnBtnClick(object sender, EventArgs e)
        {
            StaticInfo.MainWin.Cursor = System.Windows.Input.Cursors.Wait;
        }
    }
}
