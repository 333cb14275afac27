/*
 * Represents one CRM account as a business object: its identity codes, contact data, billing and
 * delivery addresses, commercial classification, and child collections of notes, files, contacts,
 * opportunities, activities, account associations and tag types. Each scalar setter compares the
 * incoming value with the stored one. Only when they differ does it store the value and call
 * ChangePersistenceState with Modified and the property's name, and a subset of setters also sets
 * IsKeyChanged to true. The DataContract and DataMember attributes fix the wire names and
 * ordering, and the Validate attributes declare required fields and length limits. Equals,
 * GetHashCode and Copy revolve around Codigo, while getNextIdNota and getNextArchivoCod derive the
 * next child identifiers from the collections currently loaded.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using EvilAttributes;
using Zalvovex.Renrerix.Core;

namespace Zalvovex.Renrerix.Core.CRM
{
    /// <summary>
    /// The serializer matches members by the DataMember Name values, not by the C# property names,
    /// so renaming a property leaves the wire format intact, but editing a Name or Order changes
    /// it. Under a DataContract, members without DataMember are not serialized at all.
    /// </summary>
    [DataContract(Name = "CRMAccount", Namespace = "Core")]
    public class CrmCuentas : BusinessObject
    {
        #region Fields
	
        /// <summary>
        /// The account's primary identifier, and the only value Equals and GetHashCode look at, so
        /// two accounts with the same codigo count as equal whatever their other fields hold.
        /// </summary>
        private long codigo;
        private string codigousuario;
        private string nombre;
        /// <summary>
        /// Backing field for TipoCuenta. The constructor never assigns it, so a new account starts
        /// with type 0, the default for long.
        /// </summary>
        private long idtipocuenta;
        private string idfiscal;
        private string telefono;
        private string telefono2;
        private string mail;
        private string mail2;
        
        private string ididioma;
        private string fax;
        private string web;
        private string direccionfactura;
        /// <summary>
        /// Numeric postal-code identifier for billing, held alongside facturaCodigoPostalReal (the
        /// postal code as text). The constructor starts one at 0 and the other at empty, and
        /// nothing here keeps the two in step.
        /// </summary>
        private long codPostalFactura;
        private string facturaCodigoPostalReal;
        private string facturaCodigoPais;
        private string facturaNombrePais;
        private string facturaCodigoProvincia;
        private string facturaNombreProvincia;
        private string facturaPoblacion;
        private string direccionEntrega;
        /// <summary>
        /// Delivery counterpart of codPostalFactura; the billing and delivery address fields form
        /// two parallel groups that are set and copied independently.
        /// </summary>
        private long codPostalEntrega;
        private string entregaCodigoPostalReal;
        private string entregaCodigoPais;
        private string entregaNombrePais;
        private string entregaCodigoProvincia;
        private string entregaNombreProvincia;
        private string entregaPoblacion;
        /// <summary>
        /// Revenue is kept as decimal, so equality in its setter is numeric and ignores trailing
        /// zeros.
        /// </summary>
        private decimal ingresos;
        private string moneda;
        private int cantEmpleados;
        private string clasificacion;
        private string clase1;
        private string subClase1;
        private string clase2;
        private string subClase2;
        private string origenDato;
        private bool activo;
        private string usuario;
        /// <summary>
        /// Creation date; the constructor stamps it with the local clock, and a later assignment
        /// through FechaAlta overrides it.
        /// </summary>
        private DateTime fechaAlta;
        private string descripcion;
        private string codigoExterno;
        /// <summary>
        /// The combined display strings from here down to poblacion_CodigoPostalEntrega are not
        /// assigned in the constructor, so they start as null, unlike the other string fields,
        /// which start empty. Their setters treat a change from null to "" as a real change.
        /// </summary>
        private string nombre_CodigoNombre;
        private string pais_CodigoPais;
        private string provincia_CodigoProvincia;
        private string poblacion_CodigoPostal;
        private string pais_CodigoPaisEntrega;
        private string provincia_CodigoProvinciaEntrega;
        private string poblacion_CodigoPostalEntrega;
        private string codigoPostal = string.Empty;
        private string tipoCuenta_desc;
        /// <summary>
        /// Protected, so derived classes can read or replace the image bytes directly and bypass
        /// the change check in ImagenPorDefecto.
        /// </summary>
        protected byte[] imagenPorDefecto;
        /// <summary>
        /// The child collections are all created empty by the constructor. Their properties'
        /// setters replace the reference without any comparison or ChangePersistenceState call, so
        /// swapping a whole container is not reported the way a scalar edit is.
        /// </summary>
        private BusinessContainer<CrmCuentasNotas> notas;
        private BusinessContainer<CrmCuentasArchivos> imagenes;
        private BusinessContainer<CrmCuentasArchivos> archivos;
        private BusinessContainer<CrmCuentasContactos> contactos;
        private BusinessContainer<CrmOportunidades> oportunidades;
        private BusinessContainer<CRMActividad> actividades;
        private BusinessContainer<CrmCuentasAsociadas> asociadacon;
        private BusinessContainer<CrmCuentasAsociadas> tieneasociada;
        private BusinessContainer<CrmCuentasTagTipo> tagstipos;
                /// <summary>
                /// Like the combined display strings, these two name fields and imagensituacion are
                /// left null by the constructor.
                /// </summary>
                private string nombreIdioma;
        private string nombreMoneda;
        private string imagensituacion;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Gives every string field except the display fields a non-null empty value, puts numeric
        /// fields at zero, and creates each child container empty. This lets callers iterate Notas
        /// or Archivos and compare strings on a new account without null checks.
        /// </summary>
        public CrmCuentas()
            : base()
        {
			
            codigo = 0;
            codigousuario = string.Empty;
            nombre = string.Empty;
            idfiscal = string.Empty;
            telefono = string.Empty;
            telefono2 = string.Empty;
            mail = string.Empty;
            mail2 = string.Empty;
            ididioma = string.Empty;
            fax = string.Empty;
            web = string.Empty;
            direccionfactura = string.Empty;
            codPostalFactura = 0;
            facturaCodigoPostalReal = string.Empty;
            facturaCodigoPais = string.Empty;
            facturaNombrePais = string.Empty;
            facturaCodigoProvincia = string.Empty;
            facturaNombreProvincia = string.Empty;
            facturaPoblacion = string.Empty;
            direccionEntrega = string.Empty;
            codPostalEntrega = 0;
            entregaCodigoPostalReal = string.Empty;
            entregaCodigoPais = string.Empty;
            entregaNombrePais = string.Empty;
            entregaCodigoProvincia = string.Empty;
            entregaNombreProvincia = string.Empty;
            entregaPoblacion = string.Empty;
            ingresos = 0;
            cantEmpleados = 0;
            moneda = string.Empty;
            // The default classification satisfies the ValidateRequired on Clasificacion, and at 4
            // characters it fits the declared limit of 5.
            clasificacion = "Cold";
            // DateTime.Now is local time with Kind Local; serialized values carry that Kind.
            fechaAlta = DateTime.Now;
            // Unlike its neighbours, this assignment goes through the property. Because activo
            // defaults to false, the setter sees a change, so ChangePersistenceState(Modified,
            // "Activo") is already called while the object is being constructed.
            Activo = true;
            usuario = string.Empty;
            origenDato = string.Empty;
            clase1 = string.Empty;
            subClase1 = string.Empty;
            clase2 = string.Empty;
            subClase2 = string.Empty;
            descripcion = string.Empty;
            codigoExterno = string.Empty;
            // Each container gets its own instance, so two new accounts never share a collection.
            // Copy is the exception, because it hands TagsTipos across by reference.
            notas = new BusinessContainer<CrmCuentasNotas>();
            imagenes = new BusinessContainer<CrmCuentasArchivos>();
            archivos = new BusinessContainer<CrmCuentasArchivos>();
            contactos = new BusinessContainer<CrmCuentasContactos>();
            oportunidades = new BusinessContainer<CrmOportunidades>();
            actividades = new BusinessContainer<CRMActividad>();
            asociadacon = new BusinessContainer<CrmCuentasAsociadas>();
            tieneasociada = new BusinessContainer<CrmCuentasAsociadas>();
            tagstipos = new BusinessContainer<CrmCuentasTagTipo>();
                    }
        #endregion Constructors
       
        #region Public Properties
    
        /// <summary>
        /// Codigo and CodigoUsuario share Order 10. DataContract serialization breaks such ties
        /// alphabetically by data member name, so AccountId is written before AccountManualCode.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "AccountId", Order = 10)]
        public long Codigo
        {
            get 
            { 
                return codigo;
            }
            set
            {
                // This is the setter pattern used throughout the class: the comparison means that
                // re-assigning the current value, as Copy does for fields that already match,
                // produces no ChangePersistenceState call and leaves IsKeyChanged as it was.
                if (codigo != value)
                {
                    codigo = value;
                    // Codigo belongs to the group of setters that also raise IsKeyChanged. Nombre,
                    // the contact fields, the two street addresses, Moneda, Clasificacion, Activo,
                    // Usuario, Descripcion and CodigoExterno only call ChangePersistenceState.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        /// <summary>
        /// A free-form code separate from the numeric Codigo. It plays no part in Equals or
        /// GetHashCode, so two accounts with the same CodigoUsuario but different Codigo are not
        /// equal.
        /// </summary>
        [ValidateMaxLength(50, "El largo del campo Código no puede superar 50 dígitos.")]
        [DataMember(Name = "AccountManualCode", Order = 10)]
        public string CodigoUsuario
        {
            get 
            { 
                return codigousuario;
            }
            set
            {
                // String != in C# compares contents ordinally, so "abc" to "ABC" counts as a
                // change, and assigning an equal but distinct string instance does not.
                if (codigousuario != value)
                {
                    codigousuario = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoUsuario");
                }
            }
        }

        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "Name", Order = 20)]
        public string Nombre
        {
            get 
            { 
                return nombre;
            }
            set
            {
                if (nombre != value)
                {
                    nombre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
                }
            }
        }

        /// <summary>
        /// The account type is stored as a number. Its readable form travels separately in
        /// TipoCuenta_Desc, and this setter does not update that.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "AccountTypeCode", Order = 30)]
        public long TipoCuenta
        {
            get 
            { 
                return idtipocuenta;
            }
            set
            {
                // Changing the type flags IsKeyChanged, while TipoCuenta_Desc keeps whatever text
                // it held until someone assigns it.
                if (idtipocuenta != value)
                {
                    idtipocuenta = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoCuenta");
                }
            }
        }

        /// <summary>
        /// The tax identifier is stored as text up to 100 characters, so no numeric or format check
        /// happens here.
        /// </summary>
        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember(Name = "TaxID", Order = 40)]
        public string IdFiscal
        {
            get 
            { 
                return idfiscal;
            }
            set
            {
                if (idfiscal != value)
                {
                    idfiscal = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdFiscal");
                }
            }
        }

        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "Phone1", Order = 50)]
        public string Telefono
        {
            get 
            { 
                return telefono;
            }
            set
            {
                if (telefono != value)
                {
                    telefono = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Telefono");
                }
            }
        }

        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "Phone2", Order = 60)]
        public string Telefono2
        {
            get 
            { 
                return telefono2;
            }
            set
            {
                if (telefono2 != value)
                {
                    telefono2 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Telefono2");
                }
            }
        }

        /// <summary>
        /// Mail and Mail2 are independent values; nothing here checks their format or compares one
        /// with the other.
        /// </summary>
        [ValidateMaxLength(255, "El largo del campo Mail (1) no puede superar 255 caracteres.")]
        [DataMember(Name = "Email1", Order = 70)]
        public string Mail
        {
            get 
            { 
                return mail;
            }
            set
            {
                if (mail != value)
                {
                    mail = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Mail");
                }
            }
        }

        [ValidateMaxLength(255, "El largo del campo Mail (2) no puede superar 255 caracteres.")]
        [DataMember(Name = "Email2", Order = 80)]
        public string Mail2
        {
            get 
            { 
                return mail2;
            }
            set
            {
                if (mail2 != value)
                {
                    mail2 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Mail2");
                }
            }
        }

        /// <summary>
        /// The language is held by code (limit 10). NombreIdioma carries the readable name and is
        /// set separately.
        /// </summary>
        [ValidateMaxLength(10, "El largo del campo IdIdioma no puede superar 10 dígitos.")]
        [DataMember(Name = "LanguageId", Order = 90)]
        public string IdIdioma
        {
            get 
            { 
                return ididioma;
            }
            set
            {
                if (ididioma != value)
                {
                    ididioma = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdIdioma");
                }
            }
        }

        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "Fax", Order = 100)]
        public string Fax
        {
            get 
            { 
                return fax;
            }
            set
            {
                if (fax != value)
                {
                    fax = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Fax");
                }
            }
        }

        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "Web", Order = 110)]
        public string Web
        {
            get 
            { 
                return web;
            }
            set
            {
                if (web != value)
                {
                    web = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Web");
                }
            }
        }

        /// <summary>
        /// Billing street address: a DataMember at Order 120, ahead of the billing postal code,
        /// country, state and city at 130 to 136.
        /// </summary>
        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "BillingAddress", Order = 120)]
        public string DireccionFactura
        {
            get 
            { 
                return direccionfactura;
            }
            set
            {
                if (direccionfactura != value)
                {
                    direccionfactura = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DireccionFactura");
                }
            }
        }

        /// <summary>
        /// Numeric billing postal-code identifier, at Order 130. Its setter, like those of the
        /// other billing location fields below, sets IsKeyChanged, whereas DireccionFactura's
        /// setter does not.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "BillingPostalCodeId", Order=130)]
        public long CodPostalFactura
        {
            get 
            { 
                return codPostalFactura;
            }
            set
            {
                if (codPostalFactura != value)
                {
                    codPostalFactura = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodPostalFactura");
                }
            }
        }

        /// <summary>
        /// The billing members at Orders 131 to 136 sit between the numeric id at 130 and the
        /// billing display strings at 141 to 143, so all billing data is contiguous on the wire.
        /// </summary>
        [ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        [DataMember(Name="BillingPostalCode",Order=131)]
        public string FacturaCodigoPostalReal
        {
            get 
            { 
                return facturaCodigoPostalReal;
            }
            set
            {
                if(facturaCodigoPostalReal!=value)
                {
                    facturaCodigoPostalReal=value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"FacturaCodigoPostalReal");
                }
            }
        }

        /// <summary>
        /// Country code and country name are stored as separate fields, each with its own setter;
        /// assigning one never updates the other.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name="BillingCountryCode",Order=132)]
        public string FacturaCodigoPais
        {
            get 
            { 
                return facturaCodigoPais;
            }
            set
            {
                if(facturaCodigoPais!=value)
                {
                    facturaCodigoPais=value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"FacturaCodigoPais");
                }
            }
        }

        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMember(Name="BillingCountryName",Order=133)]
        public string FacturaNombrePais
        {
            get 
            { 
                return facturaNombrePais;
            }
            set
            {
                if(facturaNombrePais!=value)
                {
                    facturaNombrePais=value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"FacturaNombrePais");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name="BillingStateCode",Order=134)]
        public string FacturaCodigoProvincia
        {
            get 
            { 
                return facturaCodigoProvincia;
            }
            set
            {
                if(facturaCodigoProvincia!=value)
                {
                    facturaCodigoProvincia=value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"FacturaCodigoProvincia");
                }
            }
        }

        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMember(Name="BillingStateName",Order=135)]
        public string FacturaNombreProvincia
        {
            get 
            { 
                return facturaNombreProvincia;
            }
            set
            {
                if(facturaNombreProvincia!=value)
                {
                    facturaNombreProvincia=value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"FacturaNombreProvincia");
                }
            }
        }

        /// <summary>
        /// The city is limited to 30 characters, the same as the country and state names, whereas
        /// the codes are limited to 10.
        /// </summary>
        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMember(Name="BillingCity",Order=136)]
        public string FacturaPoblacion
        {
            get 
            { 
                return facturaPoblacion;
            }
            set
            {
                if(facturaPoblacion!=value)
                {
                    facturaPoblacion=value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"FacturaPoblacion");
                }
            }
        }

        /// <summary>
        /// Order 149 places the delivery street right after the billing display strings (141 to
        /// 143) and before the delivery location fields at 150 to 156.
        /// </summary>
        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "DeliveryAddress", Order = 149)]
        public string DireccionEntrega
        {
            get 
            { 
                return direccionEntrega;
            }
            set
            {
                if (direccionEntrega != value)
                {
                    direccionEntrega = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DireccionEntrega");
                }
            }
        }

        /// <summary>
        /// The delivery location properties mirror the billing ones one for one, with the same
        /// limits and the same IsKeyChanged behaviour, at Orders 150 to 156.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name="DeliveryPostalCodeId",Order=150)]
        public long CodPostalEntrega
        {
            get 
            { 
                return codPostalEntrega;
            }
            set
            {
                if(codPostalEntrega!=value)
                {
                    codPostalEntrega=value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"CodPostalEntrega");
                }
            }
        }

        [ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        [DataMember(Name="DeliveryPostalCode",Order=151)]
        public string EntregaCodigoPostalReal
        {
            get 
            { 
                return entregaCodigoPostalReal;
            }
            set
            {
                if(entregaCodigoPostalReal!=value)
                {
                    entregaCodigoPostalReal=value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"EntregaCodigoPostalReal");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name="DeliveryCountryCode",Order=152)]
        public string EntregaCodigoPais
        {
            get 
            { 
                return entregaCodigoPais;
            }
            set
            {
                if(entregaCodigoPais!=value)
                {
                    entregaCodigoPais=value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"EntregaCodigoPais");
                }
            }
        }

        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMember(Name="DeliveryCountryName",Order=153)]
        public string EntregaNombrePais
        {
            get 
            { 
                return entregaNombrePais;
            }
            set
            {
                if(entregaNombrePais!=value)
                {
                    entregaNombrePais=value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"EntregaNombrePais");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name="DeliveryStateCode",Order=154)]
        public string EntregaCodigoProvincia
        {
            get 
            { 
                return entregaCodigoProvincia;
            }
            set
            {
                if(entregaCodigoProvincia!=value)
                {
                    entregaCodigoProvincia=value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"EntregaCodigoProvincia");
                }
            }
        }

        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMember(Name="DeliveryStateName",Order=155)]
        public string EntregaNombreProvincia
        {
            get 
            { 
                return entregaNombreProvincia;
            }
            set
            {
                if(entregaNombreProvincia!=value)
                {
                    entregaNombreProvincia=value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"EntregaNombreProvincia");
                }
            }
        }

        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMember(Name="DeliveryCity",Order=156)]
        public string EntregaPoblacion
        {
            get 
            { 
                return entregaPoblacion;
            }
            set
            {
                if(entregaPoblacion!=value)
                {
                    entregaPoblacion=value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"EntregaPoblacion");
                }
            }
        }

        /// <summary>
        /// Decimal equality ignores scale, so changing 1.0m to 1.00m does not pass the comparison,
        /// and the stored value keeps its old scale.
        /// </summary>
        [ValidateMaxLength(15, "El largo no puede superar 15 dígitos.")]
        [DataMember(Name="Revenue",Order=160)]
        public decimal Ingresos
        {
            get 
            { 
                return ingresos;
            }
            set
            {
                if (ingresos != value)
                {
                    ingresos = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Ingresos");
                }
            }
        }

        /// <summary>
        /// The currency is kept as a code of up to 5 characters. NombreMoneda holds its display
        /// name and is assigned independently.
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "CurrencyCode", Order = 170)]
        public string Moneda
        {
            get 
            { 
                return moneda;
            }
            set
            {
                if (moneda != value)
                {
                    moneda = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Moneda");
                }
            }
        }

        /// <summary>
        /// An int count of employees, exposed as Empleados although the field is cantEmpleados;
        /// Copy goes through this property.
        /// </summary>
        [ValidateMaxLength(6, "El largo no puede superar 6 dígitos.")]
        [DataMember(Name="EmployeesNumber",Order=180)]
        public int Empleados
        {
            get 
            { 
                return cantEmpleados;
            }
            set
            {
                if(cantEmpleados!=value)
                {
                    cantEmpleados=value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Empleados");
                }
            }
        }

        /// <summary>
        /// This is the only string property marked required. The constructor's default value means
        /// a new account already has a value here.
        /// </summary>
        [ValidateRequired("El campo 'Clasificación' es obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name="Situation",Order=190)]
        public string Clasificacion
        {
            get 
            { 
                return clasificacion;
            }
            set
            {
                if(clasificacion!=value)
                {
                    clasificacion=value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Clasificacion");
                }
            }
        }

        /// <summary>
        /// Clase1, SubClase1, Clase2 and SubClase2 are four independent codes. Nothing here checks
        /// that a subclass belongs to its class.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name="Class1Code",Order=200)]
        public string Clase1
        {
            get 
            { 
                return clase1;
            }
            set
            {
                if(clase1!=value)
                {
                    clase1=value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Clase1");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name="Subclass1Code",Order=210)]
        public string SubClase1
        {
            get 
            { 
                return subClase1;
            }
            set
            {
                if(subClase1!=value)
                {
                    subClase1=value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"SubClase1");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name="Class2Code",Order=220)]
        public string Clase2
        {
            get 
            { 
                return clase2;
            }
            set
            {
                if(clase2!=value)
                {
                    clase2=value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Clase2");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name="Subclass2Code",Order=230)]
        public string SubClase2
        {
            get 
            { 
                return subClase2;
            }
            set
            {
                if(subClase2!=value)
                {
                    subClase2=value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"SubClase2");
                }
            }
        }

        /// <summary>
        /// The data origin is stored as a code and, like the classification codes, sets
        /// IsKeyChanged when it changes.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name="SourceCode",Order=240)]
        public string OrigenDato
        {
            get 
            { 
                return origenDato;
            }
            set
            {
                if(origenDato!=value)
                {
                    origenDato=value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"OrigenDato");
                }
            }
        }

        /// <summary>
        /// Activo has no Validate attributes, so any bool is accepted. The constructor sets it to
        /// true through this setter.
        /// </summary>
        [DataMember(Name="Active",Order=250)]
        public bool Activo
        {
            get 
            { 
                return activo;
            }
            set
            {
                if(activo!=value)
                {
                    activo=value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Activo");
                }
            }
        }

        /// <summary>
        /// Usuario is free text up to 255 characters. The constructor leaves it empty, and nothing
        /// here fills it in.
        /// </summary>
        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name="User",Order=260)]
        public string Usuario
        {
            get 
            { 
                return usuario;
            }
            set
            {
                if(usuario!=value)
                {
                    usuario=value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Usuario");
                }
            }
        }

        [ValidateMaxLength(1000, "El largo no puede superar 1000 caracteres.")]
        [DataMember(Name="Description",Order=270)]
        public string Descripcion
        {
            get 
            { 
                return descripcion;
            }
            set
            {
                if(descripcion!=value)
                {
                    descripcion=value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Descripcion");
                }
            }
        }

        /// <summary>
        /// The external code is stored as given and plays no part in equality, unlike Codigo.
        /// </summary>
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name="ExternalCode",Order=280)]
        public string CodigoExterno
        {
            get 
            { 
                return codigoExterno;
            }
            set
            {
                if(codigoExterno!=value)
                {
                    codigoExterno=value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"CodigoExterno");
                }
            }
        }

        /// <summary>
        /// DateTime equality compares ticks only and ignores Kind, so assigning the same instant
        /// with a different Kind is not seen as a change and keeps the old Kind.
        /// </summary>
        [DataMember(Name="CreationDate",Order=290)]
        public DateTime FechaAlta
        {
            get 
            { 
                return fechaAlta;
            }
            set
            {
                if (fechaAlta != value)
                {
                    fechaAlta = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaAlta");
                }
            }
        }



        /// <summary>
        /// The containers serialize at Orders 400 to 450 in this sequence: contacts, opportunities,
        /// activities, notes, images, docs. That sequence differs from the order in which the
        /// properties are declared.
        /// </summary>
        [DataMember(Name = "AccountImages", Order = 440)]
        public BusinessContainer<CrmCuentasArchivos> Imagenes
        {
            get { return imagenes; }
            set { imagenes = value; }
        }

        /// <summary>
        /// Uses the same element type as Imagenes but is a separate container. getNextArchivoCod
        /// scans only this one, so identifiers used in Imagenes do not affect its result.
        /// </summary>
        [DataMember(Name = "AccountDocs", Order = 450)]
        public BusinessContainer<CrmCuentasArchivos> Archivos {
            get
            {
                return archivos;
            }
            set
            {
                archivos = value;
            }
        }
        /// <summary>
        /// The collection getNextIdNota scans. If it is replaced with null, that method throws when
        /// its foreach starts.
        /// </summary>
        [DataMember(Name="AccountNotes",Order=430)]
        public BusinessContainer<CrmCuentasNotas> Notas
        {
            get
            {
                return notas;
            }
            set
            {
                notas = value;
            }
        }
        /// <summary>
        /// Contacts are read and written by reference only. Copy does not transfer this container,
        /// so after Copy the target keeps its own contacts.
        /// </summary>
        [DataMember(Name = "AccountContacts", Order = 400)]
        public BusinessContainer<CrmCuentasContactos> Contactos
        {
            get
            {
                return contactos;
            }
            set
            {
                contactos = value;
            }
        }
        [DataMember(Name = "AccountOpportunities", Order = 410)]
        public BusinessContainer<CrmOportunidades> Oportunidades
        {
            get
            {
                return oportunidades;
            }
            set
            {
                oportunidades = value;
            }
        }
        [DataMember(Name = "AccountActivities", Order = 420)]
        public BusinessContainer<CRMActividad> Actividades
        {
            get
            {
                return actividades;
            }
            set
            {
                actividades = value;
            }
        }
        /// <summary>
        /// A DataMember with neither Name nor Order is serialized under its property name and,
        /// having no explicit order, is written before all the ordered members, alphabetically
        /// among the other unordered ones.
        /// </summary>
        [DataMember]
        public BusinessContainer<CrmCuentasAsociadas> CuentasAsociadaCon
        {
            get
            {
                return asociadacon;
            }
            set
            {
                asociadacon = value;
            }
        }
    
        /// <summary>
        /// Holds the same element type as CuentasAsociadaCon but is kept as a separate container,
        /// so an association appears in one or the other according to which list it was added to.
        /// </summary>
        [DataMember]
        public BusinessContainer<CrmCuentasAsociadas> TieneAsociada
        {
            get
            {
                return tieneasociada;
            }
            set
            {
                tieneasociada = value;
            }
        }

        /// <summary>
        /// The only child container that Copy carries over, and it does so by reference, so after
        /// Copy both accounts share one TagsTipos instance.
        /// </summary>
        [DataMember]
        public BusinessContainer<CrmCuentasTagTipo> TagsTipos
        {
            get
            {
                return tagstipos;
            }
            set
            {
                tagstipos = value;
            }
        }
        /// <summary>
        /// Order 25 places this combined display string right after Name (20) and before
        /// AccountTypeCode (30). The class never builds the value from nombre and codigo; it only
        /// stores what is assigned.
        /// </summary>
        [DataMember(Name = "readonly_NameAndCode", Order = 25)]
        /// <summary>
        /// Este campo no es persistente, es de solo lectura.
        /// </summary>
        public string Nombre_CodigoNombre
        {
            get { return nombre_CodigoNombre; }
            set 
            {
                if (nombre_CodigoNombre != value)
                {
                    nombre_CodigoNombre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre_CodigoNombre");
                }
            }
        }
        /// <summary>
        /// At Order 35 the type description follows AccountTypeCode (30), so the code and its text
        /// arrive together.
        /// </summary>
        [DataMember(Name = "readonly_AccountTypeDescription", Order = 35)]
        /// <summary>
        /// Este campo no es persistente, es de solo lectura.
        /// </summary>
        public string TipoCuenta_Desc
        {
            get { return tipoCuenta_desc; }
            set 
            {
                if (tipoCuenta_desc != value)
                {
                    tipoCuenta_desc = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoCuenta_Desc");
                }
            }
        }
        
        /// <summary>
        /// The billing display members are ordered city 141, state 142, country 143, so they
        /// serialize in the reverse of the order in which they are declared here.
        /// </summary>
        [DataMember(Name = "readonly_BillingCountryAndCountryCode", Order = 143)]
        /// <summary>
        /// Este campo no es persistente, es de solo lectura.
        /// </summary>
        public string Pais_CodigoPais
        {
            get { return pais_CodigoPais; }
            set
            {
                if (pais_CodigoPais != value)
                {
                    pais_CodigoPais = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Pais_CodigoPais");
                }
            }
        }
        [DataMember(Name = "readonly_BillingStateAndStateCode", Order = 142)]
        /// <summary>
        /// Este campo no es persistente, es de solo lectura.
        /// </summary>
        public string Provincia_CodigoProvincia
        {
            get { return provincia_CodigoProvincia; }
            set
            {
                if (provincia_CodigoProvincia != value)
                {
                    provincia_CodigoProvincia = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Provincia_CodigoProvincia");
                }
            }
        }
        /// <summary>
        /// Like the other combined display strings, its setter calls ChangePersistenceState on a
        /// change, but Copy does not transfer it.
        /// </summary>
        [DataMember(Name = "readonly_BillingCityAndPostalCode", Order = 141)]
        /// <summary>
        /// Este campo no es persistente, es de solo lectura.
        /// </summary>
        public string Poblacion_CodigoPostal
        {
            get { return poblacion_CodigoPostal; }
            set 
            {
                if (poblacion_CodigoPostal != value)
                {
                    poblacion_CodigoPostal = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Poblacion_CodigoPostal");
                }
            }
        }
        /// <summary>
        /// Orders 901 to 903 put the delivery display strings after every child container (400 to
        /// 450), so they are the last members written.
        /// </summary>
        [DataMember(Name = "readonly_DeliveryCountryAndCountryCode", Order = 901)]
        /// <summary>
        /// Este campo no es persistente, es de solo lectura.
        /// </summary>
        public string Pais_CodigoPaisEntrega
        {
            get { return pais_CodigoPaisEntrega; }
            set
            {
                if (pais_CodigoPaisEntrega != value)
                {
                    pais_CodigoPaisEntrega = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Pais_CodigoPaisEntrega");
                }
            }
        }
        [DataMember(Name = "readonly_DeliveryStateAndStateCode", Order = 902)]
        /// <summary>
        /// Este campo no es persistente, es de solo lectura.
        /// </summary>
        public string Provincia_CodigoProvinciaEntrega
        {
            get { return provincia_CodigoProvinciaEntrega; }
            set
            {
                if (provincia_CodigoProvinciaEntrega != value)
                {
                    provincia_CodigoProvinciaEntrega = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Provincia_CodigoProvinciaEntrega");
                }
            }
        }
        [DataMember(Name = "readonly_DeliveryCityAndPostalCode", Order = 903)]
        /// <summary>
        /// Este campo no es persistente, es de solo lectura.
        /// </summary>
        public string Poblacion_CodigoPostalEntrega
        {
            get { return poblacion_CodigoPostalEntrega; }
            set
            {
                if (poblacion_CodigoPostalEntrega != value)
                {
                    poblacion_CodigoPostalEntrega = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Poblacion_CodigoPostalEntrega");
                }
            }
        }

        /// <summary>
        /// For arrays, != compares references. Assigning a different array with identical bytes
        /// counts as a change, while editing the stored array's bytes in place is not detected.
        /// </summary>
        [DataMember(Name = "readonly_DefaultImage", Order = 300)]
        public byte[] ImagenPorDefecto
        {
            get { return imagenPorDefecto; }
            set
            {
                if (imagenPorDefecto != value)
                {
                    imagenPorDefecto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImagenPorDefecto");
                }
            }
        }
        /// <summary>
        /// Serialized under its property name with no explicit Order, so it is written before the
        /// ordered members. IdIdioma changes do not refresh it.
        /// </summary>
        [DataMember]
        public string NombreIdioma
        {
            get { return nombreIdioma; }
            set
            {
                if (nombreIdioma != value)
                {
                    nombreIdioma = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NombreIdioma");
                }
            }
        }

        [DataMember]
        public string NombreMoneda
        {
            get { return nombreMoneda; }
            set
            {
                if (nombreMoneda != value)
                {
                    nombreMoneda = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NombreMoneda");
                }
            }
        }
        #endregion Public Properties


        #region Public Methods

        /// <summary>
        /// Compares only the account codes. A null or non-CrmCuentas argument gives false, and two
        /// unsaved accounts that both still have Codigo 0 compare as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is CrmCuentas && codigo.Equals(((CrmCuentas)obj).Codigo);
        }	

        /// <summary>
        /// Hashes the decimal text of codigo; for example, 42 hashes as "42". Equal codes give
        /// equal strings and therefore equal hashes, which matches Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return codigo.ToString().GetHashCode();
        }	

        /// <summary>
        /// Delegates to the base class's GetClone and casts the result to CrmCuentas.
        /// </summary>
        public CrmCuentas Clone()
        {
            return (CrmCuentas)GetClone();
        }

        /// <summary>
        /// Overwrites this account's scalar values from another one through the public setters, so
        /// only values that actually differ call ChangePersistenceState, and any differing
        /// key-group value also sets IsKeyChanged. A non-CrmCuentas argument makes the cast throw,
        /// and a null one throws when c.Codigo is read.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            CrmCuentas c = (CrmCuentas)objBO;
			// Copying Codigo first changes what Equals and GetHashCode return for this object from
			// here on, which matters if it is held in a hash-based collection.
			Codigo = c.Codigo;
            CodigoUsuario = c.CodigoUsuario;
            Nombre = c.Nombre;
            TipoCuenta = c.TipoCuenta;
            IdFiscal = c.IdFiscal;
            Telefono = c.Telefono;
            Telefono2 = c.Telefono2;
            Mail = c.Mail;
            Mail2=c.Mail2;
            IdIdioma = c.IdIdioma;
            Fax = c.Fax;
            Web = c.Web;
            DireccionFactura = c.DireccionFactura;
            CodPostalFactura = c.CodPostalFactura;
            FacturaCodigoPostalReal = c.FacturaCodigoPostalReal;
            FacturaCodigoPais = c.FacturaCodigoPais;
            FacturaNombrePais = c.FacturaNombrePais;
            FacturaCodigoProvincia = c.FacturaCodigoProvincia;
            FacturaNombreProvincia = c.FacturaNombreProvincia;
            FacturaPoblacion = c.FacturaPoblacion;
            DireccionEntrega = c.DireccionEntrega;
            CodPostalEntrega = c.CodPostalEntrega;
            EntregaCodigoPostalReal = c.EntregaCodigoPostalReal;
            EntregaCodigoPais = c.EntregaCodigoPais;
            EntregaNombrePais = c.EntregaNombrePais;
            EntregaCodigoProvincia = c.EntregaCodigoProvincia;
            EntregaNombreProvincia = c.EntregaNombreProvincia;
            EntregaPoblacion = c.EntregaPoblacion;
            Ingresos = c.Ingresos;
            Moneda = c.Moneda;
            Empleados = c.Empleados;
            Clasificacion = c.Clasificacion;
            Clase1 = c.Clase1;
            SubClase1 = c.SubClase1;
            Clase2 = c.Clase2;
            SubClase2 = c.SubClase2;
            OrigenDato = c.OrigenDato;
            Activo = c.Activo;
            Usuario = c.Usuario;
            // FechaAlta is copied from the source, so the target loses the creation time stamped
            // by its own constructor.
            FechaAlta = c.FechaAlta;
            Descripcion = c.Descripcion;
            CodigoExterno = c.CodigoExterno;
            // Copies the array reference, not the bytes, so both accounts then point to the same
            // image array.
            ImagenPorDefecto = c.ImagenPorDefecto;
            // Shares the source's container instance. Notes, files, images, contacts,
            // opportunities, activities, associations and the display-only strings (including
            // NombreIdioma and NombreMoneda) are not copied and keep the target's values.
            TagsTipos = c.TagsTipos;
        }
        /// <summary>
        /// Raises OnPropertyChanged for the name display string and the three billing display
        /// strings only. The delivery display strings and TipoCuenta_Desc are not included, so
        /// listeners bound to those are not refreshed by this call.
        /// </summary>
        public void notifyChanges()
        {
            OnPropertyChanged("Poblacion_CodigoPostal");
            OnPropertyChanged("Provincia_CodigoProvincia");
            OnPropertyChanged("Pais_CodigoPais");
            OnPropertyChanged("Nombre_CodigoNombre");
        }
        /// <summary>
        /// Returns one more than the largest IdNota in Notas, or 1 when the list is empty or holds
        /// no id of 1 or above. For ids 3, 7, 5 the candidate goes 1, then 4, then 8, and stays at
        /// 8 because 5 is less than 8.
        /// </summary>
        public long getNextIdNota()
        {
            long cod = 1;
            foreach (CrmCuentasNotas no in Notas)
            {
                // The >= test makes an id equal to the current candidate push it forward. For a
                // single note with id 1 the result is 2; a strict > would leave it at 1 and reuse
                // the existing id.
                if (no.IdNota >= cod)
                {
                    cod = no.IdNota + 1;
                }
            }
            return cod;
        }

        /// <summary>
        /// Same scan as getNextIdNota, but over Archivos and IdArchivo. For files with ids 2 and 2
        /// the candidate goes 1, then 3, and the second 2 is skipped, giving 3.
        /// </summary>
        public long getNextArchivoCod()
        {
            long cod = 1;
            foreach (CrmCuentasArchivos docu in Archivos)
            {
                if (docu.IdArchivo >= cod)
                {
                    cod = docu.IdArchivo + 1;
                }
            }
            return cod;
        }

        /// <summary>
        /// Adds no account-specific rule and returns exactly what the base class's IsValid returns.
        /// </summary>
        public override bool IsValid()
        {
            return (base.IsValid());
        }
        /// <summary>
        /// Has no DataMember, so it is not serialized under the DataContract, and its setter does
        /// not call ChangePersistenceState, so changes to it are never recorded as modifications.
        /// </summary>
        public string ImagenSituacion
        {
            get
            {
                return imagensituacion;
            }
            set
            {
                // There is no equality check here, so every assignment raises OnPropertyChanged,
                // even when the value is the same string.
                imagensituacion = value;
                this.OnPropertyChanged("ImagenSituacion");
            }
        }
        #endregion Public Methods

    }
}
