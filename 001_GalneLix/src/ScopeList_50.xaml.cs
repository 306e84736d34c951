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
    /// ScopeList_50.xaml 的交互逻辑
    /// </summary>
    public partial class ScopeList_50
    {
        public ScopeList_50()
        {
            InitializeComponent();

        }
    }
}
