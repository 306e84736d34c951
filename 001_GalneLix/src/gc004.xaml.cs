/*
 * Builds a gcBase-derived control from its markup and adds no code of its own.
 */
using System.Windows;
using System.Windows.Controls;
using Seltefen;
using Seltefen.Priv;
namespace GalneLix
{
    public partial class gc004 : gcBase
    {
        public gc004()
        {
            InitializeComponent();
        }
    }
}
