/*
 * Holds one line of an order document, exposed in its data contract as PurchaseOrderLine, as a
 * change-tracked business object. Four values form the line's identity: company code, document
 * type, correlative number and line number. Their setters raise IsKeyChanged, Equals compares
 * exactly these four and GetHashCode hashes them. Most other setters ignore an equal value and
 * otherwise report their property name to ChangePersistenceState. Read-only derived properties
 * (CodDescrUnitario, NombreAsignacion, EsProyecto, EsProyectoOAlm) are refreshed through
 * OnPropertyChanged calls raised by the setters they depend on. Both constructors write fields
 * directly and so skip the tracking setters, whereas Copy assigns through them.
 */
namespace Zalvovex.Renrerix.Core.Almacenes
{
	using System;
    using System.Runtime.Serialization;

	using EvilAttributes;
    using Zalvovex.Renrerix.Utils;

	/// <devdoc>
	///     The PedidoDeCompraLin company object.
	/// </devdoc>
    [DataContract(Name = "PurchaseOrderLine", Namespace = "Core")]
	public class PedidoDeCompraLin : BusinessObject
	{
        /// <summary>
        /// Two-letter state codes, each paired below with a _DESC text of the same stem. Nothing in
        /// this class maps a code to its text; the allocation codes, by contrast, are mapped in
        /// NombreAsignacion.
        /// </summary>
        public const string ESTADO_TOT_PENDIENTE =  "TP";
        public const string ESTADO_COM_RECIBIDO = "CR";
        public const string ESTADO_PAR_RECIBIDO = "PR";
        public const string ESTADO_EXCEDIDO = "EX";
        public const string ESTADO_CANCELADO = "CC";
        public const string ESTADO_TOT_PENDIENTE_DESC = "Totalmente pendiente";
        public const string ESTADO_COM_RECIBIDO_DESC = "Completamente recibido";
        public const string ESTADO_PAR_RECIBIDO_DESC = "Parcialmente recibido";
        public const string ESTADO_EXCEDIDO_DESC = "Recibido más de los pedido";
        public const string ESTADO_CANCELADO_DESC = "Cancelada de forma manual";

        /// <summary>
        /// Allocation codes held in Asignacion. NombreAsignacion turns each into the matching _DESC
        /// text, EsProyecto tests for TIPO_ASIGNACION_PROYECTO, and EsProyectoOAlm tests for that
        /// code or TIPO_ASIGNACION_ALMPROYECTO.
        /// </summary>
        public const string TIPO_ASIGNACION_PROYECTO = "OB";
        public const string TIPO_ASIGNACION_ALMPROYECTO = "AO";
        public const string TIPO_ASIGNACION_ALMEMPRDEL = "AE";
        public const string TIPO_ASIGNACION_PERSONAL = "GP";

        public const string TIPO_ASIGNACION_PROYECTO_DESC = "Proyecto";
        public const string TIPO_ASIGNACION_ALMPROYECTO_DESC = "Almacén Proyecto";
        public const string TIPO_ASIGNACION_ALMEMPRDEL_DESC = "Almacén Empresa/Delegación";
        public const string TIPO_ASIGNACION_PERSONAL_DESC = "Personal";

        // claves de las columnas de las líneas en la pantalla del pedido
        public const string L_AMPLIACION = "Ampliacion";
        /// <summary>
        /// Like L_AMPLIACION, each of these values is the exact name of a property of this class
        /// (Incoterm, EntregaParcialDescripcion), so a column key and its property name are the
        /// same text.
        /// </summary>
        public const string L_INCOTERM = "Incoterm";
        public const string C_ENTREGA_PARCIAL_DESCRIPCION = "EntregaParcialDescripcion";

