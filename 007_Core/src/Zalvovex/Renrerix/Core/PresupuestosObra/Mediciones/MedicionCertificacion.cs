/*
 * Holds one project certification record: its identity (obra, presupuesto and codigo), tax,
 * withholding, accounting-entry and invoice references for the plain, excess and reformed amounts,
 * and a set of line-level measurement figures. Most property setters compare the incoming value
 * with the stored one and, only when they differ, store it and call ChangePersistenceState with
 * PersistenceStateEnum.Modified and the property's own name. The setters of Obra, Presupuesto,
 * Codigo and Linea also set IsKeyChanged. Equals and GetHashCode rely on the same three identity
 * fields. Copy replays every public value through the setters, so the receiving object records its
 * own changes.
 */
using System;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones
{
    using Utils;

   /// <summary>
   /// Under this data contract only members marked with DataMemberAttribute are serialized.
   /// UltimaLineaCert through ImporteIVAExceso, PCDescompuesto, UltimaLineaUnidades and
   /// CertDeProyectoFacturada are therefore absent from the payload. A data-contract deserializer
   /// does not run constructors or field initializers, so omitted string fields arrive as null
   /// rather than String.Empty.
   /// </summary>
   [System.Runtime.Serialization.DataContractAttribute(Name="ProjectCertification", Namespace="Core")]
    public class MedicionCertificacion : BusinessObject
     {
  
      //Private fields
		private string obra = String.Empty;
		/// <summary>
		/// Together with obra and codigo this forms the identity that Equals and GetHashCode read.
		/// Starting as String.Empty gives a parameterless-constructed object a non-null value on
		/// which those methods can call instance members.
		/// </summary>
		private string presupuesto = String.Empty;
		/// <summary>
		/// Third identity part. GetHashCode hashes it through its decimal string form rather than
		/// the int itself.
		/// </summary>
		private int codigo;
        private int ultimaLineaSubfile;
        private string iVA = String.Empty;
        private decimal porcentajeIVA;
        private int lineaIVA;
        private decimal importeIVABase;
        private decimal iVATotal;
        private DateTime fecha;
		private int ultimaLineaCert;
		private string retencion = String.Empty;
		private int lineaRetencion;
        private decimal importeRetencion;
		private int ultimaLinea;
		private string empresaAsiento = String.Empty;
		private string ejercicioAsiento = String.Empty;
		private long numeroAsiento;
		private string serieFactura = String.Empty;
		private long numeroFactura;
		private string empresaFacturaExceso = String.Empty;
		private string serieFacturaExceso = String.Empty;
		private long numeroFacturaExceso;
		private string empresaFacturaReformado = String.Empty;
		private string serieFacturaReformado = String.Empty;
		private long númeroFacturaReformado;
		private string empresaAsientoExceso = String.Empty;
		private string ejercicioAsientoExceso = String.Empty;
		private long numeroAsientoExceso;
		private string empresaAsientoReformado = String.Empty;
		private string ejercicioAsientoReformado = String.Empty;
		private long numeroAsientoReformado;
		private decimal importeRetencionReformado;
        private decimal baseImponibleReformado;
        private decimal importeIVAReformado;
        private decimal importeRetencionExceso;
        private decimal baseImponibleExceso;
        private decimal importeIVAExceso;
        private string ivaCodigo = String.Empty;
        private string observacion = String.Empty;

      //Constructors
      
		public MedicionCertificacion()
		{
            // Repeats the values the field initializers already give. It also sets the three
            // fields declared near the end of the class, which have no initializers of their own.
            // Without these lines the two dates would stay at default(DateTime) and
            // empresaProyecto at null.
            obra = String.Empty;
            presupuesto = String.Empty;
            codigo = 0;
            ultimaLineaSubfile = 0;
            iVA = String.Empty;
            porcentajeIVA = 0;
            lineaIVA = 0;
            importeIVABase = 0;
            iVATotal = 0;
            // Fecha starts at the DateUtil null-date value, not default(DateTime). The line-level
            // measurement fields are not reassigned here and rely on their declarations.
            fecha = DateUtil.NullValueGenexus;
            ultimaLineaCert = 0;
            retencion = String.Empty;
            lineaRetencion = 0;
            importeRetencion = 0;
            ultimaLinea = 0;
            empresaAsiento = String.Empty;
            ejercicioAsiento = String.Empty;
            numeroAsiento = 0;
            serieFactura = String.Empty;
            numeroFactura = 0;
            empresaFacturaExceso = String.Empty;
            serieFacturaExceso = String.Empty;
            numeroFacturaExceso = 0;
            empresaFacturaReformado = String.Empty;
            serieFacturaReformado = String.Empty;
            númeroFacturaReformado = 0;
            empresaAsientoExceso = String.Empty;
            ejercicioAsientoExceso = String.Empty;
            numeroAsientoExceso = 0;
            empresaAsientoReformado = String.Empty;
            ejercicioAsientoReformado = String.Empty;
            numeroAsientoReformado = 0;
            importeRetencionReformado = 0;
            baseImponibleReformado = 0;
            importeIVAReformado = 0;
            importeRetencionExceso = 0;
            baseImponibleExceso = 0;
            importeIVAExceso = 0;
            ivaCodigo = String.Empty;
            observacion = String.Empty;
            fechaContabilizacion = DateUtil.NullValueGenexus;
            fechaBloqueo = DateUtil.NullValueGenexus;
            empresaProyecto = String.Empty;
         }

		/// <summary>
		/// Writes the forty arguments positionally straight into the fields, bypassing the setters.
		/// No ChangePersistenceState call is made and IsKeyChanged is left alone. Several
		/// neighbouring parameters share a type, for example the six decimals from
		/// importeRetencionReformado to importeIVAExceso, so a swapped argument still compiles. A
		/// null obra or presupuesto is stored as given, and Equals and GetHashCode later call
		/// members on those fields.
		/// </summary>
		public MedicionCertificacion ( string obra, string presupuesto, int codigo, int ultimaLineaSubfile, string iVA, decimal porcentajeIVA, int lineaIVA, decimal importeIVABase, decimal iVATotal, DateTime fecha, int ultimaLineaCert, string retencion, int lineaRetencion, decimal importeRetencion, int ultimaLinea, string empresaAsiento, string ejercicioAsiento, long numeroAsiento, string serieFactura, long numeroFactura, string empresaFacturaExceso, string serieFacturaExceso, long numeroFacturaExceso, string empresaFacturaReformado, string serieFacturaReformado, long númeroFacturaReformado, string empresaAsientoExceso, string ejercicioAsientoExceso, long numeroAsientoExceso, string empresaAsientoReformado, string ejercicioAsientoReformado, long numeroAsientoReformado, decimal importeRetencionReformado, decimal baseImponibleReformado, decimal importeIVAReformado, decimal importeRetencionExceso, decimal baseImponibleExceso, decimal importeIVAExceso, string ivaCodigo, string observacion )
		{

            this.obra = obra;
            this.presupuesto = presupuesto;
            this.codigo = codigo;
            this.ultimaLineaSubfile = ultimaLineaSubfile;
            this.iVA = iVA;
            this.porcentajeIVA = porcentajeIVA;
            this.lineaIVA = lineaIVA;
            this.importeIVABase = importeIVABase;
            this.iVATotal = iVATotal;
            this.fecha = fecha;
            this.ultimaLineaCert = ultimaLineaCert;
            this.retencion = retencion;
            this.lineaRetencion = lineaRetencion;
            this.importeRetencion = importeRetencion;
            this.ultimaLinea = ultimaLinea;
            this.empresaAsiento = empresaAsiento;
            this.ejercicioAsiento = ejercicioAsiento;
            this.numeroAsiento = numeroAsiento;
            this.serieFactura = serieFactura;
            this.numeroFactura = numeroFactura;
            this.empresaFacturaExceso = empresaFacturaExceso;
            this.serieFacturaExceso = serieFacturaExceso;
            this.numeroFacturaExceso = numeroFacturaExceso;
            this.empresaFacturaReformado = empresaFacturaReformado;
            this.serieFacturaReformado = serieFacturaReformado;
            this.númeroFacturaReformado = númeroFacturaReformado;
            this.empresaAsientoExceso = empresaAsientoExceso;
            this.ejercicioAsientoExceso = ejercicioAsientoExceso;
            this.numeroAsientoExceso = numeroAsientoExceso;
            this.empresaAsientoReformado = empresaAsientoReformado;
            this.ejercicioAsientoReformado = ejercicioAsientoReformado;
            this.numeroAsientoReformado = numeroAsientoReformado;
            this.importeRetencionReformado = importeRetencionReformado;
            this.baseImponibleReformado = baseImponibleReformado;
            this.importeIVAReformado = importeIVAReformado;
            this.importeRetencionExceso = importeRetencionExceso;
            this.baseImponibleExceso = baseImponibleExceso;
            this.importeIVAExceso = importeIVAExceso;
            this.ivaCodigo = ivaCodigo;
            this.observacion = observacion;
		}

      //Public Properties

        [ValidateRequired("Campo obligatorio."), ValidateMaxLength(5, "El largo no puede superar 5 caracteres."), ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "ProjectId", Order = 10)]
        public string Obra
        {
            get { return obra; }
            set {
                // String != compares contents, so assigning an equal but distinct string instance
                // returns early. An unchanged assignment never marks the object modified.
                if (obra != value)
                {
                    obra = value;
                    // Obra feeds Equals and GetHashCode, so a change raises the key flag as well
                    // as the modified state. Changing it while the object sits in a hash-based
                    // collection leaves the entry under its old hash.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Obra");
                }
            }
        }

        [ValidateRequired("Campo obligatorio."), ValidateMaxLength(10, "El largo no puede superar 10 caracteres."), ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "EstimateId", Order = 20)]
        public string Presupuesto
        {
            get { return presupuesto; }
            set {
                if (presupuesto != value)
                {
                    presupuesto = value;
                    // Second identity part; it follows the same key-changed-then-modified order as
                    // Obra.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Presupuesto");
                }
            }  
        }

		[ValidateRequired("Campo obligatorio."), ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "CertificationId", Order = 30)]
        public int Codigo
		{
			get { return codigo; }
			set { 
				if (codigo != value)
				{
					// The getter returns this stored int unchanged. The ValidateMaxLength message
					// on this int speaks of digits, so 4 here reads as a digit count rather than a
					// character count.
					codigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
				}
			}
		}

        [ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "LastLineSubFile", Order = 420)]
        public int UltimaLineaSubfile
        {
            get { return ultimaLineaSubfile; }
            set { 
                if (ultimaLineaSubfile != value)
                {
                    ultimaLineaSubfile = value;
                    // Non-key setters report only the modified state and leave IsKeyChanged as it
                    // was. A later key change is not reset by them.
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UltimaLineaSubfile");
                }
                }
        }

        [ValidateMaxLength(40, "El largo no puede superar 40 caracteres.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Taxes", Order = 70)]
        public string IVA
        {
            get { return iVA; }
            set { 
                if (iVA != value)
                {
                    iVA = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IVA");
                }
                }
        }

        /// <summary>
        /// Declared as decimal with a six-digit length message. The attribute describes the
        /// figure's size, not a percentage range, so values above 100 are not rejected by this
        /// setter.
        /// </summary>
        [ValidateMaxLength(6, "El largo no puede superar 6 dígitos.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "TaxesPercentage", Order = 80)]
        public decimal PorcentajeIVA
        {
            get { return porcentajeIVA; }
            set { 
                if (porcentajeIVA != value)
                {
                    porcentajeIVA = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PorcentajeIVA");
                }
                }
        }

        /// <summary>
        /// Order 66 places TaxesLineNum right after TaxesId (65) and before Taxes (70) on the wire,
        /// even though this property is declared earlier. Serialized order follows the Order
        /// values, not declaration order.
        /// </summary>
        [ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "TaxesLineNum", Order = 66)]
        public int LineaIVA
        {
            get { return lineaIVA; }
            set { 
                if (lineaIVA != value)
                {
                    lineaIVA = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "LineaIVA");
                }
                }
        }

        /// <summary>
        /// The amount properties declare an 18-digit maximum. The setters themselves store any
        /// decimal and only skip values equal to the current one.
        /// </summary>
        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "TaxesAmountBase", Order = 90)]
        public decimal ImporteIVABase
        {
            get { return importeIVABase; }
            set { 
                if (importeIVABase != value)
                {
                    importeIVABase = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteIVABase");
                }
                }
        }

        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "TaxesAmountTotal", Order = 120)]
        public decimal IVATotal
        {
            get { return iVATotal; }
            set { 
                if (iVATotal != value)
                {
                    iVATotal = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IVATotal");
                }
                }
        }

        /// <summary>
        /// Order 60 puts Date just before LineNum (61) and UnitOfMeasure (62) in the serialized
        /// output.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Date", Order = 60)]
        public DateTime Fecha
        {
            get { return fecha; }
            set { 
                if (fecha != value)
                {
                    fecha = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Fecha");
                }
                }
        }

        /// <summary>
        /// From here through ImporteIVAExceso no property carries DataMemberAttribute. These values
        /// travel only in memory, through Copy or through the full constructor, and never through
        /// the data contract.
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public int UltimaLineaCert
        {
            get { return ultimaLineaCert; }
            set { 
                if (ultimaLineaCert != value)
                {
                    ultimaLineaCert = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UltimaLineaCert");
                }
                }
        }

        [ValidateMaxLength(40, "El largo no puede superar 40 caracteres.")]
        public string Retencion
        {
            get { return retencion; }
            set { 
                if (retencion != value)
                {
                    retencion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Retencion");
                }
                }
        }

        [ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        public int LineaRetencion
        {
            get { return lineaRetencion; }
            set { 
                if (lineaRetencion != value)
                {
                    lineaRetencion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "LineaRetencion");
                }
                }
        }

        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        public decimal ImporteRetencion
        {
            get { return importeRetencion; }
            set { 
                if (importeRetencion != value)
                {
                    importeRetencion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteRetencion");
                }
                }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public int UltimaLinea
        {
            get { return ultimaLinea; }
            set { 
                if (ultimaLinea != value)
                {
                    ultimaLinea = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UltimaLinea");
                }
                }
        }

        /// <summary>
        /// The accounting-entry group is split into company, fiscal-year and number parts.
        /// EjercicioAsiento is limited to 2 characters, while NumeroAsiento is a long with a
        /// 10-digit message.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string EmpresaAsiento
        {
            get { return empresaAsiento; }
            set { 
                if (empresaAsiento != value)
                {
                    empresaAsiento = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EmpresaAsiento");
                }
                }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        public string EjercicioAsiento
        {
            get { return ejercicioAsiento; }
            set { 
                if (ejercicioAsiento != value)
                {
                    ejercicioAsiento = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EjercicioAsiento");
                }
                }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        public long NumeroAsiento
        {
            get { return numeroAsiento; }
            set { 
                if (numeroAsiento != value)
                {
                    numeroAsiento = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroAsiento");
                }
                }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string SerieFactura
        {
            get { return serieFactura; }
            set { 
                if (serieFactura != value)
                {
                    serieFactura = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "SerieFactura");
                }
                }
        }

        /// <summary>
        /// Invoice numbers are long with a 15-digit message, wider than the 10-digit entry numbers.
        /// </summary>
        [ValidateMaxLength(15, "El largo no puede superar 15 dígitos.")]
        public long NumeroFactura
        {
            get { return numeroFactura; }
            set { 
                if (numeroFactura != value)
                {
                    numeroFactura = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroFactura");
                }
                }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string EmpresaFacturaExceso
        {
            get { return empresaFacturaExceso; }
            set { 
                if (empresaFacturaExceso != value)
                {
                    empresaFacturaExceso = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EmpresaFacturaExceso");
                }
                }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string SerieFacturaExceso
        {
            get { return serieFacturaExceso; }
            set { 
                if (serieFacturaExceso != value)
                {
                    serieFacturaExceso = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "SerieFacturaExceso");
                }
                }
        }

        [ValidateMaxLength(15, "El largo no puede superar 15 dígitos.")]
        public long NumeroFacturaExceso
        {
            get { return numeroFacturaExceso; }
            set { 
                if (numeroFacturaExceso != value)
                {
                    numeroFacturaExceso = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroFacturaExceso");
                }
                }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string EmpresaFacturaReformado
        {
            get { return empresaFacturaReformado; }
            set { 
                if (empresaFacturaReformado != value)
                {
                    empresaFacturaReformado = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EmpresaFacturaReformado");
                }
                }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string SerieFacturaReformado
        {
            get { return serieFacturaReformado; }
            set { 
                if (serieFacturaReformado != value)
                {
                    serieFacturaReformado = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "SerieFacturaReformado");
                }
                }
        }

        [ValidateMaxLength(15, "El largo no puede superar 15 dígitos.")]
        public long NúmeroFacturaReformado
        {
            get { return númeroFacturaReformado; }
            set { 
                if (númeroFacturaReformado != value)
                {
                    númeroFacturaReformado = value;
                    // The name passed is the property's own name, including the accented
                    // character. Any code matching on this string must use the same spelling.
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NúmeroFacturaReformado");
                }
                }
        }

        public string EmpresaAsientoExceso
        {
            get { return empresaAsientoExceso; }
            set { 
                if (empresaAsientoExceso != value)
                {
                    empresaAsientoExceso = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EmpresaAsientoExceso");
                }
                }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        public string EjercicioAsientoExceso
        {
            get { return ejercicioAsientoExceso; }
            set { 
                if (ejercicioAsientoExceso != value)
                {
                    ejercicioAsientoExceso = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EjercicioAsientoExceso");
                }
                }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        public long NumeroAsientoExceso
        {
            get { return numeroAsientoExceso; }
            set { 
                if (numeroAsientoExceso != value)
                {
                    numeroAsientoExceso = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroAsientoExceso");
                }
                }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string EmpresaAsientoReformado
        {
            get { return empresaAsientoReformado; }
            set { 
                if (empresaAsientoReformado != value)
                {
                    empresaAsientoReformado = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EmpresaAsientoReformado");
                }
                }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        public string EjercicioAsientoReformado
        {
            get { return ejercicioAsientoReformado; }
            set { 
                if (ejercicioAsientoReformado != value)
                {
                    ejercicioAsientoReformado = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EjercicioAsientoReformado");
                }
                }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        public long NumeroAsientoReformado
        {
            get { return numeroAsientoReformado; }
            set { 
                if (numeroAsientoReformado != value)
                {
                    numeroAsientoReformado = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroAsientoReformado");
                }
                }
        }

        /// <summary>
        /// The Reformado and Exceso amount groups mirror each other: retention, taxable base and
        /// tax amount, each with an 18-digit message.
        /// </summary>
        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        public decimal ImporteRetencionReformado
        {
            get { return importeRetencionReformado; }
            set { 
                if (importeRetencionReformado != value)
                {
                    importeRetencionReformado = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteRetencionReformado");
                }
                }
        }

        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        public decimal BaseImponibleReformado
        {
            get { return baseImponibleReformado; }
            set { 
                if (baseImponibleReformado != value)
                {
                    baseImponibleReformado = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "BaseImponibleReformado");
                }
                }
        }

        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        public decimal ImporteIVAReformado
        {
            get { return importeIVAReformado; }
            set { 
                if (importeIVAReformado != value)
                {
                    importeIVAReformado = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteIVAReformado");
                }
                }
        }

        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        public decimal ImporteRetencionExceso
        {
            get { return importeRetencionExceso; }
            set { 
                if (importeRetencionExceso != value)
                {
                    importeRetencionExceso = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteRetencionExceso");
                }
                }
        }

        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        public decimal BaseImponibleExceso
        {
            get { return baseImponibleExceso; }
            set { 
                if (baseImponibleExceso != value)
                {
                    baseImponibleExceso = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "BaseImponibleExceso");
                }
                }
        }

        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        public decimal ImporteIVAExceso
        {
            get { return importeIVAExceso; }
            set { 
                if (importeIVAExceso != value)
                {
                    importeIVAExceso = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteIVAExceso");
                }
                }
        }

        /// <summary>
        /// TaxesId (order 65) and TaxesLineNum (order 66) sit between LineNum (61) and Taxes (70),
        /// so the tax code precedes the tax description in the output.
        /// </summary>
        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "TaxesId", Order = 65)]
        public string IvaCodigo
        {
            get { return ivaCodigo; }
            set { 
                if (ivaCodigo != value)
                {
                    ivaCodigo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IvaCodigo");
                }
                }
        }

        /// <summary>
        /// Order 440 is the highest explicit order, so Observation is written after every other
        /// ordered member. FechaContabilizacion, FechaBloqueo and EmpresaProyecto carry no Order
        /// and are written before all ordered members.
        /// </summary>
        [ValidateMaxLength(4000, "El largo no puede superar 4000 caracteres.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Observation", Order = 440)]
        public string Observacion
        {
            get { return observacion; }
            set { 
                if (observacion != value)
                {
                    observacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Observacion");
                }
                }
        }



		[ValidateRequired("Campo obligatorio."), ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "LineNum", Order = 61)]
        public int Linea
		{
			get { return linea; }
			set { 
				if (linea != value)
				{
					linea = value;
                    // Linea sets IsKeyChanged like the identity fields, yet Equals and GetHashCode
                    // ignore it. For example, two records with Obra "O1", Presupuesto "P1" and
                    // Codigo 2 compare equal and hash alike whether Linea is 1 or 5.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Linea");
				}
			}
		}

        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "DivisionId", Order = 45)]
        public string Capitulo
        {
            get { return capitulo; }
            set { 
                if (capitulo != value)
                {
                    capitulo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Capitulo");
                }
                }
        }

        /// <summary>
        /// ContractId (order 40) precedes DivisionId (45) and TaskId (46) on the wire, though
        /// Capitulo is declared first.
        /// </summary>
        [ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "ContractId", Order = 40)]
        public int Contrato
        {
            get { return contrato; }
            set { 
                if (contrato != value)
                {
                    contrato = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Contrato");
                }
                }
        }

        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "TaskId", Order = 46)]
        public string Descompuesto
        {
            get { return descompuesto; }
            set { 
                if (descompuesto != value)
                {
                    descompuesto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Descompuesto");
                }
                }
        }

		/// <summary>
		/// Unlike the amount properties, the measurement figures carry no validation attributes.
		/// Only the equality check guards their setter.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(Name = "MeasuresPercentage", Order = 280)]
        public decimal MedidasPorcentaje
		{
			get { return medidasPorcentaje; }
			set { 
				if (medidasPorcentaje != value)
				{
					medidasPorcentaje = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasPorcentaje");
				}
			}
		}

		[System.Runtime.Serialization.DataMemberAttribute(Name = "CertifiedMeasures", Order = 260)]
        public decimal MedidasCertificadas
		{
			get { return medidasCertificadas; }
			set { 
				if (medidasCertificadas != value)
				{
					medidasCertificadas = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasCertificadas");
				}
			}
		}

		[ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
		public int UltimaLineaUnidades
		{
			get { return ultimaLineaUnidades; }
			set { 
				if (ultimaLineaUnidades != value)
				{
					ultimaLineaUnidades = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UltimaLineaUnidades");
				}
			}
		}

		[ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
		public decimal PCDescompuesto
		{
			get { return pCDescompuesto; }
			set { 
				if (pCDescompuesto != value)
				{
					pCDescompuesto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PCDescompuesto");
				}
			}
		}

		[System.Runtime.Serialization.DataMemberAttribute(Name = "CertifiedMeasuresPrev", Order = 270)]
        public decimal MedidasCertificadasAnterior
		{
			get { return medidasCertificadasAnterior; }
			set { 
				if (medidasCertificadasAnterior != value)
				{
					medidasCertificadasAnterior = value;
				}
			}
		}

		/// <summary>
		/// Exposes the field unidades under this name and the MeasuresPlanned wire name. The setter
		/// stores any value with no equality check and no persistence-state call.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute(Name = "MeasuresPlanned", Order = 310)]
        public decimal MedidasProyectadas
		{
			get { return unidades; }
			set { unidades = value; }
		}

		[System.Runtime.Serialization.DataMemberAttribute(Name = "MeasuresProduced", Order = 300)]
		public decimal MedidasProducidas
		{
			get { return medidasProducidas; }
			// ChangePersistenceState runs on every assignment here, even when the new value equals
			// the stored one. Any write, including the one Copy performs, marks MedidasProducidas
			// modified.
			set { medidasProducidas = value;
            ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasProducidas");
            }
		}

		[System.Runtime.Serialization.DataMemberAttribute(Name = "MeasuresPercentagePrev", Order = 290)]
        public decimal MedidasPorcentajeAnterior
        {
			get { return medidasPorcentajeAnterior; }
			set { 
				if (medidasPorcentajeAnterior != value)
				{
					medidasPorcentajeAnterior = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasPorcentajeAnterior");
				}
			}
		}
		/// <summary>
		/// Backing fields for the line-level properties declared above them. The strings start as
		/// String.Empty, and neither constructor reassigns any of these fields.
		/// </summary>
		private int linea;
        private int contrato;
        private string capitulo = String.Empty;
        private string descompuesto = String.Empty;
        private decimal medidasPorcentaje;
        private decimal medidasCertificadas;
        private int ultimaLineaUnidades;
        private decimal pCDescompuesto;
        private decimal medidasPorcentajeAnterior;
        private decimal medidasCertificadasAnterior;
		private decimal unidades;
		private decimal medidasProducidas;
        private string descripcion = String.Empty;
        private string unidadMedida = String.Empty;

        /// <summary>
        /// Description and UnitOfMeasure are serialized (orders 50 and 62). Their setters only
        /// store the value, so edits to them do not change the persistence state.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Description", Order = 50)]
        public string Descripcion
        {
            get { return descripcion; }
            set { descripcion = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "UnitOfMeasure", Order = 62)]
        public string UnidadMedida
        {
            get { return unidadMedida; }
            set { unidadMedida = value; }
        }
     

        /// <summary>
        /// Establece si hay fact asociadas al cert de proyecto.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "IsProjectCertInvoiced", Order = 350)]
        public Zalvovex.Renrerix.Core.Facturacion.FacturaDeVenta FacturaDeCert { get; set; }

        /// <summary>
        /// Obtiene e inf. sobre la forma de pago de la facturación.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "PaymentMethod", Order = 360)]
        public string FormaDePago { get; set; }

        /// <summary>
        /// Determina si la certificación del proyecto fue facturada.
        /// </summary>
        public bool CertDeProyectoFacturada
        {
            // Recomputed on every read from whether FacturaDeCert holds an invoice. It has no
            // setter and no data member, so after deserialization it reflects only the
            // FacturaDeCert that arrived.
            get { return FacturaDeCert != null; }
        }

		/// <summary>
		/// Having no Name or Order, this member uses the property name on the wire. Under
		/// data-contract ordering it comes before every member that has an Order.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute]
        public DateTime FechaContabilizacion
        {
            get { return fechaContabilizacion; }
            set { fechaContabilizacion = value;}
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public DateTime FechaBloqueo
        {
            get { return fechaBloqueo; }
            set { fechaBloqueo = value;}
        }

		[System.Runtime.Serialization.DataMemberAttribute]
        public string EmpresaProyecto
        {
            get { return empresaProyecto; }
            set { empresaProyecto = value;}
        }

        /// <summary>
        /// Declared after their properties and without initializers. The parameterless constructor
        /// sets the two dates to DateUtil.NullValueGenexus and empresaProyecto to String.Empty. The
        /// full constructor leaves them at default(DateTime) and null.
        /// </summary>
        private DateTime fechaContabilizacion;
        private DateTime fechaBloqueo;
        private string empresaProyecto;


        //Public Functions

        /// <summary>
        /// If both objects are equal
		/// </summary>
        public override bool Equals(object obj)
        {
            // Check for null values and compare run-time types.
            return ((obj is MedicionCertificacion) && 
				(this.obra.Equals(((MedicionCertificacion)obj).Obra)) &&
				(this.presupuesto.Equals(((MedicionCertificacion)obj).Presupuesto)) &&
				(this.codigo.Equals(((MedicionCertificacion)obj).Codigo)));
        }

        /// <summary>
        /// Return hashCode
		/// </summary>
		public override int GetHashCode()
        {
            // Sums the hash codes of the same three fields Equals compares, so any two instances
            // Equals treats as equal return the same value. Codigo contributes the hash of its
            // string form, for example the hash of "12" for Codigo 12. Equals uses an is test, so
            // null or another type yields false, and it compares the strings by value.
            return this.obra.GetHashCode() + this.presupuesto.GetHashCode() + this.codigo.ToString().GetHashCode();
        }
		
		/// <summary>
		/// Clone object
		/// </summary>
		/// <returns>Clone</returns>
		public MedicionCertificacion Clone()
		{
 			// Delegates to the base GetClone and casts the result. The cast throws
 			// InvalidCastException if the returned object is not a MedicionCertificacion.
 			return (MedicionCertificacion)GetClone();
		}

		/// <summary>
		/// Copy object
		/// </summary>
		/// <param name="objBO">Object to be copied</param>
		public override void Copy(BusinessObject objBO)
		{
            // The cast throws InvalidCastException for another BusinessObject type, and a null
            // argument fails on the first member access. Values go through the public setters
            // rather than the fields, so this object records each difference as a change on
            // itself.
            MedicionCertificacion mc = (MedicionCertificacion)objBO;
			// A source with a different Obra, Presupuesto or Codigo sets IsKeyChanged here as well
			// as Modified for each differing key. Linea does the same further down.
			Obra = mc.Obra;
			Presupuesto = mc.Presupuesto;
			Codigo = mc.Codigo;
            // Properties that lack DataMemberAttribute are copied too. Copy carries over values
            // the data contract would drop.
            UltimaLineaSubfile = mc.UltimaLineaSubfile;
            IVA = mc.IVA;
            PorcentajeIVA = mc.PorcentajeIVA;
            LineaIVA = mc.LineaIVA;
            ImporteIVABase = mc.ImporteIVABase;
            IVATotal = mc.IVATotal;
            Fecha = mc.Fecha;
            UltimaLineaCert = mc.UltimaLineaCert;
            Retencion = mc.Retencion;
            LineaRetencion = mc.LineaRetencion;
            ImporteRetencion = mc.ImporteRetencion;
            UltimaLinea = mc.UltimaLinea;
            EmpresaAsiento = mc.EmpresaAsiento;
            EjercicioAsiento = mc.EjercicioAsiento;
            NumeroAsiento = mc.NumeroAsiento;
            SerieFactura = mc.SerieFactura;
            NumeroFactura = mc.NumeroFactura;
            EmpresaFacturaExceso = mc.EmpresaFacturaExceso;
            SerieFacturaExceso = mc.SerieFacturaExceso;
            NumeroFacturaExceso = mc.NumeroFacturaExceso;
            EmpresaFacturaReformado = mc.EmpresaFacturaReformado;
            SerieFacturaReformado = mc.SerieFacturaReformado;
            NúmeroFacturaReformado = mc.NúmeroFacturaReformado;
            EmpresaAsientoExceso = mc.EmpresaAsientoExceso;
            EjercicioAsientoExceso = mc.EjercicioAsientoExceso;
            NumeroAsientoExceso = mc.NumeroAsientoExceso;
            EmpresaAsientoReformado = mc.EmpresaAsientoReformado;
            EjercicioAsientoReformado = mc.EjercicioAsientoReformado;
            NumeroAsientoReformado = mc.NumeroAsientoReformado;
            ImporteRetencionReformado = mc.ImporteRetencionReformado;
            BaseImponibleReformado = mc.BaseImponibleReformado;
            ImporteIVAReformado = mc.ImporteIVAReformado;
            ImporteRetencionExceso = mc.ImporteRetencionExceso;
            BaseImponibleExceso = mc.BaseImponibleExceso;
            ImporteIVAExceso = mc.ImporteIVAExceso;
            IvaCodigo = mc.IvaCodigo;
            Observacion = mc.Observacion;
            Linea = mc.Linea;
            Contrato = mc.Contrato;
            Capitulo = mc.Capitulo;
            Descompuesto = mc.Descompuesto;
            MedidasPorcentaje = mc.MedidasPorcentaje;
            MedidasCertificadas = mc.MedidasCertificadas;
            UltimaLineaUnidades = mc.UltimaLineaUnidades;
            PCDescompuesto = mc.PCDescompuesto;
            // This setter only reacts to a differing value. MedidasProyectadas on the next line
            // stores with no change report at all.
            MedidasCertificadasAnterior = mc.MedidasCertificadasAnterior;
            MedidasProyectadas = mc.MedidasProyectadas;
            // MedidasProducidas reports a modification on every assignment, so after Copy it is
            // marked modified even when both objects already held the same amount.
            MedidasProducidas = mc.MedidasProducidas;
            MedidasPorcentajeAnterior = mc.MedidasPorcentajeAnterior;
            Descripcion = mc.Descripcion;
            UnidadMedida = mc.UnidadMedida;
            // Assigns the invoice value held by the source. CertDeProyectoFacturada on this object
            // then gives the same answer as on the source.
            FacturaDeCert = mc.FacturaDeCert;
            FormaDePago = mc.FormaDePago;
            // The last three assignments, like Descripcion, UnidadMedida, FacturaDeCert and
            // FormaDePago above, go through plain setters and leave the persistence state
            // untouched.
            FechaContabilizacion = mc.FechaContabilizacion;
            FechaBloqueo = mc.FechaBloqueo;
            EmpresaProyecto = mc.EmpresaProyecto;
      }
	}
}
