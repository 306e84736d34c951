/*
 * Picks the WPF cell template for a data grid row that shows an action or error status. The row's
 * first column gives a code, which may be remapped through the error-code table, and the chosen
 * column gives a boolean status. CreateRectangleDataTemplate then builds one of two things. It is
 * either a button bound to the shared view model's btnCommand, with a command parameter that
 * carries the code, or a bare icon when the current distribution and user level forbid the action.
 * The icon is ok.png for a true status and no.png for a false one, loaded as a pack resource from
 * the executing assembly.
 */
using Seltefen.Common;
using GalneLix;
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GalneLix
{
    public class ActionDataTemplateSelector : BaseDataTemplateSelector
    {
        /// <summary>
        /// Index of the row column read as the boolean status; it also picks the command parameter
        /// prefix, where 4 gives ErrorPassBenz and any other value gives ErrorAct.
        /// </summary>
        private int ColToUseAsData;
        public ActionDataTemplateSelector(int colToUseAsData)
        {
            ColToUseAsData = colToUseAsData;
        }

        public override System.Windows.DataTemplate SelectTemplate(object inItem, System.Windows.DependencyObject inContainer)
        {
            DataRowView rowView = inItem as DataRowView;
            if (rowView != null)
            {
                // The code always comes from column 0, whichever column supplies the status.
                string cod = rowView[0].ToString();
                if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UseErrorCodeTable)
                {
                    Shared sh = new Shared();
                    // Looks up the table entry whose Value equals the raw code and formats its Key
                    // with two digits, so a key of 9 becomes "09".
                    cod = sh.GetErrorCodesTab().FirstOrDefault(x => x.Value == cod).Key.ToString("00");
                }


                return CreateRectangleDataTemplate(cod, ColToUseAsData, SELTEFENConvert.ToBoolean(rowView[ColToUseAsData]));
            }
            // Items that are not a DataRowView get no template from this selector.
            return null;
        }

        /// <summary>
        /// Static, so a template can be built without a selector instance.
        /// </summary>
        public static System.Windows.DataTemplate CreateRectangleDataTemplate(string cod, int colToUseAsData, bool status)
        {
            FrameworkElementFactory factory = new FrameworkElementFactory(typeof(Button));



            string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            // The pack URI points into the executing assembly's resources; a false status switches
            // it to no.png.
            Uri theUri = new Uri("pack://application:,,,/" + assemblyName + ";component/" + "Img/ok.png");
            if (!status)
                theUri = new Uri("pack://application:,,,/" + assemblyName + ";component/" + "Img/no.png");
            BitmapImage bm = new BitmapImage(theUri);
            ImageBrush theBrush = new ImageBrush() { ImageSource = bm, Stretch = Stretch.Uniform };
            // Every generated button binds its Command to the same btnCommand on the shared view
            // model instance, so only the parameter tells the rows apart.
            System.Windows.Data.Binding mybinding = new System.Windows.Data.Binding("btnCommand")
            {
                Source = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance
            };

            // Keeps keyboard Tab navigation from stopping on every grid button.
            factory.SetValue(Button.IsTabStopProperty, false);
            factory.SetBinding(Button.CommandProperty, mybinding);
            // The code is appended after the last '#': with column 3 and code "12" the parameter
            // is "FUNC=#=ErrorAct#12".
            if (colToUseAsData == 4)
            { factory.SetValue(Button.CommandParameterProperty, "FUNC=#=ErrorPassBenz#" + cod); }
            else
            { factory.SetValue(Button.CommandParameterProperty, "FUNC=#=ErrorAct#" + cod); }

             double dimIcon = 15;
            // The same image factory serves either as the button's child or as the whole template
            // on its own.
            FrameworkElementFactory theIcon = new FrameworkElementFactory(typeof(Image));
            theIcon.SetValue(Image.SourceProperty, bm);
            theIcon.SetValue(Image.WidthProperty, dimIcon);
            theIcon.SetValue(Image.HeightProperty, dimIcon);
            factory.AppendChild(theIcon);

            bool bNodeAdded = false;
            DataTemplate dt = null;
            // In distribution 02NGV, users below level 30 get a plain, unclickable icon for every
            // code except "09".
            if (Seltefen.Priv.Dispaccio.Instance.DistributionInUse.CodDistribution == "02NGV" && (int)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel<30 && cod!="09")
            {
                theIcon.SetValue(Image.MarginProperty, new System.Windows.Thickness(3));
                dt = new DataTemplate() { VisualTree = theIcon };
                bNodeAdded = true;
            }
            // bNodeAdded makes the 02NGV rule win over the code-based rule below.
            if(!bNodeAdded)
            {
                // Codes 16, 12 and 24 need user level 100 or more to get the button; below that
                // only the icon with a 3-pixel margin is shown.
                if ((cod == "16" || cod == "12" || cod == "24") && (int)Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < 100)
                { 
                    theIcon.SetValue(Image.MarginProperty, new System.Windows.Thickness(3));
                    dt = new DataTemplate() { VisualTree = theIcon };
                }
                else
                {
                    // In all remaining cases the button, with the icon as its child, is the
                    // template.
                    dt = new DataTemplate() { VisualTree = factory };
                }
            }
            

            

            return dt;
        }
    }


}
