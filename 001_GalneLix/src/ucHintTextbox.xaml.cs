using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Entry box for a code: OutText is the text typed, ClearText empties it. The box is
    /// transparent, so a Background set on the control shows through it.
    /// </summary>
    public partial class ucHintTextbox : UserControl
    {
        public ucHintTextbox()
        {
            InitializeComponent();
        }

        public string OutText
        {
            get { return txt.Text; }
        }

        public void ClearText()
        {
            txt.Clear();
        }
    }
}
