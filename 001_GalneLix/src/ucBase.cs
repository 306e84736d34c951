/*
 * Gives screen controls their visibility, enabled state, tooltip text, font size, level colouring
 * and image from a named parameter and the current application user level. Refresh translates the
 * tooltip and calls VerifyUserLevel, which queues re on the dispatcher. On its first pass, re
 * looks up whether the parameter exists and reads level overrides through SetUserLevel. It then
 * shows or collapses the control and binds Visibility and IsEnabled to the parameter's Visible and
 * Enabled members. The exist, existChecked and DBChecked flags hold these lookups so they run once
 * per instance. ResizeFont starts a background STA thread whose only job is to queue ResizeThread
 * back onto the control's dispatcher, where a TextBox font is shrunk step by step until its text
 * fits.
 */
using Seltefen;
using Seltefen.Priv;
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace GalneLix
{
    /// <summary>
    /// re compares the runtime type with ucLabel, ucParaLabel, ucParaLabelBG, ucParaLabelLabel and
    /// ucHintTextbox exactly, so classes derived from those types take the general path instead.
    /// </summary>
    public class ucBase : UserControl, IRefresh
    {
        #region Private members

        protected bool loaded;
        protected bool initialized;
        /// <summary>
        /// Set by re after comparing UserLevel with the application level; BindingVisibility reads
        /// it to decide whether to bind Visibility or remove its binding.
        /// </summary>
        protected bool VisibilityAllowed;
        /// <summary>
        /// Becomes true after the parameter existence lookup in re, so Parametro and ParametroEx
        /// are searched only on the first pass.
        /// </summary>
        protected bool existChecked;
        /// <summary>
        /// Set to true at the end of each ResizeThread pass on a visible TextBox.
        /// </summary>
        protected bool txChangeHandled;

        /// <summary>
        /// Holds the last resize thread; ResizeFont starts another only when this is null or has
        /// finished, so requests made while one is alive are dropped.
        /// </summary>
        private Thread newWindowThread;

        #endregion //Private members

        #region Public Events

        /// <summary>
        /// Raised by cbValue_SelectionChanged, always with a null sender and null arguments.
        /// </summary>
        public event EventHandler OnSelectionChanged;

        #endregion //Public Events

        //---------------------------------------------------------------------

        #region Public Properties

        public string TradCode
        {
            get;
            set;
        }

        public string TradCodeToolTip
        {
            get;
            set;
        }

        /// <summary>
        /// Key for the parameter lookups and the DistributionComponentUIList match, and prefix of
        /// the binding paths. A name containing a dot is never bound, and a name containing
        /// "ApplicationStatus" gets visibility only.
        /// </summary>
        public string ParamName
        {
            get;
            set;
        }

        /// <summary>
        /// Minimum application user level at which the control is shown, compared with &lt;=.
        /// SetUserLevel can overwrite it from the component list, and SetLevelColor can raise it to
        /// an enclosing gcBase's level.
        /// </summary>
        public EnumUserLevel UserLevel
        {
            get;
            set;
        }

        public string LanguageCreate
        {
            get;
            set;
        }

        public EnumUserLevel LevelCreate
        {
            get;
            set;
        }

        public TextAlignment TxAligment
        {
            get;
            set;
        }

        public bool IsVerticalText
        {
            get;
            set;
        }

        /// <summary>
        /// When true, re leaves the control untouched and BindingVisibility neither binds nor
        /// clears Visibility.
        /// </summary>
        public bool AlwaysVisible
        {
            get;
            set;
        }

        /// <summary>
        /// When true, re does not bind or set IsEnabled, even for a parameter that exists.
        /// </summary>
        public bool SkipBindingEnabled
        {
            get;
            set;
        }

        public string VisibleBoolPropertyName
        {
            get;
            set;
        }

        /// <summary>
        /// When true, re returns without changing visibility or bindings for a control with a
        /// ParamName.
        /// </summary>
        public bool IgnoreUsersLevel
        {
            get;
            set;
        }

        /// <summary>
        /// Skips the existence lookup in re and lets the level checks run even after exist has
        /// become false.
        /// </summary>
        public bool IsSoftwareProperty
        {
            get;
            set;
        }

        public string BrushName
        {
            get;
            set;
        }

        public string BorderBrushPropertyName
        {
            get;
            set;
        }

        /// <summary>
        /// Starting size of every resize pass, default 16, so text can grow back after becoming
        /// shorter.
        /// </summary>
        public double MaxFontSize
        {
            get { return _maxFontSize; }
            set { _maxFontSize = value; }
        }

        /// <summary>
        /// Lower bound of the shrinking loops, default 8; the loops stop there even if the text
        /// still does not fit.
        /// </summary>
        public double MinFontSize
        {
            get { return _minFontSize; }
            set { _minFontSize = value; }
        }

        public int FormattingType
        {
            get;
            set;
        }

        /// <summary>
        /// ResizeThread clears this for good as soon as the text contains a newline, since such
        /// text cannot fit on one line.
        /// </summary>
        public bool ForceSingleLine
        {
            get;
            set;
        }

        public bool FocusOnEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to true and is set to false each time ResizeFont queues a resize.
        /// </summary>
        public bool HasToResize
        {
            get { return _hasToResize; }
            set { _hasToResize = value; }
        }

        /// <summary>
        /// When All, IsEnabled is bound to the parameter's Enabled member; otherwise IsEnabled is
        /// fixed once from a comparison with the application level.
        /// </summary>
        public EnumUserLevel UserLevelEnabled
        {
            get;
            set;
        }

        private double _minFontSize = 8;
        private double _maxFontSize = 16;
        /// <summary>
        /// Starts true and becomes false only when a found Parametro or ParametroEx reports Exist
        /// false; nothing here sets it back, and Refresh does no work while it is false.
        /// </summary>
        protected bool exist = true;
        private bool _hasToResize = true;
        /// <summary>
        /// Initialised from StaticInfo.DefaultTextColor when the control is constructed.
        /// </summary>
        private Brush foreColor = StaticInfo.DefaultTextColor;

        public Brush TextColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }

        public string ImgName
        {
            get;
            set;
        }

        /// <summary>
        /// Name of the last image set by CaricaImg; a call with the same ImgName does not reload
        /// it.
        /// </summary>
        public string ImgNameLoaded
        {
            get;
            set;
        }

        public string ImgNamePropertyName
        {
            get;
            set;
        }

        #endregion //Public Properties

        //---------------------------------------------------------------------
        private bool DBChecked = false;

        #region Protected Methods

        /// <summary>
        /// Does nothing until ViewModelOneInstance exists, so it can be tried again later. Once it
        /// runs, DBChecked is set even when ParamName is null or no entry matches, so the component
        /// list is read at most once.
        /// </summary>
        protected void SetUserLevel()
        {
            if (Dispaccio.Instance.ViewModelOneInstance != null && !DBChecked)
            {
                if (ParamName != null)
                {
                    // Takes the first entry whose CodComponent equals ParamName; a level of zero
                    // or below in that entry keeps the current value.
                    var test = Dispaccio.Instance.DistributionComponentUIList.FirstOrDefault(x => x.CodComponent == ParamName);
                    if (test != null && test.VisibleUserLevel > 0)
                    {
                        UserLevel = (EnumUserLevel)test.VisibleUserLevel;
                    }
                    if (test != null && test.EnabledUserLevel > 0)
                    {
                        UserLevelEnabled = (EnumUserLevel)test.EnabledUserLevel;
                    }
                }
                DBChecked = true;
            }
        }

        /// <summary>
        /// Empty hook that derived controls may override; it is not called in this class.
        /// </summary>
        protected virtual void ReDo()
        {
        }

        #endregion //Protected Methods

        //---------------------------------------------------------------------

        #region Public Methods

        public virtual void Refresh()
        {
            // Works only once the view model exists and the parameter is not known to be missing;
            // the tooltip is translated again on every refresh, so language changes appear.
            if (Dispaccio.Instance.ViewModelOneInstance != null && exist)
            {
                if (TradCodeToolTip != null)
                {
                    ToolTip = Dispaccio.Instance.GetTranslation(TradCodeToolTip);
                }
                VerifyUserLevel();
            }
        }

        #endregion //Public Methods

        //---------------------------------------------------------------------

        #region Privates Methods

        private void re()
        {
            // Runs on the UI thread, queued by VerifyUserLevel, and does nothing until
            // ViewModelOneInstance exists.
            if (Dispaccio.Instance.ViewModelOneInstance != null)
            {
                if (!AlwaysVisible)
                {
                    // A control with a ParamName is driven by the parameter; a control without one
                    // is handled only if it is one of the exact label types below.
                    if (ParamName != null)
                    {
                        if (exist || IsSoftwareProperty)
                        {
                            if (IgnoreUsersLevel || AlwaysVisible)
                            { }
                            else
                            {
                                // Parametro is searched first and ParametroEx only if no Parametro
                                // matches; if neither matches, exist stays true and the control is
                                // treated as present.
                                if ((!IsSoftwareProperty) && !existChecked)
                                {
                                    Parametro parametro = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParamName);
                                    if (parametro != null)
                                    {
                                        if (!parametro.Exist)
                                        {
                                            exist = false;
                                        }
                                    }
                                    else
                                    {
                                        ParametroEx parametroEx = Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(ParamName);
                                        if (parametroEx != null)
                                        {
                                            if (!parametroEx.Exist)
                                            {
                                                exist = false;
                                            }
                                        }
                                    }
                                    // Level overrides are loaded before the comparisons below, so
                                    // a VisibleUserLevel from the component list takes effect on
                                    // this same pass.
                                    if (!DBChecked)
                                    {
                                        SetUserLevel();
                                    }
                                    existChecked = true;
                                }
                                // Parameters whose name contains "ApplicationStatus" depend only
                                // on the user level: there is no existence effect and no enabled
                                // binding. For example, a UserLevel of Expert with a lower
                                // application level gives Collapsed, and the Visibility binding is
                                // removed.
                                if (ParamName.Contains("ApplicationStatus"))
                                {
                                    if (UserLevel <= Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                                    {
                                        Visibility = Visibility.Visible;
                                        VisibilityAllowed = true;
                                    }
                                    else
                                    {
                                        Visibility = Visibility.Collapsed;
                                        VisibilityAllowed = false;
                                    }
                                    BindingVisibility();

                                    return;
                                }
                                if (exist)
                                {
                                    // The control is shown when its required level is at or below
                                    // the logged-in level. For example, a UserLevel of Expert is
                                    // visible at Expert and hidden at any lower application level.
                                    if (UserLevel <= Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                                    {
                                        Visibility = Visibility.Visible;
                                        VisibilityAllowed = true;
                                    }
                                    else
                                    {
                                        Visibility = Visibility.Collapsed;
                                        VisibilityAllowed = false;
                                    }
                                    BindingVisibility();

                                    // Label types only display values, so they keep their current
                                    // IsEnabled; exact type comparison means their subclasses are
                                    // still bound.
                                    if ((this.GetType() != typeof(ucLabel))
                                        && (this.GetType() != typeof(ucParaLabel))
                                        && (this.GetType() != typeof(ucParaLabelBG))
                                        && (this.GetType() != typeof(ucParaLabelLabel))
                                        && (!SkipBindingEnabled)
                                        )
                                    {
                                        BindingEnabled();
                                    }
                                }
                                else
                                {
                                    // A missing parameter collapses the control, and
                                    // VisibilityAllowed and the bindings are left as they were.
                                    Visibility = Visibility.Collapsed;
                                }
                            }
                        }
                    }
                    else if ((this.GetType() == typeof(ucLabel))
                    || (this.GetType() == typeof(ucParaLabel))
                    || (this.GetType() == typeof(ucParaLabelBG))
                    || (this.GetType() == typeof(ucParaLabelLabel))
                    || (this.GetType() == typeof(ucHintTextbox))
                    )
                    {
                        // Label types without a ParamName are gated by level only when they carry
                        // a TradCode.
                        if (TradCode != null && !AlwaysVisible)
                        {
                            if (UserLevel <= Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                            {
                                Visibility = Visibility.Visible;
                                VisibilityAllowed = true;
                            }
                            else
                            {
                                Visibility = Visibility.Collapsed;
                                VisibilityAllowed = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When visibility is allowed, the local Visible set in re is replaced by a binding to
        /// ParamName.Visible, resolved against the DataContext. For example, "Speed" binds to
        /// "Speed.Visible" through BooleanToVisibilityConverter, so the parameter's own flag then
        /// decides. When visibility is not allowed, any Visibility binding is removed.
        /// </summary>
        private void BindingVisibility()
        {
            if (!AlwaysVisible)
            {
                if (VisibilityAllowed)
                {
                    // Dotted names are not bound, so the local value set in re stays in force.
                    if (!ParamName.Contains('.'))
                    {
                        var Binding1 = new Binding(ParamName + ".Visible");
                        Binding1.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
                        SetBinding(VisibilityProperty, Binding1);
                    }
                }
                else
                {
                    BindingOperations.ClearBinding(this, VisibilityProperty);
                }
            }
        }

        /// <summary>
        /// Dotted parameter names get no enabled handling at all, keeping whatever IsEnabled they
        /// already have.
        /// </summary>
        private void BindingEnabled()
        {
            if (!ParamName.Contains('.'))
            {
                if (UserLevelEnabled == EnumUserLevel.All)
                {
                    var Binding1 = new Binding(ParamName + ".Enabled");
                    SetBinding(IsEnabledProperty, Binding1);
                }
                else
                {
                    // For example, a UserLevelEnabled of SuperExpert with an application level of
                    // Expert disables the control while leaving it visible.
                    IsEnabled = (UserLevelEnabled <= Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel) ? true : false;
                }
            }
        }

        /// <summary>
        /// BeginInvoke queues re and returns at once, so the level checks run after the current
        /// dispatcher work and always on the control's UI thread.
        /// </summary>
        protected virtual void VerifyUserLevel()
        {
            Dispatcher.BeginInvoke(new Action(re));
        }

        #endregion //Privates Methods

        //---------------------------------------------------------------------

        #region Methods

        //Ridimensionamento del font dei componenti di testo:
        //- Indicare la dimensione massima e minima del font per tutti i componenti di testo
        //- Se il testo occupa più linee imporre l'interruzione della riesecuzione del resize
        //- Regolare le proporzioni delle dimensioni del font all'altezza(o larghezza) del componente
        protected void ResizeFont(TextBox Tx)
        {
            // Errors from scheduling, or from creating and starting the thread, are swallowed, so
            // a failed resize leaves the font as it is.
            try
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Text that is exactly "Label" is not resized.
                    if (Tx.Text == "Label")
                        return;

                    HasToResize = false;
 
                    // Only one resize thread runs per control at a time.
                    if (newWindowThread == null || !newWindowThread.IsAlive)
                    {
                        try
                        {
                            // The thread only calls ResizeThread, which immediately queues its
                            // work back onto this control's dispatcher and returns, so all
                            // measuring and FontSize changes happen on the UI thread.
                            newWindowThread = new Thread(() =>
                            {
                                ResizeThread(Tx);
                            });

                            // Set the apartment state
                            newWindowThread.SetApartmentState(ApartmentState.STA);
                            // As a background thread it does not keep the process alive on
                            // shutdown.
                            newWindowThread.IsBackground = true;

                            // Start the thread
                            newWindowThread.Start();
                        }
                        catch
                        { }
                    }
                }));
            }
            catch{}
        }

        //Ridimensionare il font di default a 16 per i tags di tipo textbox, textblock e label del testo eliminare la proprietà indicata nel file xaml
        protected void ResizeThread(TextBox Tx)
        {
            // Everything runs inside a dispatcher callback; an invisible TextBox is skipped
            // entirely, leaving its font and txChangeHandled unchanged.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Tx.IsVisible)
                {
                    bool keepShrinking = true;
                    // Each pass restarts from the maximum and shrinks by 1 until the text fits or
                    // the minimum is reached. With the defaults of 16 and 8, that is at most eight
                    // reductions.
                    Tx.FontSize = _maxFontSize;
                    if (ForceSingleLine && Tx.Text.Contains(Environment.NewLine))
                    {
                        ForceSingleLine = false;
                    }

                    if (!IsVerticalText)
                    {
                        if (Tx.ActualHeight > 0)
                        {
                            // wordSize ends up as the length of the first word: the index of the
                            // earlier of the first space and the first newline, or -1 if there is
                            // neither. For example, "Tank level" gives 4.
                            int wordSize = Tx.Text.IndexOf(' ');// controllo se ci sono spazi nel testo
                            int wordSize2 = Tx.Text.IndexOf(Environment.NewLine);// stessa cosa con il newline
                            
                            if(wordSize != -1) // se c'è sicuramente l'indice di prima è 0, prendo il minore dei 2
                            {
                                if(wordSize2 != -1)
                                {
                                    if(wordSize2 < wordSize)
                                    {
                                        wordSize = wordSize2;
                                    }
                                }
                            }
                            else // se non c'è sicuramente i due indici sono -1, provo a metterlo direttamente a wordSize2
                            {
                                if(wordSize2 != -1)
                                {
                                    wordSize = wordSize2;
                                }
                            }

                            // Tx.Parent must be a FrameworkElement; the loop below compares the
                            // TextBox height against this reduced parent height.
                            double parentHeight = ((FrameworkElement)Tx.Parent).ActualHeight;
                            //Riduce l'altezza del componente di una quantità infinitesimale per evitare crash
                            parentHeight -= 0.001;
                            while (keepShrinking)
                            {
                                int numLines = Tx.LineCount;

                                //Forza la scrittura su una singola linea, riduci la grandezza finche non la raggiunge
                                if (ForceSingleLine && numLines > 1)
                                {
                                    if (Tx.FontSize > _minFontSize)
                                    {
                                        Tx.FontSize -= 1;
                                    }
                                    else
                                    {
                                        keepShrinking = false;    
                                    }
                                }
                                else
                                {
                                    // len is the character count of the first displayed line, so
                                    // wordSize > len means the first word was broken across lines.
                                    int len = 0;
                                    if (numLines > 0)
                                    {
                                        len = Tx.GetLineLength(0);
                                    }

                                    // Correzione overflow con stringhe composte da parole "lunghe" (caso "Ordine HKV 750 lt. Bigio")
                                    bool hasWordWithoutSplits = false;
                                    // With three or more lines, a second line with no space or
                                    // newline means a word was split over it.
                                    if (numLines > 2)
                                    {
                                        try
                                        {
                                            hasWordWithoutSplits = 
                                                !Tx.GetLineText(1).Contains(" ")
                                                &&
                                                !Tx.GetLineText(1).Contains(Environment.NewLine);
                                        }
                                        catch
                                        { }
                                    }
                                    // The font shrinks while the box is at least as tall as its
                                    // parent, the first word is broken, a single word wraps onto
                                    // more lines, or a middle line holds a split word. For
                                    // example, "Temperature" has wordSize -1, so if it wraps onto
                                    // 2 lines the size drops by 1 and the loop repeats.
                                    if((Tx.ActualHeight >= parentHeight || wordSize > len || (wordSize == -1 && numLines > 1))
                                                || hasWordWithoutSplits) // al minimo sindacale risolve i problemi delle stringhe tagliate a metà
                                    {
                                        if (Tx.FontSize > _minFontSize)
                                        {
                                            Tx.FontSize -= 1;
                                        }
                                        else
                                        {
                                            keepShrinking = false;
                                        }
                                    }
                                    else
                                    {
                                        keepShrinking = false;
                                    }
                                }
                            }                            
                        }
                    }
                    else
                    {
                        // Vertical text uses widths instead of heights; there is no split-word
                        // check, and the parent width is not reduced.
                        if (Tx.ActualWidth > 0)
                        {
                            int wordSize = Tx.Text.IndexOf(' ');// controllo se ci sono spazi nel testo
                            int wordSize2 = Tx.Text.IndexOf(Environment.NewLine);// stessa cosa con il newline
                            if (wordSize != -1) // se c'è sicuramente l'indice di prima è 0, prendo il minore dei 2
                            {
                                if (wordSize2 != -1)
                                {
                                    if (wordSize2 < wordSize)
                                    {
                                        wordSize = wordSize2;
                                    }
                                }
                            }
                            else // se non c'è sicuramente i due indici sono -1, provo a metterlo direttamente a wordSize2
                            {
                                if (wordSize2 != -1)
                                {
                                    wordSize = wordSize2;
                                }
                            }
                            Double parentWidth = ((FrameworkElement)Tx.Parent).ActualWidth;
                            while (keepShrinking)
                            {
                                int numLines = Tx.LineCount;

                                //Forza la scrittura su una singola linea, riduci la grandezza finche non la raggiunge
                                if (ForceSingleLine && numLines > 1)
                                {
                                    if (Tx.FontSize > _minFontSize)
                                    {
                                        Tx.FontSize -= 1;
                                    }
                                    else
                                    {
                                        keepShrinking = false;
                                    }
                                }
                                else
                                {
                                    int len = 0;
                                    if (numLines > 0)
                                    {
                                        len = Tx.GetLineLength(0);
                                    }
                                    // The same shrink rules as the horizontal case, with
                                    // ActualWidth against the parent width as the overflow test.
                                    if (Tx.ActualWidth >= parentWidth|| wordSize > len || (wordSize == -1 && numLines > 1))
                                    {
                                        if (Tx.FontSize > _minFontSize)
                                        {
                                            Tx.FontSize -= 1;
                                        }
                                        else
                                        {
                                            keepShrinking = false;
                                        }
                                    }
                                    else
                                    {
                                        keepShrinking = false;
                                    }
                                }
                            }
                        }
                    }
                    // Marks that a resize pass has run for a visible TextBox.
                    txChangeHandled = true;
                }
            }));
        }

        //---------------------------------------------------------------------------

        public virtual void cbValue_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Forwards the selection change only when someone has subscribed.
            if (OnSelectionChanged != null)
            {
                OnSelectionChanged(null, null);
            }
        }

        //---------------------------------------------------------------------------

        //Livelli da info xml
        public enum ForeBack
        {
            /// <summary>
            /// Chooses which property SetLevelColor sets: Foreground, Background, or the Background
            /// of a Border.
            /// </summary>
            Fore,
            Back,
            Border
        }
        //---------------------------------------------------

        //Livelli da info xml
        protected void SetLevelColor(object c, ForeBack fb)
        {
            // The colour is chosen from the level held on entry; the parent walk below may raise
            // UserLevel, but it does not change which colour is applied in this call.
            EnumUserLevel userLevelX = UserLevel;
            bool cont = true;
            int repeat = 0;

            // c must be a UIElement; the Fore and Back cases also need it to be a Control, and the
            // Border case needs a Border.
            UIElement eleX = (UIElement)c;
            while (cont)
            {
                repeat++;
                // Walks up the visual tree for at most 50 steps and stops at the first ancestor
                // whose direct base type is gcBase, or at the root.
                eleX = VisualTreeHelper.GetParent(eleX) as UIElement;
                if (eleX != null)
                {
                    if (eleX.GetType().BaseType == typeof(gcBase))
                    {
                        cont = false;
                        // Only raises UserLevel to the ancestor's level and never lowers it.
                        if (((gcBase)(object)eleX).UserLevel > UserLevel)
                        {
                            UserLevel = ((gcBase)(object)eleX).UserLevel;
                        }
                    }
                }
                else
                {
                    cont = false;
                }
                if (repeat >= 50)
                {
                    cont = false;               
                }
            }

            // Only the Expert and SuperExpert-or-higher levels change the colour; any other level
            // leaves the current brush untouched.
            if (fb == ForeBack.Fore)
            {
                // Brushes are looked up by name through BrushNameToBrushConverter and cast to
                // SolidColorBrush.
                BrushNameToBrushConverter bnb = new BrushNameToBrushConverter();
                if (userLevelX == EnumUserLevel.Expert)
                {
                    ((Control)c).Foreground = (SolidColorBrush)bnb.Convert("TextColorExpert", null, null, null);
                }
                if (userLevelX >= EnumUserLevel.SuperExpert)
                {
                    ((Control)c).Foreground = (SolidColorBrush)bnb.Convert("TextColorSuperExpert", null, null, null);
                }
            }
            else if (fb == ForeBack.Back)
            {
                BrushNameToBrushConverter bnb = new BrushNameToBrushConverter();
                if (userLevelX == EnumUserLevel.Expert)
                {
                    ((Control)c).Background  = (SolidColorBrush)bnb.Convert("ColorExpert", null, null, null);
                }
                if (userLevelX >= EnumUserLevel.SuperExpert)
                {
                    ((Control)c).Background = (SolidColorBrush)bnb.Convert("ColorSuperExpert", null, null, null);
                }
            }
            else if (fb == ForeBack.Border)
            {
                // The Border case builds its brushes from fixed colour strings through
                // ColorToBrushConverter instead of named brushes.
                ColorToBrushConverter ctb = new ColorToBrushConverter();
                if (userLevelX == EnumUserLevel.Expert)
                {
                    ((Border)c).Background = (SolidColorBrush)ctb.Convert("#FFddcdc5", null, null, null);
                }
                if (userLevelX >= EnumUserLevel.SuperExpert)
                {
                    ((Border)c).Background = (SolidColorBrush)ctb.Convert("#FFCBCB8A", null, null, null);
                }
            }
        }
        //---------------------------------------------------
        #region Images       

        protected virtual void CaricaImg(ref Image Img)
        {
            // A null ImgName hides the image; an empty name or the name already loaded returns
            // without changes.
            if (ImgName != null)
            {
                if (ImgName != string.Empty)
                {
                    if (ImgName != ImgNameLoaded)
                    {
                        string AssemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                        Uri res = new Uri("pack://application:,,,/" + AssemblyName + ";component/Img/" + ImgName);
                        BitmapImage b = null;
                        // A failure to build the bitmap is swallowed and leaves b null.
                        try
                        {
                            b = new BitmapImage(res);
                        }
                        catch
                        { }

                        if (b == null)
                        {
                            try
                            {
                                res = new Uri("pack://application:,,,/" + AssemblyName + ";component/Img/" + ImgName);
                                b = new BitmapImage(res);
                            }
                            catch
                            { }

                        }

                        // On success the name is recorded so later calls skip reloading; on
                        // failure the image is hidden and ImgNameLoaded is left unchanged, so the
                        // next call tries again.
                        if (b != null)
                        {
                            ImgNameLoaded = ImgName;
                            Img.Source = b;
                        }
                        else
                            Img.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }
            else
            {
                Img.Visibility = System.Windows.Visibility.Hidden;
            }
        }


        #endregion //Images
        #endregion //Methods
    }
}
