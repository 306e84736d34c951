/*
 * Code-behind for a WPF view; its constructor only builds the XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Interop;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// ParaList_02.xaml 的交互逻辑
    /// </summary>
    public partial class ParaList_02
    {
        public ParaList_02()
        {
            InitializeComponent();
        }
    }
}
