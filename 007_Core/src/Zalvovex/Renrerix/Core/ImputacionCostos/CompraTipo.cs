/*
 * Holds a purchase-type record made of a numeric code, a name and an active flag, as a business
 * object. Each property setter reports a real change to the base class's persistence tracking.
 * Changing the code also marks the key as changed. Copy overwrites all three fields with no
 * tracking at all.
 */
namespace Zalvovex.Renrerix.Core.ImputacionCostos
{
    using System;
    using System.Runtime.Serialization;
    using EvilAttributes;
    using NGenerics.DataStructures.General;
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Utils;
    /// <summary>
    /// Silverlight Business Object <seealso cref="CompraTipo"/>.
    /// </summary>
    public class CompraTipo : BusinessObject
    {
        // Atribute private
        private int idCompraTipo;
        private string nombre;
        private bool activo;

        // Constructors
        public CompraTipo()
        {
            // A new instance starts with code 0, an empty name and active set to true.
            this.idCompraTipo = 0;
            this.nombre = String.Empty;
            this.activo = true;
        }

        /// <summary>
        /// Stores the arguments as given, with no validation, so a null name stays null.
        /// </summary>
        public CompraTipo(int idCompraTipo, string nombre, bool activo)
        {
            this.idCompraTipo = idCompraTipo;
            this.nombre = nombre;
            this.activo = activo;
        }

        #region Propiedades

        /// <summary>
        /// Codigo tipo compra
        /// </summary>
        [DataMember(Name = "id", Order = 10)]
        public int Codigo
        {
            get 
            {
                return this.idCompraTipo;
            }
            set 
            {
                // Assigning the current value does nothing, so the object is not marked Modified
                // and IsKeyChanged keeps its previous value.
                if (this.idCompraTipo != value)
                {
                    this.idCompraTipo = value;
                    // Codigo is the only property here that flags the key as changed, which lets
                    // callers tell an identity change from an ordinary edit.
                    this.IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        /// <summary>
        /// Nombre tipo compra
        /// </summary>
        [DataMember(Name = "name", Order = 20)]
        public string Nombre
        {
            get 
            {
                return this.nombre;
            }
            set 
            {
                if (this.nombre != value)
                {
                    this.nombre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
                }
            }
        }

        /// <summary>
        /// Si/No tipo compra activo
        /// </summary>
        [DataMember(Name = "active", Order = 30)]
        public bool Activo
        {
            get 
            {
                return this.activo;
            }
            set 
            {
                if (this.activo!= value)
                {
                    this.activo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Activo");
                }
            }
        }
        #endregion


        /// <summary>
        /// Copy values from one CompraTipo to another.
        /// </summary>
        /// <param name="objBO">
        /// CompraTipo to copy from
        /// </param>
        public override void Copy(BusinessObject objBO)
        {
            //Recast passed in value to Type
            CompraTipo realObj = (CompraTipo)objBO;
            // Fields are written directly rather than through the properties, so copying neither
            // marks the object Modified nor sets IsKeyChanged. A non-CompraTipo argument throws on
            // the cast, and a null argument throws here.
            this.idCompraTipo = realObj.idCompraTipo;
            this.nombre = realObj.nombre;
            this.activo = realObj.activo;
        }

    }
}
