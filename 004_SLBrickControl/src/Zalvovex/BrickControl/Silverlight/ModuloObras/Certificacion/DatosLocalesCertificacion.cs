using System;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    public class DatosLocalesCertificacion
    {
        private NodoMedicionCertificacion nodoPadre;

        /// <summary>
        /// The constructor goes through Clear so that a new instance and a reset one start from
        /// exactly the same defaults.
        /// </summary>
        public DatosLocalesCertificacion()
        {
            Clear();
        }

        /// <summary>
        /// Limpia el objeto de sus propiedades
        /// </summary>
        public void Clear()
        {
            // Obra and Presupuesto start as empty strings, not null, so string operations on them
            // do not need a null check.
            Obra = Presupuesto = string.Empty;
            Certificacion
                = CertificacionBase
                = 0;
            // DateTime.MinValue stands for "no date set", since DateTime cannot be null.
            MedicionCertificacionFecha
                = MedicionProduccionFecha
                = DateTime.MinValue;
            NodoRaiz
                = NodoPadre
                = null;
            // Clear assigns a new container instead of emptying the current one, so any code still
            // holding the old container keeps its nodes.
            ListaNodosMedicionCertificacion
                = new BusinessContainer<NodoMedicionCertificacion>();
            GridManagerCertificacion = null;
            // Clearing the saved value means an undo after a reset cannot restore a cell value
            // from an earlier edit.
            CellOldValue = null;
            // All five decimal-digit settings default to 2 until they are set to other values.
            DigitosPCosto 
                = DigitosPVenta 
                = DigitosCantidad 
                = 2;
            DigitosCalculoCosto 
                = DigitosCalculoVenta 
                = 2;
        }

        /// <summary>
        /// Obra de la certificación
        /// </summary>
        public string Obra { get; set; }

        /// <summary>
        /// Presupuesto de la certificación
        /// </summary>
        public string Presupuesto { get; set; }

        /// <summary>
        /// Número de la certificación
        /// </summary>
        public int Certificacion { get; set; }

        /// <summary>
        /// Número de la base de certificación
        /// </summary>
        public int CertificacionBase { get; set; }

        /// <summary>
        /// Fecha de la certificación
        /// </summary>
        public DateTime MedicionCertificacionFecha { get; set; }

        /// <summary>
        /// Fecha de la medición de producción
        /// </summary>
        public DateTime MedicionProduccionFecha { get; set; }


        /// <summary>
        /// Nodo raíz de certificación
        /// </summary>
        public NodoMedicionCertificacion NodoRaiz { get; set; }

        /// <summary>
        /// Nodo padre en el cual se está actuando
        /// </summary>
        public NodoMedicionCertificacion NodoPadre
        {
            get
            {
                return nodoPadre;
            }
            set
            {
                nodoPadre = value;
            }
        }

        /// <summary>
        /// BusinessContainer de nodos de medición de certificación con todo el árbol leído
        /// </summary>
        public BusinessContainer<NodoMedicionCertificacion> ListaNodosMedicionCertificacion { get; set; }

        /// <summary>
        /// El GridManager para los xamgrids de certificación
        /// </summary>
        public GridManager GridManagerCertificacion { get; set; }

        /// <summary>
        /// Si algo va mal cuando el usuario edite la celda, el valor antiguo para volver atrás
        /// </summary>
        public Object CellOldValue { get; set; }


        /// <summary>
        /// Número de decimales de los costes calculados
        /// </summary>
        public int DigitosCalculoCosto { get; set; }

        /// <summary>
        /// Número de decimales de los valores calculados
        /// </summary>
        public int DigitosCalculoVenta { get; set; }
        
        /// <summary>
        /// Número de decimales de las cantidades
        /// </summary>
        public int DigitosCantidad { get; set; }

        /// <summary>
        /// Número de decimales de los precios de costes
        /// </summary>
        public int DigitosPCosto { get; set; }

        /// <summary>
        /// Número de decimales de los precios de venta
        /// </summary>
        public int DigitosPVenta { get; set; }
    }
}
