/*
 * Extends the Empresa business object with further company settings and exposes them through a WCF
 * data contract; among them are a manual code, an active flag, an exchange-type option, purchase
 * VAT options and line-column visibility flags. Most setters call ChangePersistenceState only when
 * the value actually changes, so change tracking reflects real edits. The class also works on the
 * inherited delegaciones collection, where a Tipo of "D" marks the default delegation: one method
 * sets that mark, one reads it back, and one looks a delegation up by code. EmpresaToString builds
 * a display label from denominacion and the manual code.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using EvilAttributes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Zalvovex.Renrerix.Core.Comunes;

namespace Zalvovex.Renrerix.Core.Comunes
{
	/// <summary>
	/// Serialized clients see the contract names, not the C# names: the class travels as Company in
	/// namespace Core, and each DataMember Name is the wire name, so changing one changes the
	/// contract while renaming a property does not.
	/// </summary>
	[DataContract(Name="Company", Namespace="Core")]
	public class EmpresaBCtl : Empresa
	{
        /// <summary>
        /// Plain integer error codes from 1 to 4; this class never reads or returns them.
        /// </summary>
        public const int ERROR_EXISTS_CODEMPRESA = 1;
        public const int ERROR_EXISTS_IDFISCAL = 2;
        public const int ERROR_EXISTS_CODEMPRESA_IDFISCAL = 3;
        public const int ERROR_EXISTS_CODEMPRESA_TEXT = 4;

        /// <summary>
        /// Single-character codes, within the one-character length declared on OpcionTipoCambio.
        /// </summary>
        public const String TIPO_CAMBIO_RECEPCIONES_FACTURA = "F";
        public const String TIPO_CAMBIO_RECEPCIONES_PROMEDIO = "P";

        private String empFp;
        private String empWww;
        private String empCodM;
        /// <summary>
        /// Starts true through the initializer, so a new company is active without being marked
        /// Modified.
        /// </summary>
        private bool activo = true;
        /// <summary>
        /// Backing value for EmpresaToString; stays empty until it is set, or until the getter can
        /// build it from the manual code.
        /// </summary>
        private String empresaToString = String.Empty;
        private string opcionTipoCambio;
        private bool preciosCompraConIVAIncluido;
        private bool ivaEnComprasEsCoste;
        private bool mostrarColumnaLineaPedidoIncoterm;
        private bool mostrarColumnaLineaPedidoParcial;
        private bool mostrarColumnaLineaCompraLote;
        private bool mostrarColumnaLineaCompraUbicacion;
        private bool mostrarColumnaLineaCompraReferencia1;
		private bool isEmpresaAsociada;

		/// <summary>
		/// Leaves every field declared here at its initializer or default value.
		/// </summary>
		public EmpresaBCtl()
		{
		}
		/// <summary>
		/// Hands every argument to the Empresa constructor and sets none of the fields declared
		/// here, so they keep their defaults.
		/// </summary>
		public EmpresaBCtl(String codEmpresa, long contadorGI, long contReservas, String denominacion, int nroLineasCabecera,
			String datosFiscalesFactura, int nroCopias, String domicilio, long codPostal, String cif, String telefono, String fax,
            String eMail, int serialConfiguracionCta, int serialConfiguracionCPagos, String notario, long codPostalNotario,
			DateTime fechaConstitucion, String nroProtocolo, String registroMercantil, String ivaNormal, String ivaReducido, 
			decimal cambioEuro, String promocionVentas, String apoderadoPorDefecto, String empresaApoderado, int rojo, int verde, 
			int azul, long contAlbaranesVta, long contAlbaranDeCompra, int mesPetDeclRenta, int mesesPreavisoFinContrato,
			int mesesPreavisoActRenta, String ctaClienteAlquiler, long contadorPedidos, String cuentaCliente,
			String contabilizacionEscrituras, String logotipoEnInformesSN, long contVtaInmovilizado,
			String gastosDePersonal, String codigoArticulo, String paisDeEmpresa, String ultPrecioCompraArtProve,
			String emcGPse, String emdGPse, String emcGPsa, String emdGPsa,	String calEfect, String cvEfect, String monedaLegal)
			:base(codEmpresa, contadorGI, contReservas, denominacion, nroLineasCabecera, datosFiscalesFactura, nroCopias,
			      domicilio, codPostal, cif, telefono, fax, eMail, serialConfiguracionCta, serialConfiguracionCPagos, notario, 
                  codPostalNotario, fechaConstitucion, nroProtocolo, registroMercantil, ivaNormal, ivaReducido, cambioEuro,
				  promocionVentas, apoderadoPorDefecto, empresaApoderado,rojo, verde, azul, contAlbaranesVta,contAlbaranDeCompra,
				  mesPetDeclRenta, mesesPreavisoFinContrato, mesesPreavisoActRenta, ctaClienteAlquiler, contadorPedidos,
				  cuentaCliente, contabilizacionEscrituras, logotipoEnInformesSN, contVtaInmovilizado, gastosDePersonal,
				  codigoArticulo, paisDeEmpresa, ultPrecioCompraArtProve, emcGPse, emdGPse, emcGPsa, emdGPsa, calEfect, cvEfect,
				  monedaLegal)
		{
		}

		/// <summary>
		/// Setter pattern used throughout: assign and report the property name to
		/// ChangePersistenceState only when the value differs, so assigning the same value again
		/// leaves the persistence state alone. The setter stores any length; the limit comes from
		/// the validation attribute.
		/// </summary>
		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[DataMember(Name = "PaymentMethodDefault", Order = 30)]
		public String EmpFp
		{
			get{return this.empFp;}
			set
			{
				if(this.empFp != value)
				{
					this.empFp = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "EmpFp");
				}
			}
		}

		[ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[DataMember(Name = "Webpage", Order = 20)]
		public String EmpWww
		{
			get{return this.empWww;}
			set
			{
				if(this.empWww != value)
				{
					this.empWww = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "EmpWww");
				}
			}
		}

        /// <summary>
        /// Auto-property without change tracking: assigning Usuario never calls
        /// ChangePersistenceState.
        /// </summary>
        [DataMember(Name = "User", Order = 40)]
		public String Usuario
		{
			get;
			set;
		}

        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[DataMember(Name="ManualCode", Order= 10)]
		public String EmpCodM
		{
			get{return this.empCodM;}
			set
			{
				if(this.empCodM != value)
				{
					this.empCodM = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "EmpCodM");
				}
			}
		}

		[DataMember(Name="Active", Order= 50)]
		public Boolean Activo
		{
			get{return this.activo;}
			set
			{
				if(this.activo != value)
				{
					this.activo = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Activo");
				}
			}
		}

		[ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
		[DataMember(Name = "OptionsExchangeType", Order = 60)]
		public string OpcionTipoCambio
		{
			get { return this.opcionTipoCambio; }
			set
			{
				if (this.opcionTipoCambio != value)
				{
					this.opcionTipoCambio = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "OpcionTipoCambio");
				}
			}
		}

		[DataMember(Name = "PurchasePricesWithVATIncluded", Order = 65)]
		public bool PreciosCompraConIVAIncluido
		{
			get { return this.preciosCompraConIVAIncluido; }
			set
			{
				if (this.preciosCompraConIVAIncluido != value)
				{
					this.preciosCompraConIVAIncluido = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PreciosCompraConIVAIncluido");
				}
			}
		}

		[DataMember(Name = "VATInPurchasesIsCost", Order = 66)]
		public bool IVAEnComprasEsCoste
		{
			get { return this.ivaEnComprasEsCoste; }
			set
			{
				if (this.ivaEnComprasEsCoste != value)
				{
					this.ivaEnComprasEsCoste = value;
				    ChangePersistenceState(PersistenceStateEnum.Modified, "IVAEnComprasEsCoste");
				}
			}
		}

		/// <summary>
		/// Adds no check of its own, so the result is exactly base.IsValid().
		/// </summary>
		public override bool IsValid()
		{
            if ( !base.IsValid() )
            {
                return false;
            }

			return true;
        }

		/// <summary>
		/// Rejects null and anything that is not an EmpresaBCtl, including a plain Empresa, before
		/// deferring to the base comparison.
		/// </summary>
		public override bool Equals(Object obj)
		{
            if (!(obj is EmpresaBCtl))
                return false;

            return base.Equals(obj);
		}
		/// <summary>
		/// Hashes CodEmpresa alone, so it must not change while the object is a key in a hashed
		/// collection; a null CodEmpresa throws NullReferenceException here.
		/// </summary>
		public override int GetHashCode() 
		{
			return this.CodEmpresa.GetHashCode();
		}
        /// <summary>
        /// Typed version that hides the base Clone; the cast throws InvalidCastException if
        /// GetClone returns another type.
        /// </summary>
        public new EmpresaBCtl Clone()
        {
            return (EmpresaBCtl)GetClone();
        }
		/// <summary>
		/// Copies base state first, then assigns the properties below through their setters, so
		/// each differing value marks this object Modified; objBO must be an EmpresaBCtl or the
		/// cast throws.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			base.Copy(objBO);
			EmpresaBCtl objEmpresaBCtl = (EmpresaBCtl)objBO;  
			this.EmpFp	= objEmpresaBCtl.EmpFp;
			this.EmpWww	= objEmpresaBCtl.EmpWww;
			this.EmpCodM	= objEmpresaBCtl.EmpCodM;
			this.Activo	= objEmpresaBCtl.Activo;
		}
		#region Atributos de Negocio

        [DataMember]
		public string CodigoPostalAlfanumerico
        {
            get;
            set;
        }

        [DataMember]
        public String NomProvinciaEmpresa
        {
            get;
            set;
        }

        /// <summary>
        /// Linear scan: returns the first delegation whose Tipo is "D", or null when the list is
        /// null or no delegation is marked.
        /// </summary>
        public Delegacion getDelegacionPredeterminada()
        {
            if (this.delegaciones != null)
            {
                foreach (Delegacion d in delegaciones)
                {
                    if (d.Tipo == "D")
                    {
                        return d;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Makes codDelegacion the only default: the match gets Tipo "D" and every other delegation
        /// gets a single space. If no code matches, all end up unmarked and the getter returns
        /// null; with duplicate codes every match is marked and the getter returns the first. A
        /// null list is left alone.
        /// </summary>
        public void setDelegacionPredeterminada(int codDelegacion)
        {
            if (this.delegaciones != null)
            {
                foreach (Delegacion d in delegaciones)
                {
                    if (d.Codigo == codDelegacion)
                    {
                        d.Tipo = "D";
                    }
                    else
                    {
                        d.Tipo = " ";
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first delegation whose Codigo equals codigoDelegacion, or null when none
        /// matches or the list is null.
        /// </summary>
        public Delegacion getDelegacion(int codigoDelegacion)
        {
            if (delegaciones != null)
            {
                foreach (Delegacion d in delegaciones)
                {
                    if (d.Codigo == codigoDelegacion)
                    {
                        return d;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Plain flag: its setter never calls ChangePersistenceState.
        /// </summary>
        [DataMember(Name = "ContainAssociatedData", Order = 70)]
        public bool IsEmpresaAsociada
		{
			get
			{
				return this.isEmpresaAsociada;
			}
			set
			{
				this.isEmpresaAsociada = value;
			}
		}
		
		/// <summary>
		/// Each read rebuilds and stores the label. With denominacion "Central" and empCodM "C1" it
		/// gives "Central [C1]"; with only the code it gives "[C1]". When empCodM is null or empty,
		/// it returns the stored value, which is whatever the setter or an earlier read left there.
		/// </summary>
		[DataMember(Name = "CompanyAndCode", Order = 60)]
		public string EmpresaToString
		{
			set
			{
				this.empresaToString = value;
			}
			get
			{
				if (!string.IsNullOrEmpty(this.denominacion) && !string.IsNullOrEmpty(this.empCodM))
				{
					this.empresaToString = this.denominacion + " [" + this.empCodM + "]";
				}
				else if (!string.IsNullOrEmpty(this.empCodM))
				{
					this.empresaToString = "[" + this.empCodM + "]";
				}
				return this.empresaToString;
			}
		}

		/// <summary>
		/// The column flags below all use the compare-then-mark pattern; the last three have
		/// DataMember without a Name, so their wire names are the property names.
		/// </summary>
		[DataMember(Name = "ShowPartialOrderLineColumn", Order = 80)]
		public bool MostrarColumnaLineaPedidoParcial
		{
			get
			{
				return this.mostrarColumnaLineaPedidoParcial;
			}
			set
			{
				if (this.mostrarColumnaLineaPedidoParcial != value)
				{
					this.mostrarColumnaLineaPedidoParcial = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "MostrarColumnaLineaPedidoParcial");
				}
			}
		}

		[DataMember(Name = "ShowIncotermOrderLineColumn", Order = 90)]
		public bool MostrarColumnaLineaPedidoIncoterm
		{
			get
			{
				return this.mostrarColumnaLineaPedidoIncoterm;
			}
			set
			{
				if (this.mostrarColumnaLineaPedidoIncoterm != value)
				{
					this.mostrarColumnaLineaPedidoIncoterm = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "MostrarColumnaLineaPedidoIncoterm");
				}
			}
		}

		[DataMember]
		public bool MostrarColumnaLineaCompraLote
		{
			get
			{
				return this.mostrarColumnaLineaCompraLote;
			}
			set
			{
				if (this.mostrarColumnaLineaCompraLote != value)
				{
					this.mostrarColumnaLineaCompraLote = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "MostrarColumnaLineaCompraLote");
				}
			}
		}

		[DataMember]
		public bool MostrarColumnaLineaCompraUbicacion
		{
			get
			{
				return this.mostrarColumnaLineaCompraUbicacion;
			}
			set
			{
				if (this.mostrarColumnaLineaCompraUbicacion != value)
				{
					this.mostrarColumnaLineaCompraUbicacion = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "MostrarColumnaLineaCompraUbicacion");
				}
			}
		}

		[DataMember]
		public bool MostrarColumnaLineaCompraReferencia1
		{
			get
			{
				return this.mostrarColumnaLineaCompraReferencia1;
			}
			set
			{
				if (this.mostrarColumnaLineaCompraReferencia1 != value)
				{
					this.mostrarColumnaLineaCompraReferencia1 = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "MostrarColumnaLineaCompraReferencia1");
				}
			}
		}
        #endregion
    }
}
