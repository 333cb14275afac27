/*
 * Records one payment day for a client; both Codigo and DiaPago form the key, so a client with
 * several days has one object per day. Each setter reports Modified only on a real change and also
 * sets IsKeyChanged.
 */
using System;
using System.ServiceModel;
using EvilAttributes;
using Zalvovex.Renrerix.Core;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Terceros
{
    [DataContract]
    public class ClientePago : BusinessObject
    {
        private Int32 codigo;
        private Int32 diaPago;
#region Constructores
        public ClientePago()
        {
            codigo = 0;
            diaPago = 0;
        }

        // Pueden utilizarse para testing
        public ClientePago(Int32 codigo, Int32 diaPago)
        {
            // Assigns fields directly, so no Modified state or IsKeyChanged results.
            this.codigo = codigo;
            this.diaPago = diaPago;
        }
#endregion
#region Atributos
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public Int32 Codigo
        {
            get { return codigo; }
            set
            {
                if (codigo != value)
                {
                    codigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Codigo");
                }
            }
        }
        /// <summary>
        /// Second key part: changing the day sets IsKeyChanged as well as reporting Modified.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(2, "El largo no puede superar 2 dígitos.")]
        public Int32 DiaPago
        {
            get { return diaPago; }
            set
            {
                if (diaPago != value)
                {
                    diaPago = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"DiaPago");
                }
            }
        }
#endregion

#region Métodos Generados
        public override Boolean Equals(Object obj)
        {
            // Equal only when both client and day match, e.g. (3, 15) equals (3, 15) but not (3,
            // 30).
            return (obj is ClientePago && this.codigo.Equals(((ClientePago)obj).Codigo) && this.diaPago.Equals(((ClientePago)obj).DiaPago));
        }

        public override Int32 GetHashCode()
        {
            // E.g. (3, 15) hashes to "3".GetHashCode() + "15".GetHashCode().
            return this.codigo.ToString().GetHashCode() + this.diaPago.ToString().GetHashCode();
        }

        public ClientePago Clone()
        {
            return (ClientePago)GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // Copies both key values through the setters; the cast throws InvalidCastException for
            // another BusinessObject type.
            ClientePago source = (ClientePago)objBO;
            this.Codigo = source.Codigo;
            this.DiaPago = source.DiaPago;
        }

        public override Boolean IsValid()
        {
            CleanExternalErrors();
            // Clears external errors, then returns the base validation result.
            return base.IsValid();
        }
#endregion

    }
}
