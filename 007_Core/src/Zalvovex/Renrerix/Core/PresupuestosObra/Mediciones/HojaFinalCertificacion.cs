/*
 * Holds one line of a final certification sheet as a serializable business object whose identity
 * is the combination of Obra, Presupuesto, Certificacion and Linea. Each property setter acts only
 * when the new value differs from the stored one. It then stores the value and reports the
 * property name to ChangePersistenceState as Modified, and the four identity setters also raise
 * IsKeyChanged. The validation attributes only declare limits and required rules; nothing in the
 * class checks them. Equals and GetHashCode look only at the identity fields, and Copy routes
 * every value through the setters so change tracking sees it.
 */
#region Referencias
using System;
using System.Runtime.Serialization;
using EvilAttributes;
#endregion


namespace Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones
{
    [DataContract]
    public class HojaFinalCertificacion : BusinessObject
    {
        #region campos

        /// <summary>
        /// The next four fields are the identity: Equals, GetHashCode and the IsKeyChanged flag all
        /// depend on them and on nothing else.
        /// </summary>
        private string obra;
        private string presupuesto;
        private int certificacion;
        private int linea;

        /// <summary>
        /// Descriptive and amount fields that play no part in identity, so changing them never
        /// raises IsKeyChanged.
        /// </summary>
        private string literal;
        private string operacion;
        private decimal porcentaje;

        /// <summary>
        /// Linea1 and Linea2 carry a positive-number validation attribute in addition to their
        /// length limit.
        /// </summary>
        private int linea1;
        private int linea2;
        private decimal total;

        /// <summary>
        /// AplicarRetencion and ImporteFijo are strings limited to one character by their
        /// attributes.
        /// </summary>
        private string aplicarRetencion;
        private decimal totalRetencion;

        private string importeFijo;
        private decimal totalExceso;
        private decimal importeRetencionExceso;
        private decimal totalReformado;
        private decimal importeRetencionReformado;

        #endregion


        #region Constructores

        /// <summary>
        /// Fields are assigned directly rather than through the setters, so a fresh instance has no
        /// Modified notifications. Strings start empty rather than null, so Equals and GetHashCode
        /// can read them on a new instance.
        /// </summary>
        public HojaFinalCertificacion()
        {

            obra = string.Empty;
            presupuesto = string.Empty;
            certificacion = 0;
            linea = 0;

            literal = string.Empty;
            operacion = string.Empty;
            porcentaje = 0;

            linea1 = 0;
            linea2 = 0;
            total = 0;

            aplicarRetencion = string.Empty;
            totalRetencion = 0;

            importeFijo = string.Empty;
            totalExceso = 0;
            importeRetencionExceso = 0;
            totalReformado = 0;
            importeRetencionReformado = 0;

        }

        /// <summary>
        /// Assigns every field directly, bypassing the setters, so neither ChangePersistenceState
        /// nor IsKeyChanged is touched. Strings are stored exactly as given, including null, and
        /// Equals calls a method on the obra and presupuesto fields of this side.
        /// </summary>
        public HojaFinalCertificacion(string obra, string
            presupuesto, int certificacion, int
            linea, string literal, string
            operacion, decimal porcentaje, int
            linea1, int linea2, decimal total, string
            aplicarRetencion, decimal totalRetencion,
            string importeFijo, decimal totalExceso,
            decimal importeRetencionExceso,
            decimal totalReformado, decimal
            importeRetencionReformado)
        {

            this.obra = obra;
            this.presupuesto = presupuesto;
            this.certificacion = certificacion;
            this.linea = linea;

            this.literal = literal;
            this.operacion = operacion;
            this.porcentaje = porcentaje;

            this.linea1 = linea1;
            this.linea2 = linea2;
            this.total = total;

            this.aplicarRetencion = aplicarRetencion;
            this.totalRetencion = totalRetencion;

            this.importeFijo = importeFijo;
            this.totalExceso = totalExceso;
            this.importeRetencionExceso = importeRetencionExceso;
            this.totalReformado = totalReformado;
            this.importeRetencionReformado = importeRetencionReformado;


        }


        #endregion


        #region Propiedades

