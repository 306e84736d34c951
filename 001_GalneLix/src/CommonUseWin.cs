using Seltefen.Priv;
using Microsoft.Win32;
using System.Windows;

namespace GalneLix
{
    public partial class CommonUseWin : CommonUse
    {
        /// <summary>
        /// Worker thread run while binding to a device.
        /// </summary>
        private System.Threading.Thread ttBinding;
        /// <summary>
        /// Whether a window may currently be opened.
        /// </summary>
        private bool canOpenWin;
    }
}
