/*
 * Code-behind for a WPF view that builds its XAML content and then sets the shared
 * StaticInfo.AskForSave flag.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Interop;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// ParaList_03.xaml 的交互逻辑
    /// </summary>
    public partial class ParaList_03 
    {
        public ParaList_03()
        {
            InitializeComponent();
            
            // Set on every construction, after the layout is built.
            StaticInfo.AskForSave = true;
        }
    }
}
