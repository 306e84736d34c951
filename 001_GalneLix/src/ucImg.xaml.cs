/*
 * Image control built on ucBase. Once loaded outside the designer, it runs Refresh, which works on
 * the Dispatcher. Refresh sets the tooltip either as a binding or as translated text, then either
 * binds visibility or checks the user level. Finally it loads the image and applies the chosen
 * stretch.
 */
using System;
using System.ComponentModel;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;

using System.Xml.XPath;
using System.Xml.Xsl;
using Seltefen.Priv;


namespace GalneLix
{  /// <summary>
   /// Interaction logic for ucImg.xaml
   /// </summary>
    public partial class ucImg : ucBase
    {
        /// <summary>
        /// Applied to Img only inside Refresh, so setting ImgStretch later has no effect until the
        /// next Refresh.
        /// </summary>
        private Stretch _imgStretch = System.Windows.Media.Stretch.Uniform;

        public ucImg()
        {
            InitializeComponent();
        }
        public Stretch ImgStretch
        {
            get { return _imgStretch; }
            set
            {
                _imgStretch = value;
            }
        }
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The loaded flag lets Refresh run only on the first Loaded.
            if (!this.loaded)
            {
                this.loaded = true;
                //Se non si è negli strumenti di sviluppo allora va bene il caricamento

                if (DesignerProperties.GetIsInDesignMode(this))
                    return;
                
                Refresh();
            }

        }

        public override void Refresh()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (this.TradCodeToolTip != null)
                {
                    // A dot marks the text as a binding path, bound one-way to the image's
                    // tooltip; otherwise it is a translation code, and the translated text becomes
                    // the tooltip of the whole control.
                    if (this.TradCodeToolTip.Contains("."))
                    {
                        Binding bindtooltip = new Binding(this.TradCodeToolTip);
                        bindtooltip.Mode = BindingMode.OneWay;
                        this.Img.SetBinding(Image.ToolTipProperty, bindtooltip);
                    }
                    else this.ToolTip = Dispaccio.Instance.GetTranslation(this.TradCodeToolTip);
                    // Records the dictionary code the tooltip was built with.
                    LanguageCreate = Dispaccio.Instance.DictionarInUse.CodDictionar;
                }

                // A named property drives visibility through a bool-to-visibility binding; without
                // one, visibility is left to the user-level check.
                if (this.VisibleBoolPropertyName != null)
                {
                    Binding mybind = new Binding(this.VisibleBoolPropertyName);
                    mybind.Converter = new BoolToVisibilityConverter();
                    this.SetBinding(Image.VisibilityProperty, mybind);
                }
                else
                    // Check user Level and hide eventually this userControl
                    VerifyUserLevel();
                CaricaImg(ref Img);
                // Stretch is set after CaricaImg, so the stored value applies to the image it
                // loaded.
                Img.Stretch = _imgStretch;
            }));
        }
    }
}
