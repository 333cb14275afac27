using System;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;

namespace Zalvovex.BrickControl.Presentation.Util {
    /// <summary>
    /// Singleton Pantalla.
    /// </summary>
    public class ContenedorPantallasManager {
        private static IContenedorPantallas _contenedor;

        public static void init() {
            _contenedor = new UcDocking();
        }

        /// <summary>
        /// Agrega una pantalla
        /// </summary>
        /// <param name="pantalla"></param>
        /// <param name="key"></param>
        /// <param name="title"></param>
        public static void addPantalla(IUserControlManager pantalla, string key, string title) {
            try {
                _contenedor.addPantalla(pantalla, key, title);
            }
            catch (Exception ex) {
                throw ex;
            }
        }

        public static void setTituloPantalla(string text, string screenID) {
            try {
                _contenedor.setTituloPantalla(text, screenID);
            }
            catch (Exception ex) {
                throw ex;
            }
        }

        public static void setTooltipPantalla(string text, string screenID) {
            try {
                _contenedor.setTooltipPantalla(text, screenID);
            }
            catch (Exception ex) {
                throw ex;
            }
        }

        public static void addUserControlOnCallback(IUserControlManager iControl) { }

        /// <summary>
        /// Cerrar una pantalla
        /// </summary>
        /// <param name="screenID"></param>
        public static void cerrarPantalla(string screenID) {
            try {
                _contenedor.cerrarPantalla(screenID);
            }
            catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// Retorna el contenedor de pantallas (ya sea dock o tabs).
        /// </summary>
        /// <returns></returns>
        public static IContenedorPantallas getContenedor() {
            return _contenedor;
        }

        // Esta función es utilizada para obtener la cantidad de pantallas que se encuentran activas
        public static int getCantPantallas() {
            try {
                return _contenedor.cantPantallas();
            }
            catch (Exception ex) {
                throw ex;
            }
        }
    }
}
