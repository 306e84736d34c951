/*
 * Gives derived panels their visibility and border tint. The Loaded handler hides the panel and
 * calls Refresh, which queues VerifyUserLevel on the dispatcher. VerifyUserLevel first reads an
 * optional required level from DistributionComponentUIList, then sets visibility from a bound bool
 * property or from the user level. Finally it schedules SetBrdColor to tint RootBorder. DBChecked
 * and BorderColorDone make the lookup and the tint happen once per instance.
 */
using System;
using System.Linq ;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.ComponentModel;


using Seltefen ;
using Seltefen.Priv ;
using Seltefen.Common ;
using Seltefen.Models;

namespace GalneLix
{
    public class gcBase : ucBase
    {
        private bool DBChecked = false;
        private bool BorderColorDone = false;

        public override void Refresh()
        {
            this.Dispatcher.BeginInvoke(new Action(() => {
                VerifyUserLevel();
            }));
        }

        protected override void VerifyUserLevel()
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            if (!DBChecked)
            {
                // Matches ParamName against CodComponent; a VisibleUserLevel of zero or less keeps
                // the current UserLevel, while for example 3 becomes (EnumUserLevel)3.
                if (ParamName != null)
                {
                    DistributionComponentUI distriComp = Seltefen.Priv.Dispaccio.Instance.DistributionComponentUIList.FirstOrDefault(x => x.CodComponent == ParamName);
                    if (distriComp != null)
                    {
                        if (distriComp.VisibleUserLevel > 0)
                        {
                            UserLevel = (EnumUserLevel)distriComp.VisibleUserLevel;
                        }
                    }
                }
                // Set even when nothing matched, so the list is searched at most once per
                // instance.
                DBChecked = true;
            }


            // A bool property name takes precedence and skips the user-level test; the first call
            // creates the binding, later calls only re-read its source.
            if (VisibleBoolPropertyName != null)
            {
                BindingExpression BE = GetBindingExpression(Control.VisibilityProperty);
                if (BE == null)
                {
                    Binding bin = new Binding();
                    bin.Path = new PropertyPath(VisibleBoolPropertyName);
                    bin.Converter = new BoolToVisibilityConverter();
                    this.SetBinding(Control.VisibilityProperty, bin);
                }
                else
                    BE.UpdateTarget();
            }
            else if (!IgnoreUsersLevel)
            {
                // Visible when the panel's required level is at or below the current user's level.
                if (UserLevel <= Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                {
                    this.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    this.Visibility = System.Windows.Visibility.Hidden;
                }
            }

            try
            {
                // Each call starts a thread that waits 200 ms and then posts SetBrdColor to the UI
                // thread, so the tint reads the Visibility value set above or by the binding.
                Thread thread = new Thread(() => {
                    System.Threading.Thread.Sleep(200);
                    this.Dispatcher.BeginInvoke(new Action(SetBrdColor));
                });
                thread.Start();
            }
            catch
            { }
        }

        public virtual void gcBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Hiding before the queued check keeps the panel from flashing visible for users who
            // may not see it.
            if (!loaded)
            {
                loaded = true;

                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }
                Visibility = Visibility.Hidden;
                Refresh();
            }
        }

        protected void SetBrdColor()
        {
            // Only a visible panel is tinted; a hidden one is tried again on each later
            // VerifyUserLevel.
            if (!BorderColorDone && Visibility == System.Windows.Visibility.Visible)
            {
                ChildControls ch = new ChildControls();

                try
                {
                    this.Dispatcher.BeginInvoke(new Action(() => {
                        Border brd = (Border)ch.GetChildControlByName(this, "RootBorder");
                        if (brd != null)
                        {
                            BrushNameToBrushConverter bn = new BrushNameToBrushConverter();
                            // UtenteEsperto gets ColorExpert, SuperUtenteEsperto or above gets
                            // ColorSuperExpert; lower levels keep their brush but still mark the
                            // tint as done.
                            if (UserLevel == EnumUserLevel.UtenteEsperto)
                                brd.BorderBrush = (SolidColorBrush)bn.Convert("ColorExpert", null, null, null);
                            else if (UserLevel >= EnumUserLevel.SuperUtenteEsperto)
                                brd.BorderBrush = (SolidColorBrush)bn.Convert("ColorSuperExpert", null, null, null);

                            BorderColorDone = true;
                        }
                    }));
                }
                catch
                { }
            }
        }

    }
}
