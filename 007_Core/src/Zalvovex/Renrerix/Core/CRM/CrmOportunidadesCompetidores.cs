/*
 * Records one competitor account's bid on a version of an opportunity: offered and actual amounts,
 * currency, margin and low-bid figures, three partial scores plus a total, an award flag and a
 * comment. The key is IdOportunidad, IdOportunidadVersion and IdCuenta, whose setters set
 * IsKeyChanged, and each persisted setter reports Modified with its property name only when the
 * value actually changes. Account details are serialized but untracked. IsValid extends the
 * inherited check by calling CleanExternalErrors first.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.CRM
{
    [DataContract]
	public class CrmOportunidadesCompetidores: Zalvovex.Renrerix.Core.BusinessObject
	{
        #region Attributes

        private Int64 idOportunidad;
		private Int64 idOportunidadVersion;
		private Int64 idCuenta;
		private Decimal importeOferta;
		private String idMonedaOferta;
		private Decimal importeReal;
		private Decimal margenTeorico;
		private Decimal calculoBaja;
		private Decimal bajaTemeraria;
		private Int32 puntuacion1;
		private Int32 puntuacion2;
		private Int32 puntuacion3;
		private Int32 puntuacionTotal;
		private Boolean adjudicado;
        private String comentario;
        /// <summary>
        /// Declared with empty defaults since neither constructor touches them; unlike
        /// CrmOportunidadesClientes there is no IdTipoCuenta here.
        /// </summary>
        private string nombreCuenta = String.Empty;
        private string tipoCuenta = String.Empty;
        private string telCuenta = String.Empty;
        private string faxCuenta = String.Empty;
        private string webCuenta = String.Empty;

        #endregion

        #region Construction

        /// <summary>
        /// A new competitor starts with zero amounts and scores, an empty currency id, Adjudicado
        /// false and an empty comment.
        /// </summary>
        public CrmOportunidadesCompetidores() : base() {
			idOportunidad = 0;
			idOportunidadVersion = 0;
			idCuenta = 0;
			importeOferta = 0;
			idMonedaOferta = String.Empty;
			importeReal = 0;
			margenTeorico = 0;
			calculoBaja = 0;
			bajaTemeraria = 0;
			puntuacion1 = 0;
			puntuacion2 = 0;
			puntuacion3 = 0;
			puntuacionTotal = 0;
			adjudicado = false;
			comentario = String.Empty;
		}

		/// <summary>
		/// Takes all fifteen persisted values in declaration order and writes the fields directly,
		/// so nothing is marked Modified or key-changed, and null strings are stored as given.
		/// </summary>
		public CrmOportunidadesCompetidores(Int64 idOportunidad, 
			Int64 idOportunidadVersion, 
			Int64 idCuenta, 
			Decimal importeOferta, 
			String idMonedaOferta, 
			Decimal importeReal, 
			Decimal margenTeorico, 
			Decimal calculoBaja, 
			Decimal bajaTemeraria, 
			Int32 puntuacion1, 
			Int32 puntuacion2, 
			Int32 puntuacion3, 
			Int32 puntuacionTotal, 
			Boolean adjudicado, 
			String comentario) : base() {
			this.idOportunidad = idOportunidad;
			this.idOportunidadVersion = idOportunidadVersion;
			this.idCuenta = idCuenta;
			this.importeOferta = importeOferta;
			this.idMonedaOferta = idMonedaOferta;
			this.importeReal = importeReal;
			this.margenTeorico = margenTeorico;
			this.calculoBaja = calculoBaja;
			this.bajaTemeraria = bajaTemeraria;
			this.puntuacion1 = puntuacion1;
			this.puntuacion2 = puntuacion2;
			this.puntuacion3 = puntuacion3;
			this.puntuacionTotal = puntuacionTotal;
			this.adjudicado = adjudicado;
			this.comentario = comentario;
		}

        #endregion

        #region Properties
        
		[EvilAttributes.ValidateRequired("Identificador de Oportunidad: Campo Obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "Identificador de Oportunidad: El largo no puede superar 10 dígitos.")]
		[DataMember] 
		public Int64 IdOportunidad {
			get { return idOportunidad; }
			set {
				if (idOportunidad != value) {
				    idOportunidad = value;
					IsKeyChanged = true;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "IdOportunidad");
				}
			}		    
		}


		[EvilAttributes.ValidateRequired("Version de Oportunidad: Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "Version de Oportunidad: El largo no puede superar 10 dígitos.")]
		[DataMember] 
		public Int64 IdOportunidadVersion {
			get { return idOportunidadVersion; }
			set {
				if (idOportunidadVersion != value) {
				    idOportunidadVersion = value;
					IsKeyChanged = true;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "IdOportunidadVersion");
				}
			}		    
		}


		[EvilAttributes.ValidateRequired("Identificador de Cuenta: Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "Identificador de Cuenta: El largo no puede superar 10 dígitos.")]
			[DataMember]
		public Int64 IdCuenta {
			get { return idCuenta; }
			set {
				// Equals treats two bids from the same account on the same opportunity version as
				// one competitor, so a new IdCuenta is flagged as a key change.
				if (idCuenta != value) {
				    idCuenta = value;
					IsKeyChanged = true;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "IdCuenta");
				}
			}		    
		}


		/// <summary>
		/// The setter accepts any decimal; limits such as the 14 digits here are left to the
		/// validation attributes.
		/// </summary>
		[EvilAttributes.ValidateRequired("Importe de Oferta: Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(14, "Importe de Oferta: El largo no puede superar 14 dígitos.")]
		[DataMember] 
		public Decimal ImporteOferta {
			get { return importeOferta; }
			set {
				// Decimal equality ignores trailing zeros, so assigning 1500.00 over 1500.0 is not
				// a change: no Modified state is reported and the stored value keeps its old
				// scale.
				if (importeOferta != value) {
				    importeOferta = value;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "ImporteOferta");
				}
			}		    
		}


		[EvilAttributes.ValidateRequired("Identificador de Moneda de Oferta: Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(5, "Identificador de Moneda de Oferta: El largo no puede superar 5 caracteres.")]
		[DataMember] 
		public String IdMonedaOferta {
			get { return idMonedaOferta; }
			set {
				// The comparison is ordinal, so "abc" replacing "ABC" counts as a change and
				// reports Modified.
				if (idMonedaOferta != value) {
				    idMonedaOferta = value;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "IdMonedaOferta");
				}
			}		    
		}


		/// <summary>
		/// Unlike ImporteOferta, ImporteReal carries no required rule, only the length limit.
		/// </summary>
		[EvilAttributes.ValidateMaxLength(14, "Importe Real: El largo no puede superar 14 dígitos.")]
		[DataMember] 
		public Decimal ImporteReal {
			get { return importeReal; }
			set {
				if (importeReal != value) {
				    importeReal = value;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "ImporteReal");
				}
			}		    
		}


		[EvilAttributes.ValidateMaxLength(14, "Margen Teorico: El largo no puede superar 14 dígitos.")]
		[DataMember] 
		public Decimal MargenTeorico {
			get { return margenTeorico; }
			set {
				if (margenTeorico != value) {
				    margenTeorico = value;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "MargenTeorico");
				}
			}		    
		}


		[EvilAttributes.ValidateMaxLength(14, "Calculo de Baja: El largo no puede superar 14 dígitos.")]
		[DataMember] 
		public Decimal CalculoBaja {
			get { return calculoBaja; }
			set {
				if (calculoBaja != value) {
				    calculoBaja = value;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "CalculoBaja");
				}
			}		    
		}


		/// <summary>
		/// Stored as given; nothing in this class derives CalculoBaja or BajaTemeraria from the
		/// amounts or the margin.
		/// </summary>
		[EvilAttributes.ValidateMaxLength(14, "Baja Temeraria: El largo no puede superar 14 dígitos.")]
		[DataMember] 
		public Decimal BajaTemeraria {
			get { return bajaTemeraria; }
			set {
				if (bajaTemeraria != value) {
				    bajaTemeraria = value;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "BajaTemeraria");
				}
			}		    
		}


		/// <summary>
		/// Each partial score is an Int32 limited by its attribute to 6 digits; the setter itself
		/// does no range check.
		/// </summary>
		[EvilAttributes.ValidateMaxLength(6, "Puntuacion 1: El largo no puede superar 6 dígitos.")]
		[DataMember] 
		public Int32 Puntuacion1 {
			get { return puntuacion1; }
			set {
				if (puntuacion1 != value) {
				    puntuacion1 = value;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "Puntuacion1");
				}
			}		    
		}


		[EvilAttributes.ValidateMaxLength(6, "Puntuacion 2: El largo no puede superar 6 dígitos.")]
		[DataMember] 
		public Int32 Puntuacion2 {
			get { return puntuacion2; }
			set {
				if (puntuacion2 != value) {
				    puntuacion2 = value;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "Puntuacion2");
				}
			}		    
		}


		[EvilAttributes.ValidateMaxLength(6, "Puntuacion 3: El largo no puede superar 6 dígitos.")]
		[DataMember] 
		public Int32 Puntuacion3 {
			get { return puntuacion3; }
			set {
				if (puntuacion3 != value) {
				    puntuacion3 = value;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "Puntuacion3");
				}
			}		    
		}


		/// <summary>
		/// PuntuacionTotal is set independently: the class never sums Puntuacion1 to Puntuacion3,
		/// so scores of 30, 25 and 40 only show a total of 95 if something assigns 95 here.
		/// </summary>
		[EvilAttributes.ValidateMaxLength(6, "Puntuacion Total: El largo no puede superar 6 dígitos.")]
		[DataMember] 
		public Int32 PuntuacionTotal {
			get { return puntuacionTotal; }
			set {
				if (puntuacionTotal != value) {
				    puntuacionTotal = value;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "PuntuacionTotal");
				}
			}		    
		}


		[DataMember] 
		public Boolean Adjudicado {
			get { return adjudicado; }
			set {
				// The award flag has no validation and is not part of the key, so flipping it
				// changes the persistence state but never equality.
				if (adjudicado != value) {
				    adjudicado = value;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "Adjudicado");
				}
			}		    
		}


		[EvilAttributes.ValidateMaxLength(1000, "Comentario: El largo no puede superar 1000 caracteres.")]
		[DataMember] 
		public String Comentario {
			get { return comentario; }
			set {
				if (comentario != value) {
				    comentario = value;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "Comentario");
				}
			}		    
		}
        [DataMember]
        public string NombreCuenta
        {
            get { return nombreCuenta; }
            // These account details bypass ChangePersistenceState, so setting them marks nothing
            // on the object.
            set { if (nombreCuenta != value)  nombreCuenta = value; }
        }
        [DataMember]
        public string TipoCuenta
        {
            get { return tipoCuenta; }
            set { if (tipoCuenta != value) tipoCuenta = value; }
        }
        [DataMember]
        public string TelCuenta
        {
            get { return telCuenta; }
            set { if (telCuenta != value) telCuenta = value; }
        }
        [DataMember]
        public string FaxCuenta
        {
            get { return faxCuenta; }
            set { if (faxCuenta != value) faxCuenta = value; }
        }
        [DataMember]
        public string WebCuenta
        {
            get { return webCuenta; }
            set { if (webCuenta != value) webCuenta = value; }
        }
        #endregion

        #region Methods

        public override bool Equals(object obj)
		{
			// Amounts, scores, the award flag and the comment are ignored; only the three ids
			// decide equality.
			return obj is CrmOportunidadesCompetidores && 
				idOportunidad.Equals(((CrmOportunidadesCompetidores)obj).IdOportunidad) && 
				idOportunidadVersion.Equals(((CrmOportunidadesCompetidores)obj).IdOportunidadVersion) && 
                idCuenta.Equals(((CrmOportunidadesCompetidores)obj).IdCuenta);
		}

		public override int GetHashCode()
		{
			// Same additive scheme as the other entities: the string hash of each id summed,
			// consistent with Equals because both read only the ids.
			return idOportunidad.ToString().GetHashCode() +
				idOportunidadVersion.ToString().GetHashCode() +
				idCuenta.ToString().GetHashCode() ;
		}

		public CrmOportunidadesCompetidores Clone() 
		{
			return (CrmOportunidadesCompetidores)GetClone();
		}

		public override void Copy(Zalvovex.Renrerix.Core.BusinessObject objBO)
		{
			// Copies the fifteen persisted values through their setters, key fields first, so
			// differing ids set IsKeyChanged and every differing field reports Modified; the
			// account details are not copied, and a foreign-type objBO throws at this cast while a
			// null one fails on the first read.
			CrmOportunidadesCompetidores copy = (CrmOportunidadesCompetidores)objBO;
			IdOportunidad = copy.IdOportunidad;
			IdOportunidadVersion = copy.IdOportunidadVersion;
			IdCuenta = copy.IdCuenta;
			ImporteOferta = copy.ImporteOferta;
			IdMonedaOferta = copy.IdMonedaOferta;
			ImporteReal = copy.ImporteReal;
			MargenTeorico = copy.MargenTeorico;
			CalculoBaja = copy.CalculoBaja;
			BajaTemeraria = copy.BajaTemeraria;
			Puntuacion1 = copy.Puntuacion1;
			Puntuacion2 = copy.Puntuacion2;
			Puntuacion3 = copy.Puntuacion3;
			PuntuacionTotal = copy.PuntuacionTotal;
			Adjudicado = copy.Adjudicado;
			Comentario = copy.Comentario;
		}

        public override bool IsValid()
	    {
	        // Runs before base.IsValid on every call, so whatever CleanExternalErrors clears is
	        // gone before the inherited validation produces the result.
	        CleanExternalErrors();
            return base.IsValid();
        }

        #endregion
    }

}
