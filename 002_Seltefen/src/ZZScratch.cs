namespace Seltefen.Models.Rt { public class rtFirmwareManager { } public class rtPressureSensor { } }
namespace Seltefen { public class Scope { } public class PivotList { } public class PidParameterData { } public class BaseNotify : System.ComponentModel.INotifyPropertyChanged { public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged; } }
