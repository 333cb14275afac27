/*
 * Holds one stored file with its bytes, name, description, type, expiry date, default flag and
 * size. It is keyed by company code, document type, correlative number and file number, and
 * exposed through a data contract named PurchaseFile in namespace Core with English member names.
 * Setters record a change only when the value differs, marking the property Modified, and the four
 * key setters also set IsKeyChanged. Equals and GetHashCode use just those four key values, so two
 * instances with the same key count as the same file whatever their content. Copy goes through the
 * setters, so each differing field it copies is recorded as a change.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

using EvilAttributes;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.Almacenes
{
    /// <summary>
    /// The contract Name and Namespace, together with each DataMember Name, are what serializers
    /// see. Renaming a C# property leaves the wire format unchanged, but editing these strings
    /// changes it.
    /// </summary>
    [DataContract(Name = "PurchaseFile", Namespace = "Core")]
    public class PedidoDeCompraArchivo : BusinessObject
    {
        private String codEmpresa;
        private String tipoDocumento;
        private Int64 nroCorrelativo;
        private Int64 nroArchivo;
        private String tipoArchivo;
        private String nomArchivo;
        private String descrArchivo;
        /// <summary>
        /// archivo holds the file bytes and starts null, so readers of Archivo must allow for no
        /// content.
        /// </summary>
        private Byte[] archivo;
        private Int32 idTipoArchivo;
        private DateTime fechaVencimiento;
        private Boolean porDefecto;
        private Int32 sizeKB;

        //inicializa los atributos con constantes VALOR NULO
        public PedidoDeCompraArchivo()
        {
            codEmpresa = String.Empty;
            tipoDocumento = String.Empty;
            nroCorrelativo = 0;
            nroArchivo = 0;
            tipoArchivo = String.Empty;
            nomArchivo = String.Empty;
            descrArchivo = String.Empty;
            archivo = null;
            idTipoArchivo = 0;
            // fechaVencimiento starts at DateUtil.NullValueGenexus, so code checking for an unset
            // expiry date must compare against that same value.
            fechaVencimiento = DateUtil.NullValueGenexus;
            porDefecto = false;
            sizeKB = 0;
        }

        /// <summary>
        /// Like the other constructor, this writes the fields directly, so no property is marked
        /// Modified. The byte array is kept by reference, not copied, so later edits through the
        /// caller's reference show here.
        /// </summary>
        public PedidoDeCompraArchivo(String codEmpresa, String tipoDocumento, Int64 nroCorrelativo, Int64 nroArchivo, String tipoArchivo, String nomArchivo, String descrArchivo, Byte[] archivo, Int32 idTipoArchivo, DateTime fechaVencimiento, Boolean porDefecto, Int32 sizeKB)
        {
            this.codEmpresa = codEmpresa;
            this.tipoDocumento = tipoDocumento;
            this.nroCorrelativo = nroCorrelativo;
            this.nroArchivo = nroArchivo;
            this.tipoArchivo = tipoArchivo;
            this.nomArchivo = nomArchivo;
            this.descrArchivo = descrArchivo;
            this.archivo = archivo;
            this.idTipoArchivo = idTipoArchivo;
            this.fechaVencimiento = fechaVencimiento;
            this.porDefecto = porDefecto;
            this.sizeKB = sizeKB;
        }
        
        /// <summary>
        /// DataMember Order values rise in steps of 10, from 10 here to 120 on SizeKB. This fixes
        /// member order in the serialized form and leaves room to insert members between them.
        /// </summary>
        [DataMember(Name = "CompanyId", Order = 10)]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        public String CodEmpresa
        {
            get { return codEmpresa; }
            set
            {
                if (codEmpresa != value)
                {
                    codEmpresa = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodEmpresa");
                }
            }
        }
        
        [DataMember(Name = "DocumentType", Order = 20)]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        public String TipoDocumento
        {
            get { return tipoDocumento; }
            set
            {
                if (tipoDocumento != value)
                {
                    tipoDocumento = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoDocumento");
                }
            }
        }
        
        [DataMember(Name = "CorrelativeNumber", Order = 30)]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        public Int64 NroCorrelativo
        {
            get { return nroCorrelativo; }
            set
            {
                if (nroCorrelativo != value)
                {
                    nroCorrelativo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NroCorrelativo");
                }
            }
        }
        
        [DataMember(Name = "FileNumber", Order = 40)]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        public Int64 NroArchivo
        {
            get { return nroArchivo; }
            set
            {
                if (nroArchivo != value)
                {
                    nroArchivo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NroArchivo");
                }
            }
        }
        
        [DataMember(Name = "FileType", Order = 50)]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public String TipoArchivo
        {
            get { return tipoArchivo; }
            set
            {
                if (tipoArchivo != value)
                {
                    tipoArchivo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoArchivo");
                }
            }
        }
        
        [DataMember(Name = "FileName", Order = 60)]
        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        public String NomArchivo
        {
            get { return nomArchivo; }
            set
            {
                if (nomArchivo != value)
                {
                    nomArchivo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NomArchivo");
                }
            }
        }
        
        [DataMember(Name = "FileDescription", Order = 70)]
        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        public String DescrArchivo
        {
            get { return descrArchivo; }
            set
            {
                if (descrArchivo != value)
                {
                    descrArchivo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DescrArchivo");
                }
            }
        }
        
        [DataMember(Name = "File", Order = 80)]
        public Byte[] Archivo
        {
            get { return archivo; }
            set
            {
                // For an array, != compares references. Assigning a new array with identical bytes
                // still marks Archivo Modified, while changing bytes inside the current array
                // records nothing.
                if (archivo != value)
                {
                    archivo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Archivo");
                }
            }
        }
        
        [DataMember(Name = "FileTypeId", Order = 90)]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public Int32 IdTipoArchivo
        {
            get { return idTipoArchivo; }
            set
            {
                if (idTipoArchivo != value)
                {
                    idTipoArchivo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdTipoArchivo");
                }
            }
        }
        
        [DataMember(Name = "ExpirationDate", Order = 100)]
        public DateTime FechaVencimiento
        {
            get { return fechaVencimiento; }
            set
            {
                if (fechaVencimiento != value)
                {
                    fechaVencimiento = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaVencimiento");
                }
            }
        }
        
        [DataMember(Name = "IsDefault", Order = 110)]
        public Boolean PorDefecto
        {
            get { return porDefecto; }
            set
            {
                if (porDefecto != value)
                {
                    porDefecto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PorDefecto");
                }
            }
        }
        
        [DataMember(Name = "SizeKB", Order = 120)]
        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        public Int32 SizeKB
        {
            get { return sizeKB; }
            set
            {
                if (sizeKB != value)
                {
                    sizeKB = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "SizeKB");
                }
            }
        }        
        
        /// <summary>
        /// Compares only the four key properties, and the is check returns false for null or
        /// another type before the casts run. The key strings on this instance must be non-null,
        /// since Equals is called on them. The Int64 keys compare by value, for example 5 equals 5.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            if (!(obj is PedidoDeCompraArchivo))
                return false;
            return this.CodEmpresa.Equals(((PedidoDeCompraArchivo)obj).CodEmpresa) && this.TipoDocumento.Equals(((PedidoDeCompraArchivo)obj).TipoDocumento) && this.NroCorrelativo.Equals(((PedidoDeCompraArchivo)obj).NroCorrelativo) && this.NroArchivo.Equals(((PedidoDeCompraArchivo)obj).NroArchivo);
        }

        /// <summary>
        /// Sums the hash codes of the same four key values, hashing the Int64 ones through their
        /// string form, so any two instances equal under Equals hash alike. Because these are
        /// settable key properties, changing one while the object sits in a hash-based collection
        /// leaves it filed under its old hash.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return this.CodEmpresa.GetHashCode() + this.TipoDocumento.GetHashCode() + this.NroCorrelativo.ToString().GetHashCode() + this.NroArchivo.ToString().GetHashCode();
        }

        /// <summary>
        /// Returns the result of the base GetClone cast to this type, and the cast throws if that
        /// result is of another type.
        /// </summary>
        public PedidoDeCompraArchivo Clone()
        {
            return (PedidoDeCompraArchivo)this.GetClone();
        }

        /// <summary>
        /// Unlike a field copy, each assignment goes through the public setter. Every value that
        /// differs from the current one marks that property Modified, and any differing key value
        /// sets IsKeyChanged. objBO must be a PedidoDeCompraArchivo: another type throws
        /// InvalidCastException, and null throws NullReferenceException on the first read.
        /// Afterwards Archivo is shared by reference with the source.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            PedidoDeCompraArchivo source = (PedidoDeCompraArchivo)objBO;

            this.CodEmpresa = source.CodEmpresa;
            this.TipoDocumento = source.TipoDocumento;
            this.NroCorrelativo = source.NroCorrelativo;
            this.NroArchivo = source.NroArchivo;
            this.TipoArchivo = source.TipoArchivo;
            this.NomArchivo = source.NomArchivo;
            this.DescrArchivo = source.DescrArchivo;
            this.Archivo = source.Archivo;
            this.IdTipoArchivo = source.IdTipoArchivo;
            this.FechaVencimiento = source.FechaVencimiento;
            this.PorDefecto = source.PorDefecto;
            this.SizeKB = source.SizeKB;
        }
    }
}
