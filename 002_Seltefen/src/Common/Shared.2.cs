/*
 * Holds shared helpers that reach application state through Dispaccio.Instance. GetErrorCodesTab
 * and GetEnumAsDictionary build int-to-text lookup tables, and the two resource helpers search the
 * executing assembly's manifest resources by file-name suffix. ChangeUserLevel moves
 * ApplicationStatus.UserLevel along a path that depends on the input origin and on Execution.Ver,
 * sometimes by passing a randomly picked unlock code to UnlokCode, and refreshes the main window
 * only when the level changed. SwitchAlim writes STATO_COM through an ECU_MODE_MASK handshake when
 * on line, or toggles simulated values through SwitchAlimOffLine when off line. The remaining
 * members derive engine figures from N_BOB and N_CIL.
 */
using Seltefen.Common.SeltefenComExceptions;
using Seltefen.Common.ExtensionMethods;
using Seltefen.Frontend.Settings;
using Seltefen.Frontend.WirelessManager;
using Seltefen.GenericCIs;
using Seltefen.Priv;
using Seltefen.Priv.Dispaccio;
using Seltefen.Priv.DTO;
using Seltefen.Priv.Profiles.Entities;
using Seltefen.Priv.XV_frmImpostazioni_ConnessioneOnLine.Models;
using Seltefen.Priv.XV_frmImpostazioni_ConnessioneOnLine.ViewModels;
using SeltefenComServerWrapperLib;
using SeltefenP.com.server;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Text;
using System.Threading;

namespace Seltefen.Common
{
    public partial class Shared
    {
        private static bool isCheckingSameECU;
        private static EnumECUDiscrepancy foundECUDiscrepancy;
        private static int countECUDiffFound;
        private bool isReconnecting;

        /// <summary>
        /// Returns a fixed table of 33 entries keyed 0 to 32. Keys that have no code (13, 14, 16
        /// and 24 to 32) map to their own number as text.
        /// </summary>
        [Obsolete("Spostare GetErrorCodesTab a enum (in GenericCIs) poi usare GetEnumAsDictionary")]
        public IQueryable<KeyValuePair<int, string>> GetErrorCodesTab()
        {
            var tabella = new Dictionary<int, string>()
                        {{0,"P0201"},{1,"P0202"},{2,"P0203"},{3,"P0204"},{4,"P0205"},{5,"P0206"},{6,"P0207"},{7,"P0208"},
                        {8,"P0190"},{9,"P0105"},{10,"P0115"},{11,"P0180"},{12,"P0181"},{13,"13"},{14,"14"},{15,"P0560"},
                        {16,"16"},{17,"P0230"},{18,"P0231"},{19,"P0600"},{20,"P0612"},{21, "P0170"},{22, "P0173"},{23, "P0610"},
                        {24,"24"},{25,"25"},{26,"26"},{27,"27"},{28,"28"},{29,"29"},{30,"30"},{31,"31"},{32,"32"}};

            // The dictionary is rebuilt on every call, and AsQueryable only wraps it, so queries
            // on the result run in memory.
            return tabella.AsQueryable();
        }

        /// <summary>
        /// Lists each value of enum T as a pair of its integer value and its name.
        /// </summary>
        public IQueryable<KeyValuePair<int, string>> GetEnumAsDictionary<T>()
        {

            var tabella = new Dictionary<int, string>();
            if (typeof(T).IsEnum)
            {
                foreach (T val in Enum.GetValues(typeof(T)))
                {
                    // The unboxing cast needs an enum whose underlying type is int. If two members
                    // share one value, Enum.GetValues yields both and Dictionary.Add throws on the
                    // repeated key.
                    var valInt = (int)(object)val;
                    tabella.Add(valInt, val.ToString());
                }
                return tabella.AsQueryable();
            }
            // A T that is not an enum gives null rather than an empty set, so callers must check
            // for it.
            return null;
        }

