/*
 * View code-behind that only loads its XAML-defined content when constructed.
 */
namespace GalneLix {
    public partial class SensorList_04 : ViewBase {
        public SensorList_04() {
            InitializeComponent();
        }
    }
}
