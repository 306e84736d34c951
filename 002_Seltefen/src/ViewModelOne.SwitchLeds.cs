namespace Seltefen
{
    public partial class ViewModelOne : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The switch ("Giotto") LEDs: the palette and change mask, the LED parameters the _EX
        /// objects read their defaults from, and the _EX objects whose values Giotto sends. Plain
        /// auto-properties like the others: null until something assigns them.
        /// </summary>
        public Giotto Giotto { get; set; }
        public Parametro LED_COM_0 { get; set; }
        public Parametro LED_COM_1 { get; set; }
        public Parametro LED_COM_2 { get; set; }
        public Parametro LED_COM_3 { get; set; }
        public Parametro LED_COM_4 { get; set; }
        public Parametro LED_COM_5 { get; set; }
        public Parametro LED_COM_6 { get; set; }
        public Parametro LED_COM_BL { get; set; }
        public ParametroEx_LED_COM_0_EX LED_COM_0_EX { get; set; }
        public ParametroEx_LED_COM_1_EX LED_COM_1_EX { get; set; }
        public ParametroEx_LED_COM_2_EX LED_COM_2_EX { get; set; }
        public ParametroEx_LED_COM_3_EX LED_COM_3_EX { get; set; }
        public ParametroEx_LED_COM_4_EX LED_COM_4_EX { get; set; }
        public ParametroEx_LED_COM_5_EX LED_COM_5_EX { get; set; }
        public ParametroEx_LED_COM_6_EX LED_COM_6_EX { get; set; }
        public ParametroEx_LED_COM_BL_EX LED_COM_BL_EX { get; set; }
        public ParametroEx_LED_COM_PH_EX LED_COM_PH_EX { get; set; }
        public ParametroEx_LED_COM_BZ_EX LED_COM_BZ_EX { get; set; }

        /// <summary>
        /// Threshold and hysteresis of the analog max-power input, kept apart by their _EX pair.
        /// </summary>
        public Parametro MAXANALOGSOGLIA { get; set; }
        public Parametro MAXANALOGISTERESI { get; set; }
    }
}
