namespace Seltefen.Priv
{
    /// <summary>
    /// Dispositivo Bluetooth trovato dalla ricerca; Presente dice se l'ultima ricerca l'ha visto.
    /// </summary>
    public class DispositivoBT
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string MacAddress { get; set; }
        public bool Autenticated { get; set; }
        public bool Presente { get; set; }
    }
}
