/*
 * Builds, once per instance, a tree of PID descriptions from the two parameter tables held by
 * Dispaccio.Instance. PID numbers come from the simulator parameter names. For each PID, the
 * tester entries are grouped by their ValueByteName letters (A to D) into PIDByte objects.
 * SezionaPID splits a byte into bit fields, while UnisciPID merges a value that spans several
 * letters. Field position and width are read from the '0'/'1' text of each ValueMask. Results
 * accumulate in ListaDeiPid, and ElementiPID is scratch space reused for each PID.
 */
using Seltefen.Models;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Seltefen
{
    public class PIDs
    {
        List<Models.Parameter> listaPIDSim = new List<Models.Parameter>();
        List<PidParameter> listaPIDOBDTester = new List<PidParameter>();
        public List<PID> ListaDeiPid = new List<PID>();
        List<PIDByte> ElementiPID = new List<PIDByte>();
        /// <summary>
        /// LoadPIDs runs its body only while this is true and clears it first, so the constructor's
        /// call is the only load unless a caller sets it back. A later load appends to ListaDeiPid,
        /// which is never cleared here.
        /// </summary>
        public bool Flag = true;

        public PIDs()
        {
            LoadPIDs();
        }

        /// <summary>
        /// Recupera i PID contenuti sul database (TSIM -> StandardParameters, OBDTESTER --> PIDParameters)
        /// Elabora tutti i PID e li divide in sezioni.
        /// Raggruppa i PIDBits in PIDBytes e successivamente in PIDs.
        /// </summary>
        public void LoadPIDs()
        {
            if (Flag)
            {
                Flag = false;
                listaPIDSim = Dispaccio.Instance.ParameterList.Where(x => x.Name.Contains("VAL_PID_") && x.Type == 1).ToList();
                listaPIDOBDTester = Dispaccio.Instance.PidParameterList.ToList();
                List<byte> PIDtot = new List<byte>();
                // Collects PID numbers 0 to 255 whose two-digit upper-case hex form appears in
                // some parameter name. Every byte value is checked.
                for (int i = 0; i <= byte.MaxValue; i++)
                {
                    bool flag = false;
                    foreach (Models.Parameter p in listaPIDSim)
                    {
                        if (p.Name.Contains(Convert.ToString(i, 16).PadLeft(2, '0').ToUpper()))
                        {
                            flag = true;
                        }
                    }
                    if (flag) PIDtot.Add((byte)i);
                }
                for (int i = 0; i < PIDtot.Count; i++)
                {
                    // letterale is the byte letter being sought (0x0A prints as A, up to 0x0D as
                    // D). SizeCounter moves with it only when a merged name skips letters, so
                    // letterale minus SizeCounter counts the bytes emitted so far.
                    byte letterale = 0x0A;
                    byte SizeCounter = 0x0A;

                    PIDByte MasterByte = new PIDByte();
                    List<PidParameter> ListaBits = listaPIDOBDTester.Where(x => x.PID.Contains(Convert.ToString(PIDtot.ElementAt(i), 16).PadLeft(2, '0').ToUpper())).ToList();

                    if (ListaBits.Count > 1)
                    {
                        // Example: entries AB and C, Count 2. A has no exact match, but AB
                        // contains A, so it is merged and both counters skip to B. letterale then
                        // becomes C with difference 1. C matches exactly and is split. At D the
                        // difference is 2 and the loop ends with two bytes.
                        while (letterale - SizeCounter < ListaBits.Count && letterale <= 0xD)
                        {
                            List<PidParameter> BitOnSingleByte = ListaBits.Where(x => x.ValueByteName == Convert.ToString(letterale, 16).ToUpper()).ToList();
                            if (BitOnSingleByte != null && BitOnSingleByte.Count != 0)
                            {
                                MasterByte = SezionaPID(BitOnSingleByte);
                            }
                            else
                            {
                                // A longer name containing the letter, such as AB, is one value
                                // over several bytes; both counters skip the extra letters it
                                // covers.
                                BitOnSingleByte = ListaBits.Where(x => x.ValueByteName.Contains(Convert.ToString(letterale, 16).ToUpper())).ToList();
                                if (BitOnSingleByte != null && BitOnSingleByte.Count != 0)
                                {
                                    MasterByte = UnisciPID(BitOnSingleByte);
                                    letterale += (byte)(BitOnSingleByte.First().ValueByteName.Length - 1);
                                    SizeCounter += (byte)(BitOnSingleByte.First().ValueByteName.Length - 1);
                                }
                                else
                                {
                                    // Where() returns an empty list rather than null, so this
                                    // branch means no entry mentions the letter and the walk
                                    // stops.
                                    if (BitOnSingleByte.Count == 0) break;
                                    MessageBox.Show("PID_" + Convert.ToString(PIDtot.ElementAt(i), 16).PadLeft(2, '0').ToUpper() + "_" + Convert.ToString(letterale, 16).ToUpper() + " ha prodotto un errore critico. Non è stato possibile trovare il letterale che compone il parametro PID. È possibile continuare ad utilizzare il programma, ma il PID difettoso è considerato nullo. Contattare assistenza tecnica!", "Errore critico", MessageBoxButton.OK, MessageBoxImage.Hand);
                                }
                            }
                            ElementiPID.Add(MasterByte);
                            letterale += 0x01;
                        }
                        letterale = 0x0A;
                    }
                    else if (ListaBits.First().ValueByteName.Length > 1)
                    {
                        ElementiPID.Add(UnisciPID(ListaBits));
                    }
                    else
                    {
                        ElementiPID.Add(SezionaPID(ListaBits));
                    }

                    ListaDeiPid.Add(new PID
                    {
                        CodParameter = listaPIDSim.Where(x => x.Name.Contains(Convert.ToString(PIDtot.ElementAt(i), 16).PadLeft(2, '0').ToUpper())).First().CodParameter,
                        CodTranslation = listaPIDSim.Where(x => x.Name.Contains(Convert.ToString(PIDtot.ElementAt(i), 16).PadLeft(2, '0').ToUpper())).First().CodTranslation,
                        Name = Convert.ToString(PIDtot.ElementAt(i), 16).PadLeft(2, '0').ToUpper(),
                        ListaDeiByte = ElementiPID.ToList()
                    });

                    // The PID added above holds its own copy made by ToList, so clearing the
                    // shared scratch list does not empty it.
                    ElementiPID.Clear();
                }
            }
        }

        /// <summary>
        /// Prende un insieme di PIDBits e li aggrega in un byte
        /// </summary>
        /// <param name="elencoBit">Insieme di PID da cui comporre il byte</param>
        /// <returns></returns>
        private PIDByte UnisciPID(List<PidParameter> elencoBit)
        {
            // Only the first entry is used. For a name such as AB, the byte Size is minus the
            // letter count (-2), and the single field is 8 bits per letter wide (16).
            PIDByte PidByte = new PIDByte();
            List<PIDBit> bits = new List<PIDBit>();
            bool Partizionato = false;
            sbyte Size = -2;
            string ValueByteName = string.Empty;

            ValueByteName = elencoBit.First().ValueByteName;
            Size = (sbyte)(-ValueByteName.Length);

            bits.Add(new PIDBit
            {
                Size = (byte)(8 * ValueByteName.Length),
                Position = (byte)(Size - 1),
                ValueMask = elencoBit.First().ValueMask,
                CodTranslation = elencoBit.First().CodTranslation,
                ConversionModel = elencoBit.First().ConversionMode,
                ConversionParam1 = elencoBit.First().ConversionParam1,
                ConversionParam2 = elencoBit.First().ConversionParam2,
                Format = elencoBit.First().Format,
                MeasureUnit = elencoBit.First().MeasureUnit
            });

            PidByte.Partizionato = Partizionato;
            PidByte.Size = Size;
            PidByte.ValueByteName = ValueByteName;
            PidByte.Bit = bits.ToList();
            return PidByte;
        }

        private PIDByte SezionaPID(List<PidParameter> elencoBit)
        {
            // For one entry, Size is 1 and Partizionato false. With several entries, Size is the
            // entry count and Partizionato true. ValueByteName takes the last entry's name, and
            // fields are ordered from highest Position down.
            PIDByte PidByte = new PIDByte();
            List<PIDBit> bits = new List<PIDBit>();
            bool Partizionato = false;
            sbyte Size = 1;
            string ValueByteName = string.Empty;

            if (elencoBit.Count > 1)
            {
                Partizionato = true;
                Size = (sbyte)elencoBit.Count;
            }

            foreach (PidParameter pidpar in elencoBit)
            {
                byte Position = CalcolaPosizione(pidpar.ValueMask);
                byte ValueMask = CalcolaValueMask(pidpar.ValueMask);
                ValueByteName = pidpar.ValueByteName;
                bits.Add(new PIDBit
                {
                    Position = Position,
                    Size = ValueMask,
                    ValueMask = pidpar.ValueMask,
                    CodTranslation = pidpar.CodTranslation,
                    ConversionModel = pidpar.ConversionMode,
                    ConversionParam1 = pidpar.ConversionParam1,
                    ConversionParam2 = pidpar.ConversionParam2,
                    Format = pidpar.Format,
                    MeasureUnit = pidpar.MeasureUnit
                });
            }

            PidByte.Partizionato = Partizionato;
            PidByte.Size = Size;
            PidByte.ValueByteName = ValueByteName;
            PidByte.Bit = bits.OrderByDescending(x => x.Position).ToList();
            return PidByte;
        }

        private byte CalcolaPosizione(string ValueMask)
        {
            // Returns the left-counted index of the last '1' among characters 7 down to 1, or 0 if
            // none; the mask needs at least 8 characters. Example: 00110000 finds '1' at index 3.
            char[] charArray = ValueMask.ToCharArray();
            byte m = 7;
            for (; m > 0; m--)
            {
                if (charArray[m] == '1')
                {
                    break;
                }
            }
            return m;
        }
        
        private byte CalcolaValueMask(string ValueMask)
        {
            // Field width is the count of '1' characters in the whole mask: 00110000 gives 2, an
            // all-zero mask 0.
            char[] charArray = ValueMask.ToCharArray();

            byte m = 0;
            for (int i = 0; i < charArray.Length; i++)
            {
                if (charArray[i] == '1')
                {
                    m++;
                }
            }
            return m;
        }
    }
}
