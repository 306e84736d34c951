namespace Seltefen
{
    /// <summary>
    /// Maschera dei PID supportati: i 4 byte della risposta al PID firstPid (0, 32, ... 224), un
    /// bit per ciascuno dei 32 PID seguenti. Mostra il Parametro VAL_PID_{firstPid in esadecimale},
    /// per esempio 160 legge VAL_PID_A0.
    /// </summary>
    public class ParametroEx_VAL_PID_MASK__EX : ParametroEx
    {
        int FirstPid;

        public ParametroEx_VAL_PID_MASK__EX(int firstPid)
        {
            FirstPid = firstPid;
            ParaNameList.Add("VAL_PID_" + FirstPid.ToString("X2"));
            Init();
        }
    }
}
