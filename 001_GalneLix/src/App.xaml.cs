using System.Windows;

// Default styles (ViewBase's) are in Themes/Generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace GalneLix
{
    /// <summary>
    /// The program's start: opens StartScreen, which builds the main window on its worker thread;
    /// the program ends when the main window (MainW, once it exists) closes.
    /// </summary>
    public partial class App : Application
    {
    }
}
