using System;

using EvilAttributes;
using Zalvovex.Renrerix.Core;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ServiceModel;
using System.Windows;


namespace Zalvovex.Renrerix.Core.PresupuestosObra
{
    #region Nodos productiva

	/// <summary>
	/// Nodo de nivel 2 de la obtención de los recursos de un capítulo de una certificación
	/// </summary>
	[DataContract(Namespace="Core", Name = "DivisionAnalysisNode")]
	public class NodoCalculoRecursoN2 : BusinessObject
	{

		#region Atributos

		string obrCod = "";

		string sPresupuesto = "";

		long anCont = 0;

		string anCapCod = "";

		string anDesCod = "";

		int anDesCon=0;

		string anUniCod = "";

		decimal anUnidad = 0;

		string anTipUni = "";

		string anEmpCod = "";

		string anArtCod = "";

		string sDescripcionUnitario = "";

		decimal dPrecioUnitario = 0;

		int decimalesPrecio = 0;

		int decimalesConsumo = 0;

		int decimalesTotal = 0;

		decimal unidadesPedidas = 0;
		decimal unidadesRecibidas = 0;

		string unidadMedida = "";

		string idUniPar;

		decimal consumoPend = 0;

		string tipoUniPar;
		
		BusinessContainer<NodoCalculoRecursoN3> nodosUnidadObra=new BusinessContainer<NodoCalculoRecursoN3>();
		
		public NodoCalculoRecursoN2()
		{
			this.obrCod = string.Empty;
			this.sPresupuesto = string.Empty;
			this.anCont = 0;
			this.anCapCod = string.Empty;
			this.anDesCod = string.Empty;
			this.anDesCon = 0;
			this.anUniCod = string.Empty;
			this.anUnidad = 0;
			this.anTipUni = string.Empty;
			this.anEmpCod = string.Empty;
			this.anArtCod = string.Empty;
			this.nodosUnidadObra=new BusinessContainer<NodoCalculoRecursoN3>();
		}

		public NodoCalculoRecursoN2(string obrCod,string sPresupuesto, long anCont, string anCapCod,string anDesCod,int anDesCon,string anUniCod,decimal anUnidad,string anTipUni,string anEmpCod,string anArtCod)
		{
			this.obrCod = obrCod;
			this.sPresupuesto = sPresupuesto;
			this.anCont = anCont;
			this.anCapCod = anCapCod;
			this.anDesCod = anDesCod;
			this.anDesCon = anDesCon;
			this.anUniCod = anUniCod;
			this.anUnidad = anUnidad;
			this.anTipUni = anTipUni;
			this.anEmpCod = anEmpCod;
			this.anArtCod = anArtCod;
			this.nodosUnidadObra=new BusinessContainer<NodoCalculoRecursoN3>();
		}

		#endregion

		#region Propiedades

		/// <summary>
		/// Código de la obra
		/// </summary>
		/// <value>Código de la obra</value>
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(5,"El largo no puede superar 5 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember(Name="ProjectId",Order=10)]
		public string ObrCod
		{
			get { return this.obrCod; }
			set
			{
				if (this.obrCod != value)
				{
					this.obrCod = value;
					this.IsKeyChanged=true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "ObrCod");
				}
			}
		}

		/// <summary>
		/// Código de la certificación
		/// </summary>
		/// <value>Código de la certificación</value>
		[ValidateMaxLength(10,"El largo no puede superar 5 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember(Name="EstimateId",Order=20)]
		public string Presupuesto
		{
			get { return this.sPresupuesto; }
			set
			{
				if (this.sPresupuesto != value)
				{
					this.sPresupuesto = value;
				}
			}
		}

		/// <summary>
		/// Código del nodo
		/// </summary>
		/// <value>Código del nodo</value>
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10,"El largo no puede superar 10 dígitos.")]
		[DataMember(Name="DivisionNum",Order=30)]
		public long AnCont
		{
			get { return this.anCont; }
			set
			{
				if (this.anCont != value)
				{
					this.anCont = value;
					this.IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "AnCont");
				}
			}
		}

