/*
 * Holds one row of a report-style analysis as a flat, mutable record of 36 private fields. Each
 * field is exposed through a plain get/set property that stores the value without conversion or
 * checking. A data contract maps most properties to English wire names in a fixed order so the
 * object can be serialized, while FAR and FechaBCtl stay outside it. Three constructors fill in
 * defaults, and two of them leave some strings null. Copy overwrites every field from another
 * instance, and the only derived value is the formatted date text.
 */
#region

using EvilAttributes;

#endregion

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Informes
{
    /// <summary>
    /// The contract name and namespace, together with each member's Name and Order, define the
    /// serialized shape. Renaming a C# property does not change serialized data, but changing these
    /// attribute values does. Only members tagged with DataMember are serialized, so FAR and
    /// FechaBCtl never travel.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "GlobalAnalysisNode", Namespace = "Core")]
    public class NodoAnalisisGlobal : BusinessObject
    {
        #region Initialize
        /// <summary>
        /// Sets every string field to empty and every numeric field to zero, so no string getter
        /// returns null on a fresh instance. contadorInter is not assigned and keeps the default 0
        /// of a long field.
        /// </summary>
        public NodoAnalisisGlobal()
        {
            obra = string.Empty;
            presupuesto = string.Empty;
            capitulo = string.Empty;
            descompuesto = string.Empty;
            tipo = string.Empty;
            // This value equals DateTime.MinValue, so a Fecha that was never set reads as that
            // minimum rather than as a real date, and FechaBCtl still formats it as text.
            fecha = new System.DateTime(1, 1, 1, 0, 0, 0);
            concepComen = string.Empty;
            unidades = 0;
            precio = 0;
            importe = 0;
            contador = 0;
            lineas = 0;
            traOrden = string.Empty;
            nombTrabajador = string.Empty;
            codProv = 0;
            nombProveedor = string.Empty;
            codInmo = string.Empty;
            desInmo = string.Empty;
            codEmpresa = string.Empty;
            codArticulo = string.Empty;
            tipoDoc = string.Empty;
            nroDoc = string.Empty;
            far = string.Empty;
            naturaleza = string.Empty;
            codContrato = 0;
            unidFactura = 0;
            unidAnterior = 0;
            descuento = 0;
            monedaOrigen = string.Empty;
            importeOrigen = 0;
            importeTCambio = 0;
            // Unlike fecha, the exchange date defaults to the local current date at construction
            // time, so two nodes built on different days differ in FechaTCambio even if nothing
            // else is set.
            fechaTCambio = System.DateTime.Today;
            descripcionDescompuesto = string.Empty;
            descripcionCapitulo = string.Empty;
            descripcion = string.Empty;
        }

        /// <summary>
        /// Takes Tipo directly and otherwise mirrors the parameterless constructor, except that
        /// concepComen, descripcionCapitulo and descripcionDescompuesto are not assigned. On an
        /// instance built here, Comentario, DescripcionCapitulo and DescripcionDescompuesto return
        /// null rather than an empty string until set. A null sTipo is stored as is.
        /// </summary>
        public NodoAnalisisGlobal(string sTipo)
        {
            obra = string.Empty;
            descripcion = string.Empty;
            presupuesto = string.Empty;
            capitulo = string.Empty;
            descompuesto = string.Empty;
            tipo = sTipo;
            fecha = new System.DateTime(1, 1, 1, 0, 0, 0);
            unidades = 0;
            precio = 0;
            importe = 0;
            contador = 0;
            lineas = 0;
            traOrden = string.Empty;
            nombTrabajador = string.Empty;
            codProv = 0;
            nombProveedor = string.Empty;
            codInmo = string.Empty;
            desInmo = string.Empty;
            codEmpresa = string.Empty;
            codArticulo = string.Empty;
            tipoDoc = string.Empty;
            nroDoc = string.Empty;
            far = string.Empty;
            naturaleza = string.Empty;
            codContrato = 0;
            unidFactura = 0;
            unidAnterior = 0;
            descuento = 0;
            monedaOrigen = string.Empty;
            importeOrigen = 0;
            importeTCambio = 0;
            fechaTCambio = System.DateTime.Today;
        }

        /// <summary>
        /// Stores the given codes, date and three numbers unchanged, so importe is not derived from
        /// unidades and precio: passing 2, 15 and 0 leaves them 2, 15 and 0. Besides contadorInter,
        /// it leaves concepComen, descripcion, descripcionCapitulo and descripcionDescompuesto
        /// unassigned, so those four strings start as null.
        /// </summary>
        internal NodoAnalisisGlobal(string obra, string presupuesto, string capitulo, string descomp, string tipo, System.DateTime fecha,
                        decimal unidades, decimal precio, decimal importe)
        {
            this.obra = obra;
            this.presupuesto = presupuesto;
            this.capitulo = capitulo;
            this.descompuesto = descomp;
            this.tipo = tipo;
            this.fecha = fecha;
            this.unidades = unidades;
            this.precio = precio;
            this.importe = importe;
            this.contador = 0;
            this.lineas = 0;
            this.traOrden = string.Empty;
            this.nombTrabajador = string.Empty;
            this.codProv = 0;
            this.nombProveedor = string.Empty;
            this.codInmo = string.Empty;
            this.desInmo = string.Empty;
            this.codEmpresa = string.Empty;
            this.codArticulo = string.Empty;
            this.tipoDoc = string.Empty;
            this.nroDoc = string.Empty;
            this.far = string.Empty;
            this.naturaleza = string.Empty;
            this.codContrato = 0;
            this.unidFactura = 0;
            this.unidAnterior = 0;
            this.descuento = 0;
            this.monedaOrigen = string.Empty;
            this.importeOrigen = 0;
            this.importeTCambio = 0;
            this.fechaTCambio = System.DateTime.Today;
        }
        #endregion Initialize

        #region Propiedades
        /// <summary>
        /// Several backing fields have names that differ from their properties, for example
        /// concepComen behind Comentario, traOrden behind CodTrabajador, codProv behind
        /// CodProveedor, and codInmo and desInmo behind the fixed asset properties. Keep that
        /// mapping in mind when reading Copy or the constructors.
        /// </summary>
        private string obra;
        private string presupuesto;
        private string capitulo;
        private string descompuesto;
        private string tipo;
        private System.DateTime fecha;
        private string concepComen;
        private decimal unidades;
        private decimal precio;
        private decimal importe;
        private int contador;
        /// <summary>
        /// No constructor assigns this field; it relies on the default 0 of a long and changes only
        /// through ContadorInter or Copy.
        /// </summary>
        private long contadorInter;
        private int lineas;
        private string traOrden;
        private string nombTrabajador;
        private int codProv;
        private string nombProveedor;
        private string codInmo;
        private string desInmo;
        private string codEmpresa;
        private string codArticulo;
        private string tipoDoc;
        private string nroDoc;
        private string far;
        private string naturaleza;
        private long codContrato;
        private decimal unidFactura;
        private decimal unidAnterior;
        private decimal descuento;
        private string monedaOrigen;
        private decimal importeOrigen;
        private decimal importeTCambio;
        private System.DateTime fechaTCambio;
        private string descripcionDescompuesto;
        private string descripcionCapitulo;
        private string descripcion;

        /// <summary>
        /// The validation attributes only annotate the property as metadata. The setter itself
        /// stores any value, including null or a string longer than five characters.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "ProjectId", Order = 10)]
        public string Obra
        {
            get { return obra; }            
            set { obra = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "EstimateId", Order = 20)]
        public string Presupuesto
        {
            get { return presupuesto; }

            set { presupuesto = value; }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "DivisionId", Order = 30)]
        public string Capitulo
        {
            get { return capitulo; }
           
            set { capitulo = value; }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "TaskId", Order = 40)]
        public string Descompuesto
        {
            get { return descompuesto; }
            
            set { descompuesto = value; }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [System.Runtime.Serialization.DataMember(Name = "Type", Order = 50)]
        public string Tipo
        {
            get { return tipo; }
            
            set { tipo = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "Date", Order = 60)]
        public System.DateTime Fecha
        {
            get { return fecha; }
            
            set { fecha = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "Comments", Order = 70)]
        public string Comentario
        {
            get { return concepComen; }
            
            set { concepComen = value; }
        }

        /// <summary>
        /// Serialized as "Hours", and Precio as "CostPerHour", so serialized data carries these
        /// contract names rather than the property names.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "Hours", Order = 80)]
        public decimal Unidades
        {
            get { return unidades; }
            
            set { unidades = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "CostPerHour", Order = 90)]
        public decimal Precio
        {
            get { return precio; }
            
            set { precio = value; }
        }

        /// <summary>
        /// Importe is stored, not calculated: setting Unidades or Precio leaves it unchanged. Any
        /// relation such as 3 units at 20 giving 60 must be kept by whoever fills the node.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "Amount", Order = 100)]
        public decimal Importe
        {
            get { return importe; }
            
            set { importe = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "LineNum1", Order = 110)]
        public int Contador
        {
            get { return contador; }
            
            set { contador = value; }
        }

        /// <summary>
        /// ContadorInter is a long while Contador is an int. They serialize as separate members,
        /// "LineNum1" and "LineNum2", and this class generates neither value.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "LineNum2", Order = 120)]
        public long ContadorInter
        {
            get { return contadorInter; }
            
            set { contadorInter = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "Lines", Order = 130)]
        public int Lineas
        {
            get { return lineas; }
            
            set { lineas = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "EmployeeId", Order = 140)]
        public string CodTrabajador
        {
            get { return traOrden; }
            
            set { traOrden = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "EmployeeName", Order = 150)]
        public string NombTrabajador
        {
            get { return nombTrabajador; }
            
            set { nombTrabajador = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "SupplierId", Order = 160)]
        public int CodProveedor
        {
            get { return codProv; }
            
            set { codProv = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "SupplierName", Order = 170)]
        public string NombProveedor
        {
            get { return nombProveedor; }
            
            set { nombProveedor = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "FixedAssetId", Order = 180)]
        public string CodInmovilizado
        {
            get { return codInmo; }
            
            set { codInmo = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "FixedAssetName", Order = 190)]
        public string DesInmovilizado
        {
            get { return desInmo; }
            
            set { desInmo = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "CompanyId", Order = 200)]
        public string CodEmpresa
        {
            get { return codEmpresa; }
            
            set { codEmpresa = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "ItemId", Order = 210)]
        public string CodArticulo
        {
            get { return codArticulo; }
            
            set { codArticulo = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "DocumentType", Order = 220)]
        public string TipoDoc
        {
            get { return tipoDoc; }
            
            set { tipoDoc = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "DocumentNum", Order = 230)]
        public string NumeroDoc
        {
            get { return nroDoc; }
            
            set { nroDoc = value; }
        }

        /// <summary>
        /// FAR has no DataMember attribute, so serialization leaves it out. A node that is
        /// serialized and read back gets FAR as null, because deserializing a data contract does
        /// not run these constructors.
        /// </summary>
        public string FAR
        {
            get { return far; }
            
            set { far = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "UnitType", Order = 240)]
        public string Naturaleza
        {
            get { return naturaleza; }
            
            set { naturaleza = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "ContractId", Order = 250)]
        public long CodContrato
        {
            get { return codContrato; }
            
            set { codContrato = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "InvoiceUnits", Order = 260)]
        public decimal UnidadesFactura
        {
            get { return unidFactura; }
            
            set { unidFactura = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "PrevInvoiceUnits", Order = 270)]
        public decimal UnidadesAnterior
        {
            get { return unidAnterior; }
            
            set { unidAnterior = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "Discount", Order = 280)]
        public decimal Descuento
        {
            get { return descuento; }
            
            set { descuento = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "DefaultCurrency", Order = 290)]
        public string MonedaOrigen
        {
            get { return monedaOrigen; }
            
            set { monedaOrigen = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "ExchangeDate", Order = 300)]
        public System.DateTime FechaTCambio
        {
            get { return fechaTCambio; }
            
            set { fechaTCambio = value; }
        }

        /// <summary>
        /// ImporteOrigen and ImporteTCambio are independent stored amounts; nothing here converts
        /// one into the other using FechaTCambio or MonedaOrigen.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "AmountDefaultCurrency", Order = 310)]
        public decimal ImporteOrigen
        {
            get { return importeOrigen; }
            
            set { importeOrigen = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "AmountExchange", Order = 320)]
        public decimal ImporteTCambio
        {
            get { return importeTCambio; }
            
            set { importeTCambio = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "Description", Order = 330)]
        public string Descripcion
        {
            get { return descripcion; }

            set { descripcion = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "DivisionDesc", Order = 340)]
        public string DescripcionCapitulo
        {
            get { return descripcionCapitulo; }
            
            set { descripcionCapitulo = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "TaskDesc", Order = 350)]
        public string DescripcionDescompuesto
        {
            get { return descripcionDescompuesto; }

            set { descripcionDescompuesto = value; }
        }

        /// <summary>
        /// This read-only text form of Fecha is not serialized. ToShortDateString follows the
        /// current thread culture, so the same date can give different text under different
        /// regional settings.
        /// </summary>
        public string FechaBCtl
        {
            get { return this.fecha.ToShortDateString(); }
        }
        #endregion Propiedades

        #region General Methods
        /// <summary>
        /// Overwrites all 36 fields of this instance with those of objBO, including FAR and
        /// contadorInter. Values are copied field by field, and strings are shared references,
        /// which is harmless because strings are immutable, so later changes to either node do not
        /// affect the other.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            // With a direct cast, an objBO of another BusinessObject type throws
            // InvalidCastException before any field changes. A null objBO passes the cast and then
            // throws NullReferenceException on the first field read, which also leaves this
            // instance unchanged.
            NodoAnalisisGlobal objtemp = (NodoAnalisisGlobal) objBO;
            obra = objtemp.obra;
            presupuesto = objtemp.presupuesto;
            capitulo = objtemp.capitulo;
            descompuesto = objtemp.descompuesto;
            tipo = objtemp.tipo;
            fecha = objtemp.fecha;
            concepComen = objtemp.concepComen;
            unidades = objtemp.unidades;
            precio = objtemp.precio;
            importe = objtemp.importe;
            contador = objtemp.contador;
            contadorInter = objtemp.contadorInter;
            lineas = objtemp.lineas;
            traOrden = objtemp.traOrden;
            nombTrabajador = objtemp.nombTrabajador;
            codProv = objtemp.codProv;
            nombProveedor = objtemp.nombProveedor;
            codInmo = objtemp.codInmo;
            desInmo = objtemp.desInmo;
            codEmpresa = objtemp.codEmpresa;
            codArticulo = objtemp.codArticulo;
            tipoDoc = objtemp.tipoDoc;
            nroDoc = objtemp.nroDoc;
            far = objtemp.far;
            naturaleza = objtemp.naturaleza;
            codContrato = objtemp.codContrato;
            unidFactura = objtemp.unidFactura;
            unidAnterior = objtemp.unidAnterior;
            descuento = objtemp.descuento;
            monedaOrigen = objtemp.monedaOrigen;
            importeOrigen = objtemp.importeOrigen;
            importeTCambio = objtemp.importeTCambio;
            fechaTCambio = objtemp.fechaTCambio;
            descripcionDescompuesto = objtemp.descripcionDescompuesto;
            descripcionCapitulo = objtemp.descripcionCapitulo;
            descripcion = objtemp.descripcion;
        }
        #endregion General Methods
    }
}
