/*
 * Holds a small lookup entry with a numeric id, a name and an active flag, serialized as id, name
 * and active. Setters record a change only when the value differs, and the id setter also sets
 * IsKeyChanged.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.Almacenes
{
public class PedidoDeCompraEmbalajeTipo : BusinessObject 
{
    private Int32 idPedidoTipo;
    private String nombre;
    private Boolean activo;

	public PedidoDeCompraEmbalajeTipo()
	{		
        idPedidoTipo = 0;
        nombre = String.Empty;
        // New entries start active.
        activo = true;
	}
	
	public PedidoDeCompraEmbalajeTipo(Int32 idPedidoTipo, String nombre, Boolean activo)
	{
        this.idPedidoTipo = idPedidoTipo;
        this.nombre = nombre;
        this.activo = activo;
	}
	
	[DataMember(Name = "id", Order = 10)]
	public Int32 Codigo { 
    	get{ 
		return idPedidoTipo; 
    	} 
    	set{ 
          if (idPedidoTipo!=value)
          {
              idPedidoTipo=value;
              IsKeyChanged = true;
              // The change is reported under the property name Codigo, not the field name
              // idPedidoTipo.
              ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
          }           
       } 
    }
	
	[DataMember(Name = "name", Order = 20)]
	public String Nombre { 
    	get{ 
		return nombre; 
    	} 
    	set{ 
          if (nombre!=value)
          {
              nombre=value;
              ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
          }           
       } 
    }
	
	[DataMember(Name = "active", Order = 30)]
	public Boolean Activo { 
    	get{ 
		return activo; 
    	} 
    	set{ 
          if (activo!=value)
          {
              activo=value;
              ChangePersistenceState(PersistenceStateEnum.Modified, "Activo");
          }           
       } 
    } 
	
  /// <summary>
  /// Copies fields directly and bypasses the setters, so no change is recorded. An argument of any
  /// other type makes the cast throw.
  /// </summary>
  public override void Copy(BusinessObject objBO)
  {
  	PedidoDeCompraEmbalajeTipo source = (PedidoDeCompraEmbalajeTipo)(objBO);

		this.idPedidoTipo = source.idPedidoTipo;
		this.nombre = source.nombre;
		this.activo = source.activo;
  }	
}
}
