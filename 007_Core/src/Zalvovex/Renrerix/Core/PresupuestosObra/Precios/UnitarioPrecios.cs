/*
 * Holds one resource entry of a price database. It carries identifiers, code, descriptions,
 * prices, a three-letter Naturaleza code, family and subfamily, unit, and the figures for its row
 * inside a decomposition: Orden, Cantidad, Desperdicio, Producido, PrecioBase and two factors.
 * Tracked setters report a change through ChangePersistenceState only when the value differs. The
 * IdBaseDatos, IdUnitario, IdNivel and IdDescompuesto setters also set IsKeyChanged. Both
 * constructors and the deserialization hook leave IsMovable true. Equality uses IdBaseDatos and
 * IdUnitario, and isNaturalezaEq translates three alternate codes before comparing Naturaleza.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using EvilAttributes;
using NGenerics.DataStructures.General;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Precios
{
    /// <summary>
    /// Published as ResourcePrices in namespace Core; Imagen has no DataMember and is never
    /// serialized.
    /// </summary>
    [DataContract(Namespace = "Core", Name = "ResourcePrices")]
    public class UnitarioPrecios : BusinessObject
    {
        /// <summary>
        /// Holds -1, distinct from the 0 that IdDescompuesto keeps when it is never set.
        /// </summary>
        public const long NO_PARENT_DESCOMP = -1;

        /// <summary>
        /// Naturaleza codes, each three characters to match the limit on Naturaleza. isNaturalezaEq
        /// maps LAB, MAC and EXP onto three of them, while MAT has no alias.
        /// </summary>
        public const string NATURALEZA_MAQUINARIA = "MAQ";
        public const string NATURALEZA_MANO_OBRA = "MAO";
        public const string NATURALEZA_MATERIAL = "MAT";
        public const string NATURALEZA_GASTO_GENERAL = "GGE";

        #region Atributtes

        private string idBaseDatos;
        private long idUnitario;
        private string codigo;
        private string descripcion;
        private decimal precioCompra;
        private decimal precioVenta;
        private string naturaleza;
        private string familia;
        private string subFamilia;
        private string descripcionLarga;
        private string unidadMedida;
        private long idNivel;
        private long idDescompuesto;
        private decimal unidades;
        private int orden;
        private decimal cantidad;
        private decimal desperdicio;
        private decimal producido;
        private decimal precioBase;
        private decimal factorDepreciacion;
        private decimal factorAjuste;

       

      
        #endregion

        #region Constructors

        /// <summary>
        /// Strings start empty. Prices, Cantidad, Desperdicio and PrecioBase start at 0, while
        /// Producido, FactorDepreciacion and FactorAjuste start at 1. idNivel, idDescompuesto,
        /// unidades and orden keep the language default of 0. Fields are written directly, so
        /// construction reports no modification.
        /// </summary>
        public UnitarioPrecios()
        {
            idBaseDatos = string.Empty;
            idUnitario = 0;
            codigo = string.Empty;
            descripcion = string.Empty;
            precioCompra = 0;
            precioVenta = 0;
            naturaleza = string.Empty;
            familia = string.Empty;
            subFamilia = string.Empty;
            descripcionLarga = string.Empty;
            unidadMedida = string.Empty;
            cantidad = 0;
            desperdicio = 0;
            producido = 1;
            precioBase = 0;
            factorDepreciacion = 1;
            factorAjuste = 1;
            // Por defecto los unitarios de la base siempre son movibles
            this.IsMovable = true;
        }

        /// <summary>
        /// Chaining to this() first applies every default and IsMovable. The eleven given fields
        /// are then overwritten, so values not in the parameter list keep their defaults; for
        /// example, Producido stays 1 and IdDescompuesto stays 0. Null arguments are stored as they
        /// are.
        /// </summary>
        public UnitarioPrecios(string idBaseDatos, long idUnitario, string codigo, string descripcion,
                                      decimal precioCompra, decimal precioVenta, string naturaleza,
                                      string familia, string subFamilia, string descripcionLarga, string unidadMedida)
            : this()
        {
            this.idBaseDatos = idBaseDatos;
            this.idUnitario = idUnitario;
            this.codigo = codigo;
            this.descripcion = descripcion;
            this.precioCompra = precioCompra;
            this.precioVenta = precioVenta;
            this.naturaleza = naturaleza;
            this.familia = familia;
            this.subFamilia = subFamilia;
            this.descripcionLarga = descripcionLarga;
            this.unidadMedida = unidadMedida;
        }

        /// <summary>
        /// DataContractSerializer builds objects without running a constructor, so IsMovable would
        /// otherwise not be set after deserialization. This hook sets it once the members are read.
        /// Field defaults such as Producido = 1 are not reapplied here and come only from the
        /// serialized data.
        /// </summary>
        [OnDeserialized]
        internal void setDeserialized(StreamingContext c)
        {
            // Por defecto los unitarios de la base siempre son movibles
            this.IsMovable = true;
        }
        #endregion

        #region Properties
        [ValidateRequired(ErrorMessage = "Campo obligatorio.")]
        [ValidateMaxLength(15, ErrorMessage = "El largo no puede superar 15 caracteres.")]
        [ValidateNotBlankString(ErrorMessage = "El Código no puede quedar en blanco.")]
        [DataMember]
        public string IdBaseDatos
        {
            get { return idBaseDatos; }
            // A differing value is stored, IsKeyChanged is raised because IdBaseDatos is part of
            // Equals, and the change is reported as Modified; assigning an equal value does
            // nothing.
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
        public long IdUnitario
        {
            get { return idUnitario; }
            // Same key pattern as IdBaseDatos; IdUnitario is the other half of Equals.
            set
            {
                if (idUnitario != value)
                {
                    idUnitario = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdUnitario");
                }
            }
        }
        [ValidateRequired(ErrorMessage = "Campo obligatorio.")]
        [ValidateMaxLength(15, ErrorMessage = "El largo no puede superar 15 caracteres.")]
        [DataMember]
        public string Codigo
        {
            get { return codigo; }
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
        public string Naturaleza
        {
            get { return naturaleza; }
            set
            {
                if (naturaleza != value)
                {
                    naturaleza = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Naturaleza");
                }
            }
        }
        [ValidateMaxLength(5, ErrorMessage = "El largo no puede superar 5 caracteres.")]
        [DataMember]
        public string Familia
        {
            get { return familia; }
            set
            {
                if (familia != value)
                {
                    familia = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Familia");
                }
            }
        }
        [ValidateMaxLength(5, ErrorMessage = "El largo no puede superar 5 caracteres.")]
        [DataMember]
        public string SubFamilia
        {
            get { return subFamilia; }
            set
            {
                if (subFamilia != value)
                {
                    subFamilia = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "SubFamilia");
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
        [DataMember]
        [ValidateMaxLength(10, ErrorMessage = "El largo no puede superar 10 dígitos.")]
        public long IdNivel
        {
            get { return idNivel; }
            // Raises IsKeyChanged on change, but Equals does not compare IdNivel, and Copy does
            // not carry it.
            set
            {
                if (idNivel != value)
                {
                    idNivel = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdNivel");
                }
            }
        }
        [ValidateRequired(ErrorMessage = "Campo obligatorio.")]
        [ValidateMaxLength(10, ErrorMessage = "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdDescompuesto
        {
            get { return idDescompuesto; }
            // Raises IsKeyChanged on change. Equals ignores it, so the same resource used in two
            // decompositions still compares equal.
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
        [DataMember]
        [ValidateMaxLength(10, ErrorMessage = "El largo no puede superar 10 dígitos.")]
        /*
         * Corresponde al renglon en que aparece en el Descompuesto.
         */
        public int Orden
        {
            get { return orden; }
            // Tracked like the other fields, but not set by either constructor and not copied by
            // Copy, so a new object reads 0.
            set
            {
                if (orden != value)
                {
                    orden = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Orden");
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
        [ValidateMaxLength(17, ErrorMessage = "El largo no puede superar 17 dígitos.")]
        public decimal Cantidad
        {
            get { return cantidad; }
            set
            {
                if (cantidad != value)
                {
                    cantidad = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Cantidad");
                }
            }
        }
        [DataMember]
        [ValidateMaxLength(4, ErrorMessage = "El largo no puede superar 4 dígitos.")]
        /* 
         * Porcentaje de desperdicio de material en el Descompuesto.
         */
        public decimal Desperdicio
        {
            get { return desperdicio; }
            // Starts at 0 in both constructors.
            set
            {
                if (desperdicio != value)
                {
                    desperdicio = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Desperdicio");
                }
            }
        }
        [DataMember]
        [ValidateMaxLength(17, ErrorMessage = "El largo no puede superar 17 dígitos.")]
        /* 
         * Producto del Descompuesto.
         */
        public decimal Producido
        {
            get { return producido; }
            // Starts at 1 in both constructors rather than 0.
            set
            {
                if (producido != value)
                {
                    producido = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Producido");
                }
            }
        }

        [DataMember]
        [ValidateMaxLength(17, ErrorMessage = "El largo no puede superar 17 dígitos.")]
        /*
         * Precio del Unitario antes de depreciacion o ajuste.
         */
        public decimal PrecioBase
        {
            get { return precioBase; }
            set
            {
                if (precioBase != value)
                {
                    precioBase = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioBase");
                }
            }
        }

        /*
         * Factor de depreciacion para maquinaria.
         */
        [DataMember]
        [ValidateMaxLength(7, ErrorMessage = "El largo no puede superar 7 dígitos.")]
        public decimal FactorDepreciacion
        {
            get { return factorDepreciacion; }
            // Starts at 1 in both constructors.
            set
            {
                if (factorDepreciacion != value)
                {
                    factorDepreciacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FactorDepreciacion");
                }
            }
        }
        
        /*
         * Factor de ajuste de precios de MAQ, MAO y MAT, respecto de la
         * variacion de GGE en la familias del Base de Precios.
         */
        [DataMember]
        [ValidateMaxLength(11, ErrorMessage = "El largo no puede superar 11 dígitos.")]
        public decimal FactorAjuste
        {
            get { return factorAjuste; }
            // Starts at 1 in both constructors.
            set
            {
                if (factorAjuste != value)
                {
                    factorAjuste = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FactorAjuste");
                }
            }
        }
        /*
         * Url de la imagen de acceso rapido.
         */
        public string Imagen
        {
            // Plain auto-property: not serialized, not change-tracked and not copied by Copy.
            get;
            set;
        }

        
        public bool IsPorcentual
        {
            // True when Codigo contains a '%' anywhere; a null Codigo short-circuits to false
            // instead of throwing. For example, "%MA" gives true, while "MA01" and "" give false.
            get
            {
                return Codigo != null && Codigo.Contains("%");
            }
        }

        [DataMember]
        public string CodDescompuesto
        {
            // Serialized but not change-tracked, and neither constructor nor Copy sets it, so it
            // is null until assigned.
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Null or another type gives false. Only IdBaseDatos and IdUnitario decide, so ("B1", 12)
        /// with IdDescompuesto 3 equals ("B1", 12) with IdDescompuesto 4. A null idBaseDatos on
        /// this object throws.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is UnitarioPrecios)
            {
                return idBaseDatos.Equals(((UnitarioPrecios)obj).IdBaseDatos) && ((UnitarioPrecios)obj).idUnitario.Equals(idUnitario);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Concatenates idBaseDatos, idUnitario and codigo, for example "B1" + "12" + "MA01" =
        /// "B112MA01", with null strings contributing nothing. It then returns the hash code of
        /// getSHA1 of that string.
        /// </summary>
        public override int GetHashCode()
        {
            return getSHA1(idBaseDatos + idUnitario.ToString() + codigo).GetHashCode(); 
        }

        /// <summary>
        /// The cast throws InvalidCastException for another BusinessObject subtype. Values go
        /// through the setters, so only differing ones are reported, and IdBaseDatos, IdUnitario
        /// and IdDescompuesto changes raise IsKeyChanged. IdNivel, Orden, Imagen and
        /// CodDescompuesto are not copied and keep the target's values.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            UnitarioPrecios uniBo = (UnitarioPrecios)objBO;

            this.IdBaseDatos = uniBo.IdBaseDatos;
            this.IdUnitario = uniBo.IdUnitario;
            this.Codigo = uniBo.Codigo;
            this.Descripcion = uniBo.Descripcion;
            this.PrecioCompra = uniBo.PrecioCompra;
            this.PrecioVenta = uniBo.PrecioVenta;
            this.Naturaleza = uniBo.Naturaleza;
            this.Familia = uniBo.Familia;
            this.SubFamilia = uniBo.SubFamilia;
            this.DescripcionLarga = uniBo.DescripcionLarga;
            this.IdDescompuesto = uniBo.IdDescompuesto;
            this.Unidades = uniBo.Unidades;
            this.UnidadMedida = uniBo.UnidadMedida;
            this.Cantidad = uniBo.Cantidad;
            this.Desperdicio = uniBo.Desperdicio;
            this.Producido = uniBo.Producido;
            this.PrecioBase = uniBo.PrecioBase;
            this.FactorDepreciacion = uniBo.FactorDepreciacion;
            this.FactorAjuste = uniBo.FactorAjuste;
        }

        /// <summary>
        /// Compares Naturaleza with the argument after turning LAB into MAO, MAC into MAQ and EXP
        /// into GGE; any other string, MAT included, is compared unchanged. For example, with
        /// Naturaleza "MAO", both "LAB" and "MAO" give true. A null argument matches no case and
        /// gives true only when Naturaleza is also null.
        /// </summary>
        public bool isNaturalezaEq(string naturaleza)
        {
            // Reassigning the parameter changes only the local copy; the caller's string is
            // untouched.
            switch (naturaleza)
            {
                case "LAB":
                    naturaleza = NATURALEZA_MANO_OBRA;
                    break;
                case "MAC":
                    naturaleza = NATURALEZA_MAQUINARIA;
                    break;
                case "EXP":
                    naturaleza = NATURALEZA_GASTO_GENERAL;
                    break;
            }

            return this.Naturaleza == naturaleza;
        }

    }
}
