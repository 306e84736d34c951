/*
 * Code-behind for a user control whose constructor only loads its markup through
 * InitializeComponent, with no logic of its own.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using GalneLix;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ParaTabVert.xaml
    /// </summary>
    public partial class ParaTabVert : UserControl
    {
        public ParaTabVert()
        {
            InitializeComponent();
        }
    }
}
