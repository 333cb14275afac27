namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    /// <summary>
    /// Constantes de las pantallas del CRM.
    /// </summary>
    public static class GlobalConstants
    {
        /// <summary>
        /// Pantalla con la que se abre una pantalla del CRM (0: el listado, 1: la edición).
        /// </summary>
        public enum EntryScreenCRM
        {
            LIST = 0,
            EDIT = 1
        }
    }
}
