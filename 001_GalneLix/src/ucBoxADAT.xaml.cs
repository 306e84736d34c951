/*
 * Box overlay for one cell range of an adaptivity map. Its rectangle fill is bound to the Brush of
 * the parameter named by ParamName. Its outline takes the Azzurro colour while the live map
 * pointer lies inside the box range and the map type matches the current STATO_ALIM value.
 * Visibility drives the wiring: when shown, the control looks up its parameter once, subscribes
 * one handler to three values and runs it at once; when hidden, it unsubscribes from all three.
 */
using System;
using System.ComponentModel;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml.XPath;
using System.Xml.Xsl;
using Seltefen;
using Seltefen.Common;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucBoxADAT.xaml
    /// </summary>
    public partial class ucBoxAdat : ucBase
    {
        /// <summary>
        /// Converter kept for the change handler, which turns the colour name into the outline
        /// brush.
        /// </summary>
        private BrushNameToBrushConverter brusC = new BrushNameToBrushConverter();
        /// <summary>
        /// Box description fetched by ParamName on first show; its Xda..Xa and Yda..Ya bounds are
        /// inclusive.
        /// </summary>
        private Seltefen.ParametroEx_ADAPTIVITYPORTIONBOX_EX p;
        public ucBoxAdat()
        {
            InitializeComponent();
        }

        private void ucBase_Loaded(object sender, RoutedEventArgs e)
        {
            // The loaded flag makes the fill binding be created once, even if Loaded is raised
            // again.
            if (!this.loaded)
            {
                this.loaded = true;
                //Se non si è negli strumenti di sviluppo allora va bene il caricamento
                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    Binding mybind = new Binding(this.ParamName + ".Brush");
                    mybind.Converter = new BrushNameToBrushConverter();
                    this.rec.SetBinding(Rectangle.FillProperty, mybind);
                }
            }
        }

        /// <summary>
        /// Shared by three OnChange events; the work is queued on the control's Dispatcher so the
        /// rectangle is changed on its UI thread.
        /// </summary>
        private void ADATMAPRPMPOINTER_EX_OnChange(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                int xratio = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX.Value);
                int yratio = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADATMAPVCMPOINTER_EX.Value);
                // The bounds are inclusive: with Xda=2, Xa=4, Yda=1, Ya=3, a pointer at (3,2) is
                // inside, while one at (3,5) clears the outline.
                if (xratio >= p.Xda && xratio <= p.Xa && yratio >= p.Yda && yratio <= p.Ya)
                {
                    // && binds tighter than ||, so the test reads (MapType 1 and STATO_ALIM 0) or
                    // (MapType 2 and STATO_ALIM 3); any other pairing leaves the outline
                    // transparent even inside the range.
                    if (p.MapType == 1 && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == 0 ||
                        p.MapType == 2 && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == 3)
                        this.rec.Stroke = (SolidColorBrush)brusC.Convert("Azzurro", null, null, null);
                    else
                        this.rec.Stroke = Brushes.Transparent;
                }
                else
                {
                    this.rec.Stroke = Brushes.Transparent;
                    return;
                }

            }));
        }

        private void ucBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Se non si è negli strumenti di sviluppo allora va bene il caricamento
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            if ((bool)e.NewValue)
            {
                // The parameter is resolved only on the first show and kept afterwards.
                if (p == null)
                    p = (ParametroEx_ADAPTIVITYPORTIONBOX_EX)Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(ParamName);

                Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.OnChange += ADATMAPRPMPOINTER_EX_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX.OnChange += ADATMAPRPMPOINTER_EX_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.ADATMAPVCMPOINTER_EX.OnChange += ADATMAPRPMPOINTER_EX_OnChange;
                // Called directly with null arguments so the outline reflects current values
                // without waiting for the next change.
                ADATMAPRPMPOINTER_EX_OnChange(null, null);
            }
            else
            {
                // Unsubscribing while hidden stops a hidden box from reacting and keeps a later
                // show from attaching a second copy of the handler.
                Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.OnChange -= ADATMAPRPMPOINTER_EX_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX.OnChange -= ADATMAPRPMPOINTER_EX_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.ADATMAPVCMPOINTER_EX.OnChange -= ADATMAPRPMPOINTER_EX_OnChange;
            }
        }
    }
}