        /// <summary>
        /// Returns the manifest resource stream whose name ends with filename, or null when no name
        /// does. Resource names carry a namespace prefix, which is why a suffix test is used.
        /// </summary>
        public Stream GetResourceStream(string filename)
        {
            Stream streamReturn = null;
            var _assembly = Assembly.GetExecutingAssembly();
            foreach (var s in _assembly.GetManifestResourceNames())
            {
                // The loop does not stop at the first match, so when several names match, the last
                // one is returned.
                if (s.EndsWith(filename))
                {
                    streamReturn = _assembly.GetManifestResourceStream(s);
                }
            }
            return streamReturn;
        }

        /// <summary>
        /// Reads the matching embedded resource and decodes it as UTF-8. With no match the result
        /// is an empty string, not null. As in GetResourceStream, the last matching name wins.
        /// </summary>
        public string GetResourceTextFile(string filename)
        {
            string result = string.Empty;
            var _assembly = Assembly.GetExecutingAssembly();
            foreach (var s in _assembly.GetManifestResourceNames())
            {
                if (s.EndsWith(filename))
                {
                    var stream = _assembly.GetManifestResourceStream(s);
                    Byte[] array = new Byte[stream.Length];
                    stream.Read(array, 0, array.Length);
                    result = Encoding.UTF8.GetString(array);
                }
            }
            return result;
        }

