namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Bases_de_Precios
{
    using Zalvovex.BrickControl.Presentation.GridManager;
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Core.Comunes;
    using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
    using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;

    public class DatosLocales
    {
        private NodoPresupuesto objUlitmaUnidadObra;
        private NodoPresupuesto nodoPadre;

        public DatosLocales()
        {
            // The constructor reuses Clear, so a new instance starts in the same state as a
            // cleared one.
            this.Clear();
        }

        /// <summary>
        /// NodoMaestro is not reset here and keeps its value across Clear.
        /// </summary>
        public void Clear()
        {
            this.GridManagerMaestros = null;
            this.GridManagerNodosPresupuesto = null;

            this.NodoPadre=
            this.NodoRaiz= null;

            this.objUlitmaUnidadObra = null;
            
            //Variables locales de la Presentación
            this.CellOldValue = null;

            // Chained assignment sets all five digit counts to 2.
            this.DigitosCantidad =
            this.DigitosCalculoCosto =
            this.DigitosCalculoVenta =
            this.DigitosPCosto =
            this.DigitosPVenta = 2;

            // New containers are created rather than emptied, so references held elsewhere keep
            // the old items.
            this.ListaMaestros = new BusinessContainer<MaestroPrecios>();
            this.ListaNodosPresupuesto = new BusinessContainer<NodoPresupuesto>();

            this.MonedaBBDD = null;
        }

        public MaestroPrecios NodoMaestro { get; set; }

        public NodoPresupuesto  NodoRaiz { get; set; }


        public NodoPresupuesto NodoPadre 
        {
            get { return nodoPadre; }
            set { nodoPadre = value; }
        }


        
        /// <summary>
        /// Almacena el último objeto navegado y si esde tpo 1 o es un capitulo y si estamos en otro tipo, retorna el ultimo.
        /// </summary>
        public NodoPresupuesto UltimoUnidadObraNavegada
        {
            get { return objUlitmaUnidadObra; }
            // The setter reads value.Elemento, so value must not be null.
            set
            {
                // Only a Descompuesto whose Tipo is "1" is stored and a Capitulo resets the value
                // to null. Any other element leaves the previous value, so the getter keeps
                // returning the last such unit.
                if (value.Elemento is Descompuesto && (value.Elemento as Descompuesto).Tipo == "1")
                {
                    objUlitmaUnidadObra = value;
                }
                else if (value.Elemento is Capitulo)
                {
                    objUlitmaUnidadObra = null;
                }
            }
        }


        #region Guarda la referencia del maestro de precios
        /// <summary>
        /// Lista o Contenedor con todos los objetos "MaestroPrecios" (Coleccion de capitulos y unidades de obras )
        /// </summary>
        public BusinessContainer<MaestroPrecios> ListaMaestros { get; set; }
        #endregion

        #region Guarda la referencia de los nodos del presupuesto actual
        /// <summary>
        /// Lista o Contenedor con todos los objetos "NodoPresupuesto"  (Vienen siendo lineas del presupuesto de forma jerarquica. Cada una apunta a un capitulo o a una unidad de la BBDD Maestro)
        /// </summary>
        public BusinessContainer<NodoPresupuesto> ListaNodosPresupuesto { get; set; }

        #endregion

        #region Guarda las referencias los Grid Managers
        public GridManager GridManagerMaestros { get; set; }
        public GridManager GridManagerNodosPresupuesto { get; set; }
        #endregion

        #region Guarda el valor de la celda que ha iniciado la edicion
        public object CellOldValue { get; set; }
        #endregion

        #region Propiedades Variables de la Presentación

        public int DigitosCalculoCosto { get; set; }
        public int DigitosCalculoVenta { get; set; }
        public int DigitosCantidad { get; set; }
        public int DigitosPCosto { get; set; }
        public int DigitosPVenta { get; set; }

        public Moneda MonedaBBDD { get; set; }
        #endregion

    }
}
