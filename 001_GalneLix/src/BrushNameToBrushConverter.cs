/*
 * Turns a name into a frozen brush in fixed steps: an optional "_HorizontalLines" suffix is cut
 * off and remembered, the rest is looked up in the program's own table, then passed to WPF's
 * ColorConverter, and any failure ends as transparent. The suffix chooses a striped gradient
 * brush; without it the result is a solid brush. A new brush is built on every call, and
 * ConvertBack gives nothing back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace GalneLix
{
    /// <summary>
    /// A brush name of the program ("RossoAcceso", "ColorExpert", "MapCarburationValoreAlto", ...)
    /// or a WPF colour name or "#AARRGGBB" text to a frozen brush. A name ending in
    /// "_HorizontalLines" gives its colour crossed by thin grey horizontal lines. An unknown name
    /// gives a transparent brush.
    /// </summary>
    public class BrushNameToBrushConverter : IValueConverter
    {
        private const string HorizontalLines = "_HorizontalLines";

        /// <summary>
        /// Checked before ColorConverter, with the dictionary's default case-sensitive comparer, so
        /// a program name must match its case exactly to be found here.
        /// </summary>
        private static readonly Dictionary<string, Color> colori = new Dictionary<string, Color>
        {
            { "RossoAcceso", Colors.Red },
            { "RossoLight", Color.FromRgb(0xFF, 0xB0, 0xB0) },
            { "VerdeAcceso", Colors.Lime },
            { "VerdeLight", Color.FromRgb(0xB0, 0xFF, 0xB0) },
            { "GialloAcceso", Colors.Yellow },
            { "Azzurro", Colors.DeepSkyBlue },
            { "AzzurroBinaco", Colors.AliceBlue },
            { "ViolaAcceso", Colors.Violet },
            { "Bianco", Colors.White },
            { "Grigio", Colors.Gray },
            { "GrigioChiaro", Colors.LightGray },
            { "ColorExpert", Colors.LightSalmon },
            { "ColorSuperExpert", Colors.LightGreen },
            { "TextColorExpert", Colors.OrangeRed },
            { "TextColorSuperExpert", Colors.ForestGreen },
            { "DefaultCockpitBG", Colors.Transparent },
            { "DefaultGroupBG", Colors.Transparent },
            { "DefaultLabelBG", Colors.Transparent },
            { "MapCarburationValoreAlto", Colors.Red },
            { "MapCarburationCellaSelezionata", Colors.LightSkyBlue },
            { "MapLineMapCarburationValoreAlto", Colors.Red },
            { "MapLineMapCarburationCellaSelezionata", Colors.LightSkyBlue },
            { "MapContributionValoreAlto", Colors.Red },
            { "MapContributionCellaSelezionata", Colors.LightSkyBlue },
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value becomes an empty name instead of throwing on ToString.
            string nome = value?.ToString() ?? string.Empty;
            bool righe = nome.EndsWith(HorizontalLines);
            if (righe)
            {
                // Example: "VerdeAcceso_HorizontalLines" is 27 characters; cutting the 16 of the
                // suffix leaves "VerdeAcceso", which the table turns into Lime.
                nome = nome.Substring(0, nome.Length - HorizontalLines.Length);
            }

            Color colore;
            if (!colori.TryGetValue(nome, out colore))
            {
                try
                {
                    // ColorConverter reads WPF colour names and "#AARRGGBB" or "#RRGGBB" text; any
                    // name it rejects throws, and the catch below turns that into transparent so a
                    // bad name never breaks the binding.
                    colore = (Color)ColorConverter.ConvertFromString(nome);
                }
                catch
                {
                    colore = Colors.Transparent;
                }
            }

            Brush brush;
            if (righe)
            {
                // Repeats every 4 pixels down the cell: 3 of the colour, 1 of grey.
                brush = new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop(colore, 0),
                    new GradientStop(colore, 0.75),
                    new GradientStop(Colors.Gray, 0.75),
                    new GradientStop(Colors.Gray, 1),
                }, new Point(0, 0), new Point(0, 4))
                {
                    // Absolute mapping makes the end points (0,0) and (0,4) fixed units rather
                    // than fractions of the cell, so the stripe height stays the same whatever the
                    // cell's size, and Repeat tiles that band over the whole height.
                    MappingMode = BrushMappingMode.Absolute,
                    SpreadMethod = GradientSpreadMethod.Repeat
                };
            }
            else
            {
                brush = new SolidColorBrush(colore);
            }
            // Frozen, the brush is read-only and may be shared and used from other threads.
            brush.Freeze();
            return brush;
        }

        /// <summary>
        /// One-way only: a brush is never turned back into a name.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