        /// <summary>
        /// this method handle the change of userLevel from all software (backbone, backbone admin and cockpit)
        /// </summary>
        /// <param name="Type"> this parameter define the toggle behavour, can be a combination of keys or the button from cockpit</param>
        public void ChangeUserLevel(EnumChangeUserLevelSWOrigin Type)
        {
            // Level changes are allowed only when KeyUserLevel is 0, or at any time when
            // Execution.Ver is set. In every other case the call does nothing.
            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyUserLevel == 0 || Execution.Ver)
            {
                // Snapshot taken before any branch runs. It is compared at the end to decide
                // whether the main window needs a refresh.
                var previousUserLevel = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel;

                switch (Type)
                {
                    // Without Execution.Ver, the button toggles between Standard and Expert, with
                    // NoPassword handled first. With Ver set, it follows the short cycle in the
                    // else branch below.
                    case EnumChangeUserLevelSWOrigin.ButtonCockpit:
                        {
                            // Se il modulo è in modalità simulazione lascio come è ora la gestione della modifica del user level che già è perfettamente fattibile
                            if (!Execution.Ver)
                            {
                                // With DistributionInUse.NoPasswordLevel set, the level is not
                                // assigned here at all. The only action is the UnlokCode call
                                // below, and only when expert is not yet available, the
                                // distribution code contains the given text and expert codes
                                // exist. Without NoPasswordLevel, the level jumps straight to
                                // Jalrevia or LanroVel, depending on HasValidLicense.
                                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.NoPassword)
                                {
                                    if (Dispaccio.Instance.DistributionInUse.NoPasswordLevel)
                                    {
                                        // no account always standard

                                        if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevelExpertAvail
                                            && Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("05GALDARO_ZALVIRIO")
                                            && Dispaccio.Instance.DistributionInUse.UnlockCodesExpert != string.Empty)
                                        {
                                            // UnlockCodesExpert holds one code per line, and
                                            // RemoveEmptyEntries drops blank lines. A code is
                                            // picked with Random and passed to UnlokCode with its
                                            // index as text, using the licence-dependent level as
                                            // the target.
                                            var codeExp = Dispaccio.Instance.DistributionInUse.UnlockCodesExpert.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                                            Random random = new Random();
                                            var index = random.Next(codeExp.Length - 1);

                                            Dispaccio.Instance.CommonUseIntance.UnlokCode(index.ToString(), codeExp[index], Dispaccio.Instance.HasValidLicense ? EnumUserLevel.Jalrevia : EnumUserLevel.LanroVel);
                                            // NoPasswordLevel is cleared only if
                                            // UserLevelExpertAvail is set after the UnlokCode
                                            // call. If the flag is still clear, the next press
                                            // takes this path again.
                                            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevelExpertAvail)
                                            {
                                                Dispaccio.Instance.DistributionInUse.NoPasswordLevel = false;
                                            }
                                        }
                                    }
                                    else
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = Dispaccio.Instance.HasValidLicense ? EnumUserLevel.Jalrevia : EnumUserLevel.LanroVel;
                                }
                                else
                                {
                                    switch (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                                    {
                                        case EnumUserLevel.Standard:
                                            {
                                                // SuperExpertFile_EX defaults to false when the view
                                                // model has no such parameter, so a missing
                                                // parameter behaves like a cleared flag.
                                                bool SuperExpertFile_EX = false;
                                                if (Dispaccio.Instance.ViewModelOneInstance.SuperExpertFile_EX != null)
                                                    SuperExpertFile_EX = Dispaccio.Instance.ViewModelOneInstance.SuperExpertFile_EX.ValueBool;
                                                // When expert is not yet available, Expert is
                                                // granted without a code if the distribution has no
                                                // expert codes, or if SuperExpertPerm and the
                                                // SuperExpertFile_EX flag are both set. Otherwise a
                                                // random expert code goes to UnlokCode with Expert
                                                // as the target. Once expert is available, the press
                                                // moves straight to Expert.
                                                if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevelExpertAvail)
                                                {
                                                    // check perchè in distribdde ho messo sblocco automatico senza per expert
                                                    if (Dispaccio.Instance.DistributionInUse.UnlockCodesExpert == string.Empty
                                                        || (Dispaccio.Instance.DistributionInUse.SuperExpertPerm && SuperExpertFile_EX != false))
                                                    {
                                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.Expert;
                                                    }
                                                    else
                                                    {
                                                        var codeExp = Dispaccio.Instance.DistributionInUse.UnlockCodesExpert.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                                                        Random random = new Random();
                                                        var index = random.Next(codeExp.Length - 1);
                                                        Dispaccio.Instance.CommonUseIntance.UnlokCode(index.ToString(), codeExp[index], EnumUserLevel.Expert);
                                                    }
                                                }
                                                else
                                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.Expert;
                                                break;
                                            }
                                        // The three expert-type levels all drop back to Standard.
                                        // Levels with no case in this switch are left unchanged.
                                        case EnumUserLevel.Expert:
                                        case EnumUserLevel.SuperExpert:
                                        case EnumUserLevel.Fentalia:
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.Standard;
                                            break;
                                    }

                                }
                            }
                            else
                            {
                                // With Execution.Ver set, the button skips every code check.
                                // NoPassword goes to the licence-dependent level and clears
                                // NoPasswordLevel, Standard goes to Expert, and the three
                                // expert-type levels return to Standard.
                                switch (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                                {
                                    case EnumUserLevel.NoPassword:
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = Dispaccio.Instance.HasValidLicense ? EnumUserLevel.Jalrevia : EnumUserLevel.LanroVel;
                                        Dispaccio.Instance.DistributionInUse.NoPasswordLevel = false;

                                        break;
                                    case EnumUserLevel.Standard:
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.Expert;
                                        break;
                                    case EnumUserLevel.Expert:
                                    case EnumUserLevel.SuperExpert:
                                    case EnumUserLevel.Fentalia:

                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.Standard;
                                        break;

                                }
                                // in simulazione, a ogni click del bottone, semplicemente cambia il livello 
                            }
                            break;
                        }
                    // The key combination repeats the button's NoPassword and Standard handling.
                    // Unlike the button, it climbs from Expert to SuperExpert instead of dropping
                    // to Standard.
                    case EnumChangeUserLevelSWOrigin.KeyboardCombination:
                        {
                            // Se il modulo è in modalità simulazione lascio come è ora la gestione della modifica del user level che già è perfettamente fattibile
                            if (!Execution.Ver)
                            {
                                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.NoPassword)
                                {
                                    if (Dispaccio.Instance.DistributionInUse.NoPasswordLevel)
                                    {
                                        // no account always standard

                                        if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevelExpertAvail
                                            && Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("05GALDARO_ZALVIRIO")
                                            && Dispaccio.Instance.DistributionInUse.UnlockCodesExpert != string.Empty)
                                        {
                                            var codeExp = Dispaccio.Instance.DistributionInUse.UnlockCodesExpert.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                                            Random random = new Random();
                                            var index = random.Next(codeExp.Length - 1);

                                            Dispaccio.Instance.CommonUseIntance.UnlokCode(index.ToString(), codeExp[index], Dispaccio.Instance.HasValidLicense ? EnumUserLevel.Jalrevia : EnumUserLevel.LanroVel);
                                            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevelExpertAvail)
                                            {
                                                Dispaccio.Instance.DistributionInUse.NoPasswordLevel = false;
                                            }
                                        }
                                    }
                                    else
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = Dispaccio.Instance.HasValidLicense ? EnumUserLevel.Jalrevia : EnumUserLevel.LanroVel;
                                }
                                else
                                {
                                    switch (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                                    {
                                        // Same rules as the button's Standard case: either a
                                        // direct grant of Expert or an expert unlock code.
                                        case EnumUserLevel.Standard:
                                            {
                                                bool SuperExpertFile_EX = false;
                                                if (Dispaccio.Instance.ViewModelOneInstance.SuperExpertFile_EX != null)
                                                    SuperExpertFile_EX = Dispaccio.Instance.ViewModelOneInstance.SuperExpertFile_EX.ValueBool;
                                                if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevelExpertAvail)
                                                {
                                                    // check perchè in distribdde ho messo sblocco automatico senza per expert
                                                    if (Dispaccio.Instance.DistributionInUse.UnlockCodesExpert == string.Empty
                                                        || (Dispaccio.Instance.DistributionInUse.SuperExpertPerm && SuperExpertFile_EX != false)) /*faccio auto expert solo se è attivo faccio mettendo 0 a tutti o file di test*/
                                                    {
                                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.Expert;
                                                    }
                                                    else
                                                    {
                                                        var codeExp = Dispaccio.Instance.DistributionInUse.UnlockCodesExpert.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                                                        Random random = new Random();
                                                        var index = random.Next(codeExp.Length - 1);
                                                        Dispaccio.Instance.CommonUseIntance.UnlokCode(index.ToString(), codeExp[index], EnumUserLevel.Expert);
                                                    }
                                                }
                                                else
                                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.Expert;
                                                break;
                                            }
                                        case EnumUserLevel.Expert:
                                            {
                                                bool SuperExpertFile_EX = false;
                                                if (Dispaccio.Instance.ViewModelOneInstance.SuperExpertFile_EX != null)
                                                    SuperExpertFile_EX = Dispaccio.Instance.ViewModelOneInstance.SuperExpertFile_EX.ValueBool;
                                                // Expert climbs to SuperExpert directly if
                                                // SuperExpert is already available. Otherwise it
                                                // climbs only when UnlockCodesSuperExpert is not
                                                // empty: without a code when SuperExpertPerm and
                                                // SuperExpertFile_EX are both set, or else through a
                                                // random super-expert code given to UnlokCode.
                                                // Unlike the Standard case, an empty code list
                                                // grants nothing here, and the press leaves the
                                                // level as it is.
                                                if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevelSuperExpertAvail)
                                                {
                                                    // check perchè in distribdde ho messo sblocco automatico senza per expert
                                                    if (Dispaccio.Instance.DistributionInUse.UnlockCodesSuperExpert != string.Empty)
                                                    {
                                                        if (Dispaccio.Instance.DistributionInUse.SuperExpertPerm && SuperExpertFile_EX)
                                                        {
                                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.SuperExpert;
                                                        }
                                                        else
                                                        {
                                                            var codeExp = Dispaccio.Instance.DistributionInUse.UnlockCodesSuperExpert.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                                                            Random random = new Random();
                                                            var index = random.Next(codeExp.Length - 1);
                                                            Dispaccio.Instance.CommonUseIntance.UnlokCode(index.ToString(), codeExp[index], EnumUserLevel.SuperExpert);
                                                        }
                                                    }
                                                }
                                                else
                                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.SuperExpert;
                                                break;
                                            }
                                        // Fentalia has no case in this switch, so the keyboard
                                        // combination leaves it unchanged outside simulation.
                                        case EnumUserLevel.SuperExpert:
                                            // SuperExpert wraps back to Standard, which closes the
                                            // Standard, Expert, SuperExpert cycle of the key
                                            // combination.
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.Standard;
                                            break;

                                    }

                                }
                            }
                            else
                            {
                                // In simulation the combination cycles through every level:
                                // NoPassword, then licence level, Standard, Expert, SuperExpert,
                                // Fentalia, and back to NoPassword.
                                switch (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                                {
                                    case EnumUserLevel.NoPassword:
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = Dispaccio.Instance.HasValidLicense ? EnumUserLevel.Jalrevia : EnumUserLevel.LanroVel;
                                        Dispaccio.Instance.DistributionInUse.NoPasswordLevel = false;
                                        break;
                                    case EnumUserLevel.Standard:
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.Expert;
                                        break;
                                    case EnumUserLevel.Expert:
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.SuperExpert;
                                        break;
                                    case EnumUserLevel.SuperExpert:
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.Fentalia;
                                        break;
                                    case EnumUserLevel.Fentalia:
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.NoPassword;
                                        break;

                                }
                                // in simulazione, a ogni click della combinazione di tasti, semplicemente cambia il livello 
                            }
                            break;
                        }
                }
                // RefreshMainWindow runs only when the level differs from the snapshot. Presses
                // that end with the same level, including those where UnlokCode leaves it as it
                // was, cause no redraw.
                if (previousUserLevel != Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                {
                    Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(true);
                }
            }
        }

        /// <summary>
        /// It manage remote switch on off alimentation, it look for Primitive possibility depends on context
        /// </summary>
        public void SwitchAlim()
        {
            // The value -1 tells the overload to pick the target itself from the current
            // STATO_ALIM, STATO_COM and INJ_STATUS_N0 readings.
            SwitchAlim(-1);
        }
        /// <summary>
        /// Forza lo stato di alim e com a un  determinato valore 
        /// </summary>
        /// <param name="NewStato"> stato desiderato di alim e com, verranno utilizzati solo i valori 0 o 3, -1 fare direzione a switahalim()</param>
        public void SwitchAlim(int NewStato)
        {
            // Off line there is no ECU exchange. SwitchAlimOffLine toggles the simulated values,
            // NewStato is ignored, and both status flags are cleared before returning.
            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumSWWorkingMode.OffLine)
            {
                SwitchAlimOffLine();
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false;
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSwitchingAlim = false;
                return;
            }

            // IsSkippingInstallerData stays true for the whole exchange. TestInstallerData checks
            // this flag, so it writes no installer data while the ECU_MODE_MASK and STATO_COM
            // writes below are sent.
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = true;
            bool ChangeECUMode = false;
            int i;
            // SettoreStato is the value written to STATO_COM and starts at 0. Any NewStato other
            // than -1, 0 or 3 leaves it at 0, which switches off.
            int SettoreStato = 0;
            // Executes the message of STATO_ALIM before the state values are read below.
            Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.CodMessage, false, false);
            if (NewStato == -1)
            {
                // Toggle rule: STATO_ALIM and STATO_COM both at 0 count as off, so the target
                // becomes 3. Readings of 3 and 3, for example, keep the target at 0 and switch
                // off.
                if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == 0 && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == 0)
                {
                    SettoreStato = 3;
                }
                else
                {
                    // One more state counts as off: STATO_ALIM 0 with STATO_COM 3 and
                    // INJ_STATUS_N0 at 1, read after executing INJ_STATUS_N0's message. Any other
                    // combination switches off.
                    Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(Dispaccio.Instance.ViewModelOneInstance.INJ_STATUS_N0.CodMessage, false, false);
                    if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == 0 && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == 3 && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.INJ_STATUS_N0.Value) == 1)
                    {
                        SettoreStato = 3;
                    }
                }
            }
            else
            {
                // An explicit NewStato of 0 or 3 skips the readings and becomes the target
                // directly.
                if (NewStato == 0)
                {
                    SettoreStato = 0;
                }

                if (NewStato == 3)
                {
                    SettoreStato = 3;
                }

            }

            // STATO_COM is written with ECU_MODE_MASK set. If the mask is not set yet, it is set
            // to 1 and sent, and ChangeECUMode records that this call set it.
            if (!Dispaccio.Instance.ViewModelOneInstance.ECU_MODE_MASK.ValueBool)
            {
                Dispaccio.Instance.Plist.Add(ParametersNameList.ECU_MODE_MASK.ToString(), 1);
                Dispaccio.Instance.Plist.Execute(false, true, false);
                Thread.Sleep(500);
                ChangeECUMode = true;
                // After the 500 ms pause, STATO_ALIM's message is executed up to 40 times until
                // the mask reads true. The code continues even if it never does.
                i = 40;
                while (i > 0 && !Dispaccio.Instance.ViewModelOneInstance.ECU_MODE_MASK.ValueBool)
                {
                    i -= 1;
                    Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.CodMessage, false, false);
                }
            }
            // Queues the target for STATO_COM and sends it, then pauses 500 ms before any polling.
            Dispaccio.Instance.Plist.Add(ParametersNameList.STATO_COM.ToString(), SettoreStato);
            Dispaccio.Instance.Plist.Execute(false, true, false);
            Thread.Sleep(500);
            // The confirmation poll runs only when this call set the mask. It executes
            // STATO_ALIM's message up to 40 times and stops once both STATO_ALIM and STATO_COM
            // equal the target. If the mask was already set on entry, no confirmation is awaited.
            if (ChangeECUMode)
            {
                i = 40;
                while (i > 0 && !(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == SettoreStato && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == SettoreStato))
                {
                    i -= 1;
                    Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.CodMessage, false, false);
                }
            }
            // The mask is written back to 0 whether or not this call set it.
            Dispaccio.Instance.Plist.Add(ParametersNameList.ECU_MODE_MASK.ToString(), 0);
            Dispaccio.Instance.Plist.Execute(false, true, true);
            // Waits up to 40 × 50 ms, about 2 s, for the mask to read false, then clears both
            // status flags.
            i = 40;
            while (i > 0 && Dispaccio.Instance.ViewModelOneInstance.ECU_MODE_MASK.ValueBool)
            {
                i -= 1;
                Thread.Sleep(50);
            }
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false;
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSwitchingAlim = false;

        }

        /// <summary>
        /// Simulates the power toggle on view-model values alone, with no ECU traffic. STATO_ALIM
        /// at 0 counts as off and switches everything on; any other value switches everything off.
        /// </summary>
        public void SwitchAlimOffLine()
        {
            if (Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble == 0)
            {
                // alimenta off line
                Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.UpdateValue(3);
                Dispaccio.Instance.ViewModelOneInstance.STATO_COM.UpdateValue(3);

                // Per-cylinder parameters are looked up by name for indices 0 to N_CIL − 1, so
                // four cylinders give INJ_STATUS_N0 to INJ_STATUS_N3. On switch-on, each injector
                // status becomes 3 and each RIS_INJ gets the same fixed value.
                for (int i = 0; i < Dispaccio.Instance.ViewModelOneInstance.N_CIL.ValueDouble; i++)
                {
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_STATUS_N" + i.ToString())
                        .UpdateValue(3);
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("RIS_INJ_N" + i.ToString())
                        .UpdateValue(8280);
                }
                // LED pattern for the on state: LED_BEN and LED_RIS off, the first three LED_x_4
                // pairs lit, and LED_4_4 off.
                Dispaccio.Instance.ViewModelOneInstance.LED_BEN_0.UpdateValue(0);
                Dispaccio.Instance.ViewModelOneInstance.LED_BEN_1.UpdateValue(0);

                Dispaccio.Instance.ViewModelOneInstance.LED_RIS_0.UpdateValue(0);
                Dispaccio.Instance.ViewModelOneInstance.LED_RIS_1.UpdateValue(0);

                Dispaccio.Instance.ViewModelOneInstance.LED_1_4_0.UpdateValue(1);
                Dispaccio.Instance.ViewModelOneInstance.LED_1_4_1.UpdateValue(1);
                Dispaccio.Instance.ViewModelOneInstance.LED_2_4_0.UpdateValue(1);
                Dispaccio.Instance.ViewModelOneInstance.LED_2_4_1.UpdateValue(1);
                Dispaccio.Instance.ViewModelOneInstance.LED_3_4_0.UpdateValue(1);
                Dispaccio.Instance.ViewModelOneInstance.LED_3_4_1.UpdateValue(1);
                Dispaccio.Instance.ViewModelOneInstance.LED_4_4_0.UpdateValue(0);
                Dispaccio.Instance.ViewModelOneInstance.LED_4_4_1.UpdateValue(0);
            }
            else
            {
                //Spegni alimentazione off line
                Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.UpdateValue(0);
                Dispaccio.Instance.ViewModelOneInstance.STATO_COM.UpdateValue(0);
                // Switching off sets injector status 1 and RIS_INJ 0 for each cylinder. Only
                // LED_BEN is lit; every other LED listed is cleared.
                for (int i = 0; i < Dispaccio.Instance.ViewModelOneInstance.N_CIL.ValueDouble; i++)
                {
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_STATUS_N" + i.ToString())
                        .UpdateValue(1);
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("RIS_INJ_N" + i.ToString())
                        .UpdateValue(0);

                }
                Dispaccio.Instance.ViewModelOneInstance.LED_BEN_0.UpdateValue(1);
                Dispaccio.Instance.ViewModelOneInstance.LED_BEN_1.UpdateValue(1);

                Dispaccio.Instance.ViewModelOneInstance.LED_RIS_0.UpdateValue(0);
                Dispaccio.Instance.ViewModelOneInstance.LED_RIS_1.UpdateValue(0);

                Dispaccio.Instance.ViewModelOneInstance.LED_1_4_0.UpdateValue(0);
                Dispaccio.Instance.ViewModelOneInstance.LED_1_4_1.UpdateValue(0);
                Dispaccio.Instance.ViewModelOneInstance.LED_2_4_0.UpdateValue(0);
                Dispaccio.Instance.ViewModelOneInstance.LED_2_4_1.UpdateValue(0);
                Dispaccio.Instance.ViewModelOneInstance.LED_3_4_0.UpdateValue(0);
                Dispaccio.Instance.ViewModelOneInstance.LED_3_4_1.UpdateValue(0);
                Dispaccio.Instance.ViewModelOneInstance.LED_4_4_0.UpdateValue(0);
                Dispaccio.Instance.ViewModelOneInstance.LED_4_4_1.UpdateValue(0);

            }
            // Only IsSwitchingAlim is cleared here. When called from SwitchAlim, the caller clears
            // IsSkippingInstallerData as well.
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSwitchingAlim = false;
        }

        /// <summary>
        /// Calculate a factor used to convert RPM in Multi-Hertz based on engine model parameters
        /// </summary>
        public long CalculateRPMFactor()
        {
            // Reads N_BOB and N_CIL from the view model and applies the formula of the overload.
            int N_BOB = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_BOB.Value);
            int N_CIL = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);
            return CalculateRPMFactor(N_BOB, N_CIL);
        }

        /// <summary>
        /// Calculate a factor used to convert RPM in Multi-Hertz based on engine model parameters
        /// </summary>
        public long CalculateRPMFactor(int N_BOB, int N_CIL)
        {
            long rpmFactor;
            // Counts above 8, or a zero N_CIL, give 1; this also keeps the division away from
            // zero. Otherwise the factor is 240000000 × N_BOB / (16 × N_CIL) in int arithmetic.
            // For example, N_BOB 4 and N_CIL 4 give 960000000 / 64 = 15000000, and N_BOB 1 and
            // N_CIL 7 give 2142857 with the remainder dropped. With N_BOB at most 8, the product
            // is at most 1920000000, which stays inside int range.
            if ((N_BOB > 8) || (N_CIL > 8) || N_CIL == 0)
            {
                rpmFactor = 1;
            }
            else
                rpmFactor = 240000000 * N_BOB / (16 * N_CIL);
            return rpmFactor;
        }

        /// <summary>
        /// Prefers the cylinder count of the firmware in use. When the firmware, its hardware or
        /// NCil is missing, or NCil is 0, it falls back to DATICOLLAUDO_NCIL from the ECU, so the
        /// result can still be 0 if the ECU reports 0.
        /// </summary>
        public int GetMaxCilinder()
        {
            //get from firmware settings
            var numCil = Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse?.Hardware?.NCil;
            if (!numCil.HasValue || numCil.Value == 0)
            {
                //get from ecu
                numCil = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.DATICOLLAUDO_NCIL.Value);
            }
            return numCil.Value;
        } // GetMaxCilinder
    } // class
}