        #region Propiedades
		/// <summary>
		/// First of the four key properties. A real change sets IsKeyChanged and then reports
		/// Modified. Assigning the value already held does nothing, so neither flag is touched. The
		/// != test is an ordinal string comparison, so a change of letter case alone counts as a
		/// change.
		/// </summary>
		[DataMember(Name = "CompanyId", Order = 10), ValidateRequired("Campo obligatorio."), ValidateMaxLength(10, "El largo no puede superar 10 caracteres."), ValidateNotBlankString("El Código no puede quedar en blanco.")]
        public string CodEmpresa
		{
			get { return codEmpresa; }
			set
			{
				if (codEmpresa != value)
				{
					codEmpresa = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "CodEmpresa");
				}
			}
		}
		/// <summary>
		/// Key property. Its validation allows one character, and it may not be blank. Like the
		/// other key setters, it sets IsKeyChanged on every real change.
		/// </summary>
		[DataMember(Name = "DocumentType", Order = 20), ValidateRequired("Campo obligatorio."), ValidateMaxLength(1, "El largo no puede superar 1 caracteres."), ValidateNotBlankString("El Código no puede quedar en blanco.")]
        public string TipoDocumento
		{
			get { return tipoDocumento; }
			set
			{
				if (tipoDocumento != value)
				{
					tipoDocumento = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "TipoDocumento");
				}
			}
		}
		/// <summary>
		/// Key property. It is compared in Equals and turned to text with ToString in GetHashCode,
		/// so its decimal digits become part of the hashed key string.
		/// </summary>
		[DataMember(Name = "CorrelativeNumber", Order = 30), ValidateRequired("Campo obligatorio."), ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        public long NroCorrelativo
		{
			get { return nroCorrelativo; }
			set
			{
				if (nroCorrelativo != value)
				{
					nroCorrelativo = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "NroCorrelativo");
				}
			}
		}
		/// <summary>
		/// Last key property. Its ToString digits are appended directly after NroCorrelativo in
		/// GetHashCode, with no separator.
		/// </summary>
		[DataMember(Name = "LineNumber", Order = 40), ValidateRequired("Campo obligatorio."), ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public int NroLinea
		{
			get { return nroLinea; }
			set
			{
				if (nroLinea != value)
				{
					nroLinea = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "NroLinea");
				}
			}
		}
		/// <summary>
		/// Non-key date. The parameterless constructor starts it at DateUtil's null-date value, not
		/// at DateTime.MinValue, so "unset" checks must compare against that value.
		/// </summary>
		[DataMember(Name = "DeliveryDate", Order = 50)]
        public DateTime FechaEntrega
		{
			get { return fechaEntrega; }
			set
			{
				if (fechaEntrega != value)
				{
					fechaEntrega = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "FechaEntrega");
				}
			}
		}
		[DataMember(Name = "ItemCode", Order = 60), ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string CodArticulo
		{
			get { return codArticulo; }
			set
			{
				if (codArticulo != value)
				{
					codArticulo = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "CodArticulo");
				}
			}
		}
		[DataMember(Name = "CostType", Order = 70), ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        public string TipoCentroCosto
		{
			get { return tipoCentroCosto; }
			set
			{
				if (tipoCentroCosto != value)
				{
					tipoCentroCosto = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "TipoCentroCosto");
				}
			}
		}
		/// <summary>
		/// Cost-centre description, limited to 30 characters both by validation and by truncation
		/// in the setter.
		/// </summary>
		[DataMember(Name = "CostTypeDescription", Order = 80), ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        public string DescrCentroCosto
		{
			get { return descrCentroCosto; }
			set
			{
				if (descrCentroCosto != value)
				{
					descrCentroCosto = value;
					// Truncation happens after the equality test, so the comparison uses the
					// untruncated input. For example, assigning the same 35-character text twice
					// stores the first 30 characters both times, and each time reports Modified
					// because 35 characters differ from the stored 30.
					if ((!string.IsNullOrEmpty(descrCentroCosto)) && (descrCentroCosto.Length > 30)) { descrCentroCosto = descrCentroCosto.Substring(0, 30); }
					ChangePersistenceState(PersistenceStateEnum.Modified, "DescrCentroCosto");
				}
			}
		}
		[DataMember(Name = "ProjectId", Order = 90), ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string CodProyecto
		{
			get { return codProyecto; }
			set
			{
				if (codProyecto != value)
				{
					codProyecto = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "CodProyecto");
				}
			}
		}

        /// <summary>
        /// Plain auto-property with no change tracking: setting it never calls
        /// ChangePersistenceState. Copy still copies it, and crearDescrAsignacion places it right
        /// after ProyectoUsr.
        /// </summary>
        [DataMember(Name = "EstimateId", Order = 95)]
        public string CodPresupuesto
        {
            get;
            set;
        }

		[DataMember(Name = "LevelId", Order = 100), ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string CodCapitulo
		{
			get { return codCapitulo; }
			set
			{
				if (codCapitulo != value)
				{
					codCapitulo = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "CodCapitulo");
				}
			}
		}
		[DataMember(Name = "TaskId", Order = 110), ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        public string CodDescompuesto
		{
			get { return codDescompuesto; }
			set
			{
				if (codDescompuesto != value)
				{
					codDescompuesto = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "CodDescompuesto");
				}
			}
		}
		/// <summary>
		/// Besides its own Modified report, it raises a change for CodDescrUnitario, because that
		/// display text is built from this code.
		/// </summary>
		[DataMember(Name = "ResourceId", Order = 120), ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        public string CodUnitario
		{
			get { return codUnitario; }
			set
			{
				if (codUnitario != value)
				{
					codUnitario = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "CodUnitario");
                    // Needed because CodDescrUnitario has no setter of its own and would otherwise
                    // never notify listeners when its input changes.
                    OnPropertyChanged("CodDescrUnitario");
				}
			}
		}
		/// <summary>
		/// Resource description, truncated to 40 characters in the same way that DescrCentroCosto
		/// is cut to 30, with the same compare-before-truncate behaviour.
		/// </summary>
		[DataMember(Name = "ResourceDescription", Order = 130), ValidateMaxLength(40, "El largo no puede superar 40 caracteres.")]
        public string DescrUnitario
		{
			get { return descrUnitario; }
			set
			{
				if (descrUnitario != value)
				{
					descrUnitario = value;
                    // Applied after assignment and before the Modified report, so the stored value
                    // is never longer than 40 characters when it is set through this property. The
                    // long constructor writes the field directly and bypasses this limit.
                    if ((!string.IsNullOrEmpty(descrUnitario)) && (descrUnitario.Length > 40)) { descrUnitario = descrUnitario.Substring(0, 40); }
					ChangePersistenceState(PersistenceStateEnum.Modified, "DescrUnitario");
                    OnPropertyChanged("CodDescrUnitario");
                }
			}
		}

        /// <summary>
        /// Display text that combines description and code. Whitespace-only values count as
        /// missing. With description "Cemento" and code "U01" it gives "Cemento [U01]"; with only
        /// the code it gives "------ [U01]"; with only the description it gives "Cemento"; with
        /// neither it gives an empty string.
        /// </summary>
        public string CodDescrUnitario
        {
            get
            {
                string x = string.Empty;

                if (!string.IsNullOrWhiteSpace(CodUnitario) && !string.IsNullOrWhiteSpace(DescrUnitario))
                {
                    x = DescrUnitario + " " + "[" + CodUnitario + "]";
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(CodUnitario))
                    {
                        x = "------" + " " + "[" + CodUnitario + "]";
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(DescrUnitario))
                        {
                            x = DescrUnitario;
                        }
                    }
                }
                
                return x;
            }
        }

        /// <summary>
        /// Tracked like the other fields but carries no DataMember, so it is not part of the
        /// serialized contract. The same holds for the PEL-prefixed properties, PELFEC and CONTRCOD
        /// below.
        /// </summary>
        public int PELDL
		{
			get { return pELDL; }
			set
			{
				if (pELDL != value)
				{
					pELDL = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELDL");
				}
			}
		}
		[DataMember(Name = "PriceInBaseCurrency", Order = 140), ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal PrecioMonedaBase
		{
			get { return precioMonedaBase; }
			set
			{
				if (precioMonedaBase != value)
				{
					precioMonedaBase = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioMonedaBase");
				}
			}
		}
		[DataMember(Name = "DiscountRate", Order = 150), ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public decimal Descuento
		{
			get { return descuento; }
			set
			{
				if (descuento != value)
				{
					descuento = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Descuento");
				}
			}
		}
		/// <summary>
		/// The only non-key property marked ValidateRequired, so a line without a tax code fails
		/// validation even when the four key values are valid.
		/// </summary>
		[DataMember(Name = "TaxId", Order = 160), ValidateRequired("Campo obligatorio."), ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        public string CodTipoIva
		{
			get { return codTipoIva; }
			set
			{
				if (codTipoIva != value)
				{
					codTipoIva = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "CodTipoIva");
				}
			}
		}
		[DataMember(Name = "AmountInBaseCurrency", Order = 170), ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal ImporteMonedaBase
		{
			get { return importeMonedaBase; }
			set
			{
				if (importeMonedaBase != value)
				{
					importeMonedaBase = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteMonedaBase");
				}
			}
		}
		/// <summary>
		/// Ordered quantity, checked by ValidatePositiveNumber. Copy carries it over, but it leaves
		/// Cantidad_Original alone, and Cantidad_Original is never derived from it in this class.
		/// </summary>
		[DataMember(Name = "Quantity", Order = 180), ValidatePositiveNumber(false,"Cantidad debes ser mayor a 0"), ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        public decimal Cantidad
		{
			get { return cantidad; }
			set
			{
				if (cantidad != value)
				{
					cantidad = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Cantidad");
				}
			}
		}
		/// <summary>
		/// Boolean flag serialized as QtyPendingCanceled. The long constructor fills it from its
		/// parameter named pELREC.
		/// </summary>
		[DataMember(Name = "QtyPendingCanceled", Order = 185)]
        public bool CantPendCancelada
		{
			get { return cantPendCancelada; }
			set
			{
				if (cantPendCancelada != value)
				{
					cantPendCancelada = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "CantPendCancelada");
				}
			}
		}
		[DataMember(Name = "ContractId", Order = 190), ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
        public int CodContrato
		{
			get { return codContrato; }
			set
			{
				if (codContrato != value)
				{
					codContrato = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "CodContrato");
				}
			}
		}
		/// <summary>
		/// Start of a block of tracked string and number properties with length checks but no
		/// DataMember. They travel through the constructors and Copy but not through the data
		/// contract.
		/// </summary>
		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string PELAD1
		{
			get { return pELAD1; }
			set
			{
				if (pELAD1 != value)
				{
					pELAD1 = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELAD1");
				}
			}
		}
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string PELAD2
		{
			get { return pELAD2; }
			set
			{
				if (pELAD2 != value)
				{
					pELAD2 = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELAD2");
				}
			}
		}
		[ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string PELAD3
		{
			get { return pELAD3; }
			set
			{
				if (pELAD3 != value)
				{
					pELAD3 = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELAD3");
				}
			}
		}
		[ValidateMaxLength(6, "El largo no puede superar 6 caracteres.")]
        public string PELAD4
		{
			get { return pELAD4; }
			set
			{
				if (pELAD4 != value)
				{
					pELAD4 = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELAD4");
				}
			}
		}
		[ValidateMaxLength(4, "El largo no puede superar 4 caracteres.")]
        public string PELPROM
		{
			get { return pELPROM; }
			set
			{
				if (pELPROM != value)
				{
					pELPROM = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELPROM");
				}
			}
		}
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string PELPR
		{
			get { return pELPR; }
			set
			{
				if (pELPR != value)
				{
					pELPR = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELPR");
				}
			}
		}
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string PELPAR
		{
			get { return pELPAR; }
			set
			{
				if (pELPAR != value)
				{
					pELPAR = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELPAR");
				}
			}
		}
		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string PELSUB
		{
			get { return pELSUB; }
			set
			{
				if (pELSUB != value)
				{
					pELSUB = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELSUB");
				}
			}
		}
		[ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string PELINMO
		{
			get { return pELINMO; }
			set
			{
				if (pELINMO != value)
				{
					pELINMO = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELINMO");
				}
			}
		}
        /// <summary>
        /// Second date in the class. The default constructor starts it, like FechaEntrega, at
        /// DateUtil's null-date value.
        /// </summary>
        public DateTime PELFEC
		{
			get { return pELFEC; }
			set
			{
				if (pELFEC != value)
				{
					pELFEC = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELFEC");
				}
			}
		}
		[ValidateMaxLength(15, "El largo no puede superar 15 dígitos.")]
        public long CONTRCOD
		{
			get { return cONTRCOD; }
			set
			{
				if (cONTRCOD != value)
				{
					cONTRCOD = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "CONTRCOD");
				}
			}
		}
		[ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string PELRECON
		{
			get { return pELRECON; }
			set
			{
				if (pELRECON != value)
				{
					pELRECON = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELRECON");
				}
			}
		}
		[ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string PELINQ
		{
			get { return pELINQ; }
			set
			{
				if (pELINQ != value)
				{
					pELINQ = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELINQ");
				}
			}
		}
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string PELALQPRO
		{
			get { return pELALQPRO; }
			set
			{
				if (pELALQPRO != value)
				{
					pELALQPRO = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELALQPRO");
				}
			}
		}
		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string PELGE1
		{
			get { return pELGE1; }
			set
			{
				if (pELGE1 != value)
				{
					pELGE1 = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELGE1");
				}
			}
		}
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string PELGE2
		{
			get { return pELGE2; }
			set
			{
				if (pELGE2 != value)
				{
					pELGE2 = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELGE2");
				}
			}
		}
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string PELGE3
		{
			get { return pELGE3; }
			set
			{
				if (pELGE3 != value)
				{
					pELGE3 = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELGE3");
				}
			}
		}
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string PELGE4
		{
			get { return pELGE4; }
			set
			{
				if (pELGE4 != value)
				{
					pELGE4 = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELGE4");
				}
			}
		}
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string PELGE5
		{
			get { return pELGE5; }
			set
			{
				if (pELGE5 != value)
				{
					pELGE5 = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELGE5");
				}
			}
		}
		/// <summary>
		/// One of the few properties in this block that does carry a DataMember (EmployeeId), so it
		/// is serialized while its PEL-prefixed neighbours are not.
		/// </summary>
		[DataMember(Name = "EmployeeId", Order = 195), ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public int CodTrabajador
		{
			get { return codTrabajador; }
			set
			{
				if (codTrabajador != value)
				{
					codTrabajador = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "CodTrabajador");
				}
			}
		}
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string PELGP
		{
			get { return pELGP; }
			set
			{
				if (pELGP != value)
				{
					pELGP = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELGP");
				}
			}
		}
		[ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string PELCTA1
		{
			get { return pELCTA1; }
			set
			{
				if (pELCTA1 != value)
				{
					pELCTA1 = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELCTA1");
				}
			}
		}
		/// <summary>
		/// Numeric item identifier, validated as positive. The text item code in CodArticulo and
		/// the auto-property DescrArticulo are separate values; none of the three is derived from
		/// another here.
		/// </summary>
		[DataMember(Name = "ItemId", Order = 200), ValidateMaxLength(10, "El largo no puede superar 10 dígitos."), ValidatePositiveNumber(false, "Código de artículo es vacío")]
        public long IdArticulo
		{
			get { return idArticulo; }
			set
			{
				if (idArticulo != value)
				{
					idArticulo = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "IdArticulo");
				}
			}
		}
        /// <summary>
        /// Untracked auto-property. It is left null by both constructors and is only filled by
        /// callers or by Copy.
        /// </summary>
        [DataMember(Name = "ItemDescription", Order = 205)]
        public string DescrArticulo
        {
            get;
            set;
        }
		[DataMember(Name = "PriceInOriginalCurrency", Order = 210), ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal PrecioMonedaOrigen
		{
			get { return precioMonedaOrigen; }
			set
			{
				if (precioMonedaOrigen != value)
				{
					precioMonedaOrigen = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioMonedaOrigen");
				}
			}
		}
		[DataMember(Name = "AmountInOriginalCurrency", Order = 220), ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal ImporteMonedaOrigen
		{
			get { return importeMonedaOrigen; }
			set
			{
				if (importeMonedaOrigen != value)
				{
					importeMonedaOrigen = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteMonedaOrigen");
				}
			}
		}
		[DataMember(Name = "WarehouseProjectId", Order = 230), ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string CodAlmacenProyecto
		{
			get { return codAlmacenProyecto; }
			set
			{
				if (codAlmacenProyecto != value)
				{
					codAlmacenProyecto = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "CodAlmacenProyecto");
				}
			}
		}
        /// <summary>
        /// Uses Order 240, which UmCod also uses, and Incoterm below shares 250 with Asignacion.
        /// With equal Order, DataContractSerializer places members alphabetically by their contract
        /// names.
        /// </summary>
        [DataMember(Name = "partialDeliveryDescription", Order = 240)]
        public string EntregaParcialDescripcion
		{
			get { return entregaParcialDescripcion; }
			set
			{
				if (entregaParcialDescripcion != value)
				{
					entregaParcialDescripcion = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "EntregaParcialDescripcion");
				}
			}
		}
        [DataMember(Name = "incoterm", Order = 250)]
        public string Incoterm
		{
			get { return incoterm; }
			set
			{
				if (incoterm != value)
				{
					incoterm = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Incoterm");
				}
			}
		}
        /// <summary>
        /// Serialized as extensionCode; its screen column key is L_AMPLIACION. The default
        /// constructor starts it at 0.
        /// </summary>
        [DataMember(Name = "extensionCode", Order = 255)]
        public int Ampliacion
        {
            get { return ampliacion; }
            set
            {
                if (ampliacion != value)
                {
                    ampliacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Ampliacion");
                }
            }
        }
		/// <summary>
		/// Further PEL-prefixed values without DataMember: two strings and two numbers, tracked
		/// like the rest and copied by Copy.
		/// </summary>
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string PELREQEMP
		{
			get { return pELREQEMP; }
			set
			{
				if (pELREQEMP != value)
				{
					pELREQEMP = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELREQEMP");
				}
			}
		}
		[ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string PELREQTIP
		{
			get { return pELREQTIP; }
			set
			{
				if (pELREQTIP != value)
				{
					pELREQTIP = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELREQTIP");
				}
			}
		}
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        public long PELREQCON
		{
			get { return pELREQCON; }
			set
			{
				if (pELREQCON != value)
				{
					pELREQCON = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELREQCON");
				}
			}
		}
		[ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public int PELREQLCON
		{
			get { return pELREQLCON; }
			set
			{
				if (pELREQLCON != value)
				{
					pELREQLCON = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PELREQLCON");
				}
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Gives each backing field of the tracked properties an empty string, zero, false or
		/// DateUtil's null date. umCod, asignacion, proyecto, the image and descriptive fields, and
		/// every auto-property stay null. Fields are written directly, so nothing is reported to
		/// ChangePersistenceState and IsKeyChanged is not set.
		/// </summary>
		public PedidoDeCompraLin()
			: base()
		{
			codEmpresa = String.Empty;
			tipoDocumento = String.Empty;
			nroCorrelativo = 0;
			nroLinea = 0;
			// Dates get DateUtil's null value rather than default(DateTime), so code that tests
			// for an empty date must use that same value.
			fechaEntrega = DateUtil.NullValueGenexus;
			codArticulo = String.Empty;
			tipoCentroCosto = String.Empty;
			descrCentroCosto = String.Empty;
			codProyecto = String.Empty;
			codCapitulo = String.Empty;
			codDescompuesto = String.Empty;
			codUnitario = String.Empty;
			descrUnitario = String.Empty;
			pELDL = 0;
			precioMonedaBase = 0;
			descuento = 0;
			codTipoIva = String.Empty;
			importeMonedaBase = 0;
			cantidad = 0;
			cantPendCancelada = false;
			codContrato = 0;
			pELAD1 = String.Empty;
			pELAD2 = String.Empty;
			pELAD3 = String.Empty;
			pELAD4 = String.Empty;
			pELPROM = String.Empty;
			pELPR = String.Empty;
			pELPAR = String.Empty;
			pELSUB = String.Empty;
			pELINMO = String.Empty;
			pELFEC = DateUtil.NullValueGenexus;
			cONTRCOD = 0;
			pELRECON = String.Empty;
			pELINQ = String.Empty;
			pELALQPRO = String.Empty;
			pELGE1 = String.Empty;
			pELGE2 = String.Empty;
			pELGE3 = String.Empty;
			pELGE4 = String.Empty;
			pELGE5 = String.Empty;
			codTrabajador = 0;
			pELGP = String.Empty;
			pELCTA1 = String.Empty;
			idArticulo = 0;
			precioMonedaOrigen = 0;
			importeMonedaOrigen = 0;
			codAlmacenProyecto = String.Empty;
			pELREQEMP = String.Empty;
			pELREQTIP = String.Empty;
			pELREQCON = 0;
			pELREQLCON = 0;
			ampliacion = 0;
			entregaParcialDescripcion = String.Empty;
			incoterm = string.Empty;
		}

		/// <summary>
		/// Fills every tracked field from its argument, in the same order as the fields are
		/// declared. Setters are skipped, so no persistence state change is reported, IsKeyChanged
		/// stays unset and the 30/40-character truncations are not applied. CodPresupuesto,
		/// DescrArticulo, UmCod, Asignacion, Proyecto and the other later properties are left
		/// unset.
		/// </summary>
		public  PedidoDeCompraLin(string codEmpresa, string tipoDocumento, long nroCorrelativo, int nroLinea, DateTime fechaEntrega, string codArticulo, string tipoCentroCosto, string descrCentroCosto, string codProyecto, string codCapitulo, string codDescompuesto, string codUnitario, string descrUnitario, int pELDL, decimal precioMonedaBase, decimal porcentajeDescuento, string codTipoIva, decimal importeMonedaBase, decimal cantidad, bool pELREC, int codContrato, string pELAD1, string pELAD2, string pELAD3, string pELAD4, string pELPROM, string pELPR, string pELPAR, string pELSUB, string pELINMO, DateTime pELFEC, long cONTRCOD, string pELRECON, string pELINQ, string pELALQPRO, string pELGE1, string pELGE2, string pELGE3, string pELGE4, string pELGE5, int codTrabajador, string pELGP, string pELCTA1, long idArticulo, decimal precioMonedaOrigen, decimal importeMonedaOrigen, string codAlmacenProyecto, string pELREQEMP, string pELREQTIP, long pELREQCON, int pELREQLCON, int ampliacion, string entregaParcialDescripcion, string incoterm)
		{
			this.codEmpresa = codEmpresa;
			this.tipoDocumento = tipoDocumento;
			this.nroCorrelativo = nroCorrelativo;
			this.nroLinea = nroLinea;
			this.fechaEntrega = fechaEntrega;
			this.codArticulo = codArticulo;
			this.tipoCentroCosto = tipoCentroCosto;
			this.descrCentroCosto = descrCentroCosto;
			this.codProyecto = codProyecto;
			this.codCapitulo = codCapitulo;
			this.codDescompuesto = codDescompuesto;
			this.codUnitario = codUnitario;
			this.descrUnitario = descrUnitario;
			this.pELDL = pELDL;
			this.precioMonedaBase = precioMonedaBase;
			// The parameter porcentajeDescuento feeds the Descuento property.
			this.descuento = porcentajeDescuento;
			this.codTipoIva = codTipoIva;
			this.importeMonedaBase = importeMonedaBase;
			this.cantidad = cantidad;
			// The parameter pELREC feeds the CantPendCancelada flag.
			this.cantPendCancelada = pELREC;
			this.codContrato = codContrato;
			this.pELAD1 = pELAD1;
			this.pELAD2 = pELAD2;
			this.pELAD3 = pELAD3;
			this.pELAD4 = pELAD4;
			this.pELPROM = pELPROM;
			this.pELPR = pELPR;
			this.pELPAR = pELPAR;
			this.pELSUB = pELSUB;
			this.pELINMO = pELINMO;
			this.pELFEC = pELFEC;
			this.cONTRCOD = cONTRCOD;
			this.pELRECON = pELRECON;
			this.pELINQ = pELINQ;
			this.pELALQPRO = pELALQPRO;
			this.pELGE1 = pELGE1;
			this.pELGE2 = pELGE2;
			this.pELGE3 = pELGE3;
			this.pELGE4 = pELGE4;
			this.pELGE5 = pELGE5;
			this.codTrabajador = codTrabajador;
			this.pELGP = pELGP;
			this.pELCTA1 = pELCTA1;
			this.idArticulo = idArticulo;
			this.precioMonedaOrigen = precioMonedaOrigen;
			this.importeMonedaOrigen = importeMonedaOrigen;
			this.codAlmacenProyecto = codAlmacenProyecto;
			this.pELREQEMP = pELREQEMP;
			this.pELREQTIP = pELREQTIP;
			this.pELREQCON = pELREQCON;
			this.pELREQLCON = pELREQLCON;
			this.ampliacion = ampliacion;
            this.entregaParcialDescripcion = entregaParcialDescripcion;
            this.incoterm = incoterm;
		}
		#endregion

		#region Overrides
		///<returns>
		/// True if the specified Object is Equal to the current Object;
		/// otherwise, false.
		///</returns>
		public override bool Equals(object obj)
		{
			// Equality rests only on the four key values. Two lines with the same company,
			// document type, correlative and line number are equal even if every other field
			// differs. Objects of another type, and null, give false.
			return (obj is PedidoDeCompraLin && codEmpresa.Equals(((PedidoDeCompraLin)obj).CodEmpresa) && tipoDocumento.Equals(((PedidoDeCompraLin)obj).TipoDocumento) && nroCorrelativo.Equals(((PedidoDeCompraLin)obj).NroCorrelativo) && nroLinea.Equals(((PedidoDeCompraLin)obj).NroLinea) && true);
		}

        public override int GetHashCode()
        {
            return this.getSHA1(this.codEmpresa + this.tipoDocumento + this.nroCorrelativo.ToString() + this.nroLinea.ToString()).GetHashCode();
        }

		/// <summary>
		/// Hides the base Clone with a typed version. The copy itself is made by GetClone, and the
		/// result is cast to this type.
		/// </summary>
		public new PedidoDeCompraLin Clone()
		{
			return (PedidoDeCompraLin)GetClone();
		}

        /// <summary>
        /// Assigns every value through its public property, so each value that actually differs
        /// reports Modified. Any changed key value also sets IsKeyChanged, and the 30/40-character
        /// truncations apply. ImgAsignacion, ImgEstadoEntrega, ImgEstadoEntregaText, MonedaLegal,
        /// Cantidad_Original and PersistenceStateInicial are not copied.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            // A direct cast, so passing another BusinessObject type throws InvalidCastException
            // before anything is copied. Passing null throws NullReferenceException on the first
            // read.
            PedidoDeCompraLin pedidoDeCompraLin = (PedidoDeCompraLin)objBO;
            CodEmpresa = pedidoDeCompraLin.CodEmpresa;
            TipoDocumento = pedidoDeCompraLin.TipoDocumento;
            NroCorrelativo = pedidoDeCompraLin.NroCorrelativo;
            NroLinea = pedidoDeCompraLin.NroLinea;
            FechaEntrega = pedidoDeCompraLin.FechaEntrega;
            CodArticulo = pedidoDeCompraLin.CodArticulo;
            TipoCentroCosto = pedidoDeCompraLin.TipoCentroCosto;
            DescrCentroCosto = pedidoDeCompraLin.DescrCentroCosto;
            CodProyecto = pedidoDeCompraLin.CodProyecto;
            CodCapitulo = pedidoDeCompraLin.CodCapitulo;
            CodDescompuesto = pedidoDeCompraLin.CodDescompuesto;
            CodUnitario  = pedidoDeCompraLin.CodUnitario;
            DescrUnitario = pedidoDeCompraLin.DescrUnitario;
            PELDL = pedidoDeCompraLin.PELDL;
            PrecioMonedaBase = pedidoDeCompraLin.PrecioMonedaBase;
            Descuento = pedidoDeCompraLin.Descuento;
            CodTipoIva = pedidoDeCompraLin.CodTipoIva;
            ImporteMonedaBase = pedidoDeCompraLin.ImporteMonedaBase;
            Cantidad = pedidoDeCompraLin.Cantidad;
            CantPendCancelada = pedidoDeCompraLin.CantPendCancelada;
            CodContrato  = pedidoDeCompraLin.CodContrato;
            PELAD1  = pedidoDeCompraLin.PELAD1;
            PELAD2 = pedidoDeCompraLin.PELAD2;
            PELAD3 = pedidoDeCompraLin.PELAD3;
            PELAD4  = pedidoDeCompraLin.PELAD4;
            PELPROM = pedidoDeCompraLin.PELPROM;
            PELPR = pedidoDeCompraLin.PELPR;
            PELPAR  = pedidoDeCompraLin.PELPAR;
            PELSUB  = pedidoDeCompraLin.PELSUB;
            PELINMO = pedidoDeCompraLin.PELINMO;
            PELFEC  = pedidoDeCompraLin.PELFEC;
            CONTRCOD = pedidoDeCompraLin.CONTRCOD;
            PELRECON = pedidoDeCompraLin.PELRECON;
            PELINQ  = pedidoDeCompraLin.PELINQ;
            PELALQPRO  = pedidoDeCompraLin.PELALQPRO;
            PELGE1  = pedidoDeCompraLin.PELGE1;
            PELGE2  = pedidoDeCompraLin.PELGE2;
            PELGE3  = pedidoDeCompraLin.PELGE3;
            PELGE4  = pedidoDeCompraLin.PELGE4;
            PELGE5  = pedidoDeCompraLin.PELGE5;
            CodTrabajador  = pedidoDeCompraLin.CodTrabajador;
            PELGP = pedidoDeCompraLin.PELGP;
            PELCTA1  = pedidoDeCompraLin.PELCTA1;
            IdArticulo  = pedidoDeCompraLin.IdArticulo;
            PrecioMonedaOrigen = pedidoDeCompraLin.PrecioMonedaOrigen;
            ImporteMonedaOrigen  = pedidoDeCompraLin.ImporteMonedaOrigen;
            CodAlmacenProyecto = pedidoDeCompraLin.CodAlmacenProyecto;
            PELREQEMP  = pedidoDeCompraLin.PELREQEMP;
            PELREQTIP  = pedidoDeCompraLin.PELREQTIP;
            PELREQCON  = pedidoDeCompraLin.PELREQCON;
            PELREQLCON = pedidoDeCompraLin.PELREQLCON;
            CodPresupuesto = pedidoDeCompraLin.CodPresupuesto;
            DescrArticulo = pedidoDeCompraLin.DescrArticulo;
            EntregaParcialDescripcion = pedidoDeCompraLin.EntregaParcialDescripcion;
            Incoterm = pedidoDeCompraLin.Incoterm;
            Ampliacion = pedidoDeCompraLin.Ampliacion;
            // The remaining assignments copy the later properties: UmCod through its
            // always-notifying setter, Asignacion with its derived-property notifications, and the
            // untracked auto-properties.
            UmCod = pedidoDeCompraLin.UmCod;
            Asignacion = pedidoDeCompraLin.Asignacion;
            Proyecto = pedidoDeCompraLin.Proyecto;
            ProyectoUsr = pedidoDeCompraLin.ProyectoUsr;
            DescrAsignacion = pedidoDeCompraLin.DescrAsignacion;
            EstadoEntrega = pedidoDeCompraLin.EstadoEntrega;
        }
		#endregion

        /// <summary>
        /// Unit code. Unlike the tracked properties, it has no equality check and never calls
        /// ChangePersistenceState. Every assignment, even of the same value, raises
        /// OnPropertyChanged("UmCod"), and changing it does not mark the line modified.
        /// </summary>
        [DataMember(Name = "Unit", Order = 240)]
        public string UmCod
        {
            get
            {
                return umCod;
            }
            set
            {
                umCod = value;
                OnPropertyChanged("UmCod");
            }
        }

        /// <summary>
        /// Allocation code, expected to be one of the TIPO_ASIGNACION_ values. A real change
        /// reports Modified and then notifies the three read-only properties computed from it.
        /// </summary>
        [DataMember(Name = "Allocation", Order = 250)]
        public string Asignacion
        {
            get
            {
                return asignacion;
            }
            set
            {
                if (asignacion != value)
                {
                    asignacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Asignacion");
                    // NombreAsignacion, EsProyectoOAlm and EsProyecto have no setters. These
                    // notifications are the only way listeners learn that their values moved with
                    // Asignacion.
                    OnPropertyChanged("NombreAsignacion");
                    OnPropertyChanged("EsProyectoOAlm");
                    OnPropertyChanged("EsProyecto");
                }
            }
        }

        /// <summary>
        /// Maps the allocation code to its description. Null, empty or unknown codes fall to the
        /// default branch and yield an empty string; "AO", for example, yields "Almacén Proyecto".
        /// </summary>
        public string NombreAsignacion
        {
            get
            {
                string x = string.Empty;

                switch (Asignacion)
                {
                    case TIPO_ASIGNACION_ALMEMPRDEL:
                        x = TIPO_ASIGNACION_ALMEMPRDEL_DESC;
                        break;
                    case TIPO_ASIGNACION_PROYECTO:
                        x = TIPO_ASIGNACION_PROYECTO_DESC;
                        break;
                    case TIPO_ASIGNACION_ALMPROYECTO:
                        x = TIPO_ASIGNACION_ALMPROYECTO_DESC;
                        break;
                    case TIPO_ASIGNACION_PERSONAL:
                        x = TIPO_ASIGNACION_PERSONAL_DESC;
                        break;                    
                    default:
                        break;
                }

                return x;
            }
        }

        /// <summary>
        /// Carries a ValidateRequiredIfEquals check tied to Asignacion being
        /// TIPO_ASIGNACION_ALMPROYECTO, so a requirement on this value depends on the allocation
        /// code.
        /// </summary>
        [DataMember(Name = "ProjectAllocation", Order = 260)]
        [ValidateRequiredIfEquals("Asignacion", PedidoDeCompraLin.TIPO_ASIGNACION_ALMPROYECTO, "Código de proyecto es vacío")]
        public string Proyecto
        {
            get { return proyecto; }
            set
            {
                if (proyecto != value)
                {
                    proyecto = value;
                    // The name passed here is the constant TIPO_ASIGNACION_PROYECTO_DESC, whose
                    // text "Proyecto" coincides with this property's name.
                    ChangePersistenceState(PersistenceStateEnum.Modified, TIPO_ASIGNACION_PROYECTO_DESC);
                }
            }
        }

        /// <summary>
        /// Untracked auto-property. crearDescrAsignacion puts it first in the text it builds.
        /// </summary>
        [DataMember(Name = "ProjectAllocationUsr", Order = 265)]
        public string ProyectoUsr
        {
            get;
            set;
        }

        /// <summary>
        /// Display-only value. It notifies listeners on a real change but is neither tracked for
        /// persistence, serialized nor copied by Copy.
        /// </summary>
        public string ImgAsignacion
        {
            get
            {
                return this.imgAsignacion;
            }
            set
            {
                if( this.imgAsignacion != value )
                {
                    this.imgAsignacion = value;
                    OnPropertyChanged("ImgAsignacion");
                }
            }
        }

        /// <summary>
        /// Serialized and copied, and it notifies listeners, but it never calls
        /// ChangePersistenceState. crearDescrAsignacion computes matching text without storing it
        /// here, so callers must assign its result themselves.
        /// </summary>
        [DataMember(Name = "AllocationDescr", Order = 270)]
        public string DescrAsignacion
        {
            get
            {
                return this.descrAsignacion;
            }

            set
            {
                if( this.descrAsignacion != value )
                {
                    this.descrAsignacion = value;
                    OnPropertyChanged("DescrAsignacion");
                }
            }
        }

        /// <summary>
        /// Plain field-backed value with no notification or tracking. It is not serialized, not
        /// copied, and left null by both constructors.
        /// </summary>
        public string MonedaLegal {
            get { return this.monedaLegal; }
            set { this.monedaLegal = value; }
        }

        /// <summary>
        /// True only for the "OB" and "AO" allocation codes. It is recomputed on each read and
        /// announced by the Asignacion setter.
        /// </summary>
        public bool EsProyectoOAlm {
            get { return (this.Asignacion == TIPO_ASIGNACION_PROYECTO) || (this.Asignacion == TIPO_ASIGNACION_ALMPROYECTO); }
        }

        /// <summary>
        /// True only for "OB". For "AO", EsProyectoOAlm is true while this is false.
        /// </summary>
        public bool EsProyecto
        {
            get { return (this.Asignacion == TIPO_ASIGNACION_PROYECTO);}
        }

        /// <summary>
        /// Auto-property with no tracking or notification. It is serialized and copied, but nothing
        /// here links it to the ESTADO_ constants or to the two image properties below.
        /// </summary>
        [DataMember(Name = "DeliveryState", Order = 280)]
        public string EstadoEntrega { get; set; }

        /// <summary>
        /// Display-only value with change notification, not serialized and not copied.
        /// </summary>
        public string ImgEstadoEntrega {
            get
            {
                return this.imgEstadoEntrega;
            }
            set
            {
                if( this.imgEstadoEntrega != value )
                {
                    this.imgEstadoEntrega = value;
                    OnPropertyChanged("ImgEstadoEntrega");
                }
            }
        }

        /// <summary>
        /// Companion text for ImgEstadoEntrega, with the same notify-only setter and the same
        /// exclusion from contract and Copy.
        /// </summary>
        public string ImgEstadoEntregaText {
            get {
                return this.imgEstadoEntregaText;
            }
            set {
                if( this.imgEstadoEntregaText != value )
                {
                    this.imgEstadoEntregaText = value;
                    OnPropertyChanged("ImgEstadoEntregaText");
                }
            }
        }

        /// <summary>
        /// Untracked, unserialized and not copied. Nothing in this class reads or writes it.
        /// </summary>
        public decimal Cantidad_Original { get; set; }

        /// <summary>
        /// Nullable, so an unset value can be told apart from every PersistenceStateEnum member.
        /// Like Cantidad_Original, Copy leaves it alone.
        /// </summary>
        public PersistenceStateEnum? PersistenceStateInicial { get; set; }

        /// <summary>
        /// Joins ProyectoUsr and CodPresupuesto with one space, always. It then appends the
        /// chapter, breakdown and resource codes only when not blank, and the contract number only
        /// when above 0. ProyectoUsr "P01", CodPresupuesto "E2", CodCapitulo "C1", CodContrato 0
        /// and CodUnitario "U5" give "P01 E2 C1 U5". If everything is null or blank, the result is
        /// a single space.
        /// </summary>
        public string crearDescrAsignacion()
        {
            return this.ProyectoUsr
                        + " " + this.CodPresupuesto
                        + ((!string.IsNullOrWhiteSpace(this.CodCapitulo)) ? " " + this.CodCapitulo : "")
                        + ((!string.IsNullOrWhiteSpace(this.CodDescompuesto)) ? " " + this.CodDescompuesto : "")
                        + ((this.CodContrato > 0) ? " " + Convert.ToString(this.CodContrato) : "")
                        + ((!string.IsNullOrWhiteSpace(this.CodUnitario)) ? " " + this.CodUnitario : "");
        }

        #region Menbers

        /// <summary>
        /// Backing fields of the tracked properties. The first four form the key used by Equals and
        /// GetHashCode.
        /// </summary>
        private string codEmpresa;
        private string tipoDocumento;
        private long nroCorrelativo;
        private int nroLinea;
        private DateTime fechaEntrega;
        private string codArticulo;
        private string tipoCentroCosto;
        private string descrCentroCosto;
        private string codProyecto;
        private string codCapitulo;
        private string codDescompuesto;
        private string codUnitario;
        private string descrUnitario;
        private int pELDL;
        private decimal precioMonedaBase;
        private decimal descuento;
        private string codTipoIva;
        private decimal importeMonedaBase;
        private decimal cantidad;
        private bool cantPendCancelada;
        private int codContrato;
        private string pELAD1;
        private string pELAD2;
        private string pELAD3;
        private string pELAD4;
        private string pELPROM;
        private string pELPR;
        private string pELPAR;
        private string pELSUB;
        private string pELINMO;
        private DateTime pELFEC;
        private long cONTRCOD;
        private string pELRECON;
        private string pELINQ;
        private string pELALQPRO;
        private string pELGE1;
        private string pELGE2;
        private string pELGE3;
        private string pELGE4;
        private string pELGE5;
        private int codTrabajador;
        private string pELGP;
        private string pELCTA1;
        private long idArticulo;
        private decimal precioMonedaOrigen;
        private decimal importeMonedaOrigen;
        private string codAlmacenProyecto;
        private string pELREQEMP;
        private string pELREQTIP;
        private long pELREQCON;
        private int pELREQLCON;
        private int ampliacion;
        private string entregaParcialDescripcion;
        private string incoterm;
        /// <summary>
        /// From here on, the fields are not touched by either constructor, so they start as null.
        /// </summary>
        private string umCod;
        private string asignacion;
        private string proyecto;
        private string imgAsignacion;
        
        private string descrAsignacion;

        private string monedaLegal;
        
        private string imgEstadoEntrega;

        private string imgEstadoEntregaText;

        #endregion
	}
}
