// Stand-in for LiveCharts 0.9 (LiveCharts plus LiveCharts.Wpf), which no package registry serves:
// only the members GalneLix calls. The charts keep their values, axes and sections; they draw nothing.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace LiveCharts.Wpf
{
    /// <summary>
    /// An axis of a chart: its limits, unit, label format, separator and sections.
    /// </summary>
    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty LabelFormatterProperty = DependencyProperty.Register(
            nameof(LabelFormatter), typeof(Func<double, string>), typeof(Axis));

        /// <summary>
        /// NaN (the default) leaves the limit to the data.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(
            nameof(MinValue), typeof(double), typeof(Axis), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(
            nameof(MaxValue), typeof(double), typeof(Axis), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register(
            nameof(Unit), typeof(double), typeof(Axis), new PropertyMetadata(1.0));

        private readonly LogicalChildren children;
        private Separator separator;
        private SectionsCollection sections;

        public Axis()
        {
            children = new LogicalChildren(AddLogicalChild, RemoveLogicalChild);
            ShowLabels = true;
            Sections = new SectionsCollection();
        }

        public bool ShowLabels { get; set; }

        public Func<double, string> LabelFormatter
        {
            get { return (Func<double, string>)GetValue(LabelFormatterProperty); }
            set { SetValue(LabelFormatterProperty, value); }
        }

        public double MinValue
        {
            get { return (double)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public double MaxValue
        {
            get { return (double)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public double Unit
        {
            get { return (double)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }

        public Separator Separator
        {
            get { return separator; }
            set
            {
                separator = value;
                UpdateChildren();
            }
        }

        /// <summary>
        /// Sections and Separator are plain properties here, not dependency properties as in
        /// LiveCharts, so a XAML binding cannot set them. Replacing the collection moves the change
        /// handler to the new one.
        /// </summary>
        public SectionsCollection Sections
        {
            get { return sections; }
            set
            {
                if (sections != null)
                    sections.CollectionChanged -= OnSectionsChanged;
                sections = value;
                if (sections != null)
                    sections.CollectionChanged += OnSectionsChanged;
                UpdateChildren();
            }
        }

        protected override IEnumerator LogicalChildren
        {
            get { return children.GetEnumerator(); }
        }

        private void OnSectionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateChildren();
        }

        private void UpdateChildren()
        {
            children.Update(new object[] { separator }.Concat(sections ?? Enumerable.Empty<object>()));
        }
    }
}
