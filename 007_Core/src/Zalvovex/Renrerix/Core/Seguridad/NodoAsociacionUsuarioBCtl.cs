/*
 * Links one UsuarioBCtl to exactly one other object, which may be a RolBCtl, an EmpresaBCtl or an
 * ObraBCtl, chosen by the TipoAsociacionUser value in eTipoAsociacion. Each constructor first
 * resets everything through inicializar and then fills in the user, the one associated object and
 * its code. TipoNodo then decides which code CodAsociado, Descripcion and CodigoYDescripcion work
 * with, and which code GetHashCode adds to the user code. Equals trusts that hash, and Copy
 * rebuilds only the associated object that matches the node type while keeping a shared reference
 * to the user.
 */
namespace Zalvovex.Renrerix.Core.Seguridad 
{
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using Zalvovex.Renrerix.Utils;
    


/// <summary>
/// Define la relación de los usuarios.
/// </summary>
[DataContract]
public class NodoAsociacionUsuarioBCtl : BusinessObject
{
    public const string CTE_SEPARADOR = "&";
    #region Miembros
    /// <summary>
    /// The user object itself; Copy shares this reference instead of copying it, and CodUsuario
    /// reads its code live.
    /// </summary>
    private UsuarioBCtl usuario;
    private Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraBCtl obra;
    private RolBCtl rol;
    private Zalvovex.Renrerix.Core.Comunes.EmpresaBCtl empresa;
    /// <summary>
    /// Selects which of rol, empresa or obra the node represents; starts as NoAsignado, and then
    /// the hash is 0 and the associated code and descriptions are empty.
    /// </summary>
    private TipoAsociacionUser eTipoAsociacion;
    /// <summary>
    /// Holds "TRUE" or "FALSE" when built from a role, and empty otherwise.
    /// </summary>
    private string rolPredeterminado;
    private string codigoYDescripcion;
    #endregion

    public void inicializar()
    {
        // Every constructor calls this first, so all three associated objects and the user exist
        // and are empty before a specific constructor overwrites the one it receives.
        usuario = new UsuarioBCtl();
        empresa = new Zalvovex.Renrerix.Core.Comunes.EmpresaBCtl();
        obra = new Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraBCtl();
        rol = new RolBCtl();
        this.codigoUsuario = string.Empty;
        this.codigoEmpresa = string.Empty;
        this.codigoObra = string.Empty;
        this.codigoRol = string.Empty;
        this.rolPredeterminado = string.Empty;
        this.descripcionEmpresa = string.Empty;
        this.descripcionObra = string.Empty;
        this.descripcionRol = string.Empty;
        this.eTipoAsociacion = TipoAsociacionUser.NoAsignado;
        this.codigoYDescripcion = string.Empty;
    }

    #region Miembros privados para Service Reference
    /// <summary>
    /// These initializers already run before any constructor body; inicializar assigns the same
    /// empty values again.
    /// </summary>
    private string codigoUsuario = string.Empty;
    private string codigoEmpresa = string.Empty;
    private string codigoObra = string.Empty;
    private string codigoRol = string.Empty;
    private string descripcionEmpresa = string.Empty;
    private string descripcionObra = string.Empty;
    private string descripcionRol = string.Empty;
    #endregion

    #region constructores
    /// <summary>
    /// Constructor de la clase.
    /// </summary>
    public NodoAsociacionUsuarioBCtl()
    {
        // Inicializa opbjetos.
        inicializar();
    }

    /// <summary>
    /// Constructor de la clase.
    /// </summary>
    /// <param name="usuario">Datos del usuario</param>
    /// <param name="rol">Datos del rol</param>
    public NodoAsociacionUsuarioBCtl(UsuarioBCtl usuario, RolBCtl rol)
    {
        // Inicializa opbjetos.
        inicializar();
        this.usuario = usuario;
        this.rol = rol;
        // Reading rol.Codigo throws NullReferenceException when rol is null; codigoUsuario stays
        // empty, because CodUsuario reads usuario.Codigo directly.
        this.codigoRol = rol.Codigo;
        // The comparison is exact: "S" gives "TRUE", while "N", "s" or null give "FALSE".
        if (rol.Predeterminado == "S")
        {
            this.rolPredeterminado = "TRUE";
        }
        else
        {
            this.rolPredeterminado = "FALSE";
        }
        this.eTipoAsociacion = TipoAsociacionUser.Rol;
    }

