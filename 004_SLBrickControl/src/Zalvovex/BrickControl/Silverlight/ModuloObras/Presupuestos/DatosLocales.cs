/*
 * Holds the shared state of the budget screens: the current work and budget codes, the selected
 * and root budget nodes, the lists and grid managers that show them, and decimal digit counts. The
 * constructor calls Clear, so a new instance starts with empty codes, null selections, empty lists
 * and every digit count at 2.
 */
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using System;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public class DatosLocales
    {
        //propiedades de datos "globales"
        public string CodigoObra { get; set; }
        public string CodigoPresupuesto { get; set; }
        public string CodigoBaseDatosPreciosEnProyecto { get; set; }

        public int CodigoTipoProyecto { get; set; }

        //propiedades de estructura presupuesto y navegacion
        public NodoPresupuesto NodoRaiz { get; set; }
        public ObraBCtl ProyectoSelected { get; set; }
        public PresupuestoBCtl PresupuestoSelected { get; set; }
        public NodoPresupuesto NodoSelected { get; set; }

        //Última UnidadObra navegada (ya que los NodoPresupuesto de Capítulo no deben permitir inserciones) 
        private NodoPresupuesto objUlitmaUnidadObra;
        /// <summary>
        /// The setter keeps a node only when its element is a Descompuesto whose Tipo is "1", and
        /// forgets it when a Capitulo is set; any other element leaves the previous node in place.
        /// A null value throws on value.Elemento before either check.
        /// </summary>
        public NodoPresupuesto UltimoUnidadObraNavegada
        {
            get { return objUlitmaUnidadObra; }
            set
            {
                if (value.Elemento is Descompuesto && ((Descompuesto)value.Elemento).Tipo == "1")
                    objUlitmaUnidadObra = value;
                else if (value.Elemento is Capitulo)
                    objUlitmaUnidadObra = null;
            }
        }

        //Colecciones de mediciones y presupuestos
        public BusinessContainer<ObraBCtl> ListaProyectos { get; set; }
        public BusinessContainer<PresupuestoBCtl> ListaPresupuestos { get; set; }
        public BusinessContainer<NodoPresupuesto> ListaNodosPresupuesto { get; set; }

        //Navegadores (grids)
        public GridManager GridManagerProyectos { get; set; }
        public GridManager GridManagerPresupuestos { get; set; }
        public GridManager GridManagerNodosPresupuesto { get; set; }

        //CellValue
        public Object CellOldValue { get; set; }

        //Digitos 
        public Int32 DigitosCalculoCosto { get; set; }
        public Int32 DigitosCalculoVenta { get; set; }
        public Int32 DigitosCantidad { get; set; }
        public Int32 DigitosPCosto { get; set; }
        public Int32 DigitosPVenta { get; set; }

        //Métodos           
        public DatosLocales()
        {
            Clear();
        }

        /// <summary>
        /// Resets to the same state a new instance has. GridManagerProyectos and
        /// GridManagerPresupuestos are left as they are, while the node grid manager is set to
        /// null.
        /// </summary>
        public void Clear()
        {
            CodigoObra = CodigoPresupuesto = CodigoBaseDatosPreciosEnProyecto = String.Empty;

            CodigoTipoProyecto = 0;

            GridManagerNodosPresupuesto = null;

            NodoSelected =  NodoRaiz = null;

            ProyectoSelected = null;
            PresupuestoSelected = null;
            
            // The backing field is cleared directly because the property setter cannot take null.
            objUlitmaUnidadObra = null;
            CellOldValue = null;

            DigitosPCosto = DigitosPVenta = DigitosCantidad = DigitosCalculoVenta = DigitosCalculoCosto = 2;

            // Fresh empty containers instead of null, so code that uses the lists after Clear can
            // iterate them without a null check.
            ListaNodosPresupuesto = new BusinessContainer<NodoPresupuesto>();
            ListaProyectos = new BusinessContainer<ObraBCtl>();
            ListaPresupuestos = new BusinessContainer<PresupuestoBCtl>();
            
        }
    }
}
