using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Seltefen.Models.Rt;
using Seltefen.Models;
using Seltefen.Priv;
#region using directives the needs to be customized

#if W31
using Seltefen.W31.Models.Rt;
using Seltefen.W31.Models;
using Seltefen.W31.Controller;
using Seltefen.W31.View.ContentFrames;
using Seltefen.W31.View.IndividualContent;
using Seltefen.W31.View;
#else
#endif
#endregion

namespace Seltefen.Common
{
    public partial class Shared
    {
        #region Tuning_section

        public void Autotune()
        {
            IsAutotuning = true;

			Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 100;

			bool fine = true;
			bool memorizzaTarat = false;
			bool memorizzaClient = true;

            double corrTarat = 0;
            double targetTarat = 0;
            int errTune = 0;
            int lastStep = 0;

            int i = 0;
			int x1Axis = 0;
			int x2Axis = 0;

            Map map = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.Carburation);
            List<decimal> tabPercVac = new List<decimal> { 0, (decimal)0.15, 2, (decimal)2.3, (decimal)2.6, (decimal)3.1, (decimal)3.5, 4, (decimal)4.5, (decimal)5.2, 6, 7, (decimal)7.9, 9, 10, 11, 12, (decimal)13.1, 14, (decimal)15.5, 17, (decimal)18.6, 20 };
			List<int> tabKpaVac = new List<int> { 0, 510, 1020, 1280, 1470, 1730, 1980, 2240, 2500, 2750, 3010, 3260, 3520, 3780, 3970, 4220, 4480, 4740, 4990, 5250, 5500, 5700, 5890, 6020 };
			long rpmComEx = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RPMCOM_EX.Value);

            WriteConfigurationToFile(Dispaccio.Instance.Folders.FileTuneSave, false);

            Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJBENZ.Value = 0;
            Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJGAS.Value = 0;

			// Setting della taratura
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED = false;
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMAXCUTOFFCNT = Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxCutOff;
            Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.ValMax = Dispaccio.Instance.ViewModelOneInstance.TUNE_ScalaCompMax;
            Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.ValMin = Dispaccio.Instance.ViewModelOneInstance.TUNE_ScalaCompMin;
            Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMax = Dispaccio.Instance.ViewModelOneInstance.TUNE_LimMax;
            Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMin = Dispaccio.Instance.ViewModelOneInstance.TUNE_LimMin;
            Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.GialMax = Dispaccio.Instance.ViewModelOneInstance.TUNE_GiaMax;
            Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.GialMin = Dispaccio.Instance.ViewModelOneInstance.TUNE_GiaMin;
            Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.Val = (Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMax - Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMin) / 2 + Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMin;
            Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.StrVal = "---";

