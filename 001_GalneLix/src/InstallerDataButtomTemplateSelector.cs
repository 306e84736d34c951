/*
 * Builds a template for each data row: a button showing a 15-by-15 reload image, with its command
 * taken from the view model's btnCommand and a parameter that carries the row's first column
 * value.
 */
using System.Data;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System;
using Seltefen.Priv;
using System.Timers;

namespace GalneLix
{
    public class InstallerDataButtomTemplateSelector : BaseDataTemplateSelector
    {
        public InstallerDataButtomTemplateSelector()
        {

        }
        /// <summary>
        /// Items that are not DataRowView, null included, make the `as` cast yield null, so no
        /// template is returned for them.
        /// </summary>
        public override DataTemplate SelectTemplate(Object inItem, DependencyObject inContainer)
        {

            System.Data.DataRowView dr = inItem as System.Data.DataRowView;
            // The first column is turned into text, so a row whose column 0 holds 42 gives the
            // parameter "FUNC=#=InfoInstallerReset#42".
            if (dr != null)
                return CreateRectangleDataTemplate(dr[0].ToString());
            return null;
        }
        /// <summary>
        /// Each call builds a new template and loads the image again.
        /// </summary>
        public static DataTemplate CreateRectangleDataTemplate(string val)
        {
            // Create DataTemplate
            FrameworkElementFactory rectElementFactory = new FrameworkElementFactory(typeof(Button));
            rectElementFactory.SetValue(Button.IsTabStopProperty, false);
            string AssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            // The assembly name is read at run time, so this pack URI finds Img/reload.png among
            // the running assembly's resources.
            BitmapImage logo = new BitmapImage(new Uri("pack://application:,,,/" + AssemblyName + ";component/Img/reload.png"));
            ImageBrush myBrush = new ImageBrush();
            myBrush.ImageSource = logo;
            myBrush.Stretch = Stretch.Uniform;

            Binding binding = new Binding("btnCommand");
            // Setting the source binds the command to this view model instance, not to the row's
            // data context.
            binding.Source = Dispaccio.Instance.ViewModelOneInstance;
            rectElementFactory.SetBinding(Button.CommandProperty, binding);
            rectElementFactory.SetValue(Button.CommandParameterProperty, "FUNC=#=InfoInstallerReset#" + val);


            // The same value serves as both width and height, so the image is square.
            double unit = 15;

            FrameworkElementFactory imgSourceElementFactory = new FrameworkElementFactory(typeof(Image));
            imgSourceElementFactory.SetValue(Image.SourceProperty, logo);
            imgSourceElementFactory.SetValue(Image.WidthProperty, unit);
            imgSourceElementFactory.SetValue(Image.HeightProperty, unit);
            rectElementFactory.AppendChild(imgSourceElementFactory);

            // Set the visual tree of the data template
            DataTemplate producttemplate = new DataTemplate();
            producttemplate.VisualTree = rectElementFactory;
            return producttemplate;
        }
    }
}
