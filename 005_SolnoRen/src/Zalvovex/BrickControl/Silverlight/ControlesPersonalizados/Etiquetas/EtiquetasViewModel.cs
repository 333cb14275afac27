using System;
using WCFClientCommons = Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Newtonsoft.Json;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.WCFClient;


namespace Zalvovex.BrickControl.Silverlight.ControlesPersonalizados.Etiquetas
{
    /// <summary>
    /// Clase EtiquetasViewModel 
    /// Contiene todas las propiedades y métodos necesarios para que podamos
    /// consultar los datos de los clientes, proveedores o obras correspondientes a los id dados.
    /// </summary>
    public class EtiquetasViewModel : ViewModelBase
    {
        /// <summary>
        /// Miembro que contiene la ruta de la imagen mostrada en la etiqueta.
        /// </summary>
        private Uri _foto;
        /// <summary>
        /// Representa el contenido del label de Nombre, o Nombre, Apellido1 y Apellido2 en caso
        /// de tratarse de un cliente o proveedor.
        /// </summary>
        private String _nombre;
        /// <summary>
        /// Representa el contenido del label de Telefono.
        /// </summary>
        private String _telefono;
        /// <summary>
        /// Representa el contenido del label de Email.
        /// </summary>
        private String _email;
        /// <summary>
        /// Representa el contenido del label de Poblacion.
        /// </summary>
        private String _poblacion;
        /// <summary>
        /// Representa el contenido del label de Provincia.
        /// </summary>
        private String _provincia;
        /// <summary>
        /// Representa el contenido del label de CPostal.
        /// </summary>
        private String _cPostal;
        /// <summary>
        /// Representa el contenido del label de Direccion.
        /// </summary>
        private String _direccion;
        /// <summary>
        /// Representa el contenido del label de Pais.
        /// </summary>
        private String _pais;
        /// <summary>
        /// Representa el contenido del label de Cif_Dni.
        /// </summary>
        private String _cif_dni;
        /// <summary>
        /// Representa el contenido del label de Contacto.
        /// </summary>
        private String _contacto;
        /// <summary>
        /// Representa el contenido del label de EmailContacto.
        /// </summary>
        private String _emailContacto;
        /// <summary>
        /// Representa el contenido del label de Empresa, para el caso de una etiqueta de trabajador.
        /// </summary>
        private String _empresa;
        /// <summary>
        /// Representa el contenido del label de EncargadoObra, para el caso de una etiqueta de obra.
        /// </summary>
        private String _encargadoObra;
        /// <summary>
        /// Representa el contenido del label de Categoria, para el caso de una etiqueta de trabajador.
        /// </summary>
        private String _categoria;
        /// <summary>
        /// Si el contenido de Nombre es vacío cogemos esta propiedad como la que determina que la etiqueta
        /// no debe ser visible.
        /// </summary>
        private bool _isNomVisible;
        /// <summary>
        /// Si el contenido de Telefono es vacío cogemos esta propiedad como la que determina que la etiqueta
        /// no debe ser visible.
        /// </summary>
        private bool _isTelVisible;
        /// <summary>
        /// Si el contenido de Email es vacío cogemos esta propiedad como la que determina que la etiqueta
        /// no debe ser visible.
        /// </summary>
        private bool _isEmailVisible;
        /// <summary>
        /// Si el contenido de Poblacion es vacío cogemos esta propiedad como la que determina que la etiqueta
        /// no debe ser visible.
        /// </summary>
        private bool _isPobVisible;
        /// <summary>
        /// Si el contenido de Provincia es vacío cogemos esta propiedad como la que determina que la etiqueta
        /// no debe ser visible.
        /// </summary>
        private bool _isProvVisible;
        /// <summary>
        /// Si el contenido de CPostal es vacío cogemos esta propiedad como la que determina que la etiqueta
        /// no debe ser visible.
        /// </summary>
        private bool _isCpostalVisible;
        /// <summary>
        /// Si el contenido de Direccion es vacío cogemos esta propiedad como la que determina que la etiqueta
        /// no debe ser visible.
        /// </summary>
        private bool _isDirVisible;
        /// <summary>
        /// Si el contenido de Pais es vacío cogemos esta propiedad como la que determina que la etiqueta
        /// no debe ser visible.
        /// </summary>
        private bool _isPaisVisible;
        /// <summary>
        /// Si el contenido de Cif_Dni es vacío cogemos esta propiedad como la que determina que la etiqueta
        /// no debe ser visible.
        /// </summary>
        private bool _isDniCifVisible;
        /// <summary>
        /// Si el contenido de Contacto es vacío cogemos esta propiedad como la que determina que la etiqueta
        /// no debe ser visible.
        /// </summary>
        private bool _isContactoVisible;
        /// <summary>
        /// Si el contenido de EmailContacto es vacío cogemos esta propiedad como la que determina que la etiqueta
        /// no debe ser visible.
        /// </summary>
        private bool _isEmailContactoVisible;
        /// <summary>
        /// Si el contenido de Empresa es vacío cogemos esta propiedad como la que determina que la etiqueta
        /// no debe ser visible.
        /// </summary>
        private bool _isEmpresaVisible;
        /// <summary>
        /// Si el contenido de EncargadoObra es vacío cogemos esta propiedad como la que determina que la etiqueta
        /// no debe ser visible.
        /// </summary>
        private bool _isEncargadoObraVisible;
        /// <summary>
        /// Si el contenido de Categoria es vacío cogemos esta propiedad como la que determina que la etiqueta
        /// no debe ser visible.
        /// </summary>
        private bool _isCategoriaVisible;
        /// <summary>
        /// Enum creado para determinar donde está ubicado cada campo en el valor pasado a la
        /// etiqueta. Según proceda.
        /// </summary>
        private enum eCamposClientesYProveedores
        {
            nombre,
            apellido1,
            apellido2,
            domicilio,
            telefono,
            email,
            contacto,
            emailcontacto,
            poblacion,
            cpostal,
            provincia,
            pais
        }
        /// <summary>
        /// Enum creado para determinar donde está ubicado cada campo en el valor pasado a la
        /// etiqueta. Según proceda.
        /// </summary>
        private enum eCamposEmpresas
        {
            nombre,
            telefono,
            email,
            domicilio,
            cif,
            poblacion,
            cpostal,
            provincia,
            pais
        }
        /// <summary>
        /// Enum creado para determinar donde está ubicado cada campo en el valor pasado a la
        /// etiqueta. Según proceda.
        /// </summary>
        private enum eCamposObras
        {
            nombre,
            telefono,
            email,
            domicilio,
            encargado,
            empresa,
            poblacion,
            cpostal,
            provincia,
            pais
        }
        /// <summary>
        /// Enum creado para determinar donde está ubicado cada campo en el valor pasado a la
        /// etiqueta. Según proceda.
        /// </summary>
        private enum eCamposTrabajadores
        {
            nombre,
            apellido1,
            apellido2,
            telefono,
            empresa,
            categoria,
            dni,
            poblacion,
            cpostal,
            provincia,
            pais
        }

