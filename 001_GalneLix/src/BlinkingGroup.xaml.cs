/*
 * Repaints a status border with a brush taken from a shared view model every half second while the
 * control is visible. Becoming visible creates a thread-pool timer. Each tick pauses the timer,
 * sets the border background on the UI thread, flips a flag and rearms the timer. Becoming hidden
 * disposes the timer and clears the field.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Seltefen;
using GalneLix;
using System.ComponentModel;
using System.Threading;
using System.Windows.Media;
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
    /// Interaction logic for BlinkingGroup.xaml
    /// </summary>
    public partial class BlinkingGroup : gcBase
    {
        private BrushNameToBrushConverter bbc = new BrushNameToBrushConverter();
        Boolean isWhite = true;
        public BlinkingGroup() : base()
        {
            InitializeComponent();
        }

        private System.Threading.Timer TTim;

        /// <summary>
        /// Runs on a thread-pool thread. The timer is paused first so that a busy UI thread cannot
        /// pile up overlapping ticks. An ObjectDisposedException is ignored because the visibility
        /// handler may dispose the timer at the same moment.
        /// </summary>
        private void CheckStatus(Object stateInfo)
        {
            var timer = TTim;
            if (timer != null) { try { timer.Change(Timeout.Infinite, Timeout.Infinite); } catch (ObjectDisposedException) { } }
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                if (isWhite)
                {
                    StatusBorder.Background = (Brush)bbc.Convert(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYSTEP_EX.Brush, null, null, null);
                }
                else
                {
                    StatusBorder.Background = (Brush)bbc.Convert(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYSTEP_EX.Brush, null, null, null);
                }
                isWhite = !isWhite;
                // TTim is read again here: if the control was hidden during the update, it is null
                // and the timer is not rearmed.
                if (TTim != null) { TTim.Change(500, 500); }
            }));
        }

        private void gcBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) { return; }
            if ((Boolean)e.NewValue)
            {
                // The first tick comes after 500 ms, then one every 500 ms until CheckStatus
                // pauses it.
                TTim = new System.Threading.Timer(CheckStatus, null, 500, 500);
            }
            else
            {
                TTim.Dispose();
                TTim = null;
            }
        }
    }
}
