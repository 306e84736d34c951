/*
 * Declares a gcBase-derived control with no behaviour of its own; everything it shows comes from
 * its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using Seltefen;
using GalneLix;
using static Seltefen.Priv.Dispaccio;
using Seltefen.Priv;
using System.Collections.Concurrent;
using System.Windows.Threading;
using System.Security.Policy;
using static GalneLix.gcBase;
using System.Reflection.Emit;
using System.Windows.Controls.Primitives;
using System.Media;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for EmptyGroup.xaml
    /// </summary>
    public partial class EmptyGroup : gcBase
    {
        public EmptyGroup() : base()
        {
            // Builds the named elements from the markup after base construction.
            InitializeComponent();
        }
    }
}
