using System;
using System.Linq;
using System.Collections.Generic;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras
{
    /// <summary>
    /// Esta clase sirve para mediar entre controles y permitir que uno se comunique con otro sin conocer los detalles del
    /// otro, solo los que están en común.
    /// El patrón completo requiere de un notificador, que en este caso será cualquier control.
    /// También contempla un BaseColleague, que en este caso sería el ViewModel o el UserControl, .
    /// </summary>
    public sealed class ObrasMediator
    {
        #region Atributos
        private static volatile ObrasMediator instance;
        private static object syncRoot = new Object();

        String sObraOrigen = string.Empty;
        String sObraDestino = string.Empty;

        #endregion

        #region Constructores

        /// <summary>
        /// Constructor privado que implementa el patrón singleton.
        /// </summary>
        private ObrasMediator()
        {
            this.Nodos2Copy = new List<Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.NodoPresupuesto>();
        }

        /// <summary>
        /// Propiedad que implementa el patrón singleton.
        /// </summary>
        public static ObrasMediator Instance
        {
            get 
            {
                if (instance == null) 
                {
                    lock (syncRoot) 
                    {
                        if (instance == null) 
                            instance = new ObrasMediator();
                    }
                }

                return instance;
            }
        }
        #endregion

        #region Propiedades

        public List<Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.NodoPresupuesto> Nodos2Copy { get; set; }

        #endregion

        #region Métodos
        /// <summary>
        /// Este método sirve para comprobar, en el padre o superior de un nodo, si hay alguna rama copiada.
        /// </summary>
        public bool puedoPegar()
        {
            return this.Nodos2Copy.Count > 0;
        }

        /// <summary>
        /// Este método sirve para comprobar si hay copiado un único descompuesto o unitario.
        /// </summary>
        public bool puedoPegarComo()
        {
            return (this.Nodos2Copy.Count == 1 && (this.Nodos2Copy[0].Elemento is Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.Descompuesto || 
                                                  this.Nodos2Copy[0].Elemento is Zalvovex.Renrerix.Core.PresupuestosObra.Precios.DescompuestoPrecios ||
                                                  this.Nodos2Copy[0].Elemento is Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.Unitario ||
                                                  this.Nodos2Copy[0].Elemento is Zalvovex.Renrerix.Core.PresupuestosObra.Precios.UnitarioPrecios));
        }

        public bool habilitarPegarSinDescomposicion(Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.NodoPresupuesto nodoPresupuesto)
        {
            Boolean retorno = false;

            if (this.Nodos2Copy.Count > 0)
            {
                if (nodoPresupuesto.Obra != this.Nodos2Copy[0].Obra || nodoPresupuesto.Presupuesto != this.Nodos2Copy[0].Presupuesto)
                {
                    if (this.Nodos2Copy.All(nodo => nodo.Padre.Elemento is Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.Capitulo) ||
                        this.Nodos2Copy.All(nodo => nodo.Padre.Elemento is Zalvovex.Renrerix.Core.PresupuestosObra.Precios.NivelPrecios))
                    {
                        retorno = true;
                    }
                }
            }

            return retorno;
        }

        public bool puedoPegarCapituloConParametros(Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.NodoPresupuesto nodoDestino)
        {
            Boolean retorno = false;

            if ((nodoDestino != null) && 
                (this.Nodos2Copy.Count == 1 && this.Nodos2Copy.First().Elemento is Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.Capitulo) && 
                (nodoDestino.Obra == this.Nodos2Copy[0].Obra && nodoDestino.Presupuesto == this.Nodos2Copy[0].Presupuesto) &&
                (nodoDestino.Padre.Elemento is Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.Capitulo && nodoDestino.Padre.Codigo == this.Nodos2Copy[0].Padre.Codigo))
            {
                retorno = true;
            }

            return retorno;
        }

        /// <summary>
        /// Este método reúne todos los nodos que se seleccionan para ser copiados.
        /// Cada vez que se copia la colección se resetea.
        /// </summary>
        /// <param name="nodos"></param>
        public void copiar(Zalvovex.Renrerix.Core.BusinessContainer<Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.NodoPresupuesto> nodos)
        {
            this.Nodos2Copy.Clear();

            foreach (Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.NodoPresupuesto nodo in nodos)
            {
                this.Nodos2Copy.Add(nodo);
            }
        }

        #endregion
   }
}