			int ecuVergine = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ECU_VERGINE.Value);
			if (Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("31NEWGAS"))
			{
				// In questa distribuzione la ECU è un 3.1.0 non acc per cui non si può avere il bypass a 253
				memorizzaTarat = true;
			}
			else
			{
				if (ecuVergine == 253)
				{
					memorizzaTarat = Dispaccio.Instance.CommonUseIntance.
						   RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_422"),
												(int)EnumDialogButtons.YesNo);
				}
			}

			if (memorizzaTarat && ecuVergine == 253 && !Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
			{
				memorizzaClient = Dispaccio.Instance.CommonUseIntance.
						RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_423") + Environment.NewLine + Dispaccio.Instance.GetTranslation("txt_424"),
											  (int)EnumDialogButtons.YesNo);
			}

			Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEIDPROFILE = !memorizzaClient ? SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PROFILOIDTARAT.Value) : 0xFF;

            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNERESULT = 0xFF;
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZ = 0xFFFF;
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGAS = 0xFFFF;
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMAXCUTOFFCNT = 0;

            fine = false;

			// Attesa rilascio del pedale acceleratore
			while (!fine)
			{
                Thread.Sleep(100);

				if (!Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
				{
                    Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 110;
                }
                else if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == 3 &&
                         SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == (int)EnumStatoAlim.STATO_ALIM_NORMBENZ)
                {
                    // Attesa comando da diagnosi
                    Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 120;
                }
                else
                {
                    fine = true;
                }

                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
                {
                    break;
                }
            }

            fine = false;

            while (!fine && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
            {
                Thread.Sleep(100);

                if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == 3)
                {
                    SwitchAlim();
                    Thread.Sleep(2000);
                }

                if (!Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
				{
					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 110;
					continue;
				}

				if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) != 3 ||
					SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) != (int)EnumStatoAlim.STATO_ALIM_NORMBENZ)
				{
					fine = true;
				}
			}

			// Attesa riscaldamento motore
			fine = false;
			while (!fine && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
			{
				Thread.Sleep(100);

				if (!Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
				{
					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 110;
					continue;
				}

				if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TEMP.Value) >= Dispaccio.Instance.ViewModelOneInstance.TUNE_TemperaturaTaratura)
				{
					fine = true;
				}
				else
				{
					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 130;
					continue;
				}
			}

            // Compilazione automatico numero cilindri
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL_sel = false;
            if (memorizzaTarat)
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL_sel = true;
            }
            else
            {
                // La scheda è nuova quindi si passa al controllo delle selezioni del tecnico
                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 200;

                fine = false;
                while (!fine && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
                {
                    Thread.Sleep(100);

                    if (!Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                    {
                        Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 110;
                        continue;
                    }

                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL_sel)
                    {
                        fine = true;
                    }
                    else
                    {
                        // Attesa comando da diagnosi
                        continue;
                    }
                }
            }

			// Compilazione automatico MAP
			if (Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.ValueDouble < 400)
			{
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMORPM_sel = false;
                if (memorizzaTarat)
                {
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMORPM_sel = true;
                }
                else
                {
                    Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 300;

                    fine = false;
                    while (!fine && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
                    {
                        Thread.Sleep(100);

                        if (!Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                        {
                            Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 110;
                            continue;
                        }

                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMORPM_sel)
                        {
                            fine = true;
                        }
                        else
                        {
                            // Attesa comando da diagnosi
                            continue;
                        }
                    }
                }
            }

            // Compilazione automatico iniettore
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ_sel = false;
            if (!memorizzaTarat)
            {
                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 400;

                fine = false;
                while (!fine && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
                {
                    Thread.Sleep(100);

                    if (!Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                    {
                        Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 110;
                        continue;
                    }

                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ_sel)
                    {
                        fine = true;
                    }
                    else
                    {
                        // Attesa comando da diagnosi
                        continue;
                    }
                }
            }

            // Compilazione automatico tipo motore
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOMOTOR_sel = false;
            if (memorizzaTarat)
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOMOTOR_sel = true;
            }
            else
            {
                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 500;

                fine = false;
                while (!fine && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
                {
                    Thread.Sleep(100);

                    if (!Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                    {
                        Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 110;
                        continue;
                    }

                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOMOTOR_sel)
                    {
                        fine = true;
                    }
                    else
                    {
                        // Attesa comando da diagnosi
                        continue;
                    }
                }
            }

            // Compilazione automatico distributore
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOLEVEL_sel = false;
            if (memorizzaTarat)
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOLEVEL_sel = true;
            }
            else
            {
                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 600;

                fine = false;
                while (!fine && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
                {
                    Thread.Sleep(100);

                    if (!Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                    {
                        Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 110;
                        continue;
                    }

                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOLEVEL_sel)
                    {
                        fine = true;
                    }
                    else
                    {
                        // Attesa comando da diagnosi
                        continue;
                    }
                }
            }

			int ydim = 180;
			Map mapFirst = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.Carburation);

			if (mapFirst != null)
			{
				ydim = mapFirst.yAxisConversionLength;
			}

			var mapTot = 128 * (ydim - 2);
			var isValvetroni = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOMOTOR == 2;

			Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOFONDOSCALATINJBENZ = -1;
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNE_tempTINJBENZ = -1;

            int cntAcqCil = 0;
            int tempTInjGas = 0;

            double maxTinj = 0;

			// Memorizzazione fondoscala siringata in benzina
			if (Dispaccio.Instance.ViewModelOneInstance.TUNE_AdattamentoAssiSgasata == 1)
            {
                if (isValvetroni)
                {
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOFONDOSCALATINJBENZ = mapTot - 256;
				}
                else
                {
                    // Memorizzazione fondoscala siringata
                    maxTinj = 0;

                    i = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);
                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL != 0xFFFF && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL != i)
                    {
                        i = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL;
                    }

                    fine = false;
                    while (!fine && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                    {
                        Thread.Sleep(100);

                        errTune = TuneCheckEngineON(true, 0);

                        maxTinj = CalcMediaTINJBENZ(i);

                        if (maxTinj > Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNE_tempTINJBENZ)
                        {
                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNE_tempTINJBENZ = maxTinj;
						}

                        if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) < 800)
                        {
                            Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = Dispaccio.Instance.ViewModelOneInstance.TUNE_MinimoTInjSgasataBuona <= Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNE_tempTINJBENZ ?
                                                                                         701 :
                                                                                         700;
                        }

                        if (!Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                        {
                            Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 110;
                            continue;
                        }

						// Attende passaggio a benzina
                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOFONDOSCALATINJBENZ != -1)
                        {
                            fine = true;
                        }
                        else
                        {
                            // Attesa comando da diagnosi
                            continue;
                        }
                    }
                }
            }

			if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
			{
				// Reset di parametri in memoria ponendoli come in ECU vergine
				Dispaccio.Instance.Plist.Add("INJ_OFFSET_N0", 0);
				Dispaccio.Instance.Plist.Add("INJ_OFFSET_N1", 0);
				Dispaccio.Instance.Plist.Add("INJ_OFFSET_N2", 0);
				Dispaccio.Instance.Plist.Add("INJ_OFFSET_N3", 0);
				Dispaccio.Instance.Plist.Add("INJ_OFFSET_N4", 0);
				Dispaccio.Instance.Plist.Add("INJ_OFFSET_N5", 0);
				Dispaccio.Instance.Plist.Add("INJ_OFFSET_N6", 0);
				Dispaccio.Instance.Plist.Add("INJ_OFFSET_N7", 0);

				// Memorizzazione numero cilindri
				if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL != 0xFFFF)
				{
					Dispaccio.Instance.Plist.Add("N_CIL", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL);
					Dispaccio.Instance.Plist.Add("N_BOB", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL);
					Dispaccio.Instance.Plist.Add("FAT_RPM_X1X2", 1);
				}

				// Memorizzazione tipo motore
				if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOMOTOR == 1) // Benzina
				{
					Dispaccio.Instance.Plist.Add("ABILTURBO_MASK", 1);
					Dispaccio.Instance.Plist.Add("VALVETRONI_MASK", 0);
				}
				else if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOMOTOR == 2) // Valvetroni
				{
					Dispaccio.Instance.Plist.Add("ABILTURBO_MASK", 0);
					Dispaccio.Instance.Plist.Add("VALVETRONI_MASK", 1);
				}
				else
				{
					Dispaccio.Instance.Plist.Add("ABILTURBO_MASK", 0);
					Dispaccio.Instance.Plist.Add("VALVETRONI_MASK", 0);
				}

				// Memorizzazione MAP
				Dispaccio.Instance.Plist.Add("FILO_RPM_MASK", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMORPM);

				// Memorizzazione iniettore
				if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ_sel)
				{
					var injectorMemo = Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjector == Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ.ToString());
					if (injectorMemo != null)
					{
						var injectorActual = Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjector == Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value.ToString());
						if (injectorActual == null)
						{
							injectorActual = Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjectorAlter.ToString() == Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value.ToString());
						}

						if (injectorActual != null
						 && injectorActual.CodInjector != injectorMemo.CodInjector)
						{
							Dispaccio.Instance.Plist.Add("ID_TIPO_INJ", injectorMemo.CodInjector);

                            Dispaccio.Instance.Plist.Add("MIN_TIME_PPG", injectorMemo.TimePeak);
                            Dispaccio.Instance.Plist.Add("PWM_OFF", injectorMemo.PWM_Off);
							Dispaccio.Instance.Plist.Add("PWM_ON", injectorMemo.PWM_On);
							Dispaccio.Instance.Plist.Add("TMORTOINJGAS", injectorMemo.DownTime);
							Dispaccio.Instance.Plist.Add("MINON_INJ_GAS", injectorMemo.MinimumOpenTime);
							i = (int)(Math.Round(SELTEFENConvert.ToDouble(injectorMemo.MinimumOpenTime) / 2 / 16, 0) * 16);
							Dispaccio.Instance.Plist.Add("MAX_TINJ_HEAT", i);

                            if (Dispaccio.Instance.ViewModelOneInstance.TIMECURRLIMIT.Exist)
                            {
                                i = injectorMemo.TimePeak / 1000;
                                if (i < 1)
                                {
                                    i = 1;
                                }

                                if (i > 6)
                                {
                                    i = 6;
                                }

                                if (Dispaccio.Instance.ViewModelOneInstance.TIMECURRLIMIT.ValueDouble > i)
                                {
                                    Dispaccio.Instance.Plist.Add("TIMECURRLIMIT", i);
                                }
                            }

                            Create_VBat_Tmorto(SELTEFENConvert.ToInt32(injectorMemo.CodInjector), true, EnumConstByte.AutoTuning);
						}
					}
					else
					{
                        // Iniettore non presente in lista, deve essere quello attualmente impostato
                        injectorMemo = Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjector == SELTEFENConvert.ToString(Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value));
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ = SELTEFENConvert.ToInt32(injectorMemo?.CodInjector);
					}
				}

				// Memorizzazione distributore
				if (Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_LEVEL.Value.ToString() != Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOLEVEL.ToString()
					&& Dispaccio.Instance.GasLevelSensorList.Any(x => x.CodSensor == Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOLEVEL.ToString()))
				{
					var levelSensorMemo = Dispaccio.Instance.GasLevelSensorList.FirstOrDefault(x => x.CodSensor == Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOLEVEL.ToString());

					Dispaccio.Instance.Plist.Add("INV_MASK", levelSensorMemo.INV);
					Dispaccio.Instance.Plist.Add("GEN_CTR_MASK", levelSensorMemo.GEN_CTR);
					Dispaccio.Instance.Plist.Add("DIRUP_MASK", levelSensorMemo.DIRUP);
					Dispaccio.Instance.Plist.Add("VALUP_MASK", levelSensorMemo.VALUP);
					Dispaccio.Instance.Plist.Add("DIRDW_MASK", levelSensorMemo.DIRDW);
					Dispaccio.Instance.Plist.Add("VALDW_MASK", levelSensorMemo.VALDW);
					Dispaccio.Instance.Plist.Add("TIPO_SENS_LEVEL", levelSensorMemo.CodSensor);
					Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV0", levelSensorMemo.Level1);
					Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV1", levelSensorMemo.Level2);
					Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV2", levelSensorMemo.Level3);
					Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV3", levelSensorMemo.Level4);
					Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV4", levelSensorMemo.Level5);
					Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV5", levelSensorMemo.Level6);
					Dispaccio.Instance.Plist.Add("LEVEL_TIMER", levelSensorMemo.Delay);
				}

				if (Dispaccio.Instance.ViewModelOneInstance.TUNE_NonAzzeraOffsetMap != 1)
				{
					Dispaccio.Instance.Plist.Add("OFFSET_MAP", 0);
				}

				Dispaccio.Instance.Plist.Add("ADDINJBENZ", 0);
				Dispaccio.Instance.Plist.Add("ECU_VERGINE", 253);
				Dispaccio.Instance.Plist.Execute(false, true);

				// Cancellazione DTC
				Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage("DIAG_DTC_SEQ");

                Thread.Sleep(200);

                // Lettura tempo min iniettore benzina
                Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoMessaggio(Dispaccio.Instance.ViewModelOneInstance.TABREADTINJ0.CodMessage, false);

				Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOOBDMASK = Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool;
				Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOENUMLAMBDAMASK = Dispaccio.Instance.ViewModelOneInstance.ENUM_LAMBD_MASK.ValueBool;

				// Disabilitazione corrrezioni adattive e OBD
				Dispaccio.Instance.Plist.Add("ADAT_MASK", 0);
				Dispaccio.Instance.Plist.Add("OBD_MASK", 0);
				Dispaccio.Instance.Plist.Add("ENUM_LAMBD_MASK", 0);
				Dispaccio.Instance.Plist.Add("MAPVACMODE", 0);
				Dispaccio.Instance.Plist.Add("CORR_TARAT", 0);
				Dispaccio.Instance.Plist.Add("ECU_MODE_MASK", 1);

                if (Dispaccio.Instance.ViewModelOneInstance.AUTOTUNE_CENTER_MAP_EX.ValueBool)
                {
                    Dispaccio.Instance.Plist.Add("COMP_PRESS_GAS_ACTIVE_0", 1);
                    Dispaccio.Instance.Plist.Add("COMP_PRESS_GAS_ACTIVE_1", 1);

                    for (i = 0; i < 57; i++)
                    {
                        Dispaccio.Instance.Plist.Add("COMP_PRESS_GAS_PERC_" + i.ToString(), 0);
                    }
                }

				Dispaccio.Instance.Plist.Execute(false, true);
			}

            ////Campiona benzina in minimo //////////////////////////////////////////////////////
            if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
            {
                File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, "Campiona minimo - parte #1" + Environment.NewLine);
				File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, "TimerApi_uSec ; AuxSample ; AuxMediaRPM ; TBenzMin ; TBenzMax ; TGasCil ; AuxRpm ; Corr" + Environment.NewLine);

                int tmpRPM = 0;

                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN = 0;
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX = 0;
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGAS = 0;

                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 800;
                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = 0;

                Thread.Sleep(Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraAttesaDetectRPM);

                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 801;
                fine = false;

                while (!fine && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                {
					Thread.Sleep(100);
                    errTune = TuneCheckEngineON(true, 0);

                    i = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RPM_EX.Value);
                    tmpRPM += i;
					cntAcqCil++;

                    File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, Dispaccio.Instance.MotoreComunicazione.TimerApi.AbsoluteTimemSec.ToString() +
                                                                               " ; " + cntAcqCil.ToString() +
                                                                               " ; " + tmpRPM.ToString() +
                                                                               " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN.ToString() +
                                                                               " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX.ToString() +
                                                                               " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL.ToString() +
                                                                               " ; " + i.ToString() +
                                                                               " ; " + SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.Value).ToString() +
                                                                               Environment.NewLine);

                    Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = cntAcqCil * 100 / Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampBenzMin;

                    Thread.Sleep(Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraFreqCampBenzMin_ms);

                    if (cntAcqCil > Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampBenzMin)
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOCIL != 0xFFFF)
                        {
                            tmpRPM = tmpRPM / cntAcqCil;

                            int numCil = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);

                            if (Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.ValueBool)
                            {
                                if (tmpRPM > 1200)
                                {
                                    Dispaccio.Instance.Plist.Add("FAT_RPM_X1X2", 2);
                                }
                                else
                                {
                                    Dispaccio.Instance.Plist.Add("FAT_RPM_X1X2", 1);
                                }
                            }
                            else
                            {
                                switch (numCil)
                                {
                                    case 8:
                                        if (tmpRPM > 4800)
                                        {
                                            Dispaccio.Instance.Plist.Add("N_BOB", 1);
                                        }
                                        else if (tmpRPM > 2400)
                                        {
                                            Dispaccio.Instance.Plist.Add("N_BOB", 2);
                                        }
                                        else if (tmpRPM > 1200)
                                        {
                                            Dispaccio.Instance.Plist.Add("N_BOB", 4);
                                        }
                                        else
                                        {
                                            Dispaccio.Instance.Plist.Add("N_BOB", 8);
                                        }
                                        break;
                                    case 7:
                                        if (tmpRPM > 1200)
                                        {
                                            Dispaccio.Instance.Plist.Add("N_BOB", 1);
                                        }
                                        else
                                        {
                                            Dispaccio.Instance.Plist.Add("N_BOB", 7);
                                        }
                                        break;
                                    case 6:
                                        if (tmpRPM > 3600)
                                        {
                                            Dispaccio.Instance.Plist.Add("N_BOB", 1);
                                        }
                                        else if (tmpRPM > 1800)
                                        {
                                            Dispaccio.Instance.Plist.Add("N_BOB", 2);
                                        }
                                        else if (tmpRPM > 1200)
                                        {
                                            Dispaccio.Instance.Plist.Add("N_BOB", 3);
                                        }
                                        else
                                        {
                                            Dispaccio.Instance.Plist.Add("N_BOB", 6);
                                        }
                                        break;
                                    case 5:
                                        if (tmpRPM > 1200)
                                        {
                                            Dispaccio.Instance.Plist.Add("N_BOB", 1);
                                        }
                                        else
                                        {
                                            Dispaccio.Instance.Plist.Add("N_BOB", 5);
                                        }
                                        break;
                                    case 4:
                                        if (tmpRPM > 2400)
                                        {
                                            Dispaccio.Instance.Plist.Add("N_BOB", 1);
                                        }
                                        else if (tmpRPM > 1200)
                                        {
                                            Dispaccio.Instance.Plist.Add("N_BOB", 2);
                                        }
                                        else
                                        {
                                            Dispaccio.Instance.Plist.Add("N_BOB", 4);
                                        }
                                        break;
                                    case 3:
                                        if (tmpRPM > 1200)
                                        {
                                            Dispaccio.Instance.Plist.Add("N_BOB", 1);
                                        }
                                        else
                                        {
                                            Dispaccio.Instance.Plist.Add("N_BOB", 3);
                                        }
                                        break;
                                    case 2:
                                        if (tmpRPM > 1200)
                                        {
                                            Dispaccio.Instance.Plist.Add("N_BOB", 1);
                                        }
                                        else
                                        {
                                            Dispaccio.Instance.Plist.Add("N_BOB", 2);
                                        }
                                        break;
                                    default:
                                        Dispaccio.Instance.Plist.Add("N_BOB", 1);
                                        break;
                                }
                            }

                            // Ricalcolo RPM com in base al numero di cilindri
                            KeyValuePair<string, object> lastParam = Dispaccio.Instance.Plist.PList.Last();
                            int rpmCalEx = SELTEFENConvert.ToInt32(lastParam.Value);
                            long rpmFactor = 15000000 / rpmCalEx;

                            if (!Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.ValueBool)
                            {
                                rpmFactor = CalculateRPMFactor(rpmCalEx, numCil);
                            }
                            
                            int rpmComCalcolato = 65535;

							if (rpmComEx != 0 && rpmComEx != 65535)
                            {
								rpmComCalcolato = SELTEFENConvert.ToInt32(rpmFactor / rpmComEx);
                            }

                            Dispaccio.Instance.Plist.Add("SOH_TFRAINJ_COM", rpmComCalcolato);
                            Dispaccio.Instance.Plist.Add("RPM_COM", rpmComCalcolato);

                            Dispaccio.Instance.Plist.Execute(false, true);
                        }

                        fine = true;
                    }
                }

                File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, "Campiona minimo - parte #2" + Environment.NewLine);
                File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog,
                                   "TimerApi_uSec ; AuxSample ; AuxTBenz ; TBenzMin ; TBenzMax ; TGasCil ; AuxRpm ; Corr ; PuntRpm ; NDX ; PuntVcm ; Ndy" +
                                   Environment.NewLine);

				// Resetto il valore delle benzina in questo frangente
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZ = 0;
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN = 0;

                tmpRPM = 0;
                int tmpVac = 0;

                cntAcqCil = 0;

                i = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);

                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = 0;

                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 800;
                Thread.Sleep(Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraAttesaBenzMin_ms);

                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 801;
                fine = false;

                while (!fine && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                {
                    Thread.Sleep(100);
                    errTune = TuneCheckEngineON(true, 0);

                    int tmpInj = SELTEFENConvert.ToInt32(CalcMediaTINJBENZ(i));
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN += tmpInj;
                    Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJBENZ.Value = tmpInj;

                    int tmpRpm = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RPM_EX.Value);
                    int tmpX = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADATMAPRPMPOINTER_EX.Value);
                    int tmpY = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADATMAPVCMPOINTER_EX.Value);

                    tmpRPM += tmpX;
                    tmpVac += tmpY;
					cntAcqCil++;

                    File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, Dispaccio.Instance.MotoreComunicazione.TimerApi.AbsoluteTimemSec.ToString() +
																			   " ; " + cntAcqCil.ToString() +
																			   " ; " + tmpInj.ToString() +
																			   " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN.ToString() +
                                                                               " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX.ToString() +
                                                                               " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL.ToString() +
                                                                               " ; " + tmpRpm.ToString() +
                                                                               " ; " + SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.Value).ToString() +
                                                                               " ; " + tmpX.ToString() +
                                                                               " ; " + tmpRPM.ToString() +
																			   " ; " + tmpY.ToString() +
                                                                               " ; " + tmpVac.ToString() +
                                                                               Environment.NewLine);

					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = (cntAcqCil * 100) / Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampBenzMin;

                    Thread.Sleep(Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraFreqCampBenzMin_ms);

                    if (cntAcqCil > Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampBenzMin)
                    {
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN / cntAcqCil;
                        tmpRPM = tmpRPM / cntAcqCil + 1;
                        tmpVac = tmpVac / cntAcqCil + 1;

                        Map mapToUpd = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.AdaptMapRis);
                        if (mapToUpd != null)
                        {
                            if (tmpRPM > mapToUpd.xAxisLength - 1)
                            {
                                tmpRPM = mapToUpd.xAxisLength - 1;
                            }

                            if (tmpVac > mapToUpd.yAxisLength - 1)
                            {
                                tmpVac = mapToUpd.yAxisLength - 1;
                            }
                        }

                        if (tmpRPM < 0)
                        {
                            tmpRPM = 0;
                        }

                        if (tmpVac < 0)
                        {
                            tmpVac = 0;
                        }

                        Dispaccio.Instance.Plist.Add("COORD_Y_VAC_MIN", tmpVac);
                        Dispaccio.Instance.Plist.Add("COORD_X_RPM_MIN", tmpRPM);

						fine = true;
                    }
                }
            }

            ////Campiona benzina in massimo //////////////////////////////////////////////////////
            if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.TUNE_RpmMassimo == 0)
                {
                    File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, "Campiona massimo = Campiona minimo" + Environment.NewLine);
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN;
				}
                else
                {
					File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, "Campiona massimo" + Environment.NewLine);

                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX = 0;

					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = 0;

					cntAcqCil = 0;

                    Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJBENZ.Value = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN;
                    Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJGAS.Value = 0;

                    bool addAttesaSample = true;

					// Aspetta raggiungimento del RPM utente per attesa assestamento
					fine = false;
					while (!fine && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
					{
						Thread.Sleep(100);

						errTune = TuneCheckEngineON(true, 0);

						int tmpRpm = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RPM_EX.Value);
						if (tmpRpm < Dispaccio.Instance.ViewModelOneInstance.TUNE_RpmMassimo)
						{
							Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 900;

							Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX = 0;
							Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = 0;
							cntAcqCil = 0;

                            addAttesaSample = true;
                            continue;
						}

						Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 901;

						if (addAttesaSample)
						{
							Thread.Sleep(Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraAttesaMax_ms);
							addAttesaSample = false;
						}

						int tmpInj = SELTEFENConvert.ToInt32(CalcMediaTINJBENZ(i));

						Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX += tmpInj;

						cntAcqCil++;

						Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJBENZ.Value = tmpInj;

						File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, Dispaccio.Instance.MotoreComunicazione.TimerApi.AbsoluteTimemSec.ToString() +
																			   " ; " + cntAcqCil.ToString() +
																			   " ; " + tmpInj.ToString() +
																			   " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN.ToString() +
                                                                               " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX.ToString() +
                                                                               " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL.ToString() +
                                                                               " ; " + tmpRpm.ToString() +
                                                                               " ; " + SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.Value).ToString() +
                                                                               Environment.NewLine);

                        Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = cntAcqCil * 100 / Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampMax;

                        Thread.Sleep(Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraFreqCampMax_ms);

                        if (cntAcqCil > Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampMax)
                        {
                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX / cntAcqCil;

                            fine = true;
                        }
                    }
                }
			}

			// Calcolo SC valore nominale
            double valScostAltiRPM = (SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX * Dispaccio.Instance.ViewModelOneInstance.TUNE_ScostamentoAltiRPM)) / 100;
			
			// Calcolo TOFF
            double dAddInjBenz = 0;
            int attTimeComp = 3000;
            int dtScalaCompMin = 3000;
            int dtScalaCompMax = 5000;
            int dtTMortoInj = 1000;
            int dtTimeCnt = 0;
            int targetCnt = 0;
            int dtTargetMode = 0;
            int limitCnt = 0;
            double minPerc = 0.0;
            double maxPerc = 0.0;
            int add1AV = 0;

			Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJBENZ.Value = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX;
			Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJGAS.Value = 0;

			if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
            {
                Dispaccio.Instance.Plist.Add("INJ_STATUS_N0", 1);
                Dispaccio.Instance.Plist.Add("INJ_STATUS_N1", 0);
                Dispaccio.Instance.Plist.Add("INJ_STATUS_N2", 0);
                Dispaccio.Instance.Plist.Add("INJ_STATUS_N3", 0);
                Dispaccio.Instance.Plist.Add("INJ_STATUS_N4", 0);
                Dispaccio.Instance.Plist.Add("INJ_STATUS_N5", 0);
                Dispaccio.Instance.Plist.Add("INJ_STATUS_N6", 0);
                Dispaccio.Instance.Plist.Add("INJ_STATUS_N7", 0);
                if (Dispaccio.Instance.ViewModelOneInstance.TUNE_CommutaTutti != 0)
                {
                    if (i > 1)
                    {
                        Dispaccio.Instance.Plist.Add("INJ_STATUS_N1", 1);
                    }
                    if (i > 2)
                    {
                        Dispaccio.Instance.Plist.Add("INJ_STATUS_N2", 1);
                    }
                    if (i > 3)
                    {
                        Dispaccio.Instance.Plist.Add("INJ_STATUS_N3", 1);
                    }
                    if (i > 4)
                    {
                        Dispaccio.Instance.Plist.Add("INJ_STATUS_N4", 1);
                    }
                    if (i > 5)
                    {
                        Dispaccio.Instance.Plist.Add("INJ_STATUS_N5", 1);
                    }
                    if (i > 6)
                    {
                        Dispaccio.Instance.Plist.Add("INJ_STATUS_N6", 1);
                    }
                    if (i > 7)
                    {
                        Dispaccio.Instance.Plist.Add("INJ_STATUS_N7", 1);
                    }
                }

                Dispaccio.Instance.Plist.Execute(false, true);

				File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, "Tara iniettori" + Environment.NewLine);

                dAddInjBenz = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADDINJBENZ_EX.Value) * 32;

				double deltaTinj = (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX - dAddInjBenz) / 128.0;
                var injectorMemo = Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjector == Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOINJ.ToString());
                if (injectorMemo != null)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.ValueBool)
                    {
                        attTimeComp = injectorMemo.StartCalibrationTime;
                    }
                    else
                    {
                        attTimeComp = injectorMemo.StartCalibrationTimeLPG;
                        if (attTimeComp == 0)
                        {
                            attTimeComp = injectorMemo.StartCalibrationTime;
                        }
                    }

                    dtScalaCompMin = injectorMemo.MinimumCalibrationTime;
                    dtScalaCompMax = injectorMemo.MaximumCalibrationTime;
                    dtTMortoInj = injectorMemo.DownTime;

                    if (deltaTinj == 0)
                    {
                        corrTarat = 128;
                    }
                    else
                    {
                        corrTarat = ((attTimeComp - dtTMortoInj) / deltaTinj);
                    }

                    if (Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTarAdjEna == 1)
                    {
                        add1AV = 0;
                        if (corrTarat > Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTarAdjVal)
                        {
                            corrTarat = (attTimeComp - dtTMortoInj - 256 * 2) / deltaTinj;
                            if (corrTarat > Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTarAdjVal)
                            {
                                corrTarat = (attTimeComp - dtTMortoInj - 256 * 4) / deltaTinj;
                                add1AV = 256 * 4;
                            }
                            else
                            {
                                add1AV = 256 * 2;
                            }
                        }
                        else
                        {
                            if (corrTarat < Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar)
                            {
                                corrTarat = Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar;
                            }

                            if (corrTarat > Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar)
                            {
                                corrTarat = Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar;
                            }
                        }

                        if (add1AV != SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.OFFSET_MAP.Value))
                        {
							Dispaccio.Instance.ViewModelOneInstance.OFFSET_MAP.UpdateValue(add1AV);
                        }
                    }
                    else
                    {
                        if (corrTarat < Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar)
                        {
                            corrTarat = Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar;
                        }

                        if (corrTarat > Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar)
                        {
                            corrTarat = Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar;
                        }
                    }

                }
                else
                {
                    corrTarat = Dispaccio.Instance.ViewModelOneInstance.TUNE_NeutroTar;
                }

                if (deltaTinj == 0)
                {
                    minPerc = Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar;
                    maxPerc = Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar;
                }
                else
                {
                    minPerc = ((dtScalaCompMin - dtTMortoInj) / deltaTinj);
                    maxPerc = ((dtScalaCompMax - dtTMortoInj) / deltaTinj);
                }

                if (minPerc < Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar)
                {
                    minPerc = Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar;
                }

                if (maxPerc > Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar)
                {
                    maxPerc = Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar;
                }

                if (minPerc + Dispaccio.Instance.ViewModelOneInstance.TUNE_SpreadDalMin > corrTarat)
                {
                    corrTarat = corrTarat + Dispaccio.Instance.ViewModelOneInstance.TUNE_SpreadDalMin;
                }

                if (maxPerc - Dispaccio.Instance.ViewModelOneInstance.TUNE_SpreadDalMax < corrTarat)
                {
                    corrTarat = maxPerc - Dispaccio.Instance.ViewModelOneInstance.TUNE_SpreadDalMax;
                }
				
				if (dtScalaCompMin < Dispaccio.Instance.ViewModelOneInstance.TUNE_ScalaCompMin + Dispaccio.Instance.ViewModelOneInstance.TUNE_DeltaBordo)
				{
					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.ValMin = dtScalaCompMin - Dispaccio.Instance.ViewModelOneInstance.TUNE_DeltaBordo;
				}

				if (dtScalaCompMax > Dispaccio.Instance.ViewModelOneInstance.TUNE_ScalaCompMax - Dispaccio.Instance.ViewModelOneInstance.TUNE_DeltaBordo)
				{
					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.ValMax = dtScalaCompMax + Dispaccio.Instance.ViewModelOneInstance.TUNE_DeltaBordo;
				}

				Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMin = dtScalaCompMin;
                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMax = dtScalaCompMax;

                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.Val = SELTEFENConvert.ToInt32(((Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX - dAddInjBenz) * corrTarat / 128.0) + dtTMortoInj);
                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.StrVal = SELTEFENConvert.ToInt32(corrTarat).ToString();

				File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, "Dati relativi al calcolo del target:" + Environment.NewLine);
				File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, "TuneShift ; MinShift ; MaxShift ; TBenzMin ; TBenzMax ; AddInjBenzTmp ; TAttackTmp ; TDeadTmp" + Environment.NewLine);
				File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog,
								   corrTarat.ToString() +
								   " ; " + minPerc.ToString() +
								   " ; " + maxPerc.ToString() +
                                   " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN.ToString() +
								   " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX.ToString() +
								   " ; " + dAddInjBenz.ToString() +
								   " ; " + attTimeComp.ToString() +
								   " ; " + dtTMortoInj.ToString() +
								   Environment.NewLine);

				File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, "SL_ValOre ; SL_ValMin ; SL_ValMax ; SL_LimMin ; SL_LimMax" + Environment.NewLine);
                File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog,
                                   Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.Val.ToString() +
                                   " ; " + Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.ValMin.ToString() +
                                   " ; " + Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.ValMax.ToString() +
                                   " ; " + Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMin.ToString() +
                                   " ; " + Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMax.ToString() +
                                   Environment.NewLine);

                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1000;

                fine = false;

                while (!fine && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                {
					// Passa a gas
                    Dispaccio.Instance.Plist.Add("STATO_COM", 3);
                    Dispaccio.Instance.Plist.Add("TARAT_MASK", 1);
                    Dispaccio.Instance.Plist.Add("CORR_TARAT", corrTarat);
                    Dispaccio.Instance.Plist.Execute(false, true);

					// Attesa per rendere effettive le impostazioni
                    Thread.Sleep(500);

                    errTune = TuneCheckEngineON(true, -1);

                    if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == (int)EnumStatoAlim.STATO_ALIM_NORMGAS)
                    {
						fine = true;
                    }
                    else
                    {
                        // Attesa comando da diagnosi
                        continue;
                    }
                }

                // Svuotamento dei cilindri //////////////////////////////////////////////////////
                if (Dispaccio.Instance.ViewModelOneInstance.TUNE_CommutaTutti == 0)
                {
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEAUXCILACT = 0;
                }
                else
                {
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEAUXCILACT = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value) - 1;
                }

                bool finito = false;
                while (!finito && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                {
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEAUXCILACT++;

					dtTimeCnt = 0;
                    targetCnt = 0;
                    cntAcqCil = 0;

                    File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, "Cilindro n. " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEAUXCILACT.ToString() + Environment.NewLine);

                    Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = 0;

                    Thread.Sleep(Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraAttesaCil_ms + Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraPrimaAttesaCil_ms);

                    fine = false;
					while (!fine && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
					{
						errTune = TuneCheckEngineON(true, 3);

                        int tmpInj = SELTEFENConvert.ToInt32(CalcMediaTINJBENZ(i));
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL += tmpInj;
                        tempTInjGas += CalcMediaTINJGAS();
                        cntAcqCil++;

						Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.Val = CalcMediaTINJGAS();
                        Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.StrVal = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.Value).ToString();

                        Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJGAS.Value = tmpInj;

                        Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1001;

                        Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = cntAcqCil * 100 / Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampCil;

                        int tmpRpm = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RPM_EX.Value);

                        File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, Dispaccio.Instance.MotoreComunicazione.TimerApi.AbsoluteTimemSec.ToString() +
                                                                                   " ; " + cntAcqCil.ToString() +
                                                                                   " ; " + tmpInj.ToString() +
                                                                                   " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN.ToString() +
                                                                                   " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX.ToString() +
                                                                                   " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL.ToString() +
                                                                                   " ; " + tmpRpm.ToString() +
                                                                                   " ; " + Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.Value +
                                                                                   Environment.NewLine);

                        Thread.Sleep(Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraFreqCampCil_ms);

                        if (cntAcqCil > Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampCil)
                        {
                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL / cntAcqCil;
                            tempTInjGas /= cntAcqCil;

                            Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJGAS.Value = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL;

							if (Dispaccio.Instance.ViewModelOneInstance.COMP_PRESS_GAS_ACTIVE_0.ValueBool || Dispaccio.Instance.ViewModelOneInstance.COMP_PRESS_GAS_ACTIVE_1.ValueBool)
							{
								if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PRESS_1.Value) < SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.COMP_PRESS_GAS_VAL_0.Value) ||
									SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PRESS_1.Value) > SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.COMP_PRESS_GAS_VAL_56.Value))
								{
									errTune = 8;

									File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, "Errore Pressione" + Environment.NewLine);
								}
							}

							if (errTune == 0)
							{
								if (Math.Abs(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL - valScostAltiRPM) > valScostAltiRPM * SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.TUNE_TollTbenzCil_Per) / 100)
								{
									if (targetCnt > Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxCicliToll)
									{
										errTune = 5;

										File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, "Troppe Correzioni" + Environment.NewLine);
									}

									if (errTune == 0)
									{
										dtTimeCnt = 0;

										// Nuovo corrected in passo con lo scostamento
										corrTarat = (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL - valScostAltiRPM) * SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.TUNE_StepCorrPerc) / 100;

										// Limiter allo scostamento
										if (Math.Abs(corrTarat) > Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxCorr_us)
										{
											corrTarat = Math.Sign(corrTarat) * Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxCorr_us;
										}

										// Calcolo dello scostamento in passi di 256
										corrTarat = ((corrTarat + (SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL) / 128 * Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueDouble)) /
                                                     (SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL) / 128));

										// Se target attuale troppo alto: blocca
										if (corrTarat >= Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar)
										{
											corrTarat = Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar;
											limitCnt++;
											dtTargetMode = 1;
										}
										// Se target attuale troppo basso: blocca
										else if (corrTarat <= Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar)
										{
											corrTarat = Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar;
											limitCnt++;
											dtTargetMode = -1;
										}
										else
										{
											limitCnt = 0;
										}

										// Troppo in basso il TInj
										if (tempTInjGas < SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.Value) - Dispaccio.Instance.ViewModelOneInstance.TUNE_Distanza_dal_tempo_minimo_us)
										{
											limitCnt++;
											dtTargetMode = -1;

											if (corrTarat < Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueDouble)
											{
												corrTarat = Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueDouble;
                                            }
                                        }

                                        // Gestione errore raggiungimento target_limit
                                        if (limitCnt >= Dispaccio.Instance.ViewModelOneInstance.TUNE_CicliAlLimiteMassimo)
                                        {
                                            if (dtTargetMode < 0)
                                            {
                                                errTune = 10;
                                            }
                                            else if (dtTargetMode > 0)
                                            {
                                                errTune = 9;
                                            }
                                            else
                                            {
                                                errTune = 5;
                                            }
                                        }

										if (errTune == 0)
										{
											// Aggiornamento CORR_TARAT in ECU
											Dispaccio.Instance.Plist.Add("CORR_TARAT", corrTarat);
											Dispaccio.Instance.Plist.Execute(false, true);

											tmpRpm = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RPM_EX.Value);

											File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, Dispaccio.Instance.MotoreComunicazione.TimerApi.AbsoluteTimemSec.ToString() +
																									   " ; " + cntAcqCil.ToString() +
																									   " ; " + tmpInj.ToString() +
																									   " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN.ToString() +
                                                                                                       " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX.ToString() +
                                                                                                       " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL.ToString() +
                                                                                                       " ; " + tmpRpm.ToString() +
                                                                                                       " ; " + Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.Value +
                                                                                                       Environment.NewLine);

											fine = dtTimeCnt == Dispaccio.Instance.ViewModelOneInstance.TUNE_CicliToll;
										}
                                    }					
								}
								else
								{
									dtTimeCnt++;
									fine = dtTimeCnt >= Dispaccio.Instance.ViewModelOneInstance.TUNE_CicliToll;
								}
							}

							targetCnt++;
							Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL = 0;
							tempTInjGas = 0;

							cntAcqCil = 0;
                        }
                    }

                    // Spegnimento cilindro in corso //////////////////////////////////////////////////////////////////
                    if ((Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEAUXCILACT >= SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value))
                        || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED || errTune != 0)
                    {
                        finito = true;
                        continue;
                    }

                    // Svuotamento cilindri successivo
                    for (int cil = 1; cil <= Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEAUXCILACT; cil++)
                    {
                        Dispaccio.Instance.Plist.Add(string.Format("INJ_STATUS_N{0}", cil), 1);
                    }

                    Dispaccio.Instance.Plist.Execute(false, true);

                    for (int cil = 1; cil <= Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEAUXCILACT; cil++)
                    {
                        Dispaccio.Instance.Plist.Add(string.Format("INJ_STATUS_N{0}", cil), 2);
                    }

                    Dispaccio.Instance.Plist.Execute(false, true);
                }
            }
            ///////////////////////////////////////////////////////////////////////////////////////////////////////

            ////Campiona benzina in minimo di ritorno //////////////////////////////////////////////////////
            if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
            {
                dtTargetMode = 0;
                limitCnt = 0;
                dAddInjBenz = Dispaccio.Instance.ViewModelOneInstance.ADDINJBENZ_EX.ValueDouble * 32;
                dtTMortoInj = (int)Dispaccio.Instance.ViewModelOneInstance.TMORTOINJGAS.ValueDouble;

                int origTuneTol = Dispaccio.Instance.ViewModelOneInstance.TUNE_TollTbenzMin_Per;
                int toll = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN * Dispaccio.Instance.ViewModelOneInstance.TUNE_ScostamentoAlMinimo / 100;
                bool reachedMin = false;
                double tmpCorrTarat = 0;
                int missCounter = 0;

                if (Dispaccio.Instance.ViewModelOneInstance.TUNE_CommutaTutti != 0 && Dispaccio.Instance.ViewModelOneInstance.TUNE_PassaABenzaMin != 0
                    && SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == 3)
                {
                    Dispaccio.Instance.Plist.Add("STATO_COM", 0);
                    Dispaccio.Instance.Plist.Execute(false, true);
                }

                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1100;

                fine = false;
                while (!fine && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
                {
                    Thread.Sleep(100);

                    errTune = TuneCheckEngineON(true, -1);
                    Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.Val = CalcMediaTINJGAS();
                    Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.StrVal = Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueMeasure;

                    if (Dispaccio.Instance.ViewModelOneInstance.TUNE_RpmMassimo == 0)
                    {
                        fine = true;
                        continue;
                    }

                    if (Dispaccio.Instance.ViewModelOneInstance.RPM_EX.ValueDouble < Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraRpmRitornoMinimo)
                    {
                        fine = true;
                        Thread.Sleep(Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraAttesaRitornoMin_ms);
                    }
                }

                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJBENZ.Value = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN;
                File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, "Tara al minimo" + Environment.NewLine);

                dtTimeCnt = 0;
                missCounter = 0;
                tempTInjGas = 0;
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL = 0;

				cntAcqCil = 0;
                double origPress = 0;
                int origPressCnt = 0;

                if (Dispaccio.Instance.ViewModelOneInstance.TUNE_CommutaTutti != 0 && Dispaccio.Instance.ViewModelOneInstance.TUNE_PassaABenzaMin != 0 &&
                    SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == 0)
                {
                    Dispaccio.Instance.Plist.Add("STATO_COM", 3);
                    Dispaccio.Instance.Plist.Execute(false, true);
                }

                Thread.Sleep(Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraFreqCampRitornoMin_ms);

                fine = false;
				while (!fine && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
				{
					errTune = TuneCheckEngineON(true, -1);

                    int tmpTbenzMin = SELTEFENConvert.ToInt32(CalcMediaTINJBENZ(i));
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL += tmpTbenzMin;

                    tempTInjGas += CalcMediaTINJGAS();
					cntAcqCil++;

                    if (Dispaccio.Instance.ViewModelOneInstance.USE_ABSOLUTE_PRESSURE_COMP.ValueBool)
                    {
                        origPress += Dispaccio.Instance.ViewModelOneInstance.PRESS_GAS_ABS.ValueDouble;
                    }
                    else
                    {
                        origPress += Dispaccio.Instance.ViewModelOneInstance.PRESS_1.ValueDouble;
                    }

                    origPressCnt++;

					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.Val = CalcMediaTINJGAS();
					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.StrVal = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.Value).ToString();

					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJGAS.Value = tmpTbenzMin;

					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1200;
                    Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEPROGRESSBAR.Value = cntAcqCil * 100 / Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampRitornoMin;


                    int tmpRpm = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RPM_EX.Value);

					File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, Dispaccio.Instance.MotoreComunicazione.TimerApi.AbsoluteTimemSec.ToString() +
                                                                               " ; " + cntAcqCil.ToString() +
                                                                               " ; " + tmpTbenzMin.ToString() +
                                                                               " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN.ToString() +
                                                                               " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX.ToString() +
                                                                               " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL.ToString() +
                                                                               " ; " + tmpRpm.ToString() +
                                                                               " ; " + Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.Value +
                                                                               Environment.NewLine);

                    Thread.Sleep(Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraFreqCampRitornoMin_ms);

                    if (cntAcqCil > Dispaccio.Instance.ViewModelOneInstance.TUNE_TaraNumCampRitornoMin)
                    {
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL / cntAcqCil;
                        tempTInjGas /= cntAcqCil;
                        origPress /= origPressCnt;

                        if (Math.Abs(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL - toll) > toll * SELTEFENConvert.ToDouble(origTuneTol) / 100)
                        {
                            if (origTuneTol < Dispaccio.Instance.ViewModelOneInstance.TUNE_TollTbenzMin_Per)
                            {
                                origTuneTol++;
                            }
                            else
                            {
                                dtTimeCnt = 0;
                                missCounter++;
                            }

							if (missCounter > Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxCicliTollRitornoMin)
							{
								errTune = 5;

								File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, "Troppe Correzioni" + Environment.NewLine);
							}

							if (errTune == 0)
							{
								// Nuovo TargetTarat in passo dietro allo scostamento
								tmpCorrTarat = (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL - toll) * SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.TUNE_StepCorrPercRitornoMin) / 100;

								// Limiter allo scostamento
								if (Math.Abs(tmpCorrTarat) > Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxCorrRitornoMin_us)
								{
									tmpCorrTarat = Math.Sign(tmpCorrTarat) * Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxCorrRitornoMin_us;
								}

								// Calcolo dello scostamento in passi di 256
								tmpCorrTarat = ((tmpCorrTarat + (SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL) / 128 * Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueDouble)) /
                                                (SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL) / 128));

                                // Se target attuale troppo alto: blocca
                                if (tmpCorrTarat >= Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar)
                                {
                                    tmpCorrTarat = Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar;
                                    limitCnt++;
                                    dtTargetMode = 1;
                                }
                                // Se target attuale troppo basso: blocca
                                else if (tmpCorrTarat <= Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar)
                                {
                                    tmpCorrTarat = Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar;
                                    limitCnt++;
                                    dtTargetMode = -1;
                                }
                                else
                                {
                                    limitCnt = 0;
                                }

                                // Troppo in basso il TInj
                                if (tempTInjGas < SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.Value) - Dispaccio.Instance.ViewModelOneInstance.TUNE_Distanza_dal_tempo_minimo_us)
                                {
                                    limitCnt++;
                                    dtTargetMode = -1;

                                    if (tmpCorrTarat < Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueDouble)
                                    {
                                        tmpCorrTarat = Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueDouble;
                                    }
                                }

                                // Gestione errore raggiungimento target_limit
                                if (limitCnt >= Dispaccio.Instance.ViewModelOneInstance.TUNE_CicliAlLimiteMassimo)
                                {
                                    if (dtTargetMode < 0)
                                    {
                                        errTune = 10;
                                    }
                                    else if (dtTargetMode > 0)
                                    {
                                        errTune = 9;
                                    }
                                    else
                                    {
                                        errTune = 5;
                                    }
                                }

								if (errTune == 0)
								{
									// Aggiornamento CORR_TARAT in ECU
									Dispaccio.Instance.Plist.Add("CORR_TARAT", tmpCorrTarat);
									Dispaccio.Instance.Plist.Execute(false, true);

									Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL = 0;
									tempTInjGas = 0;

									cntAcqCil = 0;

									origPress = 0;
									origPressCnt = 0;

									tmpRpm = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RPM_EX.Value);

									File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, Dispaccio.Instance.MotoreComunicazione.TimerApi.AbsoluteTimemSec.ToString() +
																								   " ; " + cntAcqCil.ToString() +
																								   " ; " + tmpTbenzMin.ToString() +
																								   " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN.ToString() +
                                                                                                   " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMAX.ToString() +
                                                                                                   " ; " + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL.ToString() +
                                                                                                   " ; " + tmpRpm.ToString() +
                                                                                                   " ; " + Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.Value +
                                                                                                   Environment.NewLine);

									fine = dtTimeCnt == 65535;
								}
							}
						}
                        else
                        {
                            dtTimeCnt++;

                            origTuneTol--;
                            if (origTuneTol < 1)
                            {
                                origTuneTol = 1;
                            }

                            if (dtTimeCnt >= Dispaccio.Instance.ViewModelOneInstance.TUNE_CicliTollRitornoMin)
                            {
                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZTARAT = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN;
                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASTARAT = tempTInjGas;
								fine = true;
                            }
                        }

                        if (!fine)
                        {
                            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL = 0;
                            tempTInjGas = 0;
                            cntAcqCil = 0;

                            origPress = 0;
                            origPressCnt = 0;
                        }
                    }
				}

				if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
				{
					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJBENZ.Value = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN;
					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNETINJGAS.Value = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASCIL;
					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.Val = SELTEFENConvert.ToInt32(((Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZMIN - dAddInjBenz) * Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueDouble / 128.0) + dtTMortoInj);
					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.StrVal = Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueMeasure;

					reachedMin = false;
					if (Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.Val >= Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMax)
					{
						Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1300;
						reachedMin = true;
					}
					else if (dtTimeCnt == 65535 || Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.Val <= Dispaccio.Instance.ViewModelOneInstance.AUTOTUNEINJECTORSIZE.LimMin)
					{
						Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1301;
						reachedMin = true;
					}

					if (reachedMin && Dispaccio.Instance.ViewModelOneInstance.TUNE_SelezionaTipodiAdattivita != 1)
					{
						Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEOK = false;

						while (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEOK && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
						{
							Thread.Sleep(100);
						}
					}
				}

				if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
				{
					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1400;

					File.AppendAllText(Dispaccio.Instance.Folders.FileTuneLog, "CORR_TARAT: " + Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueMeasure + Environment.NewLine);

					// Rileggo il valore memorizzato
					targetTarat = Dispaccio.Instance.ViewModelOneInstance.CORR_TARAT.ValueDouble;

					// Lettura verifiche mappa
					if (targetTarat < Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar)
					{
						targetTarat = Dispaccio.Instance.ViewModelOneInstance.TUNE_MinValTar;
					}
					else if (targetTarat > Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar)
					{
						targetTarat = Dispaccio.Instance.ViewModelOneInstance.TUNE_MaxValTar;
					}

					// Trasformazione mappa in modo che la correzione rimanga memorizzata anche se utente seleziona 'altri fluidi'
					Map readMap = Dispaccio.Instance.Rep.GetMapByCode(map.CodMap);
					readMap.Init();

					DataTable data = readMap.dataOriginalFromEcu;

					for (i = 0; i <= data.Rows.Count - 1; i++)
					{
						for (var j = 1; j <= data.Columns.Count - 1; j++)
						{
							data.Rows[i][j] = targetTarat;
						}
					}

					if (!Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
					{
						// Rimappo i punti di lambda di taratura x e y
						for (i = 0; i <= 4; i++)
						{
							Thread.Sleep(200);

							x1Axis += SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TAB_X.Value);
							x2Axis += SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TAB_Y.Value);
						}
						x1Axis /= 5;
						x2Axis /= 5;
					}
					else
					{
						decimal tmpdec;
						for (i = 0; i <= 4; i++)
						{
							// Rimappo i punti di lambda di taratura x e y
							Thread.Sleep(200);
							x1Axis += SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RPM_EX.Value);
							x2Axis += SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TAB_Y.Value);
						}
						x1Axis /= 5;
						x2Axis /= 5;

						tmpdec = ((decimal)x2Axis * (decimal)0.128);
						x2Axis = tabPercVac.Count - 1;
						for (i = 0; i < tabPercVac.Count - 1; i++)
						{
							if (tmpdec >= tabPercVac[i] && tmpdec < tabPercVac[i + 1])
							{
								x2Axis = i;
								break;
							}
						}

						tmpdec = (decimal)x1Axis;
						x1Axis = tabKpaVac.Count - 1;
						for (i = 0; i < tabKpaVac.Count - 1; i++)
						{
							if (tmpdec >= tabKpaVac[i] && tmpdec < tabKpaVac[i + 1])
							{
								x1Axis = i;
								break;
							}
						}
					}

					TuneProfile selectedProfile = GetTuneProfile(null, null, null);

					if (selectedProfile != null)
					{
						if (memorizzaClient)
						{
							selectedProfile.CreateTables();

							add1AV = 0;

							for (var col = 1; col <= data.Columns.Count - 1; col++)
							{
								for (var row = 0; row <= data.Rows.Count - 1; row++)
								{
									// Bound corrente
									if (SELTEFENConvert.ToInt32(data.Rows[row][col]) < selectedProfile.KminMap)
									{
										data.Rows[row][col] = selectedProfile.KminMap;
									}
									if (SELTEFENConvert.ToInt32(data.Rows[row][col]) > selectedProfile.KmaxMap)
									{
										data.Rows[row][col] = selectedProfile.KmaxMap;
									}
									// corrente cliente
									data.Rows[row][col] = SELTEFENConvert.ToInt32((SELTEFENConvert.ToInt32(data.Rows[row][col]) + add1AV) * SELTEFENConvert.ToInt32(selectedProfile.dtMMap.Rows[row][col - 1]) / selectedProfile.DivFact +
														  SELTEFENConvert.ToInt32(selectedProfile.dtQMap.Rows[row][col - 1]) / selectedProfile.DivFact);
								}
							}

							// Memorizzo il codice del profilo cliente selezionato
							Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEIDPROFILE = SELTEFENConvert.ToInt32(selectedProfile.CodTuneProfile);
						}
					}
					else
					{
						Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEIDPROFILE = 0xFF;
					}

					// Compensazione campioni per offset
					var memo_min = 10000;
					var memo_max = -10000;
					if (memorizzaClient)
					{
						targetTarat -= SELTEFENConvert.ToInt32(data.Rows[x2Axis][x1Axis + 1]);
					}
					else
					{
						targetTarat -= SELTEFENConvert.ToInt32(map.dataOriginalFromEcu.Rows[x2Axis][x1Axis + 1]);
					}

					for (var col = 1; col <= data.Columns.Count - 1; col++)
					{
						for (var row = 0; row <= data.Rows.Count - 1; row++)
						{
							if (memorizzaClient)
							{
								data.Rows[row][col] = SELTEFENConvert.ToInt32(data.Rows[row][col]) + targetTarat;
							}
							else
							{
								data.Rows[row][col] = SELTEFENConvert.ToInt32(map.dataOriginalFromEcu.Rows[row][col]) + targetTarat;
							}

							if (SELTEFENConvert.ToInt32(data.Rows[row][col]) > memo_max)
							{
								memo_max = SELTEFENConvert.ToInt32(data.Rows[row][col]);
							}

							if (SELTEFENConvert.ToInt32(data.Rows[row][col]) < memo_min)
							{
								memo_min = SELTEFENConvert.ToInt32(data.Rows[row][col]);
							}
						}
					}

					if (Dispaccio.Instance.ViewModelOneInstance.TUNE_AdattaTempoMinimoinMappa == 1)
					{
						var dtTimeMin = Dispaccio.Instance.ViewModelOneInstance.TMORTOINJGAS.ValueDouble / 1000 + Dispaccio.Instance.ViewModelOneInstance.OFFSET_MAP.ValueDouble / 1000;

						DataTable data1 = data.Copy();

						for (int col = 0; col <= data.Rows.Count - 1; col++)
						{
							for (int row = 1; row <= data.Columns.Count - 1; row++)
							{
								var actTime = SELTEFENConvert.ToDouble(map.yAxisMapped[col]);
								if (col == 0)
								{
									actTime = SELTEFENConvert.ToDouble(map.yAxisMapped[1]);
								}

								if ((SELTEFENConvert.ToDouble(data.Rows[col][row]) * (actTime / 1000 / 128) + dtTimeMin) < (Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.ValueDouble / 1000) && actTime != 0)
								{
									data1.Rows[col][row] = SELTEFENConvert.ToInt32(((Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.ValueDouble / 1000) - dtTimeMin) / (actTime / 1000) * 128) + 1;
								}
							}
						}

						data = data1.Copy();

						// Fase di estrapolazione valori mappa con interpolazione del delta column
						readMap.dataToUse = data.Copy();
						readMap.RecalcMap();
						data = readMap.dataToUse.Copy();
					}

					// Se settato a 1 allora riallinea la mappa per distribuire la correzione in modo da non creare sottotaratura oltre il limite minimo
					if (Dispaccio.Instance.ViewModelOneInstance.TUNE_RiadatattaLaMappaTDead == 1 && (memo_max - memo_min) > 40)
					{
						var delta1AV = Dispaccio.Instance.ViewModelOneInstance.ADDINJBENZ_EX.ValueDouble;
						var delta2AV = Dispaccio.Instance.ViewModelOneInstance.TMORTOINJGAS.ValueDouble / 1000;
						bool verifica = false;
						int MINdivR = 0;
						int numDelta = 0;
						int divRLevel = 0;
						bool cntf = true;

						bool m1 = false;

						memo_min = 0xFF;
						memo_max = 0;

						// Bisogna operare sulla mappa dei target non sulla mappa dei fattori di moltiplicazione per il tinj di centramentoma la tinj così calcolata NON è quella corretta!!, è troppo in basso
						DataTable data2 = data.Copy();
						DataTable data3 = data.Copy();

						for (int col = 0; col <= data.Rows.Count - 1; col++)
						{
							for (int row = 1; row <= data.Columns.Count - 1; row++)
							{
								var actTime = SELTEFENConvert.ToDouble(map.yAxisMapped[col]);
								if (col == 0)
								{
									actTime = SELTEFENConvert.ToDouble(map.yAxisMapped[1]);
								}

								data2.Rows[col][row] = 0;
								if (SELTEFENConvert.ToInt32(data.Rows[col][row]) < memo_min)
								{
									memo_min = SELTEFENConvert.ToInt32(data.Rows[col][row]);
								}

								if (SELTEFENConvert.ToInt32(data.Rows[col][row]) > memo_max)
								{
									memo_max = SELTEFENConvert.ToInt32(data.Rows[col][row]);
								}

								data3.Rows[col][row] = (((actTime / 1000) - delta1AV) / 128.0 * SELTEFENConvert.ToInt32(data.Rows[col][row])) + delta2AV;
							}
						}
						MINdivR = memo_max - memo_min;

						double[] delta1 = Array.Empty<double>();
						double[] delta2 = Array.Empty<double>();
						if (cntf)
						{
							numDelta = 125;
							System.Array.Resize(ref delta1, numDelta);
							for (i = 0; i < numDelta; i++)
							{
								delta1[i] = -2 + 0.032 * i;
							}
						}
						else
						{
							System.Array.Resize(ref delta1, 1);
							delta1[0] = delta1AV;
						}

						if (verifica)
						{
							numDelta = 125;
							System.Array.Resize(ref delta2, numDelta);
							for (i = 0; i < numDelta; i++)
							{
								delta2[i] = -2 + 0.032 * i;
							}
						}
						else
						{
							System.Array.Resize(ref delta2, 1);
							delta2[0] = delta2AV;
						}

						int memdelta1 = -1;
						int memdelta2 = -1;
						var data4 = data.Copy();

						// Controllo iniziale
						for (divRLevel = 0; divRLevel < delta1.Length; divRLevel++)
						{
							for (var cntDivR = 0; cntDivR < delta2.Length; cntDivR++)
							{
								memo_min = 10000;
								memo_max = -10000;

								for (int col = 0; col <= data3.Rows.Count - 1; col++)
								{
									for (int row = 1; row <= data3.Columns.Count - 1; row++)
									{
										var actTime = SELTEFENConvert.ToDouble(map.yAxisMapped[col]);
										if (col == 0)
										{
											actTime = SELTEFENConvert.ToDouble(map.yAxisMapped[1]);
										}

										double tmpdelta1 = actTime / 1000 - delta1[divRLevel];
										if (tmpdelta1 == 0)
										{
											tmpdelta1 = 0.000000000000001;
										}

										data4.Rows[col][row] = SELTEFENConvert.ToInt32((SELTEFENConvert.ToDouble(data3.Rows[col][row]) - delta2[cntDivR]) / tmpdelta1 * 128);

										if (SELTEFENConvert.ToInt32(data4.Rows[col][row]) < memo_min)
										{
											memo_min = SELTEFENConvert.ToInt32(data4.Rows[col][row]);
										}

										if (SELTEFENConvert.ToInt32(data4.Rows[col][row]) > memo_max)
										{
											memo_max = SELTEFENConvert.ToInt32(data4.Rows[col][row]);
										}
									}
								}

								if ((memo_max - memo_min) < MINdivR)
								{
									MINdivR = memo_max - memo_min;
									memdelta1 = divRLevel;
									memdelta2 = cntDivR;
								}
							}
						}

						m1 = (memdelta1 > -1 && memdelta2 > -1);

						if (m1)
						{
							verifica = true;

							delta1AV = delta1[memdelta1];
							delta2AV = delta2[memdelta2];

							for (var col = 0; col <= data2.Rows.Count - 1; col++)
							{
								for (var row = 1; row <= data2.Columns.Count - 1; row++)
								{
									var actTime = SELTEFENConvert.ToDouble(map.yAxisMapped[col]);
									if (col == 0)
									{
										actTime = SELTEFENConvert.ToDouble(map.yAxisMapped[1]);
									}

									var tmpdelta1 = actTime / 1000 - delta1AV;
									if (tmpdelta1 == 0)
									{
										tmpdelta1 = 0.000000000000001;
									}

									data2.Rows[col][row] = SELTEFENConvert.ToInt32((SELTEFENConvert.ToDouble(data3.Rows[col][row]) - delta2AV) / tmpdelta1 * 128);
								}
							}
						}

						if (verifica)
						{
							data = data2.Copy();
							delta1AV = (delta1AV * 1000) / 32;
							Dispaccio.Instance.ViewModelOneInstance.ADDINJBENZ_EX.SetValore(delta1AV);
						}
					}

					// Piazziamento dei valori ricalcolati una volta definiti NEL e NOD definitivi
					for (var col = 0; col <= map.dataToUse.Rows.Count - 1; col++)
					{
						for (var row = 1; row <= map.dataToUse.Columns.Count - 1; row++)
						{
							var tmpdata = SELTEFENConvert.ToInt32(data.Rows[col][row]);

							if (tmpdata < 0)
							{
								tmpdata = 0;
							}

							if (tmpdata > 255)
							{
								tmpdata = 255;
							}

							map.dataToUse.Rows[col][row] = tmpdata;
						}
					}

					// Se richiesto la mappa viene riscalata lasciando fisso il fondoscala siringata alla misura precedente
					if (Dispaccio.Instance.ViewModelOneInstance.TUNE_AdattamentoAssiSgasata == 1 && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOFONDOSCALATINJBENZ > 0)
                    {
                        double valOld = 0;
                        double valNew = 0;
                        double delta;

						// Attenzione gli assi sono indicizzabili tramite varJ!!!!!

						// Acquisizione asse x corrente
						valOld = SELTEFENConvert.ToDouble(map.yAxisMapped[Dispaccio.Instance.ViewModelOneInstance.TUNE_IndiceAsseSgasataBuona]);

                        // Aggiorco il fondoscala corrente
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOFONDOSCALATINJBENZ += Dispaccio.Instance.ViewModelOneInstance.TUNE_AddizionaSgasata;
                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOFONDOSCALATINJBENZ > mapTot - 256)
                        {
							// Ammesso uguale
							valNew = (mapTot - 256);
                        }
                        else
                        {
                            valNew = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOFONDOSCALATINJBENZ;
                        }

                        // Se fondoscala attuale - valore all'asse di riferimento è meno del range minimo allora calcoliamo un nuovo fondoscala
                        if (valNew - valOld < Dispaccio.Instance.ViewModelOneInstance.TUNE_RangeMinimSgasataBuona)
                        {
                            // Aumentiamo il fondoscala *SEMPRE* positivamente
                            valNew += Dispaccio.Instance.ViewModelOneInstance.TUNE_RangeMinimSgasataBuona;
                        }

                        // Calcolo del delta da mantenere fisso
                        delta = (valNew - valOld) / (map.yAxisMapped.Count - 1 - Dispaccio.Instance.ViewModelOneInstance.TUNE_IndiceAsseSgasataBuona);

                        // Calcolo del nuovo asse
                        for (int varJ = Dispaccio.Instance.ViewModelOneInstance.TUNE_IndiceAsseSgasataBuona + 1; varJ < map.yAxisMapped.Count; varJ++)
                        {
                            // Arrotondiamo ai multipli di 128
                            map.yAxisMapped[varJ] = SELTEFENConvert.ToInt32((valOld + (varJ - Dispaccio.Instance.ViewModelOneInstance.TUNE_IndiceAsseSgasataBuona) * delta) / 128) * 128;
						}

						// Update axis conversion
						map.RecalcAxisConversion();
						Dispaccio.Instance.MotoreComunicazione.WriteAxisLocking(map.CodMap, false);
					}

					// Creazione MAP o LINE
					if (Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
					{
						map.dataToShow = map.dataToUse.Copy();

						Dispaccio.Instance.ViewModelOneInstance.SIMPMAPMASK_EX.ValueBool = true;

						MapToLine();
					}
				}

				if (x1Axis > -1 && x2Axis > -1)
				{
					Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNERESULT = SELTEFENConvert.ToInt32(map.dataToUse.Rows[x2Axis][x1Axis + 1]);
				}
				else
				{
					Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNERESULT = 0;
				}

				// Riaccensione motore post taratura
				fine = false;

				while (!fine && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
				{
                    Dispaccio.Instance.Plist.Add("STATO_COM", 0);
                    Dispaccio.Instance.Plist.Execute(false, true);

                    Thread.Sleep(500);

					errTune = TuneCheckEngineON(true, -1);

                    if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == (int)EnumStatoAlim.STATO_ALIM_NORMBENZ)
					{
						fine = true;
					}
					else
					{
						// Attesa dopo comando da diagnosi per rilettura correnti
						continue;
					}
				}

				if (!Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
				{
					Dispaccio.Instance.MotoreComunicazione.WriteMap(map.CodMap, false);
				}

				// Cancellazione campioni adattive
				Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();
				Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.EraseMap();
				Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage("CMD_ER_INT_ER");

				// BLOCCO CORREZIONI ADATTATIVE E RETI DI EQUILIBRIO
				// FINE ECU VERGINE TARATA
				// RIACCENSIONO FIAMMA BLU
				Dispaccio.Instance.Plist.Add("TARAT_MASK", 0);
				Dispaccio.Instance.Plist.Add("ECU_MODE_MASK", 0);
				Dispaccio.Instance.Plist.Add("ADAT_MASK", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOADATMASK);
				Dispaccio.Instance.Plist.Add("OBD_MASK", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOOBDMASK);
				Dispaccio.Instance.Plist.Add("ENUM_LAMBD_MASK", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEMEMOENUMLAMBDAMASK);
				Dispaccio.Instance.Plist.Add("OBD_NUM_ECU", 0);
				Dispaccio.Instance.Plist.Execute();

				if (Dispaccio.Instance.ViewModelOneInstance.AUTOTUNE_CENTER_MAP_EX.ValueBool)
                {
                    // Calcolo dei parametri in funzione del tipo di carburazione
                    if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPO_CARB_MASK.Value) == (int)EnumEngineType.Gas)
                    {
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_D_Max = 600;
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_D_Min = 100;
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_KFact = 100;
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_Pos = 11;
                    }
                    else
                    {
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_D_Max = 500;
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_D_Min = 100;
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_KFact = 100;
                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_Pos = 10;
                    }

                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_Centra = SELTEFENConvert.ToInt32(origPress);

                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TabCompGas_Centra != 0)
                    {
						RecalcPressure(false);
                    }
                }

                if (Dispaccio.Instance.ViewModelOneInstance.TUNE_SelezionaTipodiAdattivita == 1 && Dispaccio.Instance.ViewModelOneInstance.VALVETRONI_MASK.ValueBool)
				{
					Dispaccio.Instance.Plist.Add("ABILACQ_MAP_MASK", 0);
					Dispaccio.Instance.Plist.Add("MON_ACQ_MAP_MASK", 0);
					Dispaccio.Instance.Plist.Add("MAP_MODE_MASK", 0);
					Dispaccio.Instance.Plist.Add("FORCE_SWIT_MASK", 1);
					Dispaccio.Instance.Plist.Execute();

					Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();
					Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.EraseMap();

					Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT = 4;
				}
				else if (Dispaccio.Instance.ViewModelOneInstance.TUNE_SelezionaTipodiAdattivita == 1)
				{
					// Attesa selezione utente
					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1500;

					fine = false;
					while (!fine && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0 && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT == 0)
					{
						Thread.Sleep(100);
						errTune = TuneCheckEngineON(true, 0);
					}
				}

				// Attesa campionamento TAB_Z in ADAT_CIL e MAP
				if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
				{
					bool isADAT_CIL = false;
					bool isADAT_CAR = false;

					// ADAT_CIL
					if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT == 1)
					{
						isADAT_CAR = true;
						isADAT_CIL = true;

						// Acquisizione campioni per correzione adaptive in funzione del cilindro
						Dispaccio.Instance.Plist.Add("TEMPO_ACQ", 1);                           // Tempo acquisizione
						Dispaccio.Instance.Plist.Add("OBD_MON_MASK", 0);
						Dispaccio.Instance.Plist.Add("ADAT_MASK", 0);
						Dispaccio.Instance.Plist.Add("OBD_MASK", 0);
						Dispaccio.Instance.Plist.Execute();

						Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPTYPE_EX.SetValore(1);
						Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();
					}
					// MAP
					else if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT == 2)
					{
						isADAT_CAR = true;

						// Acquisizione campioni per correzione adaptive in funzione del cilindro
						Dispaccio.Instance.Plist.Add("TEMPO_ACQ", 2);                           // Tempo acquisizione	
						Dispaccio.Instance.Plist.Add("OBD_MON_MASK", 0);
						Dispaccio.Instance.Plist.Add("ADAT_MASK", 0);
						Dispaccio.Instance.Plist.Add("OBD_MASK", 0);
						Dispaccio.Instance.Plist.Execute();

						Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPTYPE_EX.SetValore(2);
						Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();
					}
					// OBD
					else if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT == 3)
					{
						if (Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool)
						{
							ReadConfigurationFromFile(Dispaccio.Instance.Folders.FileTuneSave);
							Dispaccio.Instance.Plist.Add("OBD_MON_MASK", EnumConstByte.UseValueFromLoadedFile);
							Dispaccio.Instance.Plist.Add("ADAT_MASK", EnumConstByte.UseValueFromLoadedFile);

						}

						Dispaccio.Instance.Plist.Add("ABILACQ_MAP_MASK", 0);
						Dispaccio.Instance.Plist.Add("MON_ACQ_MAP_MASK", 0);
						Dispaccio.Instance.Plist.Add("MAP_MODE_MASK", 0);

                        if (!Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("31NEWGASPERU"))
                        {
							Dispaccio.Instance.Plist.Add("FORCE_SWIT_MASK", 1);
						}
						Dispaccio.Instance.Plist.Execute();

						Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis.EraseMap();
						Dispaccio.Instance.ViewModelOneInstance.AdaptOBDGas.EraseMap();
					}
					// Adattività integrata con Istograma
					else if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT == 4)
					{
						// Turn off OBD and Istogramma
						Dispaccio.Instance.Plist.Add("OBD_MON_MASK", 0);
						Dispaccio.Instance.Plist.Add("ABILACQ_MAP_MASK", 0);
						Dispaccio.Instance.Plist.Add("MON_ACQ_MAP_MASK", 0);
						Dispaccio.Instance.Plist.Add("MAP_MODE_MASK", 0);
						Dispaccio.Instance.Plist.Add("ADAT_MASK", 0);
						Dispaccio.Instance.Plist.Add("OBD_MASK", 0);
						if (!Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("31NEWGASPERU"))
						{
							Dispaccio.Instance.Plist.Add("FORCE_SWIT_MASK", 1);
						}
						Dispaccio.Instance.Plist.Execute();

						Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.EraseMap();
						Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.EraseMap();
						Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.EraseMap();

						Dispaccio.Instance.ViewModelOneInstance.LineCampBenz.EraseMap();
						Dispaccio.Instance.ViewModelOneInstance.LineCampGas.EraseMap();
					}

					if (isADAT_CAR && Dispaccio.Instance.ViewModelOneInstance.TUNE_RiempimentoCampioniBenzina == 1 && !Dispaccio.Instance.ViewModelOneInstance.BLOCCA_PETR_MASK.ValueBool)
					{
						// Tipo carburazione 1
						Map memo_map = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.AdaptMapBenz);

						if (memo_map != null)
						{
							// Cache reset
							Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.EraseMap();

							// Forcing to unlimited map request
							memo_map.LoopType = (int)EnumLoopType.ByRequest;
						}

						// Attesa inizializzazione
						Thread.Sleep(1000);

						Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1600;
						Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATCAMPTYPE = 1;
						fine = false;
						while (!fine && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0 && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEGONEXT)
						{
							Thread.Sleep(100);
							errTune = TuneCheckEngineON(true, 0);
						}

						// Ripristinato abilitazione passaggio e lettura reti ritardate		
						Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEGONEXT = false;
					}

					if (isADAT_CIL && Dispaccio.Instance.ViewModelOneInstance.TUNE_RiempimentoCampioniGas == 1)
					{
						Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1700;

						// Tipo carburazione 2     
						Map memo_map = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.AdaptMapGas);

						if (memo_map != null)
						{
							// Cache reset
							Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.EraseMap();

							// Forcing to unlimited map request
							memo_map.LoopType = (int)EnumLoopType.ByRequest;
						}

						// Attesa inizializzazione
						Thread.Sleep(500);

						Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATCAMPTYPE = 2;

						var memoClosedDelay = Dispaccio.Instance.ViewModelOneInstance.CLOSED_LOOP_DELAY.Value;

						// Rispristino autorizzazioni al passaggio
						Dispaccio.Instance.Plist.Add("CLOSED_LOOP_DELAY", Dispaccio.Instance.ViewModelOneInstance.TUNE_MilliSecondiOpenLoop);
						Dispaccio.Instance.Plist.Add("FORCE_SWIT_MASK", 1);
						Dispaccio.Instance.Plist.Execute();

						// Aspetta effettiva applicazione nuove regole
						while (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) != (int)EnumStatoAlim.STATO_ALIM_NORMGAS && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
						{
							Thread.Sleep(500);
							errTune = TuneCheckEngineON(true, -1);
						}

						// Non svuotare MAP_3D BENZINA campioni quando si passa a gas
						Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 1800;
						fine = false;
						while (!fine && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0 && !Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEGONEXT)
						{
							Thread.Sleep(100);
							errTune = TuneCheckEngineON(true, 3);
						}

						// Ripristinato abilitazione passaggio e lettura reti ritardate		
						Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEGONEXT = false;

						// Ripristino parametri ECU
						Dispaccio.Instance.Plist.Add("CLOSED_LOOP_DELAY", memoClosedDelay);
						Dispaccio.Instance.Plist.Add("FORCE_SWIT_MASK", 1);
						Dispaccio.Instance.Plist.Execute();
					}
				}
			}

			// Ripristino parametri per uscita dalla funzione di calibrazione
			if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED && errTune == 0)
			{
				Dispaccio.Instance.Plist.Add("RISULTATOTARAT", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNERESULT);
				Dispaccio.Instance.Plist.Add("TBENZTARAT", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETBENZTARAT);
				Dispaccio.Instance.Plist.Add("TGASTARAT", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNETGASTARAT);

				Dispaccio.Instance.Plist.Execute(false, true);
			}

			lastStep = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value);

            if (errTune != 0)
            {
                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = errTune;

                // Riaccensione forzata della ECU (da remoto)
                Dispaccio.Instance.Plist.Add("TARAT_MASK", 0);
                Dispaccio.Instance.Plist.Execute(false, true);

                Thread.Sleep(500);
                
				SwitchAlim(0);

				while (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
				{
					Thread.Sleep(100);
				}

			}
			else
			{
				WriteInstallerData(EnumECUCfgOperationType.Autotune, false);

				if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT == 1 || 
					Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT == 2)
                {
					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 0;

					// BitMap visualizzazione Map o CIL con blocco im,mediato delle correzioni rete
					AccodaMascheraBitMAP(false);

					Dispaccio.Instance.Plist.Execute(true, true);

					// Se disattivato forzo il ricalcolo della pressione
					Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.AdatMapReqPressure = true;

					// Vista mappa di adattività pressione e temperatura
					Dispaccio.Instance.CommonUseIntance.ExecuteCommand("MENU=#=AdaptivityMapList");
                }
				else if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT == 3)
				{
					// Collect CAR1 physical memory pointer values
					Dispaccio.Instance.ViewModelOneInstance.Carburation.ReadMap();

					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 0;

					// BitMap visualizzazione OBD con blocco immediato delle correzioni OBD
					AccodaMascheraBitOBD(false);
					Dispaccio.Instance.Plist.Execute(true, true);

					// Vista mappe adattività OBD
					Dispaccio.Instance.CommonUseIntance.ExecuteCommand("MENU=#=AdaptivityOBDList");
				}
				else if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT == 4)
				{
					// Reset delle richieste illimitate
					foreach (var _map in Dispaccio.Instance.Maps)
					{
						if (_map.LoopType == (int)EnumLoopType.ByRequest)
						{
							_map.LoopType = (int)EnumLoopType.None;
						}
					}

					// BitMap visualizzazione Sonda lineare e MAP
					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 0;

					if (Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
					{
						if (!Dispaccio.Instance.ViewModelOneInstance.VALVETRONI_MASK.ValueBool)
						{
							Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.JustConvertedMapToLine = true;
						}

						Dispaccio.Instance.CommonUseIntance.ExecuteCommand("MENU=#=LineList");
					}
					else
					{
						Dispaccio.Instance.CommonUseIntance.ExecuteCommand("MENU=#=Map");
					}
				}
				else
				{
					// Removed remaining ececuting unlimited requests
					foreach (var _map in Dispaccio.Instance.Maps)
					{
						if (_map.LoopType == (int)EnumLoopType.ByRequest)
						{
							_map.LoopType = (int)EnumLoopType.None;
						}
					}

					Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 0;
					Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT = 0;
				}
			}

			if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED)
            {
                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = -1;

                Dispaccio.Instance.Plist.Add("TARAT_MASK", 0);
                Dispaccio.Instance.Plist.Execute(false, true);

                Thread.Sleep(500);

                SwitchAlim(0);

                Thread.Sleep(3000);

                ReadConfigurationFromFile(Dispaccio.Instance.Folders.FileTuneSave);

                Dispaccio.Instance.Plist.Add("ABILACQ_MAP_MASK", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("ABILTURBO_MASK", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("ADAT_MASK", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("ADDINJBENZ", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("BLOCCA_PETR_MASK", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("CAMPIONI_CLIENT", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("CLIENT_TUNE_MASK", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("CLOSED_LOOP_DELAY", EnumConstByte.UseValueFromLoadedFile);
				Dispaccio.Instance.Plist.Add("COMP_PRESS_GAS_ACTIVE_0", EnumConstByte.UseValueFromLoadedFile);
				Dispaccio.Instance.Plist.Add("COMP_PRESS_GAS_ACTIVE_1", EnumConstByte.UseValueFromLoadedFile);
				Dispaccio.Instance.Plist.Add("CORR_TARAT", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("DIRDW_MASK", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("DIRUP_MASK", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("ECU_MODE_MASK", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("ECU_VERGINE", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("ENUM_LAMBD_MASK", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("FAT_RPM_X1X2", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("FILO_RPM_MASK", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("GEN_CTR_MASK", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("ID_TIPO_INJ", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("INV_MASK", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("LEVEL_TIMER", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("MAP_MODE_MASK", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("MAX_VAL_CORR_H", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("MIN_DIFF_CORR", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("MIN_TIME_PPG", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("MINON_INJ_GAS", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("MON_ACQ_MAP_MASK", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("N_BOB", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("N_CIL", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("OBD_MASK", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("OBD_MON_MASK", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("OBD_NUM_ECU", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("OFFSET_MAP", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("PWM_OFF", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("PWM_ON", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("RISULTATOTARAT", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV0", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV1", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV2", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV3", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV4", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV5", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("STABILIT_CLIENT", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("TARAT_MASK", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("TBENZTARAT", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("TEMPO_ACQ", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("TGASTARAT", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("TMORTOINJGAS", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("VALDW_MASK", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("VALUP_MASK", EnumConstByte.UseValueFromLoadedFile);
                Dispaccio.Instance.Plist.Add("VALVETRONI_MASK", EnumConstByte.UseValueFromLoadedFile);

				for (i = 0; i < 57; i++)
				{
					Dispaccio.Instance.Plist.Add("COMP_PRESS_GAS_VAL_" + i.ToString(), EnumConstByte.UseValueFromLoadedFile);
					Dispaccio.Instance.Plist.Add("COMP_PRESS_GAS_PERC_" + i.ToString(), EnumConstByte.UseValueFromLoadedFile);
				}
				Dispaccio.Instance.Plist.Execute(true, true, true);

                // ricarico gli assi/mappe
                foreach (var actMap in Dispaccio.Instance.Maps)
                {
                    if (actMap.CommandWriteAxisX != null || actMap.CommandWriteAxisY != null)
                    {
                        Dispaccio.Instance.MotoreComunicazione.WriteAxis(actMap.CodMap);
                    }

                    if (actMap.CommandWrite != null)
                    {
                        Dispaccio.Instance.MotoreComunicazione.WriteMap(actMap.CodMap, true);
                    }
                }

                Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value = 0;

				Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=AutotuneSetAllSelections");

				Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT = 0;

				foreach (var _map in Dispaccio.Instance.Maps)
				{
					if (_map.LoopType == (int)EnumLoopType.ByRequest)
					{
						_map.LoopType = (int)EnumLoopType.None;
					}
				}
			}

			Sentry.SentrySdk.CaptureMessage("ECU autotune done", scope =>
			{
				// Set tags for quick filter on logs
				scope.SetTag("log.type", "ecu.atune.done");
				scope.SetTag("ecu.atune.step", lastStep.ToString());
				scope.SetTag("ecu.atune.adat", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNEADATSELECT.ToString());
				scope.SetTag("ecu.atune.error", errTune.ToString());
				scope.SetTag("ecu.atune.canc", Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.TUNECANCELLED.ToString());

			}, Sentry.SentryLevel.Info);

			IsAutotuning = false;
        }

        #endregion
    }
}
