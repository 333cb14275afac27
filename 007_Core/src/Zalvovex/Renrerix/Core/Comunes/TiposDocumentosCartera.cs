/*
 * Describes one portfolio document type, identified by a numeric Id, with a description and a
 * three-letter fixed type code. Setting TipoFijo also fills TipoFijoDescr with a readable label
 * for each recognised code. Both constructors go through the TipoFijo setter, so a new instance
 * already carries that label; the default "EFE" gives the cash label. Equality and hashing use Id
 * only.
 */
using EvilAttributes;
using Zalvovex.Renrerix.Core.Comunes;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Comunes
{
    [DataContract]
    public class TiposDocumentosCartera : BusinessObject
    {
        private long id; private string descripcion; private string tipoFijo;

        public TiposDocumentosCartera()
        {
            id = 0; 
            descripcion = string.Empty;
            // Assigned through the property rather than the field so that the setter fills
            // TipoFijoDescr. Since the field starts as null, the setter also runs its
            // persistence-state call during construction.
            TipoFijo = "EFE";
        }
         
        public TiposDocumentosCartera(long id, string descripcion, string tipoFijo)
        {
            this.id = id; 
            this.descripcion = descripcion;            
            // Like the default constructor, this goes through the setter so the label is derived
            // from the code given.
            this.TipoFijo = tipoFijo;
        }
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]

        [DataMember]
        public long Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    // Id is the identity used by Equals, so changing it flags the key as changed.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Id");
                }
            }
        }

        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember]
        public string Descripcion
        {
            get { return descripcion; }
            set
            {
                if (descripcion != value)
                {
                    descripcion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
                }
            }
        }

        [ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
        [DataMember]
        public string TipoFijo
        {
            get { return tipoFijo; }
            set
            {
                if (tipoFijo != value)
                {
                    tipoFijo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoFijo");

                    // The label is refreshed only when the code actually changes. A code outside
                    // these seven cases, including null, matches no case and leaves TipoFijoDescr
                    // with its previous value.
                    switch (tipoFijo)
                    {
                        case "EFE":
                            TipoFijoDescr = "Cobro/Pago en Efectivo";
                            break;
                        case "CHE":
                            TipoFijoDescr = "Documento de Cobro/Pago vencimiento al día";
                            break;
                        case "PAG":
                            TipoFijoDescr = "Documento de Cobro/Pago vencimiento diferido";
                            break;
                        case "TRA":
                            TipoFijoDescr = "Transferencia Bancaria";
                            break;
                        case "CON":
                            TipoFijoDescr = "Documento de Cobro/Pago emitido por el Banco";
                            break;
                        case "PDO":
                            TipoFijoDescr = "Carta de Cobro/Pago emitida por el Banco";
                            break;
                        case "OTR":
                            TipoFijoDescr = "Otro Tipo";
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Filled by the TipoFijo setter, but it can also be set directly or by deserialization,
        /// and then it may not match TipoFijo.
        /// </summary>
        [DataMember]
        public string TipoFijoDescr 
        { 
            get; 
            set; 
        }

        #region Public Members: Methods
        public override bool Equals(object obj)
        {
            if (!(obj is TiposDocumentosCartera)) return false;

            return (this.id.Equals(((TiposDocumentosCartera)obj).Id));
        }

        public override int GetHashCode()
        {
            // Hashes the Id's decimal text, e.g. 42 becomes "42". This agrees with Equals, which
            // compares Id alone.
            return this.id.ToString().GetHashCode();

        }

        public TiposDocumentosCartera Clone()
        {
            return (TiposDocumentosCartera)GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            TiposDocumentosCartera cast = (TiposDocumentosCartera)objBO;
            // Copying TipoFijo through its setter recomputes TipoFijoDescr when the code differs.
            // TipoFijoDescr itself is not copied.
            this.Id = cast.Id;
            this.Descripcion = cast.Descripcion;
            this.TipoFijo = cast.TipoFijo;
        }
        #endregion Public Members: Methods
    }
}
