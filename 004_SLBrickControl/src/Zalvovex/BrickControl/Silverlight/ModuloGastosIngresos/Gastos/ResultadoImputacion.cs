/*
 * Carries the outcome of a cost assignment from a dialog to its caller. Each constructor fills one
 * kind of target and empties the rest: a work breakdown gets "OB", a worker gets "GP" and an
 * advance gets "AN". The parameterless constructor sets the cost centre to a single space and
 * leaves everything else empty. DescImputacion is a readable label for the target; the work and
 * worker constructors and the DescImputacion setter all cut it to 30 characters. Every property
 * can also be set freely after construction, and no check ties the fields to the cost centre code.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos {
    public class ResultadoImputacion {

        private string _centroCostos;   // OB => Presupuesto, GP => Grupo Produccion, AN => Anticipo 
        private string _obra;        
        private string _obraM; 
        private string _presupuesto;
        private string _capitulo;
        private string _descompuesto;
        private int _contrato;
        private string _unitario;
        private int _trabajador;
        private string _descImputacion;
        private bool _isImpCostoAlmacen;

        /// <summary>
        /// Advance data; only the "AN" constructor fills it, and the others set it to empty
        /// strings, zeros and false.
        /// </summary>
        private string _anticipoTipo;
        private string _anticipoCodigo;
        private string _anticipoObra;
        private string _anticipoPedidoEmpresa;
        private string _anticipoPedidoTipo;
        private long _anticipoPedidoId;
        private bool _anticipoFusionarVencimiento;
        private long _anticipoTipoDocumentoCartera;
        private int _anticipoDiasVencimiento;
        private bool _anticipoDarPorPagadoVencimiento;

        /// <summary>
        /// Leaves the cost centre as " " rather than one of the known codes, so nothing marks this
        /// instance as a work, worker or advance result.
        /// </summary>
        public ResultadoImputacion() {
            _centroCostos = " ";
            _obra = string.Empty;
            _obraM = string.Empty;
            _presupuesto = string.Empty;
            _capitulo = string.Empty;
            _descompuesto = string.Empty;
            _contrato = 0;
            _unitario = string.Empty;
            _trabajador = 0;
            _descImputacion = string.Empty;
            _isImpCostoAlmacen = false;

            _anticipoTipo = string.Empty;
            _anticipoCodigo = string.Empty;
            _anticipoObra = string.Empty;
            _anticipoPedidoEmpresa = string.Empty;
            _anticipoPedidoTipo = string.Empty;
            _anticipoPedidoId = 0;
            _anticipoFusionarVencimiento = false;
            _anticipoTipoDocumentoCartera = 0;
            _anticipoDiasVencimiento = 0;
            _anticipoDarPorPagadoVencimiento = false;

        }

        /// <summary>
        /// Fills the work breakdown fields and also builds the label from them. The worker code is
        /// not assigned here and keeps its default of 0.
        /// </summary>
        public ResultadoImputacion(string obra, string obraM, string presup, string capitulo, string descomp, int contrato, string unitario, Boolean isImpCostoAlmacen) {
            _centroCostos = "OB";
            _obra = obra;
            _obraM = obraM;
            _presupuesto = presup;

            _capitulo = capitulo;
            _descompuesto = descomp;
            _contrato = contrato;
            _unitario = unitario;

            // In the warehouse case only the work and budget go into the label. Otherwise all six
            // parts are joined with single spaces and only the ends are trimmed, so empty parts
            // leave inner gaps, and a contract of 0 still shows. For example,
            // "OB1","P2","","",0,"" gives "OB1 P2   0".
            _descImputacion = isImpCostoAlmacen ? (obraM +" "+ presup).Trim()  : (obraM + " " + presup + " " + capitulo + " " + descomp + " " + contrato.ToString() + " " + unitario).Trim();

            // Keeps the first 30 characters; a 36-character label loses its last 6.
            if (_descImputacion.Length > 30) {
                _descImputacion = _descImputacion.Substring(0, 30);
            }

            _isImpCostoAlmacen = isImpCostoAlmacen;

            _anticipoTipo = string.Empty;
            _anticipoCodigo = string.Empty;
            _anticipoObra = string.Empty;
            _anticipoPedidoEmpresa = string.Empty;
            _anticipoPedidoTipo = string.Empty;
            _anticipoPedidoId = 0;
            _anticipoFusionarVencimiento = false;
            _anticipoTipoDocumentoCartera = 0;
            _anticipoDiasVencimiento = 0;
            _anticipoDarPorPagadoVencimiento = false;

        }

        /// <summary>
        /// Uses the worker's name as the label, cut to 30 characters; a null name throws at the
        /// length check. The warehouse flag is not assigned here and keeps its default of false.
        /// </summary>
        public ResultadoImputacion(Int32 codTrabajador, string nomTrabajador) {
            _centroCostos = "GP";

            _trabajador = codTrabajador;
            _descImputacion = nomTrabajador;

            if (_descImputacion.Length > 30) {
                _descImputacion = _descImputacion.Substring(0, 30);
            }

            _obra = string.Empty;
            _obraM = string.Empty;
            _presupuesto = string.Empty;
            _capitulo = string.Empty;
            _descompuesto = string.Empty;
            _contrato = 0;
            _unitario = string.Empty;

            _anticipoTipo = string.Empty;
            _anticipoCodigo = string.Empty;
            _anticipoObra = string.Empty;
            _anticipoPedidoEmpresa = string.Empty;
            _anticipoPedidoTipo = string.Empty;
            _anticipoPedidoId = 0;
            _anticipoFusionarVencimiento = false;
            _anticipoTipoDocumentoCartera = 0;
            _anticipoDiasVencimiento = 0;
            _anticipoDarPorPagadoVencimiento = false;
            
        }

        /// <summary>
        /// Copies every advance setting as given and uses the advance code as the label. The work,
        /// worker and warehouse fields are reset so they carry no values.
        /// </summary>
        public ResultadoImputacion(string anticipoTipo, string anticipoCodigo, string anticipoObra, string anticipoPedidoEmpresa, string anticipoPedidoTipo, 
                                   long anticipoPedidoId, bool anticipoFusionarVencimiento, long anticipoTipoDocumentoCartera, int anticipoDiasVencimiento, 
                                   bool anticipoDarPorPagadoVencimiento)
        {
            this._centroCostos = "AN";;
            this._descImputacion = anticipoCodigo;

            this._anticipoTipo = anticipoTipo;
            this._anticipoCodigo = anticipoCodigo;
            this._anticipoObra = anticipoObra;
            this._anticipoPedidoEmpresa = anticipoPedidoEmpresa;
            this._anticipoPedidoTipo = anticipoPedidoTipo;
            this._anticipoPedidoId = anticipoPedidoId;
            this._anticipoFusionarVencimiento = anticipoFusionarVencimiento;
            this._anticipoTipoDocumentoCartera = anticipoTipoDocumentoCartera;
            this._anticipoDiasVencimiento = anticipoDiasVencimiento;
            this._anticipoDarPorPagadoVencimiento = anticipoDarPorPagadoVencimiento;

            this._obra = string.Empty;
            this._obraM = string.Empty;
            this._presupuesto = string.Empty;
            this._capitulo = string.Empty;
            this._descompuesto = string.Empty;
            this._contrato = 0;
            this._unitario = string.Empty;
             this._trabajador = 0;
            this._isImpCostoAlmacen = false;

        }

        /// <summary>
        /// Accepts any string; the codes listed on the field are not enforced.
        /// </summary>
        public string CentroCosto {
            set { _centroCostos = value; }
            get { return _centroCostos; }
        }

        public string Presupuesto {
            set { _presupuesto = value; }
            get { return _presupuesto; }
        }

        public string Obra {
            set { _obra = value; }
            get { return _obra; }
        }

        public string ObraM {
            set { _obraM = value; }
            get { return _obraM; }
        }

        public string Capitulo {
            set { _capitulo = value; }
            get { return _capitulo; }
        }

        public string Descompuesto {
            set { _descompuesto = value; }
            get { return _descompuesto; }
        }

        public int Contrato {
            set { _contrato = value; }
            get { return _contrato; }
        }

        public string Unitario {
            set { _unitario = value; }
            get { return _unitario; }
        }

        public int Trabajador {
            set { _trabajador = value; }
            get { return _trabajador; }
        }

        /// <summary>
        /// Applies the same 30-character cut as the constructors; a null value throws when its
        /// length is read.
        /// </summary>
        public string DescImputacion {
            set { _descImputacion = value;

            if (_descImputacion.Length > 30) {
                _descImputacion = _descImputacion.Substring(0, 30);
            }
            }
            get { return _descImputacion; }
        }

        public Boolean IsImpCostoAlmacen {
            set { _isImpCostoAlmacen = value; }
            get { return _isImpCostoAlmacen; }
        }

        public string AnticipoTipo
        {
            set { _anticipoTipo = value; }
            get { return _anticipoTipo; }
        }

        public string AnticipoCodigo
        {
            set { _anticipoCodigo = value; }
            get { return _anticipoCodigo; }
        }

        public string AnticipoObra
        {
            set { _anticipoObra = value; }
            get { return _anticipoObra; }
        }

        public string AnticipoPedidoEmpresa
        {
            set { _anticipoPedidoEmpresa = value; }
            get { return _anticipoPedidoEmpresa; }
        }

        public string AnticipoPedidoTipo
        {
            set { _anticipoPedidoTipo = value; }
            get { return _anticipoPedidoTipo; }
        }

        public long AnticipoPedidoId
        {
            set { _anticipoPedidoId = value; }
            get { return _anticipoPedidoId; }
        }

        public bool AnticipoFusionarVencimiento
        {
            set { _anticipoFusionarVencimiento = value; }
            get { return _anticipoFusionarVencimiento; }
        }

        public long AnticipoTipoDocumentoCartera
        {
            set { _anticipoTipoDocumentoCartera = value; }
            get { return _anticipoTipoDocumentoCartera; }
        }

        public int AnticipoDiasVencimiento
        {
            set { _anticipoDiasVencimiento = value; }
            get { return _anticipoDiasVencimiento; }
        }

        public bool AnticipoDarPorPagadoVencimiento
        {
            set { _anticipoDarPorPagadoVencimiento = value; }
            get { return _anticipoDarPorPagadoVencimiento; }
        }

    }
}
