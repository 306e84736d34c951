/*
 * Holds a component's ID, its CodDictionar code, a user level and two state flags.
 */
namespace Seltefen
{
    public class ComponentInfo
    {
        public int ComponentID { get; set; }

        public string CodDictionar { get; set; }

        public EnumUserLevel UserLevel { get; set; }

        public bool IsPopulating { get; set; }

        public bool HasEvent { get; set; }


    }
}
