using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using Microsoft.Win32;
using Seltefen;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using Ionic.Zip;

namespace GalneLix
{
    public partial class CommonUseWin : Seltefen.Priv.CommonUse
    {
        /// <summary>
        /// A null parametro leaves cmd empty, so no case matches and the call returns without
        /// effect. Branches that touch WPF objects, such as VerPsw, CloseComunication and
        /// RestoreSavedLine, go through Application.Current.Dispatcher themselves. Other branches
        /// run their waits, sleeps and ECU messages directly on the thread that called this method.
        /// </summary>
        public override void ExecuteCommand(object parametro)
        {
            // cmd and subCmd start as empty strings rather than null. Every later comparison and
            // concatenation can then use them without a null check, even when the text has no
            // "=#=" part.
            string cmd = string.Empty;
            string subCmd = string.Empty;
            // parameters starts as a zero-length array, so branches can read parameters.Length
            // safely. It only grows when the sub-command carries '#' pieces. Branches that index
            // parameters[0] or parameters[1] without checking the length depend on the caller
            // supplying those pieces.
            string[] parameters = new string[0];
            if (parametro != null)
            {
                // The command string has the form "CMD=#=SUB#p1#p2". For example,
                // "FUNC=#=InjOnOff#3" gives cmd "FUNC", subCmd "InjOnOff" and parameters ["3"].
                // RemoveEmptyEntries drops empty pieces, so a missing part leaves cmd or subCmd
                // empty and parameters stays a zero-length array, never null.
                string[] arrPar = parametro.ToString().Split(new string[] { "=#=" }, StringSplitOptions.RemoveEmptyEntries);
                // A text made only of separators, such as "=#=", splits into no pieces at all, so
                // cmd stays empty and nothing runs.
                if (arrPar.Length > 0)
                {
                    // Only the first two pieces are used. In "A=#=B=#=C" the piece "C" is ignored,
                    // because only arrPar[0] and arrPar[1] are ever read.
                    cmd = arrPar[0];
                    if (arrPar.Length > 1)
                    {
                        // Without a '#', the whole second piece is the sub-command and parameters
                        // stays empty. For example, "FUNC=#=Close" gives subCmd "Close".
                        subCmd = arrPar[1];
                        // Only the sub-command part can carry '#'-separated parameters. The first
                        // piece becomes the sub-command and the rest are copied, in order, into
                        // parameters.
                        if (subCmd.Contains("#"))
                        {
                            // Empty pieces are dropped here too. A sub-command text such as "#5"
                            // therefore has no leading name: the sub-command becomes "5" and
                            // parameters stays empty.
                            string[] arrPar1 = subCmd.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                            subCmd = arrPar1[0];
                            // The array is resized to one less than the number of pieces before
                            // the copy, so it holds exactly the trailing values. For example,
                            // "InjOnOff#3#x" splits into ["InjOnOff","3","x"] and gives parameters
                            // ["3","x"].
                            Array.Resize(ref parameters, arrPar1.Length - 1);
                            Array.Copy(arrPar1, 1, parameters, 0, arrPar1.Length - 1);
                        }
                    }
                }
            }
            // An unknown cmd falls through the switch and does nothing.
            switch (cmd)
            {
                // subCmd is passed straight through as the language identifier for
                // LoadTranslations. The window refresh comes afterwards, so it runs once the new
                // translation set has been loaded.
                case "LANGUAGE":
                    //CURRENT LANGUAGE
                    Dispaccio.Instance.LoadTranslations(subCmd);
                    RefreshMainWindow(true);
                    break;
                case "MENU":
                    {
                        // updateType stays empty and is passed unchanged to NewMenuView, because
                        // no branch here assigns it.
                        string updateType = string.Empty;
                        // The menu name in subCmd is looked up as a distribution function, and
                        // only a non-null result lets a view be built.
                        DistributionFunction df = FindDistributionFunction(subCmd);
                        // canOpenWin acts as a re-entrancy guard: while one menu view is being
                        // built, a second MENU request is ignored. An unknown menu name yields no
                        // distribution function and is also ignored.
                        if (df != null && !canOpenWin)
                        {
                            canOpenWin = true;
                            NewMenuView(subCmd, updateType, df);
                            // The guard is cleared as soon as NewMenuView returns. It therefore
                            // only covers the time the view is being built on this thread.
                            canOpenWin = false;
                        }
                        break;
                    }
                case "FUNC":
                    if (subCmd != null)
                    {
                        // A sub-command that matches no case falls to the default branch and does
                        // nothing.
                        switch (subCmd)
                        {
                            case "Close":
                                // Closes the current window through CurrWindowClose. MapsWriteAxis
                                // uses the same call before it writes the axes.
                                CurrWindowClose();
                                break;
                            case "VerPsw":
                                // The password check touches WPF controls, so it runs on the UI
                                // dispatcher. Only the first active window is handled, because of
                                // the break below.
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    // The loop looks for the active window among all windows of
                                    // the application. The password dialog must be the focused
                                    // window when this command arrives, or nothing happens.
                                    foreach (Window win in Application.Current.Windows)
                                    {
                                        if (win.IsActive)
                                        {
                                            // The controls are found by name: a PasswordBox
                                            // "txtPsw" and ucLabels "labelTry" and "lblErr".
                                            // Renaming any of them in the dialog breaks this
                                            // branch, because each lookup result is cast and used
                                            // directly.
                                            ChildControls cc = new ChildControls();
                                            System.Windows.Controls.PasswordBox txtsPsw = (System.Windows.Controls.PasswordBox)cc.GetChildControlByName(win, "txtPsw");
                                            // A correct password marks access as granted and
                                            // closes the dialog. Any other value uses up one
                                            // attempt.
                                            if (Dispaccio.Instance.PasswordECUVerifyAccess(txtsPsw.Password))
                                            {
                                                // passwordOK is set before Close. Any code that runs
                                                // when the dialog closes already sees the positive
                                                // result.
                                                Dispaccio.Instance.passwordOK = true;
                                                win.Close();
                                            }
                                            else
                                            {
                                                ucLabel lblsTry = (ucLabel)cc.GetChildControlByName(win, "labelTry");
                                                // passwordTry counts the attempts left and is
                                                // decreased before it is tested. For example, with 3
                                                // left, a wrong entry shows 2, and the third wrong
                                                // entry brings it to 0, which closes the dialog.
                                                Dispaccio.Instance.passwordTry--;
                                                // While attempts remain, the counter is shown, the
                                                // error label made visible and the box cleared for a
                                                // new try.
                                                if (Dispaccio.Instance.passwordTry > 0)
                                                {
                                                    // The label shows the new remaining count. The error
                                                    // label is made visible here and is not hidden again
                                                    // in this branch.
                                                    lblsTry.lblTitle.Text = Dispaccio.Instance.passwordTry.ToString();
                                                    ((ucLabel)cc.GetChildControlByName(win, "lblErr")).Visibility = Visibility.Visible;
                                                    txtsPsw.Password = string.Empty;
                                                }
                                                else
                                                {
                                                    // With no attempts left the dialog always closes
                                                    // with passwordOK false. Distributions that allow a
                                                    // no-password level also drop the user to the TTT
                                                    // level, so the tool keeps running with reduced
                                                    // rights.
                                                    if (Dispaccio.Instance.DistributionInUse.NoPasswordLevel)
                                                    {
                                                        // The user level is lowered before passwordOK is
                                                        // cleared and the window closes. Code that reacts to
                                                        // the close already sees the TTT level.
                                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel = EnumUserLevel.TTT;
                                                        Dispaccio.Instance.passwordOK = false;
                                                        win.Close();
                                                    }
                                                    else
                                                    {
                                                        Dispaccio.Instance.passwordOK = false;
                                                        win.Close();
                                                    }
                                                }
                                            }
                                            // This break leaves the foreach, so only the first
                                            // active window found is handled, even if more windows
                                            // report IsActive.
                                            break;
                                        }
                                    }
                                });//end invoke
                                break;
                            // The true argument to ComunicationStop is the same one DEMO passes
                            // before it enters demo mode.
                            case "CloseComunication":
                                try
                                {
                                    // Stopping communication and refreshing the connection widgets
                                    // is best effort. Any exception is swallowed so that closing
                                    // never fails.
                                    Dispaccio.Instance.MotoreComunicazione.ComunicationStop(true);
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        ChildControls cc = new ChildControls();
                                        // All UcConnectionInfoBase controls under
                                        // StaticInfo.MainWin.Main are gathered through
                                        // ChildControls.GetChildren, with 10 as its second
                                        // argument. Each one is refreshed so that it shows the
                                        // stopped connection.
                                        foreach (UcConnectionInfoBase uci in cc.GetChildren(StaticInfo.MainWin.Main, 10).OfType<UcConnectionInfoBase>())
                                        {
                                            uci.Refresh();
                                        }
                                    });
                                }
                                catch { }
                                break;
                            case "SWITCHGASREQUEST":
                                // IsSwitchingAlim keeps a second switch request from starting
                                // while one is in progress. SWITCHGAS clears the flag once the ECU
                                // has acknowledged.
                                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSwitchingAlim)
                                {
                                    // A request made while a switch is already in progress is
                                    // dropped silently, with no message to the user.
                                    break;
                                }
                                // The flag is raised before the nested command runs. A second
                                // SWITCHGASREQUEST arriving during the switch is then refused.
                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSwitchingAlim = true;
                                // Holding either Shift key while requesting the switch takes the
                                // forced path instead of the normal one. The request comes on a
                                // background thread, so the keys are read on the UI thread.
                                if (Application.Current.Dispatcher.Invoke(() => Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)))
                                {
                                    // The forced or normal switch is dispatched through
                                    // CommonUseIntance, so it runs synchronously on this same
                                    // thread. SWITCHGASREQUEST returns only when that nested
                                    // command has finished.
                                    Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=SWITCHGASFORCED");
                                }
                                else
                                {
                                    Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=SWITCHGAS");
                                }
                                break;
                            case "SWITCHGASFORCED":
                                // Online, the forced switch runs with the update message held open
                                // (CanCloseUpdateMessage false) so it cannot be dismissed
                                // mid-operation. Offline, only the local state is switched.
                                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.ON_LINE)
                                {
                                    // The message is made non-closable before it is shown.
                                    // CanCloseUpdateMessage is set true again just before
                                    // UpdateMSGClose, so the close call can take effect.
                                    this.CanCloseUpdateMessage = false;
                                    this.UpdateMSGShow();

                                    // The switch itself runs between showing and closing the
                                    // update message, so the message stays up for the whole
                                    // duration of sh.SwitchAlim.
                                    sh.SwitchAlim();

                                    this.CanCloseUpdateMessage = true;
                                    this.UpdateMSGClose();
                                }
                                else
                                {
                                    // Offline there is no ECU to acknowledge, so no update message
                                    // is shown and sh.SwitchAlimOffLine is called directly.
                                    sh.SwitchAlimOffLine();
                                }
                                break;
                            case "SWITCHGAS":
                                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.ON_LINE)
                                {
                                    // Setting FORCE_SWIT_MASK asks the ECU to switch. The loop
                                    // then polls every 50 ms until the ECU clears the flag, with
                                    // no timeout, so this blocks the calling thread for as long as
                                    // the ECU takes.
                                    Dispaccio.Instance.ViewModelOneInstance.FORCE_SWIT_MASK.UpdateValue(1);
                                    while (Dispaccio.Instance.ViewModelOneInstance.FORCE_SWIT_MASK.ValueBool)
                                    {
                                        Thread.Sleep(50);
                                    }
                                    // The flag is cleared only after the ECU has dropped
                                    // FORCE_SWIT_MASK. Until then, SWITCHGASREQUEST ignores new
                                    // requests.
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSwitchingAlim = false;
                                }
                                else
                                {
                                    // The offline path is the same call as in SWITCHGASFORCED, so
                                    // forced and normal switching only differ when online.
                                    sh.SwitchAlimOffLine();
                                }
                                break;
                            case "RESETALL":
                                // This only opens the "FirmwareUpdateReqConfig" dialog through
                                // CommonUseIntance. Nothing is reset here directly.
                                Dispaccio.Instance.CommonUseIntance.OpenFormDialog("FirmwareUpdateReqConfig");
                                break;
                            case "SETVERGINE":
                                {
                                    // Every parameter carried by the same message as
                                    // LOGSTATUSCLRILL is set to 255, together with the interface
                                    // type name. The batch is then written and the log reset
                                    // command is sent.
                                    var mp = Dispaccio.Instance.GetMessageParameter(ParametersNameList.LOGSTATUSCLRILL.ToString());
                                    // When LOGSTATUSCLRILL has no message mapping, mp is null and
                                    // the loop is skipped. The INTERFACE_TYPE_NAME write, the
                                    // batch and the log reset command still go ahead.
                                    if (mp != null)
                                    {
                                        foreach (var mp2 in Dispaccio.Instance.MessageParameterList.Where(x => x.CodMessage == mp.CodMessage))
                                        {
                                            // Parameters are matched by CodMessage, so every
                                            // parameter that shares LOGSTATUSCLRILL's message gets
                                            // the value 255, including LOGSTATUSCLRILL itself.
                                            Dispaccio.Instance.Plist.Add(mp2.Parameter.Name, 255);
                                        }
                                    }

                                    Dispaccio.Instance.Plist.Add(ParametersNameList.INTERFACE_TYPE_NAME.ToString(), 255);
                                    // The batch is sent with the flags (false, true, false). The
                                    // log reset message is only sent after Execute has returned.
                                    Dispaccio.Instance.Plist.Execute(false, true, false);

                                    Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(enumCommandName.CMD_LOG_RES.ToString(), true, false);
                                    // The alert text "FATTO" is passed as a literal and not
                                    // through GetTranslation, so it is shown untranslated in every
                                    // language.
                                    AlertMSGShow("FATTO", true);
                                    break;
                                }
                            case "VerifyLicense":
                                {
                                    // valid and endDate stay false and DateTime.MinValue unless
                                    // every check below passes. They are published on every path,
                                    // so a failed check can never leave an earlier result in
                                    // place.
                                    bool valid = false;
                                    byte[] iv = new byte[16];
                                    // decrypted and cData are both 13 bytes, the size of the
                                    // ciphertext. The decrypted layout read later (date, PC bytes,
                                    // distribution byte, checksum) fits in those 13 bytes.
                                    byte[] decrypted = new byte[13];
                                    // key is overwritten by the encryptor output further down, so
                                    // its 32-byte initial size is only a placeholder.
                                    byte[] key = new byte[32];
                                    byte[] cData = new byte[13];
                                    // mac receives the 8 bytes at decrypted offset 3, which are
                                    // compared as hex text with part of UID_PC.
                                    byte[] mac = new byte[8];
                                    DateTime endDate = DateTime.MinValue;
                                    // The licence code comes only from this process-level
                                    // environment variable. If it is absent or empty, valid stays
                                    // false and endDate stays DateTime.MinValue.
                                    var licenseCodeBase64 = Environment.GetEnvironmentVariable("Autr:License:Code", EnvironmentVariableTarget.Process);
                                    if (!string.IsNullOrEmpty(licenseCodeBase64))
                                    {
                                        var licenseCodeRaw = Convert.FromBase64String(licenseCodeBase64);
                                        // Once decoded, the Base64 text is no longer needed, and
                                        // only the raw bytes are used from here on.
                                        licenseCodeBase64 = null;
                                        // Layout of the 18 raw bytes: byte 0 is the licence
                                        // version (it must be a defined EnumLicenseVersion), bytes
                                        // 1-13 are the 13-byte ciphertext, and bytes 14-17
                                        // complete the IV.
                                        if (licenseCodeRaw != null && Enum.IsDefined(typeof(EnumLicenseVersion), (int)licenseCodeRaw[0]) && licenseCodeRaw.Length == 18)
                                        {
                                            // The 16-byte IV is the first 12 bytes of the
                                            // distribution's IV base followed by the last 4 bytes
                                            // of the licence code.
                                            Buffer.BlockCopy(Dispaccio.Instance.DistributionInUse.LicenseIvBase, 0, iv, 0, 12);
                                            // For example, raw bytes 14, 15, 16 and 17 become
                                            // iv[12] to iv[15]. LicenseIvBase therefore supplies
                                            // at least the first 12 IV bytes.
                                            Buffer.BlockCopy(licenseCodeRaw, 14, iv, 12, 4);

                                            // raw[1] to raw[13] are copied to cData[0] to
                                            // cData[12]. Together with the version byte and the 4
                                            // IV bytes, this accounts for all 18 bytes.
                                            Buffer.BlockCopy(licenseCodeRaw, 1, cData, 0, 13);

                                            // The decryption key is bound to this PC: the UID_PC
                                            // bytes are encrypted with the distribution key in ECB
                                            // mode. The PKCS7 output length becomes the 256-bit
                                            // key. For example, a 16-byte UID gives 16 + 16
                                            // padding bytes = 32 bytes = 256 bits.
                                            using (AesManaged aes = new AesManaged())
                                            {
                                                // The Key setter comes after KeySize = 256, so
                                                // LicenseKeyBase must be a valid AES key length, or
                                                // the assignment throws.
                                                aes.KeySize = 256;
                                                aes.Key = Dispaccio.Instance.DistributionInUse.LicenseKeyBase;
                                                aes.BlockSize = 128;
                                                // ECB uses no IV. The zero IV set below does not
                                                // affect the derived key, which depends only on
                                                // LicenseKeyBase and UID_PC.
                                                aes.Mode = CipherMode.ECB;
                                                aes.Padding = PaddingMode.PKCS7;
                                                aes.IV = new byte[16];

                                                using (var encryptor = aes.CreateEncryptor())
                                                {
                                                    // UID_PC is hex text, converted to bytes here. The
                                                    // comparison further down also reads hex characters
                                                    // 16 to 31 of it, so UID_PC must be at least 32
                                                    // characters long.
                                                    var clearcpuid = SELTEFENConvert.StringHexToArrByte(Dispaccio.Instance.UID_PC);
                                                    // TransformFinalBlock adds PKCS7 padding, so the key
                                                    // length follows the UID length. The 16-byte UID in
                                                    // the example above is what makes the result exactly
                                                    // 32 bytes.
                                                    key = encryptor.TransformFinalBlock(clearcpuid, 0, clearcpuid.Length);
                                                }
                                            }

                                            // Only versions 1 and 2 have a decryption case. Any
                                            // other defined version leaves decrypted as it was
                                            // created, and the checks below then run on that
                                            // unchanged buffer.
                                            switch (licenseCodeRaw[0])
                                            {
                                                // Version 1 uses CFB with a 104-bit segment, which is
                                                // exactly 13 bytes: the whole ciphertext is one
                                                // segment, the same as the first 13 bytes of a
                                                // zero-extended 128-bit block (.NET has only 8 and 128).
                                                case (byte)EnumLicenseVersion.RJ11_MYSQL://1
                                                    using (var cipher = new RijndaelManaged
                                                    {
                                                        Mode = CipherMode.CFB,
                                                        KeySize = 256,
                                                        Key = key,
                                                        IV = iv,
                                                        BlockSize = 128,
                                                        FeedbackSize = 128,
                                                        Padding = PaddingMode.None
                                                    })
                                                    using (var decryptor = cipher.CreateDecryptor())
                                                    {
                                                        // cData plus 3 zero bytes forms one 16-byte block.
                                                        // With PaddingMode.None, the final block given to
                                                        // TransformFinalBlock must be a whole block.
                                                        var plain = decryptor.TransformFinalBlock(cData.Concat(new byte[3]).ToArray(), 0, 16);
                                                        // Math.Min keeps only the first 13 plaintext bytes,
                                                        // so the 3 bytes that decrypt from the zero
                                                        // extension are discarded.
                                                        Buffer.BlockCopy(plain, 0, decrypted, 0, Math.Min(plain.Length, decrypted.Length));
                                                    }
                                                    break;
                                                case (byte)EnumLicenseVersion.RJ45_MQTT: //2
                                                    // Version 2 works on a full 128-bit block. The 13
                                                    // ciphertext bytes are zero-extended to 16, and only
                                                    // the first 13 bytes of the plaintext are kept.
                                                    byte[] long16Chiper = new byte[16];
                                                    // long16Chiper already holds 16 zeros, so copying
                                                    // the 13 ciphertext bytes in leaves bytes 13 to 15
                                                    // as zero padding.
                                                    Buffer.BlockCopy(cData, 0, long16Chiper, 0, cData.Length);
                                                    using (var aes = Aes.Create())
                                                    {
                                                        aes.Mode = CipherMode.CFB;
                                                        aes.BlockSize = 128;
                                                        aes.KeySize = 256;
                                                        aes.Key = key;
                                                        aes.IV = iv;
                                                        aes.Padding = PaddingMode.None;
                                                        using (var decryptor = aes.CreateDecryptor())
                                                        {
                                                            var plain = decryptor.TransformFinalBlock(long16Chiper, 0, long16Chiper.Length);
                                                            // As in version 1, only the first 13 bytes of the
                                                            // 16-byte plaintext are kept for the checks.
                                                            Buffer.BlockCopy(plain, 0, decrypted, 0, Math.Min(plain.Length, decrypted.Length));
                                                        }
                                                    }
                                                    break;
                                            }

                                            // Decrypted layout: bytes 0-2 are year, month and day,
                                            // bytes 3-10 must match the PC UID, byte 11 must match
                                            // the distribution digits, and the checksum must hold
                                            // over all 13 bytes.
                                            if (SELTEFENConvert.CheckCheckSum(decrypted))
                                            {
                                                // digit starts at 256, which no byte can equal. A
                                                // distribution code without two adjacent digits
                                                // therefore never passes.
                                                int digit = 256;
                                                // The first pair of adjacent digits in the
                                                // distribution code is used. For example, a code
                                                // containing "...31..." as its first digit pair
                                                // gives 31, which must equal decrypted byte 11.
                                                for (int i = 0; i < Dispaccio.Instance.DistributionInUse.CodDistribution.Length - 1; i++)
                                                {
                                                    if (char.IsDigit(Dispaccio.Instance.DistributionInUse.CodDistribution[i])
                                                        && char.IsDigit(Dispaccio.Instance.DistributionInUse.CodDistribution[i + 1]))
                                                    {
                                                        // Two adjacent digit characters always parse, giving
                                                        // a value from 0 to 99. Only a decrypted byte 11 in
                                                        // that range can ever match.
                                                        int.TryParse(Dispaccio.Instance.DistributionInUse.CodDistribution.Substring(i, 2), out digit);
                                                        break;
                                                    }
                                                }
                                                if (digit == decrypted[11])
                                                {
                                                    // The 8 bytes at offset 3, written as hex, must
                                                    // equal hex characters 16-31 of UID_PC. This ties
                                                    // the licence to the second half of the PC
                                                    // identifier.
                                                    Buffer.BlockCopy(decrypted, 3, mac, 0, 8);

                                                    // StringComparison.Ordinal is case-sensitive. The
                                                    // letter case produced by
                                                    // ByteArrayToSingleLineString must therefore be the
                                                    // same as the case of the hex text stored in UID_PC,
                                                    // or a matching PC is rejected.
                                                    if (string.Equals(Dispaccio.Instance.UID_PC.Substring(16, 16), SELTEFENConvert.ByteArrayToSingleLineString(mac),
                                                        StringComparison.Ordinal
                                                        ))
                                                    {
                                                        // Date bytes are read as hex digits and then parsed
                                                        // as decimal. For example, 0x25 0x12 0x31 gives
                                                        // "25", "12", "31", that is year 2025, month 12, day
                                                        // 31.
                                                        endDate = new DateTime(2000 + int.Parse(decrypted[0].ToString("X2")),
                                                            int.Parse(decrypted[1].ToString("X2")),
                                                            int.Parse(decrypted[2].ToString("X2")));
                                                        // The expiry is exclusive: the licence stops being
                                                        // valid from midnight at the start of endDate.
                                                        if (DateTime.Now < endDate)
                                                        {
                                                            valid = true;
                                                        }
                                                    }
                                                }

                                            }

                                        }
                                    }

                                    // Expiry date and validity are published even on failure, so
                                    // callers see MinValue/false for a missing or rejected code.
                                    Dispaccio.Instance.LicenseExpireDate = endDate;
                                    // HasValidLicense is set even when the code is missing, so a
                                    // later VerifyLicense call can turn an earlier true into
                                    // false.
                                    Dispaccio.Instance.HasValidLicense = valid;
                                    if (valid)
                                    {
                                        // The main window is hidden before the main menu is opened
                                        // through a nested MENU command on this thread.
                                        StaticInfo.MainWin.Visibility = Visibility.Hidden;
                                        // Days are counted from today's date. When 30 or fewer
                                        // remain, the user is warned, with "#1" in the text
                                        // replaced by the count.
                                        int daysToEnd = (int)(endDate - DateTime.Now.Date).TotalDays;
                                        if (daysToEnd <= 30)
                                        {
                                            // The warning text is translation txt_539 with "#1"
                                            // replaced, and it is passed to RequestConfirmMSGShow
                                            // with 2 as the second argument. The main menu still
                                            // opens after it.
                                            Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_539").Replace("#1", daysToEnd.ToString()), 2);
                                        }
                                        Dispaccio.Instance.CommonUseIntance.ExecuteCommand("MENU=#=Main");
                                    }
                                    else
                                    {
                                        // Distributions with a licence-less level still open the
                                        // main menu. Only the others are stopped at the licence
                                        // window.
                                        if (Dispaccio.Instance.DistributionInUse.HasLicenselessLevel)
                                        {
                                            // With a licence-less level, an invalid licence leads
                                            // to the same main-menu path as a valid one, but
                                            // without the expiry warning.
                                            StaticInfo.MainWin.Visibility = Visibility.Hidden;
                                            Dispaccio.Instance.CommonUseIntance.ExecuteCommand("MENU=#=Main");
                                        }
                                        else
                                        {
                                            // The licence window is created through the UI
                                            // dispatcher. Both its creation and hiding the main
                                            // window are best effort, with exceptions swallowed.
                                            Thread t1 = new Thread(new ThreadStart(() =>
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    try
                                                    {
                                                        License l = new License();
                                                        try
                                                        {
                                                            l.Topmost = true;
                                                            // CenterOwner is set while no Owner is assigned in
                                                            // this code.
                                                            l.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                                                            l.Show();
                                                        }
                                                        catch { }
                                                        // The main window is hidden after Show, and also
                                                        // when Show threw, because the inner catch swallows
                                                        // that exception first.
                                                        StaticInfo.MainWin.Visibility = Visibility.Hidden;
                                                    }
                                                    catch { }

                                                }));
                                            }));

                                            t1.SetApartmentState(ApartmentState.STA);
                                            t1.Start();
                                        }
                                    }
                                }
                                break;
                            case "RESET_PARTENZE_RIMANENTI":
                                // IsSkippingInstallerData stays true for 2 s after the write so
                                // that the echo of this change is not treated as installer data.
                                // The same pattern recurs below.
                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = true;
                                // The value passed is PARTEMERGRIF.Value, and the parameter name
                                // is RESET_PARTENZE_RIMANENTI. The flag raised just before covers
                                // the echo of this request.
                                Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(Dispaccio.Instance.ViewModelOneInstance.PARTEMERGRIF.Value, ParametersNameList.RESET_PARTENZE_RIMANENTI.ToString());
                                // These delayed-reset threads are foreground threads, so a process
                                // that is shutting down waits for the 2 s sleep to end.
                                new Thread(() =>
                                {
                                    Thread.Sleep(2000);
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false;
                                }).Start();
                                break;
                            case "UserLevelInc":
                                // The user level change is requested through sh.ChangeUserLevel,
                                // with BUTTON as the origin.
                                sh.ChangeUserLevel(EnumChangeUserLevelSWOrigin.BUTTON);
                                break;
                            case "CreateSecurityCheckFile":
                                try
                                {
                                    // The PC code is XML-serialized as a string, encrypted with
                                    // CriptCom and written to the security-check file. Failures
                                    // are ignored.
                                    string pcCode = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.PCCode;
                                    // The PC code is serialized as a plain XML string.
                                    // VerifySecurityCheckFile reads it back with a matching
                                    // XmlSerializer of type string.
                                    XmlSerializer ser = new XmlSerializer(typeof(string));
                                    MemoryStream ms = new MemoryStream();
                                    StreamWriter sw = new StreamWriter(ms, System.Text.Encoding.UTF8);
                                    ser.Serialize(sw, pcCode);
                                    // The position is rewound after serializing, so that the
                                    // StreamReader reads the XML from its start and not from the
                                    // end of the stream.
                                    ms.Position = 0;
                                    StringReader sr = new StringReader(new StreamReader(ms).ReadToEnd());
                                    // Both this writer and VerifySecurityCheckFile build CriptCom
                                    // with true. The two sides must use the same constructor
                                    // argument to encrypt and decrypt alike.
                                    CriptCom mv = new CriptCom(true);
                                    // WriteAllText replaces any existing security-check file, so
                                    // only the latest PC code is kept.
                                    File.WriteAllText(Dispaccio.Instance.Folders.FileSecurityCheck, mv.CriptMsg(sr.ReadToEnd()));
                                }
                                catch { }
                                break;
                            case "VerifySecurityCheckFile":
                                {
                                    // deleteFile starts false, so an absent file, or one whose
                                    // stored code matches, is left in place.
                                    bool deleteFile = false;
                                    try
                                    {
                                        if (File.Exists(Dispaccio.Instance.Folders.FileSecurityCheck))
                                        {
                                            CriptCom mv = new CriptCom(true);
                                            string data = File.ReadAllText(Dispaccio.Instance.Folders.FileSecurityCheck);
                                            // The file is deleted if it is not in encrypted form,
                                            // cannot be read or deserialized, or holds a PC code
                                            // that differs from the current one. A null current
                                            // code alone does not cause deletion.
                                            if (mv.IsCripted(data))
                                            {
                                                data = mv.DecriptMsg(data);
                                            }
                                            else
                                            {
                                                deleteFile = true;
                                            }
                                            if (!deleteFile)
                                            {
                                                // The decrypted text is turned back into bytes so
                                                // that XmlSerializer can read it from a stream.
                                                MemoryStream ms = new MemoryStream(SELTEFENConvert.StringToByteArray(data));
                                                ms.Position = 0;
                                                XmlSerializer ser = new XmlSerializer(typeof(string));
                                                string storedCode = null;
                                                string currentCode = null;
                                                try
                                                {
                                                    // currentCode is read inside the same try. When
                                                    // deserialization throws, both codes stay null, and
                                                    // the storedCode check below then deletes the file.
                                                    storedCode = (string)ser.Deserialize(ms);
                                                    currentCode = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.PCCode;
                                                }
                                                catch
                                                {
                                                }
                                                if (storedCode == null)
                                                {
                                                    deleteFile = true;
                                                }
                                                if (storedCode != null && currentCode != null && storedCode != currentCode)
                                                {
                                                    deleteFile = true;
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        // Any failure while reading or decrypting marks the file
                                        // for deletion, in the same way as a mismatch.
                                        deleteFile = true;
                                    }
                                    try
                                    {
                                        if (deleteFile)
                                        {
                                            // Deletion has its own try, so a failed delete is
                                            // ignored and the command still ends normally.
                                            File.Delete(Dispaccio.Instance.Folders.FileSecurityCheck);
                                        }
                                    }
                                    catch { }
                                }
                                break;
                            case "DestroySecurityCheckFile":
                                try
                                {
                                    // The existence check keeps File.Delete from running when
                                    // there is no file. Any other failure is swallowed.
                                    if (File.Exists(Dispaccio.Instance.Folders.FileSecurityCheck))
                                    {
                                        File.Delete(Dispaccio.Instance.Folders.FileSecurityCheck);
                                    }
                                }
                                catch { }
                                break;
                            case "GasLevelSensorReset":
                                {
                                    // The sensor-type parameter is looked up by its name
                                    // "TIPOSENSLEVEL_EX". When it is missing, nothing is written.
                                    ParametroEx tipoSensLevel = Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName("TIPOSENSLEVEL_EX");
                                    if (tipoSensLevel == null)
                                    {
                                        break;
                                    }
                                    // Writing the sensor type back with its own value re-triggers
                                    // whatever the parameter does on set, resetting the level
                                    // sensor configuration.
                                    tipoSensLevel.SetValore(tipoSensLevel.Value);
                                }
                                break;
                            case "GasLevelSensorMin":
                                {
                                    // The live reading and the three reference values are read
                                    // once here. Every branch below works on this same snapshot,
                                    // even if the ECU updates them meanwhile.
                                    int currLevel = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.VAL_LEVEL.Value);
                                    bool invMask = Dispaccio.Instance.ViewModelOneInstance.INV_MASK.ValueBool;
                                    int sensLevl1 = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.SENS_LEVEL_LEV1.Value);
                                    int sensLevl4 = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.SENS_LEVEL_LEV4.Value);

                                    // Sets the empty (minimum) level point from the live reading.
                                    // With INV_MASK set, the reading falls as the tank empties, so
                                    // the intermediate points lie below it. The 40-count margin
                                    // keeps the points from collapsing.
                                    if (invMask && currLevel > sensLevl1 + 40)
                                    {
                                        // This distribution code only moves one point, 20 counts
                                        // from the reading, and leaves the others untouched.
                                        if (Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("31NEWGASPERU"))
                                        {
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV04.ToString(), currLevel - 20);
                                        }
                                        else
                                        {
                                            // Example (inverted): reading 800, LEV1 100 gives step
                                            // (800-100)/7 = 100, so LEV04 700, LEV03 500, LEV02
                                            // 300.
                                            int step = ((currLevel - sensLevl1) / 7);
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV04.ToString(), currLevel - step);
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV03.ToString(), currLevel - (step * 3));
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV02.ToString(), currLevel - (step * 5));
                                        }
                                    }
                                    else if (invMask && currLevel > 50)
                                    {
                                        if (Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("31NEWGASPERU"))
                                        {
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV04.ToString(), currLevel - 20);
                                        }
                                        else
                                        {
                                            // Fallback when the reading is too close to LEV1 but
                                            // above 50: the span is measured down to 0. For
                                            // example, reading 450 gives step 50, so LEV04 400,
                                            // LEV03 300, LEV02 200, LEV01 100.
                                            int step = currLevel / 9;
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV04.ToString(), currLevel - step);
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV03.ToString(), currLevel - (step * 3));
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV02.ToString(), currLevel - (step * 5));
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV01.ToString(), currLevel - (step * 7));
                                        }
                                    }
                                    else if (!invMask && currLevel < sensLevl4 - 40)
                                    {
                                        if (Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("31NEWGASPERU"))
                                        {
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV01.ToString(), currLevel + 20);
                                        }
                                        else
                                        {
                                            // Example (normal): reading 100, LEV4 800 gives step
                                            // 100, so LEV01 200, LEV02 400, LEV03 600. LEV04 is
                                            // kept.
                                            int step = ((sensLevl4 - currLevel) / 7);
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV01.ToString(), currLevel + step);
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV02.ToString(), currLevel + (step * 3));
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV03.ToString(), currLevel + (step * 5));
                                        }
                                    }
                                    else if (!invMask && currLevel < 974)
                                    {
                                        if (Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("31NEWGASPERU"))
                                        {
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV01.ToString(), currLevel + 20);
                                        }
                                        else
                                        {
                                            // Fallback measured up to full scale 1024 (10-bit ADC
                                            // range). For example, reading 100 gives step
                                            // (1024-100)/9 = 102, so LEV01 202, LEV02 406, LEV03
                                            // 610, LEV04 814.
                                            int step = ((1024 - currLevel) / 9);
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV01.ToString(), currLevel + step);
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV02.ToString(), currLevel + (step * 3));
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV03.ToString(), currLevel + (step * 5));
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV04.ToString(), currLevel + (step * 7));
                                        }
                                    }
                                    else
                                    {
                                        // Reading out of range: the alert is shown, but the batch
                                        // below still executes with whatever was queued.
                                        AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_057"), true);
                                    }
                                    // The skip flag is raised just before the batch is sent, so
                                    // the echo of these writes falls inside the 2 s window.
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = true;
                                    // Execute is called here without arguments, unlike the flagged
                                    // calls used for diagnostics and installer data.
                                    Dispaccio.Instance.Plist.Execute();
                                    new Thread(() =>
                                    {
                                        Thread.Sleep(2000);
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false;
                                    }).Start();
                                }
                                break;
                            case "GasLevelSensorMax":
                                {
                                    int currLevel = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.VAL_LEVEL.Value);
                                    bool invMask = Dispaccio.Instance.ViewModelOneInstance.INV_MASK.ValueBool;
                                    int sensLevl1 = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.SENS_LEVEL_LEV1.Value);
                                    int sensLevl4 = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.SENS_LEVEL_LEV4.Value);

                                    // Mirror of GasLevelSensorMin for the full (maximum) level,
                                    // with the roles of LEV1 and LEV4 and the directions swapped.
                                    if (invMask && currLevel < sensLevl4 - 40)
                                    {
                                        if (Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("31NEWGASPERU"))
                                        {
                                            // For this distribution the three inner points are
                                            // spread in quarters from LEV4 toward the reading. For
                                            // example, reading 200, LEV4 600 gives step -100, so
                                            // LEV03 500, LEV02 400, LEV01 300.
                                            int step = ((currLevel - sensLevl4) / 4);

                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV03.ToString(), sensLevl4 + step);
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV02.ToString(), sensLevl4 + (step * 2));
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV01.ToString(), sensLevl4 + (step * 3));
                                        }
                                        else
                                        {
                                            int step = ((sensLevl4 - currLevel) / 7);

                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV01.ToString(), currLevel + step);
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV02.ToString(), currLevel + (step * 3));
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV03.ToString(), currLevel + (step * 5));
                                        }
                                    }
                                    else if (invMask && currLevel < 974)
                                    {
                                        // For example, inverted with LEV4 880 and reading 900, the
                                        // previous test fails. With the 31NEWGASPERU code the step
                                        // is (900-880)/4 = 5, giving LEV03 885, LEV02 890 and
                                        // LEV01 895. Otherwise the step is (1024-900)/9 = 13,
                                        // giving 913, 939, 965 and 991.
                                        if (Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("31NEWGASPERU"))
                                        {
                                            int step = ((currLevel - sensLevl4) / 4);

                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV03.ToString(), sensLevl4 + step);
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV02.ToString(), sensLevl4 + (step * 2));
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV01.ToString(), sensLevl4 + (step * 3));
                                        }
                                        else
                                        {
                                            int step = ((1024 - currLevel) / 9);
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV01.ToString(), currLevel + step);
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV02.ToString(), currLevel + (step * 3));
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV03.ToString(), currLevel + (step * 5));
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV04.ToString(), currLevel + (step * 7));
                                        }
                                    }
                                    else if (!invMask && currLevel > sensLevl1 + 40)
                                    {
                                        // With this code the inner points are spread in quarters
                                        // from LEV1 toward the reading, and LEV4 itself is not set
                                        // to the reading. For example, reading 800 with LEV1 100
                                        // gives step 175, so LEV02 275, LEV03 450 and LEV04 625.
                                        if (Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("31NEWGASPERU"))
                                        {
                                            int step = ((currLevel - sensLevl1) / 4);

                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV02.ToString(), sensLevl1 + step);
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV03.ToString(), sensLevl1 + (step * 2));
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV04.ToString(), sensLevl1 + (step * 3));
                                        }
                                        else
                                        {
                                            // Example (normal): reading 800, LEV1 100 gives step
                                            // 100, so LEV04 700, LEV03 500, LEV02 300.
                                            int step = ((currLevel - sensLevl1) / 7);

                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV04.ToString(), currLevel - step);
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV03.ToString(), currLevel - (step * 3));
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV02.ToString(), currLevel - (step * 5));
                                        }
                                    }
                                    else if (!invMask && currLevel > 50)
                                    {
                                        // For example, LEV1 100 and reading 120 fail the previous
                                        // test. The 31NEWGASPERU path gives step 5, so 105, 110
                                        // and 115. The other path gives step 13, so LEV04 107,
                                        // LEV03 81, LEV02 55 and LEV01 29.
                                        if (Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("31NEWGASPERU"))
                                        {
                                            int step = ((currLevel - sensLevl1) / 4);

                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV02.ToString(), sensLevl1 + step);
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV03.ToString(), sensLevl1 + (step * 2));
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV04.ToString(), sensLevl1 + (step * 3));
                                        }
                                        else
                                        {
                                            int step = currLevel / 9;

                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV04.ToString(), currLevel - step);
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV03.ToString(), currLevel - (step * 3));
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV02.ToString(), currLevel - (step * 5));
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SENS_LEVEL_LEV01.ToString(), currLevel - (step * 7));
                                        }
                                    }
                                    else
                                    {
                                        // As in GasLevelSensorMin, the alert does not stop the
                                        // batch. The Execute below still runs with whatever has
                                        // been queued.
                                        AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_057"), true);
                                    }
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = true;
                                    Dispaccio.Instance.Plist.Execute();
                                    new Thread(() =>
                                    {
                                        Thread.Sleep(2000);
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false;
                                    }).Start();
                                }
                                break;
                            case "rtMAPADCLow":
                                // The pressure sensor calibration is two captures and then a
                                // write. Capture the raw PRES_MAP reading at the low and the high
                                // reference, then rtMAPWrite.
                                Dispaccio.Instance.ViewModelOneInstance.rtMAP_pressureSensor.ADCLow
                                    = Seltefen.Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PRES_MAP.Value);
                                break;
                            case "rtMAPADCHigh":
                                // The high capture overwrites any earlier ADCHigh, so repeating a
                                // capture simply replaces that point.
                                Dispaccio.Instance.ViewModelOneInstance.rtMAP_pressureSensor.ADCHigh
                                    = Seltefen.Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PRES_MAP.Value);
                                break;
                            case "rtMAPWrite":
                                // M and Q are computed from the two captured ADC points and
                                // written to the ECU. Both captures must be taken first.
                                Dispaccio.Instance.ViewModelOneInstance.rtMAP_pressureSensor.CalculateMQ();
                                // M and Q are written one at a time with UpdateValue, not through
                                // the Plist batch.
                                Dispaccio.Instance.ViewModelOneInstance.PRESMAPM.UpdateValue(Dispaccio.Instance.ViewModelOneInstance.rtMAP_pressureSensor.M);
                                Dispaccio.Instance.ViewModelOneInstance.PRESMAPQ.UpdateValue(Dispaccio.Instance.ViewModelOneInstance.rtMAP_pressureSensor.Q);
                                break;
                            case "rtPRESADCHigh":
                                // The gas sensor reads PRES_GAS, where the MAP captures read
                                // PRES_MAP. The High and Low captures are independent and can be
                                // taken in either order.
                                Dispaccio.Instance.ViewModelOneInstance.rtPRES_pressureSensor.ADCHigh
                                    = Seltefen.Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PRES_GAS.Value);
                                break;
                            case "rtPRESADCLow":
                                Dispaccio.Instance.ViewModelOneInstance.rtPRES_pressureSensor.ADCLow
                                    = Seltefen.Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PRES_GAS.Value);
                                break;
                            case "rtPRESWrite":
                                // Same two-point procedure as rtMAPWrite, for the gas pressure
                                // sensor.
                                Dispaccio.Instance.ViewModelOneInstance.rtPRES_pressureSensor.CalculateMQ();
                                // The calculated pair goes to PRESPRESM and PRESPRESQ, which are
                                // separate from the MAP sensor's PRESMAPM and PRESMAPQ.
                                Dispaccio.Instance.ViewModelOneInstance.PRESPRESM.UpdateValue(Dispaccio.Instance.ViewModelOneInstance.rtPRES_pressureSensor.M);
                                Dispaccio.Instance.ViewModelOneInstance.PRESPRESQ.UpdateValue(Dispaccio.Instance.ViewModelOneInstance.rtPRES_pressureSensor.Q);
                                break;
                            case "MapRestore":
                                // parameters[0] is the map type name and must match an EnumMapType
                                // name. The default map data and axes for the current kit are
                                // reloaded.
                                if (parameters != null && parameters.Length > 0 && RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_066")))
                                {
                                    string maptype = parameters[0];
                                    // The tune profile is obtained with three null arguments and
                                    // is only used to load the default map data.
                                    TuneProfile tp = this.sh.GetTuneProfile(null, null, null);
                                    // FirstOrDefault on key/value pairs returns a pair with key 0
                                    // when no name matches. An unknown name therefore looks up the
                                    // map of type 0.
                                    KeyValuePair<int, string> tp_MapType = this.sh.GetEnumAsDictionary<EnumMapType>().Where(y => y.Value == maptype).FirstOrDefault();
                                    Map mp = Dispaccio.Instance.Maps.Where(x => x.Type == tp_MapType.Key).FirstOrDefault();

                                    // The map data is reloaded first and the axes second.
                                    // RestoreMapAndAxis then refreshes the in-memory map data for
                                    // that type.
                                    this.sh.LoadMapFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, mp, tp);
                                    this.sh.LoadMapAxisFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, mp);
                                    Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByType(mp.Type).RestoreMapAndAxis();
                                }
                                break;
                            case "MapUseCalc":
                                // The SiNo button set is requested for this confirmation, while
                                // MapRestore uses the default buttons.
                                if (RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_500"), (int)EnumButtonsType.SiNo))
                                {
                                    Dispaccio.Instance.ViewModelOneInstance.Carburation.UseCalculatedValues();
                                }
                                break;
                            case "MapModifyAxis":
                                // Opens the "MapAxis" dialog. Its MapsWriteAxis command closes it
                                // again before writing.
                                this.OpenFormDialog("MapAxis");
                                break;
                            case "MapsResetAxis":
                                if (RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_085")))
                                {
                                    // The axis reset and linearizations act on the map of the type
                                    // currently shown.
                                    Map mp = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType);
                                    this.sh.LoadMapAxisFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, mp);
                                    Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByType(mp.Type).RestoreAxis();
                                }
                                break;
                            case "MapsLinearizeTinjVisible":
                                if (RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_086")))
                                {
                                    Map mp = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType);
                                    // Only the visible map of the current type is linearized here.
                                    // MapsLinearizeTinjAll works through Carburation for all of
                                    // them.
                                    Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByType(mp.Type).LinearizeTinjVisible();
                                }
                                break;
                            case "MapsLinearizeTinjAll":
                                if (RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_083") + ": " + Dispaccio.Instance.GetTranslation("txt_086")))
                                {
                                    Dispaccio.Instance.ViewModelOneInstance.Carburation.LinearizeTinjAll();
                                }
                                break;
                            case "MapsLinearizeRPMVisible":
                                if (RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("par_001") + ": " + Dispaccio.Instance.GetTranslation("txt_086")))
                                {
                                    // The "Visible" variant calls LinearizeRPMAll on the current
                                    // map's data, whereas MapsLinearizeRPMAll calls it on
                                    // Carburation. Both ask the same confirmation question.
                                    Map mp = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType);
                                    Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByType(mp.Type).LinearizeRPMAll();
                                }
                                break;
                            case "MapsLinearizeRPMAll":
                                if (RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("par_001") + ": " + Dispaccio.Instance.GetTranslation("txt_086")))
                                {
                                    Dispaccio.Instance.ViewModelOneInstance.Carburation.LinearizeRPMAll();
                                }
                                break;
                            case "MapsWriteAxis":
                                {
                                    // The axis dialog is closed before the axes are written to the
                                    // ECU.
                                    this.CurrWindowClose();

                                    // The map is chosen by CurrentMapType after the dialog has
                                    // closed, so the type shown at that moment decides which axes
                                    // are written.
                                    Map mp2 = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType);
                                    Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByType(mp2.Type).WriteAxis();
                                }
                                break;
                            case "SwitchToLine":
                                if (RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_488"), (int)EnumButtonsType.SiNo))
                                {
                                    // The current configuration is saved to file before
                                    // conversion, so RestoreSavedLine/RestoreSavedMap can bring it
                                    // back.
                                    sh.WriteConfigurationToFile(Dispaccio.Instance.Folders.MapToLineSavingFile, false);

                                    // The conversion runs on an STA thread, but the caller polls
                                    // every 250 ms until it ends, so the command returns only
                                    // after conversion has finished.
                                    Thread mapToLine = new Thread(new ThreadStart(sh.MapToLine));
                                    mapToLine.IsBackground = true;
                                    mapToLine.SetApartmentState(ApartmentState.STA);
                                    mapToLine.Start();
                                    while (mapToLine.IsAlive)
                                    {
                                        Thread.Sleep(250);
                                    }
                                    // The flag is set only after the conversion thread has ended,
                                    // and before the LineList menu is opened.
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.JustConvertedMapToLine = true;
                                    Dispaccio.Instance.CommonUseIntance.ExecuteCommand("MENU=#=LineList");
                                }
                                break;
                            case "RestoreSavedLine":
                                if (RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_509"), (int)EnumButtonsType.SiNo))
                                {
                                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        // The wait cursor is set through the dispatcher because
                                        // this branch runs on the calling thread. No reset of the
                                        // cursor follows in this branch.
                                        StaticInfo.MainWin.Cursor = Cursors.Wait;
                                    });
                                    // The current configuration is written to MapToLineSavingFile
                                    // before the restore thread starts, as in SwitchToLine.
                                    sh.WriteConfigurationToFile(Dispaccio.Instance.Folders.MapToLineSavingFile, false);
                                    Thread mapToLine = new Thread(new ThreadStart(sh.ResoreSavedLine));
                                    mapToLine.IsBackground = true;
                                    mapToLine.SetApartmentState(ApartmentState.STA);
                                    mapToLine.Start();
                                    while (mapToLine.IsAlive)
                                    {
                                        Thread.Sleep(250);
                                    }
                                    // The menu opens once the restore thread has finished. Only
                                    // after that is the update message made closable and closed.
                                    Dispaccio.Instance.CommonUseIntance.ExecuteCommand("MENU=#=LineList");
                                    Dispaccio.Instance.CommonUseIntance.CanCloseUpdateMessage = true;
                                    UpdateMSGClose();
                                }
                                break;
                            case "FuelRipristina":
                                // This branch has no precondition checks and relies entirely on
                                // sh.DoFuelRipristina.
                                sh.DoFuelRipristina();
                                break;
                            case "FuelAnticipa":
                                {
                                    // Advancing is refused when port-fuel cylinders are enabled.
                                    // Every injector status must also be other than 0 and 4, and
                                    // the engine must be running (VK_MASK set with PERIOD_GM over
                                    // 200) with power connected and communication online.
                                    if (!Dispaccio.Instance.ViewModelOneInstance.ABIL_CIL_FUEL_PORT.Exist
                                        || !Dispaccio.Instance.ViewModelOneInstance.ABIL_CIL_FUEL_PORT.ValueBool)
                                    {
                                        string errMsg = string.Empty;
                                        // Injectors are numbered from 0 up to N_CIL-1, so with
                                        // N_CIL 4 the names INJ_STATUS_N0 to INJ_STATUS_N3 are
                                        // checked.
                                        for (int injectorIndex = 0; injectorIndex < SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value); injectorIndex++)
                                        {
                                            int injStatus = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_STATUS_N" + injectorIndex).Value);
                                            if (injStatus == 4 || injStatus == 0)
                                            {
                                                errMsg = Dispaccio.Instance.GetTranslation("txt_109");
                                                // The first injector with status 0 or 4 stops the
                                                // scan. One such injector is enough to refuse with
                                                // txt_109.
                                                break;
                                            }
                                        }
                                        if (string.IsNullOrWhiteSpace(errMsg))
                                        {
                                            // A PERIOD_GM of exactly 200 or below counts as not
                                            // running, and the same txt_108 text is shown as for
                                            // the power and link checks.
                                            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool
                                                && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PERIOD_GM.Value) > 200)
                                            {
                                                if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == (int)EnumPowerStatus.CONNECTED
                                                    && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == (int)EnumComStatus.ONLINE)
                                                {
                                                    // The DTC sequence diagnostic must succeed. After a
                                                    // 200 ms pause the phase-shift message is read, and
                                                    // its value feeds AnticipaSequenza.
                                                    var esito = Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage("DIAG_DTC_SEQ");
                                                    if (esito == EnumErrEsitoCmd.NONE)
                                                    {
                                                        Thread.Sleep(200);
                                                        // The message holding PHASE_SHIFT is read by its
                                                        // CodMessage. The value then used is
                                                        // ApplicationStatus.PhaseShift.
                                                        Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(
                                                            Dispaccio.Instance.GetMessageParameter(
                                                                ParametersNameList.PHASE_SHIFT.ToString())
                                                                .CodMessage);
                                                        if (!sh.AnticipaSequenza(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.PhaseShift))
                                                        {
                                                            // When AnticipaSequenza returns false, this break
                                                            // leaves the whole FuelAnticipa case, so no
                                                            // zero-settings list is shown.
                                                            break;
                                                        }

                                                        // DIR_COMM
                                                        errMsg = string.Empty;
                                                        // After advancing, the settings that must be zero
                                                        // for this procedure are listed: DIR_COMM,
                                                        // TEMPO_SEQ_INJ and DEF_TIME_SOVRA. The user is
                                                        // asked to set each one that is not.
                                                        if (Dispaccio.Instance.ViewModelOneInstance.DIR_COMM_MASK.ValueBool)
                                                        {
                                                            string translatedDirCom = Dispaccio.Instance.GetTranslation("par_022");
                                                            string separator = " : ";
                                                            // The label comes from the DIR_COMM_MASK option
                                                            // whose key prints as "0", the value the user is
                                                            // asked to choose.
                                                            var description = ((Dictionary<object, ComboboxItemDefinition>)Dispaccio.Instance.ViewModelOneInstance.DIR_COMM_MASK.Options).FirstOrDefault(x => x.Key.ToString() == "0");
                                                            errMsg = translatedDirCom + separator + description.Value.Value + Environment.NewLine;
                                                        }

                                                        // TEMPO SEQ
                                                        if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TEMPO_SEQ_INJ.Value) > 0)
                                                        {
                                                            // The target value 0 is appended as text after the
                                                            // translated name, one line for each setting.
                                                            errMsg += Dispaccio.Instance.GetTranslation("par_033") + " : " + 0 + Environment.NewLine;
                                                        }

                                                        // DEF SOVRA
                                                        if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.DEF_TIME_SOVRA.Value) > 0)
                                                        {
                                                            errMsg += Dispaccio.Instance.GetTranslation("par_015") + " : " + 0 + " " + Environment.NewLine;
                                                        }
                                                        if (errMsg != string.Empty)
                                                        {
                                                            // All settings that still need changing are shown
                                                            // together in one alert, under the heading txt_111.
                                                            AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_111") + Environment.NewLine + errMsg);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // txt_112 is shown when the DTC sequence diagnostic
                                                        // does not return NONE, and no advance is attempted.
                                                        AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_112"));
                                                    }
                                                }
                                                else
                                                {
                                                    AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_108"));
                                                }
                                            }
                                            else
                                            {
                                                AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_108"));
                                            }
                                        }
                                        else
                                        {
                                            // errMsg holds txt_109 from the injector scan above.
                                            AlertMSGShow(errMsg);
                                        }
                                    }
                                    else
                                    {
                                        // txt_702 is the refusal shown when port-fuel cylinders
                                        // exist and are enabled.
                                        AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_702"));
                                    }
                                }
                                break;
                            case "FuelAcquisisci":
                                {
                                    // Same preconditions as FuelAnticipa, but it only runs the
                                    // diagnostic and reads the phase shift, without advancing.
                                    if (!Dispaccio.Instance.ViewModelOneInstance.ABIL_CIL_FUEL_PORT.Exist
                                        || !Dispaccio.Instance.ViewModelOneInstance.ABIL_CIL_FUEL_PORT.ValueBool)
                                    {
                                        if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool
                                            && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PERIOD_GM.Value) > 200)
                                        {
                                            if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == (int)EnumPowerStatus.CONNECTED
                                                    && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == (int)EnumComStatus.ONLINE)
                                            {
                                                var esito = Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage("DIAG_DTC_SEQ");
                                                if (esito == EnumErrEsitoCmd.NONE)
                                                {
                                                    Thread.Sleep(200);
                                                    // No AnticipaSequenza follows. This branch ends once
                                                    // the phase-shift message has been read.
                                                    Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(
                                                            Dispaccio.Instance.GetMessageParameter(
                                                                ParametersNameList.PHASE_SHIFT.ToString())
                                                                .CodMessage);
                                                }
                                                else
                                                {
                                                    AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_112"));
                                                }
                                            }
                                            else
                                            {
                                                AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_108"));
                                            }
                                        }
                                        else
                                        {
                                            AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_108"));
                                        }
                                    }
                                    else
                                    {
                                        // The refusal texts here match FuelAnticipa's, so both
                                        // buttons report their preconditions the same way.
                                        AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_702"));
                                    }
                                }
                                break;
                            case "CompExtraIniettateReset":
                                {
                                    // Sets the injection count and all 15 COMP_SMAG_PERC points
                                    // (0-14) to 1 in a single batch.
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_NINJ.ToString(), 1);
                                    // The enum names are listed one by one, while CompSmagReset
                                    // builds the same names as text in a loop. Both reach
                                    // COMP_SMAG_PERC_0 to COMP_SMAG_PERC_14.
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_SMAG_PERC_0.ToString(), 1);
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_SMAG_PERC_1.ToString(), 1);
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_SMAG_PERC_2.ToString(), 1);
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_SMAG_PERC_3.ToString(), 1);
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_SMAG_PERC_4.ToString(), 1);
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_SMAG_PERC_5.ToString(), 1);
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_SMAG_PERC_6.ToString(), 1);
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_SMAG_PERC_7.ToString(), 1);
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_SMAG_PERC_8.ToString(), 1);
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_SMAG_PERC_9.ToString(), 1);
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_SMAG_PERC_10.ToString(), 1);
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_SMAG_PERC_11.ToString(), 1);
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_SMAG_PERC_12.ToString(), 1);
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_SMAG_PERC_13.ToString(), 1);
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.COMP_SMAG_PERC_14.ToString(), 1);
                                    // All 16 writes, COMP_NINJ and the 15 points, go out in one
                                    // batch.
                                    Dispaccio.Instance.Plist.Execute();
                                }
                                break;
                            case "CompSmagReset":
                                {
                                    // Zeroes the 15 percentage points 0-14.
                                    for (int i = 0; i < 15; i++)
                                    {
                                        // Unlike CompExtraIniettateReset, the points become 0 and
                                        // COMP_NINJ is left unchanged.
                                        Dispaccio.Instance.Plist.Add("COMP_SMAG_PERC_" + i, 0);
                                    }
                                    Dispaccio.Instance.Plist.Execute();
                                }
                                break;
                            case "CompLinTInj":
                                {
                                    double tInj_0 = SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.COMP_SMAG_VAL_0.Value);
                                    double tInj_14;

                                    // giri_MAX starts at 0 and only keeps that value when the
                                    // parameter is missing or does not parse. In that case the
                                    // ECU's point 14 is used instead.
                                    double giri_MAX = 0;
                                    // An optional numeric parameter replaces point 14 and is
                                    // written too. It is parsed with the current culture.
                                    if (parameters.Length > 0 && double.TryParse(parameters[0], out giri_MAX))
                                    {
                                        tInj_14 = giri_MAX;
                                        // Point 0 is never written by this command. Point 14 is
                                        // only written when a numeric parameter is given.
                                        Dispaccio.Instance.Plist.Add("COMP_SMAG_VAL_14", tInj_14);
                                    }
                                    else
                                    {
                                        tInj_14 = SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.COMP_SMAG_VAL_14.Value);
                                    }
                                    // Points 1-13 are filled linearly between points 0 and 14. For
                                    // example, 2 and 16 give step 1, so points 1-13 become 3..15.
                                    // The 300 ms pause lets the write land before the table is
                                    // reloaded.
                                    double step = (tInj_14 - tInj_0) / 14;
                                    for (int i = 1; i < 14; i++)
                                    {
                                        // Only points 1 to 13 are rewritten, so the two end points
                                        // stay as read or given.
                                        Dispaccio.Instance.Plist.Add("COMP_SMAG_VAL_" + i, tInj_0 + (i * step));
                                    }
                                    Dispaccio.Instance.Plist.Execute();
                                    Thread.Sleep(300);
                                    // The compensation table named "COMP_SMAG" is reloaded after
                                    // the pause, so the view shows the values that were written.
                                    Dispaccio.Instance.ViewModelOneInstance.GetCompDataByName("COMP_SMAG").UpdateData();
                                    break;
                                }
                            case "CompLinPerc":
                                {
                                    decimal perc_0 = SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.COMP_SMAG_PERC_0.Value);
                                    decimal perc_14 = SELTEFENConvert.ToDecimal(Dispaccio.Instance.ViewModelOneInstance.COMP_SMAG_PERC_14.Value);
                                    // Same linear fill as CompLinTInj, on the percentage table in
                                    // decimal arithmetic. For example, 0 and 14 give step 1.
                                    decimal step = (perc_14 - perc_0) / 14;
                                    for (int i = 1; i < 14; i++)
                                    {
                                        Dispaccio.Instance.Plist.Add("COMP_SMAG_PERC_" + i, perc_0 + (i * step));
                                    }
                                    Dispaccio.Instance.Plist.Execute();
                                    Thread.Sleep(300);
                                    Dispaccio.Instance.ViewModelOneInstance.GetCompDataByName("COMP_SMAG").UpdateData();
                                    break;
                                }
                            case "CompRecalcPress":
                            case "CompRecalcPressEasy":
                                {
                                    // The easy variant first asks for confirmation and copies the
                                    // mean table into the central one. Offline it also forces the
                                    // nominal table. Declining returns without recalculating.
                                    if (subCmd == "CompRecalcPressEasy")
                                    {
                                        if (RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_135")))
                                        {
                                            ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasCentra_EX).Value =
                                            ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.RTTabCompGas_Mean_EX).Value;

                                            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.OFF_LINE)
                                            {
                                                // The nominal table is forced only offline. Online,
                                                // TAB_CPRE is left as it is.
                                                Dispaccio.Instance.ViewModelOneInstance.TAB_CPRE.Value = (int)EnumFwTabCpre.NOMINAL;
                                            }
                                        }
                                        else
                                        {
                                            // return is used here instead of break. No code
                                            // follows the switch, so the effect is the same:
                                            // nothing is recalculated.
                                            return;
                                        }

                                    }
                                    // Both variants end in RecalcPressure(true). Only the easy one
                                    // asks first and copies the mean table.
                                    sh.RecalcPressure(true);
                                }
                                break;
                            case "CompShowAllTables":
                                this.OpenFormDialog("CompAll");
                                break;
                            case "ErrClearAll":
                                // Offline, the 32 error slots (01-32) and the counters are zeroed
                                // locally. Online, the ECU clears them and the error memory
                                // message is read back.
                                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.OFF_LINE)
                                {
                                    // The loop runs from 1 to 32 with two-digit names, for example
                                    // ERRSTATUS01 and ERRMEM32, matching the 32 error slots.
                                    for (int errIndex = 1; errIndex < 33; errIndex++)
                                    {
                                        Dispaccio.Instance.Plist.Add("ERRSTATUS" + errIndex.ToString("00"), 0);
                                        Dispaccio.Instance.Plist.Add("ERRMEM" + errIndex.ToString("00"), 0);
                                    }
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.ERR_NUM.ToString(), 0);
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.ERR_MEM_NUM.ToString(), 0);
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.ERR_MEM_LAST.ToString(), 0);
                                    // Offline, all 67 zeroed values, 32 statuses, 32 memories and
                                    // the 3 counters, go out in one batch.
                                    Dispaccio.Instance.Plist.Execute();
                                }
                                else
                                {
                                    this.CanCloseUpdateMessage = false;
                                    this.UpdateMSGShow();
                                    // Online, the clear command is sent first, and the message
                                    // holding ERRMEM01 is then read back with the arguments (true,
                                    // false).
                                    Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage("CMD_ER_INT_ER");
                                    Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(Dispaccio.Instance.ViewModelOneInstance.ERRMEM01.CodMessage, true, false);
                                    this.CanCloseUpdateMessage = true;
                                    this.UpdateMSGClose();
                                }
                                break;
                            case "ErrorPassBenz":
                                {
                                    // parameters[0] is the zero-based error index, and the
                                    // parameter name uses it plus one. For example, "0" gives
                                    // ERRTIPODIAG01. Types 0 and 1 become 3; anything else becomes
                                    // 1.
                                    Parametro errTipoDiag = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("ERRTIPODIAG" + (SELTEFENConvert.ToInt32(parameters[0]) + 1).ToString("00"));
                                    int diagType = SELTEFENConvert.ToInt32(errTipoDiag.Value);
                                    if (diagType == 0 || diagType == 1)
                                    {
                                        diagType = 3;
                                    }
                                    else
                                    {
                                        diagType = 1;
                                    }
                                    // UpdateValue writes the new type straight away, without the
                                    // Plist batch.
                                    errTipoDiag.UpdateValue(diagType);
                                }
                                break;
                            case "ErrorAct":
                                {
                                    // Toggles the error on and off: any positive type becomes 0,
                                    // and 0 becomes 1.
                                    Parametro errTipoDiag = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("ERRTIPODIAG" + (SELTEFENConvert.ToInt32(parameters[0]) + 1).ToString("00"));
                                    int diagType = SELTEFENConvert.ToInt32(errTipoDiag.Value);
                                    // For example, type 3 becomes 0 and type 0 becomes 1. Any
                                    // value of 0 or below becomes 1.
                                    if (diagType > 0)
                                    {
                                        diagType = 0;
                                    }
                                    else
                                    {
                                        diagType = 1;
                                    }
                                    errTipoDiag.UpdateValue(diagType);
                                }
                                break;
                            case "DiagSwitch":
                                {
                                    // The switch diagnostic needs power connected, communication
                                    // online and the engine turning (RPM above 0).
                                    if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) != (int)EnumPowerStatus.CONNECTED
                                        || SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) != (int)EnumComStatus.ONLINE
                                        || ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.RPM_EX).ValueDouble <= 0)
                                    {
                                        AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_174"), true);
                                        break;
                                    }
                                    // The skip flag is raised only after the precondition check,
                                    // so an early refusal leaves it unchanged.
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = true;
                                    // Switching is blocked for the whole test and released
                                    // afterwards, whatever the outcome.
                                    Dispaccio.Instance.ViewModelOneInstance.BLOCK_SWIT_MASK.UpdateValue(true);
                                    // The 200 ms pause after blocking comes before the prompt is
                                    // shown.
                                    Thread.Sleep(200);
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagText = Dispaccio.Instance.GetTranslation("txt_178");
                                    // LED style 0 is shown while the user is being asked.
                                    // Declining the prompt clears the text but leaves this style.
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagStyleLed1 = 0;
                                    if (RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_178")))
                                    {
                                        // Up to 3 attempts. A DIAGRES01 equal to NONE ends the
                                        // loop with LED style 1, and the third failed result shows
                                        // style 2. Each round waits 200 ms.
                                        int attempts = 3;
                                        // For example, an ECU failure reduces attempts to 2, a
                                        // non-NONE result to 1, and a second non-NONE result to 0,
                                        // which shows txt_179 and style 2. When the last failure
                                        // is an ECU failure, the loop ends with txt_112 and no
                                        // style 2.
                                        while (attempts > 0)
                                        {
                                            if (Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage("DIAG_SWITCH") != EnumErrEsitoCmd.NONE)
                                            {
                                                AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_112"), true);
                                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagText = Dispaccio.Instance.GetTranslation("txt_112");
                                                attempts--;
                                            }
                                            else if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.DIAGRES01.Value) == SELTEFENConvert.ToInt32(EnumErrEsitoCmd.NONE))
                                            {
                                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagText = Dispaccio.Instance.GetTranslation("txt_180");
                                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagStyleLed1 = 1;
                                                attempts = 0;
                                            }
                                            else
                                            {
                                                attempts--;
                                                if (attempts == 0)
                                                {
                                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagText = Dispaccio.Instance.GetTranslation("txt_179");
                                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagStyleLed1 = 2;
                                                    RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_179"));
                                                }
                                            }
                                            Thread.Sleep(200);
                                        }
                                    }
                                    else
                                    {
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagText = string.Empty;
                                    }
                                    // Switching is released on every path after the prompt,
                                    // including a declined prompt and three failed attempts.
                                    Dispaccio.Instance.ViewModelOneInstance.BLOCK_SWIT_MASK.UpdateValue(false);
                                    new Thread(() =>
                                    {
                                        Thread.Sleep(2000);
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false;
                                    }).Start();
                                }
                                break;
                            case "DiagEV":
                                {
                                    // IsInDiagnostic keeps more than one diagnostic from running
                                    // at a time. It is cleared on every exit path, including the
                                    // precondition failure.
                                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsInDiagnostic)
                                    {
                                        // A second request while a diagnostic runs is dropped
                                        // silently. DiagEV and DiagInjGAS share this flag, so each
                                        // blocks the other.
                                        break;
                                    }
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsInDiagnostic = true;
                                    if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) != (int)EnumPowerStatus.CONNECTED
                                        || SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) != (int)EnumComStatus.ONLINE
                                        || ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.RPM_EX).ValueDouble <= 0)
                                    {
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagStyleLed2 = 0;
                                        AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_174"), true);
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsInDiagnostic = false;
                                        break;
                                    }
                                    // LED style 2 marks the test as running. The result later sets
                                    // style 1 or 3.
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagStyleLed2 = 2;
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagText = Dispaccio.Instance.GetTranslation("txt_068");
                                    // The test runs on its own STA thread with polling stopped.
                                    // Polling is restarted at the end.
                                    Thread diagThread = new Thread(new ThreadStart(() =>
                                    {
                                        // Polling stops on the diagnostic thread before any
                                        // message is sent. StartPollingProcess(true) at the end of
                                        // the same thread restarts it.
                                        Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(false);
                                        MessageParameter diagParameter = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.ERRTIPODIAG18.ToString());
                                        if (diagParameter.Exist())
                                        {
                                            // The message holding ERRTIPODIAG18 is read first, so
                                            // the backups take the ECU's current values and not
                                            // stale ones.
                                            Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(diagParameter.CodMessage);
                                            // The current ERRTIPODIAG18/19 values are backed up
                                            // before being overwritten, and written back after the
                                            // test.
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG18_BK = (byte)Dispaccio.Instance.ViewModelOneInstance.ERRTIPODIAG18.Value;
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG19_BK = (byte)Dispaccio.Instance.ViewModelOneInstance.ERRTIPODIAG19.Value;
                                        }
                                        // ERRTIPODIAG18 is always enabled for the test. Only
                                        // ERRTIPODIAG19 depends on the answer below.
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.ERRTIPODIAG18.ToString(), 1);
                                        // Answering yes to the prompt also enables ERRTIPODIAG19
                                        // for the test; answering no disables it.
                                        if (RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_181"), (int)EnumButtonsType.SiNo))
                                        {
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.ERRTIPODIAG19.ToString(), 1);
                                        }
                                        else
                                        {
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.ERRTIPODIAG19.ToString(), 0);
                                        }
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = true;
                                        // The test settings are sent with the flags (false, true)
                                        // before DIAG_EV is started.
                                        Dispaccio.Instance.Plist.Execute(false, true);
                                        // txt_112 reports a failed DIAG_EV command. The valve
                                        // results are read only when the command returns NONE.
                                        if (Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage("DIAG_EV") != EnumErrEsitoCmd.NONE)
                                        {
                                            AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_112"), true);
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagText = Dispaccio.Instance.GetTranslation("txt_112");
                                        }
                                        else
                                        {
                                            string diagText = string.Empty;
                                            int ledStyle = 1;
                                            bool hasError = false;
                                            // A DIAGRES value of 2 or 1 selects a failure text for
                                            // each of the two valves, and both are listed if both
                                            // fail. No failure shows the OK text with LED style 1.
                                            if (Dispaccio.Instance.ViewModelOneInstance.DIAGRES01.ValueDouble == 2)
                                            {
                                                // For example, DIAGRES01 1 and DIAGRES02 2 give
                                                // "par_104: txt_151", a blank line, then "par_105:
                                                // txt_152", with LED style 3.
                                                diagText = Dispaccio.Instance.GetTranslation("par_104") + ": " + Dispaccio.Instance.GetTranslation("txt_152");
                                                ledStyle = 3;
                                                hasError = true;
                                            }
                                            else if (Dispaccio.Instance.ViewModelOneInstance.DIAGRES01.ValueDouble == 1)
                                            {
                                                diagText = Dispaccio.Instance.GetTranslation("par_104") + ": " + Dispaccio.Instance.GetTranslation("txt_151");
                                                ledStyle = 3;
                                                hasError = true;
                                            }
                                            if (Dispaccio.Instance.ViewModelOneInstance.DIAGRES02.ValueDouble == 2)
                                            {
                                                diagText = diagText + (hasError ? Environment.NewLine + Environment.NewLine : string.Empty)
                                                    + Dispaccio.Instance.GetTranslation("par_105") + ": " + Dispaccio.Instance.GetTranslation("txt_152");
                                                ledStyle = 3;
                                                hasError = true;
                                            }
                                            else if (Dispaccio.Instance.ViewModelOneInstance.DIAGRES02.ValueDouble == 1)
                                            {
                                                diagText = diagText + (hasError ? Environment.NewLine + Environment.NewLine : string.Empty)
                                                    + Dispaccio.Instance.GetTranslation("par_105") + ": " + Dispaccio.Instance.GetTranslation("txt_151");
                                                ledStyle = 3;
                                                hasError = true;
                                            }
                                            if (!hasError)
                                            {
                                                diagText = Dispaccio.Instance.GetTranslation("txt_180");
                                            }
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagText = diagText;
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagStyleLed2 = ledStyle;
                                        }
                                        // The backups are written back whatever the outcome, with
                                        // the same flags as the test write.
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.ERRTIPODIAG18.ToString(), Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG18_BK);
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.ERRTIPODIAG19.ToString(), Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG19_BK);
                                        Dispaccio.Instance.Plist.Execute(false, true);
                                        // The same clear command that ErrClearAll sends online is
                                        // sent after the restore.
                                        Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage("CMD_ER_INT_ER");
                                        Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
                                        // The flag is cleared only at the end of the thread. The
                                        // whole test, however long, blocks other diagnostics.
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsInDiagnostic = false;
                                        Thread resetThread = new Thread(new ThreadStart(() =>
                                        {
                                            Thread.Sleep(2000);
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false;
                                        }));
                                        resetThread.Start();
                                    }));
                                    diagThread.SetApartmentState(ApartmentState.STA);
                                    diagThread.Start();
                                }
                                break;
                            case "DiagInjGAS":
                                {
                                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsInDiagnostic)
                                    {
                                        break;
                                    }
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsInDiagnostic = true;
                                    if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) != (int)EnumPowerStatus.CONNECTED
                                        || SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) != (int)EnumComStatus.ONLINE
                                        || ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.RPM_EX).ValueDouble <= 0)
                                    {
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagStyleLed3 = 0;
                                        AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_174"), true);
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsInDiagnostic = false;
                                        break;
                                    }
                                    // Unlike DiagEV, the skip flag is raised on the calling thread
                                    // before the diagnostic thread starts.
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = true;
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagStyleLed3 = 2;
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagText = Dispaccio.Instance.GetTranslation("txt_068");
                                    // This thread does not stop polling, unlike DiagEV.
                                    Thread diagThread = new Thread(new ThreadStart(() =>
                                    {
                                        // The refresh reads the message that holds ERRTIPODIAG18,
                                        // and then copies ERRTIPODIAG01 to ERRTIPODIAG08 into the
                                        // backups.
                                        MessageParameter diagParameter = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.ERRTIPODIAG18.ToString());
                                        if (diagParameter.Exist())
                                        {
                                            Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(diagParameter.CodMessage);
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG01_BK = (byte)Dispaccio.Instance.ViewModelOneInstance.ERRTIPODIAG01.Value;
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG02_BK = (byte)Dispaccio.Instance.ViewModelOneInstance.ERRTIPODIAG02.Value;
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG03_BK = (byte)Dispaccio.Instance.ViewModelOneInstance.ERRTIPODIAG03.Value;
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG04_BK = (byte)Dispaccio.Instance.ViewModelOneInstance.ERRTIPODIAG04.Value;
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG05_BK = (byte)Dispaccio.Instance.ViewModelOneInstance.ERRTIPODIAG05.Value;
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG06_BK = (byte)Dispaccio.Instance.ViewModelOneInstance.ERRTIPODIAG06.Value;
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG07_BK = (byte)Dispaccio.Instance.ViewModelOneInstance.ERRTIPODIAG07.Value;
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG08_BK = (byte)Dispaccio.Instance.ViewModelOneInstance.ERRTIPODIAG08.Value;
                                        }
                                        int nCil = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);
                                        // The test is enabled for cylinders 1..N_CIL and disabled
                                        // for the rest of the 8 slots. For example, N_CIL 4 gives
                                        // 1,1,1,1,0,0,0,0.
                                        for (int cilIndex = 1; cilIndex < 9; cilIndex++)
                                        {
                                            Dispaccio.Instance.Plist.Add("ERRTIPODIAG" + cilIndex.ToString("00"), cilIndex <= nCil ? 1 : 0);
                                        }
                                        // This write uses the flags (true, true). The 200 ms pause
                                        // follows before DIAG_INJGAS is sent.
                                        Dispaccio.Instance.Plist.Execute(true, true);
                                        Thread.Sleep(200);
                                        if (Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage("DIAG_INJGAS") != EnumErrEsitoCmd.NONE)
                                        {
                                            AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_112"), true);
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagText = Dispaccio.Instance.GetTranslation("txt_112");
                                        }
                                        else
                                        {
                                            string faultyInjectors = string.Empty;
                                            // Any non-zero DIAGRES for an existing cylinder marks
                                            // it faulty. The numbers are appended as " #n".
                                            for (int cilIndex = 1; cilIndex <= nCil; cilIndex++)
                                            {
                                                // Only cylinders up to N_CIL are checked. For
                                                // example, N_CIL 4 with DIAGRES02 and DIAGRES04
                                                // non-zero gives the text " #2 #4" after txt_185.
                                                if (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("DIAGRES" + cilIndex.ToString("00")).ValueDouble != 0)
                                                {
                                                    faultyInjectors = faultyInjectors + " #" + cilIndex;
                                                }
                                            }
                                            if (faultyInjectors != string.Empty)
                                            {
                                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagText = Dispaccio.Instance.GetTranslation("txt_185") + faultyInjectors;
                                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagStyleLed3 = 3;
                                            }
                                            else
                                            {
                                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagText = Dispaccio.Instance.GetTranslation("txt_180");
                                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.DiagStyleLed3 = 1;
                                            }
                                        }
                                        // The 8 per-cylinder diagnostic types saved before the
                                        // test are written back.
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.ERRTIPODIAG01.ToString(), Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG01_BK);
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.ERRTIPODIAG02.ToString(), Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG02_BK);
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.ERRTIPODIAG03.ToString(), Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG03_BK);
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.ERRTIPODIAG04.ToString(), Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG04_BK);
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.ERRTIPODIAG05.ToString(), Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG05_BK);
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.ERRTIPODIAG06.ToString(), Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG06_BK);
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.ERRTIPODIAG07.ToString(), Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG07_BK);
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.ERRTIPODIAG08.ToString(), Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.ERRTIPODIAG08_BK);
                                        // The restore batch is sent with a plain Execute, while
                                        // the test batch used the flags (true, true).
                                        Dispaccio.Instance.Plist.Execute();
                                        // IsInDiagnostic is cleared at the end of the thread, as
                                        // in DiagEV.
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsInDiagnostic = false;
                                        Thread resetThread = new Thread(new ThreadStart(() =>
                                        {
                                            Thread.Sleep(2000);
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false;
                                        }));
                                        resetThread.Start();
                                    }));
                                    diagThread.SetApartmentState(ApartmentState.STA);
                                    diagThread.Start();
                                }
                                break;
                            case "InjLivellamentoAutomatico":
                                // Automatic levelling only starts with VK_MASK set, power
                                // disconnected and communication offline.
                                if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool
                                    && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == (int)EnumPowerStatus.DISCONNECTED
                                    && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == (int)EnumComStatus.OFFLINE)
                                {
                                    // Levelling starts on a new foreground thread. The command
                                    // returns at once without waiting for it.
                                    new Thread(new ThreadStart(sh.LivellamentoAutomatico)).Start();
                                }
                                else
                                {
                                    AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_199"));
                                }

                                break;
                            case "InjOnOff":
                                {
                                    // Both flags are cleared at the end of this branch on the same
                                    // thread, with no 2 s delay unlike the other branches.
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsInjOnOff = true;
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = true;
                                    // parameters[0] is appended as it stands. For example, "3"
                                    // gives INJ_STATUS_N3.
                                    Parametro injOnOff = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_STATUS_N" + parameters[0]);
                                    if (injOnOff != null)
                                    {
                                        // A disabled injector (status 0) is set to 1, and the code
                                        // waits without timeout until the ECU reports 1. Without
                                        // power connected and not gas-only it is then set to
                                        // petrol-only. Any other status inhibits the injector.
                                        if (injOnOff.ValueDouble == 0)
                                        {
                                            Dispaccio.Instance.Plist.Add(injOnOff.ParameterName, 1);
                                            Dispaccio.Instance.Plist.Execute(false, true);
                                            // The wait runs on the calling thread in 100 ms steps
                                            // and ends only when the parameter reads exactly 1.
                                            while (injOnOff.ValueDouble != 1)
                                            { Thread.Sleep(100); }
                                            if (Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble != (double)EnumPowerStatus.CONNECTED
                                                && injOnOff.ValueDouble != (double)EnumInjectorStatus.GAS_ONLY)
                                            {
                                                // The petrol-only value is written as a second
                                                // batch, after the ECU has reported 1.
                                                Dispaccio.Instance.Plist.Add(injOnOff.ParameterName, (int)EnumInjectorStatus.BENZ_ONLY);
                                                Dispaccio.Instance.Plist.Execute(false, true);
                                            }
                                        }
                                        else
                                        {
                                            // Any status other than 0, including petrol-only or
                                            // gas-only, is set to INHIBITED by this toggle.
                                            Dispaccio.Instance.Plist.Add(injOnOff.ParameterName, (int)EnumInjectorStatus.INHIBITED);
                                            Dispaccio.Instance.Plist.Execute(false, true);
                                        }

                                    }
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false;
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsInjOnOff = false;
                                }
                                break;
                            case "InjOffsetReset":
                                // The offset for injector parameters[0] is set to 0 at once with
                                // UpdateValue, without the Plist batch.
                                Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_OFFSET_N" + parameters[0]).UpdateValue(0);
                                break;
                            case "InjBancateSwitch":
                                {
                                    // The name is "BANCATE_CIL_" followed by parameters[0] as it
                                    // stands.
                                    Parametro parBankLink = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("BANCATE_CIL_" + parameters[0]);
                                    // Toggles the bank link for the given cylinder. The view is
                                    // refreshed after 300 ms so that it shows the ECU's value.
                                    parBankLink.UpdateValue(!parBankLink.ValueBool);
                                    Thread.Sleep(300);
                                    parBankLink.ForceVisualUpdate();
                                }
                                break;
                            case "InfoResetOreBenz":
                                // 65535 is the value written to request the hour counter reset.
                                Dispaccio.Instance.ViewModelOneInstance.TIMER_BENZ.UpdateValue(65535);
                                break;
                            case "InfoResetOreGas":
                                // The gas hour counter receives the same 65535 as the petrol one.
                                Dispaccio.Instance.ViewModelOneInstance.TIMER_GAS.UpdateValue(65535);
                                break;
                            case "InfoEnablePsw":
                                {
                                    // parameters[0] says whether to set (true) or clear the unit
                                    // password. parameters[1] "1" or "0" controls MASKICFG, and
                                    // any other value leaves it untouched.
                                    bool writePsw = SELTEFENConvert.ToBoolean(parameters[0]);
                                    byte[] pwBytes;
                                    string newPsw;

                                    if (writePsw)
                                    {
                                        // Declining leaves before anything is queued, so nothing
                                        // is written.
                                        if (!RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_210") + Environment.NewLine + Dispaccio.Instance.GetTranslation("txt_209")
                                           + Environment.NewLine + Dispaccio.Instance.GetTranslation("txt_211")))
                                        { break; }

                                        PasswordVerification verPsw = new PasswordVerification();
                                        verPsw.IsSettingPsw = true;
                                        // The dialog is modal. pswToSet stays null when no
                                        // password is confirmed, and the branch then ends with
                                        // nothing queued.
                                        verPsw.ShowDialog();
                                        newPsw = verPsw.pswToSet;

                                        if (newPsw == null)
                                        { break; }

                                        Dispaccio.Instance.Plist.Add(ParametersNameList.ENABLEPWD.ToString(), (int)EnumEnablePwdFlag.ON);
                                        pwBytes = SELTEFENConvert.StringToByteArray(newPsw);

                                        // Only the first 8 bytes of the password are sent, so the
                                        // entered password must be at least 8 bytes long.
                                        for (int i = 0; i < 8; i++)
                                        {
                                            Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_P" + i, pwBytes[i]);
                                        }
                                        // The start and end markers are written as
                                        // EnumConstByte.FIRST and LAST, whose values 85 and 170
                                        // are noted on these lines.
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.N_REPEAT_START_MSG.ToString(), EnumConstByte.FIRST); //85
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.N_REPEAT_END_MSG.ToString(), EnumConstByte.LAST);  //170

                                        // The config checksum is the XOR over the password bytes
                                        // followed by the two framing constants 85 and 170, which
                                        // are also sent as the start and end markers.
                                        byte[] cksumBase = SELTEFENConvert.StringToByteArray(newPsw);
                                        int oldLen = cksumBase.Length;
                                        Array.Resize(ref cksumBase, oldLen + 2); //85-170
                                        cksumBase[oldLen] = (int)EnumConstByte.FIRST;//85
                                        cksumBase[oldLen + 1] = (int)EnumConstByte.LAST;//170

                                        Dispaccio.Instance.Plist.Add(ParametersNameList.CFG_CKSUM_MASK.ToString(), SELTEFENConvert.MakeCkSumXor(cksumBase));

                                        // The installer data is written right away, before
                                        // MASKICFG and the rest of the batch are queued.
                                        this.sh.WriteInstallerData(EnumECUCfgOperationType.WRITE, false);
                                    }
                                    else
                                    {
                                        // Clearing writes 0 to the enable flag, to the 8 password
                                        // bytes, to both markers and to the checksum.
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.ENABLEPWD.ToString(), 0);
                                        for (int i = 0; i < 8; i++)
                                        {
                                            Dispaccio.Instance.Plist.Add("PWDBLOCCOECU_P" + i, 0);
                                        }
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.N_REPEAT_START_MSG.ToString(), 0);
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.N_REPEAT_END_MSG.ToString(), 0);
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.CFG_CKSUM_MASK.ToString(), 0);
                                    }
                                    // parameters[1] must be present. "1" ties MASKICFG to the
                                    // chosen action, and "0" clears it.
                                    if (parameters[1] == "1")
                                    {
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.MASKICFG.ToString(), writePsw);
                                        if (!writePsw)
                                        {
                                            // Clearing the password restores SOHAVVISOBLOCCOECU's
                                            // default, and setting it writes 0.
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SOHAVVISOBLOCCOECU.ToString(), Dispaccio.Instance.ViewModelOneInstance.SOHAVVISOBLOCCOECU.DefaultValue);
                                        }
                                        else
                                        {
                                            Dispaccio.Instance.Plist.Add(ParametersNameList.SOHAVVISOBLOCCOECU.ToString(), 0);
                                        }
                                    }
                                    else if (parameters[1] == "0")
                                    {
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.MASKICFG.ToString(), 0);
                                    }
                                    // One Execute sends the whole batch, including MASKICFG, after
                                    // any installer data written above.
                                    Dispaccio.Instance.Plist.Execute();
                                }
                                break;
                            case "InfoResetManutenzione":
                                Dispaccio.Instance.ViewModelOneInstance.SOL_ORESERVICE_EX.UpdateSameValue();
                                break;
                            case "InfoInstallerReset":
                                // Below MAX level, calculated-line installer entries cannot be
                                // reset, and a missing entry is skipped. At MAX level, any entry
                                // is reset. 255 marks the slot as empty.
                                if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < (int)EnumUserLevel.MAX)
                                {
                                    // The name is "DATIINST_TYPE_0" plus parameters[0]. For
                                    // example, "3" gives DATIINST_TYPE_03, while a two-digit index
                                    // such as "10" would give DATIINST_TYPE_010.
                                    var p = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("DATIINST_TYPE_0" + parameters[0]);
                                    if (p == null || p.ValueDouble == (int)EnumInstallerInfoType.LINE_CALC)
                                    {
                                        break;
                                    }
                                    Dispaccio.Instance.Plist.Add("DATIINST_TYPE_0" + parameters[0], 255);
                                    Dispaccio.Instance.Plist.Execute();
                                }
                                else
                                {
                                    // At MAX level the parameter is not looked up, so the 255
                                    // write is queued even for an index with no such entry.
                                    Dispaccio.Instance.Plist.Add("DATIINST_TYPE_0" + parameters[0], 255);
                                    Dispaccio.Instance.Plist.Execute();
                                }
                                break;
                            case "ScopeRec":
                                {
                                    // Offline, recording does not start and the command returns
                                    // silently.
                                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.OFF_LINE)
                                    {
                                        break;
                                    }
                                    Dispaccio.Instance.ViewModelOneInstance.Scope.Start();
                                }
                                break;
                            case "ScopePause":
                                {
                                    // Pause is refused offline in the same way as recording.
                                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.OFF_LINE)
                                    {
                                        break;
                                    }
                                    Dispaccio.Instance.ViewModelOneInstance.Scope.Pause();
                                }
                                break;
                            case "ScopeSave":
                                {
                                    // Saving is only possible online with the scope fully stopped
                                    // (neither paused nor running).
                                    if (Dispaccio.Instance.ViewModelOneInstance.Scope.Pausa || (Dispaccio.Instance.ViewModelOneInstance.Scope.IsRunning)
                                        || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.ON_LINE)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        SaveFileDialog savefile = new SaveFileDialog();
                                        // The default name is "Logger_" plus the year, then month,
                                        // day, hour, minute and second as two digits each, then
                                        // the logger extension.
                                        savefile.FileName = string.Format("Logger_{0}{1}{2}_{3}{4}{5}{6}", DateTime.Now.Year.ToString(), DateTime.Now.Month.ToString("00"), DateTime.Now.Day.ToString("00"),
                                            DateTime.Now.Hour.ToString("00"), DateTime.Now.Minute.ToString("00"), DateTime.Now.Second.ToString("00"), SELTEFENFileExtension.LoggerExt);
                                        savefile.InitialDirectory = Dispaccio.Instance.Folders.FolderLogger;
                                        savefile.DefaultExt = SELTEFENFileExtension.LoggerExt;
                                        savefile.Filter = SELTEFENFileExtension.LoggerDesc + "|*" + SELTEFENFileExtension.LoggerExt;
                                        savefile.CheckPathExists = true;
                                        savefile.ValidateNames = true;
                                        savefile.AddExtension = true;
                                        // ShowDialog returns a nullable bool. Only true continues,
                                        // and a cancelled or closed dialog saves nothing.
                                        var w = savefile.ShowDialog();
                                        if (w == true)
                                        {
                                            // The archive holds Logger.xml, Markers.xml,
                                            // ChartSeriesData.xml, the ECU configuration and
                                            // rxtx.txt. A missing configuration or rxtx file is
                                            // logged and left out.
                                            using (ZipFile zip = new ZipFile())
                                            {
                                                using (MemoryStream ms = new MemoryStream())
                                                using (StreamWriter sw = new StreamWriter(ms, System.Text.Encoding.UTF8))
                                                {
                                                    DataTable dt1 = new DataTable();
                                                    // The temporary log is read under the scope lock so
                                                    // that the recorder cannot write to it at the same
                                                    // time. If it is missing, the user is alerted and
                                                    // nothing is saved.
                                                    lock (Dispaccio.Instance.ViewModelOneInstance.Scope.ObLock)
                                                    {
                                                        try
                                                        {
                                                            dt1.ReadXml(Dispaccio.Instance.Folders.LoggerFileTemp);
                                                        }
                                                        catch
                                                        {
                                                            Dispaccio.Instance.WriteErr("File di log temporaneo non trovato durante un Save, " +
                                                                "possibile errore o tentativo di salvare un file caricato (offline)");

                                                            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_285"), true);
                                                            // return from inside the lock and the using blocks
                                                            // releases the lock and disposes the zip and the
                                                            // streams. No archive is written.
                                                            return;
                                                        }
                                                    }
                                                    dt1.WriteXml(sw);
                                                    zip.AddEntry("Logger.xml", ms.ToArray());
                                                }

                                                XmlSerializer ser = new XmlSerializer(typeof(List<Seltefen.Scope.Marker>));
                                                DataTable dtMarkers = new DataTable("Marker");
                                                dtMarkers.Columns.Add("Value", typeof(TimeSpan));
                                                dtMarkers.Columns.Add("Comment");
                                                dtMarkers.Columns.Add("TickTimerApi");
                                                dtMarkers.Columns.Add("Type");
                                                // Markers are copied row by row in their enumeration
                                                // order into a four-column table, which is written
                                                // as Markers.xml.
                                                for (int i = 0; i < Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.Count(); i++)
                                                {
                                                    Seltefen.Scope.Marker marker = Dispaccio.Instance.ViewModelOneInstance.Scope.Markers.ElementAt(i);
                                                    dtMarkers.Rows.Add(marker.Value, marker.Comment, marker.TickTimerApi, marker.Type);
                                                }
                                                using (MemoryStream ms = new MemoryStream())
                                                using (StreamWriter sw = new StreamWriter(ms, System.Text.Encoding.UTF8))
                                                {
                                                    dtMarkers.WriteXml(sw);
                                                    zip.AddEntry("Markers.xml", ms.ToArray());
                                                }

                                                ser = new XmlSerializer(typeof(BindingList<Seltefen.ChartSeriesData>));
                                                using (MemoryStream ms = new MemoryStream())

                                                using (StreamWriter sw = new StreamWriter(ms, System.Text.Encoding.UTF8))
                                                {
                                                    // The series list is wrapped in a new BindingList,
                                                    // so the serialized type matches the one
                                                    // ScopeLoadColor and ScopeSaveColor use.
                                                    ser.Serialize(sw, new BindingList<Seltefen.ChartSeriesData>(Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList));
                                                    zip.AddEntry("ChartSeriesData.xml", ms.ToArray());
                                                }

                                                // The configuration is written to a temp file only
                                                // to be packed, and is deleted once read. The file
                                                // is opened with ReadWrite sharing so that another
                                                // holder does not block the read.
                                                sh.WriteConfigurationToFile(Dispaccio.Instance.Folders.TempCfgFile, true);

                                                FileInfo file = new FileInfo(Dispaccio.Instance.Folders.TempCfgFile);
                                                if (file.Exists)
                                                {
                                                    using (FileStream fs2 = File.Open(Dispaccio.Instance.Folders.TempCfgFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                                                    {
                                                        // The buffer is sized from the file length taken
                                                        // when the FileInfo was created.
                                                        var data = new byte[file.Length];
                                                        fs2.Read(data, 0, (int)file.Length);
                                                        zip.AddEntry(Path.GetFileName(Dispaccio.Instance.Folders.TempCfgFile), data.ToArray());
                                                    }
                                                    // The temporary configuration file is deleted only
                                                    // when it existed, after its bytes have been packed.
                                                    File.Delete(Dispaccio.Instance.Folders.TempCfgFile);
                                                }
                                                else
                                                { Dispaccio.Instance.WriteErr("Configurazione ECU per il file di log non trovata durante compressione zip"); }

                                                FileInfo file2 = new FileInfo(Dispaccio.Instance.Folders.FileLog);
                                                if (file2.Exists)
                                                {
                                                    // The file is opened with ReadWrite sharing. The
                                                    // entry is always named "rxtx.txt", whatever the
                                                    // real log file is called.
                                                    using (FileStream fs2 = File.Open(file2.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                                                    {
                                                        var data = new byte[file2.Length];
                                                        fs2.Read(data, 0, (int)file2.Length);
                                                        zip.AddEntry("rxtx.txt", data.ToArray());
                                                    }
                                                }
                                                else
                                                { Dispaccio.Instance.WriteErr("rxtx ECU per il file di log non trovato durante compressione zip"); }


                                                // The archive is written to the chosen path only
                                                // after every entry has been added.
                                                zip.Save(savefile.FileName);
                                            }
                                        }
                                    }
                                }
                                break;
                            case "ScopeLoad":
                                {
                                    LogFileLoader loader = new LogFileLoader();
                                    loader.Owner = this;
                                    OpenFileDialog openFile = new OpenFileDialog();
                                    openFile.InitialDirectory = Dispaccio.Instance.Folders.FolderLogger;
                                    openFile.Filter = SELTEFENFileExtension.LoggerDesc + "|*" + SELTEFENFileExtension.LoggerExt + "|"
                                        + SELTEFENFileExtension.LoggerDescOld + "|*" + SELTEFENFileExtension.LoggerExtOld;
                                    openFile.CheckFileExists = true;
                                    openFile.CheckPathExists = true;
                                    openFile.ValidateNames = true;
                                    openFile.Multiselect = false;
                                    // The dialog is handed to the loader and shown here.
                                    // loader.Load runs only after the user picks a file.
                                    loader.FileDialog = openFile;
                                    if (loader.FileDialog.ShowDialog() == true)
                                    {
                                        // Loading runs on a background STA thread so the dialog
                                        // returns at once.
                                        Thread t1 = new Thread(new ThreadStart(loader.Load));
                                        t1.SetApartmentState(ApartmentState.STA);
                                        t1.IsBackground = true;
                                        t1.Start();
                                    }
                                    else
                                    {
                                        // Cancelled: the scope view's Attesa waits for this flag.
                                        Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault().LoadedFromFile = true;
                                    }
                                }
                                break;
                            case "ScopeSaveColor":
                                {
                                    XmlSerializer ser = new XmlSerializer(typeof(BindingList<Seltefen.ChartSeriesData>));

                                    MemoryStream ms = new MemoryStream();
                                    StreamWriter sw = new StreamWriter(ms, System.Text.Encoding.UTF8);
                                    ser.Serialize(sw, new BindingList<Seltefen.ChartSeriesData>(Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList));
                                    // The same serialize, rewind and read pattern as
                                    // CreateSecurityCheckFile turns the series list into XML text.
                                    ms.Position = 0;
                                    StringReader sr = new StringReader(new StreamReader(ms).ReadToEnd());

                                    CriptCom mv = new CriptCom(true);

                                    // When Execution.Ver is set the settings are written in plain
                                    // text, otherwise encrypted. ScopeLoadColor reads either,
                                    // because it checks IsCripted.
                                    if (Execution.Ver)
                                    {
                                        File.WriteAllText(Dispaccio.Instance.Folders.LoggerSettingsFile, sr.ReadToEnd());
                                    }
                                    else
                                    {
                                        File.WriteAllText(Dispaccio.Instance.Folders.LoggerSettingsFile, mv.CriptMsg(sr.ReadToEnd()));
                                    }

                                    // The confirmation is shown whichever form, plain or
                                    // encrypted, was written.
                                    AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_510"));
                                    break;
                                }
                            case "ScopeLoadColor":
                                {
                                    // A missing settings file ends the command without a message.
                                    if (!File.Exists(Dispaccio.Instance.Folders.LoggerSettingsFile))
                                    { break; }

                                    CriptCom mv = new CriptCom(true);
                                    string data = File.ReadAllText(Dispaccio.Instance.Folders.LoggerSettingsFile);
                                    if (mv.IsCripted(data))
                                    {
                                        data = mv.DecriptMsg(data);
                                    }
                                    // The text, decrypted if it was encrypted, is turned back into
                                    // bytes for deserialization.
                                    MemoryStream ms = new MemoryStream(Seltefen.Common.SELTEFENConvert.StringToByteArray(data));
                                    ms.Position = 0;

                                    XmlSerializer ser = new XmlSerializer(typeof(BindingList<Seltefen.ChartSeriesData>));

                                    BindingList<Seltefen.ChartSeriesData> importedDataMarker = null;
                                    try
                                    {
                                        importedDataMarker = (BindingList<Seltefen.ChartSeriesData>)ser.Deserialize(ms);
                                    }
                                    catch
                                    {

                                    }
                                    if (importedDataMarker != null)
                                    {
                                        // Only series already present, matched by ParameterName,
                                        // take the saved offset, colour and visibility. Unknown
                                        // names are ignored, and a file that cannot be read
                                        // changes nothing.
                                        importedDataMarker.ToList().ForEach(x =>
                                        {
                                            Seltefen.ChartSeriesData sd = Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault(c => c.ParameterName == x.ParameterName);
                                            if (sd != null)
                                            {
                                                sd.Offset = x.Offset;
                                                sd.ColorString = x.ColorString;
                                                sd.Visible = x.Visible;
                                            }
                                        });
                                    }
                                }
                                break;
                            case "ScopeDefaultColor":
                                {
                                    for (int i = 0; i < Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.Count; i++)
                                    {
                                        // An empty ColorLine returns each series to its default
                                        // colour.
                                        Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList[i].ColorLine = string.Empty;
                                    }
                                    break;
                                }
                            case "ScopeExportCSV":
                                {
                                    SaveFileDialog savefile = new SaveFileDialog();
                                    savefile.FileName = string.Format("Logger_{0}{1}{2}_{3}{4}{5}{6}", DateTime.Now.Year.ToString(), DateTime.Now.Month.ToString("00"), DateTime.Now.Day.ToString("00"),
                                            DateTime.Now.Hour.ToString("00"), DateTime.Now.Minute.ToString("00"), DateTime.Now.Second.ToString("00"), SELTEFENFileExtension.LoggerExportExt);
                                    savefile.InitialDirectory = Dispaccio.Instance.Folders.FolderLogger;
                                    savefile.DefaultExt = SELTEFENFileExtension.LoggerExportExt;
                                    savefile.Filter = SELTEFENFileExtension.LoggerExportDesc + "|*" + SELTEFENFileExtension.LoggerExportExt;
                                    savefile.CheckPathExists = true;
                                    savefile.ValidateNames = true;
                                    savefile.AddExtension = true;


                                    var w = savefile.ShowDialog();

                                    if (w == true)
                                    {
                                        // Copy takes a snapshot of the scope data. Rows added
                                        // while the file is being written are not included.
                                        DataTable scopedata = Dispaccio.Instance.ViewModelOneInstance.Scope.ScopeData.Copy();

                                        // OpenFile on the dialog opens the chosen path for
                                        // writing, and the writer encodes in UTF-8.
                                        using (StreamWriter sw = new StreamWriter(savefile.OpenFile(), System.Text.Encoding.UTF8))
                                        {
                                            // The CSV uses ';' as separator. The header has no
                                            // trailing separator, but every data row ends with
                                            // one.
                                            for (int i = 0; i < scopedata.Columns.Count; i++)
                                            {
                                                // A DataColumn's ToString gives its name when the
                                                // column has no expression, so the header is the
                                                // list of column names.
                                                sw.Write(scopedata.Columns[i]);
                                                if (i < scopedata.Columns.Count - 1)
                                                {
                                                    sw.Write(';');
                                                }
                                            }
                                            sw.Write(sw.NewLine);
                                            sw.Flush();
                                            for (int rowIndex = 0; rowIndex < scopedata.Rows.Count; rowIndex++)
                                            {
                                                for (int columnIndex = 0; columnIndex < scopedata.Columns.Count; columnIndex++)
                                                {
                                                    // DBNull cells pass this test, because DBNull is not
                                                    // null. Their ToString is empty, so they show up as
                                                    // empty fields.
                                                    if (scopedata.Rows[rowIndex][columnIndex] != null)
                                                    {
                                                        var value = scopedata.Rows[rowIndex][columnIndex];
                                                        // TimeSpan cells are written as seconds with 3
                                                        // decimals in invariant culture. For example, 1.5 s
                                                        // becomes "1.500".
                                                        if (value is TimeSpan)
                                                        {
                                                            TimeSpan time = (TimeSpan)value;
                                                            sw.Write(Math.Round(time.TotalSeconds, 3).ToString("F3", System.Globalization.CultureInfo.InvariantCulture));
                                                        }
                                                        else
                                                        {
                                                            // Other values use the current culture. For example,
                                                            // 1.5 becomes "1,5" under a comma-decimal culture,
                                                            // which clashes with no ';' separator.
                                                            sw.Write(scopedata.Rows[rowIndex][columnIndex].ToString());
                                                        }
                                                    }
                                                    sw.Write(';');

                                                }
                                                // Each row is flushed after it is written, so the
                                                // stream is written out one row at a time.
                                                sw.Write(sw.NewLine);
                                                sw.Flush();
                                            }
                                        }
                                    }
                                }
                                break;
                            case "OpenFirmwareUpdate":
                                // Offline, the firmware dialog only opens when the firmware is
                                // missing. It never opens while an update is already in progress.
                                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.OFF_LINE
                                    && !Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareMissed)
                                {
                                    this.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_012"));
                                }
                                else
                                {
                                    if (!Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                                    {
                                        // The dialog is opened through CommonUseIntance only when
                                        // no update is running. A second request while one is
                                        // running is ignored without a message.
                                        Dispaccio.Instance.CommonUseIntance.OpenFormDialog("FirmwareUpdate");
                                    }
                                }
                                break;
                            case "ProgFirmware":
                                {
                                    // FlagWrite starts true, and each check below can only turn it
                                    // false. A single failure is enough to refuse the update.
                                    bool FlagWrite = true;

                                    // When VK_MASK is null, both hardware checks are skipped.
                                    if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK != null)
                                    {
                                        // With switch and serial line shared, the engine must be
                                        // off (PERIOD_GM 0). On hardware that needs key-off, an
                                        // existing firmware blocks the update while VK_MASK is
                                        // set.
                                        if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse?.Hardware?.HasSwitchAndSerialShared == true)
                                        {
                                            // Any PERIOD_GM above 0 counts as a running engine
                                            // here. The threshold is 0, not the 200 used by the
                                            // fuel commands.
                                            if (Dispaccio.Instance.ViewModelOneInstance.PERIOD_GM.ValueDouble > 0)
                                            {
                                                FlagWrite = false;
                                                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_532"));
                                            }
                                        }
                                        else if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool
                                            && !Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareMissed
                                            && Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse?.Hardware?.UpdateNeedKeyOff == true)
                                        {
                                            FlagWrite = false;
                                            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_028"));
                                        }
                                    }


                                    if (FlagWrite)
                                    {
                                        if (!Dispaccio.Instance.MotoreComunicazione.PortOpen())
                                        {
                                            // A Bluetooth port cannot be reopened here, so the
                                            // update is abandoned. Any other last-used port is
                                            // reopened in online mode.
                                            if (Dispaccio.Instance.UserProfileSettingsInUse.LastComPort == "BT")
                                            {
                                                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_584"));
                                                Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware = false;
                                                FlagWrite = false;
                                            }
                                            else
                                            {
                                                // The last-used port is reopened, and the link type
                                                // is then set to ON_LINE before the version request
                                                // below.
                                                Dispaccio.Instance.MotoreComunicazione.ApriPorta(Dispaccio.Instance.UserProfileSettingsInUse.LastComPort);
                                                Dispaccio.Instance.MotoreComunicazione.ComunicationType = EnumComunicationType.ON_LINE;
                                            }
                                        }

                                        // For users below PRO the write proceeds only after the
                                        // firmware version request succeeds and CheckSameECU finds
                                        // no discrepancy with the stored identity; PRO and above
                                        // skip the check.
                                        if (FlagWrite && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnumUserLevel.PRO
                                            && Dispaccio.Instance.MotoreComunicazione.DirecSendToECU(Dispaccio.Instance.MotoreComunicazione.MsgRequestFWVers) == EnumErrEsitoCmd.NONE)
                                        {
                                            // The reply to the version request is stored first.
                                            // The message holding MCU_UID_00 is then read, so that
                                            // CheckSameECU compares fresh data.
                                            Dispaccio.Instance.StoreMessagge(Dispaccio.Instance.MotoreComunicazione.msgReceived);
                                            Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(Dispaccio.Instance.ViewModelOneInstance?.MCU_UID_00?.CodMessage);

                                            FlagWrite = this.sh.CheckSameECU(true) == EnumECUDiscrepancy.NONE;
                                        }
                                        else if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnumUserLevel.PRO)
                                        {
                                            // Below PRO, a failed version request refuses the
                                            // update. A PRO user reaches the battery check without
                                            // any of this.
                                            FlagWrite = false;
                                        }
                                    }

                                    if (FlagWrite)
                                    {
                                        // The battery must also pass its check. The write then
                                        // runs on a highest-priority background STA thread.
                                        FlagWrite = Dispaccio.Instance.CommonUseIntance.CheckBatteryForUpdate();
                                        if (!FlagWrite)
                                        {
                                            Dispaccio.Instance.CommonUseIntance.CloseWindow("FirmwareUpdate");
                                            break;
                                        }

                                        // The write runs on a highest-priority background STA
                                        // thread. The command returns without waiting for it.
                                        Thread t1 = new Thread(new ThreadStart(() =>
                                        {
                                            this.sh.WriteFirmware();
                                        }));

                                        t1.SetApartmentState(ApartmentState.STA);
                                        t1.IsBackground = true;
                                        t1.Priority = ThreadPriority.Highest;
                                        t1.Start();
                                    }
                                    else
                                    {
                                        // When a hardware check has already shown its own alert,
                                        // txt_715 follows as a second alert before the window
                                        // closes.
                                        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_715"));
                                        Dispaccio.Instance.CommonUseIntance.CloseWindow("FirmwareUpdate");
                                    }
                                }
                                break;
                            case "DeleteAdatMapBenz":
                                {
                                    // Erasing requires the map to exist for this firmware.
                                    if (Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.BENZ) == null)
                                    {
                                        break;
                                    }
                                    this.UpdateMSGShow();
                                    // The update message is shown before the erase, and no close
                                    // follows in this branch.
                                    Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.EraseMap();
                                }
                                break;
                            case "DeleteAdatMapGas":
                                {
                                    // The gas erase requires the gas map in the same way the
                                    // petrol erase requires the petrol map.
                                    if (Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.GAS) == null)
                                    {
                                        break;
                                    }
                                    this.UpdateMSGShow();
                                    Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.EraseMap();
                                }
                                break;
                            case "DeleteAdatMapIstoERis":
                                // Unlike the petrol and gas erases, this one checks for no map
                                // before erasing the result and histogram maps.
                                this.UpdateMSGShow();
                                Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();
                                Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.EraseMap();
                                break;
                            case "RestartAdatMap":
                                ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPTYPE_EX).SetValore(((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPTYPE_EX).Value);
                                break;
                            case "FreezeAdatMap":
                                // The monitoring mask is toggled: the new value is the opposite of
                                // its current ValueBool, sent in one batch.
                                Dispaccio.Instance.Plist.Add(ParametersNameList.MON_ACQ_MAP_MASK.ToString(), !Dispaccio.Instance.ViewModelOneInstance.MON_ACQ_MAP_MASK.ValueBool);
                                Dispaccio.Instance.Plist.Execute();
                                break;
                            case "EnableAdatMap":
                                {
                                    if (Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.BENZ) == null)
                                    {
                                        break;
                                    }
                                    int filledBenzBoxes = 0;
                                    // A petrol box counts as filled at a value of 2 or more. With
                                    // fewer than 8 of the 9 filled, the user must confirm before
                                    // the maps are calculated.
                                    for (int boxIndex = 0; boxIndex < 9; boxIndex++)
                                    {
                                        // The boxes are ADAPTIVITYBENBOX_0 to ADAPTIVITYBENBOX_8.
                                        // For example, 7 boxes at 2 or more fall short of 8, so
                                        // the user must confirm.
                                        if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName("ADAPTIVITYBENBOX_" + boxIndex).Value) >= 2)
                                        {
                                            filledBenzBoxes++;
                                        }
                                    }
                                    bool proceed = true;
                                    if (filledBenzBoxes < 8)
                                    {
                                        string confirmMsg = Dispaccio.Instance.GetTranslation("txt_283") + " (" + Dispaccio.Instance.GetTranslation("txt_282") + ")"
                                            + Environment.NewLine + Dispaccio.Instance.GetTranslation("txt_284");
                                        proceed = RequestConfirmMSGShow(confirmMsg);
                                    }
                                    if (!proceed)
                                    {
                                        break;
                                    }
                                    this.UpdateMSGShow();
                                    // The 500 ms pause after showing the update message comes
                                    // before the calculation.
                                    Thread.Sleep(500);
                                    // On success, adaptivity and correction are enabled,
                                    // monitoring and reset are cleared, and the map is marked
                                    // valid. The masks are sent before the maps are written.
                                    if (sh.AdatMapCalcMaps(false))
                                    {
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.ABIL_MAP_ADAT_MASK.ToString(), 1);
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.ABIL_MAP_CORR_MASK.ToString(), 1);
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.MON_ACQ_MAP_MASK.ToString(), 0);
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.RESET_ACQ_MAP_MASK.ToString(), 0);
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.MAP_ADAT_VALID_MASK.ToString(), 1);
                                        // The bit mask is queued together with the five flags, so
                                        // all of them go out in the same Execute.
                                        sh.AccodaMascheraBitMAP(false);
                                        Dispaccio.Instance.Plist.Execute();
                                        Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.WriteMap();
                                        Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.WriteMap();
                                        sh.RefreshAdatBoxMap();
                                    }
                                    else
                                    {
                                        // On a failed calculation the message is closed before the
                                        // txt_285 alert, and no mask is written.
                                        this.UpdateMSGClose();
                                        AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_285"), true);
                                    }
                                }
                                break;
                            case "PreCalcAdatMap":
                                {
                                    Map benzMap = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.BENZ);
                                    Map gasMap = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.GAS);
                                    // Precalculation needs both the petrol and the gas map. If
                                    // either is missing, the command ends silently.
                                    if (benzMap == null || gasMap == null)
                                    {
                                        break;
                                    }
                                    int filledBenzBoxes = 0;
                                    int filledGasBoxes = 0;
                                    for (int boxIndex = 0; boxIndex < 9; boxIndex++)
                                    {
                                        if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName("ADAPTIVITYBENBOX_" + boxIndex).Value) >= 2)
                                        {
                                            filledBenzBoxes++;
                                        }
                                        if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName("ADAPTIVITYGASBOX_" + boxIndex).Value) >= 2)
                                        {
                                            filledGasBoxes++;
                                        }
                                    }
                                    bool proceed = true;
                                    string confirmMsg = string.Empty;
                                    // Precalculation checks both box sets. The message names the
                                    // one(s) with fewer than 8 filled boxes.
                                    if (filledBenzBoxes < 8 && filledGasBoxes < 8)
                                    {
                                        confirmMsg = Dispaccio.Instance.GetTranslation("txt_295");
                                    }
                                    else if (filledBenzBoxes < 8)
                                    {
                                        confirmMsg = Dispaccio.Instance.GetTranslation("txt_282");
                                    }
                                    else if (filledGasBoxes < 8)
                                    {
                                        confirmMsg = Dispaccio.Instance.GetTranslation("txt_294");
                                    }
                                    if (confirmMsg != string.Empty)
                                    {
                                        confirmMsg = Dispaccio.Instance.GetTranslation("txt_283") + " (" + confirmMsg + ")" + Environment.NewLine
                                            + Dispaccio.Instance.GetTranslation("txt_296") + Environment.NewLine + Dispaccio.Instance.GetTranslation("txt_284");
                                        proceed = RequestConfirmMSGShow(confirmMsg);
                                    }
                                    if (!proceed)
                                    {
                                        break;
                                    }
                                    this.UpdateMSGShow();
                                    // The precalculation uses AdatMapCalcMaps(true), where
                                    // EnableAdatMap passes false.
                                    if (sh.AdatMapCalcMaps(true))
                                    {
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.ABIL_MAP_ADAT_MASK.ToString(), 1);
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.ABIL_MAP_CORR_MASK.ToString(), 1);
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.MON_ACQ_MAP_MASK.ToString(), 0);
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.RESET_ACQ_MAP_MASK.ToString(), 0);
                                        Dispaccio.Instance.Plist.Add(ParametersNameList.MAP_ADAT_VALID_MASK.ToString(), 1);
                                        sh.AccodaMascheraBitMAP(false);
                                        Dispaccio.Instance.Plist.Execute();
                                        // The gas adaptive map is erased and rebuilt from the
                                        // precalculation. The histogram map is written only when
                                        // MAT_RETTA_MASK is clear.
                                        Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.EraseMap();
                                        Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.WriteMap();
                                        if (!Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
                                        {
                                            Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.WriteMap();
                                        }
                                        sh.RefreshAdatBoxMap();
                                    }
                                    else
                                    {
                                        this.UpdateMSGClose();
                                        AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_285"), true);
                                    }
                                }
                                break;
                            case "AdatMapEraseIsto":
                                // Erases only the histogram map, with no update message and no map
                                // check.
                                Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.EraseMap();
                                break;
                            case "AdatMapEraseRisul":
                                // Erases only the result map, with no update message and no map
                                // check.
                                Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();
                                break;
                            case "AdaptivityOBDConnect":
                                // The OBD flag is read from FirmwareInUse.Hardware.
                                if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.OBD)
                                {
                                    // A positive OBD status means connected: writing 0
                                    // disconnects, and the window refreshes after 1 s. In POPUP
                                    // mode the channel is not started here.
                                    if (SELTEFENConvert.ToInt32(((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDSTAUS_EX).Value) > 0)
                                    {
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = true;
                                        ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDSTAUS_EX).SetValore(0);
                                        // This timer thread is a background thread, so unlike the
                                        // other 2 s resets it does not keep the process alive.
                                        new Thread(() =>
                                        {
                                            Thread.Sleep(1000);
                                            // The window is refreshed before the skip flag is
                                            // cleared, so the refresh itself still falls inside
                                            // the skip window.
                                            Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(false);
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false;
                                        })
                                        { IsBackground = true }.Start();
                                    }
                                    else
                                    {
                                        if (SELTEFENConvert.ToInt32(((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.ADATMAPENABLED_EX).Value) != (int)EnumAdatMapEnabled.POPUP)
                                        {
                                            // Channel set-up runs on a background STA thread, and
                                            // the command returns without waiting.
                                            Thread t1 = new Thread(new ThreadStart(sh.InizializzaCanaleOBD));
                                            t1.SetApartmentState(ApartmentState.STA);
                                            t1.IsBackground = true;
                                            t1.Start();
                                        }
                                        else
                                        {
                                            AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_342"));
                                        }
                                    }
                                }
                                else
                                {
                                    AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_322") + " " + Dispaccio.Instance.GetTranslation("txt_380"));
                                }
                                break;
                            case "AdaptivityOBDResetErr":
                                // The reset needs VK_MASK set and a link that is not OFFLINE. It
                                // is then requested by setting ABIL_DIAG_MASK directly.
                                if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool
                                    && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) != (int)EnumComStatus.OFFLINE)
                                {
                                    Dispaccio.Instance.ViewModelOneInstance.ABIL_DIAG_MASK.ValueBool = true;
                                }
                                else
                                {
                                    AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_358"));
                                }

                                break;
                            case "AdaptivityOBDEraseSelective":
                                {
                                    string errorMessage = string.Empty;
                                    // Values outside 1 to 6 leave errorMessage empty, and an empty
                                    // alert is then shown.
                                    int param = SELTEFENConvert.ToInt32(((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.OBDSELECTERRORBUTTON).Value);
                                    switch (param)
                                    {
                                        // Cases 1 and 3 show the same text. Cases 5 and 6 also
                                        // list every non-zero latency error among the first
                                        // NUMLATENCYERROR entries.
                                        case 1:
                                            errorMessage = Dispaccio.Instance.GetTranslation("txt_361");
                                            break;
                                        case 2:
                                            errorMessage = Dispaccio.Instance.GetTranslation("txt_362");
                                            break;
                                        case 3:
                                            errorMessage = Dispaccio.Instance.GetTranslation("txt_361");
                                            break;
                                        case 4:
                                            errorMessage = Dispaccio.Instance.GetTranslation("txt_363");
                                            break;
                                        case 5:
                                            errorMessage = Dispaccio.Instance.GetTranslation("txt_364");
                                            break;
                                        case 6:
                                            errorMessage = Dispaccio.Instance.GetTranslation("txt_365");
                                            break;
                                    }
                                    if (param == 5 || param == 6)
                                    {
                                        errorMessage = string.Concat(errorMessage, ":", Environment.NewLine);
                                        int nMem = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.NUMLATENCYERROR.Value);
                                        // Only the first NUMLATENCYERROR entries, named
                                        // LISTALATENCYERROR_00 upward, are read. For example, 3
                                        // entries with only _01 non-zero add one decoded line.
                                        for (int k = 0; k < nMem; k++)
                                        {
                                            int counter = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("LISTALATENCYERROR_" + k.ToString("00")).Value);
                                            if (counter > 0)
                                            {
                                                // Each non-zero counter is decoded by
                                                // sh.DecodDTSData and added on its own line.
                                                errorMessage = string.Concat(errorMessage, this.sh.DecodDTSData(counter), Environment.NewLine);
                                            }
                                        }
                                    }

                                    this.AlertMSGShow(errorMessage);
                                }
                                break;
                            case "DeleteAdatOBDGasERis":
                                // The gas and result OBD maps are erased after the update message
                                // is shown. AdatOBDEraseGas erases only the gas one.
                                this.UpdateMSGShow();
                                Dispaccio.Instance.ViewModelOneInstance.AdaptOBDGas.EraseMap();
                                Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis.EraseMap();
                                break;
                            case "AdatOBDEraseGas":
                                this.UpdateMSGShow();
                                Dispaccio.Instance.ViewModelOneInstance.AdaptOBDGas.EraseMap();
                                break;
                            case "ResetExcMinAdat":
                                {
                                    Map mp = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.OBD);
                                    BitArray maskbit = null;
                                    if (Dispaccio.Instance.ViewModelOneInstance.ABILTURBO_MASK.ValueBool)
                                    {
                                        // The enable mask is chosen by the turbo flag. It is read
                                        // bit by bit in row-major order over the OBD map.
                                        maskbit = new BitArray(SELTEFENConvert.StringHexToArrByte("FFFF00000000000000000000000000000000000000000000000000000000"));
                                    }
                                    else
                                    {
                                        maskbit = new BitArray(SELTEFENConvert.StringHexToArrByte("FFFFFFFF0000000000000000000000000000000000000000000000000000"));
                                    }
                                    int positionIndex = 0;
                                    for (int rowIndex = 0; rowIndex < mp.yAxisLength; rowIndex++)
                                    {
                                        for (int colIndex = 0; colIndex < mp.xAxisLength; colIndex++)
                                        {
                                            // For example, row 2 and column 5 give the name
                                            // MRISOBDEN02_05 and bit index 2*xAxisLength+5.
                                            MessageParameter mpp = Dispaccio.Instance.GetMessageParameter("MRISOBDEN" + rowIndex.ToString("00") + "_" + colIndex.ToString("00"));
                                            if (mpp != null)
                                            {
                                                // BitArray(byte[]) numbers bits least-significant
                                                // first within each byte. Cell index 0 is therefore
                                                // the lowest bit of the first byte.
                                                Dispaccio.Instance.Plist.Add(mpp.Parameter.Name, maskbit[positionIndex]);
                                            }
                                            // The index advances even where a cell parameter does
                                            // not exist, so each cell keeps its own
                                            // row*xAxisLength+col bit.
                                            positionIndex++;
                                        }
                                    }
                                    // All cell enables are sent in one batch. sh.RefreshAdatBoxOBD
                                    // runs afterwards.
                                    Dispaccio.Instance.Plist.Execute();
                                    sh.RefreshAdatBoxOBD();
                                    break;
                                }
                            case "SetExcMinAdat":
                                {
                                    // The ECU pointers are zero-based and are sent one-based.
                                    // Cells with column ≤ last point and row ≤ first filled are
                                    // forced enabled, and the rest take the default mask.
                                    int inLastPoint_MR = SELTEFENConvert.ToInt32(((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX).Value) + 1;
                                    int inFirstFilled_MR = SELTEFENConvert.ToInt32(((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.ADATMAPVCMPOINTER_EX).Value) + 1;

                                    // Both pointers are queued in the same batch as the cell
                                    // enables.
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.FIRST_FILLED.ToString(), inFirstFilled_MR);
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.LAST_POINT.ToString(), inLastPoint_MR);

                                    Map mp = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.OBD);
                                    BitArray maskbit = null;
                                    if (Dispaccio.Instance.ViewModelOneInstance.ABILTURBO_MASK.ValueBool)
                                    {
                                        maskbit = new BitArray(SELTEFENConvert.StringHexToArrByte("FFFF00000000000000000000000000000000000000000000000000000000"));
                                    }
                                    else
                                    {
                                        maskbit = new BitArray(SELTEFENConvert.StringHexToArrByte("FFFFFFFF0000000000000000000000000000000000000000000000000000"));
                                    }
                                    int positionIndex = 0;
                                    for (int rowIndex = 0; rowIndex < mp.yAxisLength; rowIndex++)
                                    {
                                        for (int colIndex = 0; colIndex < mp.xAxisLength; colIndex++)
                                        {
                                            MessageParameter mpp = Dispaccio.Instance.GetMessageParameter("MRISOBDEN" + rowIndex.ToString("00") + "_" + colIndex.ToString("00"));
                                            if (mpp != null)
                                            {
                                                // The limits are one-based, while rowIndex and
                                                // colIndex start at 0. For example, an RPM pointer
                                                // of 3 gives a last point of 4, which forces columns
                                                // 0 to 4, five columns in all.
                                                if (colIndex <= inLastPoint_MR && rowIndex <= inFirstFilled_MR)
                                                { Dispaccio.Instance.Plist.Add(mpp.Parameter.Name, true); }
                                                else
                                                { Dispaccio.Instance.Plist.Add(mpp.Parameter.Name, maskbit[positionIndex]); }
                                            }
                                            positionIndex++;
                                        }
                                    }

                                    Dispaccio.Instance.Plist.Execute();
                                    sh.RefreshAdatBoxOBD();
                                    break;
                                }
                            case "AutotuneStart":
                                {
                                    // Autotune only starts online. Offline, every later check is
                                    // skipped and nothing is shown.
                                    bool StartTune = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.ON_LINE;

                                    // A set Injector_EX refuses autotune with txt_504 before any
                                    // sequence check.
                                    if (StartTune && ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.Injector_EX).ValueBool)
                                    {
                                        AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_504"));
                                        StartTune = false;
                                    }

                                    if (StartTune)
                                    {
                                        bool numOrderInjectorOk = true;
                                        for (int injectorIndex = 0; injectorIndex < SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value); injectorIndex++)
                                        {
                                            // Unless TIPOSEQ is above 0, the gas injector sequence
                                            // must be the identity (0,1,2,...). Otherwise autotune
                                            // is refused.
                                            if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("NUMSEQINJG" + injectorIndex).Value) != injectorIndex)
                                            {
                                                numOrderInjectorOk = false;
                                                break;
                                            }
                                        }
                                        // A TIPOSEQ above 0 overrides the result of the sequence
                                        // scan, so any order is accepted.
                                        if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPOSEQ.Value) > 0)
                                        { numOrderInjectorOk = true; }

                                        if (!numOrderInjectorOk)
                                        {
                                            StartTune = false;
                                            AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_420"));
                                        }
                                    }

                                    if (StartTune)
                                    {
                                        if (Dispaccio.Instance.ViewModelOneInstance.MONOFUEL_MASK.ValueBool)
                                        {
                                            StartTune = false;
                                            AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_421"));
                                        }
                                    }

                                    if (StartTune)
                                    {
                                        if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == (int)EnumPowerStatus.CONNECTED
                                            && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == (int)EnumComStatus.OFFLINE)
                                        {
                                            // Powered but with communication offline, a switch is
                                            // forced first, with a 100 ms pause.
                                            Dispaccio.Instance.ViewModelOneInstance.FORCE_SWIT_MASK.UpdateValue(1);
                                            Thread.Sleep(100);
                                        }

                                        // Tune0..Tune8 are shifted up to Tune1..Tune9, walking
                                        // from the top so no file is overwritten before it is
                                        // copied. The old Tune9 is lost and Tune0 is removed for
                                        // the new run.
                                        for (int fileIndex = 8; fileIndex >= 0; fileIndex--)
                                        {
                                            // Only files that exist are copied. A missing TuneN
                                            // leaves TuneN+1 as it was, so a gap keeps an older
                                            // file in place.
                                            if (File.Exists(Dispaccio.Instance.Folders.FolderTune + "\\Tune" + fileIndex + ".txt"))
                                            {
                                                File.Copy(Dispaccio.Instance.Folders.FolderTune + "\\Tune" + fileIndex + ".txt",
                                                    Dispaccio.Instance.Folders.FolderTune + "\\Tune" + (fileIndex + 1) + ".txt", true);
                                            }
                                        }
                                        if (File.Exists(Dispaccio.Instance.Folders.FolderTune + "\\Tune0.txt"))
                                        {
                                            File.Delete(Dispaccio.Instance.Folders.FolderTune + "\\Tune0.txt");
                                        }
                                        // The log line records the assembly version with four
                                        // parts, the firmware version and date, the ECU name, the
                                        // kit version and the local time, and is appended to
                                        // FileTuneLog.
                                        File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, "ver:" + Assembly.GetExecutingAssembly().GetName().Version.ToString(4) + " - " + Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareReadVerAndDate + " - " + Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead.ECUName + " - " + Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitVersion + " - " + DateTime.Now.ToString() + Environment.NewLine);
                                        File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, "TEMP:" + Dispaccio.Instance.ViewModelOneInstance.TEMP.ValueMeasure + " - TEMP_1:" + Dispaccio.Instance.ViewModelOneInstance.TEMP_1.ValueMeasure + Environment.NewLine);

                                        // Autotune runs on a background STA thread. This command
                                        // returns once it has started.
                                        Thread t1 = new Thread(new ThreadStart(sh.Autotune));
                                        t1.SetApartmentState(ApartmentState.STA);
                                        t1.IsBackground = true;
                                        t1.Start();

                                    }
                                }
                                break;
                            case "AutotuneSetAllSelections":
                                {
                                    // The current cylinder count, RPM wire, injector type and
                                    // level sensor type are stored as the wizard's initial
                                    // selections.
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMORPM = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.Value);
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value);
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOLEVEL = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_LEVEL.Value);

                                    ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.AUTOTUNECIL).ForceUPropertyChangedEvent();
                                    ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESEGNALERPMDA).ForceUPropertyChangedEvent();
                                    ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTOR).ForceUPropertyChangedEvent();
                                    ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETIPOMOTORE).ForceUPropertyChangedEvent();
                                    ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETIPOSENSLEVEL).ForceUPropertyChangedEvent();

                                    int memoMotor = 0;
                                    // The valvetronic flag takes precedence over turbo when both
                                    // are set.
                                    if (Dispaccio.Instance.ViewModelOneInstance.ABILTURBO_MASK.ValueBool)
                                    {
                                        // For example, both flags set give 2, turbo only gives 1,
                                        // and neither gives 0.
                                        memoMotor = 1;
                                    }
                                    if (Dispaccio.Instance.ViewModelOneInstance.VALVETRONI_MASK.ValueBool)
                                    {
                                        memoMotor = 2;
                                    }

                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOMOTOR = memoMotor;
                                    // The selection type and the sample type are both reset to 0.
                                    // The AutotuneType commands later set the selection to 1 to 4.
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT = 0;
                                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATCAMPTYPE = 0;
                                    ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEADATBALL1).ForceUPropertyChangedEvent();
                                }
                                break;
                            case "AutotuneCancel":
                                // This command only sets TUNECANCELLED and does nothing else.
                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED = true;
                                break;
                            case "AutotuneOK":
                                // AUTOTUNESTEP drives the wizard. Each confirmation marks its
                                // selection and moves to the next step. Step 200 skips 300 when
                                // SELRPMTEMP1 exists.
                                switch ((int)((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP).Value)
                                {
                                    case 200: //TEMPCILINDRI-UNITA'-SETTAGGIO_250
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL_sel = true;
                                        if (Dispaccio.Instance.ViewModelOneInstance.SELRPMTEMP1.Exist)
                                        {
                                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMORPM_sel = true;
                                            ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP).Value = 400;
                                        }
                                        else
                                        {
                                            ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP).Value = 300;
                                        }
                                        break;
                                    case 300: //TEMPCILINDRI-N_GIRRI-SETTAGGIO_350
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMORPM_sel = true;
                                        ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP).Value = 400;
                                        break;
                                    case 400: //Iniettori-SETTAGGIO_450
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ_sel = true;
                                        ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP).Value = 500;
                                        break;
                                    case 500: //Tipologia Motore-SETTAGGIO_550
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOMOTOR_sel = true;
                                        ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP).Value = 600;
                                        break;
                                    case 600: //Tipologia Sensore Livello-SETTAGGIO_650
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOLEVEL_sel = true;
                                        ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP).Value = 700;
                                        break;
                                    case 701: //Mantiene settagio precedente
                                        // Step 701 keeps the earlier petrol full-scale by copying
                                        // TUNE_tempTINJBENZ before moving to 800.
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOFONDOSCALATINJBENZ = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNE_tempTINJBENZ;
                                        ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP).Value = 800;
                                        break;
                                    case 1300: //COMPLETED
                                    case 1301: //COMPLETED, CON ERRORI
                                        // Both completion steps, with and without errors, set
                                        // TUNEOK.
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEOK = true;
                                        break;
                                    case 1601:
                                    case 1801:
                                        // Confirming at 1601 or 1801 only sets TUNEGONEXT, without
                                        // changing the step here.
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEGONEXT = true;
                                        break;
                                }
                                break;
                            case "AutotuneSkip":
                                switch ((int)((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP).Value)
                                {
                                    // Skipping at 700/701 clears the petrol injection full-scale
                                    // and moves to 800.
                                    case 700:
                                    case 701:
                                        // Skipping clears the full-scale to 0, while confirming at
                                        // 701 keeps the earlier one.
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOFONDOSCALATINJBENZ = 0;
                                        ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP).Value = 800;
                                        break;
                                    case 1600:
                                    case 1601:
                                    case 1800:
                                    case 1801:
                                        // Skip also accepts 1600 and 1800, which OK does not
                                        // handle.
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEGONEXT = true;
                                        break;
                                }
                                break;
                            case "AutotuneType1":
                                // TUNEADATSELECT holds 1 to 4 for the four type buttons and 0
                                // after AutotuneSetAllSelections.
                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT = 1;
                                break;
                            case "AutotuneType2":
                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT = 2;
                                break;
                            case "AutotuneType3":
                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT = 3;
                                break;
                            case "AutotuneType4":
                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT = 4;
                                break;
                            case "LineClearGas":
                                if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_382") + " ?", (int)EnumButtonsType.SiNo))
                                {
                                    // Here the update message is shown and closed around the
                                    // erase, unlike the adaptive-map erases, which only show it.
                                    this.UpdateMSGShow();
                                    Dispaccio.Instance.ViewModelOneInstance.LineCampGas.EraseMap();
                                    this.UpdateMSGClose();
                                }
                                break;
                            case "LineClearBenz":
                                if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_472") + " ?", (int)EnumButtonsType.SiNo))
                                {
                                    // The petrol line is cleared the same way as the gas line,
                                    // with its own confirmation text.
                                    this.UpdateMSGShow();
                                    Dispaccio.Instance.ViewModelOneInstance.LineCampBenz.EraseMap();
                                    this.UpdateMSGClose();
                                }
                                break;
                            case "LineAutoAllign":
                                {
                                    // The text starts with txt_474. Each non-empty map found adds
                                    // a line starting ", ", and txt_284 ends it.
                                    string errorTxt = Dispaccio.Instance.GetTranslation("txt_474") + Environment.NewLine;

                                    Map msLInj = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.OBD);

                                    Map digitalMap = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.DIGITAL);

                                    // The confirmation text lists any non-empty OBD or digital map
                                    // that the alignment will invalidate.
                                    if (msLInj != null && !msLInj.IsEmptyOrZero())
                                    {
                                        errorTxt += ", " + Dispaccio.Instance.GetTranslation("txt_262") + " " + Dispaccio.Instance.GetTranslation("menu_015") + Environment.NewLine;
                                    }
                                    if (digitalMap != null && !digitalMap.IsEmptyOrZero())
                                    {
                                        errorTxt += ", " + Dispaccio.Instance.GetTranslation("txt_262") + " " + Dispaccio.Instance.GetTranslation("menu_012") + Environment.NewLine;
                                    }

                                    errorTxt += Dispaccio.Instance.GetTranslation("txt_284");


                                    if (this.RequestConfirmMSGShow(errorTxt))
                                    {
                                        ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.CHARTLINE_SHOWCORRPOINTS).ValueBool = false;
                                        // Polling is stopped and recalculation suspended while the
                                        // correction points and pivots are rewritten and the
                                        // dependent maps erased. Recalculation resumes 2 s later.
                                        Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(false);
                                        this.CanCloseUpdateMessage = false;
                                        this.UpdateMSGShow();
                                        Dispaccio.Instance.ViewModelOneInstance.LineSampleData.SkipRecal = true;

                                        Map lineCampCorreMap = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.LINE_SAMPLE_CORRE);

                                        if (lineCampCorreMap != null)
                                        {
                                            // A copy of the calculated correction table is used.
                                            // Column 1 of each row goes to column 0, one row lower
                                            // in the map. For example, table row 0 fills map row
                                            // 1.
                                            DataTable dt = Dispaccio.Instance.ViewModelOneInstance.LineSampleData.DataCampCorrCalc2.Copy();
                                            for (int rowIndex = 0; rowIndex < dt.Rows.Count; rowIndex++)
                                            {
                                                lineCampCorreMap.SetValue(0, rowIndex + 1, dt.Rows[rowIndex][1], EnumMapChangeMode.NONE);
                                            }
                                        }
                                        else
                                        {
                                            // Without the line sample correction map there is
                                            // nothing to align: recalculation, polling and the
                                            // message are given back as at the end of a run.
                                            Dispaccio.Instance.ViewModelOneInstance.LineSampleData.SkipRecal = false;
                                            Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
                                            this.CanCloseUpdateMessage = true;
                                            this.UpdateMSGClose();
                                            break;
                                        }

                                        // The new pivots come from LineSampleData.NewPivot and are
                                        // applied against the correction map's data.
                                        int[] pivots = Dispaccio.Instance.ViewModelOneInstance.LineSampleData.NewPivot;
                                        Dispaccio.Instance.ViewModelOneInstance.PivotList.SetAllPivot(pivots, lineCampCorreMap.dataToUse);

                                        // Five maps are erased: gas line, gas OBD, OBD result, gas
                                        // adaptive and adaptive result.
                                        Dispaccio.Instance.ViewModelOneInstance.LineCampGas.EraseMap();
                                        Dispaccio.Instance.ViewModelOneInstance.AdaptOBDGas.EraseMap();
                                        Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis.EraseMap();
                                        Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.EraseMap();
                                        Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();

                                        // Polling restarts before the alignment counter is raised.
                                        Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);

                                        // NUM_ALIGN_LINE counts alignments. LineRestore and
                                        // RestoreSavedMap set it back to 0.
                                        Dispaccio.Instance.ViewModelOneInstance.NUM_ALIGN_LINE.Value = Convert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.NUM_ALIGN_LINE.Value) + 1;

                                        // Recalculation resumes 2 s later on its own thread, while
                                        // the message closes right away without waiting for it.
                                        new Thread(() =>
                                        {
                                            Thread.Sleep(2000);
                                            Dispaccio.Instance.ViewModelOneInstance.LineSampleData.SkipRecal = false;
                                            Dispaccio.Instance.ViewModelOneInstance.LineSampleData.RecalcAll();
                                        }).Start();
                                        this.CanCloseUpdateMessage = true;
                                        this.UpdateMSGClose();
                                    }
                                }
                                break;
                            case "LineAddPivot":
                                {
                                    // The parameter is scaled by 1000/128 in decimal. For example,
                                    // "2.56" gives 2.56*1000/128 = 20.
                                    int rpmNewPivot = SELTEFENConvert.ToInt32((SELTEFENConvert.ToDecimal(parameters[0]) * 1000 / 128));
                                    Dispaccio.Instance.ViewModelOneInstance.PivotList.AddPivot(rpmNewPivot);
                                    break;
                                }
                            case "LineDelPivot":
                                {
                                    // The same 1000/128 scaling as LineAddPivot. For example,
                                    // "5.12" gives 40.
                                    int rpmDelPivot = SELTEFENConvert.ToInt32((SELTEFENConvert.ToDecimal(parameters[0]) * 1000 / 128));
                                    Dispaccio.Instance.ViewModelOneInstance.PivotList.DelPivot(rpmDelPivot);
                                    break;
                                }
                            case "LineMovPivot":
                                {
                                    // The raw parameters array is passed to MovePivot as it
                                    // stands. The update message is then made closable and closed.
                                    Dispaccio.Instance.ViewModelOneInstance.PivotList.MovePivot(parameters);
                                    Dispaccio.Instance.CommonUseIntance.CanCloseUpdateMessage = true;
                                    this.UpdateMSGClose();
                                    break;
                                }
                            case "LineRestore":
                                if (RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_496")))
                                {
                                    // Restoring needs the NORMAL map. Without it, the command ends
                                    // after the confirmation.
                                    Map lineMap = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.NORMAL);
                                    if (lineMap == null)
                                    {
                                        break;
                                    }
                                    Dispaccio.Instance.ViewModelOneInstance.ChartLine.RestoredLine = true;
                                    TuneProfile tp = this.sh.GetTuneProfile(null, null, null);
                                    this.sh.LoadMapFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, lineMap, tp);
                                    this.sh.LoadMapAxisFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, lineMap);
                                    // A copy of the freshly loaded data is trimmed, so the map's
                                    // own table keeps all of its columns and rows.
                                    DataTable lsTemp = lineMap.dataToUse.Copy();

                                    // For tables wider than 20 columns, hidden columns (never
                                    // column 0) and hidden rows are removed before the pivots are
                                    // fitted.
                                    if (lsTemp.Columns.Count > 20)
                                    {
                                        // The loop walks from the last column down to 1. Each
                                        // removal only shifts columns already visited, so the
                                        // indices of lineMap.dataToUse still line up with lsTemp.
                                        for (int forIndex = lineMap.dataToUse.Columns.Count - 1; forIndex > 0; forIndex--)
                                        {
                                            if (!lineMap.ColVisible(forIndex))
                                            {
                                                lsTemp.Columns.RemoveAt(forIndex);
                                            }
                                        }
                                        for (int forIndex = lineMap.dataToUse.Rows.Count - 1; forIndex >= 0; forIndex--)
                                        {
                                            if (!lineMap.RowVisible(forIndex))
                                            {
                                                lsTemp.Rows.RemoveAt(forIndex);
                                            }
                                        }
                                    }

                                    Map pivotMap = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.INTERN_PIVOT);

                                    // The internal pivot map is reloaded from defaults with a null
                                    // tune profile.
                                    this.sh.LoadMapFromDefault(Dispaccio.Instance.ViewModelOneInstance.FirmManager.KitCodKit, pivotMap, null);
                                    // The pivots are row 0 of the default internal pivot map,
                                    // skipping its first column.
                                    int[] pivots = new int[pivotMap.dataToUse.Columns.Count - 1];
                                    // For example, a pivot map with 6 columns gives 5 pivots, read
                                    // from columns 1 to 5 of row 0.
                                    for (int forIndex = 0; forIndex < pivots.Length; forIndex++)
                                    {
                                        pivots[forIndex] = SELTEFENConvert.ToInt32(pivotMap.dataToUse.Rows[0][forIndex + 1]);
                                    }

                                    // The default pivot map is written before the line is
                                    // recalculated.
                                    Dispaccio.Instance.ViewModelOneInstance.PivotMap.WriteMap();

                                    Map lineCampMap = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.LINE_SAMPLE_CORRE);
                                    this.sh.CalcLinePivotFromMap(lineCampMap, pivots, lsTemp,
                                        Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.ValueBool);

                                    // The line is recalculated from the pivots and a table built
                                    // from Line.DataXGrid, with true as the third argument.
                                    this.sh.LineCalcFromPivotAndUpdate(pivots, Dispaccio.Instance.ViewModelOneInstance.Line.DataXGrid.ToTable(), true);

                                    Dispaccio.Instance.ViewModelOneInstance.LineMapCarburation.EraseMap();

                                    // Restoring resets the alignment counter that LineAutoAllign
                                    // raises.
                                    Dispaccio.Instance.ViewModelOneInstance.NUM_ALIGN_LINE.Value = 0;
                                }
                                break;
                            case "SwitchToMap":
                                {
                                    if (RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_489"), (int)EnumButtonsType.SiNo))
                                    {
                                        // The current configuration is saved to
                                        // LineToMapSavingFile, the counterpart of
                                        // MapToLineSavingFile used by SwitchToLine.
                                        sh.WriteConfigurationToFile(Dispaccio.Instance.Folders.LineToMapSavingFile, false);

                                        Thread mapToLine = new Thread(new ThreadStart(sh.LineToMap));
                                        mapToLine.IsBackground = true;
                                        mapToLine.SetApartmentState(ApartmentState.STA);
                                        mapToLine.Start();

                                        // The caller waits for the conversion in 250 ms steps, as
                                        // in SwitchToLine, but no flag like JustConvertedMapToLine
                                        // is set here.
                                        while (mapToLine.IsAlive)
                                        {
                                            Thread.Sleep(250);
                                        }

                                        Dispaccio.Instance.CommonUseIntance.ExecuteCommand("MENU=#=Map");
                                    }
                                    break;
                                }
                            case "RestoreSavedMap":
                                {
                                    if (RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_508"), (int)EnumButtonsType.SiNo))
                                    {
                                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                        {
                                            StaticInfo.MainWin.Cursor = Cursors.Wait;
                                        });
                                        // As in RestoreSavedLine, the current configuration is
                                        // written to the saving file before the restore thread
                                        // starts.
                                        sh.WriteConfigurationToFile(Dispaccio.Instance.Folders.LineToMapSavingFile, false);
                                        Thread lineToMap = new Thread(new ThreadStart(sh.ResoreSavedMap));
                                        lineToMap.IsBackground = true;
                                        lineToMap.SetApartmentState(ApartmentState.STA);
                                        lineToMap.Start();
                                        while (lineToMap.IsAlive)
                                        {
                                            Thread.Sleep(250);
                                        }
                                        Dispaccio.Instance.CommonUseIntance.ExecuteCommand("MENU=#=Map");
                                        Dispaccio.Instance.CommonUseIntance.CanCloseUpdateMessage = true;
                                        // The alignment counter is set to 0 after the map restore,
                                        // as LineRestore does.
                                        Dispaccio.Instance.ViewModelOneInstance.NUM_ALIGN_LINE.Value = 0;
                                        UpdateMSGClose();
                                    }
                                    break;
                                }
                            case "DocList":
                                {
                                    OpenFileDialog openFile1 = new OpenFileDialog();
                                    // The Help folder under the application base directory is used
                                    // when it exists, and the base directory otherwise.
                                    if (Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "Help\\"))
                                    {
                                        openFile1.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory + "Help\\";
                                    }
                                    else
                                    {
                                        openFile1.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory;
                                    }
                                    // Only PDF files can be chosen.
                                    openFile1.Filter = "Help|*.pdf";
                                    var w = openFile1.ShowDialog();
                                    if (w == true)
                                    {
                                        // The selected PDF opens in the system's default viewer.
                                        Process.Start(openFile1.FileName);
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case "DEMO":
                    // Live communication is stopped before demo mode starts. subCmd is passed
                    // through to GoDemo.
                    if (Dispaccio.Instance.MotoreComunicazione != null)
                    {
                        Dispaccio.Instance.MotoreComunicazione.ComunicationStop(true);
                        Dispaccio.Instance.MotoreComunicazione.GoDemo(subCmd);
                    }
                    break;
            }
        }
    }

}
