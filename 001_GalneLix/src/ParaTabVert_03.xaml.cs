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
    /// ParaTabVert_03.xaml 的交互逻辑
    /// </summary>
    public partial class ParaTabVert_03 
    {
       public ParaTabVert_03()
        {
            InitializeComponent();
    
        }
    }
}
