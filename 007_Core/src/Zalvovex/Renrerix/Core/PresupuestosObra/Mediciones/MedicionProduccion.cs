/*
 * Holds one production measurement for a work's budget on a given date, with planned, produced and
 * percentage quantities for the current and previous reading, and exchanges them under English
 * contract names. The key setters and most quantity setters act only when the value changes, then
 * call ChangePersistenceState with Modified and the property name. The key setters also set
 * IsKeyChanged. Equals and GetHashCode depend only on obra, presupuesto and fecha. Copy assigns
 * through the setters, so only the fields that differ get flagged.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.ServiceModel;
using Zalvovex.Renrerix.Utils;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones
{
    /// <summary>
    /// Serialization follows Order, not declaration order: Capitulo (21) through UnidadMedida (26)
    /// are written between Presupuesto (20) and Fecha (30).
    /// </summary>
    [DataContract(Name = "ProjectProgress", Namespace = "Core")]
    public class MedicionProduccion : BusinessObject
    {
		private string obra;
        private string presupuesto;
        private DateTime fecha;
        private int ultimaLinea;
        private int contrato;
        private decimal unidades;
        private int lineaNumero;
        private decimal medidasProducidas;
        private decimal medidasporcentaje;
        private decimal medidasporcentajeanterior;
        private decimal medidasProducidasAnterior;

        /// <summary>
        /// Start empty so the descriptive strings are non-null on every constructor path.
        /// </summary>
        private string capitulo = string.Empty;
        private string descompuesto = string.Empty;
        private string descripcion = string.Empty;
        private string unidadMedida = string.Empty;

        /// <summary>
        /// Empty keys and DateUtil.MinValue give Equals and GetHashCode non-null strings to call on
        /// a freshly built object.
        /// </summary>
        public MedicionProduccion()
        {
			obra = string.Empty;
            presupuesto = string.Empty;
            fecha = DateUtil.MinValue;
            this.ultimaLinea = 0;
        }

        /// <summary>
        /// Fields are assigned directly, bypassing the setters, so a new object is neither marked
        /// Modified nor key-changed; a null obra or presupuesto stays null here.
        /// </summary>
        public MedicionProduccion(string obra, string presupuesto, DateTime fecha, int ultimaLinea)
		{
            this.obra = obra;
            this.presupuesto = presupuesto;
            this.fecha = fecha;
            this.ultimaLinea = ultimaLinea;
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")] 
        [DataMember(Name = "ProjectId", Order = 10)] public string Obra
		{
			get { return obra; }
			set 
			{
				// Assigning the current value is a no-op, so rebinding the same data does not mark
				// the object Modified.
				if(obra != value)
				{ 
                    obra = value; 
                    // Obra is one of the three fields Equals and GetHashCode use, so a change is
                    // also flagged as a key change.
                    IsKeyChanged = true; 
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Obra"); 
                }
			}
		}

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")] 
        [DataMember(Name = "EstimateId", Order = 20)] public string Presupuesto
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
        [DataMember(Name = "Date", Order = 30)] public DateTime Fecha
		{
			get { return fecha; }
			set 
			{
				if(fecha != value)
				{ 
                    fecha = value; 
                    IsKeyChanged = true; 
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Fecha"); 
                }
			}
		}

        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember(Name = "LastLine", Order = 40)] public int UltimaLinea
        {
            get { return ultimaLinea; }
            set 
            {
                // UltimaLinea is not part of the identity, so only the persistence state changes,
                // not IsKeyChanged.
                if (ultimaLinea != value)
                {
                    ultimaLinea = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UltimaLinea");
                }
            }
        }

        /// <summary>
        /// This setter and those of the other descriptive properties store the value without any
        /// change tracking, and Copy does not transfer them.
        /// </summary>
        [DataMember(Name = "Division", Order = 21)] public string Capitulo
		{
            get { return capitulo; }
            set { capitulo = value; }
        }

        [DataMember(Name = "Task", Order = 22)] public string Descompuesto
        {
            get { return descompuesto; }
            set { descompuesto = value; }
        }

        [DataMember(Name = "Contract", Order = 23)] public int Contrato
        {
            get { return contrato; }
            set { contrato = value; }
        }

        [DataMember(Name = "Percentage", Order = 50)] public decimal MedidasPorcentaje
        {
            get { return medidasporcentaje; }
            set
            {
                if (medidasporcentaje != value)
                {
                    medidasporcentaje = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasPorcentaje");
                }
            }
        }

        /// <summary>
        /// Backed by the field unidades, with no change check or tracking.
        /// </summary>
        [DataMember(Name = "PlannedWork", Order = 60)] public decimal MedidasProyectadas
        {
            get { return unidades; }
            set { unidades = value; }
        }

        [DataMember(Name = "CompletedWork", Order = 70)] public decimal MedidasProducidas
        {
            get { return medidasProducidas; }
            set
            {
                if (medidasProducidas != value)
                {
                    medidasProducidas = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasProducidas");
                }
            }
        }

        [DataMember(Name = "Description", Order = 24)] public string Descripcion
        {
            get { return descripcion; }
            set { descripcion = value; }
        }

        [DataMember(Name = "LineNumber", Order = 25)] public int LineaNumero
        {
            get { return lineaNumero; }
            set { lineaNumero = value; }
        }

        [DataMember(Name = "MeasureUnit", Order = 26)] public string UnidadMedida
        {
            get { return unidadMedida; }
            set { unidadMedida = value; }
        }

        [DataMember(Name = "PreviousPercentage", Order = 80)] public decimal MedidasPorcentajeAnterior
        {
            get { return medidasporcentajeanterior; }
            set
            {
                if (medidasporcentajeanterior != value)
                {
                    medidasporcentajeanterior = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasPorcentajeAnterior");
                }
            }
        }

        [DataMember(Name = "PreviousCompletedWork", Order = 90)] public decimal MedidasProducidasAnterior
        {
            get { return medidasProducidasAnterior; }
            set
            {
                // Unlike the other quantity setters, a change here updates only the field and
                // leaves the persistence state as it was.
                if (medidasProducidasAnterior != value)
                {
                    medidasProducidasAnterior = value;
                }
            }
        }

        /// <summary>
        /// Two records with obra "A", presupuesto "P1" and the same fecha are equal even if their
        /// quantities or descriptions differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is MedicionProduccion &&
                (this.obra.Equals(((MedicionProduccion)obj).Obra))
                && (this.presupuesto.Equals(((MedicionProduccion)obj).Presupuesto))
                && (this.fecha.Equals(((MedicionProduccion)obj).Fecha));
        }

        public override int GetHashCode()
        {
            // Sums the three key hashes, with fecha hashed through its ToString text, so records
            // that are equal under Equals get the same value.
            return (this.obra.GetHashCode() + this.presupuesto.GetHashCode() + this.fecha.ToString().GetHashCode());
        }


        public MedicionProduccion Clone()
        {
            // Delegates to the base GetClone and casts the result back to this type.
            return (MedicionProduccion)GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // A BusinessObject of any other type fails this cast with an InvalidCastException.
            MedicionProduccion source = (MedicionProduccion)objBO;
			Obra = source.Obra;
            Presupuesto = source.Presupuesto;
            Fecha = source.Fecha;
            // Fields are copied through the setters, so each differing value triggers its own
            // change tracking, and the key setters set IsKeyChanged.
            UltimaLinea = source.UltimaLinea;
            MedidasPorcentaje = source.MedidasPorcentaje;
            MedidasProducidas = source.MedidasProducidas;
            MedidasPorcentajeAnterior = source.MedidasPorcentajeAnterior;
            // MedidasProyectadas, Contrato, LineaNumero and the descriptive strings are not
            // copied.
            MedidasProducidasAnterior = source.MedidasProducidasAnterior;
        }
	}
}
