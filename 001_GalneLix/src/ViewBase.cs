using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Views the model common.
    /// </summary>
    public class ViewBase : UserControl, IRefresh
    {
        #region Construtor de la clase
        /// <summary>
        /// Initializes static members of the <see cref="ViewBase"/> class.
        /// </summary>
        static ViewBase()
        {
            // Theme styles are looked up under typeof(ViewBase), and derived views inherit this
            // key unless they override it.
            DefaultStyleKeyProperty.OverrideMetadata(
            typeof(ViewBase), new System.Windows.FrameworkPropertyMetadata(typeof(ViewBase)));
        }
        #endregion Construtor de la clase

        #region Metodos Publicos
        /// <summary>
        /// Metodo virtual para actualizar la vista.
        /// </summary>
        public virtual void Refresh()
        {
        }
        #endregion Metodos Publicos
    }
}