    /// <summary>
    /// Constructor de la clase.
    /// </summary>
    /// <param name="usuario">Datos del usuario</param>
    /// <param name="empresa">Datos de la empresa</param>
    public NodoAsociacionUsuarioBCtl(UsuarioBCtl usuario, Zalvovex.Renrerix.Core.Comunes.EmpresaBCtl empresa)
    {
        // Inicializa opbjetos.
        inicializar();
        this.usuario = usuario;
        this.empresa = empresa;
        // The company code is cached under CodigoEmpresa so that CodAsociado and GetHashCode can
        // read it by node type.
        this.codigoEmpresa = empresa.CodEmpresa;
        this.eTipoAsociacion = TipoAsociacionUser.Empresa;
    }

    /// <summary>
    /// Constructor de la clase.
    /// </summary>
    /// <param name="usuario">Datos del usuario</param>
    /// <param name="obra">Datos de la Obra</param>
    public NodoAsociacionUsuarioBCtl(UsuarioBCtl usuario, Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraBCtl obra)
    {
        // Inicializa opbjetos.
        inicializar();
        this.usuario = usuario;
        this.obra = obra;
        this.codigoObra = obra.Codigo;
        this.eTipoAsociacion = TipoAsociacionUser.Obra;
    }

    /// <summary>
    /// Redefinición del método.
    /// </summary>
    /// <param name="obj">Obtjeto a comparar.</param>
    /// <returns>Booleando con el resultado de la comparación.</returns>
    public override bool Equals(object obj)
    {
        bool iBoResultado = false;

        if (obj is NodoAsociacionUsuarioBCtl)
        {
            // Equality means the same node type and the same value from GetHashCode, so it rests
            // entirely on the user code plus the associated code; two NoAsignado nodes both hash
            // to 0.
            if ((this.TipoNodo == ((NodoAsociacionUsuarioBCtl)obj).TipoNodo) && 
                (this.GetHashCode() == obj.GetHashCode()))
            {
                return true;
            }
        }
        return iBoResultado;
    }

    /// <summary>
    /// Redefinición del método.
    /// </summary>
    /// <returns>Un entero con resultado de la comparación.</returns>
    public override int GetHashCode()
    {
        int iIntHashCode = 0;
        // The hashes of the user code and the associated code are added, and int addition wraps on
        // overflow by default; NoAsignado keeps the initial 0.
        switch (this.eTipoAsociacion)
        {
            case TipoAsociacionUser.Rol:
                iIntHashCode = CodUsuario.GetHashCode() + this.CodigoRol.GetHashCode();
                break;
            case TipoAsociacionUser.Empresa:
                iIntHashCode = CodUsuario.GetHashCode() + this.CodigoEmpresa.GetHashCode();
                break;
            case TipoAsociacionUser.Obra:
                iIntHashCode = CodUsuario.GetHashCode() + this.CodigoObra.GetHashCode();
                break;
        }
        return iIntHashCode;
    }

    /// <summary>
    /// Obtiene un clon del actual.
    /// </summary>
    /// <returns>El Bo clonado.</returns>
    public NodoAsociacionUsuarioBCtl Clone()
    {
        return (NodoAsociacionUsuarioBCtl)this.GetClone();
    }

    /// <summary>
    /// Copia de objetos.
    /// </summary>
    /// <param name="objBO">Objeto de negocio origen</param>
    public override void Copy(BusinessObject objBO)
    {
        // The cast throws InvalidCastException for any other BusinessObject type.
        NodoAsociacionUsuarioBCtl asocUser = (NodoAsociacionUsuarioBCtl)objBO;
        this.eTipoAsociacion = asocUser.TipoNodo;
        // The user reference is shared, so a later change to the user through either node shows up
        // in both.
        this.usuario = asocUser.UsuarioBCtl;
        this.codigoUsuario = asocUser.codigoUsuario;
        this.codigoEmpresa = asocUser.codigoEmpresa;
        this.codigoObra = asocUser.codigoObra;
        this.codigoRol = asocUser.codigoRol;
        this.rolPredeterminado = asocUser.rolPredeterminado;
        // Only the object that matches the copied type is rebuilt and copied; the other two keep
        // whatever this node held before.
        switch (this.eTipoAsociacion)
        {
            case TipoAsociacionUser.Rol:
                this.rol = new RolBCtl();
                this.rol.Copy(asocUser.RolBCtl);
                break;
            case TipoAsociacionUser.Empresa:
                this.empresa = new Zalvovex.Renrerix.Core.Comunes.EmpresaBCtl();
                this.empresa.Copy(asocUser.EmpresaBCtl);
                break;
            case TipoAsociacionUser.Obra:
                this.obra = new Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraBCtl();
                this.obra.Copy(asocUser.ObraBCtl);
                break;
        }
    }
    #endregion

    #region Propiedades Usuario BusinessObject server
    [DataMember]
    public TipoAsociacionUser TipoNodo
    {
        get
        {
            return this.eTipoAsociacion;
        }
        set
        {
            // Changing the type does not move any codes; it only switches which stored code
            // CodAsociado, Descripcion and GetHashCode use.
            if (this.eTipoAsociacion != value)
            {
                this.eTipoAsociacion = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoNodo");
            }
        }
    }

