/*
 * Holds one supplier authorization record, keyed by CodProveedor and SriCodigo, with a type, two
 * series codes, registration and issue dates, an authorization number, expiry text and an active
 * flag kept as text. The class has DataContract but no member has DataMember, so
 * DataContractSerializer writes none of its properties. Setters report a modification only on a
 * real change, and the key setters also set IsKeyChanged. IsValid checks that the registration
 * date is not before the issue date, and only then runs the base validation.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;
using NGenerics.DataStructures;

namespace Zalvovex.Renrerix.Core.Terceros
{
    [DataContract]
    public class ProveedorSRI : BusinessObject
	{
        private int codProveedor;
        private int sriCodigo;
        private string tipo;
        private string serie1;
        private string serie2;
        /// <summary>
        /// The two DateTime fields are compared in IsValid. FechaCaducidad is stored as text of at
        /// most 7 characters, and activo as text of at most 1 character, not as a bool.
        /// </summary>
        private DateTime fechaRegistro;
        private string numAutorizacion;
        private DateTime fechaEmision;
        private string fechaCaducidad;
        private string activo;
        public ProveedorSRI()
        {
            // Both dates start as today, so a new record passes the date check in IsValid, because
            // equal dates are not "less than".
            this.codProveedor = 0;
            this.sriCodigo = 0;
            this.tipo = string.Empty;
            this.serie1 = string.Empty;
            this.serie2 = string.Empty;
            this.fechaRegistro = DateTime.Today;
            this.numAutorizacion = string.Empty;
            this.fechaEmision = DateTime.Today;
            this.fechaCaducidad = string.Empty;
            this.activo = string.Empty;
        }
        /// <summary>
        /// Writes the fields directly, so building a record reports no modification and runs no
        /// date check.
        /// </summary>
        public ProveedorSRI(Int32 codProveedor, Int32 sriCodigo, string tipo, string serie1, string serie2, DateTime fechaRegistro, string numAutorizacion, DateTime fechaEmision, string fechaCaducidad, string activo)
        {
            this.codProveedor = codProveedor;
            this.sriCodigo = sriCodigo;
            this.tipo = tipo;
            this.serie1 = serie1;
            this.serie2 = serie2;
            this.fechaRegistro = fechaRegistro;
            this.numAutorizacion = numAutorizacion;
            this.fechaEmision = fechaEmision;
            this.fechaCaducidad = fechaCaducidad;
            this.activo = activo;
        }

        /// <summary>
        /// First part of the key. A change sets IsKeyChanged, as it does on the other supplier
        /// children.
        /// </summary>
        [
        ValidateRequired("Campo obligatorio."),
        ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")
        ]
        public Int32 CodProveedor
        {
            get { return codProveedor; }
            set
            {
                if (codProveedor != value)
                {

                    codProveedor = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodProveedor");
                }
            }
        }

        /// <summary>
        /// Second part of the key, limited to 4 digits.
        /// </summary>
        [
        ValidateRequired("Campo obligatorio."),
        ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")
        ]
        public Int32 SriCodigo
        {
            get { return sriCodigo; }
            set
            {
                if (sriCodigo != value)
                {

                    sriCodigo = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SriCodigo");
                }
            }
        }

        [
        ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")
        ]
        public string Tipo
        {
            get { return tipo; }
            set
            {
                if (tipo != value)
                {

                    tipo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Tipo");
                }
            }
        }

        [
        ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")
        ]
        public string Serie1
        {
            get { return serie1; }
            set
            {
                if (serie1 != value)
                {

                    serie1 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Serie1");
                }
            }
        }

        [
        ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")
        ]
        public string Serie2
        {
            get { return serie2; }
            set
            {
                if (serie2 != value)
                {

                    serie2 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Serie2");
                }
            }
        }

        /// <summary>
        /// Has no attribute of its own. Its only rule is the comparison with FechaEmision in
        /// IsValid.
        /// </summary>
        public DateTime FechaRegistro
        {
            get { return fechaRegistro; }
            set
            {
                if (fechaRegistro != value)
                {

                    fechaRegistro = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaRegistro");
                }
            }
        }

        [
        ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")
        ]
        public string NumAutorizacion
        {
            get { return numAutorizacion; }
            set
            {
                if (numAutorizacion != value)
                {

                    numAutorizacion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NumAutorizacion");
                }
            }
        }

        public DateTime FechaEmision
        {
            get { return fechaEmision; }
            set
            {
                if (fechaEmision != value)
                {

                    fechaEmision = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaEmision");
                }
            }
        }

        /// <summary>
        /// Text, not a date, so no date rule applies to it.
        /// </summary>
        [
        ValidateMaxLength(7, "El largo no puede superar 7 caracteres.")
        ]
        public string FechaCaducidad
        {
            get { return fechaCaducidad; }
            set
            {
                if (fechaCaducidad != value)
                {

                    fechaCaducidad = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaCaducidad");
                }
            }
        }

        /// <summary>
        /// Limited to one character.
        /// </summary>
        [
        ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")
        ]
        public string Activo
        {
            get { return activo; }
            set
            {
                if (activo != value)
                {

                    activo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Activo");
                }
            }
        }

        public override bool Equals(object obj)
        {
            // Only the supplier code and SriCodigo are compared. Dates, series and the other
            // fields are ignored.
            return obj is ProveedorSRI && this.codProveedor.Equals(((ProveedorSRI)obj).CodProveedor) && this.sriCodigo.Equals(((ProveedorSRI)obj).SriCodigo);
        }
      
        public override int GetHashCode()
        {
            // Adds the hashes of the two keys' text, so records that are equal under Equals get
            // the same hash.
            return this.codProveedor.ToString().GetHashCode() + this.sriCodigo.ToString().GetHashCode();
        }
       
        public ProveedorSRI Clone()
        {
            return (ProveedorSRI)this.GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // The cast throws if objBO is not a ProveedorSRI. The keys are copied first, through
            // the setters.
            ProveedorSRI aux = (ProveedorSRI)objBO;
            this.CodProveedor = aux.CodProveedor;
            this.SriCodigo = aux.SriCodigo;
            this.Tipo = aux.Tipo;
            this.Serie1 = aux.Serie1;
            this.Serie2 = aux.Serie2;
            this.FechaRegistro = aux.FechaRegistro;
            this.NumAutorizacion = aux.NumAutorizacion;
            this.FechaEmision = aux.FechaEmision;
            this.FechaCaducidad = aux.FechaCaducidad;
            this.Activo = aux.Activo;
        }

	    /// <summary>
	    /// Old external errors are cleared first, so only this check's error remains. If the issue
	    /// day is the 10th and the registration day is the 5th, an error is added on FechaEmision
	    /// and false is returned. The base validation and attribute checks are skipped until the
	    /// dates are in order. The comparison includes the time of day.
	    /// </summary>
	    public override bool IsValid()
	    {
		    this.CleanExternalErrors();
		    if (this.FechaRegistro < this.FechaEmision)
		    {
				base.AddExternalError("FechaEmision","La fecha de registro debe ser mayor a la fecha de emisión");
				return false;
		    }
		    return base.IsValid();
	    }
	}
}
