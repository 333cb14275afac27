/*
 * Extends the ClienteTerceros client record with fifteen commercial fields and five child
 * containers. Each scalar property is backed by a private field and reports edits through
 * ChangePersistenceState with its own property name. Numeric and text setters do that only when
 * the value really changes. The GIVA, GRecargo, GAceptacion, SeguroVenta and FactSinDirec flags
 * store "S" or "N" text internally but expose a Boolean, and their setters mark the object
 * Modified on every assignment. Both constructors create all five containers. Copy duplicates the
 * scalar fields through their setters, and Clone narrows the base clone to this type.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;



namespace Zalvovex.Renrerix.Core.Terceros
{
    /// <summary>
    /// Data contract without a Name, so the contract takes the class name and the default
    /// namespace; the five container properties carry no DataMember and are not serialized.
    /// </summary>
    [DataContract]
    public class ClienteTercerosOrathor : ClienteTerceros
    {
      #region Attributes

        /// <summary>
        /// These initial values hold only for objects built with new; DataContractSerializer runs
        /// neither field initializers nor constructors when it deserializes.
        /// </summary>
        private decimal retencion = 0;
        private string codRetencion = string.Empty;
        private long codProvincia = 0;
        private decimal retencionIRPF = 0;
        /// <summary>
        /// Defaults to "R" for the parameterless constructor; the parameterized constructor
        /// overwrites it with whatever is passed, including null.
        /// </summary>
        private string tipoIVA = "R";
        private int tipoDto = 0;
        private string codZona = string.Empty;
        private string codMoneda = string.Empty;
        /// <summary>
        /// The flag fields start empty, so their Boolean getters report false until a setter stores
        /// "S" or "N".
        /// </summary>
        private string gIVA = string.Empty;
        private string gRecargo = string.Empty;
        private string gAceptacion = string.Empty;
        private decimal riesgo = 0;
        private string seguroVenta = string.Empty;
        private string factSinDirec = string.Empty;
        /// <summary>
        /// Not a constructor parameter, so it stays 0 unless CodClienteExterno is set or copied.
        /// </summary>
        private long codClienteExterno = 0;

        /// <summary>
        /// The five containers are created by both constructors, so they are non-null after
        /// construction; only their public setters can replace them or make them null.
        /// </summary>
        private BusinessContainer<ClienteDelegacion> clienteDelegacion;

        private BusinessContainer<ClienteRepresentante> clienteRepresentante;

        private BusinessContainer<ClienteTarifas> clienteTarifas;

        private BusinessContainer<ClienteOfertas> clienteOfertas;

        private BusinessContainer<ClienteDireccionEntrega> clienteDireccionEntrega;

        #endregion
        #region building blocks

        /// <summary>
        /// Default constructor
        /// </summary>
        public ClienteTercerosOrathor()              
        {
            // Fills each container with an empty BusinessContainer so callers can add children at
            // once.
            clienteDelegacion = new BusinessContainer<ClienteDelegacion>();
            clienteRepresentante = new BusinessContainer<ClienteRepresentante>();
            clienteTarifas = new BusinessContainer<ClienteTarifas>();
            clienteOfertas = new BusinessContainer<ClienteOfertas>();
            clienteDireccionEntrega = new BusinessContainer<ClienteDireccionEntrega>();
        }

        /// <summary>
        /// The arguments shared with the base are forwarded in the base order, with inicio moved to
        /// second place; the extra fields are assigned afterwards in the body.
        /// </summary>
        public ClienteTercerosOrathor
            (
            int codigo, string dNI, string nombre, 
            string apellido1, string apellido2, 
            string empresa, string direccion, long codPostal, string telefono, 
            string fax, string telex, string mail, int contador, 
            int codContadores, string nomApod, string ape1Apod, string ape2Apod, 
            string direcApod, long codPosApod, string cargoApod, string notarioApod, 
            DateTime fechaPoder, string nroEscritura, long inicio, string iVA, 
            decimal retencion, string codRetencion, long codProvincia, 
            decimal retencionIRPF, string tipoIVA, int tipoDto, string codZona, 
            string codMoneda, string codActividad, string codCauce, string denCauce, 
            int nroCopias, string gIVA, string gRecargo, string gAceptacion, 
            decimal riesgo, string seguroVenta, string factSinDirec, string codActiv, 
            string descActiv, string monedaLegal, string codFP, string nombrecomercial, 
            string generico, string codigoExterno, string cuentaCliente, 
            string cuentaIngresos, string cuentaBancaria, string codigoBanco
            )
            : 
            base
            (
            codigo, inicio, dNI, nombre,
            apellido1, apellido2, empresa, direccion, codPostal, telefono, fax, telex,
            mail, contador, codContadores, nomApod, ape1Apod, ape2Apod, direcApod,
            codPosApod, cargoApod, notarioApod, fechaPoder, nroEscritura,
            iVA, codActividad, codCauce, denCauce, nroCopias, codActiv, descActiv,
            monedaLegal, codFP, nombrecomercial, generico, codigoExterno, cuentaCliente,
            cuentaIngresos, cuentaBancaria, codigoBanco
            )
        {
            // Raw assignment to the fields skips ChangePersistenceState, so building an object
            // this way does not mark it Modified.
            this.retencion = retencion;
            this.codRetencion = codRetencion;
            this.codProvincia = codProvincia;
            this.retencionIRPF = retencionIRPF;
            this.tipoIVA = tipoIVA;
            this.tipoDto = tipoDto;
            this.codZona = codZona;
            this.codMoneda = codMoneda;
            // The flag fields receive the caller's text as-is; anything other than "S" reads back
            // as false.
            this.gIVA = gIVA;
            this.gRecargo = gRecargo;
            this.gAceptacion = gAceptacion;
            this.riesgo = riesgo;
            this.seguroVenta = seguroVenta;
            this.factSinDirec = factSinDirec;

            // Containers are created after the field copy and start empty; no child data comes
            // from the constructor arguments.
            clienteDelegacion = new BusinessContainer<ClienteDelegacion>();
            clienteRepresentante = new BusinessContainer<ClienteRepresentante>();
            clienteTarifas = new BusinessContainer<ClienteTarifas>();
            clienteOfertas = new BusinessContainer<ClienteOfertas>();
            clienteDireccionEntrega = new BusinessContainer<ClienteDireccionEntrega>();
        }
        #endregion building blocks

        #region methods

        /// <summary>
        /// ActualizarColeccionesHijas
        /// </summary>
        protected override void ActualizarColeccionesHijas()
        {
        }        

        #region Equals, GetHashCode, Clone, Copy

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Equality also requires this exact subtype, so an instance of another ClienteTerceros
            // subclass with the same base data is not equal.
            return (obj is ClienteTercerosOrathor) && base.Equals(obj);
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Delegates to the base hash, which keeps equal objects hashing alike because Equals
            // adds only a type check.
            return base.GetHashCode();
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public new ClienteTercerosOrathor Clone()
        {
            // Hides the base Clone with a narrowing cast; it is valid only because GetClone runs
            // on an instance of this class.
            return (ClienteTercerosOrathor)this.GetClone();
        }

        /// <summary>
        /// Copy
        /// </summary>
        /// <param name="objBO"></param>
        public override void Copy(BusinessObject objBO)
        {
            // The cast comes first, so an objBO of the wrong type throws before any field, base or
            // local, is overwritten.
            ClienteTercerosOrathor bO = (ClienteTercerosOrathor)objBO;
            base.Copy(objBO);

            // Copying through the setters marks this object Modified for every changed value; the
            // five containers are not copied here.
            this.Retencion = bO.Retencion;
            this.CodRetencion = bO.CodRetencion;
            this.CodProvincia = bO.CodProvincia;
            this.RetencionIRPF = bO.RetencionIRPF;
            this.TipoIVA = bO.TipoIVA;
            this.TipoDto = bO.TipoDto;
            this.CodZona = bO.CodZona;
            this.CodMoneda = bO.CodMoneda;
            // The flag setters always call ChangePersistenceState, so these lines mark the flags
            // Modified even when source and target already agree.
            this.GIVA = bO.GIVA;
            this.GRecargo = bO.GRecargo;
            this.GAceptacion = bO.GAceptacion;
            this.Riesgo = bO.Riesgo;
            this.SeguroVenta = bO.SeguroVenta;
            this.FactSinDirec = bO.FactSinDirec;
            // Unlike the constructor, Copy does carry CodClienteExterno over.
            this.CodClienteExterno = bO.CodClienteExterno;
        }
        #endregion Equals, GetHashCode, Clone, Copy

        #endregion methods

        #region accesors

        /// <summary>
        /// Retencion
        /// </summary>
        [ValidateMaxLength(6, "El largo no puede superar 6 dígitos.")]
        [DataMember]
        public decimal Retencion
        {
            // Serialized under its property name; the max-length attribute limits it to 6 digits.
            get { return retencion; }

            set
            {
                // Decimal comparison is by value, so 1.0 and 1.00 count as equal and leave the
                // state unchanged.
                if (retencion != value)
                {
                    retencion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Retencion");
                }
            }
        }

        /// <summary>
        /// CodRetencion
        /// </summary>
        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        [DataMember]
        public string CodRetencion
        {
            get { return codRetencion; }

            set
            {
                // String != compares by content, so assigning equal text does not mark the field
                // Modified.
                if (codRetencion != value)
                {
                    codRetencion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodRetencion");
                }
            }
        }

        /// <summary>
        /// CodProvincia
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long CodProvincia
        {
            get { return codProvincia; }

            set
            {
                // Only a different number changes the state; the max-length attribute allows up to
                // 10 digits.
                if (codProvincia != value)
                {
                    codProvincia = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodProvincia");
                }
            }
        }

        /// <summary>
        /// RetencionIRPF
        /// </summary>
        [ValidateMaxLength(6, "El largo no puede superar 6 dígitos.")]
        [DataMember]
        public decimal RetencionIRPF
        {
            get { return retencionIRPF; }

            set
            {
                if (retencionIRPF != value)
                {
                    retencionIRPF = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "RetencionIRPF");
                }
            }
        }

        /// <summary>
        /// TipoIVA
        /// </summary>
        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        [DataMember]
        public string TipoIVA
        {
            // Holds "R" by default in new objects; the max-length attribute allows at most 2
            // characters.
            get { return tipoIVA; }

            set
            {
                if (tipoIVA != value)
                {
                    tipoIVA = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoIVA");
                }
            }
        }

        /// <summary>
        /// TipoDto
        /// </summary>
        [ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        [DataMember]
        public int TipoDto
        {
            get { return tipoDto; }

            set
            {
                // The max-length attribute limits this integer to 3 digits; assigning the same
                // number changes nothing.
                if (tipoDto != value)
                {
                    tipoDto = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoDto");
                }
            }
        }

        /// <summary>
        /// CodZona
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember]
        public string CodZona
        {
            get { return codZona; }

            set
            {
                // Up to 5 characters; the change guard works the same as CodRetencion.
                if (codZona != value)
                {
                    codZona = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodZona");
                }
            }
        }

        /// <summary>
        /// CodMoneda
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember]
        public string CodMoneda
        {
            get { return codMoneda; }

            set
            {
                if (codMoneda != value)
                {
                    codMoneda = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodMoneda");
                }
            }
        }

        /// <summary>
        /// GIVA
        /// </summary>
        [DataMember]
        public Boolean GIVA
        {
            get
            {
                // Equals is ordinal and case-sensitive, so only an exact "S" reads as true; "s",
                // "N" or an empty value give false.
                if (gIVA.Equals("S"))
                    return true;

                return false;
            }

            set
            {
                // Stores true as "S" and false as "N", so the field never returns to empty after
                // the first assignment.
                if (value)
                    gIVA = "S";
                else
                    gIVA = "N";
                // Called without a change check, so writing the same Boolean again still marks the
                // object Modified.
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "GIVA");
            }
        }

        /// <summary>
        /// GRecargo
        /// </summary>
        [DataMember]
        public Boolean GRecargo
        {
            get
            {
                if (gRecargo.Equals("S"))
                    return true;

                return false;
            }

            set
            {
                if (value)
                    gRecargo = "S";
                else
                    gRecargo = "N";
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "GRecargo");
            }
        }

        /// <summary>
        /// GAceptacion
        /// </summary>
        [DataMember]
        public Boolean GAceptacion
        {
            get
            {
                if (gAceptacion.Equals("S"))
                    return true;

                return false;
            }

            set
            {
                if (value)
                    gAceptacion = "S";
                else
                    gAceptacion = "N";
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "GAceptacion");
            }
        }

        /// <summary>
        /// Riesgo
        /// </summary>
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [DataMember]
        public decimal Riesgo
        {
            get { return riesgo; }

            set
            {
                // The max-length attribute allows up to 17 digits; the guard skips the state
                // change for an equal value.
                if (riesgo != value)
                {
                    riesgo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Riesgo");
                }
            }
        }

        /// <summary>
        /// SeguroVenta
        /// </summary>
        [DataMember]
        public Boolean SeguroVenta
        {
            get
            {
                // Same "S"-only test as GIVA; every other stored text reads as false.
                if (seguroVenta.Equals("S"))
                    return true;

                return false;
            }

            set
            {
                if (value)
                    seguroVenta = "S";
                else
                    seguroVenta = "N";
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "SeguroVenta");
            }
        }

        /// <summary>
        /// FactSinDirec
        /// </summary>
        [DataMember]
        public Boolean FactSinDirec
        {
            get
            {
                if (factSinDirec.Equals("S"))
                    return true;

                return false;
            }

            set
            {
                if (value)
                    factSinDirec = "S";
                else
                    factSinDirec = "N";
                // Marks the object Modified on every assignment, like the other flag setters.
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "FactSinDirec");
            }
        }

        /// <summary>
        /// CodClienteExterno
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember()]
        public long CodClienteExterno
        {
            get { return codClienteExterno; }

            set
            {
                // Only a different number triggers ChangePersistenceState; the max-length
                // attribute allows up to 10 digits.
                if (codClienteExterno != value)
                {
                    codClienteExterno = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodClienteExterno");
                }
            }
        }



        /// <summary>
        /// The container setters assign without ChangePersistenceState or a null check, so swapping
        /// a container does not mark the client Modified.
        /// </summary>
        public BusinessContainer<ClienteDelegacion> ClienteDelegaciones
        {
            get { return clienteDelegacion; }
            set { clienteDelegacion = value; }
        }

        public BusinessContainer<ClienteRepresentante> ClienteRepresentantes
        {
            get { return clienteRepresentante; }
            set { clienteRepresentante = value; }
        }

        public BusinessContainer<ClienteTarifas> ClienteTarifas
        {
            get { return clienteTarifas; }
            set { clienteTarifas = value; }
        }

        public BusinessContainer<ClienteOfertas> ClienteOfertas
        {
            get { return clienteOfertas; }
            set { clienteOfertas = value; }
        }

        /// <summary>
        /// A container of ClienteDireccionEntrega created by this class's constructors and exposed
        /// as ClienteDirecciones; like the other containers, it is neither serialized nor copied by
        /// Copy.
        /// </summary>
        public BusinessContainer<ClienteDireccionEntrega> ClienteDirecciones
        {
            get { return clienteDireccionEntrega; }
            set { clienteDireccionEntrega = value; }
        }

        #endregion accesors
    }
}
