/*
 * View code-behind that only loads its XAML-defined content when constructed.
 */
namespace GalneLix {
    public partial class SensorList_03 : ViewBase {
        public SensorList_03() {
            InitializeComponent();
        }
    }
}
