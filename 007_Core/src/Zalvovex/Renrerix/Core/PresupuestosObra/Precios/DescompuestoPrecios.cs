/*
 * Holds one priced task record of a price database: identifiers, code, descriptions, purchase and
 * sale prices, unit, daily production, level and parent links, and units, all exposed as
 * data-contract members. Each tracked setter acts only when the value really changes. It then
 * reports the property name to ChangePersistenceState as Modified, and the two identifier setters
 * also raise IsKeyChanged. Identity depends on Tipo: Equals and GetHashCode use IdNivel for
 * TIPO_UNIDAD_OBRA and IdDescompuestoPadre for any other value. Copy pushes values through those
 * same setters, so the target records each change, while the constructors write fields directly
 * and report nothing.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;
using NGenerics.DataStructures.General;
using System.Security.Cryptography;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Precios
{
    /// <summary>
    /// Published as TaskPrices in namespace Core, with each DataMember serialized under its own
    /// property name; Grafo has no DataMember and is never part of serialized data.
    /// </summary>
    [DataContract(Namespace = "Core", Name = "TaskPrices")]
    public class DescompuestoPrecios : BusinessObject
    {
        /// <summary>
        /// Codes for Tipo. Any value other than TIPO_UNIDAD_OBRA, not only TIPO_SUB_DESCOMP, sends
        /// Equals and GetHashCode down the IdDescompuestoPadre branch.
        /// </summary>
        public const string TIPO_UNIDAD_OBRA = "1";
        public const string TIPO_SUB_DESCOMP = "2";

        /// <summary>
        /// Values for Partida; IsPartida is true only for PARTIDA (1), so 0 and any other number,
        /// such as 2, read as false.
        /// </summary>
        public const int NO_PARTIDA = 0;
        public const int PARTIDA = 1;

        /// <summary>
        /// Unit strings, each within the three-character limit declared on UnidadMedida.
        /// </summary>
        public const string UNIDAD_UNIDAD = "ud";
        public const string UNIDAD_METRO_L = "m.";
        public const string UNIDAD_METRO_2 = "m2";
        public const string UNIDAD_METRO_3 = "m3";

        private string idBaseDatos;
        private long idDescompuesto;
        private string codigo;
        private string descripcion;
        private decimal precioCompra;
        private decimal precioVenta;
        private string unidadMedida;
        private int partida;
        private decimal produccionDiaria;
        private string descripcionLarga;
        private long idNivel;
        private long idDescompuestoPadre;
        private decimal unidades;
        private Graph<string> grafo;
        private bool cambiarCodigo;

        /// <summary>
        /// The initializer runs before either constructor body, so both constructors start with
        /// TIPO_UNIDAD_OBRA and therefore with the IdNivel identity rule.
        /// </summary>
        private string tipo = TIPO_UNIDAD_OBRA;

        #region Constructors

        /// <summary>
        /// Sets every tracked field to an empty string or zero by writing the fields directly, so
        /// construction makes no ChangePersistenceState call; Grafo stays null and Tipo keeps its
        /// initializer.
        /// </summary>
        public DescompuestoPrecios()
        {
            idBaseDatos = string.Empty;
            idDescompuesto = 0;
            codigo = string.Empty;
            descripcion = string.Empty;
            precioCompra = 0;
            precioVenta = 0;
            unidadMedida = string.Empty;
            partida = 0;
            produccionDiaria = 0;
            descripcionLarga = string.Empty;
            idNivel = 0;
            idDescompuestoPadre = 0;
            unidades = 0;
            cambiarCodigo = false;
        }

        /// <summary>
        /// Stores the arguments as given, with no checks. A null idBaseDatos makes Equals throw,
        /// and a null codigo makes GetHashCode throw. CambiarCodigo stays false and Tipo keeps
        /// TIPO_UNIDAD_OBRA because neither is a parameter.
        /// </summary>
        public DescompuestoPrecios(string idBaseDatos, long idDescompuesto, string codigo, string descripcion,
                                         decimal precioCompra, decimal precioVenta, string unidadMedida,
                                         int partida, decimal produccionDiaria, string descripcionLarga,
                                         long idNivel, long idDescompuestoPadre, decimal unidades)
        {
            this.idBaseDatos = idBaseDatos;
            this.idDescompuesto = idDescompuesto;
            this.codigo = codigo;
            this.descripcion = descripcion;
            this.precioCompra = precioCompra;
            this.precioVenta = precioVenta;
            this.unidadMedida = unidadMedida;
            this.partida = partida;
            this.produccionDiaria = produccionDiaria;
            this.descripcionLarga = descripcionLarga;
            this.idNivel = idNivel;
            this.idDescompuestoPadre = idDescompuestoPadre;
            this.unidades = unidades;
        }

        #endregion

        [ValidateRequired(ErrorMessage = "Campo obligatorio.")]
        [ValidateMaxLength(15, ErrorMessage = "El largo no puede superar 15 caracteres.")]
        [ValidateNotBlankString(ErrorMessage = "El Código no puede quedar en blanco.")]
        [DataMember]
        public string IdBaseDatos
        {
            get { return idBaseDatos; }
            // Only a real change goes further. The value is stored, IsKeyChanged is raised because
            // IdBaseDatos is part of Equals, and then the property name is reported as Modified;
            // assigning the same value again does nothing.
            set
            {
                if (idBaseDatos != value)
                {
                    idBaseDatos = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdBaseDatos");
                }
            }
        }
        [ValidateRequired(ErrorMessage = "Campo obligatorio.")]
        [ValidateMaxLength(10, ErrorMessage = "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdDescompuesto
        {
            get { return idDescompuesto; }
            // Same key pattern as IdBaseDatos: a differing value sets IsKeyChanged before the
            // Modified report.
            set
            {
                if (idDescompuesto != value)
                {
                    idDescompuesto = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdDescompuesto");
                }
            }
        }
        [ValidateRequired(ErrorMessage = "Campo obligatorio.")]
        [ValidateMaxLength(15, ErrorMessage = "El largo no puede superar 15 caracteres.")]
        [DataMember]
        public string Codigo
        {
            get { return codigo; }
            // A changed Codigo is reported as an ordinary modification and leaves IsKeyChanged as
            // it was.
            set
            {
                if (codigo != value)
                {
                    codigo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }
        [ValidateMaxLength(200, ErrorMessage = "El largo no puede superar 200 caracteres.")]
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
        [ValidateMaxLength(17, ErrorMessage = "El largo no puede superar 17 dígitos.")]
        [DataMember]
        public decimal PrecioCompra
        {
            get { return precioCompra; }
            set
            {
                if (precioCompra != value)
                {
                    precioCompra = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioCompra");
                }
            }
        }
        [ValidateMaxLength(17, ErrorMessage = "El largo no puede superar 17 dígitos.")]
        [DataMember]
        public decimal PrecioVenta
        {
            get { return precioVenta; }
            set
            {
                if (precioVenta != value)
                {
                    precioVenta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioVenta");
                }
            }
        }
        [ValidateMaxLength(3, ErrorMessage = "El largo no puede superar 3 caracteres.")]
        [DataMember]
        public string UnidadMedida
        {
            get { return unidadMedida; }
            set
            {
                if (unidadMedida != value)
                {
                    unidadMedida = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadMedida");
                }
            }
        }
        [DataMember]
        public int Partida
        {
            get { return partida; }
            set
            {
                if (partida != value)
                {
                    partida = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Partida");
                }
            }
        }
        [ValidateMaxLength(11, ErrorMessage = "El largo no puede superar 11 dígitos.")]
        [DataMember]
        public decimal ProduccionDiaria
        {
            get { return produccionDiaria; }
            set
            {
                if (produccionDiaria != value)
                {
                    produccionDiaria = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProduccionDiaria");
                }
            }
        }
        [ValidateMaxLength(4000, ErrorMessage = "El largo no puede superar 4000 caracteres.")]
        [DataMember]
        public string DescripcionLarga
        {
            get { return descripcionLarga; }
            set
            {
                if (descripcionLarga != value)
                {
                    descripcionLarga = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DescripcionLarga");
                }
            }
        }
        [ValidateMaxLength(10, ErrorMessage = "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdNivel
        {
            get { return idNivel; }
            set
            {
                if (idNivel != value)
                {
                    idNivel = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdNivel");
                }
            }
        }
        [ValidateMaxLength(10, ErrorMessage = "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdDescompuestoPadre
        {
            get { return idDescompuestoPadre; }
            set
            {
                if (idDescompuestoPadre != value)
                {
                    idDescompuestoPadre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdDescompuestoPadre");
                }
            }
        }
        [ValidateMaxLength(17, ErrorMessage = "El largo no puede superar 17 dígitos.")]
        [DataMember]
        public decimal Unidades
        {
            get { return unidades; }
            set
            {
                if (unidades != value)
                {
                    unidades = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Unidades");
                }
            }
        }

        /// <summary>
        /// Plain storage with no change check and no ChangePersistenceState call, so switching Tipo
        /// is not reported as a modification, yet it decides which field Equals and GetHashCode
        /// use.
        /// </summary>
        [DataMember]
        public string Tipo
        {
            get { return tipo; }
            set { tipo = value; }
        }

        // Me indica si es una partida
        public bool IsPartida
        {
            get
            {
                // Reads the field, not the property, so it reflects whatever Partida last stored.
                return partida == PARTIDA;
            }
        }
        
        // Estructura grafica de los nodos
        public Graph<string> Grafo
        {
            // Not serialized, not set by any constructor and not copied by Copy, so it is null
            // until a caller assigns it.
            get { return grafo; }
            set { grafo = value; }
        }

        [DataMember]
        public bool CambiarCodigo
        {
            // Serialized flag with no change tracking; Copy does not carry it over.
            get { return cambiarCodigo; }
            set { cambiarCodigo = value; }
        }

        /// <summary>
        /// Null or a non-DescompuestoPrecios argument gives false. Otherwise IdBaseDatos and
        /// IdDescompuesto must match, plus IdNivel when this object's Tipo is TIPO_UNIDAD_OBRA,
        /// else IdDescompuestoPadre. Example: both "B1" and 5 with Tipo "1" but IdNivel 3 and 4
        /// gives false; with Tipo "2" and both parent ids 0 the same pair gives true.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is DescompuestoPrecios)
            {
                bool eq = idBaseDatos.Equals(((DescompuestoPrecios)obj).IdBaseDatos) && idDescompuesto.Equals(((DescompuestoPrecios)obj).IdDescompuesto);

                if (Tipo == DescompuestoPrecios.TIPO_UNIDAD_OBRA)
                {
                    eq = eq && idNivel.Equals(((DescompuestoPrecios)obj).idNivel);
                }
                else
                {
                    eq = eq && idDescompuestoPadre.Equals(((DescompuestoPrecios)obj).idDescompuestoPadre);
                }

                return eq;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a key string from idBaseDatos and codigo, then appends the level or parent id
        /// chosen by Tipo. For example, "B1", "C01", Tipo "1" and idNivel 3 give "B1C013". That
        /// string goes to getSHA1, and the hash code of its result is returned.
        /// </summary>
        public override int GetHashCode()
        {
            string identificador = idBaseDatos + codigo.ToString();

            if (Tipo == DescompuestoPrecios.TIPO_UNIDAD_OBRA)
            {
                identificador = identificador + idNivel.ToString();
            }
            else
            {
                identificador = identificador + idDescompuestoPadre.ToString();
            }

            return getSHA1(identificador).GetHashCode();
        }

        /// <summary>
        /// The cast throws InvalidCastException for another BusinessObject subtype, and a null
        /// argument fails at the first property read. Assigning through the setters means each
        /// differing value records its own Modified report, identifier changes raise IsKeyChanged,
        /// and equal values are skipped. Tipo, Grafo and CambiarCodigo are not copied, so the
        /// target keeps its own Tipo and identity rule.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            DescompuestoPrecios desBo = (DescompuestoPrecios)objBO;

            this.IdBaseDatos = desBo.IdBaseDatos;
            this.IdDescompuesto = desBo.IdDescompuesto;
            this.Codigo = desBo.Codigo;
            this.Descripcion = desBo.Descripcion;
            this.PrecioCompra = desBo.PrecioCompra;
            this.PrecioVenta = desBo.PrecioVenta;
            this.UnidadMedida = desBo.UnidadMedida;
            this.Partida = desBo.Partida;
            this.ProduccionDiaria = desBo.ProduccionDiaria;
            this.DescripcionLarga = desBo.DescripcionLarga;
            this.IdNivel = desBo.IdNivel;
            this.IdDescompuestoPadre = desBo.IdDescompuestoPadre;
            this.Unidades = desBo.Unidades;
        }
    }
}
