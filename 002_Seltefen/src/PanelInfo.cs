/*
 * Describes a panel: name, CodDictionar code, user level, height, width and cockpit visibility.
 */
namespace Seltefen
{
    public class PanelInfo
    {
        public string PanelName { get; set; }

        public string CodDictionar { get; set; }

        public EnumUserLevel UserLevel { get; set; }

        public double Height { get; set; }

        public double Width { get; set; }

        public bool CockpitVisible { get; set; }
    }
}
