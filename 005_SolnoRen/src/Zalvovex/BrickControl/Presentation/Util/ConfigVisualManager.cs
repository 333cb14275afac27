namespace Zalvovex.BrickControl.Presentation.Util
{
    /// <summary>
    /// Process-wide static selections shared by every screen. Each property stays null until
    /// something assigns it, so readers must check before use.
    /// </summary>
    public class ConfigVisualManager
    {
        /// <summary>
        /// Guarda los efectos que tendrán las animaciones principales de la aplicación
        /// </summary>
        public static TileEffects AnimacionPrincipal { get; set; }

        /// <summary>
        /// Guarda los efectos que tendrán las animaciones secundarias de la aplicación
        /// </summary>
        public static TileEffects AnimacionSecundaria { get; set; }

        /// <summary>
        /// Guarda el tiempo que dura la animación principal de la aplicación
        /// </summary>
        public static TransitionTimes TiempoAnimacionPrincipal { get; set; }

        /// <summary>
        /// Guarda el tiempo que dura la animación secundaria de la aplicación
        /// </summary>
        public static TransitionTimes TiempoAnimacionSecundaria { get; set; }


        /// <summary>
        /// Guarda los efectos que tendrán las animaciones de transición en los componentes UCDesktopListEdit
        /// </summary>
        public static TransitionEffects AnimacionListaEdicion { get; set; }

        /// <summary>
        /// Guarda los efectos que tendrán las animaciones de transición en los componentes UCEdition
        /// </summary>
        public static TransitionEffects AnimacionEdicion { get; set; }

        /// <summary>
        /// Guarda el Tiempo que dura la animación de transición en los componentes UCDesktopListEdit
        /// </summary>
        public static TransitionTimes TiempoAnimacionListaEdicion { get; set; }

        /// <summary>
        /// Guarda el Tiempo que dura la animación de transición en los componentes UCEdition
        /// </summary>
        public static TransitionTimes TiempoAnimacionEdicion { get; set; }

        /// <summary>
        /// Holds one entry of the TiposDeMenu list, such as the Outlook, classic, Ribbon or random
        /// menu.
        /// </summary>
        public static TiposDeMenu MenuActivo { get; set; }
        
        
    }
}
