/*
 * Holds one measurement line of a budget certification, keyed by obra, presupuesto, codigo,
 * lineaDescomp and linea, and works out its quantity from units and up to three dimensions.
 * Setters mark the object Modified only when a value really changes, and key setters also set
 * IsKeyChanged. The dimension getters return 0 on subtotal marker lines, and Cantidad and
 * tieneDimensiones both read through those getters. Equality and hashing use only the five key
 * fields.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.ServiceModel;
using Zalvovex.Renrerix.Utils;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones
{
    [DataContract]
    public class LineaMedicionCertificacion : BusinessObject
    {
		/// <summary>
		/// These five fields form the identity used by Equals and GetHashCode; the rest are
		/// payload.
		/// </summary>
		private string obra;
        private string presupuesto; 
        private int codigo;
        private int lineaDescomp;
        private int linea;
        private string descripcion;
        private decimal unidades;
        private decimal altura;
        private decimal latitud;
        private decimal longitud;

        //VARIABLES NO PERSISTENTES
        private decimal subTotal;

        /* MARCADOR para TIPOS DE LINEA */
        public const string SUBTOTAL_PARCIAL = "#+";
        /// <summary>
        /// A line whose Descripcion exactly equals either marker reads its three dimensions as 0,
        /// so its Cantidad reduces to Unidades.
        /// </summary>
        public const string SUBTOTAL_ACUMULADO = "#++";
        
        public LineaMedicionCertificacion()
        {
			// Strings start empty rather than null, so Equals and GetHashCode can run on a fresh
			// instance.
			obra = string.Empty;
            presupuesto = string.Empty;
            codigo = 0;
            lineaDescomp = 0;
            linea = 0;
            descripcion = string.Empty;
            unidades = 0.0M;
            altura = 0.0M;
            latitud = 0.0M;
            longitud = 0.0M;
        }

        public LineaMedicionCertificacion(string obra, string presupuesto, int codigo, int lineaDescomp, int linea, string descripcion, decimal unidades, decimal altura, decimal latitud, decimal longitud)
		{
            // Fields are assigned directly, not through the setters, so building an instance this
            // way neither marks it Modified nor sets IsKeyChanged.
            this.obra = obra;
            this.presupuesto = presupuesto;
            this.codigo = codigo;
            this.lineaDescomp = lineaDescomp;
            this.linea = linea;
            this.descripcion = descripcion;
            this.unidades = unidades;
            this.altura = altura;
            this.latitud = latitud;
            this.longitud = longitud;
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")] 
        [DataMember] public string Obra
		{
			get { return obra; }
			set 
			{
				// The inequality check keeps an assignment of the current value from flagging the
				// object as Modified.
				if(obra != value)
				{ 
                    obra = value; 
                    IsKeyChanged = true; 
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Obra"); 
                }
			}
		}

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")] 
        [DataMember] public string Presupuesto
		{
			get { return presupuesto; }
			set 
			{
				if(presupuesto != value)
				{ 
                    presupuesto = value; 
                    IsKeyChanged = true; 
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Presupuesto"); 
                }
			}
		}

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
        [DataMember] public int Codigo
		{
			get { return codigo; }
			set 
			{
				if(codigo != value)
				{ 
                    codigo = value; 
                    IsKeyChanged = true; 
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo"); 
                }
			}
		}

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember] public int LineaDescomp
		{
			get { return lineaDescomp; }
			set 
			{
				if(lineaDescomp != value)
				{ 
                    lineaDescomp = value; 
                    IsKeyChanged = true; 
                    ChangePersistenceState(PersistenceStateEnum.Modified, "LineaDescomp"); 
                }
			}
		}

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
        [DataMember] public int Linea
		{
			get { return linea; }
			set 
			{
				if(linea != value)
				{ 
                    linea = value; 
                    IsKeyChanged = true;
                    OnPropertyChanged("Linea");
                }
			}
		}

        [ValidateMaxLength(200, "El largo no puede superar 200 caracteres.")]
        [DataMember] public string Descripcion
		{
			get { return descripcion; }
			set 
			{
				if(descripcion != value)
				{ 
                    descripcion = value; 
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion"); 
                }
			}
		}

        [ValidateMaxLength(14, "El largo no puede superar 14 dígitos.")]
        [DataMember] public decimal Unidades
		{
			get { return unidades; }
			set 
			{
				// Cantidad depends on this value, so its change notification is raised as well.
				if(unidades != value)
				{ 
                    unidades = value; 
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Unidades");
                    OnPropertyChanged("Cantidad");
                }
			}
		}

        [ValidateMaxLength(14, "El largo no puede superar 14 dígitos.")]
        [DataMember] public decimal Altura
		{
			get 
            { 
                // The stored value is left intact; only the read is zeroed for marker lines, so
                // altura is returned again once Descripcion stops being a marker.
                decimal result = altura;

                if (descripcion == SUBTOTAL_PARCIAL || descripcion == SUBTOTAL_ACUMULADO)
                {
                    result = 0;
                }

                return result; 
            }
			set 
			{
				if(altura != value)
				{ 
                    altura = value; 
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Altura");
                    OnPropertyChanged("Cantidad");
                }
			}
		}

        [ValidateMaxLength(14, "El largo no puede superar 14 dígitos.")]
        [DataMember] public decimal Latitud
		{
			get 
            {
                decimal result = latitud;

                if (descripcion == SUBTOTAL_PARCIAL || descripcion == SUBTOTAL_ACUMULADO)
                {
                    result = 0;
                }

                return result; 
            }
			set 
			{
				if(latitud != value)
				{ 
                    latitud = value; 
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Latitud");
                    OnPropertyChanged("Cantidad");
                }
			}
		}

        [ValidateMaxLength(14, "El largo no puede superar 14 dígitos.")]
        [DataMember] public decimal Longitud
		{
			get 
            {
                decimal result = longitud;

                if (descripcion == SUBTOTAL_PARCIAL || descripcion == SUBTOTAL_ACUMULADO)
                {
                    result = 0;
                }

                return result; 
            }
			set 
			{
				if(longitud != value)
				{ 
                    longitud = value; 
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Longitud");
                    OnPropertyChanged("Cantidad");
                }
			}
		}

        /// <summary>
        /// Computed on every read; the empty setter lets a serialized value be assigned back and
        /// discarded.
        /// </summary>
        [DataMember] public decimal Cantidad
        {
            get { 
                // A dimension of 0 counts as factor 1, so an unset dimension does not zero the
                // product. Example: Unidades 2, Altura 3, Latitud 0, Longitud 0.5 gives 2 × 3 × 1
                // × 0.5 = 3.
                decimal alturaTmp = 1.0M, latitudTmp = 1.0M, longitudTmp = 1.0M;
                // Reads the properties, not the fields, so marker lines fall back to Unidades
                // alone.
                if (Altura != 0) { alturaTmp = Altura; }
                if (Latitud != 0) { latitudTmp = Latitud; }
                if (Longitud != 0) { longitudTmp = Longitud; }
                return Unidades * alturaTmp  * latitudTmp * longitudTmp; }
            set { }
        }

        /// <summary>
        /// The setter neither marks the object Modified nor raises a change notification.
        /// </summary>
        [DataMember] public decimal SubTotal
        {
            get { return subTotal; }
            set
            {
                if (subTotal != value)
                {
                    subTotal = value;
                }
            }
        }
        
        /// <summary>
        /// Only the key fields are compared, so two lines with different descriptions or
        /// measurements but the same key are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is LineaMedicionCertificacion &&
                (this.obra.Equals(((LineaMedicionCertificacion)obj).Obra))
                && (this.presupuesto.Equals(((LineaMedicionCertificacion)obj).Presupuesto))
                && (this.codigo.Equals(((LineaMedicionCertificacion)obj).Codigo))
                && (this.lineaDescomp.Equals(((LineaMedicionCertificacion)obj).LineaDescomp))
                && (this.linea.Equals(((LineaMedicionCertificacion)obj).Linea));
        }

        public override int GetHashCode()
        {
            // Builds the key text by plain concatenation, passes it to getSHA1, and takes that
            // result's hash. Equal keys therefore give equal hashes, which keeps this consistent
            // with Equals.
            return getSHA1(this.obra + this.presupuesto + this.codigo.ToString() + this.lineaDescomp.ToString() + this.linea.ToString()).GetHashCode();
        }

        /// <summary>
        /// Throws InvalidCastException if objBO is not a LineaMedicionCertificacion.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            LineaMedicionCertificacion source = (LineaMedicionCertificacion)objBO;
			// Each assignment goes through a setter, so every field that differs marks this object
			// Modified, and the key fields also set IsKeyChanged.
			Obra = source.Obra;
            Presupuesto = source.Presupuesto;
            Codigo = source.Codigo;
            LineaDescomp = source.LineaDescomp;
            Linea = source.Linea;
            Descripcion = source.Descripcion;
            Unidades = source.Unidades;
            // The source getters return 0 for a marker line, so copying one stores zeros in this
            // instance's dimensions rather than the source's stored values.
            Altura = source.Altura;
            Latitud = source.Latitud;
            Longitud = source.Longitud;
        }

        /// <summary>
        /// Returns true when at least one dimension is neither 0 nor 1, since both of those act as
        /// a neutral factor in Cantidad. Example: Altura 1, Longitud 0, Latitud 2.5 gives true;
        /// marker lines always give false.
        /// </summary>
        public bool tieneDimensiones()
        {
            return (
                ((this.Altura != 0) && (this.Altura != 1)) ||
                ((this.Longitud != 0) && (this.Longitud != 1)) ||
                ((this.Latitud != 0) && (this.Latitud != 1))
                );
        }
	}
}
