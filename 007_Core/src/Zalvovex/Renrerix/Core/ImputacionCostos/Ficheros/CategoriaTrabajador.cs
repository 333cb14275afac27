/*
 * Represents a worker category as a change-tracked business object. It carries a code, a name, two
 * reference books, a currency and a set of decimal prices for ordinary, weekend, night, holiday
 * and extra time, mileage and allowances. The code is the sole identity: its setter raises
 * IsKeyChanged, and Equals and GetHashCode look at it alone. Tracked setters write only on a real
 * change and report the property name to ChangePersistenceState. ComboCode instead notifies
 * through OnPropertyChanged, and the image, flag and child-list auto-properties track nothing.
 * NombreCompuesto is rebuilt from Categoria and Codigo on every read.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;

using EvilAttributes;


namespace Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros
{
	/// <summary>
	/// With DataContract, only DataMember members are serialized. The date therefore travels
	/// through the public catTraFecha field, while Imagen, IsVerdad, ComboCode, Hijos, Nietos and
	/// the CatTraFecha property stay out of the contract.
	/// </summary>
	[DataContractAttribute]
	public class CategoriaTrabajador : BusinessObject
	{
		/// <summary>
		/// Initialized to the construction date with a midnight time part. Writing this field
		/// directly skips the change tracking that the CatTraFecha property performs.
		/// </summary>
		[DataMemberAttribute]
		public System.DateTime catTraFecha = DateTime.Today;

		private string codigo;
		private string categoria;
		private string bDunitarios;
		private string codUnitario;
		private decimal pueTraImpf;
		private decimal pueTriMpno;
		private decimal pueTraImpe;
		private decimal pueTraImpn;
		private decimal pueTraKil;
		private decimal pueTraOg;
		private decimal pueTraDiee;
		private decimal pueTraMedi;
		private decimal pueTraDie;
		private decimal pueImpFes;
		private decimal pueImpNoc;
		private decimal pueImpEx;
		private decimal pueImpNor;
		private string pueTraMon;
		private string descripcion;
		/// <summary>
		/// Backing value for ComboCode; it starts at 0, and only a different value raises a
		/// notification.
		/// </summary>
		private int comboCode = 0;
		/// <summary>
		/// Cache for NombreCompuesto that is overwritten on every read.
		/// </summary>
		private string _NombreCompuesto = string.Empty;
		/// <summary>
		/// Strings start empty and prices start at zero. pueTraMon and descripcion are not set
		/// here, so they stay null until assigned, and catTraFecha keeps its initializer value.
		/// </summary>
		public CategoriaTrabajador()
		{
			this.codigo = string.Empty;
			this.categoria = string.Empty;
			this.bDunitarios = string.Empty;
			this.codUnitario = string.Empty;
			this.pueTraImpf = 0;
			this.pueTriMpno = 0;
			this.pueTraImpe = 0;
			this.pueTraImpn = 0;
			this.pueTraKil = 0;
			this.pueTraOg = 0;
			this.pueTraDiee = 0;
			this.pueTraMedi = 0;
			this.pueTraDie = 0;
			this.pueImpFes = 0;
			this.pueImpNoc = 0;
			this.pueImpEx = 0;
			this.pueImpNor = 0;
		}

		/// <summary>
		/// Assigns the arguments straight to the fields, so no Modified state or IsKeyChanged is
		/// recorded. PueTraMon and Descripcion are not parameters and stay null.
		/// </summary>
		public CategoriaTrabajador(string codigo, string categoria, string bDunitarios, string codUnitario, decimal pueTraImpf, decimal pueTriMpno, decimal pueTraImpe, decimal pueTraImpn, decimal pueTraKil, decimal pueTraOg, decimal pueTraDiee, decimal pueTraMedi, decimal pueTraDie, decimal pueImpFes, decimal pueImpNoc, decimal pueImpEx, decimal pueImpNor)
		{
			this.codigo = codigo;
			this.categoria = categoria;
			this.bDunitarios = bDunitarios;
			this.codUnitario = codUnitario;
			this.pueTraImpf = pueTraImpf;
			this.pueTriMpno = pueTriMpno;
			this.pueTraImpe = pueTraImpe;
			this.pueTraImpn = pueTraImpn;
			this.pueTraKil = pueTraKil;
			this.pueTraOg = pueTraOg;
			this.pueTraDiee = pueTraDiee;
			this.pueTraMedi = pueTraMedi;
			this.pueTraDie = pueTraDie;
			this.pueImpFes = pueImpFes;
			this.pueImpNoc = pueImpNoc;
			this.pueImpEx = pueImpEx;
			this.pueImpNor = pueImpNor;
		}


		/// <summary>
		/// Categoría de trabajador.
		/// </summary>
		[ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
		[ValidateNotBlankString("Categoria no puede quedar en blanco.")]
		[DataMemberAttribute]
		public string Categoria
		{
			get { return categoria; }
			set
			{
				// Setting the same text again is a no-op and does not mark the category Modified.
				if (categoria != value)
				{
					categoria = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Categoria");
				}
			}
		}

		/// <summary>
		/// Código de la categoría.
		/// </summary>
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMemberAttribute]
		public string Codigo
		{
			get { return codigo; }
			set
			{
				if (codigo != value)
				{
					codigo = value;
					// Codigo is the only setter here that raises IsKeyChanged, matching Equals and
					// GetHashCode, which use codigo alone.
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
				}
			}
		}

		/// <summary>
		/// Libro de bases unitarias.
		/// </summary>
		[ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
		[DataMemberAttribute]
		public string BDunitarios
		{
			get { return bDunitarios; }
			set
			{
				if (bDunitarios != value)
				{
					bDunitarios = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "BDunitarios");
				}
			}
		}

		/// <summary>
		/// Libro de precios unitarios.
		/// </summary>
		[ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
		[DataMemberAttribute]
		public string CodUnitario
		{
			get { return codUnitario; }
			set
			{
				if (codUnitario != value)
				{
					codUnitario = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "CodUnitario");
				}
			}
		}

		/// <summary>
		/// Precio por jornada diaria habitual (8 horas), horas efectivas de trabajo.
		/// </summary>
		[ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
		[DataMemberAttribute]
		public decimal PueTraImpf
		{
			get { return pueTraImpf; }
			set
			{
				if (pueTraImpf != value)
				{
					pueTraImpf = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PueTraImpf");
				}
			}
		}

		/// <summary>
		/// Precio por jornada diaria habitual (8 horas), horas efectivas de trabajo.
		/// </summary>
		[ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
		[DataMemberAttribute]
		public decimal PueTriMpno
		{
			get { return pueTriMpno; }
			set
			{
				if (pueTriMpno != value)
				{
					pueTriMpno = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PueTriMpno");
				}
			}
		}

		/// <summary>
		/// Precio de fines de semana.
		/// </summary>
		[ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
		[DataMemberAttribute]
		public decimal PueTraImpe
		{
			get { return pueTraImpe; }
			set
			{
				if (pueTraImpe != value)
				{
					pueTraImpe = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PueTraImpe");
				}
			}
		}

		/// <summary>
		/// Precio medio horario de trabajo nocturno.
		/// </summary>
		[ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
		[DataMemberAttribute]
		public decimal PueTraImpn
		{
			get { return pueTraImpn; }
			set
			{
				if (pueTraImpn != value)
				{
					pueTraImpn = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PueTraImpn");
				}
			}
		}

		/// <summary>
		/// Importe por km recorrido
		/// </summary>
		[ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
		[DataMemberAttribute]
		public decimal PueTraKil
		{
			get { return pueTraKil; }
			set
			{
				if (pueTraKil != value)
				{
					pueTraKil = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PueTraKil");
				}
			}
		}

		/// <summary>
		/// Importe a cobrar/pagar por media jornada.
		/// </summary>
		[ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
		[DataMemberAttribute]
		public decimal PueTraOg
		{
			get { return pueTraOg; }
			set
			{
				if (pueTraOg != value)
				{
					pueTraOg = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PueTraOg");
				}
			}
		}

		/// <summary>
		/// Importe a cobrar/pagar por jornada entera por dietas.
		/// </summary>
		[ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
		[DataMemberAttribute]
		public decimal PueTraDiee
		{
			get { return pueTraDiee; }
			set
			{
				if (pueTraDiee != value)
				{
					pueTraDiee = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PueTraDiee");
				}
			}
		}

		/// <summary>
		/// Importe a cobrar/pagar por media jornada por dietas
		/// </summary>
		[ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
		[DataMemberAttribute]
		public decimal PueTraMedi
		{
			get { return pueTraMedi; }
			set
			{
				if (pueTraMedi != value)
				{
					pueTraMedi = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PueTraMedi");
				}
			}
		}

		/// <summary>
		/// Importe a cobrar/pagar por jornada entera.
		/// </summary>
		[ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
		[DataMemberAttribute]
		public decimal PueTraDie
		{
			get { return pueTraDie; }
			set
			{
				if (pueTraDie != value)
				{
					pueTraDie = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PueTraDie");
				}
			}
		}

		/// <summary>
		/// Precio de festivos.
		/// </summary>
		[ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
		[DataMemberAttribute]
		public decimal PueImpFes
		{
			get { return pueImpFes; }
			set
			{
				if (pueImpFes != value)
				{
					pueImpFes = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PueImpFes");
				}
			}
		}

		/// <summary>
		/// Precio de noche hábil.
		/// </summary>
		[ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
		[DataMemberAttribute]
		public decimal PueImpNoc
		{
			get { return pueImpNoc; }
			set
			{
				if (pueImpNoc != value)
				{
					pueImpNoc = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PueImpNoc");
				}
			}
		}

		/// <summary>
		/// Precio de extras.
		/// </summary>
		[ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
		[DataMemberAttribute]
		public decimal PueImpEx
		{
			get { return pueImpEx; }
			set
			{
				if (pueImpEx != value)
				{
					pueImpEx = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PueImpEx");
				}
			}
		}

		/// <summary>
		/// Precio de media noche.
		/// </summary>
		[ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
		[DataMemberAttribute]
		public decimal PueImpNor
		{
			get { return pueImpNor; }
			set
			{
				if (pueImpNor != value)
				{
					pueImpNor = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PueImpNor");
				}
			}
		}

		/// <summary>
		/// Moneda.
		/// </summary>
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[DataMemberAttribute]
		public string PueTraMon
		{
			get { return pueTraMon; }
			set
			{
				if (pueTraMon != value)
				{
					pueTraMon = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PueTraMon");
				}
			}
		}

		[DataMemberAttribute]
		public string Descripcion
		{
			get { return descripcion; }
			set
			{
				if (descripcion != value)
				{
					descripcion = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
				}
			}
		}

		[DataMemberAttribute]
		public string NombreCompuesto
		{
			get
			{
				// Recomputed from the current Categoria and Codigo on each read, so whatever the
				// setter stored is replaced at the next read. For example, Categoria "Oficial"
				// with Codigo "A1" gives "Oficial [A1]", and a null Categoria gives " [A1]"
				// because string concatenation treats null as empty.
				this._NombreCompuesto = this.Categoria + " [" + this.Codigo + "]";
				return this._NombreCompuesto;
			}
			set
			{
				// Stores the value only in the cache; the getter overwrites it before returning.
				this._NombreCompuesto = value;
			}
		}

		/// <summary>
		/// Tracked view over the public catTraFecha field: it reports Modified under "CatTraFecha"
		/// only when the date actually changes.
		/// </summary>
		public System.DateTime CatTraFecha
		{
			get { return catTraFecha; }
			set
			{
				if (catTraFecha != value)
				{
					catTraFecha = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "CatTraFecha");

				}
			}
		}
		/// <summary>
		/// Imagen and IsVerdad are plain auto-properties: setting them records no persistence
		/// change.
		/// </summary>
		public string Imagen { get; set; }


		public bool IsVerdad
		{
			get;
			set;
		}

		/// <summary>
		/// Raises OnPropertyChanged only when the value differs and does not call
		/// ChangePersistenceState.
		/// </summary>
		public int ComboCode
		{
			get
			{
				return comboCode;
			}
			set
			{
				if (value != comboCode)
				{
					comboCode = value;
					OnPropertyChanged("ComboCode");
				}
			}
		}

		/// <summary>
		/// Hijos and Nietos have no initializer, so they are null until a caller assigns a list,
		/// and replacing them records no change.
		/// </summary>
		public List<HijoTrabajador> Hijos { get; set; }

		public List<NietoTrabajador> Nietos { get; set; }


		/// <summary>
		/// Two categories are equal when their codes match by ordinal, case-sensitive comparison;
		/// every other field is ignored, and null or another type gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is CategoriaTrabajador)
				return codigo.Equals(((CategoriaTrabajador)obj).Codigo);
			return false;
		}

		/// <summary>
		/// The hash comes from codigo alone, passed through getSHA1, so categories that Equals
		/// calls equal get equal hashes whenever getSHA1 gives equal results for equal input.
		/// </summary>
		public override int GetHashCode()
		{
			return getSHA1(codigo).GetHashCode();
		}


		/// <summary>
		/// Casts the result of the base GetClone to this type.
		/// </summary>
		public CategoriaTrabajador Clone()
		{
			return (CategoriaTrabajador)GetClone();
		}

		/// <summary>
		/// objBO must be a CategoriaTrabajador, or the cast throws InvalidCastException. Each value
		/// goes through its setter, so only differing values are marked Modified, and a different
		/// code also sets IsKeyChanged.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			CategoriaTrabajador objCopyMe = (CategoriaTrabajador)objBO;
			this.Codigo = objCopyMe.Codigo;
			this.Categoria = objCopyMe.Categoria;
			this.BDunitarios = objCopyMe.BDunitarios;
			this.CodUnitario = objCopyMe.CodUnitario;
			this.PueTraImpf = objCopyMe.PueTraImpf;
			this.PueTriMpno = objCopyMe.PueTriMpno;
			this.PueTraImpe = objCopyMe.PueTraImpe;
			this.PueTraImpn = objCopyMe.PueTraImpn;
			this.PueTraKil = objCopyMe.PueTraKil;
			this.PueTraOg = objCopyMe.PueTraOg;
			this.PueTraDiee = objCopyMe.PueTraDiee;
			this.PueTraMedi = objCopyMe.PueTraMedi;
			this.PueTraDie = objCopyMe.PueTraDie;
			this.PueImpFes = objCopyMe.PueImpFes;
			this.PueImpNoc = objCopyMe.PueImpNoc;
			this.PueImpEx = objCopyMe.PueImpEx;
			this.PueImpNor = objCopyMe.PueImpNor;
			this.PueTraMon = objCopyMe.PueTraMon;




		}
	}
}
