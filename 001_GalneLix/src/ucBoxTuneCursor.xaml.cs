/*
 * Code-behind for ucBoxTuneCursor: the constructor only loads the XAML content, and everything
 * else comes from ucBase.
 */
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using System.Xml.XPath;
using System.Xml.Xsl;


namespace GalneLix
{  /// <summary>
   /// Interaction logic for ucBoxTuneCursor.xaml
   /// </summary>
    public partial class ucBoxTuneCursor : ucBase
    {
        public ucBoxTuneCursor()
        {
            InitializeComponent();
        }

    }
}
