/*
 * Base type whose BindingParameters returns null unless a subclass overrides it.
 */
namespace Seltefen
{
    using System.Collections.Generic;
    public class DatagridBase
    {
        public virtual List<string> BindingParameters
        {
            get { return null; }
        }
    }
}
