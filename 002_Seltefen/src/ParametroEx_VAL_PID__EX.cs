namespace Seltefen
{
    /// <summary>
    /// Byte di dati (lettera 'A'..'D') della risposta OBD modo 01 per il PID indicato: mostra il
    /// Parametro VAL_PID_{pid in esadecimale}_{lettera}, per esempio (0x0C, 'A') legge VAL_PID_0C_A.
    /// </summary>
    public class ParametroEx_VAL_PID__EX : ParametroEx
    {
        int Pid;
        char ByteLetter;

        public ParametroEx_VAL_PID__EX(int pid, char byteLetter)
        {
            Pid = pid;
            ByteLetter = byteLetter;
            ParaNameList.Add("VAL_PID_" + Pid.ToString("X2") + "_" + ByteLetter.ToString());
            Init();
        }
    }
}