        /// <summary>
        /// The != test uses string value equality, so assigning the same text again does nothing
        /// and leaves the persistence state alone. Key setters set IsKeyChanged before reporting
        /// the change.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember]
        public string Obra
        {
            get { return this.obra; }
            set
            {
                if (this.obra != value)
                {
                    this.obra = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Obra");
                }
            }
        }


        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember]
        public string Presupuesto
        {
            get { return this.presupuesto; }
            set
            {
                if (this.presupuesto != value)
                {
                    this.presupuesto = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Presupuesto");
                }
            }
        }


        /// <summary>
        /// On integer properties the length attribute carries a digit count, here 4, as its message
        /// says.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
        [DataMember]
        public int Certificacion
        {
            get { return this.certificacion; }
            set
            {
                if (this.certificacion != value)
                {
                    this.certificacion = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Certificacion");
                }
            }
        }


        /// <summary>
        /// Last identity property: like the other three, changing it sets IsKeyChanged and changes
        /// the result of GetHashCode.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember]
        public int Linea
        {
            get { return this.linea; }
            set
            {
                if (this.linea != value)
                {
                    this.linea = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Linea");
                }
            }
        }


        /// <summary>
        /// Non-key setter: it reports Modified with the property name but leaves IsKeyChanged as it
        /// was.
        /// </summary>
        [ValidateMaxLength(40, "El largo no puede superar 40 caracteres.")]
        [DataMember]
        public string Literal
        {
            get { return this.literal; }
            set
            {
                if (this.literal != value)
                {
                    this.literal = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Literal");
                }
            }
        }


        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [DataMember]
        public string Operacion
        {
            get { return this.operacion; }
            set
            {
                if (this.operacion != value)
                {
                    this.operacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Operacion");
                }
            }
        }


        /// <summary>
        /// Decimal != compares numeric value and ignores scale. For example, after 1.0m is stored,
        /// setting 1.00m counts as equal, and no Modified state is reported.
        /// </summary>
        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        [DataMember]
        public decimal Porcentaje
        {
            get { return this.porcentaje; }
            set
            {
                if (this.porcentaje != value)
                {
                    this.porcentaje = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Porcentaje");
                }
            }
        }


        /// <summary>
        /// Validation only: the setter stores any int, including zero or negatives, and the
        /// attributes hold the rules.
        /// </summary>
        [ValidateMaxLength(7, "El largo no puede superar 7 caracteres.")]
        [ValidatePositiveNumber(true, "El valor no es positivo.")]
        [DataMember]
        public int Linea1
        {
            get { return this.linea1; }
            set
            {
                if (this.linea1 != value)
                {
                    this.linea1 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Linea1");
                }
            }
        }


        [ValidateMaxLength(7, "El largo no puede superar 7 caracteres.")]
        [ValidatePositiveNumber(true, "El valor no es positivo.")]
        [DataMember]
        public int Linea2
        {
            get { return this.linea2; }
            set
            {
                if (this.linea2 != value)
                {
                    this.linea2 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Linea2");
                }
            }
        }


        /// <summary>
        /// Total allows 21 digits, while TotalRetencion and the exceso/reformado amounts below
        /// allow 17.
        /// </summary>
        [ValidateMaxLength(21, "El largo no puede superar 21 dígitos.")]
        [DataMember]
        public decimal Total
        {
            get { return this.total; }
            set
            {
                if (this.total != value)
                {
                    this.total = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Total");
                }
            }
        }


        /// <summary>
        /// Single-character flag by its length attribute; the setter stores any string, including
        /// null or longer text.
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [DataMember]
        public string AplicarRetencion
        {
            get { return this.aplicarRetencion; }
            set
            {
                if (this.aplicarRetencion != value)
                {
                    this.aplicarRetencion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AplicarRetencion");
                }
            }
        }


        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [DataMember]
        public decimal TotalRetencion
        {
            get { return this.totalRetencion; }
            set
            {
                if (this.totalRetencion != value)
                {
                    this.totalRetencion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TotalRetencion");
                }
            }
        }


        /// <summary>
        /// Same one-character limit as AplicarRetencion, with the same store-then-report setter.
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [DataMember]
        public string ImporteFijo
        {
            get { return this.importeFijo; }
            set
            {
                if (this.importeFijo != value)
                {
                    this.importeFijo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteFijo");
                }
            }
        }