        #region PROPIEDADES
        /// <summary>
        /// Getter y Setter de la foto.
        /// </summary>
        public Uri Foto
        {
            get { return this._foto; }
            set
            {
                this._foto = value;
                base.OnPropertyChanged("Foto");
            }
        }
        /// <summary>
        /// Getter y Setter del nombre.
        /// </summary>
        public String Nombre
        {
            get { return this._nombre; }
            set
            {
                this._nombre = value;
                base.OnPropertyChanged("Nombre");
            }
        }
        /// <summary>
        /// Getter y Setter del telefono.
        /// </summary>
        public String Telefono
        {
            get { return this._telefono; }
            set
            {
                this._telefono = value;
                base.OnPropertyChanged("Telefono");
            }
        }
        /// <summary>
        /// Getter y Setter del email.
        /// </summary>
        public String Email
        {
            get { return this._email; }
            set
            {
                this._email = value;
                base.OnPropertyChanged("Email");
            }
        }
        /// <summary>
        /// Getter y Setter de la poblacion.
        /// </summary>
        public String Poblacion
        {
            get { return this._poblacion; }
            set
            {
                this._poblacion = value;
                base.OnPropertyChanged("Poblacion");
            }
        }
        /// <summary>
        /// Getter y Setter del codigo postal.
        /// </summary>
        public String CPostal
        {
            get { return this._cPostal; }
            set
            {
                this._cPostal = value;
                base.OnPropertyChanged("CPostal");
            }
        }
        /// <summary>
        /// Getter y Setter de la provincia.
        /// </summary>
        public String Provincia
        {
            get { return this._provincia; }
            set
            {
                this._provincia = value;
                base.OnPropertyChanged("Provincia");
            }
        }
        /// <summary>
        /// Getter y Setter del domicilio.
        /// </summary>
        public String Direccion
        {
            get { return this._direccion; }
            set
            {
                this._direccion = value;
                base.OnPropertyChanged("Direccion");
            }
        }
        /// <summary>
        /// Getter y Setter del país.
        /// </summary>
        public String Pais
        {
            get { return this._pais; }
            set
            {
                this._pais = value;
                base.OnPropertyChanged("Pais");
            }
        }
        /// <summary>
        /// Getter y Setter del cif o dni.
        /// </summary>
        public String Cif_Dni
        {
            get { return this._cif_dni; }
            set
            {
                this._cif_dni = value;
                base.OnPropertyChanged("Cif_Dni");
            }
        }
        /// <summary>
        /// Getter y Setter del contacto.
        /// </summary>
        public String Contacto
        {
            get { return this._contacto; }
            set
            {
                this._contacto = value;
                base.OnPropertyChanged("Contacto");
            }
        }
        /// <summary>
        /// Getter y Setter del email del contacto.
        /// </summary>
        public String EmailContacto
        {
            get { return this._emailContacto; }
            set
            {
                this._emailContacto = value;
                base.OnPropertyChanged("EmailContacto");
            }
        }
        /// <summary>
        /// Getter y Setter de la empresa.
        /// </summary>
        public String Empresa
        {
            get { return this._empresa; }
            set
            {
                this._empresa = value;
                base.OnPropertyChanged("Empresa");
            }
        }
        /// <summary>
        /// Getter y Setter del encargado de obra.
        /// </summary>
        public String EncargadoObra
        {
            get { return this._encargadoObra; }
            set
            {
                this._encargadoObra = value;
                base.OnPropertyChanged("EncargadoObra");
            }
        }
        /// <summary>
        /// Getter y Setter de la categoría.
        /// </summary>
        public String Categoria
        {
            get { return this._categoria; }
            set
            {
                this._categoria = value;
                base.OnPropertyChanged("Categoria");
            }
        }
        /// <summary>
        /// Getter y Setter del Visible del Label del nombre.
        /// </summary>
        public bool IsNomVisible
        {
            get { return this._isNomVisible; }
            set
            {
                this._isNomVisible = value;
                base.OnPropertyChanged("IsNomVisible");
            }
        }
        /// <summary>
        /// Getter y Setter del Visible del Label del telefono.
        /// </summary>
        public bool IsTelVisible
        {
            get { return this._isTelVisible; }
            set
            {
                this._isTelVisible = value;
                base.OnPropertyChanged("IsTelVisible");
            }
        }
        /// <summary>
        /// Getter y Setter del Visible del Label del email.
        /// </summary>
        public bool IsEmailVisible
        {
            get { return this._isEmailVisible; }
            set
            {
                this._isEmailVisible = value;
                base.OnPropertyChanged("IsEmailVisible");
            }
        }
        /// <summary>
        /// Getter y Setter del Visible del Label de la población.
        /// </summary>
        public bool IsPobVisible
        {
            get { return this._isPobVisible; }
            set
            {
                this._isPobVisible = value;
                base.OnPropertyChanged("IsPobVisible");
            }
        }
        /// <summary>
        /// Getter y Setter del Visible del Label de la provincia.
        /// </summary>
        public bool IsProvVisible
        {
            get { return this._isProvVisible; }
            set
            {
                this._isProvVisible = value;
                base.OnPropertyChanged("IsProvVisible");
            }
        }
        /// <summary>
        /// Getter y Setter del Visible del Label del cPostal.
        /// </summary>
        public bool IsCpostalVisible
        {
            get { return this._isCpostalVisible; }
            set
            {
                this._isCpostalVisible = value;
                base.OnPropertyChanged("IsCpostalVisible");
            }
        }
        /// <summary>
        /// Getter y Setter del Visible del Label del domicilio.
        /// </summary>
        public bool IsDirVisible
        {
            get { return this._isDirVisible; }
            set
            {
                this._isDirVisible = value;
                base.OnPropertyChanged("IsDirVisible");
            }
        }
        /// <summary>
        /// Getter y Setter del Visible del Label del pais.
        /// </summary>
        public bool IsPaisVisible
        {
            get { return this._isPaisVisible; }
            set
            {
                this._isPaisVisible = value;
                base.OnPropertyChanged("IsPaisVisible");
            }
        }
        /// <summary>
        /// Getter y Setter del Visible del Label del dni/cif.
        /// </summary>
        public bool IsDniCifVisible
        {
            get { return this._isDniCifVisible; }
            set
            {
                this._isDniCifVisible = value;
                base.OnPropertyChanged("IsDniCifVisible");
            }
        }
        /// <summary>
        /// Getter y Setter del Visible del Label del contacto.
        /// </summary>
        public bool IsContactoVisible
        {
            get { return this._isContactoVisible; }
            set
            {
                this._isContactoVisible = value;
                base.OnPropertyChanged("IsContactoVisible");
            }
        }
        /// <summary>
        /// Getter y Setter del Visible del Label del email del contacto.
        /// </summary>
        public bool IsEmailContactoVisible
        {
            get { return this._isEmailContactoVisible; }
            set
            {
                this._isEmailContactoVisible = value;
                base.OnPropertyChanged("IsEmailContactoVisible");
            }
        }
        /// <summary>
        /// Getter y Setter del Visible del Label de la empresa.
        /// </summary>
        public bool IsEmpresaVisible
        {
            get { return this._isEmpresaVisible; }
            set
            {
                this._isEmpresaVisible = value;
                base.OnPropertyChanged("IsEmpresaVisible");
            }
        }
        /// <summary>
        /// Getter y Setter del Visible del Label del encargado de la obra.
        /// </summary>
        public bool IsEncargadoObraVisible
        {
            get { return this._isEncargadoObraVisible; }
            set
            {
                this._isEncargadoObraVisible = value;
                base.OnPropertyChanged("IsEncargadoObraVisible");
            }
        }
        /// <summary>
        /// Getter y Setter del Visible del Label de la categoría.
        /// </summary>
        public bool IsCategoriaVisible
        {
            get { return this._isCategoriaVisible; }
            set
            {
                this._isCategoriaVisible = value;
                base.OnPropertyChanged("IsCategoriaVisible");
            }
        }
        #endregion

