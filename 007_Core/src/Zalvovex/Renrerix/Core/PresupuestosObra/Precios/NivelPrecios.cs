/*
 * Holds one level of a price database: database id, level id, parent level id, code and
 * description, plus an unserialized Grafo. Tracked setters report a change through
 * ChangePersistenceState only when the value differs, and the two identifier setters also set
 * IsKeyChanged. Equality rests on IdBaseDatos and IdNivel alone, while the hash also mixes in
 * Codigo.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;
using NGenerics.DataStructures.General;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Precios
{
    /// <summary>
    /// Published as PriceLevel. Every DataMember carries an explicit English Name and an Order from
    /// 10 to 50, so the serialized names and element order stay fixed even if the C# properties are
    /// renamed or moved.
    /// </summary>
    [DataContract(Namespace = "Core", Name = "PriceLevel")]
    public class NivelPrecios : BusinessObject
    {
        #region Attributtes

        private string idBaseDatos;
        private	long	idNivel;
        private	long	idNivelPadre;
        private	string	codigo;
        private	string	descripcion;
        private Graph<string> grafo;

        #endregion

        #region Constructors

        /// <summary>
        /// Writes the fields directly, so construction reports no modification; Grafo stays null.
        /// </summary>
        public NivelPrecios()
        {
            idBaseDatos = string.Empty;
            idNivel = 0;
            idNivelPadre = 0;
            codigo = string.Empty;
            descripcion = string.Empty;
        }

        /// <summary>
        /// Arguments are stored unchecked; a null idBaseDatos later makes Equals throw.
        /// </summary>
        public NivelPrecios(string idBaseDatos, long idNivel, long idNivelPadre, string codigo, string descripcion)
        {
            this.idBaseDatos = idBaseDatos;
            this.idNivel = idNivel;
            this.idNivelPadre = idNivelPadre;
            this.codigo = codigo;
            this.descripcion = descripcion;
        }

        #endregion

        #region Properties
        
        [ValidateRequired(ErrorMessage = "Campo obligatorio.")]
        [ValidateMaxLength(15, ErrorMessage = "El largo no puede superar 15 caracteres.")]
        [ValidateNotBlankString(ErrorMessage = "El Código no puede quedar en blanco.")]
        [DataMember(Name = "PriceDbId", Order = 10)]
        public string IdBaseDatos
        {
            get { return idBaseDatos; }
            // A differing value is stored, IsKeyChanged is raised because IdBaseDatos is part of
            // Equals, and the change is reported as Modified; an equal value is ignored.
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
        [DataMember(Name = "PriceLevelId", Order = 20)]
        public long IdNivel
        {
            get { return idNivel; }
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
        [ValidateMaxLength(10, ErrorMessage = "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "ParentId", Order = 30)]
        public long IdNivelPadre
        {
            get { return idNivelPadre; }
            // Serialized as ParentId; a change is reported as Modified without touching
            // IsKeyChanged.
            set
            {
                if (idNivelPadre != value)
                {
                    idNivelPadre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdNivelPadre");
                }
            }
        }
        [ValidateMaxLength(15, ErrorMessage = "El largo no puede superar 15 caracteres.")]
        [DataMember(Name = "Code", Order = 40)]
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
        [DataMember(Name = "Description", Order = 50)]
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
        
        public Graph<string> Grafo
        {
            // No DataMember, so it is lost in serialization; Copy does not carry it either.
            get { return grafo; }
            set { grafo = value; }
        }
       

        #endregion

        /// <summary>
        /// Null or another type gives false. Codigo, Descripcion and IdNivelPadre are ignored, so
        /// ("B1", 7) equals ("B1", 7) even when their codes differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is NivelPrecios)
            {
                return idBaseDatos.Equals(((NivelPrecios)obj).IdBaseDatos) && idNivel.Equals(((NivelPrecios)obj).IdNivel) ;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Concatenates idBaseDatos, idNivel and codigo, for example "B1" + "7" + "N01" = "B17N01",
        /// with a null string contributing nothing. It then returns the hash code of getSHA1 of
        /// that string.
        /// </summary>
        public override int GetHashCode()
        {
            return getSHA1(idBaseDatos + idNivel.ToString() + codigo).GetHashCode(); 
        }

        /// <summary>
        /// Copies the five serialized values through their setters, so only differing values are
        /// reported and identifier changes raise IsKeyChanged; Grafo is left as it was on the
        /// target.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            NivelPrecios naBo = (NivelPrecios)objBO;

            this.IdBaseDatos = naBo.IdBaseDatos;
            this.IdNivel = naBo.IdNivel;
            this.IdNivelPadre = naBo.IdNivelPadre;
            this.Codigo = naBo.Codigo;
            this.Descripcion = naBo.Descripcion;
        }
    }
}