        /// <summary>
        /// Amount properties from here on follow the same pattern: compare, store, report Modified
        /// under the property name.
        /// </summary>
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [DataMember]
        public decimal TotalExceso
        {
            get { return this.totalExceso; }
            set
            {
                if (this.totalExceso != value)
                {
                    this.totalExceso = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TotalExceso");
                }
            }
        }


        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [DataMember]
        public decimal ImporteRetencionExceso
        {
            get { return this.importeRetencionExceso; }
            set
            {
                if (this.importeRetencionExceso != value)
                {
                    this.importeRetencionExceso = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteRetencionExceso");
                }
            }
        }


        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [DataMember]
        public decimal TotalReformado
        {
            get { return this.totalReformado; }
            set
            {
                if (this.totalReformado != value)
                {
                    this.totalReformado = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TotalReformado");
                }
            }
        }


        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [DataMember]
        public decimal ImporteRetencionReformado
        {
            get { return this.importeRetencionReformado; }
            set
            {
                if (this.importeRetencionReformado != value)
                {
                    this.importeRetencionReformado = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteRetencionReformado");
                }
            }
        }
        #endregion


        #region métodos públicos


        #region methods


        /// <summary>
        /// True only when obj is a HojaFinalCertificacion (a null obj fails the is test) and all
        /// four identity fields match. String fields compare ordinally, case-sensitive. Amounts and
        /// flags are ignored, so two lines that differ only in Total are still equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is HojaFinalCertificacion &&
             (this.obra.Equals(((HojaFinalCertificacion)obj).Obra) && this.presupuesto.Equals(((HojaFinalCertificacion)obj).Presupuesto) && this.certificacion.Equals(((HojaFinalCertificacion)obj).Certificacion) && this.linea.Equals(((HojaFinalCertificacion)obj).Linea));
        }

        /// <summary>
        /// Concatenates the identity fields with no separator, passes the text to getSHA1 and
        /// returns the GetHashCode of that result. For example, obra "A1" with presupuesto "B" and
        /// obra "A" with presupuesto "1B" both give "A1B" plus the numbers, so they share a hash;
        /// Equals still tells them apart. The hash follows the key properties, so it changes if a
        /// key is edited while the object sits in a hash-based collection.
        /// </summary>
        public override int GetHashCode()
        {
            return (getSHA1(this.obra + this.presupuesto + this.certificacion.ToString() + this.linea.ToString())).GetHashCode();
        }


        /// <summary>
        /// Hides the base Clone with a typed version; the cast assumes GetClone returns a
        /// HojaFinalCertificacion and throws InvalidCastException otherwise.
        /// </summary>
        public new HojaFinalCertificacion Clone()
        {
            return (HojaFinalCertificacion)GetClone();
        }

        /// <summary>
        /// The cast throws InvalidCastException when objBO is another BusinessObject type, and a
        /// null objBO fails at the first property read. Assigning through the properties rather
        /// than the fields means only values that differ report Modified, and a differing key also
        /// sets IsKeyChanged.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            HojaFinalCertificacion tempVar = (HojaFinalCertificacion)objBO;
            // The identity properties are copied first, so IsKeyChanged is already set before the
            // other values arrive.
            Obra = tempVar.Obra;
            Presupuesto = tempVar.Presupuesto;
            Certificacion = tempVar.Certificacion;
            Linea = tempVar.Linea;
            Literal = tempVar.Literal;
            Operacion = tempVar.Operacion;
            Porcentaje = tempVar.Porcentaje;
            Linea1 = tempVar.Linea1;
            Linea2 = tempVar.Linea2;
            Total = tempVar.Total;
            AplicarRetencion = tempVar.AplicarRetencion;
            TotalRetencion = tempVar.TotalRetencion;
            ImporteFijo = tempVar.ImporteFijo;
            TotalExceso = tempVar.TotalExceso;
            ImporteRetencionExceso = tempVar.ImporteRetencionExceso;
            TotalReformado = tempVar.TotalReformado;
            ImporteRetencionReformado = tempVar.ImporteRetencionReformado;

        }


        #endregion



        #endregion
    }
}
