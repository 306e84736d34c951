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
    /// ParaList_Test.xaml 的交互逻辑
    /// </summary>
    public partial class ParaList_Test 
    {
       public ParaList_Test()
        {
            InitializeComponent();
        }
    }
}
