/*
 * Holds one record keyed by company code, document type, correlative number and extension number,
 * plus two dates, a comment and creation fields kept as strings. Each property setter does nothing
 * when the new value equals the current one. Otherwise it stores the value and calls
 * ChangePersistenceState with Modified and the property name. The four key setters also set
 * IsKeyChanged. Both constructors and Copy write the fields directly, so they load values without
 * raising either signal.
 */
using System;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.Almacenes
{
public class PedidoDeCompraAmp : BusinessObject  
{
    /// <summary>
    /// The four fields codEmpresa, tipoDocumento, nroCorrelativo and nroAmpliacion form the key,
    /// and only their setters raise IsKeyChanged.
    /// </summary>
    private string codEmpresa;
    private string tipoDocumento;
    private int nroCorrelativo;
    private int nroAmpliacion;
    private DateTime fechaAmpliacion;
    private DateTime fechaEntregaAmpliacion;
    private string comentarioAmpliacion;
    /// <summary>
    /// fechaCreacion is a string, unlike the two DateTime fields, so it carries no date type and
    /// starts as an empty string.
    /// </summary>
    private string fechaCreacion;
    private string usuarioCreacion;

    /// <summary>
    /// Strings start empty rather than null and both dates start at DateUtil.NullValueGenexus, so a
    /// fresh object has no null strings to read.
    /// </summary>
    public PedidoDeCompraAmp()
    {
        codEmpresa=string.Empty;
        tipoDocumento=string.Empty;
        nroCorrelativo=0;
        nroAmpliacion=0;
        fechaAmpliacion=Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus;
        fechaEntregaAmpliacion=Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus;
        comentarioAmpliacion=string.Empty;
        fechaCreacion=string.Empty;
        usuarioCreacion=string.Empty;
    }

    /// <summary>
    /// Assigns straight to the fields and bypasses the setters, so an object built here has no
    /// change recorded, and null strings are stored as given.
    /// </summary>
    public PedidoDeCompraAmp (string codEmpresa, string tipoDocumento, int nroCorrelativo, int nroAmpliacion, DateTime fechaAmpliacion, DateTime fechaEntregaAmpliacion, string comentarioAmpliacion, string fechaCreacion, string usuarioCreacion){
        this.codEmpresa = codEmpresa;
        this.tipoDocumento = tipoDocumento;
        this.nroCorrelativo = nroCorrelativo;
        this.nroAmpliacion = nroAmpliacion;
        this.fechaAmpliacion = fechaAmpliacion;
        this.fechaEntregaAmpliacion = fechaEntregaAmpliacion;
        this.comentarioAmpliacion = comentarioAmpliacion;
        this.fechaCreacion = fechaCreacion;
        this.usuarioCreacion = usuarioCreacion;
    }

    [ValidateRequired("Campo obligatorio.")]
    [ValidateMaxLength(10,"El largo no puede superar 10 dígitos.")]
    [System.Runtime.Serialization.DataMember]
    public int NroAmpliacion { 
    	get{ 
		return nroAmpliacion; 
    	} 
    	set{ 
          // Comparing first means that setting the same value, for example 3 over 3, records
          // nothing, while a real change such as 3 to 4 flags the key and marks the property
          // Modified.
          if (nroAmpliacion!=value)
          {
              nroAmpliacion=value;
              IsKeyChanged = true;
              ChangePersistenceState(PersistenceStateEnum.Modified, "NroAmpliacion");
          }           
       } 
    }

    [ValidateRequired("Campo obligatorio.")]
    [ValidateMaxLength(10,"El largo no puede superar 10 caracteres.")]
    [ValidateNotBlankString("El Código no puede quedar en blanco.")]
    [System.Runtime.Serialization.DataMember]
    public string CodEmpresa { 
    	get{ 
		return codEmpresa; 
    	} 
    	set{ 
          // String != is an ordinal comparison, so a change of letter case only, such as abc to
          // ABC, still counts as a change.
          if (codEmpresa!=value)
          {
              codEmpresa=value;
              IsKeyChanged = true;
              ChangePersistenceState(PersistenceStateEnum.Modified, "CodEmpresa");
          }           
       } 
    }

    [ValidateRequired("Campo obligatorio.")]
    [ValidateMaxLength(1,"El largo no puede superar 1 caracteres.")]
    [ValidateNotBlankString("El Código no puede quedar en blanco.")]
    [System.Runtime.Serialization.DataMember]
    public string TipoDocumento { 
    	get{ 
		return tipoDocumento; 
    	} 
    	set{ 
          if (tipoDocumento!=value)
          {
              tipoDocumento=value;
              IsKeyChanged = true;
              ChangePersistenceState(PersistenceStateEnum.Modified, "TipoDocumento");
          }           
       } 
    }

    [ValidateRequired("Campo obligatorio.")]
    [ValidateMaxLength(10,"El largo no puede superar 10 dígitos.")]
    [System.Runtime.Serialization.DataMember]
    public int NroCorrelativo { 
    	get{ 
		return nroCorrelativo; 
    	} 
    	set{ 
          if (nroCorrelativo!=value)
          {
              nroCorrelativo=value;
              IsKeyChanged = true;
              ChangePersistenceState(PersistenceStateEnum.Modified, "NroCorrelativo");
          }           
       } 
    }

    [System.Runtime.Serialization.DataMember]
    public DateTime FechaAmpliacion { 
    	get{ 
		return fechaAmpliacion; 
    	} 
    	set{ 
          // Non-key setters like this one only mark the property Modified and leave IsKeyChanged
          // as it was.
          if (fechaAmpliacion!=value)
          {
              fechaAmpliacion=value;
              ChangePersistenceState(PersistenceStateEnum.Modified, "FechaAmpliacion");
          }           
       } 
    }

    [System.Runtime.Serialization.DataMember]
    public DateTime FechaEntregaAmpliacion { 
    	get{ 
		return fechaEntregaAmpliacion; 
    	} 
    	set{ 
          if (fechaEntregaAmpliacion!=value)
          {
              fechaEntregaAmpliacion=value;
              ChangePersistenceState(PersistenceStateEnum.Modified, "FechaEntregaAmpliacion");
          }           
       } 
    }

    [System.Runtime.Serialization.DataMember]
    public string ComentarioAmpliacion { 
    	get{ 
		return comentarioAmpliacion; 
    	} 
    	set{ 
          if (comentarioAmpliacion!=value)
          {
              comentarioAmpliacion=value;
              ChangePersistenceState(PersistenceStateEnum.Modified, "ComentarioAmpliacion");
          }           
       } 
    }

    [System.Runtime.Serialization.DataMember]
    public string FechaCreacion { 
    	get{ 
		return fechaCreacion; 
    	} 
    	set{ 
          if (fechaCreacion!=value)
          {
              fechaCreacion=value;
              ChangePersistenceState(PersistenceStateEnum.Modified, "FechaCreacion");
          }           
       } 
    }

    [System.Runtime.Serialization.DataMember]
    public string UsuarioCreacion { 
    	get{ 
		return usuarioCreacion; 
    	} 
    	set{ 
          if (usuarioCreacion!=value)
          {
              usuarioCreacion=value;
              ChangePersistenceState(PersistenceStateEnum.Modified, "UsuarioCreacion");
          }           
       } 
    }


      /// <summary>
      /// Copies every field from objBO by direct assignment, so the setters do not run: no property
      /// is marked Modified and IsKeyChanged is untouched even when values differ. objBO must be a
      /// PedidoDeCompraAmp, since any other type makes the cast throw InvalidCastException. A null
      /// objBO passes the cast but throws NullReferenceException at the first field read.
      /// </summary>
      public override void Copy(BusinessObject objBO)
      {
      	PedidoDeCompraAmp source = (PedidoDeCompraAmp)(objBO);

		this.codEmpresa = source.codEmpresa;
		this.tipoDocumento = source.tipoDocumento;
		this.nroCorrelativo = source.nroCorrelativo;
		this.nroAmpliacion = source.nroAmpliacion;
		this.fechaAmpliacion = source.fechaAmpliacion;
		this.fechaEntregaAmpliacion = source.fechaEntregaAmpliacion;
		this.comentarioAmpliacion = source.comentarioAmpliacion;
		this.fechaCreacion = source.fechaCreacion;
		this.usuarioCreacion = source.usuarioCreacion;
      }




}
}
