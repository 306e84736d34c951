/*
 * Declares an empty DataTemplateSelector subclass with no selection logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    public class BaseDataTemplateSelector : DataTemplateSelector
    {
        public BaseDataTemplateSelector()
        {

        }
    }
}
