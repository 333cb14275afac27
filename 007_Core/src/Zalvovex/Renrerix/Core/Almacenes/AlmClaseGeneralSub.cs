/*
 * Holds one subclass record under a general class in the warehouse module, identified by the pair
 * of general class id and subclass id. A setter stores a value only when it differs from the
 * current one, then reports the property name to the base BusinessObject as Modified; the two id
 * setters also raise IsKeyChanged. Equality and hashing use only the id pair. Copy goes through
 * the setters, so copying is tracked the same way as editing.
 */
using System;
using System.Runtime.Serialization;

using Zalvovex.Renrerix.Utils;

using EvilAttributes;

namespace Zalvovex.Renrerix.Core.Almacenes
{
	/// <summary>
	/// Subclases de Clases Generales - Módulo de Almacenes
	/// </summary>
    [DataContract(Name = "WarehouseGeneralClassSub")]
    public class AlmClaseGeneralSub : BusinessObject
    {
		#region Attributes
        private long idClaseGeneral;
        private long idClaseGeneralSub;
        private string nombre;
        private bool activo;
		#endregion

        #region Constructors
        public AlmClaseGeneralSub()
            : base()
        {
            idClaseGeneral = 0;
            idClaseGeneralSub = 0;
            nombre = string.Empty;
            activo = true;
        }

        /// <summary>
        /// Fields are assigned directly, so an object built this way is neither reported Modified
        /// nor flagged with IsKeyChanged.
        /// </summary>
        public AlmClaseGeneralSub(long idClaseGeneral, long idClaseGeneralSub, string nombre, bool activo)
            : base()
        {
            this.idClaseGeneral = idClaseGeneral;
            this.idClaseGeneralSub = idClaseGeneralSub;
            this.nombre = nombre;
            this.activo = activo;
        }
        #endregion

        #region Properties
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "GeneralClassId", Order = 10)]
        public long IdClaseGeneral
        {
            get { return idClaseGeneral; }
            set
            {
                // Assigning the current value again does nothing, so the persistence state moves
                // to Modified only on a real change.
                if (idClaseGeneral != value)
                {
                    idClaseGeneral = value;
                    // Both ids together form the identity that Equals and GetHashCode use, so a
                    // change here is flagged apart from ordinary edits.
                    IsKeyChanged = true;
                    ChangePersistenceState( PersistenceStateEnum.Modified, "IdClaseGeneral");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "GeneralClassSubId", Order = 20)]
        public long IdClaseGeneralSub
        {
            get { return idClaseGeneralSub; }
            set
            {
                if (idClaseGeneralSub != value)
                {
                    idClaseGeneralSub = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdClaseGeneralSub");
                }
            }
        }

        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember(Name = "Name", Order = 30)]
        public string Nombre
        {
            get { return nombre; }
            set
            {
                // String != compares by value, so setting equal text taken from another instance
                // does not mark the object Modified.
                if (nombre != value)
                {
                    nombre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
                }
            }
        }

        [DataMember(Name = "Active", Order = 40)]
        public bool Activo
        {
            get { return activo; }
            set
            {
                if (activo != value)
                {
                    activo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Activo");
                }
            }
        }
        #endregion

        #region Interface
        public override bool Equals(object obj)
	    {
        	// Nombre and Activo are ignored, so two records with the same id pair but different
        	// names compare equal.
        	if (obj is AlmClaseGeneralSub) 
            	return idClaseGeneral.Equals(((AlmClaseGeneralSub)obj).IdClaseGeneral) && idClaseGeneralSub.Equals(((AlmClaseGeneralSub)obj).IdClaseGeneralSub);
        	else
            	return false;
	    }
	    
	    public override int GetHashCode()
	    {
	        // Adds the hash codes of the ids' decimal strings, and overflow wraps silently.
	        // Addition is symmetric, so ids (1, 2) and (2, 1) hash alike, and Equals still tells
	        // them apart.
	        return idClaseGeneral.ToString().GetHashCode() + idClaseGeneralSub.ToString().GetHashCode();
	    }
	    
	    public AlmClaseGeneralSub Clone()
	    {
	        return (AlmClaseGeneralSub)this.GetClone();
	    }
	    
		public override void Copy(BusinessObject objBO)
		{
			// The cast throws InvalidCastException for any other BusinessObject type. Each value
			// then passes through its setter, so only differing fields are marked Modified, and a
			// differing id sets IsKeyChanged.
			AlmClaseGeneralSub info = (AlmClaseGeneralSub)objBO;
			IdClaseGeneral = info.IdClaseGeneral;
            IdClaseGeneralSub = info.IdClaseGeneralSub;
            Nombre = info.Nombre;
            Activo = info.Activo;
		}
        #endregion
	}
}
