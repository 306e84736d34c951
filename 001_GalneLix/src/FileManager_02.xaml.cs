/*
 * Code-behind for a ViewBase view whose constructor only loads the XAML-defined layout.
 */
using Seltefen;
using Seltefen.Common;
using GalneLix;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    public partial class FileManager_02 : ViewBase
    {
        public FileManager_02()
        {
            InitializeComponent();
        }
    }
}
