/*
 * Shared helpers built around the Dispaccio.Instance singleton: lookup tables from a fixed map or
 * an enum, reading embedded resources, stepping the user level, switching the supply state, and
 * engine arithmetic. ChangeUserLevel and SwitchAlim read and write ApplicationStatus and
 * parameters on Dispaccio.Instance.ViewModelOneInstance, so that view model has to be set up
 * before they run. While online, SwitchAlim talks to the device through MotoreComunicazione and
 * Plist. When the working mode is OffLine it hands off to SwitchAlimOffLine, which only rewrites
 * local parameter values. The calculation helpers read N_BOB, N_CIL and DATICOLLAUDO_NCIL from the
 * same view model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Seltefen.Priv;

namespace Seltefen.Common
{
    public partial class Shared
    {
        #region Properties

        private bool isReconnecting = false;

        /// <summary>
        /// Static, so every Shared instance exposes the same criptCom object.
        /// </summary>
        public static CriptCom CriptCom => criptCom;

        #endregion
        #region Public methods

        /// <summary>
        /// Maps indices 0 to 32 to code strings; indices with no code carry their own number as
        /// text, e.g. 13 maps to "13". A new dictionary is built on every call, and the IQueryable
        /// only wraps it in memory.
        /// </summary>
        [Obsolete("Spostare GetErrorCodesTab a enum (in GenericCIs) poi usare GetEnumAsDictionary")]
        public IQueryable<KeyValuePair<int, String>> GetErrorCodesTab()
        {
            Dictionary<int, String> errorDictionary = new Dictionary<int, String>
            {
                { 0, "P0201" }
                , { 1, "P0202" }
                , { 2, "P0203" }
                , { 3, "P0204" }
                , { 4, "P0205" }
                , { 5, "P0206" }
                , { 6, "P0207" }
                , { 7, "P0208" }
                , { 8, "P0190" }
                , { 9, "P0105" }
                , { 10, "P0115" }
                , { 11, "P0180" }
                , { 12, "P0181" }
                , { 13, "13" }
                , { 14, "14" }
                , { 15, "P0560" }
                , { 16, "16" }
                , { 17, "P0230" }
                , { 18, "P0231" }
                , { 19, "P0600" }
                , { 20, "P0612" }
                , { 21, "P0170" }
                , { 22, "P0173" }
                , { 23, "P0610" }
                , { 24, "24" }
                , { 25, "25" }
                , { 26, "26" }
                , { 27, "27" }
                , { 28, "28" }
                , { 29, "29" }
                , { 30, "30" }
                , { 31, "31" }
                , { 32, "32" },
            };

            return errorDictionary.AsQueryable<KeyValuePair<Int32, String>>();
        }

        /// <summary>
        /// T must be an enum whose underlying type is int, because the unboxing cast needs it. Of
        /// names sharing one value, the first declared names it (ToString picks any of them). A
        /// non-enum T returns null.
        /// </summary>
        public IQueryable<KeyValuePair<int, String>> GetEnumAsDictionary<T>()
        {
            Dictionary<int, String> enumValsAndDefinitions = new Dictionary<int, String>();
            if (typeof(T).IsEnum)
            {
                // Public static fields of an enum are exactly its named members; the instance
                // field that holds the underlying value is not matched by these flags.
                foreach (var field in typeof(T).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
                {
                    enumValsAndDefinitions.TryAdd((int)field.GetValue(null), field.Name);
                }
                return enumValsAndDefinitions.AsQueryable<KeyValuePair<int, String>>();
            }
            return null;
        }

        /// <summary>
        /// Scans every manifest resource name with a suffix match, so "x.png" also matches
        /// "Seltefen.Images.box.png". The loop does not stop at a match, so the last matching name
        /// wins. Returns null when nothing matches; otherwise the returned stream is open and the
        /// caller disposes it.
        /// </summary>
        public Stream GetResourceStream(String filename)
        {
            Stream s = null;
            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            foreach (var name in executingAssembly.GetManifestResourceNames())
            {
                if (name.EndsWith(filename))
                {
                    s = executingAssembly.GetManifestResourceStream(name);
                }
            }
            return s;
        }

        /// <summary>
        /// Uses the same suffix lookup as GetResourceStream, with the last match winning, but
        /// decodes the whole resource as UTF-8 text. An empty string comes back when no name
        /// matches.
        /// </summary>
        public String GetResourceTextFile(String filename)
        {
            String response = string.Empty;
            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            foreach (var name in executingAssembly.GetManifestResourceNames())
            {
                if (name.EndsWith(filename))
                {
                    using (var stream = executingAssembly.GetManifestResourceStream(name))
                    {
                        // The buffer is sized from stream.Length so the resource is read in one
                        // call. A UTF-8 byte order mark, if present, stays in the result as a
                        // U+FEFF character because GetString does not strip it.
                        byte[] bytes = new byte[stream.Length];
                        stream.Read(bytes, 0, bytes.Length);
                        response = Encoding.UTF8.GetString(bytes);
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// Steps ApplicationStatus.UserLevel one notch for a cockpit button press or a keyboard
        /// combination. Outside Execution.Ver, raising the level past Standard may go through
        /// UnlokCode with a code picked at random from the distribution's list instead of being set
        /// directly. With Execution.Ver every step is direct. The main window is refreshed only if
        /// the level ends up different.
        /// </summary>
        public void ChangeUserLevel(EnumChangeUserLevelSWOrigin Type)
        {
            // A hardware key level other than Off blocks software level changes, unless
            // Execution.Ver is set.
            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyUserLevel != (int)EnumChangeUserLevelKeyOrigin.Off && !Execution.Ver)
            {
                return;
            }
            // Kept for comparison after the switch, because some paths only call UnlokCode and the
            // level may or may not change.
            EnumUserLevel vecchioLivello = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel;
            switch (Type)
            {
                case EnumChangeUserLevelSWOrigin.ButtonCockpit:
                    if (!Execution.Ver)
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel != EnumUserLevel.NoPassword)
                        {
                            switch (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                            {
                                case EnumUserLevel.NoPassword:
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = Dispaccio.Instance.HasValidLicense ? EnumUserLevel.Standard : EnumUserLevel.NoLicenseLevel;
                                    break;
                                case EnumUserLevel.Standard:
                                    // From Standard, Expert is set directly if it is already
                                    // available. Otherwise the unlock prompt is used, unless the
                                    // distribution has SuperExpertPerm and the SuperExpertFile_EX
                                    // flag is true.
                                    if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevelExpertAvail)
                                    {
                                        // Stays false when SuperExpertFile_EX is missing, which
                                        // rules out the direct route to Expert below.
                                        bool valorePermesso = false;
                                        if (Dispaccio.Instance.ViewModelOneInstance.SuperExpertFile_EX != null)
                                        {
                                            valorePermesso = Dispaccio.Instance.ViewModelOneInstance.SuperExpertFile_EX.ValueBool;
                                        }
                                        if (Dispaccio.Instance.DistributionInUse.UnlockCodesExpert?.Length != 0 && !(Dispaccio.Instance.DistributionInUse.SuperExpertPerm && valorePermesso != false))
                                        {
                                            // Codes are one per line, and RemoveEmptyEntries drops
                                            // blank lines: on Windows "A\r\nB\r\n\r\nC" gives
                                            // three codes.
                                            var UnlockLista = Dispaccio.Instance.DistributionInUse.UnlockCodesExpert.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                                            Random randomNumber = new Random();
                                            // Random.Next(n) returns 0 to n-1, so with Length - 1
                                            // and three codes the index is 0 or 1; with one code
                                            // Next(0) returns 0. The index is passed as text along
                                            // with the chosen code and the target level.
                                            int Index = randomNumber.Next(UnlockLista.Length - 1);
                                            Dispaccio.Instance.CommonUseIntance.UnlokCode(Index.ToString(), UnlockLista[Index], EnumUserLevel.Expert);
                                        }
                                        else
                                        {
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.Expert;
                                        }
                                    }
                                    else
                                    {
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.Expert;

                                    }
                                    break;
                                // Any elevated level drops back to Standard on the button; no
                                // branch of the button path sets SuperExpert.
                                case EnumUserLevel.Expert:
                                case EnumUserLevel.SuperExpert:
                                case EnumUserLevel.Fentalia:
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.Standard;
                                    break;
                            }
                        }
                        else
                        {
                            // With NoPasswordLevel set, NoPassword is left only through UnlokCode,
                            // aiming at Standard or NoLicenseLevel. That happens only when expert
                            // is not yet available, CodDistribution contains the given text and
                            // expert codes exist; otherwise the level stays NoPassword.
                            if (Dispaccio.Instance.DistributionInUse.NoPasswordLevel)
                            {
                                if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevelExpertAvail && Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("05GALDARO_ZALVIRIO") && Dispaccio.Instance.DistributionInUse.UnlockCodesExpert != string.Empty)
                                {
                                    var UnlockLista = Dispaccio.Instance.DistributionInUse.UnlockCodesExpert.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                                    Random randomNumber = new Random();
                                    int Index = randomNumber.Next(UnlockLista.Length - 1);
                                    Dispaccio.Instance.CommonUseIntance.UnlokCode(Index.ToString(), UnlockLista[Index], Dispaccio.Instance.HasValidLicense ? EnumUserLevel.Standard : EnumUserLevel.NoLicenseLevel);
                                    // NoPasswordLevel is cleared only if expert access reads as
                                    // available after UnlokCode returns, so later presses take the
                                    // direct else branch below.
                                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevelExpertAvail)
                                    {
                                        Dispaccio.Instance.DistributionInUse.NoPasswordLevel = false;
                                    }
                                }

                            }
                            else
                            {
                                // Without NoPasswordLevel, the exit from NoPassword is direct and
                                // depends on the license: Standard with a valid license,
                                // NoLicenseLevel without.
                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = Dispaccio.Instance.HasValidLicense ? EnumUserLevel.Standard : EnumUserLevel.NoLicenseLevel;
                            }
                        }
                    }
                    else
                    {
                        // With Execution.Ver the button cycles without unlock codes. NoPassword
                        // goes to Standard or NoLicenseLevel and clears NoPasswordLevel, Standard
                        // goes to Expert, and any higher level returns to Standard.
                        switch (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                        {
                            case EnumUserLevel.NoPassword:
                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = Dispaccio.Instance.HasValidLicense ? EnumUserLevel.Standard : EnumUserLevel.NoLicenseLevel;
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
                    }
                    break;
                // Follows the button's rules for NoPassword and Standard, but the keyboard can
                // also climb from Expert to SuperExpert.
                case EnumChangeUserLevelSWOrigin.KeyboardCombination:
                    if (!Execution.Ver)
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel != EnumUserLevel.NoPassword)
                        {
                            switch (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                            {
                                case EnumUserLevel.NoPassword:
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = Dispaccio.Instance.HasValidLicense ? EnumUserLevel.Standard : EnumUserLevel.NoLicenseLevel;
                                    break;
                                case EnumUserLevel.Standard:
                                    // Uses the same Standard to Expert rule as the button branch.
                                    if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevelExpertAvail)
                                    {
                                        bool valorePermesso = false;
                                        if (Dispaccio.Instance.ViewModelOneInstance.SuperExpertFile_EX != null)
                                        {
                                            valorePermesso = Dispaccio.Instance.ViewModelOneInstance.SuperExpertFile_EX.ValueBool;
                                        }
                                        if (Dispaccio.Instance.DistributionInUse.UnlockCodesExpert?.Length != 0 && !(Dispaccio.Instance.DistributionInUse.SuperExpertPerm && valorePermesso != false))
                                        {
                                            var UnlockLista = Dispaccio.Instance.DistributionInUse.UnlockCodesExpert.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                                            Random randomNumber = new Random();
                                            int Index = randomNumber.Next(UnlockLista.Length - 1);
                                            Dispaccio.Instance.CommonUseIntance.UnlokCode(Index.ToString(), UnlockLista[Index], EnumUserLevel.Expert);
                                        }
                                        else
                                        {
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.Expert;
                                        }
                                    }
                                    else
                                    {
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.Expert;
                                    }
                                    break;
                                case EnumUserLevel.Expert:
                                    // From Expert, SuperExpert is set directly if it is already
                                    // available. Otherwise, if super-expert codes exist,
                                    // SuperExpertPerm plus a true SuperExpertFile_EX flag also
                                    // grants it directly; else a random super-expert code goes to
                                    // UnlokCode. An empty UnlockCodesSuperExpert leaves the level
                                    // unchanged.
                                    var valorePermesso2 = false;
                                    if (Dispaccio.Instance.ViewModelOneInstance.SuperExpertFile_EX != null)
                                    {
                                        valorePermesso2 = Dispaccio.Instance.ViewModelOneInstance.SuperExpertFile_EX.ValueBool;
                                    }
                                    if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevelSuperExpertAvail)
                                    {
                                        if (Dispaccio.Instance.DistributionInUse.UnlockCodesSuperExpert != string.Empty)
                                        {
                                            if (Dispaccio.Instance.DistributionInUse.SuperExpertPerm)
                                            {
                                                if (valorePermesso2)
                                                {
                                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.SuperExpert;
                                                    // This break leaves the switch, so the unlock prompt
                                                    // below is skipped.
                                                    break;
                                                }
                                            }
                                            var UnlockLista = Dispaccio.Instance.DistributionInUse.UnlockCodesSuperExpert.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                                            Random randomNumber = new Random();
                                            int Index = randomNumber.Next(UnlockLista.Length - 1);
                                            Dispaccio.Instance.CommonUseIntance.UnlokCode(Index.ToString(), UnlockLista[Index], EnumUserLevel.SuperExpert);
                                        }
                                    }
                                    else
                                    {
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.SuperExpert;
                                    }
                                    break;
                                // SuperExpert returns to Standard. Fentalia has no case here, so
                                // outside Execution.Ver the keyboard leaves it unchanged.
                                case EnumUserLevel.SuperExpert:
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.Standard;
                                    break;
                            }
                        }
                        else
                        {
                            // NoPassword handling matches the button branch, including clearing
                            // NoPasswordLevel once expert reads as available.
                            if (Dispaccio.Instance.DistributionInUse.NoPasswordLevel)
                            {
                                if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevelExpertAvail && Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("05GALDARO_ZALVIRIO") && Dispaccio.Instance.DistributionInUse.UnlockCodesExpert != string.Empty)
                                {
                                    var UnlockLista = Dispaccio.Instance.DistributionInUse.UnlockCodesExpert.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                                    Random randomNumber = new Random();
                                    int Index = randomNumber.Next(UnlockLista.Length - 1);
                                    Dispaccio.Instance.CommonUseIntance.UnlokCode(Index.ToString(), UnlockLista[Index], Dispaccio.Instance.HasValidLicense ? EnumUserLevel.Standard : EnumUserLevel.NoLicenseLevel);
                                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevelExpertAvail)
                                    {
                                        Dispaccio.Instance.DistributionInUse.NoPasswordLevel = false;
                                    }
                                }

                            }
                            else
                            {
                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = Dispaccio.Instance.HasValidLicense ? EnumUserLevel.Standard : EnumUserLevel.NoLicenseLevel;
                            }
                        }
                    }
                    else
                    {
                        // With Execution.Ver the keyboard cycles NoPassword →
                        // Standard/NoLicenseLevel → Expert → SuperExpert → Fentalia → NoPassword.
                        switch (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                        {
                            case EnumUserLevel.NoPassword:
                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = Dispaccio.Instance.HasValidLicense ? EnumUserLevel.Standard : EnumUserLevel.NoLicenseLevel;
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
                    }
                    break;
            }
            // Refreshing only on a real change means an UnlokCode call that leaves the level as it
            // was, or a level with no matching case, causes no redraw.
            if (vecchioLivello != Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
            {
                Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(true);
            }
        }

        /// <summary>
        /// Passing -1 makes SwitchAlim choose the target state from the values it reads from the
        /// device.
        /// </summary>
        public void SwitchAlim()
        {
            SwitchAlim(-1);
        }
        /// <summary>
        /// Moves the supply state to stateGS_TEST_INJCABLE or stateGS_OK. Offline it delegates to
        /// SwitchAlimOffLine and ignores NewStato. Online it blocks the calling thread for at least
        /// a second of Thread.Sleep, plus up to three polling loops of 40 rounds each.
        /// </summary>
        public void SwitchAlim(int NewStato)
        {
            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.OffLine)
            {
                SwitchAlimOffLine();
            }
            else
            {
                // Set before any device traffic and cleared at the end of both paths.
                // IsSwitchingAlim is also cleared there, but this method never sets it.
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = true;
                bool eraInDialogMode = false;
                int Times;
                // statoAlim starts at 0 and stays 0 whenever no rule below picks a state.
                int statoAlim = 0;
                // Fresh read of STATO_ALIM, so the decision below uses current device values.
                Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.CodMessage);
                if (NewStato == -1)
                {
                    // When both states are 0, the target becomes stateGS_TEST_INJCABLE.
                    if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == 0 && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == 0)
                    {
                        statoAlim = (int)EnumHWStates.stateGS_TEST_INJCABLE;
                    }
                    else
                    {
                        // Otherwise INJ_STATUS_N0 is read as well. The target is
                        // stateGS_TEST_INJCABLE only when STATO_ALIM is 0, STATO_COM is already
                        // stateGS_TEST_INJCABLE and injector 0 status is 1; in every other case
                        // statoAlim stays 0.
                        Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(Dispaccio.Instance.ViewModelOneInstance.INJ_STATUS_N0.CodMessage);
                        if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == 0
                            && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == (int)EnumHWStates.stateGS_TEST_INJCABLE
                            && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.INJ_STATUS_N0.Value) == 1)
                        {
                            statoAlim = (int)EnumHWStates.stateGS_TEST_INJCABLE;
                        }
                    }
                }
                else
                {
                    // An explicit request accepts only stateGS_OK or stateGS_TEST_INJCABLE; any
                    // other value leaves statoAlim at 0.
                    if (NewStato == (int)EnumHWStates.stateGS_OK)
                        statoAlim = (int)EnumHWStates.stateGS_OK;
                    if (NewStato == (int)EnumHWStates.stateGS_TEST_INJCABLE)
                        statoAlim = (int)EnumHWStates.stateGS_TEST_INJCABLE;
                }

                // If ECU_MODE_MASK reads false, it is set to 1 before STATO_COM is written. The
                // code then waits 500 ms and re-reads STATO_ALIM up to 40 times while the mask
                // still reads false.
                if (Dispaccio.Instance.ViewModelOneInstance.ECU_MODE_MASK.ValueBool == false)
                {
                    Dispaccio.Instance.Plist.Add("ECU_MODE_MASK", 1);
                    Dispaccio.Instance.Plist.Execute(false, true);
                    Thread.Sleep(500);
                    // Records that this call raised the mask, which turns on the confirmation loop
                    // after the write.
                    eraInDialogMode = true;
                    Times = 40;
                    while (Times > 0 && Dispaccio.Instance.ViewModelOneInstance.ECU_MODE_MASK.ValueBool == false)
                    {
                        Times--;
                        Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.CodMessage);
                    }
                }

                // Plist.Add followed by Execute writes the named value; here the chosen target
                // goes to STATO_COM.
                Dispaccio.Instance.Plist.Add("STATO_COM", statoAlim);
                Dispaccio.Instance.Plist.Execute(false, true);
                Thread.Sleep(500);
                // Runs only when the mask was raised here. It re-reads STATO_ALIM up to 40 times
                // until STATO_ALIM and STATO_COM both equal the target, e.g. both 0 when no rule
                // picked a state. Between reads there is no wait beyond ExecuteLockingMessage
                // itself.
                if (eraInDialogMode)
                {
                    Times = 40;
                    while (Times > 0 && (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) != statoAlim || SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) != statoAlim))
                    {
                        Times--;
                        Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.CodMessage);
                    }
                }
                // The mask is set back to 0 on every online call, even when it was already 1 on
                // entry. The loop then waits up to 40 × 50 ms = 2 s for it to read false, and the
                // method carries on if it still does not.
                Dispaccio.Instance.Plist.Add("ECU_MODE_MASK", 0);
                Dispaccio.Instance.Plist.Execute(false, true, true);
                Times = 40;
                while (Times > 0 && Dispaccio.Instance.ViewModelOneInstance.ECU_MODE_MASK.ValueBool == true)
                {
                    Times--;
                    Thread.Sleep(50);
                }
            }
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false;
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSwitchingAlim = false;
        }

        public void SwitchAlimOffLine()
        {
            if (Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble == 0)
            {
                Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.UpdateValue((int)EnumHWStates.stateGS_TEST_INJCABLE);
                Dispaccio.Instance.ViewModelOneInstance.STATO_COM.UpdateValue((int)EnumHWStates.stateGS_TEST_INJCABLE);
                // Updates one pair of INJ_STATUS_N{i} and RIS_INJ_N{i} per cylinder, looked up by
                // built names: with N_CIL 4 that is N0 to N3.
                for (int i = 0; i < Dispaccio.Instance.ViewModelOneInstance.N_CIL.ValueDouble; i++)
                {
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_STATUS_N" + i).UpdateValue((int)EnumHWStates.stateGS_TEST_INJCABLE);
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("RIS_INJ_N" + i).UpdateValue(8280);
                }
                // LED pattern for this state: the LED_BEN and LED_RIS pairs off, the LED_1_4,
                // LED_2_4 and LED_3_4 pairs on, and LED_4_4 off.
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
                // Back to stateGS_OK: injector status 1 and RIS_INJ 0 for each cylinder, with only
                // the LED_BEN pair lit.
                Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.UpdateValue((int)EnumHWStates.stateGS_OK);
                Dispaccio.Instance.ViewModelOneInstance.STATO_COM.UpdateValue((int)EnumHWStates.stateGS_OK);
                for (int i = 0; i < Dispaccio.Instance.ViewModelOneInstance.N_CIL.ValueDouble; i++)
                {
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_STATUS_N" + i).UpdateValue(1);
                    Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("RIS_INJ_N" + i).UpdateValue(0);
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
            // Cleared here as well as in SwitchAlim, so a direct call also ends the switching
            // flag.
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSwitchingAlim = false;
        }

        /// <summary>
        /// Reads N_BOB and N_CIL from the view model and defers to the two-argument overload.
        /// </summary>
        public long CalculateRPMFactor()
        {
            int N_BOB = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_BOB.Value);
            int N_CIL = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);

            return CalculateRPMFactor(N_BOB, N_CIL);
        }

        /// <summary>
        /// Returns 1 when either count is above 8 or N_CIL is 0. Otherwise it returns (240000000 ×
        /// N_BOB) / (16 × N_CIL); for example, N_BOB 2 and N_CIL 4 give 480000000 / 64 = 7500000.
        /// </summary>
        public long CalculateRPMFactor(int N_BOB, int N_CIL)
        {
            long RPM_FACTOR;

            if (N_BOB > 8 || N_CIL > 8 || N_CIL == 0)
            {
                RPM_FACTOR = 1;
            }
            else
            {
                // Both operands are int, so the product is computed in 32 bits before being
                // widened to long. The N_BOB check caps it at 1920000000, below int.MaxValue.
                // Division truncates: N_BOB 1 and N_CIL 7 give 240000000 / 112 = 2142857.
                RPM_FACTOR = (240000000 * N_BOB) / (16 * N_CIL);
            }

            return RPM_FACTOR;
        }

        /// <summary>
        /// Prefers the cylinder count of the firmware in use. The null-conditional chain yields
        /// null if FirmwareInUse or Hardware is missing, and in that case, or when NCil is 0,
        /// DATICOLLAUDO_NCIL is used instead. For example, firmware NCil 0 with DATICOLLAUDO_NCIL 6
        /// returns 6.
        /// </summary>
        public int GetMaxCilinder()
        {
            int? NCilinder = Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse?.Hardware?.NCil;

            if (NCilinder == null || NCilinder == 0)
            {
                NCilinder = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.DATICOLLAUDO_NCIL.Value);
            }
            return NCilinder.Value;
        }
        #endregion
    }
}
