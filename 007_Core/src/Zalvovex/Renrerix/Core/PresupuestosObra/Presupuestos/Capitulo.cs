/*
 * Capitulo is a serializable record identified by three codes (Obra, Presupuesto, Codigo) that
 * holds description, quantity, price and subcontracting figures, plus level and graph data kept
 * only at runtime. Each tracked property setter compares the new value with the stored one. Only
 * when the value differs does it store it and call ChangePersistenceState with Modified and a
 * property name; the three key setters also set IsKeyChanged. The parameterless constructor fills
 * in defaults, the full constructor writes fields directly, and Copy pulls values from another
 * Capitulo through the setters so the change tracking runs. Equals and GetHashCode depend only on
 * the three key codes.
 */
using System;
using EvilAttributes;
using NGenerics.DataStructures.General;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos
{
    /// <summary>
    /// The contract is exposed as "Division" in namespace "Core". With DataContractAttribute only
    /// members marked DataMember are serialized, so most figures here (access codes, line counters,
    /// units and amounts per resource type) are left out of this contract.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "Division", Namespace = "Core")]
	public class Capitulo : BusinessObject
	{
		/// <summary>
		/// Backing fields for the public properties. obrCod, tPreCod and capCod hold Obra,
		/// Presupuesto and Codigo, the only values that Equals and GetHashCode look at.
		/// </summary>
		private string obrCod;
		private string tPreCod;
		private string capCod;
		private string capDes;
		private int capNumL;
		private string capDesp;
		private string capZon;
		private string capSubt;
		private int cSCodL;
		private decimal cSUniCon;
		private decimal cSUniPenEj;
		private decimal cSPrePPro;
		private decimal cSPv3;
		private decimal cSSUniMaq;
		private decimal cSSUniMO;
		private decimal cSSUniMT;
		private decimal cSSUniTot;
		private decimal cSSImpMaq;
		private decimal cSSImpMT;
		private decimal cSSImpMO;
		private decimal cSSImpTot;
		private int cSSubtMO;
		private int cSSubtMT;
		private int cSSubtMQ;
		private int cSSubtTot;
		private bool capSubDes;
		private long pDNumL;
		private string cCod;
		private string aCod;
		private decimal cSSubtPA;
		private decimal cSSImpPA;
		private int cSSUniPA;
		private bool cSSDes;

        /// <summary>
        /// nivel, niveles and grafo are outside the change tracking: their setters store the value
        /// with no comparison and no ChangePersistenceState call, and Copy does not carry them
        /// over.
        /// </summary>
        private int nivel;
        private int[] niveles;
        private Graph<string> grafo;

        public const int SUBCONTRATADO = 1;
        /// <summary>
        /// Backing store for NombreCompuesto; the getter overwrites it on every read.
        /// </summary>
        private string _NombreCompuesto = string.Empty;

		/// <summary>
		/// Defaults for a new record: key and description strings start empty, counters and amounts
		/// at zero, and flags false. The three access codes start as "?", "Z" and "S", and
		/// CodigoAuxiliar starts as a single space.
		/// </summary>
		public Capitulo()
		{
			obrCod = string.Empty;
			tPreCod = string.Empty;
			capCod = string.Empty;
			capDes = string.Empty;
			capNumL = 0;
			capDesp = "?";
			capZon = "Z";
			capSubt = "S";
			cSCodL = 0; 
			cSUniCon = 0;
			cSUniPenEj = 0;
			cSPrePPro = 0; 
			cSPv3 = 0; 
			cSSUniMaq = 0; 
			cSSUniMO = 0; 
			cSSUniMT= 0; 
			cSSUniTot= 0; 
			cSSImpMaq= 0; 
			cSSImpMT= 0; 
			cSSImpMO= 0; 
			cSSImpTot= 0; 
			cSSubtMO = 0; 
			cSSubtMT = 0; 
			cSSubtMQ = 0; 
			cSSubtTot = 0; 
			capSubDes = false;
			pDNumL = 0;
			cCod = string.Empty; 
			aCod = " "; 
			cSSubtPA = 0; 
			cSSImpPA = 0; 
			cSSUniPA = 0; 
			cSSDes = false;
		}

		/// <summary>
		/// Assigns every field straight from its parameter without going through the setters, so no
		/// ChangePersistenceState call is made and IsKeyChanged is left untouched. nivel, niveles
		/// and grafo stay at 0, null and null. Null arguments are stored as given.
		/// </summary>
		public Capitulo(string obrCod, string tPreCod, string capCod, string capDes, int capNumL, string capDesp, string capZon, string capSubt, int cSCodL, decimal cSUniCon, decimal cSUniPenEj, decimal cSPrePPro, decimal cSPv3, decimal cSSUniMaq, decimal cSSUniMO, decimal cSSUniMT, decimal cSSUniTot, decimal cSSImpMaq, decimal cSSImpMT, decimal cSSImpMO, decimal cSSImpTot, int cSSubtMO, int cSSubtMT, int cSSubtMQ, int cSSubtTot, bool capSubDes, long pDNumL, string cCod, string aCod, decimal cSSubtPA, decimal cSSImpPA, int cSSUniPA, bool cSSDes)
		{
			this.obrCod = obrCod;
			this.tPreCod = tPreCod;
			this.capCod = capCod;
			this.capDes = capDes;
			this.capNumL = capNumL;
			this.capDesp = capDesp;
			this.capZon = capZon;
			this.capSubt = capSubt;
			this.cSCodL = cSCodL;
			this.cSUniCon = cSUniCon;
			this.cSUniPenEj = cSUniPenEj;
			this.cSPrePPro = cSPrePPro;
			this.cSPv3 = cSPv3;
			this.cSSUniMaq = cSSUniMaq;
			this.cSSUniMO = cSSUniMO;
			this.cSSUniMT = cSSUniMT;
			this.cSSUniTot = cSSUniTot;
			this.cSSImpMaq = cSSImpMaq;
			this.cSSImpMT = cSSImpMT;
			this.cSSImpMO = cSSImpMO;
			this.cSSImpTot = cSSImpTot;
			this.cSSubtMO = cSSubtMO;
			this.cSSubtMT = cSSubtMT;
			this.cSSubtMQ = cSSubtMQ;
			this.cSSubtTot = cSSubtTot;
			this.capSubDes = capSubDes;
			this.pDNumL = pDNumL;
			this.cCod = cCod;
			this.aCod = aCod;
			this.cSSubtPA = cSSubtPA;
			this.cSSImpPA = cSSImpPA;
			this.cSSUniPA = cSSUniPA;
			this.cSSDes = cSSDes;
		}

        /// <summary>
        /// First part of the identity; together with Presupuesto and Codigo it decides Equals and
        /// GetHashCode, and it is limited to 5 characters.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "ProjectId", Order = 10)]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        public string Obra
        {
            get { return obrCod; }
            set
            {
                // Because of this inequality check, assigning the current value does nothing: no
                // state change is reported and IsKeyChanged is not set.
                if (obrCod != value)
                {
                    obrCod = value;
                    // Only the three key setters raise IsKeyChanged; every other setter just
                    // reports the modification.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Obra");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "EstimateId", Order = 20)]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        public string Presupuesto
        {
            get { return tPreCod; }
            set
            {
                if (tPreCod != value)
                {
                    tPreCod = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Presupuesto");
                }
            }
        }

        /// <summary>
        /// Unlike Obra (5) and Presupuesto (10), Codigo carries no length limit here. Its trimmed
        /// length is what NumDig returns.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "DivisionId", Order = 30)]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        public string Codigo
        {
            get { return capCod; }
            set
            {
                if (capCod != value)
                {
                    capCod = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Description", Order = 40)]
        [ValidateMaxLength(200, "El largo no puede superar 200 caracteres.")]
        public string Descripcion
        {
            get { return capDes; }
            set
            {
                if (capDes != value)
                {
                    capDes = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
                }
            }
        }

        [ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        public int NumeroDeLineas
        {
            get { return capNumL; }
            set
            {
                if (capNumL != value)
                {
                    capNumL = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroDeLineas");
                }
            }
        }

        /// <summary>
        /// The three access codes are one-character strings whose starting values come from the
        /// parameterless constructor.
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string AccesoDescompuestos
        {
            get { return capDesp; }
            set
            {
                if (capDesp != value)
                {
                    capDesp = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AccesoDescompuestos");
                }
            }
        }

        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string AccesoZonificacion
        {
            get { return capZon; }
            set
            {
                if (capZon != value)
                {
                    capZon = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AccesoZonificacion");
                }
            }
        }

        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string AccesoSubcontratas
        {
            get { return capSubt; }
            set
            {
                if (capSubt != value)
                {
                    capSubt = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AccesoSubcontratas");
                }
            }
        }

        [ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        public int UltimaLineaSubfile
        {
            get { return cSCodL; }
            set
            {
                if (cSCodL != value)
                {
                    cSCodL = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UltimaLineaSubfile");
                }
            }
        }

        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        public decimal UnidadesContratadas
        {
            get { return cSUniCon; }
            set
            {
                if (cSUniCon != value)
                {
                    cSUniCon = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadesContratadas");
                }
            }
        }

        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        public decimal UnidadesPendientesEjecucion
        {
            get { return cSUniPenEj; }
            set
            {
                if (cSUniPenEj != value)
                {
                    cSUniPenEj = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadesPendientesEjecucion");
                }
            }
        }

        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal PrecioPrevistoProyecto
        {
            get { return cSPrePPro; }
            set
            {
                if (cSPrePPro != value)
                {
                    cSPrePPro = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioPrevistoProyecto");
                }
            }
        }

        /// <summary>
        /// SalePrice and SubcontractorLabor share Order 50. DataContractSerializer orders members
        /// with equal Order alphabetically by data member name, so SalePrice is written before
        /// SubcontractorLabor.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "SalePrice", Order = 50)]
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal PrecioVenta
        {
            get { return cSPv3; }
            set
            {
                if (cSPv3 != value)
                {
                    cSPv3 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioVenta");
                }
            }
        }

        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        public decimal UnidadesSubcontrataMaquinaria
        {
            get { return cSSUniMaq; }
            set
            {
                if (cSSUniMaq != value)
                {
                    cSSUniMaq = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadesSubcontrataMaquinaria");
                }
            }
        }

        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        public decimal UnidadesSubcontrataManoObra
        {
            get { return cSSUniMO; }
            set
            {
                if (cSSUniMO != value)
                {
                    cSSUniMO = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadesSubcontrataManoObra");
                }
            }
        }

        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        public decimal UnidadesSubcontrataMaterial
        {
            get { return cSSUniMT; }
            set
            {
                if (cSSUniMT != value)
                {
                    cSSUniMT = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadesSubcontrataMaterial");
                }
            }
        }

        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        public decimal UnidadesSubcontrataTotal
        {
            get { return cSSUniTot; }
            set
            {
                if (cSSUniTot != value)
                {
                    cSSUniTot = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadesSubcontrataTotal");
                }
            }
        }

        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal ImporteSubcontrataMaquinaria
        {
            get { return cSSImpMaq; }
            set
            {
                if (cSSImpMaq != value)
                {
                    cSSImpMaq = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteSubcontrataMaquinaria");
                }
            }
        }

        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal ImporteSubcontrataMaterial
        {
            get { return cSSImpMT; }
            set
            {
                if (cSSImpMT != value)
                {
                    cSSImpMT = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteSubcontrataMaterial");
                }
            }
        }

        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal ImporteSubcontrataManoObra
        {
            get { return cSSImpMO; }
            set
            {
                if (cSSImpMO != value)
                {
                    cSSImpMO = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteSubcontrataManoObra");
                }
            }
        }

        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal ImporteSubcontrataTotal
        {
            get { return cSSImpTot; }
            set
            {
                if (cSSImpTot != value)
                {
                    cSSImpTot = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteSubcontrataTotal");
                }
            }
        }

        /// <summary>
        /// The four Subcontrata int values are serialized, while the unit and amount figures for
        /// the same resource types are not.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "SubcontractorLabor", Order = 50)]
        public int SubcontrataManoObra
        {
            get { return cSSubtMO; }
            set
            {
                if (cSSubtMO != value)
                {
                    cSSubtMO = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "SubcontrataManoObra");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "SubcontractorMaterial", Order = 60)]
        public int SubcontrataMaterial
        {
            get { return cSSubtMT; }
            set
            {
                if (cSSubtMT != value)
                {
                    cSSubtMT = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "SubcontrataMaterial");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "SubcontractorEquipment", Order = 70)]
        public int SubcontrataMaquinaria
        {
            get { return cSSubtMQ; }
            set
            {
                if (cSSubtMQ != value)
                {
                    cSSubtMQ = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "SubcontrataMaquinaria");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "SubcontractorTotal", Order = 80)]
        public int SubcontrataTotal
        {
            get { return cSSubtTot; }
            set
            {
                if (cSSubtTot != value)
                {
                    cSSubtTot = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "SubcontrataTotal");
                }
            }
        }

        /// <summary>
        /// Backed by capSubDes and not serialized, unlike HayHijosSubcontratados, which is backed
        /// by cSSDes.
        /// </summary>
        public bool HayDescripcionesSubcontrata
        {
            get { return capSubDes; }
            set
            {
                if (capSubDes != value)
                {
                    capSubDes = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "HayDescripcionesSubcontrata");
                }
            }
        }

        /// <summary>
        /// A long backed by pDNumL, separate from UltimaLineaSubfile, which is an int backed by
        /// cSCodL.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        public long UltimaLinea
        {
            get { return pDNumL; }
            set
            {
                if (pDNumL != value)
                {
                    pDNumL = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UltimaLinea");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string CodigoReal
        {
            get { return cCod; }
            set
            {
                if (cCod != value)
                {
                    cCod = value;
                    // The change is reported under the name "CCod" rather than "CodigoReal".
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CCod");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string CodigoAuxiliar
        {
            get { return aCod; }
            set
            {
                if (aCod != value)
                {
                    aCod = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoAuxiliar");
                }
            }
        }

        /// <summary>
        /// Partida and ImportePartida are decimals (cSSubtPA, cSSImpPA), whereas UnidadesPartida is
        /// an int (cSSUniPA).
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Resource", Order = 90)]
        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        public decimal Partida
        {
            get { return cSSubtPA; }
            set
            {
                if (cSSubtPA != value)
                {
                    cSSubtPA = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Partida");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "ResourceTotal", Order = 100)]
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal ImportePartida
        {
            get { return cSSImpPA; }
            set
            {
                if (cSSImpPA != value)
                {
                    cSSImpPA = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImportePartida");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "ResourceQty", Order = 110)]
        public int UnidadesPartida
        {
            get { return cSSUniPA; }
            set
            {
                if (cSSUniPA != value)
                {
                    cSSUniPA = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadesPartida");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "SubcontractedChildren", Order = 120)]
        public bool HayHijosSubcontratados
        {
            get { return cSSDes; }
            set
            {
                if (cSSDes != value)
                {
                    cSSDes = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "HayHijosSubcontratados");
                }
            }
        }

        /// <summary>
        /// Nivel and Niveles are serialized, but assigning them does not mark the object as
        /// modified.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Level", Order = 200)]
        public int Nivel
        {
            get { return nivel; }
            set
            {
                nivel = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Levels", Order = 210)]
        public int[] Niveles
        {
            // The getter returns the stored array itself, not a copy, so writing into the returned
            // array changes this object's levels.
            get { return niveles; }
            set
            {
                niveles = value;
            }
        }

        public int NumDig
        {
            get { return GetNumDig(); }
        }

        /// <summary>
        /// Counts the characters of capCod after trimming surrounding whitespace and returns 0 when
        /// it is null. For example, " 0102 " gives 4 and an empty code gives 0. The local nivel
        /// shadows the field of the same name and leaves it unchanged.
        /// </summary>
        private int GetNumDig()
        {
            int nivel = 0;
            if (capCod != null)
            {
                nivel = capCod.Trim().Length;
            }
            return nivel;
        }

        /// <summary>
        /// An NGenerics graph with string vertices. It has no DataMember, so it is not serialized,
        /// and it is stored and returned as is.
        /// </summary>
        public Graph<string> Grafo
        {
            get { return grafo; }
            set { grafo = value; }
        }

        /// <summary>
        /// Order 45 places CompleteName between Description (40) and SalePrice (50); serializing it
        /// calls the getter.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "CompleteName", Order = 45)]
        public string NombreCompuesto
        {
            set
            {
                _NombreCompuesto = value;
            }
            get
            {
                // The value is rebuilt on every read from Descripcion and Codigo, so whatever the
                // setter stored is replaced. Descripcion "Cimentación" with Codigo "01" reads as
                // "Cimentación [01]". A null Descripcion or Codigo adds nothing, since string
                // concatenation treats null as empty.
                _NombreCompuesto = Descripcion + " [" + Codigo + "]";
                return _NombreCompuesto;
            }
        }

		/// <summary>
		/// Two Capitulo objects are equal when Obra, Presupuesto and Codigo match by ordinal,
		/// case-sensitive comparison; every other figure is ignored. This instance's three key
		/// fields must be non-null, because Equals is called on them; null values on the other
		/// object simply compare unequal.
		/// </summary>
		public override bool Equals(object obj)
		{
			return (obj is Capitulo
						&& obrCod.Equals(((Capitulo)obj).Obra)             
						&& tPreCod.Equals(((Capitulo)obj).Presupuesto)     
						&& capCod.Equals(((Capitulo)obj).Codigo)         );
		}

		public override int GetHashCode()
		{
            // Concatenates the three keys with no separator and hashes what getSHA1 returns, so
            // equal keys always feed it the same string. Different keys can also share a string,
            // for example "AB"+"C" and "A"+"BC", which hash codes allow.
            return getSHA1(obrCod + tPreCod + capCod).GetHashCode();
		}

		/// <summary>
		/// The cast throws InvalidCastException if objBO is not a Capitulo, and a null objBO fails
		/// at c.Obra. Values pass through the setters, so each differing value reports a
		/// modification and any differing key sets IsKeyChanged. Nivel, Niveles, Grafo and
		/// NombreCompuesto are not copied.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			Capitulo c = (Capitulo)objBO;
            this.Obra = c.Obra;
            this.Presupuesto = c.Presupuesto;
            this.Codigo = c.Codigo;
            this.Descripcion = c.Descripcion;
            this.NumeroDeLineas = c.NumeroDeLineas;
            this.AccesoDescompuestos = c.AccesoDescompuestos;
            this.AccesoZonificacion = c.AccesoZonificacion;
            this.AccesoSubcontratas = c.AccesoSubcontratas;
            this.UltimaLineaSubfile = c.UltimaLineaSubfile;
            this.UnidadesContratadas = c.UnidadesContratadas;
            this.UnidadesPendientesEjecucion = c.UnidadesPendientesEjecucion;
            this.PrecioPrevistoProyecto = c.PrecioPrevistoProyecto;
            this.PrecioVenta = c.PrecioVenta;
            this.UnidadesSubcontrataMaquinaria = c.UnidadesSubcontrataMaquinaria;
            this.UnidadesSubcontrataManoObra = c.UnidadesSubcontrataManoObra;
            this.UnidadesSubcontrataMaterial = c.UnidadesSubcontrataMaterial;
            this.UnidadesSubcontrataTotal = c.UnidadesSubcontrataTotal;
            this.ImporteSubcontrataMaquinaria = c.ImporteSubcontrataMaquinaria;
            this.ImporteSubcontrataMaterial = c.ImporteSubcontrataMaterial;
            this.ImporteSubcontrataManoObra = c.ImporteSubcontrataManoObra;
            this.ImporteSubcontrataTotal = c.ImporteSubcontrataTotal;
            this.SubcontrataManoObra = c.SubcontrataManoObra;
            this.SubcontrataMaterial = c.SubcontrataMaterial;
            this.SubcontrataMaquinaria = c.SubcontrataMaquinaria;
            this.SubcontrataTotal = c.SubcontrataTotal;
            this.HayDescripcionesSubcontrata = c.HayDescripcionesSubcontrata;
            this.UltimaLinea = c.UltimaLinea;
            this.CodigoReal = c.CodigoReal;
            this.CodigoAuxiliar = c.CodigoAuxiliar;
            this.Partida = c.Partida;
            this.ImportePartida = c.ImportePartida;
            this.UnidadesPartida = c.UnidadesPartida;
            this.HayHijosSubcontratados = c.HayHijosSubcontratados;
        }

        
	}
}