    /// <summary>
    /// Obtiene o establece un objeto Obra
    /// </summary>
    [DataMember]
    public Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraBCtl ObraBCtl
    {
        get
        {
            return this.obra;
        }

        set
        {
            if (this.obra != value)
            {
                this.obra = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObraBCtl");
            }
        }
    }

    /// <summary>
    /// Obtiene o establece un objeto Rol
    /// </summary>
    [DataMember]
    public RolBCtl RolBCtl
    {
        get
        {
            return this.rol;
        }

        set
        {
            if (this.rol != value)
            {
                this.rol = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "RolBCtl");
            }
        }
    }

    /// <summary>
    /// Obtiene o establece un objeto Usuario.
    /// </summary>
    [DataMember]
    public UsuarioBCtl UsuarioBCtl
    {
        get
        {
            return this.usuario;
        }
        set
        {
            if (this.usuario != value)
            {
                this.usuario = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "UsuarioBCtl");
            }
        }
    }

    /// <summary>
    /// Obtiene o establece un objeto Empresa.
    /// </summary>
    [DataMember]
    public Zalvovex.Renrerix.Core.Comunes.EmpresaBCtl EmpresaBCtl
    {
        get
        {
            return this.empresa;
        }

        set
        {
            if (this.empresa != value)
            {
                this.empresa = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "EmpresaBCtl");
            }
        }
    }

    /// <summary>
    /// Obtiene o establece el código del usuario.
    /// </summary>
    [EvilAttributes.ValidateRequired("Campo obligatorio.")]
    [EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
    [DataMember]
    public string CodUsuario
    {
        get
        {
            // The getter reads the user object, not codigoUsuario; without a user it gives empty.
            if (usuario != null)
            {
                return usuario.Codigo;
            }
            return string.Empty;
        }
        set
        {
            if (this.codigoUsuario != value)
            {
                // Without a user the assignment is silently dropped and codigoUsuario is not
                // updated either.
                if (usuario != null)
                {
                    codigoUsuario = value;
                    // Pushing the code into the user runs the Codigo setter, which marks the user
                    // itself as key-changed and modified.
                    usuario.Codigo = this.codigoUsuario;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodUsuario");
                }
            }
        }
    }

    /// <summary>
    /// Obtiene o establece el código del elemento asociado.
    /// </summary>
    [EvilAttributes.ValidateRequired("Campo obligatorio.")]
    [EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
    [DataMember]
    public string CodAsociado
    {
        get
        {
            string sCodAsis = string.Empty;
            // Returns the cached code that matches the node type; NoAsignado gives empty, and its
            // setter changes nothing.
            switch (this.TipoNodo)
            {
                case TipoAsociacionUser.Empresa:
                    sCodAsis = this.CodigoEmpresa;
                    break;
                case TipoAsociacionUser.Obra:
                    sCodAsis = this.CodigoObra;
                    break;
                case TipoAsociacionUser.Rol:
                    sCodAsis = this.CodigoRol;
                    break;
            }
            return sCodAsis;
        }
        set
        {
            switch (this.TipoNodo)
            {
                case TipoAsociacionUser.Empresa:
                    if (this.CodigoEmpresa != value)
                    {
                        if (this.empresa != null)
                        {
                            // The CodigoEmpresa setter already raises IsKeyChanged and reports
                            // "CodigoEmpresa"; the lines after it push the code into the object
                            // and report "CodAsociado" as a second change.
                            this.CodigoEmpresa = value;
                            this.empresa.CodEmpresa = this.CodigoEmpresa;
                            this.IsKeyChanged = true;
                            this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodAsociado");
                        }
                    }
                    break;
                case TipoAsociacionUser.Obra:
                    if (this.CodigoObra != value)
                    {
                        if (this.obra != null)
                        {
                            this.CodigoObra = value;
                            this.obra.Codigo = this.CodigoObra;
                            this.IsKeyChanged = true;
                            this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodAsociado");
                        }
                    }
                    break;
                case TipoAsociacionUser.Rol:
                    if (this.CodigoRol != value)
                    {
                        if (this.rol != null)
                        {
                            this.CodigoRol = value;
                            this.rol.Codigo = this.CodigoRol;
                            this.IsKeyChanged = true;
                            this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodAsociado");
                        }
                    }
                    break;
            }
        }
    }


    [DataMember]
    public string CodigoObra
    {
        get
        {
            return this.codigoObra;
        }

        set
        {
            if (this.codigoObra != value)
            {
                this.codigoObra = value;
                this.IsKeyChanged = true;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoObra");
            }
        }
    }

    [DataMember]
    public string CodigoEmpresa
    {
        get
        {
            return this.codigoEmpresa;
        }

        set
        {
            if (this.codigoEmpresa != value)
            {
                this.codigoEmpresa = value;
                this.IsKeyChanged = true;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoEmpresa");
            }
        }
    }

    [DataMember]
    public string CodigoRol
    {
        get
        {
            return this.codigoRol;
        }

        set
        {
            if (this.codigoRol != value)
            {
                this.codigoRol = value;
                this.IsKeyChanged = true;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoRol");
            }
        }
    }

    /// <summary>
    /// Obtiene o establece si el rol es el predeterminado.
    /// </summary>
    public string Predeterminado
    {
        // This property has no DataMember, so data-contract serialization leaves it out.
        get
        {
            return this.rolPredeterminado;
        }
        set
        {
            if (this.rolPredeterminado != value)
            {
                this.rolPredeterminado = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "Predeterminado");
            }
        }
    }

    /// <summary>
    /// Obtiene o establece la descripción del elemento asociado.
    /// </summary>
    [DataMember]
    public string Descripcion
    {
        get
        {
            // Descriptions are read live from the associated object, not from the cached
            // description fields.
            string iSDescripcion = string.Empty;
            switch (this.TipoNodo)
            {
                case TipoAsociacionUser.Empresa:
                    if (empresa != null)
                    {
                        iSDescripcion = empresa.Denominacion;
                    }
                    else
                    {
                        iSDescripcion = string.Empty;
                    }
                    break;
                case TipoAsociacionUser.Obra:
                    if (obra != null)
                    {
                        iSDescripcion = obra.Descripcion;
                    }
                    else
                    {
                        iSDescripcion = string.Empty;
                    }
                    break;
                case TipoAsociacionUser.Rol:
                    if (rol != null)
                    {
                        iSDescripcion = rol.Denominacion;
                    }
                    else
                    {
                        iSDescripcion = string.Empty;
                    }
                    break;
            }
            return iSDescripcion;
        }
        set
        {
            switch (this.TipoNodo)
            {
                case TipoAsociacionUser.Empresa:
                    // The comparison uses the cached field, not empresa.Denominacion; that field
                    // starts empty after construction, so any non-empty value counts as a change
                    // even if the object already holds it. The description change also raises
                    // IsKeyChanged.
                    if (descripcionEmpresa != value)
                    {
                        if (empresa != null)
                        {
                            this.descripcionEmpresa = value;
                            empresa.Denominacion = descripcionEmpresa;
                            this.IsKeyChanged = true;
                            this.ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
                        }
                    }
                    break;
                case TipoAsociacionUser.Obra:
                    if (descripcionObra != value)
                    {
                        if (obra != null)
                        {
                            this.descripcionObra = value;
                            obra.Descripcion = this.descripcionObra;
                            this.IsKeyChanged = true;
                            this.ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
                        }
                    }
                    break;
                case TipoAsociacionUser.Rol:
                    if (descripcionRol != value)
                    {
                        if (rol != null)
                        {
                            this.descripcionRol = value;
                            rol.Denominacion = this.descripcionRol;
                            this.IsKeyChanged = true;
                            this.ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Obtiene o establece la descripción y el código del elemento asociado.
    /// </summary>
    [DataMember]
    public string CodigoYDescripcion
    {
        get
        {
            string iSCodificacion = string.Empty;
            switch (this.TipoNodo)
            {
                case TipoAsociacionUser.Empresa:
                    if (empresa != null)
                    {
                        // Builds "description [code]", for example Denominacion "Central" and
                        // CodEmpresa "E01" give "Central [E01]".
                        iSCodificacion = empresa.Denominacion + " [" + empresa.CodEmpresa + "]";
                    }
                    else
                    {
                        iSCodificacion = string.Empty;
                    }
                    break;
                case TipoAsociacionUser.Obra:
                    if (obra != null)
                    {
                        iSCodificacion = obra.Descripcion + " [" + obra.Codigo + "]";
                    }
                    else
                    {
                        iSCodificacion = string.Empty;
                    }
                    break;
                case TipoAsociacionUser.Rol:
                    if (rol != null)
                    {
                        iSCodificacion = rol.Denominacion + " [" + rol.Codigo + "]";
                    }
                    else
                    {
                        iSCodificacion = string.Empty;
                    }
                    break;
            }
            // The computed text is stored in the field each time it is read, so the member holds
            // the current value when it is serialized.
            this.codigoYDescripcion = iSCodificacion;
            return this.codigoYDescripcion;
        }
        set
        {
            // The stored text lasts only until the next read, because the getter rebuilds it from
            // the associated object.
            this.codigoYDescripcion = value;
            this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoYDescripcion");
        }
    }
    #endregion
}

}
