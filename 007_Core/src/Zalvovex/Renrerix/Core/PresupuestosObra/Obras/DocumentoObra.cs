/*
 * Represents one numbered text line belonging to a project code, keyed by CodObra and NroLinea
 * together. Setters mark the object modified only on a real change, and both key setters also set
 * IsKeyChanged. Equals, GetHashCode and Copy all work from the two key values plus the line text.
 */
namespace Zalvovex.Renrerix.Core.PresupuestosObra.Obras
{
    using System;
    using System.Runtime.Serialization;
    using EvilAttributes;

    [DataContract(Namespace = "Core")]
    public class DocumentoObra : BusinessObject
    {
        private string codObra;
        private int nroLinea;
        private string linea;

        /// <summary>
        /// Starts with empty strings and line number 0.
        /// </summary>
        public DocumentoObra()
        {
            codObra = string.Empty;
            nroLinea = 0;
            linea = string.Empty;
        }

        public DocumentoObra(string codObra, int nroLinea, string linea)
        {
            this.codObra = codObra;
            this.nroLinea = nroLinea;
            this.linea = linea;
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        public string CodObra
        {
            get
            {
                return codObra;
            }

            set
            {
                if (codObra != value)
                {
                    codObra = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "codObra");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        public int NroLinea
        {
            get
            {
                return nroLinea;
            }

            set
            {
                if (nroLinea != value)
                {
                    nroLinea = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "nroLinea");
                }
            }
        }

        [ValidateMaxLength(60, "El largo no puede superar 60 caracteres.")]
        public string Linea
        {
            get
            {
                return linea;
            }

            set
            {
                if (linea != value)
                {
                    linea = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "linea");
                }
            }
        }

        public override bool Equals(object obj)
        {
            // Matches on project code plus line number, so two lines at the same position with
            // different text are equal.
            return obj is DocumentoObra && this.codObra.Equals(((DocumentoObra)obj).CodObra) && this.nroLinea.Equals(((DocumentoObra)obj).NroLinea);
        }

        public override int GetHashCode()
        {
            return this.codObra.GetHashCode() + this.nroLinea.ToString().GetHashCode();
        }

        /// <summary>
        /// Writes the fields directly, so copying never marks this object modified or sets
        /// IsKeyChanged. The cast throws if objBO is another type.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            DocumentoObra c = (DocumentoObra)objBO;
            this.codObra = c.CodObra;
            this.nroLinea = c.NroLinea;
            this.linea = c.Linea;
        }
    }
}
