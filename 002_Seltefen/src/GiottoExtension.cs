/*
 * Describes one colour entry: display ARGB, label, and device code.
 */
namespace Seltefen
{
    public class GiottoExtension
    {
        public string Color { get; set; }
        public string Translation { get; set; }
        public string RealColor { get; set; }
        public int RealColorNumber { get; set; }

    }
}
