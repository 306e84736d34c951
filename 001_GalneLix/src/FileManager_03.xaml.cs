/*
 * Code-behind for a ViewBase view that loads its XAML and sets the shared StaticInfo.HideCockpit
 * flag.
 */
using Seltefen;
using Seltefen.Common;
using GalneLix;
using System.Windows;
using System.Windows.Controls;


namespace GalneLix
{
    public partial class FileManager_03 : ViewBase
    {

        public FileManager_03()
        {
            InitializeComponent();
            // Static flag, so it stays true after this view has been built.
            StaticInfo.HideCockpit = true;
         }

    }
}
