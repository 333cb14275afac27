using System;
using System.Collections.Generic;

namespace Zalvovex.BrickControl.ViewModel
{
    /// <summary>
    /// Comunica a los viewmodel, De modo que no existan referencias cruzadas.
    /// </summary>
    public sealed class MediatorViewModel
    {
        #region Attributes
        /// <summary>
        /// Sole instance. The private constructor below keeps every viewmodel on this one shared
        /// registry.
        /// </summary>
        public static readonly MediatorViewModel Instance = new MediatorViewModel();
        private volatile object locker = new object();
        private MultiDictionary<String, Action<object>> internalList = new MultiDictionary<string, Action<object>>();
        #endregion

        private MediatorViewModel(){ }
        
        /// <summary>
        /// Cada vez que se registra un nuevo Callback asociado a un mensaje. Este se guarda en una Colección;
        /// Cuando se notifique un nuevo mensaje a los colegas, entonces se ejecutan todos los callback que posean dicho mensaje;
        /// </summary>
        /// <param name="callback">Delegado que se invoca cuando algún mensaje generado por algun otro colega, corresponde a este mensaje</param>
        public void Register(Action<object> callback, string message)
        {
            // Duplicates are kept, so registering the same callback twice for a message makes it
            // run twice per notification. A null message throws, because Dictionary keys cannot be
            // null.
            internalList.AddValue(message, callback);
        }

        /// <summary>
        /// Notifica a todos los colegas registrados, que algo se ha modificado, invoca los callbacks registrados con el mensaje.
        /// </summary>
        /// <param name="message">Mensaje relacioando a los dueños de este mensaje, todos aquellos que están registrados con éste mensaje, se ejecutan.</param>
        /// <param name="args">Los parámetros requeridos en la ejecución.</param>
        public void NotifyColleagues(string message, object args)
        {
            // Keys compare ordinally and case-sensitively, so the message must match the
            // registered string exactly. An unknown message does nothing.
            if (internalList.ContainsKey(message)) {
                List<Action<object>> colleagues = internalList[message];
                // Callbacks run in registration order, synchronously on the caller's thread. A
                // callback must not register or unregister on the same message during this loop,
                // because changing a List while enumerating it throws.
                foreach (Action<object> c in colleagues) {
                    c(args);
                }
            }
        }

        /// <summary>
        /// Deja de recibir notificaciones, en la ejecución de los métodos de los viewmodel.
        /// </summary>
        public void UnRegister(Action<object> callback, string message)
        {
            // Removes one occurrence only. Once a message has no callbacks left, its key is
            // dropped.
            internalList.RemoveValue(message, callback);
        }
    }

    /// <summary>
    /// Message names shared by senders and receivers. Each value equals its constant name.
    /// </summary>
    public class MediatorViewModelMessages
    {
        //Mapeo
        public const string BusquedaEmpresa = "BusquedaEmpresa";
        public const string BusquedaObra = "BusquedaObra";
        public const string BusquedaCapitulo = "BusquedaCapitulo";
        public const string BusquedaDescompuesto = "BusquedaDescompuesto";
        public const string BusquedaUnitario = "BusquedaUnitario";
        public const string BusquedaRol = "BusquedaRol";
        public const string BusquedaMoneda = "BusquedaMoneda";
        public const string BusquedaTipoPresupuesto = "BusquedaTipoPresupuesto";
        //Descompuestos
        public const string BusquedaMaestroPrecios = "BusquedaMaestroPrecios";
        public const string BusquedaPais = "BusquedaPais";
        public const string BusquedaCPostal = "BusquedaCPostal";
        //Produccion
        public const string BusquedaTrabajador = "BusquedaTrabajador";
        //Avance de Obra
        public const string BusquedaAvanceDeObra = "BusquedaAvanceDeObra";
        //Avance de Obra - Fin
        public const string AbrirPresupuesto = "AbrirPresupuesto";
        public const string BusquedaDescompuestosPresupuesto = "BusquedaDescompuestosPresupuesto";
        public const string BusquedaUnitariosPresupuesto = "BusquedaUnitariosPresupuesto";
        public const string PartesDeTrabajador = "PartesDeTrabajador";
        public const string GrillaPartesDeTrabajador = "GrillaPartesDeTrabajador";
        //Finanzas
        public const string ImputacionObra = "ImputacionObra";
        public const string ImputacionGastoPersonal = "ImputacionGastoPersonal";
        //Documentos y Asientos
        public const string TiposDocumentosCartera = "TiposDocumentosCartera";

        public const string AbrirAvanceDeObra = "AbrirAvanceDeObra";

        public const string Load_WebProductos = "Load_WebProductos";

        public const string loadPermisosByRol = "loadPermisosByRol";

        public const string Empresa_Info_Clave = "Empresa_Info_Clave";

        public const string Show_Storyboard_1 = "Show_Storyboard_1";
        public const string Show_Storyboard_2 = "Show_Storyboard_2";
    }
}
