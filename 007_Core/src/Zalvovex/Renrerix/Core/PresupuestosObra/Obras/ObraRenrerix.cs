/*
 * Extends the Obra entity with fields for expense and sales accounts, retention return date,
 * measurement increase percentage, minimum units to certify, partial measurement breakdown and
 * warehouse. Each setter stores the value and reports a Modified change through
 * ChangePersistenceState only when the new value differs from the stored one. The default
 * constructor gives these fields neutral starting values. The long constructor passes the shared
 * data to the Obra base constructor and writes the extra fields straight into their backing
 * fields. Copy goes through the setters instead, so a copied object records its changes.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Obras
{
    /// <summary>
    /// Entidad Renrerix OBRAS.
    /// </summary>
    /// 
    [DataContract]
    public class ObraRenrerix : Obra
    {
        // Privates.
        private string cuentaGastos;
        /// <summary>
        /// Set to DateUtil.MinValue by the default constructor rather than left at
        /// default(DateTime).
        /// </summary>
        private DateTime devolucionRetenciones;
        private string codigoCuentaVenta;
        /// <summary>
        /// Both decimals start at zero in the default constructor.
        /// </summary>
        private decimal porcIncrMediciones;
        private decimal minimoUnidadesCertificar;
        private string desgloceMediciones;
        private string almacen;

        #region "Campos y Propiedades"

        //Inicio Código Generado Evil.
        // CUENTAGASTOS: CUENTA CONTABLE GASTOS 
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        [DataMember]
        public string CuentaGastos
        {
            get { return this.cuentaGastos; }
            set
            {
                // String inequality compares text, not references. Assigning an equal string such
                // as "6000" over "6000" leaves the persistence state untouched, and null versus
                // empty string counts as a change.
                if (this.cuentaGastos != value)
                {
                    this.cuentaGastos = value;
                    // Runs only after the field holds the new value, so anything reacting to the
                    // Modified notification reads the updated account.
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CuentaGastos");
                }
            }
        }

        // VENTACUENTACONTABLE: Código de Cuenta de Ingresos - Ventas 
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        [DataMember]
        public string CodigoCuentaVenta
        {
            get { return this.codigoCuentaVenta; }
            set
            {
                // Same guard as CuentaGastos: no Modified change when the incoming text equals the
                // stored one.
                if (this.codigoCuentaVenta != value)
                {
                    this.codigoCuentaVenta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoCuentaVenta");
                }
            }
        }

        // ObrFTRet, PREVISIONFONDOS
        [DataMember]
        public DateTime DevolucionRetenciones
        {
            get { return this.devolucionRetenciones; }
            set
            {
                // DateTime inequality compares ticks only. Two dates that differ only in Kind
                // count as equal and do not mark the object Modified.
                if (this.devolucionRetenciones != value)
                {
                    this.devolucionRetenciones = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DevolucionRetenciones");
                }
            }
        }

        // ObrPIng, PORCINCREMENTO
        [ValidateMaxLength(6, "El largo no puede superar 6 dígitos.")]
        [DataMember]
        public decimal PorcIncrMediciones
        {
            get { return this.porcIncrMediciones; }
            set
            {
                // Decimal comparison ignores scale. Setting 5.00m over a stored 5.0m is equal, so
                // it neither stores the new representation nor flags a change.
                if (this.porcIncrMediciones != value)
                {
                    this.porcIncrMediciones = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PorcIncrMediciones");
                }
            }
        }

        // ObrMinCer, MINIMOUNIDADESCERTIFICAR	
        [ValidateMaxLength(12, "El largo no puede superar 12 dígitos.")]
        [DataMember]
        public decimal MinimoUnidadesCertificar
        {
            get { return this.minimoUnidadesCertificar; }
            set
            {
                // Same value-equality guard as PorcIncrMediciones, so an equal amount with a
                // different scale keeps the old value.
                if (this.minimoUnidadesCertificar != value)
                {
                    this.minimoUnidadesCertificar = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MinimoUnidadesCertificar");
                }
            }
        }

        // ObrDesMed, DESGLOSE PARCIAL DE MEDICIONES
        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        [DataMember]
        public string DesgloceMediciones
        {
            get { return this.desgloceMediciones; }
            set
            {
                // Only a differing string replaces the stored breakdown code and records the
                // Modified change.
                if (this.desgloceMediciones != value)
                {
                    this.desgloceMediciones = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DesgloceMediciones");
                }
            }
        }

        // Almacen 
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [DataMember]
        public string Almacen
        {
            get { return this.almacen; }
            set
            {
                // Only a differing string replaces the stored warehouse code and records the
                // Modified change.
                if (this.almacen != value)
                {
                    this.almacen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Almacen");
                }
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ObraRenrerix()
            : base()
        {
            // The fields are written directly rather than through the properties, so building a
            // new object reports no Modified changes for them.
            this.cuentaGastos = string.Empty;
            // formaPagoRetencion is inherited. This class has no declaration for it but
            // initialises it alongside its own fields.
            this.formaPagoRetencion = string.Empty;
            // DateUtil.MinValue serves as the empty date for this entity.
            this.devolucionRetenciones = DateUtil.MinValue;
            this.porcIncrMediciones = 0;
            this.minimoUnidadesCertificar = 0;
            this.desgloceMediciones = string.Empty;
            this.almacen = string.Empty;
        }

        /// <summary>
        /// Overload Long Constructor
        /// Done to avoid the database edition from the Business layer.
        /// </summary>
        /// <param name="codigo"></param>
        /// <param name="codigoBD"></param>
        /// <param name="empresa"></param>
        /// <param name="descripcion"></param>
        /// <param name="codigoPostal"></param>
        /// <param name="telefono"></param>
        /// <param name="fax"></param>
        /// <param name="eMail"></param>
        /// <param name="costoBC3Pasado"></param>
        /// <param name="ventaBC3Pasado"></param>
        /// <param name="numeroLineas"></param>
        /// <param name="fechaAlta"></param>
        /// <param name="finPrevisto"></param>
        /// <param name="finReal"></param>
        /// <param name="numeroNiveles"></param>
        /// <param name="lineasNumeroNiveles"></param>
        /// <param name="tipoParteTrabajo"></param>
        /// <param name="codigoClientes"></param>
        /// <param name="codigoDelegacion"></param>
        /// <param name="codigoFormaPago"></param>
        /// <param name="porcentGtosGrales"></param>
        /// <param name="porcentGtosFinanc"></param>
        /// <param name="cuentaGastos"></param>
        /// <param name="capitulosCreados"></param>
        /// <param name="tipoIVA"></param>
        /// <param name="formaPagoRetencion"></param>
        /// <param name="obrEnt"></param>
        /// <param name="codigoCuentaVenta"></param>
        /// <param name="numeroContrato"></param>
        /// <param name="jefeObra"></param>
        /// <param name="ayudante"></param>
        /// <param name="jefeProduccion"></param>
        /// <param name="administrativo"></param>
        /// <param name="segurosSociales"></param>
        /// <param name="certificadoSeguroSocial"></param>
        /// <param name="certificadoHacienda"></param>
        /// <param name="relMensualTrabajador"></param>
        /// <param name="certHaberesONominas"></param>
        /// <param name="cierreMedicionAlDia"></param>
        /// <param name="entregaFacturasAntesDia"></param>
        /// <param name="devolucionRetenciones"></param>
        /// <param name="porcIncrMediciones"></param>
        /// <param name="ultimaLineaDocumentos"></param>
        /// <param name="minimoUnidadesCertificar"></param>
        /// <param name="entradaMedicCertific"></param>
        /// <param name="fechaAdjudicacion"></param>
        /// <param name="finObra"></param>
        /// <param name="fechaRechazo"></param>
        /// <param name="tecnico"></param>
        /// <param name="delegacionCliente"></param>
        /// <param name="desgloceMediciones"></param>
        /// <param name="modelosInformes"></param>
        /// <param name="relacionPtos"></param>
        /// <param name="obrUniNL"></param>
        /// <param name="obrUNL"></param>
        /// <param name="almacen"></param>
        /// <param name="serieFacturaExceso"></param>
        /// <param name="serieFacturaReformado"></param>
        /// <param name="tipoCertificacion"></param>
        /// <param name="empresaFacturaReformado"></param>
        /// <param name="numeracionFacturas"></param>
        /// <param name="googleId"></param>
        /// <param name="cuentaIngresos"></param>
        public ObraRenrerix(string codigo, string codigoBD, string empresa, string descripcion, string direccion, int codigoPostal, string telefono,
                    string fax, string eMail, bool costoBC3Pasado, bool ventaBC3Pasado, int numeroLineas, DateTime fechaAlta,
                    DateTime finPrevisto, DateTime finReal, int numeroNiveles, int lineasNumeroNiveles, string tipoParteTrabajo,
                    int codigoClientes, int codigoDelegacion, string codigoFormaPago, decimal porcentGtosGrales, decimal porcentGtosFinanc,
                    string cuentaGastos, string nivelCosto, bool capitulosCreados, string tipoIVA, string formaPagoRetencion, string obrEnt,
                    string codigoCuentaVenta, string numeroContrato, string jefeObra, string ayudante, string jefeProduccion, string administrativo,
                    bool segurosSociales, bool certificadoSeguroSocial, bool certificadoHacienda, bool relMensualTrabajador,
                    bool certHaberesONominas, int cierreMedicionAlDia, int entregaFacturasAntesDia, DateTime devolucionRetenciones,
                    decimal porcIncrMediciones, int ultimaLineaDocumentos, decimal minimoUnidadesCertificar,
                    bool entradaMedicCertific, DateTime fechaAdjudicacion, DateTime finObra, DateTime fechaRechazo, string tecnico,
                    string delegacionCliente, string desgloceMediciones, string modelosInformes, string relacionPtos, int obrUniNL, int obrUNL,
                    string almacen, string serieFacturaExceso, string serieFacturaReformado, string tipoCertificacion,
                    string empresaFacturaReformado, string numeracionFacturas, string googleId, string cuentaIngresos,
                    bool certificarPorAcumulacion, int idTipo, int idSubTipo)
            : base(codigo, codigoBD, empresa, descripcion, direccion, codigoPostal, telefono, fax, eMail, costoBC3Pasado, ventaBC3Pasado, numeroLineas,
                    fechaAlta, finPrevisto, finReal, numeroNiveles, lineasNumeroNiveles, tipoParteTrabajo, codigoClientes, codigoDelegacion,
                    codigoFormaPago, porcentGtosGrales, porcentGtosFinanc, nivelCosto, capitulosCreados, tipoIVA, obrEnt, numeroContrato, jefeObra, ayudante,
                    jefeProduccion, administrativo, segurosSociales, certificadoSeguroSocial, certificadoHacienda, relMensualTrabajador,
                    certHaberesONominas, cierreMedicionAlDia, entregaFacturasAntesDia, ultimaLineaDocumentos, entradaMedicCertific,
                    fechaAdjudicacion, finObra, fechaRechazo, tecnico, delegacionCliente, modelosInformes, relacionPtos, obrUniNL, obrUNL,
                    serieFacturaExceso, serieFacturaReformado, tipoCertificacion, empresaFacturaReformado,
                    numeracionFacturas, googleId, cuentaIngresos, certificarPorAcumulacion, idTipo, idSubTipo)
        {
            // After the base constructor has filled the shared fields, the extra values go
            // straight into the backing fields. This skips the setters, so a freshly loaded object
            // is not flagged Modified for them.
            this.cuentaGastos = cuentaGastos;
            // Assigns the inherited field so the retention payment form arrives through the same
            // argument list as the rest of the row.
            this.formaPagoRetencion = formaPagoRetencion;
            this.devolucionRetenciones = devolucionRetenciones;
            this.porcIncrMediciones = porcIncrMediciones;
            this.minimoUnidadesCertificar = minimoUnidadesCertificar;
            this.desgloceMediciones = desgloceMediciones;
            // Only the long constructor assigns this field, so it is the only path that gives it a
            // value at construction.
            this.codigoCuentaVenta = codigoCuentaVenta;
            this.almacen = almacen;
        }

        #endregion

        /// <summary>
        /// Llama al método clone basado en Reflection que sólo hace flat copy.
        /// </summary>
        /// <returns></returns>
        public ObraRenrerix Clone()
        {
            // GetClone's result is cast back to ObraRenrerix. The summary above states that
            // GetClone makes a flat copy, so reference members such as collections inherited from
            // Obra would be shared with the clone, not duplicated.
            return (ObraRenrerix)this.GetClone();
        }

        /// <summary>
        /// Copia las propiedades de un objeto a otro
        /// </summary>
        /// <param name="objbo"></param>
        public override void Copy(BusinessObject objBO)
        {
            // The cast comes before base.Copy. If the argument is a different BusinessObject type,
            // an InvalidCastException is thrown before any field of this object changes.
            ObraRenrerix obraRenrerix = (ObraRenrerix)objBO;
            // The inherited Obra values are copied first, and then the fields declared here.
            base.Copy(objBO);

            // Each assignment goes through the property setter, so only the values that actually
            // differ mark this object Modified. Copying from an identical object records no
            // changes.
            this.CuentaGastos = obraRenrerix.CuentaGastos;
            // FormaPagoRetencion is an inherited property. Copy sets it here together with this
            // class's own fields.
            this.FormaPagoRetencion = obraRenrerix.FormaPagoRetencion;
            this.CodigoCuentaVenta = obraRenrerix.CodigoCuentaVenta;
            this.DevolucionRetenciones = obraRenrerix.DevolucionRetenciones;
            this.PorcIncrMediciones = obraRenrerix.PorcIncrMediciones;
            this.MinimoUnidadesCertificar = obraRenrerix.MinimoUnidadesCertificar;
            this.DesgloceMediciones = obraRenrerix.DesgloceMediciones;
            // Reads the source's private almacen field directly. Its getter returns that same
            // field, so the result matches reading obraRenrerix.Almacen.
            this.Almacen = obraRenrerix.almacen;
        }
    }
}
