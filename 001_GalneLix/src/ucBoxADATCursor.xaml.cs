/*
 * Code-behind for the ucBoxAdatCursor control: the constructor only loads its XAML content, adding
 * nothing to ucBase.
 */
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using System.Xml.XPath;
using System.Xml.Xsl;
using Seltefen;
using Seltefen.Common;
using Seltefen.Priv;


namespace GalneLix
{  /// <summary>
   /// Interaction logic for ucBoxADATCursor.xaml
   /// </summary>
    public partial class ucBoxAdatCursor : ucBase
    {
        public ucBoxAdatCursor()
        {
            InitializeComponent();
        }
    }
}
