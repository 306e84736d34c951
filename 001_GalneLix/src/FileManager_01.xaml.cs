using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for FileManager_01.xaml
    /// </summary>
    public partial class FileManager_01 : ViewBase
    {
        /// <summary>
        /// Empty file manager view whose layout is set in markup.
        /// </summary>
        public FileManager_01()
        {
            InitializeComponent();
        }
    }
}
