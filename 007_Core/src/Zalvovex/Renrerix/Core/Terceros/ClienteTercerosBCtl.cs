/*
 * Extends the ClienteTerceros client record with a free-form code (CltCodM), an active flag and an
 * editable-generic switch, and adds helpers over the child contact, delivery-address and file
 * collections. Setters on CltCodM and Activo report real changes through ChangePersistenceState,
 * so the persistence layer can tell which columns moved. ActualizarColeccionesHijas pushes the
 * parent Codigo down into contacts and delivery addresses. The getNext helpers scan a child
 * collection for its highest number and return the next one. ClienteToString builds a display
 * label, from the company name or else from the personal name parts, followed by the code in
 * brackets.
 */
using System;
using System.Runtime.Serialization;
using NGenerics;
using EvilAttributes;


namespace Zalvovex.Renrerix.Core.Terceros
{
    /// <summary>
    /// Serialized under the data-contract name "Client" in namespace "Core"; only members marked
    /// DataMember travel, in ascending Order, so GenericoEditable is not serialized.
    /// </summary>
    [DataContract(Name = "Client", Namespace = "Core")]
    public class ClienteTercerosBCtl : ClienteTerceros
    {

        #region Attributes

        /// <summary>
        /// Backing field for CltCodM; it stays null until set, and ClienteToString reads it
        /// directly.
        /// </summary>
        private string cltCodM;
        /// <summary>
        /// Public field wrapped by GenericoEditable; writing either one never calls
        /// ChangePersistenceState, so this flag alone never marks the object Modified.
        /// </summary>
        public Boolean _GenericoEditable = false;
        private string clienteToString = string.Empty;
        /// <summary>
        /// Starts true, so a newly built client is active until Activo is set to false.
        /// </summary>
        private Boolean activo = true;
        #endregion

        #region building blocks

