/*
 * Pairs a display string with the colour it should be drawn in.
 */
namespace Seltefen
{
    using System.Drawing;
    using System.Windows;

    public class ComboboxItemDefinition
    {
        public ComboboxItemDefinition(string value)
        {
            Value = value;
            ForegroundColor = Color.Black;
        }

        /// <summary>
        /// The one-argument constructor uses black; this one takes any System.Drawing colour.
        /// </summary>
        public ComboboxItemDefinition(string value, Color foregroundColor)
        {
            Value = value;
            ForegroundColor = foregroundColor;
        }

        #region Public and Overriden Properties
        public string Value { get; set; }

        public Color ForegroundColor { get; set; }
        #endregion

    }
}
