/*
 * Shows a translated or data-bound caption in lblTitle and keeps its font fitted to the text.
 * Loading runs once and then calls Refresh. Refresh queues dispatcher work that fills the text,
 * either from the translations of TradCode and TradCode2 or from a one-way binding built from
 * ParamName, and then schedules ResizeFont. ResizeFont also runs when the text really changes and
 * when the control becomes visible. FirstLoad, txChangeHandled and _lastTx decide which of those
 * calls happen.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Seltefen.Priv;
using GalneLix;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucLabel.xaml
    /// </summary>
    public partial class ucLabel
    {
        /// <summary>
        /// Set at the end of loading, so the first time the control becomes visible afterwards the
        /// font is resized, whatever txChangeHandled says.
        /// </summary>
        private bool FirstLoad;

        /// <summary>
        /// Holds the text seen at the last resize. Because it starts empty, the first non-empty
        /// text always triggers a resize.
        /// </summary>
        private string _lastTx = string.Empty;



        public ucLabel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Translation key whose text is appended after TradCode's; it is read only when TradCode
        /// is set.
        /// </summary>
        public string TradCode2 { get; set; }

        /// <summary>
        /// Picks the resize path in Refresh: true resizes only when HasToResize is set, false
        /// always resizes.
        /// </summary>
        public bool IsDescription { get; set; }


        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (loaded)
                return;

            loaded = true;
            lblTitle.Foreground = TextColor;

            // In the designer the raw TradCode key, or else ParamName, is shown with no
            // translation, binding or resize.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                if (this.TradCode != null)
                {
                    this.lblTitle.Text = this.TradCode;
                    return;
                }

                this.lblTitle.Text = this.ParamName;
                return;
            }

            // MaxFontSize becomes the starting size only while the text is still the literal
            // "Label" and the value is positive.
            if (this.lblTitle.Text == "Label")
                if (MaxFontSize > 0)
                    this.lblTitle.FontSize = MaxFontSize;

            lblTitle.TextAlignment = TxAligment;

            this.FirstLoad = true;
            this.Refresh();
        }

        public override void Refresh()
        {
            // BeginInvoke only queues the work, so Refresh returns before the text is updated.
            this.Dispatcher.BeginInvoke(
               new Action(() =>
               {

                   this.txChangeHandled = false;

                   VerifyUserLevel();

                   if (this.TradCode != null)
                   {
                       lblTitle.Text = Dispaccio.Instance.GetTranslation(TradCode);
                       if (TradCode2 != null)
                       {
                           // A space is added only after a trailing period. "Start." and "now"
                           // give "Start. now", while "Start" and "now" give "Startnow".
                           if (lblTitle.Text.EndsWith("."))
                               lblTitle.Text = lblTitle.Text + " ";
                           lblTitle.Text = lblTitle.Text + Dispaccio.Instance.GetTranslation(TradCode2);
                       }
                   }
                   else
                   {
                       // The binding is created only once; after that the initialized flag sends
                       // later refreshes to ReDo. A path without a dot gets ".Description"
                       // appended, so "Speed" binds to "Speed.Description" while "Motor.Name"
                       // binds as given, against the DataContext.
                       if (this.ParamName != null && !initialized)
                       {
                           if (ParamName.Contains("."))
                           {
                               var binding = new Binding(ParamName);
                               binding.Mode = BindingMode.OneWay;
                               lblTitle.SetBinding(TextBox.TextProperty, binding);

                           }
                           else
                           {
                               var binding = new Binding(ParamName + ".Description");
                               binding.Mode = BindingMode.OneWay;
                               lblTitle.SetBinding(TextBox.TextProperty, binding);
                           }

                           this.initialized = true;

                       }
                       else
                       {
                           ReDo();
                       }

                   }

                   if (IsDescription)
                   {
                       if (this.HasToResize)
                       {
                           // ResizeFont runs on a new thread after a 200 ms pause, not inside this
                           // dispatcher callback.
                           Thread resizer = new Thread(new ThreadStart(() =>
                           {
                               Thread.Sleep(200);
                               ResizeFont(this.lblTitle);
                           }));

                           resizer.Start();
                       }
                       else
                       {
                           // No resize is scheduled here; marking the change handled lets the next
                           // visibility change do the resize.
                           this.txChangeHandled = true;
                       }

                   }
                   else
                   {//questo era solo per le label vecchie, quelle che non hanno il binging sulla descrizione
                       Thread resizer = new Thread(new ThreadStart(() =>
                        {
                            Thread.Sleep(200);
                            ResizeFont(this.lblTitle);

                        }));

                       resizer.Start();
                   }

               }));
        }





        protected override void ReDo()
        {
            // Pushes the current source value into lblTitle again. It does nothing when no binding
            // exists, for example when the text comes from TradCode.
            var b = this.lblTitle.GetBindingExpression(TextBox.TextProperty);
            if (b != null)
                b.UpdateTarget();
        }



        private void lblTitle_TextChanged(object sender, TextChangedEventArgs e)
        {
            // http://stackoverflow.com/questions/35685751/wpf-textblock-does-not-reduce-font-size-during-databinding-with-long-text/36241300#36241300

            if (this.lblTitle.Text != "Label")
            {
                // Resizes only when the text differs from the one last resized, so repeated
                // identical updates do not resize again.
                if (!_lastTx.Equals(this.lblTitle.Text) || _lastTx.Length != this.lblTitle.Text.Length)
                {
                    ResizeFont(this.lblTitle);
                    _lastTx = this.lblTitle.Text;
                }
            }
        }

        private void ucBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Acts only on becoming visible. The first time after loading it always resizes; later
            // it resizes only when txChangeHandled is true, which Refresh sets only for a
            // description label that does not need resizing.
            if ((bool)e.NewValue)
            {
                if (this.FirstLoad)
                {
                    ResizeFont(this.lblTitle);
                    FirstLoad = false;
                }
                else
                {
                    if (txChangeHandled)
                    {
                        ResizeFont(this.lblTitle);
                    }
                }

            }

        }


    }
}