		/// <summary>
		/// Código del capítulo
		/// </summary>
		/// <value>Código del capítulo</value>
		[ValidateMaxLength(10,"El largo no puede superar 10 caracteres.")]
		[DataMember(Name="DivisionId",Order=40)]
		public string AnCapCod
		{
			get { return this.anCapCod; }
			set
			{
				if (this.anCapCod != value)
				{
					this.anCapCod = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "AnCapCod");
				}
			}
		}

		/// <summary>
		/// Código de la unidad de obra si el tipo del recurso es "EJU"
		/// </summary>
		/// <value>Código de la unidad de obra si el tipo del recurso es "EJU"</value>
		[ValidateMaxLength(30,"El largo no puede superar 30 caracteres.")]
		[DataMember(Name="Task",Order=210)]
		public string AnDesCod
		{
			get { return this.anDesCod; }
			set
			{
				if (this.anDesCod != value)
				{
					this.anDesCod = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "AnDesCod");
				}
			}
		}
		
		/// <summary>
		/// Contador de la unidad de obra si el tipo del recurso es "EJU"
		/// </summary>
		/// <value>Contador de la unidad de obra si el tipo del recurso es "EJU"</value>
		[ValidateMaxLength(4,"El largo no puede superar 4 dígitos.")]
		[DataMember(Name="TaskNum",Order=220)]
		public int AnDesCon
		{
			get { return this.anDesCon; }
			set
			{
				if (this.anDesCon != value)
				{
					this.anDesCon = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "AnDesCon");
				}
			}
		}

		/// <summary>
		/// Código del recurso del nodo
		/// </summary>
		/// <value>Código del recurso del nodo</value>
		[ValidateMaxLength(30,"El largo no puede superar 30 dígitos.")]
		[DataMember(Name="ResourceId",Order=50)]
		public string AnUniCod
		{
			get { return this.anUniCod; }
			set
			{
				if (this.anUniCod != value)
				{
					this.anUniCod = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "AnUniCod");
				}
			}
		}

		/// <summary>
		/// Tipo del recurso del nodo
		/// </summary>
		/// <value>Tipo del recurso del nodo</value>
		[ValidateMaxLength(3,"El largo no puede superar 3 caracteres.")]
		[DataMember(Name="ResourceType",Order=60)]
		public string AnTipUni
		{
			get { return this.anTipUni; }
			set
			{
				if (this.anTipUni != value)
				{
					this.anTipUni = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "AnTipUni");
				}
			}
		}

		/// <summary>
		/// Código de la empresa del ítem si el tipo del recurso es "COM"
		/// </summary>
		/// <value>Código de la empresa del ítem si el tipo del recurso es "COM"</value>
		[ValidateMaxLength(10,"El largo no puede superar 10 caracteres.")]
		[DataMember(Name="Company",Order=230)]
		public string AnEmpCod
		{
			get { return this.anEmpCod; }
			set
			{
				if (this.anEmpCod != value)
				{
					this.anEmpCod = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "AnEmpCod");
				}
			}
		}

		/// <summary>
		/// Código del ítem si el tipo del recurso es "COM"
		/// </summary>
		/// <value>Código del ítem si el tipo del recurso es "COM"</value>
		[ValidateMaxLength(10,"El largo no puede superar 10 caracteres.")]
		[DataMember(Name="Item",Order=240)]
		public string AnArtCod
		{
			get { return this.anArtCod; }
			set
			{
				if (this.anArtCod != value)
				{
					this.anArtCod = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "AnArtCod");
				}
			}
		}

		/// <summary>
		/// Cantidad pronosticada del recurso del nodo
		/// </summary>
		/// <value>Cantidad pronosticada del recurso del nodo</value>
		[ValidateMaxLength(15,"El largo no puede superar 15 dígitos.")]
		[DataMember(Name="Quantity",Order=70)]
		public decimal AnUnidad
		{
			get { return this.anUnidad; }
			set
			{
				if (this.anUnidad != value)
				{
					this.anUnidad = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "AnUnidad");
				}
			}
		}
		
		/// <summary>
		/// Descripción del recurso del nodo
		/// </summary>
		/// <value>Descripción del recurso del nodo</value>
		[DataMember(Name="Description",Order=55)]
		public string DescripcionUnitario
		{
			get { return this.sDescripcionUnitario; }
			set
			{
				this.sDescripcionUnitario = value;
			}
		}

		/// <summary>
		/// Precio unitario del recurso del nodo
		/// </summary>
		/// <value>Precio unitario del recurso del nodo</value>
		[DataMember(Name="CostPrice",Order=80)]
		public decimal PrecioUnitario
		{
			get { return this.dPrecioUnitario; }
			set
			{
				if (this.dPrecioUnitario != value)
				{
					this.dPrecioUnitario = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioUnitario");
                }
			}
		}

		/// <summary>
		/// Precio total del recurso del nodo
		/// </summary>
		/// <value>Precio total del recurso del nodo</value>
		[DataMember(Name="TotalCost",Order=90)]
		public decimal Total
		{
			get { return this.dPrecioUnitario*this.AnUnidad; }
			set {}
		}
		
		/// <summary>
		/// Decimales del precio
		/// </summary>
		/// <value>Decimales del precio</value>
		[DataMember(Name="DecimalsPrice",Order=100)]
		public int DecimalesPrecio
		{
			get { return this.decimalesPrecio; }
			set
			{
				this.decimalesPrecio = value;
			}
		}
		
		/// <summary>
		/// Decimales del consumo
		/// </summary>
		/// <value>Decimales del consumo</value>
		[DataMember(Name="DecimalsResource",Order=110)]
		public int DecimalesConsumo
		{
			get { return this.decimalesConsumo; }
			set
			{
				this.decimalesConsumo = value;
			}
		}
		
		/// <summary>
		/// Decimales del total
		/// </summary>
		/// <value>Decimales del total</value>
		[DataMember(Name="DecimalsTotal",Order=120)]
		public int DecimalesTotal
		{
			get { return this.decimalesTotal; }
			set
			{
				this.decimalesTotal = value;
			}
		}
		
		/// <summary>
		/// Unidades pedidas del recurso del nodo
		/// </summary>
		/// <value>Unidades pedidas del recurso del nodo</value>
		[DataMember(Name="UnitsOrdered",Order=130)]
		public decimal UnidadesPedidas
		{
			get { return this.unidadesPedidas; }
			set
			{
				this.unidadesPedidas = value;
			}
		}
		
		/// <summary>
		/// Unidades recibidas del recurso del nodo
		/// </summary>
		/// <value>Unidades recibidas del recurso del nodo</value>
		[DataMember(Name="UnitsReceived",Order=140)]
		public decimal UnidadesRecibidas
		{
			get { return this.unidadesRecibidas; }
			set
			{
				this.unidadesRecibidas = value;
			}
		}
		
		/// <summary>
		/// Unidad de medida del recurso del nodo
		/// </summary>
		/// <value>Unidad de medida del recurso del nodo</value>
		[DataMember(Name="UnitOfMeasure",Order=65)]
		public string UnidadMedida
		{
			get { return this.unidadMedida; }
			set
			{
				this.unidadMedida = value;
			}
		}

		public string IdUniPar
		{
			get { return this.idUniPar; }
			set
			{
				this.idUniPar = value;
			}
		}

		public decimal ConsumoPend
		{
			get { return this.consumoPend; }
			set
			{
				this.consumoPend = value;
			}
		}

		public string TipoUniPar
		{
			get { return this.tipoUniPar; }
			set
			{
				this.tipoUniPar = value;
			}
		}

		private string imagen;
		public string Imagen
		{
			get { return this.imagen; }
			set
			{
				this.imagen = value;
			}
		}
		
		/// <summary>
		/// Colecciones de nodos de nivel 3
		/// </summary>
		/// <value>Colección de nodos de nivel 3</value>
		[DataMember(Name="DivisionNodeCollection",Order=210)]
		public BusinessContainer<NodoCalculoRecursoN3> NodosUnidadObra
		{
			get { return this.nodosUnidadObra; }
			set
			{
				if (this.nodosUnidadObra != value)
				{
					this.nodosUnidadObra = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "NodosUnidadObra");
				}
			}
		}

		private string descripcionCodigoUnitario=String.Empty;
		/// <summary>
		/// Descripción del recurso seguido de su código
		/// </summary>
		[DataMember(Name="ResourceNameCode",Order=220)]
		public string DescripcionCodigoUnitario
		{
            get { return this.descripcionCodigoUnitario; }
			set { this.descripcionCodigoUnitario=value; }
		}
		
		private string descripcionCapitulo=String.Empty;
		/// <summary>
		/// Descripción del capítulo
		/// </summary>
		[DataMember(Name="DivisionName",Order=230)]
		public string DescripcionCapitulo
		{
			get {return this.descripcionCapitulo;}
			set { this.descripcionCapitulo=value; }
		}
		
		
		private string descripcionCodigoCapitulo=String.Empty;
		/// <summary>
		/// Descripción del capítulo seguida de su código
		/// </summary>
		[DataMember(Name="DivisionNameCode",Order=240)]
		public string DescripcionCodigoCapitulo
		{
			get {return this.descripcionCodigoCapitulo;}
			set { this.descripcionCodigoCapitulo=value; }
		}
		
		private string descripcionUnidadDeObra=String.Empty;
		/// <summary>
		/// Descripción del la unidad de obra
		/// </summary>
		[DataMember(Name="TaskName",Order=250)]
		public string DescripcionUnidadDeObra
		{
			get { return this.descripcionUnidadDeObra; }
			set { this.descripcionUnidadDeObra=value; }
		}

        private string descripcionCodigoUnidadDeObra = String.Empty;
        /// <summary>
        /// Descripción del la unidad de obra seguido de su código
        /// </summary>
        [DataMember(Name = "TaskNameCode", Order = 260)]
        public string DescripcionCodigoUnidadDeObra
		{
			get { return this.descripcionCodigoUnidadDeObra; }
			set { this.descripcionCodigoUnidadDeObra=value; }
		}
		
		private int ultimoPedidoProveedorCodigo=0;
		/// <summary>
		/// Código del último pedido del proveedor
		/// </summary>
		[DataMember(Name="LastPurchaseOrderSupplierInternalCode",Order=270)]
		public int UltimoPedidoProveedorCodigo
		{
			get { return this.ultimoPedidoProveedorCodigo; }
			set { this.ultimoPedidoProveedorCodigo=value; }
		}

        private string ultimoPedidoProveedorCodigoEditable = String.Empty;
		/// <summary>
		/// Código del único pedido del proveedor (editable)
		/// </summary>
		[DataMember(Name="LastPurchaseOrderSupplierExternalCode",Order=280)]
		public string UltimoPedidoProveedorCodigoEditable
		{
			get { return this.ultimoPedidoProveedorCodigoEditable; }
			set { this.ultimoPedidoProveedorCodigoEditable=value; }
		}
		
		private string ultimoPedidoProveedorNombre=String.Empty;
		/// <summary>
		/// Nombre del último pedido del proveedor
		/// </summary>
		[DataMember(Name="LastPurchaseOrderSupplierName",Order=290)]
		public string UltimoPedidoProveedorNombre
		{
			get {return this.ultimoPedidoProveedorNombre;}
			set { this.ultimoPedidoProveedorNombre=value; }
		}

		private string ultimoPedidoProveedorNombreCodigo = String.Empty;
        /// <summary>
        /// Nombre seguido del código del último pedido del proveedor
        /// </summary>
        [DataMember(Name = "LastPurchaseOrderSupplierNameCode", Order = 300)]
        public string UltimoPedidoProveedorNombreCodigo
		{
			get {return this.ultimoPedidoProveedorNombreCodigo;}
			set { this.ultimoPedidoProveedorNombreCodigo=value; }
		}
		
		private DateTime ultimoPedidoFecha=DateTime.MinValue;
		/// <summary>
		/// Fecha del último pedido del proveedor
		/// </summary>
		[DataMember(Name="LastPurchaseOrderDate",Order=310)]
		public DateTime UltimoPedidoFecha
		{
			get { return this.ultimoPedidoFecha; }
			set { this.ultimoPedidoFecha=value; }
		}
		
		private decimal ultimoPedidoUnidades=0;
		/// <summary>
		/// Unidades del último pedido del proveedor
		/// </summary>
		[DataMember(Name="LastPurchaseOrderUnits",Order=320)]
		public decimal UltimoPedidoUnidades
		{
			get { return this.ultimoPedidoUnidades; }
			set { this.ultimoPedidoUnidades=value; }
		}

		private string ultimoPedidoMonedaOrigenCodigo=String.Empty;
		/// <summary>
		/// Código de la moneda usada en el último pedido del proveedor
		/// </summary>
		[DataMember(Name="LastPurchaseOrderOriginCurrency",Order=330)]
		public string UltimoPedidoMonedaOrigenCodigo
		{
			get { return this.ultimoPedidoMonedaOrigenCodigo; }
			set { this.ultimoPedidoMonedaOrigenCodigo=value; }
		}
		
		private decimal ultimoPedidoPrecioMonedaOrigen=0;
		/// <summary>
		/// Precio en la moneda usada en el último pedido del producto al proveedor
		/// </summary>
		[DataMember(Name="LastPurchaseOrderPriceOriginCurrency",Order=340)]
		public decimal UltimoPedidoPrecioMonedaOrigen
		{
			get { return this.ultimoPedidoPrecioMonedaOrigen; }
			set { this.ultimoPedidoPrecioMonedaOrigen=value; }
		}
		
		private decimal ultimoPedidoPorcentajeDescuento=0;
		/// <summary>
		/// El porcentaje de descuento del último pedido del producto al proveedor
		/// </summary>
		[DataMember(Name="LastPurchaseOrderPercentageDiscount",Order=350)]
		public decimal UltimoPedidoPorcentajeDescuento
		{
			get { return this.ultimoPedidoPorcentajeDescuento; }
			set { this.ultimoPedidoPorcentajeDescuento=value; }
		}

		private decimal ultimoPedidoTotalMonedaOrigen=0;
		/// <summary>
		/// El total del último pedido del producto al proveedor en moneda de origen
		/// </summary>
		[DataMember(Name="LastPurchaseOrderTotalOriginCurrency",Order=360)]
		public decimal UltimoPedidoTotalMonedaOrigen
		{
			get { return this.ultimoPedidoTotalMonedaOrigen; }
			set { this.ultimoPedidoTotalMonedaOrigen=value; }
		}

        private string ultimoPedidoMonedaBaseCodigo = String.Empty;
		/// <summary>
		/// Código de la moneda base usada en el último pedido del producto al proveedor
		/// </summary>
		[DataMember(Name="LastPurchaseOrderBaseCurrency",Order=370)]
		public string UltimoPedidoMonedaBaseCodigo
		{
			get { return this.ultimoPedidoMonedaBaseCodigo; }
			set { this.ultimoPedidoMonedaBaseCodigo=value; }
		}
		
		private decimal ultimoPedidoPrecioMonedaBase=0;
		/// <summary>
		/// Precio en la moneda base en el último pedido del producto al proveedor 
		/// </summary>
		[DataMember(Name="LastPurchaseOrderPriceBaseCurrency",Order=380)]
		public decimal UltimoPedidoPrecioMonedaBase
		{
			get { return this.ultimoPedidoPrecioMonedaBase; }
			set { this.ultimoPedidoPrecioMonedaBase=value; }
		}
		
		private decimal ultimoPedidoTotalMonedaBase=0;
		/// <summary>
		///  Total del último pedido del producto a proveedor en moneda base
		/// </summary>
		[DataMember(Name="LastPurchaseOrderTotalBaseCurrency",Order=390)]
		public decimal UltimoPedidoTotalMonedaBase
		{
			get { return this.ultimoPedidoTotalMonedaBase; }
			set { this.ultimoPedidoTotalMonedaBase=value; }
		}
		
		private long ultimoPedidoCodigo=0;
		/// <summary>
		/// El código del pedido usado en el último pedido del producto a proveedor
		/// </summary>
		[DataMember(Name="LastPurchaseOrderInternalCode",Order=400)]
		public long UltimoPedidoCodigo
		{
			get { return this.ultimoPedidoCodigo; }
			set { this.ultimoPedidoCodigo=value; }
		}
		
		private string ultimoPedidoCodigoEditable=String.Empty;
		/// <summary>
		/// El código del pedido (editable) usado en el último pedido del producto a proveedor
		/// </summary>
		[DataMember(Name="LastPurchaseOrderExternalCode",Order=410)]
		public string UltimoPedidoCodigoEditable
		{
			get { return this.ultimoPedidoCodigoEditable; }
			set { this.ultimoPedidoCodigoEditable=value; }
		}

        private string ultimoPedidoEmpresaCodigo = String.Empty;
		/// <summary>
		/// El código de la empresa del pedido donde se ha utilizado por última vez el producto 
		/// </summary>
		[DataMember(Name="LastPurchaseOrderCompanyInternalCode",Order=420)]
		public string UltimoPedidoEmpresaCodigo
		{
			get { return this.ultimoPedidoEmpresaCodigo; }
			set { this.ultimoPedidoEmpresaCodigo=value; }
		}
		
        private string ultimoPedidoEmpresaCodigoEditable = String.Empty;
		/// <summary>
		/// El código editable de la empresa del pedido donde se ha utilizado por última vez el producto 
		/// </summary>
		[DataMember(Name="LastPurchaseOrderCompanyExternalCode",Order=430)]
		public string UltimoPedidoEmpresaCodigoEditable
		{
			get { return this.ultimoPedidoEmpresaCodigoEditable; }
			set { this.ultimoPedidoEmpresaCodigoEditable=value; }
		}

		private string ultimoPedidoEmpresaNombre=String.Empty;
		/// <summary>
		/// El nombre de la empresa donde se ha usado por última vez el producto del proveedor
		/// </summary>
		[DataMember(Name="LastPurchaseOrderCompanyNameCode",Order=440)]
		public string UltimoPedidoEmpresaNombre
		{
			get { return this.ultimoPedidoEmpresaNombre; }
			set { this.ultimoPedidoEmpresaNombre=value; }
		}
		
		private decimal ultimoPedidoTipoCambio=0;
		/// <summary>
		/// El tipo de cambio con el que se ha realizado el último pedido del producto al porveedor
		/// </summary>
		[DataMember(Name="LastPurchaseOrderExchangeRate",Order=450)]
		public decimal UltimoPedidoTipoCambio
		{
			get { return this.ultimoPedidoTipoCambio; }
			set { this.ultimoPedidoTipoCambio=value; }
		}
		
		private int ultimoPedidoNumeroLinea=0;
		/// <summary>
		/// El número de línea del último pedido del producto del proveedor
		/// </summary>
		[DataMember(Name="LastPurchaseOrderLine",Order=460)]
		public int UltimoPedidoNumeroLinea
		{
			get { return this.ultimoPedidoNumeroLinea; }
			set { this.ultimoPedidoNumeroLinea=value; }
		}

		#endregion
		
		#region Métodos

		public override bool Equals(Object obj)
		{		
			return (obj is NodoCalculoRecursoN2)
					&&	(obrCod.Equals(((NodoCalculoRecursoN2)obj).ObrCod))
					&&	(anCont.Equals(((NodoCalculoRecursoN2)obj).AnCont))
					&&	(anCapCod.Equals(((NodoCalculoRecursoN2)obj).AnCapCod))
					&&	(anDesCod.Equals(((NodoCalculoRecursoN2)obj).AnDesCod))
					&&	(anUniCod.Equals(((NodoCalculoRecursoN2)obj).AnUniCod));
		}

		public override int GetHashCode()
		{
			return this.obrCod.GetHashCode()
					+	this.anCont.ToString().GetHashCode()
					+	this.anCapCod.ToString().GetHashCode()
					+	this.anDesCod.ToString().GetHashCode()
					+	this.anUniCod.ToString().GetHashCode();
		}

		public NodoCalculoRecursoN2 Clone()
		{
			//Invocación de clonación automática de escalares
			return (NodoCalculoRecursoN2)this.GetClone();
		}

		public override void Copy(BusinessObject objBO)
		{
			NodoCalculoRecursoN2 c = (NodoCalculoRecursoN2)objBO;
			this.ObrCod = c.ObrCod;
			this.AnCont = c.AnCont;
			this.AnCapCod = c.AnCapCod;
			this.AnDesCod = c.AnDesCod;
			this.AnDesCon = c.AnDesCon;
			this.AnUniCod = c.AnUniCod;
			this.AnUnidad = c.AnUnidad;
			this.AnTipUni = c.AnTipUni;
			this.AnEmpCod = c.AnEmpCod;
			this.AnArtCod = c.AnArtCod;
		}
		#endregion
	}

	#endregion
}
