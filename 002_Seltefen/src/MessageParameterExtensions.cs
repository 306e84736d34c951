namespace Seltefen
{
    /// <summary>
    /// Exist() e' chiamato anche su un risultato nullo di GetMessageParameter, quindi e' un
    /// metodo di estensione: null vuol dire che il parametro non c'e'.
    /// </summary>
    public static class MessageParameterExtensions
    {
        public static bool Exist(this Models.MessageParameter mp)
        {
            return mp != null;
        }
    }
}