        /// <summary>
        /// Default constructor
        /// </summary>
        public ClienteTercerosBCtl()
        {
        }
        public Boolean GenericoEditable
        {
            get { return this._GenericoEditable; }
            set { this._GenericoEditable = value; }
        }
        /// <summary>
        /// The max-length attribute caps the code at 50 characters; it is serialized as "code" with
        /// Order 20.
        /// </summary>
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "code", Order = 20)]
        public string CltCodM
        {
            get
            {
                return cltCodM;
            }

            set
            {
                // Assigning the value already held is a no-op, so the persistence state changes
                // only on a real edit.
                if (cltCodM != value)
                {
                    cltCodM = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CltCodM");
                }
            }
        }
        /// <summary>
        /// Serialized as "active" with Order 250, after the other members declared here.
        /// </summary>
        [DataMember(Name = "active", Order = 250)]
        public Boolean Activo
        {
            get { return activo; }
            set
            {
                // Same guard as CltCodM: only a different value flips the state to Modified and
                // names the "Activo" column.
                if (activo != value)
                {
                    activo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Activo");

                }
            }
        }







        /// <summary>
        /// Forwards every argument to the base constructor unchanged, but moves inicio from near
        /// the end of this list to the second position in the base call; keep that mapping if
        /// either signature changes.
        /// </summary>
        public ClienteTercerosBCtl
            (
            int codigo, string dNI, 
            string nombre, string apellido1, string apellido2, 
            string empresa, string direccion, 
            long codPostal, string telefono, string fax, string telex, 
            string mail, int contador, int codContadores, string nomApod, 
            string ape1Apod, string ape2Apod, string direcApod, 
            long codPosApod, string cargoApod, string notarioApod, 
            DateTime fechaPoder, string nroEscritura, 
            long inicio, 
            string iVA, string codActividad, string codCauce, string denCauce, 
            int nroCopias, string codActiv, string descActiv, string monedaLegal, 
            string codFP, string nombrecomercial, string generico, 
            string codigoExterno, string cuentaCliente, string cuentaIngresos, 
            string cuentaBancaria, string codigoBanco
            )
            : base
            (
            codigo, inicio, 
            dNI, nombre, 
            apellido1, apellido2, 
            empresa, direccion, 
            codPostal, telefono, fax, telex, 
            mail, contador, codContadores, nomApod, 
            ape1Apod, ape2Apod, direcApod, 
            codPosApod, cargoApod, notarioApod, 
            fechaPoder, nroEscritura, 
            iVA, codActividad, codCauce, denCauce, 
            nroCopias, codActiv, descActiv, monedaLegal, 
            codFP, nombrecomercial, generico,
            codigoExterno, cuentaCliente, cuentaIngresos, 
            cuentaBancaria, codigoBanco
            )
        {
        }

        #endregion building blocks

        #region methods

        /// <summary>
        /// ActualizarColeccionesHijas
        /// </summary>
        protected override void ActualizarColeccionesHijas()
        {
            #region actualizar contactos
            // Copies this client's Codigo into every contact and delivery address so child rows
            // carry the parent key; a null collection is skipped rather than iterated.
            if (this.ClienteContactos != null)
            {
                foreach (ClienteContacto contacto in this.ClienteContactos)
                {
                    contacto.Codigo = this.Codigo;
                }
            }
            #endregion
            #region actualizar delegaciones
            if (this.ClienteDireccionesEntrega != null)
            {
                foreach (ClienteDireccionEntrega delegacion in this.ClienteDireccionesEntrega)
                {
                    delegacion.Codigo = this.Codigo;
                }
            }
            #endregion
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Requires obj to be this exact subtype as well as equal by the base rules, so a plain
            // ClienteTerceros with the same data compares unequal.
            return (obj is ClienteTercerosBCtl) && base.Equals(obj);
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Delegates to the base hash so that objects equal under Equals still hash alike.
            return base.GetHashCode();
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public new ClienteTercerosBCtl Clone()
        {
            // Hides the base Clone and only narrows the type; the cast succeeds because GetClone
            // is called on an instance of this class.
            return (ClienteTercerosBCtl)this.GetClone();
        }

        /// <summary>
        /// Copy
        /// </summary>
        /// <param name="objBO"></param>
        public override void Copy(BusinessObject objBO)
        {
            // The base fields are copied before the cast, so if objBO is another type the base
            // part is already overwritten when the cast throws InvalidCastException.
            base.Copy(objBO);
            ClienteTercerosBCtl aux = (ClienteTercerosBCtl)objBO;
            // Copying through the setters means each differing value also marks this object
            // Modified.
            this.CltCodM = aux.CltCodM;
            this.Activo = aux.Activo;
            this.GenericoEditable = aux.GenericoEditable;
        }

        public void notifyChanges()
        {
            // Raises change events for ten property names at once so listeners re-read them; the
            // names are plain strings and are not checked against any member.
            OnPropertyChanged("NombreCompuesto");
            OnPropertyChanged("Pais");
            OnPropertyChanged("CodigoPais");
            OnPropertyChanged("Pais_CodigoPais");
            OnPropertyChanged("Provincia");
            OnPropertyChanged("CodigoProvincia");
            OnPropertyChanged("Provincia_CodigoProvincia");
            OnPropertyChanged("Poblacion");
            OnPropertyChanged("CodigoPostal");
            OnPropertyChanged("Poblacion_CodigoPostal");
        }

        /// <summary>
        /// getNextDelegacCod
        /// </summary>
        /// <returns></returns>
        public string getNextDelegacCod()
        {
            // Returns one more than the highest CodDireccion, or "1" when the list is null or
            // empty; for codes "3" then "1", aux becomes 4 on the first item and stays 4, so the
            // result is "4".
            int aux = 1;
            if (this.ClienteDireccionesEntrega != null)
            {
                foreach (ClienteDireccionEntrega delega in this.ClienteDireccionesEntrega)
                {
                    // int.Parse throws FormatException on a non-numeric CodDireccion, and the code
                    // is parsed twice per matching item.
                    if (int.Parse(delega.CodDireccion) >= aux)
                    {
                        aux = int.Parse(delega.CodDireccion);
                        aux++;
                    }
                }
            }
            return aux.ToString();
        }

        /// <summary>
        /// getNextArchivoCod
        /// </summary>
        /// <returns></returns>
        public long getNextArchivoCod()
        {
            // Same max-plus-one scan over IdArchivo, going through ToString and int.Parse; ids 2
            // and 5 give 6, and a null or empty list gives 1.
            int aux = 1;
            if (this.ClienteArchivos != null)
            {
                foreach (ArchivoTercero archivo in this.ClienteArchivos)
                {
                    if (int.Parse(archivo.IdArchivo.ToString()) >= aux)
                    {
                        aux = int.Parse(archivo.IdArchivo.ToString());
                        aux++;
                    }
                }
            }
            return aux;
        }

        /// <summary>
        /// getNextContactCod
        /// </summary>
        /// <returns></returns>
        public int getNextContactCod()
        {
            int aux = 1;
            if (this.ClienteContactos != null)
            {

                foreach (ClienteContacto contacto in this.ClienteContactos)
                {
                    if (contacto.Linea >= aux)
                    {
                        aux = contacto.Linea;
                        aux++;
                    }
                }
            }
            return aux;
        }

        #endregion methods

        #region accesors
       
        /// <summary>
        /// Read-only label sent as "readonly_fullNameAndCode"; the getter rebuilds it on every read
        /// and stores the result in clienteToString.
        /// </summary>
        [DataMember(Name = "readonly_fullNameAndCode", Order = 73)]
        public string ClienteToString
        {
            get
            {
                string codigo = this.cltCodM;
                // A company name that is non-blank after Trim wins; for example empresa "X  " with
                // code "9" gives "X [9]".
                if (!empresa.Trim().Equals(""))
                {
                    this.clienteToString = empresa.TrimEnd(new char[] { }) + " [" + codigo + "]";
                    return this.clienteToString;
                }
                else
                {
                    string aux_apellido1, aux_apellido2, aux_nombre;
                    // TrimEnd with an empty char array strips trailing whitespace only, so leading
                    // spaces in a name part remain.
                    aux_nombre = this.nombre.TrimEnd(new char[] { });
                    aux_apellido1 = this.apellido1.TrimEnd(new char[] { });
                    aux_apellido2 = this.apellido2.TrimEnd(new char[] { });
                    // With no company, surnames come before the name and blank parts are dropped:
                    // apellido1 "A", apellido2 "", nombre "C", code "9" gives "A C [9]".
                    if (!aux_apellido1.Trim().Equals(string.Empty))
                    {
                        if (!aux_apellido2.Trim().Equals(string.Empty))
                        {
                            this.clienteToString = aux_apellido1 + " " + aux_apellido2 + " " + aux_nombre + " [" + codigo + "]";
                        }
                        else
                        {
                            this.clienteToString = aux_apellido1 + " " + aux_nombre + " [" + codigo + "]";
                        }
                    }
                    else // el campo Apellido1 está vacío
                    {
                        if (!aux_apellido2.Trim().Equals(string.Empty))
                        {
                            this.clienteToString = aux_apellido2 + " " + aux_nombre + " [" + codigo + "]";
                        }
                        else
                        {
                            this.clienteToString = aux_nombre + " [" + codigo + "]";
                        }
                    }
                    return this.clienteToString;
                }

            }
            set
            {
                this.clienteToString = value;
            }

        }

        /// <summary>
        /// getDelegacionPredeterminada
        /// </summary>
        /// <returns></returns>
        public ClienteDireccionEntrega getDelegacionPredeterminada()
        {
            // The first delivery address counts as the default one; null comes back when the list
            // is null or empty.
            if (this.ClienteDireccionesEntrega != null && this.ClienteDireccionesEntrega.Count > 0)
            {
                return this.ClienteDireccionesEntrega[0];
            }

            return null;

        }
        public ClienteDireccionEntrega getDelegacion(string codigoDireccion)
        {
            if (this.ClienteDireccionesEntrega != null)
            {
                foreach (ClienteDireccionEntrega deleg in this.ClienteDireccionesEntrega)
                {
                    // String == compares ordinally and case-sensitively; the first match is
                    // returned and null means no address has that code.
                    if (deleg.CodDireccion == codigoDireccion)
                    return deleg;
                }
            }

            return null;

        }
        #endregion accesors
    }
}