        /// <summary>
        /// Constructor por defecto de la clase.
        /// Inicializa a false todas las propiedades que marcan si un campo no se debe
        /// ver en la etiqueta (si alguna no tiene valor, por ejemplo).
        /// </summary>
        public EtiquetasViewModel()
        {
            this.IsPaisVisible = false;
            this.IsProvVisible = false;
            this.IsTelVisible = false;
            this.IsNomVisible = false;
            this.IsEncargadoObraVisible = false;
            this.IsEmpresaVisible = false;
            this.IsEmailVisible = false;
            this.IsEmailContactoVisible = false;
            this.IsDniCifVisible = false;
            this.IsDirVisible = false;
            this.IsCpostalVisible = false;
            this.IsContactoVisible = false;
            this.IsCategoriaVisible = false;
        }
        /// <summary>
        /// Método que recoge el id pasado por el control y consulta en el servidor si existe un cliente
        /// con el id que coincida, en caso de que así sea se rellenan las propiedades pertinentes
        /// y el control dependiente de ellas se repinta automáticamente.
        /// </summary>
        /// <param name="id">Id de identificación del cliente</param>
        public void readCliente(string id)
        {
            try
            {
                BrickControlService.Begin("ReadClienteTercerosBCtlDataByFilter", new EventHandler<WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readClienteTercerosBCtlCallback), null, new object[] { id, -1 });
            }
            catch (Exception e)
            { showInvalidMessage("Error", e.Message, "error.png"); }
        }
        /// <summary>
        /// Método asíncrono que toma los resultados devueltos por la consulta al servidor,
        /// si se ha producido alguna excepción esta se guarda y se muestra al usuario con
        /// la función translate y todas las determinación por defecto, sino cogemos el
        /// array resultado y lo convertimos a objetos para poder rellenar las propiedades,
        /// para poder ver sólo los datos que se obtengan y no el resto, ponemos su visibilidad
        /// a false en caso de que no hay resultado.
        /// </summary>
        /// <param name="sender">Resultado de la operación.</param>
        /// <param name="ea">Resultado de la operación con el formato pasado por el servidor.</param>
        private void readClienteTercerosBCtlCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs ea)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(ea.ReturnValue is Exception))
                {
                    string[][] result = (ea.LoadResult<string[][]>());
                    if (result.Length != 0)
                    {
                        String[] cliente = result[0];
                        String str;
                        str = cliente[(int)eCamposClientesYProveedores.apellido1] + " " + cliente[(int)eCamposClientesYProveedores.apellido2] + ", " + cliente[(int)eCamposClientesYProveedores.nombre];
                        this.Nombre = str;
                        this.IsNomVisible = str.Length > 0;

                        str = string.Empty;
                        if (string.IsNullOrEmpty(str))
                        {
                            this.Foto = new System.Uri(@"/SolnoRen;component/Imagenes/Menu/usuarios2.png", System.UriKind.Relative);
                        }
                        else
                        {
                            this.Foto = new System.Uri(@"/SolnoRen;component/Imagenes/Clientes/" + str, System.UriKind.Relative);
                        }

                        str = buildStr(cliente, (int)eCamposClientesYProveedores.telefono, (int)eCamposClientesYProveedores.email);
                        this.Telefono = str;
                        this.IsTelVisible = str.Length > 0;

                        str = buildStr(cliente, (int)eCamposClientesYProveedores.poblacion, (int)eCamposClientesYProveedores.provincia);
                        this.Poblacion = str;
                        this.IsPobVisible = str.Length > 0;

                        string[] sArray = { cliente[(int)eCamposClientesYProveedores.domicilio], cliente[(int)eCamposClientesYProveedores.pais] };
                        str = buildStr(sArray, 0, 1);
                        this.Direccion = str;
                        this.IsDirVisible = str.Length > 0;

                        str = buildStr(cliente, (int)eCamposClientesYProveedores.contacto, (int)eCamposClientesYProveedores.emailcontacto);
                        this.Contacto = str;
                        this.IsContactoVisible = str.Length > 0;
                    }
                    else
                        showInvalidMessage("Atención", "El cliente no tiene datos", "warning.png");
                }
                else
                    showInvalidMessage("Error", "Los datos no son correctos", "error.png");
            });
        }
        /// <summary>
        /// Método que recoge el id pasado por el control y consulta en el servidor si existe una empresa
        /// con el id que coincida, en caso de que así sea se rellenan las propiedades pertinentes
        /// y el control dependiente de ellas se repinta automáticamente.
        /// </summary>
        /// <param name="id">Id de identificación de la empresa</param>
        public void readEmpresa(string id)
        {
            try
            {
                BrickControlService.Begin("ReadEmpresaBCtlDataByFilter", new EventHandler<WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readEmpresaBCtlCallback), null, new object[] { id, -1 });
            }
            catch (Exception e)
            { showInvalidMessage("Error", e.Message, "error.png"); }
        }
        /// <summary>
        /// Método asíncrono que toma los resultados devueltos por la consulta al servidor,
        /// si se ha producido alguna excepción esta se guarda y se muestra al usuario con
        /// la función translate y todas las determinación por defecto, sino cogemos el
        /// array resultado y lo convertimos a objetos para poder rellenar las propiedades,
        /// para poder ver sólo los datos que se obtengan y no el resto, ponemos su visibilidad
        /// a false en caso de que no hay resultado.
        /// </summary>
        /// <param name="sender">Resultado de la operación.</param>
        /// <param name="ea">Resultado de la operación con el formato pasado por el servidor.</param>
        private void readEmpresaBCtlCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs ea)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(ea.ReturnValue is Exception))
                {
                    string[][] result = (ea.LoadResult<string[][]>());
                    if (result.Length != 0)
                    {
                        String[] empresa = result[0];
                        String str = empresa[(int)eCamposEmpresas.nombre];
                        this.Nombre = str;
                        this.IsNomVisible = str.Length > 0;

                        str = string.Empty;
                        if (string.IsNullOrEmpty(str))
                        {
                            this.Foto = new System.Uri(@"/SolnoRen;component/Imagenes/Menu/folders.png", System.UriKind.Relative);
                        }
                        else
                        {
                            this.Foto = new System.Uri(@"/SolnoRen;component/Imagenes/Empresas/" + str, System.UriKind.Relative);
                        }

                        str = buildStr(empresa, (int)eCamposEmpresas.telefono, (int)eCamposEmpresas.email);
                        this.Telefono = str;
                        this.IsTelVisible = str.Length > 0;

                        str = buildStr(empresa, (int)eCamposEmpresas.poblacion, (int)eCamposEmpresas.provincia);
                        this.Poblacion = str;
                        this.IsPobVisible = str.Length > 0;

                        string[] sArray = { empresa[(int)eCamposEmpresas.domicilio], empresa[(int)eCamposEmpresas.pais] };
                        str = buildStr(sArray, 0, 1);
                        this.Direccion = str;
                        this.IsDirVisible = str.Length > 0;

                        str = empresa[(int)eCamposEmpresas.cif];
                        this.Cif_Dni = str;
                        this.IsDniCifVisible = str.Length > 0;
                    }
                    else
                        showInvalidMessage("Atención", "La empresa no tiene datos", "warning.png");
                }
                else
                    showInvalidMessage("Error", "Los datos no son correctos", "error.png");
            });
        }
        /// <summary>
        /// Método que recoge el id pasado por el control y consulta en el servidor si existe un proveedor
        /// con el id que coincida, en caso de que así sea se rellenan las propiedades pertinentes
        /// y el control dependiente de ellas se repinta automáticamente.
        /// </summary>
        /// <param name="id">Id de identificación del proveedor</param>
        public void readProveedor(string id)
        {
            try
            {
                BrickControlService.Begin("ReadProveedorBCtlDataByFilter", new EventHandler<WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readProveedorBCtlCallback), null, new object[] { id, -1 });      
            }
            catch (Exception e)
            { showInvalidMessage("Error", e.Message, "error.png"); }
        }
        /// <summary>
        /// Método asíncrono que toma los resultados devueltos por la consulta al servidor,
        /// si se ha producido alguna excepción esta se guarda y se muestra al usuario con
        /// la función translate y todas las determinación por defecto, sino cogemos el
        /// array resultado y lo convertimos a objetos para poder rellenar las propiedades,
        /// para poder ver sólo los datos que se obtengan y no el resto, ponemos su visibilidad
        /// a false en caso de que no hay resultado.
        /// </summary>
        /// <param name="sender">Resultado de la operación.</param>
        /// <param name="ea">Resultado de la operación con el formato pasado por el servidor.</param>
        private void readProveedorBCtlCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs ea)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(ea.ReturnValue is Exception))
                {
                    string[][] result = (ea.LoadResult<string[][]>());
                    if (result.Length != 0)
                    {
                        String[] proveedor = result[0];
                        String str;
                        str = proveedor[(int)eCamposClientesYProveedores.apellido1] + " " + proveedor[(int)eCamposClientesYProveedores.apellido2] + ", " + proveedor[(int)eCamposClientesYProveedores.nombre];
                        this.Nombre = str;
                        this.IsNomVisible = str.Length > 0;

                        str = string.Empty;
                        if (string.IsNullOrEmpty(str))
                        {
                            this.Foto = new System.Uri(@"/SolnoRen;component/Imagenes/Menu/usuarios.png", System.UriKind.Relative);
                        }
                        else
                        {
                            this.Foto = new System.Uri(@"/SolnoRen;component/Imagenes/Proveedores/" + str, System.UriKind.Relative);
                        }

                        str = buildStr(proveedor, (int)eCamposClientesYProveedores.telefono, (int)eCamposClientesYProveedores.email);
                        this.Telefono = str;
                        this.IsTelVisible = str.Length > 0;

                        str = buildStr(proveedor, (int)eCamposClientesYProveedores.poblacion, (int)eCamposClientesYProveedores.provincia);
                        this.Poblacion = str;
                        this.IsPobVisible = str.Length > 0;

                        string[] sArray = { proveedor[(int)eCamposClientesYProveedores.domicilio], proveedor[(int)eCamposClientesYProveedores.pais] };
                        str = buildStr(sArray, 0, 1);
                        this.Direccion = str;
                        this.IsDirVisible = str.Length > 0;

                        str = buildStr(proveedor, (int)eCamposClientesYProveedores.contacto, (int)eCamposClientesYProveedores.emailcontacto);
                        this.Contacto = str;
                        this.IsContactoVisible = str.Length > 0;
                    }
                    else
                        showInvalidMessage("Atención", "El proveedor no tiene datos", "warning.png");
                }
                else
                    showInvalidMessage("Error", "Los datos no son correctos", "error.png");
            });
        }
        /// <summary>
        /// Método que recoge el id pasado por el control y consulta en el servidor si existe un trabajador
        /// con el id que coincida, en caso de que así sea se rellenan las propiedades pertinentes
        /// y el control dependiente de ellas se repinta automáticamente.
        /// </summary>
        /// <param name="id">Id de identificación del trabajador</param>
        public void readTrabajador(string id)
        {
            try
            {
                BrickControlService.Begin("ReadParteTrabajadorDataByFilter", new EventHandler<WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readPartesTrabajadorBCtlCallback), null, new object[] { id, -1 });
            }
            catch (Exception e)
            { showInvalidMessage("Error", e.Message, "error.png"); }
        }
        /// <summary>
        /// Método asíncrono que toma los resultados devueltos por la consulta al servidor,
        /// si se ha producido alguna excepción esta se guarda y se muestra al usuario con
        /// la función translate y todas las determinación por defecto, sino cogemos el
        /// array resultado y lo convertimos a objetos para poder rellenar las propiedades,
        /// para poder ver sólo los datos que se obtengan y no el resto, ponemos su visibilidad
        /// a false en caso de que no hay resultado.
        /// </summary>
        /// <param name="sender">Resultado de la operación.</param>
        /// <param name="ea">Resultado de la operación con el formato pasado por el servidor.</param>
        private void readPartesTrabajadorBCtlCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs ea)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(ea.ReturnValue is Exception))
                {
                    string[][] result = (ea.LoadResult<string[][]>());
                    if (result.Length != 0)
                    {
                        String[] trabajador = result[0];
                        String str;
                        str = trabajador[(int)eCamposTrabajadores.apellido1] + " " + trabajador[(int)eCamposTrabajadores.apellido2] + ", " + trabajador[(int)eCamposTrabajadores.nombre];
                        this.Nombre = str;
                        this.IsNomVisible = str.Length > 0;

                        str = string.Empty;
                        if (string.IsNullOrEmpty(str))
                        {
                            this.Foto = new System.Uri(@"/SolnoRen;component/Imagenes/Projects/Projects.png", System.UriKind.Relative);
                        }
                        else
                        {
                            this.Foto = new System.Uri(@"/SolnoRen;component/Imagenes/Trabajadores/" + str, System.UriKind.Relative);
                        }

                        str = trabajador[(int)eCamposTrabajadores.telefono];
                        this.Telefono = str;
                        this.IsTelVisible = str.Length > 0;

                        str = buildStr(trabajador, (int)eCamposTrabajadores.poblacion, (int)eCamposTrabajadores.pais);
                        this.Poblacion = str;
                        this.IsPobVisible = str.Length > 0;

                        str = buildStr(trabajador, (int)eCamposTrabajadores.empresa, (int)eCamposTrabajadores.categoria);
                        this.Empresa = str;
                        this.IsEmpresaVisible = str.Length > 0;

                        str = trabajador[(int)eCamposTrabajadores.dni];
                        this.Cif_Dni = str;
                        this.IsDniCifVisible = str.Length > 0;
                    }
                    else
                        showInvalidMessage("Atención", "El trabajador no tiene datos", "warning.png");
                }
                else
                    showInvalidMessage("Error", "Los datos no son correctos", "error.png");
            });
        }
        /// <summary>
        /// Método que recoge el id pasado por el control y consulta en el servidor si existe una obra
        /// con el id que coincida, en caso de que así sea se rellenan las propiedades pertinentes
        /// y el control dependiente de ellas se repinta automáticamente.
        /// </summary>
        /// <param name="id">Id de identificación de la obra</param>
        public void readObra(string id)
        {
            try
            {
                BrickControlService.Begin("ReadObrasBCtlDataByFilter", new EventHandler<WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readObraBCtlCallback), null, new object[] { id, -1 });
            }
            catch (Exception e)
            { showInvalidMessage("Error", e.Message, "error.png"); }
        }
        /// <summary>
        /// Método asíncrono que toma los resultados devueltos por la consulta al servidor,
        /// si se ha producido alguna excepción esta se guarda y se muestra al usuario con
        /// la función translate y todas las determinación por defecto, sino cogemos el
        /// array resultado y lo convertimos a objetos para poder rellenar las propiedades,
        /// para poder ver sólo los datos que se obtengan y no el resto, ponemos su visibilidad
        /// a false en caso de que no hay resultado.
        /// </summary>
        /// <param name="sender">Resultado de la operación.</param>
        /// <param name="ea">Resultado de la operación con el formato pasado por el servidor.</param>
        private void readObraBCtlCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs ea)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(ea.ReturnValue is Exception))
                {
                    string[][] result = (ea.LoadResult<string[][]>());
                    if (result.Length != 0)
                    {
                        String[] obra = result[0];
                        String str;
                        str = obra[(int)eCamposObras.nombre];
                        this.Nombre = str;
                        this.IsNomVisible = str.Length > 0;

                        str = string.Empty;
                        if (string.IsNullOrEmpty(str))
                        {
                            this.Foto = new System.Uri(@"/SolnoRen;component/Imagenes/Menu/work.png", System.UriKind.Relative);
                        }
                        else
                        {
                            this.Foto = new System.Uri(@"/SolnoRen;component/Imagenes/Obras/" + str, System.UriKind.Relative);
                        }

                        str = buildStr(obra, (int)eCamposObras.telefono, (int)eCamposObras.email);
                        this.Telefono = str;
                        this.IsTelVisible = str.Length > 0;

                        str = buildStr(obra, (int)eCamposObras.poblacion, (int)eCamposObras.provincia);
                        this.Poblacion = str;
                        this.IsPobVisible = str.Length > 0;

                        string[] sArray = { obra[(int)eCamposObras.domicilio], obra[(int)eCamposObras.pais] };
                        str = buildStr(sArray, 0, 1);
                        this.Direccion = str;
                        this.IsDirVisible = str.Length > 0;
                        
                        sArray = new String[] { obra[(int)eCamposObras.empresa], obra[(int)eCamposObras.encargado] };
                        str = buildStr(sArray, 0, 1);
                        this.Contacto = str;
                        this.IsContactoVisible = str.Length > 0;
                    }
                    else
                        showInvalidMessage("Atención", "La obra no tiene datos", "warning.png");
                }
                else
                    showInvalidMessage("Error", "Los datos no son correctos", "error.png");
            });
        }

        /// <summary>
        /// Método al que se llama en caso de que en alguno de los method invoke se haya producido
        /// una excepción y queramos mostraro con la función translate en la etiqueta de error.
        /// </summary>
        /// <param name="cabezal">Texto que queremos mostrar en el título de la etiqueta.</param>
        /// <param name="texto">Texto que queremos mostrar en el label del telefono.</param>
        /// <param name="img">Imagen que queremos mostrar.</param>
        private void showInvalidMessage(string cabezal,String texto,String img)
        {
            this.Nombre = cabezal; this.IsNomVisible = true;
            this.Telefono = texto; this.IsTelVisible = true;
            this.Foto = new System.Uri(@"/SolnoRen;component/Imagenes/General/" + img, System.UriKind.Relative);
        }
        /// <summary>
        /// Método que construye un array de Strings y lo devuelve en forma de cadena separando las palabras
        /// por ,, incluyéndose en ese separador los espacios vacíos.
        /// </summary>
        /// <param name="array">Array que queremos convertir a cadena.</param>
        /// <param name="start">Posición en la que queremos que empiece a recorrer el array.</param>
        /// <param name="end">Posición en la que queremos que acabe de recorrer el array.</param>
        /// <returns></returns>
        private String buildStr(String[] array,int start,int end)
        {
            String str = string.Empty;
            
            for (int i = start; i <= end; i++)
            {
                if (!String.IsNullOrEmpty(array[i]) && array[i] != " " && i < end)
                    str += array[i] + ", "; 

                if (i == end)
                {
                    if (!String.IsNullOrEmpty(str) && (String.IsNullOrEmpty(array[i]) || array[i] == " "))
                        str = str.Remove(str.Length - 2);
                    else
                        str += array[i]; 
                }
            }

            if (str == " ")
                str = string.Empty;
            return str;
        }
    }
}
