/*
 * Works as a one-shot help launcher: its constructor shows a PDF picker, opens the chosen file
 * with its associated program, resets the main window's cursor and closes itself.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using Seltefen;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per DocList_01.xaml
    /// </summary>
    public partial class DocList_01 : Window
    {
        public DocList_01()
        {
            InitializeComponent();
            OpenFileDialog _ReadSdBase = new OpenFileDialog();
            // Falls back to the application folder when there is no Help subfolder.
            if (Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "Help\\"))
            {
                _ReadSdBase.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory + "Help\\";
            }
            else
            {
                _ReadSdBase.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory;
            }
            _ReadSdBase.Filter = "Help|*.pdf";
            if (_ReadSdBase.ShowDialog() == true)
            {
                // UseShellExecute lets the shell pick the program registered for the file.
                // Cancelling the dialog skips this step.
                Process.Start(new ProcessStartInfo(_ReadSdBase.FileName) { UseShellExecute = true });
            }
            // Runs whether or not a file was chosen.
            StaticInfo.MainWin.Cursor = Cursors.Arrow;
            this.Close();
        }
    }
}
