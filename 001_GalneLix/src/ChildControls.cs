/*
 * Walks a WPF visual tree depth-first, collects every descendant of a parent into a flat list, and
 * filters that list by FrameworkElement.Name. GetChildren resets the lstChildren field and lets
 * the recursive GetChildControls fill it, so both name lookups rebuild the whole list on each
 * call.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace GalneLix
{
    class ChildControls
    {

        private List<object> lstChildren;
        public List<object> GetChildren(Visual p_vParent, int p_nLevel)
        {
            lstChildren = new List<object>();

            // A null parent gives an empty list.
            if (p_vParent != null)
            {
                GetChildControls(p_vParent, p_nLevel);
            }

            return lstChildren;
        }

        /// <summary>
        /// Pre-order: each child is added before its own descendants, and the starting parent
        /// itself is not included.
        /// </summary>
        private void GetChildControls(Visual p_vParent, int p_nLevel)
        {
            int nChildrenCount = VisualTreeHelper.GetChildrenCount(p_vParent);

            for (int childIndex = 0; childIndex <= nChildrenCount - 1; childIndex++)
            {
                // An exception on one child skips the rest of that child's work, and the loop
                // continues with the next sibling.
                try
                {
                    Visual v = (Visual)VisualTreeHelper.GetChild(p_vParent, childIndex);
                    lstChildren.Add(v);

                    if (VisualTreeHelper.GetChildrenCount(v) > 0)
                    {
                        GetChildControls(v, p_nLevel + 1);
                    }
                }
                catch (System.Exception) { }
            }
        }

        /// <summary>
        /// Returns the first match in traversal order, or null when nothing matches; visuals that
        /// are not FrameworkElements are ignored.
        /// </summary>
        public object GetChildControlByName(Visual _parent, string name)
        {
            object _reqControl = null;
            foreach (var item in GetChildren(_parent, 10))
            {
                FrameworkElement f = item as FrameworkElement;
                if (f != null)
                {
                    try
                    {
                        if (f.Name == name)
                        {
                            _reqControl = item;
                            break;
                        }
                    }
                    catch
                    { }
                }
            }
            return _reqControl;
        }

        /// <summary>
        /// Collects every match, and returns an empty list rather than null when none match.
        /// </summary>
        public List<object> GetChildControlsByName(Visual _parent, string name)
        {
            List<object> _reqControl = new List<object>();
            foreach (var item in GetChildren(_parent, 10))
            {
                if (item is FrameworkElement f)
                {
                    try
                    {
                        if (f.Name == name)
                        {
                            _reqControl.Add(item);
                        }
                    }
                    catch
                    { }
                }
            }
            return _reqControl;
        }
    }
}
