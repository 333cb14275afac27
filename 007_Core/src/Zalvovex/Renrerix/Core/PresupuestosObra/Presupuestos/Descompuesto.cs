/*
 * Holds one budget line of a construction work as a data-contract business object. The line stands
 * either for a unit of work (Tipo "1") or for a sub-decomposition under a parent code (Tipo "2").
 * Almost every property wraps one field: its setter does nothing when the value is unchanged, and
 * otherwise stores it and calls ChangePersistenceState with a label; setters of key columns also
 * raise IsKeyChanged. Tipo decides which fields Codigo and Unidades read and write, which fields
 * Equals and GetHashCode compare, and whether a deserialized object is movable, so Tipo should be
 * set before code or quantity is written through those two properties. Copy pulls values from
 * another instance through the same setters, so a copy marks changed columns as modified, while
 * both constructors write fields directly with no change tracking.
 */
using System;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Utils;
using System.Security.Cryptography;
using NGenerics.DataStructures.General;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos
{
    /// <summary>
    /// UnidadesUnidadObra, representa el objeto de persistencia Presupuestos.Descompuesto.
    /// </summary>
    [DataContract(Name = "Task", Namespace = "Core")]
    public class Descompuesto : BusinessObject
    {
        // Objeto de tipo "NodoDescompuesto"
        public const string TIPO_UNIDAD_OBRA = "1";
        
        // Objeto de tipo "NodoSubdescompuesto"
        public const string TIPO_SUB_DESCOMP = "2";

        /// <summary>
        /// Value of EsPartida that makes IsPartida true: with EsPartida 1 IsPartida reads true, and
        /// with 0 (the constructor default) or any other number it reads false.
        /// </summary>
        public const int PARTIDA = 1;

        /// <summary>
        /// Unit-of-measure codes kept as short strings; the linear-metre code includes a trailing
        /// dot, so any comparison against it has to include that dot too.
        /// </summary>
        public const string UNIDAD_UNIDAD = "ud";
        public const string UNIDAD_METRO_L = "m.";
        public const string UNIDAD_METRO_2 = "m2";
        public const string UNIDAD_METRO_3 = "m3";

        /// <summary>
        /// Single-letter values for CertificacionPorMediciones; the parameterless constructor
        /// starts new records at the "S" value.
        /// </summary>
        public const string CERTIFICAR_MEDICION_SI = "S";
        public const string CERTIFICAR_MEDICION_NO = "N";

        public const int SUBCONTRATADO = 1;

        #region Atributos privados. Correspondencia 1 a 1 con atributos de la tabla
        /// <summary>
        /// Properties expose these fields under other names. The summary of each property gives the
        /// column it maps to with its declared type and size, which is the way to match a property
        /// to its field.
        /// </summary>
        private string obrCod;
        private string tpreCod;
        private string capCod;
        private int parDesCon;
        private string parDesCod;
        /// <summary>
        /// idBaseDatos is not among the parameters of the full constructor, so a record built that
        /// way holds null here until IdBaseDatos is assigned.
        /// </summary>
        private string idBaseDatos;
        private int parDesSit;
        private decimal parDesUni;
        private decimal parDesCost;
        private decimal parDesVent;
        private string parPar;
        private string parZon;
        private string parSubt;
        private string parUd;
        private string parPc;
        private int dsCodL;
        private string dsAcep;
        private decimal dsUniCon;
        private decimal dsUniPenEj;
        private decimal dsPrepPro;
        private decimal dsPv3;
        // report additions
        private decimal dssUniMaq;
        private decimal dssUniMo;
        private decimal dssUniMt;
        private decimal dssUniTot;
        private decimal dssImpMaq;
        private decimal dssImpMt;
        private decimal dssImpMo;
        private decimal dssImpTot;
        private int dssUbtMo;
        private int dssUbtMt;
        private int dssUbtMq;
        private int dssUbtTot;
        private int medNumL;
        private decimal parDesPor;
        private long pdlNum;
        private int parDesPla;
        // report additions
        private decimal dssUbtPa;
        private decimal dssImpPa;
        private int dssUniPa;
        private string pardesDes;
        private decimal parDesPC2;
        private decimal parDesPv;
        private decimal parDesPv2;
        private string parDesTipu;
        private int parDesOPar;
        private string parDesCmed;
        private int parDesNumL;
        private decimal parDesPMOI;
        private decimal parDesPMeA;
        private string parDesSubD;
        private string famDesCod;
        private string famSDesCod;
        private decimal parDesEsp;
        private decimal parDesDen;
        private string parDesLog;
        private decimal parDesPd;
        private string descripcion;
        private string parDesCoP;
        private string parDesCoH;
        private decimal parDesUniH;
        private int parDesOrden;
        private bool DssCap;
        private string codigoExterno;
        private string descripcionExterna;
        private string descripcionLargaExterna;
        private string parDesCodAjusteBase;
        private int ajusteCosteId;
        private int ajusteVentaId;
        /// <summary>
        /// Starts at the null-date value taken from DateUtil in the parameterless constructor
        /// rather than at DateTime's default, so a date never set reads as that value.
        /// </summary>
        private DateTime medFechaAjuste;
        private int medCerCodAjuste;
        /// <summary>
        /// The graph has no DataMember and no change tracking, and neither constructor nor Copy
        /// touches it. It is therefore null until assigned and is not carried through
        /// serialization.
        /// </summary>
        private Graph<string> grafo;
        #endregion

        /// <summary>
        /// Record kind, TIPO_UNIDAD_OBRA or TIPO_SUB_DESCOMP. The initializer runs only for
        /// constructed objects; DataContractSerializer runs neither constructors nor field
        /// initializers, so a deserialized record gets its kind only from the Type member.
        /// </summary>
        private string tipo = TIPO_UNIDAD_OBRA;

        /// <summary>
        /// Runs after DataContractSerializer has filled the members. Since no constructor ran,
        /// IsMovable is derived here from the deserialized Tipo: a unit of work ("1") becomes
        /// movable, a sub-decomposition ("2") does not, and a payload without Type leaves tipo null
        /// and the record not movable.
        /// </summary>
        [OnDeserialized]
        internal void setDeserialized(StreamingContext c)
        {
            IsMovable = (this.Tipo == TIPO_UNIDAD_OBRA);
        }

        #region Constructores
        /// <summary>
        /// Builds an empty unit-of-work record by writing fields directly, so
        /// ChangePersistenceState is not called and no key is flagged as changed.
        /// </summary>
        public Descompuesto()
        {
            this.obrCod = String.Empty;
            this.tpreCod = String.Empty;
            this.capCod = String.Empty;
            this.parDesCon = 0;
            this.parDesCod = String.Empty;
            this.idBaseDatos = String.Empty;
            this.parDesSit = 1;
            this.parDesUni = 0;
            this.parDesCost = 0;
            this.parDesVent = 0;
            // The access flags start at "?", "Z", "S" and single blanks rather than empty strings,
            // and Situacion starts at 1; these are the defaults of a new line, not the defaults of
            // the types.
            this.parPar = "?";
            this.parZon = "Z";
            this.parSubt = "S";
            this.parUd = " ";
            this.parPc = " ";
            this.dsCodL = 0;
            this.dsAcep = " ";
            this.dsUniCon = 0;
            this.dsUniPenEj = 0;
            this.dsPrepPro = 0;
            this.dsPv3 = 0;
            this.dssUniMaq = 0;
            this.dssUniMo = 0;
            this.dssUniMt = 0;
            this.dssUniTot = 0;
            this.dssImpMaq = 0;
            this.dssImpMt = 0;
            this.dssImpMo = 0;
            this.dssImpTot = 0;
            this.dssUbtMo = 0;
            this.dssUbtMt = 0;
            this.dssUbtMq = 0;
            this.dssUbtTot = 0;
            this.medNumL = 0;
            this.parDesPor = 0;
            this.pdlNum = 0;
            this.parDesPla = 0;
            // report additions
            this.dssUbtPa = 0;
            this.dssImpPa = 0;
            this.dssUniPa = 0;
            this.pardesDes = String.Empty;
            this.parDesPC2 = 0;
            this.parDesPv = 0;
            this.parDesPv2 = 0;
            this.parDesTipu = String.Empty;
            this.parDesOPar = 0;
            this.parDesCmed = CERTIFICAR_MEDICION_SI;
            this.parDesNumL = 0;
            this.parDesPMOI = 0;
            this.parDesPMeA = 0;
            this.parDesSubD = String.Empty;
            this.famDesCod = String.Empty;
            this.famSDesCod = String.Empty;
            this.parDesEsp = 0;
            this.parDesDen = 0;
            this.parDesLog = String.Empty;
            this.parDesPd = 0;
            this.descripcion = String.Empty;
            this.parDesCod = String.Empty;
            this.parDesCoP = String.Empty;
            this.parDesCoH = String.Empty;
            this.parDesUniH = 0;
            this.parDesOrden = 0; //0 indica que este descompuesto estaba guardado sin orden en la bbdd
            this.DssCap = false;
            this.codigoExterno = String.Empty;
            this.descripcionExterna = String.Empty;
            this.descripcionLargaExterna = String.Empty;
            // New records are movable; setDeserialized sets IsMovable for records created by the
            // serializer, which skips this constructor.
            this.IsMovable = true;
            parDesCodAjusteBase = String.Empty;
            ajusteCosteId = 0;
            ajusteVentaId = 0;
            medFechaAjuste = Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus;
            medCerCodAjuste = 0;
        }

        /// <summary>
        /// Rebuilds a record from stored column values, one parameter per field in field order, so
        /// positional arguments must follow that order exactly. Like the parameterless constructor
        /// it assigns fields directly with no change tracking; it leaves Tipo at unit of work and
        /// does not touch IsMovable.
        /// </summary>
        public Descompuesto(string obrCod, string tpreCod, string capCod, int parDesCon, string parDesCod,
                                    int parDesSit, decimal parDesUni, decimal parDesCost, decimal parDesVent,
                                    string parPar, string parZon, string parSubt, string parUd, string parPc,
                                    int dsCodL, string dsAcep, decimal dsUniCon, decimal dsUniPenEj,
                                    decimal dsPrepPro, decimal dsPv3,
                                    // report additions
                                    decimal dssUniMaq, decimal dssUniMo, decimal dssUniMt, decimal dssUniTot,
                                    decimal dssImpMaq, decimal dssImpMt, decimal dssImpMo, decimal dssImpTot,
                                    int dssUbtMo, int dssUbtMt, int dssUbtMq, int dssUbtTot,
                                    int medNumL, decimal parDesPor, long pdlNum, int parDesPla,
                                    // report additions
                                    decimal dssUbtPa, decimal dssImpPa, int dssUniPa,                                    
                                    string pardesDes, decimal parDesPC2,
                                    decimal parDesPv, decimal parDesPv2, string parDesTipu, int parDesOPar,
                                    string parDesCmed, int parDesNumL, decimal parDesPMOI, decimal parDesPMeA,
                                    string parDesSubD, string famDesCod, string famSDesCod, decimal parDesEsp,
                                    decimal parDesDen, string parDesLog, decimal parDesPd,
                                    string descripcion, string parDesCoP,
                                    string parDesCoH, decimal parDesUniH, int parDesOrden, bool dssCap,
                                    string codigoExterno, string descripcionExterna, string descripcionLargaExterna,
                                    string parDesCodAjusteBase, int ajusteCosteId, int ajusteVentaId, DateTime medFechaAjuste, int medCerCodAjuste)
        {
            this.obrCod = obrCod;
            this.tpreCod = tpreCod;
            this.capCod = capCod;
            this.parDesCon = parDesCon;
            this.parDesCod = parDesCod;
            this.parDesSit = parDesSit;
            this.parDesUni = parDesUni;
            this.parDesCost = parDesCost;
            this.parDesVent = parDesVent;
            this.parPar = parPar;
            this.parZon = parZon;
            this.parSubt = parSubt;
            this.parUd = parUd;
            this.parPc = parPc;
            this.dsCodL = dsCodL;
            this.dsAcep = dsAcep;
            this.dsUniCon = dsUniCon;
            this.dsUniPenEj = dsUniPenEj;
            this.dsPrepPro = dsPrepPro;
            this.dsPv3 = dsPv3;
            // report additions
            this.dssUniMaq = dssUniMaq;
            this.dssUniMo = dssUniMo;
            this.dssUniMt = dssUniMt;
            this.dssUniTot = dssUniTot;
            this.dssImpMaq = dssImpMaq;
            this.dssImpMt = dssImpMt;
            this.dssImpMo = dssImpMo;
            this.dssImpTot = dssImpTot;
            this.dssUbtMo = dssUbtMo;
            this.dssUbtMt = dssUbtMt;
            this.dssUbtMq = dssUbtMq;
            this.dssUbtTot = dssUbtTot;
            this.medNumL = medNumL;
            this.parDesPor = parDesPor;
            this.pdlNum = pdlNum;
            this.parDesPla = parDesPla;
            // report additions
            this.dssUbtPa = dssUbtPa;
            this.dssImpPa = dssImpPa;
            this.dssUniPa = dssUniPa;
            this.pardesDes = pardesDes;
            this.parDesPC2 = parDesPC2;
            this.parDesPv = parDesPv;
            this.parDesPv2 = parDesPv2;
            this.parDesTipu = parDesTipu;
            this.parDesOPar = parDesOPar;
            this.parDesCmed = parDesCmed;
            this.parDesNumL = parDesNumL;
            this.parDesPMOI = parDesPMOI;
            this.parDesPMeA = parDesPMeA;
            this.parDesSubD = parDesSubD;
            this.famDesCod = famDesCod;
            this.famSDesCod = famSDesCod;
            this.parDesEsp = parDesEsp;
            this.parDesDen = parDesDen;
            this.parDesLog = parDesLog;
            this.parDesPd = parDesPd;
            this.descripcion = descripcion;
            this.parDesCoP = parDesCoP;
            this.parDesCoH = parDesCoH;
            this.parDesUniH = parDesUniH;
            this.parDesOrden = parDesOrden;
            this.DssCap = dssCap;
            this.codigoExterno = codigoExterno;
            this.descripcionExterna = descripcionExterna;
            this.descripcionLargaExterna = descripcionLargaExterna;
            this.parDesCodAjusteBase = parDesCodAjusteBase;
            this.ajusteCosteId = ajusteCosteId;
            this.ajusteVentaId = ajusteVentaId;
            this.medFechaAjuste = medFechaAjuste;
            this.medCerCodAjuste = medCerCodAjuste;
        }
        #endregion

        #region Propiedades publicas
        /// <summary>
        ///((C|Id) tipo Character(5)
        ///PK)
        /// </summary>
        [DataMember(Name = "ProjectId", Order = 10)]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string Obra
        {
            get { return this.obrCod; }
            // Key column: a different value is stored, IsKeyChanged is raised and the change is
            // reported under "Obra". Assigning the value already held does nothing, because string
            // != compares contents. Presupuesto, Capitulo, Contrato, CodigoUnidadObra and the two
            // sub-decomposition codes follow the same pattern.
            set
            {
                if (this.obrCod != value)
                {
                    this.obrCod = value;

                    this.IsKeyChanged = true;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "Obra");
                }
            }
        }
        /// <summary>
        ///((C|NUm) tipo Character(10)
        ///PK)
        /// </summary>
        [DataMember(Name = "EstimateId", Order = 20)]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string Presupuesto
        {
            get { return this.tpreCod; }
            set
            {
                if (this.tpreCod != value)
                {
                    this.tpreCod = value;

                    this.IsKeyChanged = true;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "Presupuesto");
                }
            }
        }
        /// <summary>
        ///((C|Capvdp) tipo Character(10)
        ///PK)
        /// </summary>
        [DataMember(Name = "DivisionId", Order = 30)]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string Capitulo
        {
            get { return this.capCod; }
            set
            {
                if (this.capCod != value)
                {
                    this.capCod = value;

                    this.IsKeyChanged = true;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "Capitulo");
                }
            }
        }
        /// <summary>
        ///((N|Dcon) tipo Numeric(4, 0)
        ///PK)
        /// </summary>
        [DataMember(Name = "ContractNum", Order = 40)]
        [ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
        public int Contrato
        {
            get { return this.parDesCon; }
            set
            {
                if (this.parDesCon != value)
                {
                    this.parDesCon = value;

                    this.IsKeyChanged = true;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "Contrato");
                }
            }
        }
        /// <summary>
        ///((C|ParDesCod) tipo Character(15)
        ///PK)
        /// </summary>
        [DataMember(Name = "TaskId", Order = 50)]
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string CodigoUnidadObra
        {
            get { return this.parDesCod; }
            set
            {
                if (this.parDesCod != value)
                {
                    this.parDesCod = value;

                    this.IsKeyChanged = true;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoUnidadObra");
                }
            }
        }
        /// <summary>
        /// Code as seen through the current Tipo. A unit of work reads its unit-of-work code; a
        /// sub-decomposition reads its child code.
        /// </summary>
        [DataMember(Name = "TaskCode", Order = 60)]
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string Codigo
        {
            get
            {
                string result = string.Empty;
                // Any Tipo other than "1", null included, falls to the child code parDesCoH.
                if (this.Tipo == TIPO_UNIDAD_OBRA) result = this.parDesCod;
                else result = this.parDesCoH;
                return result;
            }
            // Unlike the other setters, this one has no equality check, so every assignment raises
            // IsKeyChanged and reports a change even when the value is the same. For a unit of
            // work, both parDesCod and parDesCoH receive the value; otherwise only parDesCoH does.
            // Example: with Tipo "2", setting "A1" leaves CodigoUnidadObra as it was and makes
            // Codigo read "A1".
            set
            {
                if (this.Tipo == TIPO_UNIDAD_OBRA)
                    this.parDesCod = value;
                this.parDesCoH = value;
                this.IsKeyChanged = true;
                // The change is reported under the column label, ParDesCod or ParDesCoH, rather
                // than a property name; for a unit of work only ParDesCod is reported although
                // parDesCoH was written as well.
                if (this.Tipo == TIPO_UNIDAD_OBRA)
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ParDesCod");
                else
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ParDesCoH");
            }
        }
        /// <summary>
        ///((C|IdBaseDatos) tipo Character(15))
        /// </summary>
        [DataMember(Name = "DbPriceId", Order = 70)]
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string IdBaseDatos
        {
            get { return this.idBaseDatos; }
            set
            {
                if (this.idBaseDatos != value)
                {
                    this.idBaseDatos = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdBaseDatos");
                }
            }
        }
        /// <summary>
        ///((N|ParDesSit) tipo Numeric(4, 0))
        /// </summary>
        [DataMember(Name = "Status", Order = 80)]
        public int Situacion
        {
            get { return this.parDesSit; }
            set
            {
                if (this.parDesSit != value)
                {
                    this.parDesSit = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "Situacion");
                }
            }
        }
        /// <summary>
        ///((D|ParDesUni) tipo Decimal(11, 3))
        /// </summary>
        [DataMember(Name = "Quantity", Order = 90)]
        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        public decimal UnidadesUnidadObra
        {
            get { return this.parDesUni; }
            set
            {
                if (this.parDesUni != value)
                {
                    this.parDesUni = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadesUnidadObra");
                }
            }
        }
        /// <summary>
        /// Quantity as seen through the current Tipo. It has no DataMember, so serialized
        /// quantities travel only as Quantity and SubTaskQuantity.
        /// </summary>
        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        public decimal Unidades
        {
            get
            {
                // The getter goes through the properties. With Tipo "2" and parDesUniH 3.5 it
                // returns 3.5 whatever parDesUni holds, and any Tipo other than "1", null
                // included, takes that branch.
                if (this.Tipo == TIPO_UNIDAD_OBRA) return this.UnidadesUnidadObra;
                return this.UnidadesSubdescompuesto;
            }
            set
            {
                if (this.Tipo == TIPO_UNIDAD_OBRA)
                {
                    if (this.parDesUni != value)
                    {
                        this.parDesUni = value;

                        // The unit-of-work branch writes the field directly and reports under the
                        // column label "ParDesUni", not under "UnidadesUnidadObra" as the plain
                        // property does.
                        ChangePersistenceState(PersistenceStateEnum.Modified, "ParDesUni");
                    }
                }
                else
                {
                    // This branch assigns through the UnidadesSubdescompuesto setter, which
                    // reports its own change under "UnidadesSubdescompuesto". The same change is
                    // therefore reported twice, the second time under "ParDesUniH".
                    if (this.UnidadesSubdescompuesto != value)
                    {
                        this.UnidadesSubdescompuesto = value;

                        ChangePersistenceState(PersistenceStateEnum.Modified, "ParDesUniH");
                    }
                }
            }
        }
        /// <summary>
        ///((D|ParDesCost) tipo Decimal(17, 5))
        /// </summary>
        [DataMember(Name = "ActualCost", Order = 100)]
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal PrecioCostoReal
        {
            get { return this.parDesCost; }
            set
            {
                if (this.parDesCost != value)
                {
                    this.parDesCost = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioCostoReal");
                }
            }
        }
        /// <summary>
        ///((D|ParDesVent) tipo Decimal(17, 5))
        /// </summary>
        [DataMember(Name = "ManualSalePrice", Order = 110)]
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal PrecioVentaManual
        {
            get { return this.parDesVent; }
            set
            {
                if (this.parDesVent != value)
                {
                    this.parDesVent = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioVentaManual");
                }
            }
        }
        /// <summary>
        ///((C|ParPar) tipo Character(1))
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string AccesoParticular
        {
            // Like every property here without a DataMember, this value is not part of the
            // serialized contract. After deserialization the field holds null rather than the "?"
            // the constructor sets.
            get { return this.parPar; }
            set
            {
                if (this.parPar != value)
                {
                    this.parPar = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "AccesoParticular");
                }
            }
        }
        /// <summary>
        ///((C|ParZon) tipo Character(1))
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string AccesoZonificacion
        {
            get { return this.parZon; }
            set
            {
                if (this.parZon != value)
                {
                    this.parZon = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "AccesoZonificacion");
                }
            }
        }
        /// <summary>
        ///((C|ParSubt) tipo Character(1))
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string AccesoSubcontratas
        {
            get { return this.parSubt; }
            set
            {
                if (this.parSubt != value)
                {
                    this.parSubt = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "AccesoSubcontratas");
                }
            }
        }
        /// <summary>
        ///((C|Par_UD) tipo Character(1))
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string AccesoUnidadesDeMedida
        {
            get { return this.parUd; }
            set
            {
                if (this.parUd != value)
                {
                    this.parUd = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "AccesoUnidadesDeMedida");
                }
            }
        }
        /// <summary>
        ///((C|Par_PC) tipo Character(1))
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string AccesoPrecioCosto
        {
            get { return this.parPc; }
            set
            {
                if (this.parPc != value)
                {
                    this.parPc = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "AccesoPrecioCosto");
                }
            }
        }
        /// <summary>
        ///((N|DsCodL) tipo Numeric(3, 0))
        /// </summary>
        [ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        public int UltimaLineaSubDescripcion
        {
            get { return this.dsCodL; }
            set
            {
                if (this.dsCodL != value)
                {
                    this.dsCodL = value;

                    // Reported under the column label "DsCodL" rather than under the property
                    // name, so anything matching changes by label must use that spelling.
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DsCodL");
                }
            }
        }
        /// <summary>
        ///((C|DsAcep) tipo Character(1))
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string Aceptado
        {
            get { return this.dsAcep; }
            set
            {
                if (this.dsAcep != value)
                {
                    this.dsAcep = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "Aceptado");
                }
            }
        }
        /// <summary>
        ///((D|DsUniCon) tipo Decimal(11, 3))
        /// </summary>
        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        public decimal UnidadesContratadas
        {
            get { return this.dsUniCon; }
            set
            {
                if (this.dsUniCon != value)
                {
                    this.dsUniCon = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadesContratadas");
                }
            }
        }
        /// <summary>
        ///((D|DsUniPenEj) tipo Decimal(11, 3))
        /// </summary>
        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        public decimal UnidadesPendientesEjecucion
        {
            get { return this.dsUniPenEj; }
            set
            {
                if (this.dsUniPenEj != value)
                {
                    this.dsUniPenEj = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadesPendientesEjecucion");
                }
            }
        }
        /// <summary>
        ///((D|DsPrepPro) tipo Decimal(17, 5))
        /// </summary>
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal PrecioPrevistoEnProyecto
        {
            get { return this.dsPrepPro; }
            set
            {
                if (this.dsPrepPro != value)
                {
                    this.dsPrepPro = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioPrevistoEnProyecto");
                }
            }
        }
        /// <summary>
        ///((D|DsPv3) tipo Decimal(17, 5))
        /// </summary>
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal PrecioVenta3
        {
            get { return this.dsPv3; }
            set
            {
                if (this.dsPv3 != value)
                {
                    this.dsPv3 = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioVenta3");
                }
            }
        }
        /// <summary>
        ///((D|DssUniMaq) tipo Decimal(11, 3))
        /// </summary>
        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        public decimal UnidadesSubcontrataMaquinaria
        {
            get { return this.dssUniMaq; }
            set
            {
                if (this.dssUniMaq != value)
                {
                    this.dssUniMaq = value;

                    // The label "UnidadesSubcontratadasMaquinaria" differs from the property name,
                    // as does "UnidadesSubcontratadasMaterial" for UnidadesSubcontrataMaterial; a
                    // change lookup by label has to use these spellings.
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadesSubcontratadasMaquinaria");
                }
            }
        }
        /// <summary>
        ///((D|DssUniMo) tipo Decimal(11, 3))
        /// </summary>
        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        public decimal UnidadesSubcontrataManoObra
        {
            get { return this.dssUniMo; }
            set
            {
                if (this.dssUniMo != value)
                {
                    this.dssUniMo = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadesSubcontrataManoObra");
                }
            }
        }
        /// <summary>
        ///((D|DssUniMt) tipo Decimal(11, 3))
        /// </summary>
        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        public decimal UnidadesSubcontrataMaterial
        {
            get { return this.dssUniMt; }
            set
            {
                if (this.dssUniMt != value)
                {
                    this.dssUniMt = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadesSubcontratadasMaterial");
                }
            }
        }
        /// <summary>
        ///((D|DssUniTot) tipo Decimal(11, 3))
        /// </summary>
        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        public decimal UnidadesSubcontrataTotal
        {
            get { return this.dssUniTot; }
            set
            {
                if (this.dssUniTot != value)
                {
                    this.dssUniTot = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadesSubcontrataTotal");
                }
            }
        }
        /// <summary>
        ///((D|DssImpMaq) tipo Decimal(17, 5))
        /// </summary>
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal ImporteSubcontrataMaquinaria
        {
            get { return this.dssImpMaq; }
            set
            {
                if (this.dssImpMaq != value)
                {
                    this.dssImpMaq = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteSubcontrataMaquinaria");
                }
            }
        }
        /// <summary>
        ///((D|DssImpMt) tipo Decimal(17, 5))
        /// </summary>
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal ImporteSubcontrataMaterial
        {
            get { return this.dssImpMt; }
            set
            {
                if (this.dssImpMt != value)
                {
                    this.dssImpMt = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteSubcontrataMaterial");
                }
            }
        }
        /// <summary>
        ///((D|DssImpMo) tipo Decimal(17, 5))
        /// </summary>
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal ImporteSubcontrataManoObra
        {
            get { return this.dssImpMo; }
            set
            {
                if (this.dssImpMo != value)
                {
                    this.dssImpMo = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteSubcontrataManoObra");
                }
            }
        }
        /// <summary>
        ///((D|DssImpTot) tipo Decimal(17, 5))
        /// </summary>
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal ImporteSubcontrataTotal
        {
            get { return this.dssImpTot; }
            set
            {
                if (this.dssImpTot != value)
                {
                    this.dssImpTot = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteSubcontrataTotal");
                }
            }
        }
        /// <summary>
        ///((N|DssUbtMo) tipo Numeric(0, 0))
        /// </summary>
        [DataMember(Name = "SubcontractorLabor", Order = 100)]
        public int SubcontrataManoObra
        {
            // SubcontrataManoObra, SubcontrataMaterial, SubcontrataMaquinaria and SubcontrataTotal
            // are serialized, while the subcontract unit and amount figures above are not. Order
            // 100 is shared with ActualCost, and DataContractSerializer orders members with equal
            // Order by name.
            get { return this.dssUbtMo; }
            set
            {
                if (this.dssUbtMo != value)
                {
                    this.dssUbtMo = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "SubcontrataManoObra");
                }
            }
        }
        /// <summary>
        ///((N|DssUbtMt) tipo Numeric(0, 0))
        /// </summary>
        [DataMember(Name = "SubcontractorMaterial", Order = 110)]
        public int SubcontrataMaterial
        {
            get { return this.dssUbtMt; }
            set
            {
                if (this.dssUbtMt != value)
                {
                    this.dssUbtMt = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "SubcontrataMaterial");
                }
            }
        }
        /// <summary>
        ///((N|DssUbtMq) tipo Numeric(0, 0))
        /// </summary>
        [DataMember(Name = "SubcontractorEquipment", Order = 120)]
        public int SubcontrataMaquinaria
        {
            get { return this.dssUbtMq; }
            set
            {
                if (this.dssUbtMq != value)
                {
                    this.dssUbtMq = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "SubcontrataMaquinaria");
                }
            }
        }
        /// <summary>
        ///((N|DssUbtTot) tipo Numeric(0, 0))
        /// </summary>
        [DataMember(Name = "SubcontractorTotal", Order = 130)]
        public int SubcontrataTotal
        {
            get { return this.dssUbtTot; }
            set
            {
                if (this.dssUbtTot != value)
                {
                    this.dssUbtTot = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "SubcontrataTotal");
                }
            }
        }
        /// <summary>
        ///((N|MedNumL) tipo Numeric(4, 0))
        /// </summary>
        [ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
        public int NumeroDeLineasSubfile
        {
            get { return this.medNumL; }
            set
            {
                if (this.medNumL != value)
                {
                    this.medNumL = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroDeLineasSubfile");
                }
            }
        }
        /// <summary>
        ///((D|ParDesPor) tipo Decimal(5, 2))
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public decimal PorcentajeDeRetencion
        {
            // The column is described as Decimal(5, 2), which holds up to 999.99; the decimal
            // property itself accepts any value and only the attribute expresses the limit.
            get { return this.parDesPor; }
            set
            {
                if (this.parDesPor != value)
                {
                    this.parDesPor = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "PorcentajeDeRetencion");
                }
            }
        }
        /// <summary>
        ///((N|PdlNum) tipo Numeric(10, 0))
        /// </summary>
        [DataMember(Name = "Line", Order = 65)]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        public long CodigoDeLinea
        {
            // A long backs this because the column is described as Numeric(10, 0), and ten digits
            // can exceed int's maximum of 2,147,483,647.
            get { return this.pdlNum; }
            set
            {
                if (this.pdlNum != value)
                {
                    this.pdlNum = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoDeLinea");
                }
            }
        }
        /// <summary>
        ///((N|ParDesPla) tipo Numeric(5, 0))
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public int CodigoDePlanificacion
        {
            get { return this.parDesPla; }
            set
            {
                if (this.parDesPla != value)
                {
                    this.parDesPla = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoDePlanificacion");
                }
            }
        }
        /// <summary>
        ///((D|DssUbtPa) tipo Decimal(11, 3))
        /// </summary>
        [DataMember(Name = "Resource", Order = 140)]
        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        public decimal Partida
        {
            // Despite the shared word, this decimal is independent of EsPartida and IsPartida; it
            // is only stored, copied and serialized as Resource.
            get { return this.dssUbtPa; }
            set
            {
                if (this.dssUbtPa != value)
                {
                    this.dssUbtPa = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "Partida");
                }
            }
        }
        /// <summary>
        ///((D|DssImpPa) tipo Decimal(17, 5))
        /// </summary>
        [DataMember(Name = "ResourceTotal", Order = 150)]
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal ImportePartida
        {
            get { return this.dssImpPa; }
            set
            {
                if (this.dssImpPa != value)
                {
                    this.dssImpPa = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImportePartida");
                }
            }
        }
        /// <summary>
        ///((N|DssUniPa) tipo Numeric(0, 0))
        /// </summary>
        [DataMember(Name = "ResourceQty", Order = 160)]
        public int UnidadesPartida
        {
            get { return this.dssUniPa; }
            set
            {
                if (this.dssUniPa != value)
                {
                    this.dssUniPa = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadesPartida");
                }
            }
        }
        /// <summary>
        ///((C|PardesDes) tipo Character(200))
        /// </summary>
        [DataMember(Name = "Description", Order = 66)]
        [ValidateMaxLength(200, "El largo no puede superar 200 caracteres.")]
        public string Descripcion
        {
            get { return this.pardesDes; }
            set
            {
                if (this.pardesDes != value)
                {
                    this.pardesDes = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
                }
            }
        }
        /// <summary>
        ///((D|ParDesPC2) tipo Decimal(17, 5))
        /// </summary>
        [DataMember(Name = "ResourceCostPrice", Order = 170)]
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal PrecioCostoPartida
        {
            get { return this.parDesPC2; }
            set
            {
                if (this.parDesPC2 != value)
                {
                    this.parDesPC2 = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioCostoPartida");
                }
            }
        }
        /// <summary>
        ///((D|ParDesPv) tipo Decimal(17, 5))
        /// </summary>
        [DataMember(Name = "SalePrice", Order = 180)]
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal PrecioVenta
        {
            get { return this.parDesPv; }
            set
            {
                if (this.parDesPv != value)
                {
                    this.parDesPv = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioVenta");
                }
            }
        }
        /// <summary>
        ///((D|ParDesPv2) tipo Decimal(17, 5))
        /// </summary>
        [DataMember(Name = "ResourceSalePrice", Order = 190)]
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal PrecioVentaPartida
        {
            get { return this.parDesPv2; }
            set
            {
                if (this.parDesPv2 != value)
                {
                    this.parDesPv2 = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioVentaPartida");
                }
            }
        }
        /// <summary>
        ///((C|ParDesTipu) tipo Character(3))
        /// </summary>
        [DataMember(Name = "TaskType", Order = 68)]
        [ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
        public string TipoDescompuesto
        {
            get { return this.parDesTipu; }
            set
            {
                if (this.parDesTipu != value)
                {
                    this.parDesTipu = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoDescompuesto");
                }
            }
        }
        /// <summary>
        ///((N|ParDesOPar) tipo Numeric(0, 0))
        /// </summary>
        [DataMember(Name = "IsResourceType", Order = 139)]
        public int EsPartida
        {
            // Numeric flag read by IsPartida; only the value PARTIDA (1) counts, so 0 from the
            // constructor or any other number makes IsPartida false.
            get { return this.parDesOPar; }
            set
            {
                if (this.parDesOPar != value)
                {
                    this.parDesOPar = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "EsPartida");
                }
            }
        }
        /// <summary>
        ///((C|ParDesCmed) tipo Character(1))
        /// </summary>
        [DataMember(Name = "Certification", Order = 200)]
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string CertificacionPorMediciones
        {
            // New records start at CERTIFICAR_MEDICION_SI. The setter itself does not restrict the
            // value to the two constants; it stores any different string.
            get { return this.parDesCmed; }
            set
            {
                if (this.parDesCmed != value)
                {
                    this.parDesCmed = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "CertificacionPorMediciones");
                }
            }
        }
        /// <summary>
        ///((N|ParDesNumL) tipo Numeric(3, 0))
        /// </summary>
        [ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        public int NumeroDeLineasDescripcion
        {
            get { return this.parDesNumL; }
            set
            {
                if (this.parDesNumL != value)
                {
                    this.parDesNumL = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroDeLineasDescripcion");
                }
            }
        }
        /// <summary>
        ///((D|ParDesPMOI) tipo Decimal(5, 2))
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public decimal PorcentajeManoObraIndirecta
        {
            get { return this.parDesPMOI; }
            set
            {
                if (this.parDesPMOI != value)
                {
                    this.parDesPMOI = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "PorcentajeManoObraIndirecta");
                }
            }
        }
        /// <summary>
        ///((D|ParDesPMeA) tipo Decimal(5, 2))
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public decimal PorcentajeTotalAbsoluto
        {
            get { return this.parDesPMeA; }
            set
            {
                if (this.parDesPMeA != value)
                {
                    this.parDesPMeA = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "PorcentajeTotalAbsoluto");
                }
            }
        }
        /// <summary>
        ///((C|ParDesSubD) tipo Character(1))
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string TieneDescripcionDeSubcontrata
        {
            get { return this.parDesSubD; }
            set
            {
                if (this.parDesSubD != value)
                {
                    this.parDesSubD = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "TieneDescripcionDeSubcontrata");
                }
            }
        }
        /// <summary>
        ///((C|FamDesCod) tipo Character(5))
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string CodigoFamilia
        {
            get { return this.famDesCod; }
            set
            {
                if (this.famDesCod != value)
                {
                    this.famDesCod = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoFamilia");
                }
            }
        }
        /// <summary>
        ///((C|FamSDesCod) tipo Character(5))
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string CodigoSubFamilia
        {
            get { return this.famSDesCod; }
            set
            {
                if (this.famSDesCod != value)
                {
                    this.famSDesCod = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoSubFamilia");
                }
            }
        }
        /// <summary>
        ///((D|ParDesEsp) tipo Decimal(5, 3))
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public decimal Espesor
        {
            // Espesor and Densidad are described as Decimal(5, 3), so the columns hold up to
            // 99.999; the properties themselves take any decimal.
            get { return this.parDesEsp; }
            set
            {
                if (this.parDesEsp != value)
                {
                    this.parDesEsp = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "Espesor");
                }
            }
        }
        /// <summary>
        ///((D|ParDesDen) tipo Decimal(5, 3))
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public decimal Densidad
        {
            get { return this.parDesDen; }
            set
            {
                if (this.parDesDen != value)
                {
                    this.parDesDen = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "Densidad");
                }
            }
        }
        /// <summary>
        ///((C|ParDesLog) tipo Character(60))
        /// </summary>
        [ValidateMaxLength(60, "El largo no puede superar 60 caracteres.")]
        public string RutaLogotipo
        {
            get { return this.parDesLog; }
            set
            {
                if (this.parDesLog != value)
                {
                    this.parDesLog = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "RutaLogotipo");
                }
            }
        }
        /// <summary>
        ///((D|ParDesPd) tipo Decimal(11, 3))
        /// </summary>
        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        public decimal ProduccionDiara
        {
            get { return this.parDesPd; }
            set
            {
                if (this.parDesPd != value)
                {
                    this.parDesPd = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProduccionDiara");
                }
            }
        }
        /// <summary>
        ///((C|Descripcion) tipo Character(4000))
        /// </summary>
        [DataMember(Name = "LargeDescription", Order = 67)]
        [ValidateMaxLength(4000, "El largo no puede superar 4000 caracteres.")]
        public string DescripcionLarga
        {
            // Long text of up to 4000 characters, separate from the 200-character Descripcion used
            // by the two composite-name properties further down.
            get { return this.descripcion; }
            set
            {
                if (this.descripcion != value)
                {
                    this.descripcion = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "DescripcionLarga");
                }
            }
        }
        /// <summary>
        ///((C|ParDesCoP) tipo Character(15))
        /// </summary>
        [DataMember(Name = "ParentId", Order = 85)]
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string CodigoPadreSubdescompuesto
        {
            // Parent code of a sub-decomposition. It is a key here and raises IsKeyChanged, and
            // Equals and GetHashCode include it only when Tipo is TIPO_SUB_DESCOMP.
            get { return this.parDesCoP; }
            set
            {
                if (this.parDesCoP != value)
                {
                    this.parDesCoP = value;

                    this.IsKeyChanged = true;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoPadreSubdescompuesto");
                }
            }
        }
        /// <summary>
        ///((C|ParDesCoH) tipo Character(15))
        /// </summary>
        [DataMember(Name = "SubTaskId", Order = 86)]
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string CodigoSubdescompuesto
        {
            get { return this.parDesCoH; }
            set
            {
                // Writes the same field that Codigo writes for a sub-decomposition, but behind the
                // normal equality check and under the label "CodigoSubdescompuesto".
                if (this.parDesCoH != value)
                {
                    this.parDesCoH = value;

                    this.IsKeyChanged = true;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoSubdescompuesto");
                }
            }
        }
        /// <summary>
        ///((D|ParDesUniH) tipo Decimal(11, 3))
        /// </summary>
        [DataMember(Name = "SubTaskQuantity", Order = 91)]
        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        public decimal UnidadesSubdescompuesto
        {
            // Backs the sub-decomposition branch of Unidades. Setting it directly reports one
            // change, while setting it through Unidades reports two.
            get { return this.parDesUniH; }
            set
            {
                if (this.parDesUniH != value)
                {
                    this.parDesUniH = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadesSubdescompuesto");
                }
            }
        }
        /// <summary>
        ///((N|ParDesOrden) tipo Numeric(3, 0))
        /// </summary>
        [DataMember(Name = "ORder", Order = 210)]
        [ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        public int Orden
        {
            // Serialized under the name "ORder" with that casing; DataContract member names are
            // case-sensitive, so a client must use it exactly.
            get { return this.parDesOrden; }
            set
            {
                if (this.parDesOrden != value)
                {
                    this.parDesOrden = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "Orden");
                }
            }
        }
        /// <summary>
        ///  Le aumentando propiedad para poder dar funcionalidad de poder desplazarse por todos los elementos de la lista tanto si es de tipo NodoDescompuesto como si es de tipo NodoSubdescompuesto. 
        /// </summary>
        [DataMember(Name = "Type", Order = 69)]
        public string Tipo
        {
            get { return tipo; }
            // No change tracking and no update of IsMovable: changing Tipo only switches what
            // Codigo, Unidades, Equals and GetHashCode look at. Example: set Codigo "X" while Tipo
            // is "1" (both codes become "X"), then set Tipo "2"; Codigo now reads parDesCoH and
            // still shows "X".
            set
            {
                tipo = value;
            }
        }

        /// <summary>
        ///((N|DssCap) tipo Numeric(0, 0))
        /// </summary>
        [DataMember(Name = "HasSubcontractParent", Order = 220)]
        public bool HayPadreSucontratado
        {
            get { return this.DssCap; }
            set
            {
                if (this.DssCap != value)
                {
                    this.DssCap = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "HayPadreSucontratado");
                }
            }
        }
        /// <summary>
        ///((N|CodigoExterno) tipo Character(100))
        /// </summary>
        [DataMember(Name = "ExternalCode", Order = 230)]
        public string CodigoExterno
        {
            // CodigoExterno and the two external descriptions carry no ValidateMaxLength
            // attribute, unlike most string properties here; their declared sizes appear only in
            // the summaries.
            get { return this.codigoExterno; }
            set
            {
                if (this.codigoExterno != value)
                {
                    this.codigoExterno = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoExterno");
                }
            }
        }
        /// <summary>
        ///((N|DescripcionExterna) tipo Character(500))
        /// </summary>
        [DataMember(Name = "ExternalDescription", Order = 240)]
        public string DescripcionExterna
        {
            get { return this.descripcionExterna; }
            set
            {
                if (this.descripcionExterna != value)
                {
                    this.descripcionExterna = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "DescripcionExterna");
                }
            }
        }

        /// <summary>
        ///((N|DescripcionLargaExterna) tipo Character(1000))
        /// </summary>
        [DataMember(Name = "ExternalLongDescription", Order = 250)]
        public string DescripcionLargaExterna
        {
            get { return this.descripcionLargaExterna; }
            set
            {
                if (this.descripcionLargaExterna != value)
                {
                    this.descripcionLargaExterna = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "DescripcionLargaExterna");
                }
            }
        }

        /// <summary>
        ///((C|ParDesCodAjusteBase) tipo Character(30))
        /// </summary>
        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMember(Name = "baseAdjustmentTaskId", Order = 500)]
        public string ParDesCodAjusteBase
        {
            // Allows up to 30 characters, twice the 15 of the other task codes. Its Order 500 is
            // shared with IsSelected, so the serializer places the two by name.
            get { return this.parDesCodAjusteBase; }
            set
            {
                if (this.parDesCodAjusteBase != value)
                {
                    this.parDesCodAjusteBase = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "ParDesCodAjusteBase");
                }
            }
        }

        /// <summary>
        ///((N|AjusteCosteId) tipo Numeric(8, 0))
        /// </summary>
        [DataMember(Name = "costAdjustmentId", Order = 510)]
        public int AjusteCosteId
        {
            // AjusteCosteId and AjusteVentaId start at 0 in the parameterless constructor and are
            // tracked like any other column.
            get { return this.ajusteCosteId; }
            set
            {
                if (this.ajusteCosteId != value)
                {
                    this.ajusteCosteId = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "AjusteCosteId");
                }
            }
        }

        /// <summary>
        ///((N|AjusteVentaId) tipo Numeric(8, 0))
        /// </summary>
        [DataMember(Name = "saleAdjustmentId", Order = 520)]
        public int AjusteVentaId
        {
            get { return this.ajusteVentaId; }
            set
            {
                if (this.ajusteVentaId != value)
                {
                    this.ajusteVentaId = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "AjusteVentaId");
                }
            }
        }

        /// <summary>
        ///((D|MedFechaAjuste) tipo Date())
        /// </summary>
        [DataMember(Name = "costAdjustmentControlDate", Order = 530)]
        public DateTime MedFechaAjuste
        {
            get { return this.medFechaAjuste; }
            set
            {
                // DateTime != compares ticks, so any difference down to a tick counts as a change;
                // the starting value is the null-date value from DateUtil.
                if (this.medFechaAjuste != value)
                {
                    this.medFechaAjuste = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "MedFechaAjuste");
                }
            }
        }

        /// <summary>
        ///((N|MedCerCodAjuste) tipo Numeric(8, 0))
        /// </summary>
        [DataMember(Name = "saleAdjustmentControlId", Order = 540)]
        public int MedCerCodAjuste
        {
            get { return this.medCerCodAjuste; }
            set
            {
                if (this.medCerCodAjuste != value)
                {
                    this.medCerCodAjuste = value;

                    ChangePersistenceState(PersistenceStateEnum.Modified, "MedCerCodAjuste");
                }
            }
        }

        /// <summary>
        ///((O|Grafo) tipo Object())
        /// </summary>
        public Graph<string> Grafo
        {
            get { return this.grafo; }
            set
            {
                this.grafo = value;
            }
        }

        /// <summary>
        /// Computed from EsPartida and given an empty setter, so a value arriving as IsResource
        /// during deserialization is discarded and the getter keeps following EsPartida. It shares
        /// Order 139 with IsResourceType, and the serializer orders the two by name.
        /// </summary>
        [DataMember(Name = "IsResource", Order = 139)]
        public bool IsPartida
        {
            get { return this.EsPartida == PARTIDA; }
            set { }
        }

        /// <summary>
        /// Only a scratch field: the getter below rewrites it from Descripcion and Codigo on every
        /// read, so a value stored by the setter is never returned.
        /// </summary>
        protected string _descripciondescompuesto_codigodescompuesto;

        [DataMember(Name = "readonly_DescriptionAndId", Order = 66)]
        public string DescripcionDescompuesto_CodigoDescompuesto
        {
            get
            {
                // Example: Descripcion "Muro" with Codigo "U01" gives "Muro [U01]". For a
                // sub-decomposition, Codigo is the child code, so the bracket shows parDesCoH.
                _descripciondescompuesto_codigodescompuesto = this.Descripcion + " [" + this.Codigo + "]";
                return _descripciondescompuesto_codigodescompuesto;
            }
            set
            {
                _descripciondescompuesto_codigodescompuesto = value;
            }
        }

        private string _NombreCompuesto = string.Empty;

        [DataMember(Name = "readonly_DescriptionAndCode", Order = 66)]
        public string NombreCompuesto
        {
            get
            {
                // Same format as above but always with CodigoUnidadObra, whatever Tipo is. A
                // sub-decomposition with unit code "U01" and child code "S05" reads "Muro [U01]"
                // here and "Muro [S05]" above.
                _NombreCompuesto = this.Descripcion + " [" + this.CodigoUnidadObra + "]";
                return _NombreCompuesto;
            }
            set
            {
                _NombreCompuesto = value;
            }
        }

        /// <summary>
        /// IsSelected and the three percentage-based values below are plain auto-properties: no
        /// change tracking, not set by either constructor and not transferred by Copy.
        /// </summary>
        [DataMember(Name = "IsSelected", Order = 500)]
        public bool IsSelected
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing in this class computes these three totals; they hold whatever a caller assigns.
        /// </summary>
        [DataMember(Name = "SalePriceUsingPercentageConcepts", Order = 510)]
        public decimal PrecioVentaConPorcentuales
        {
            get;
            set;
        }

        [DataMember(Name = "DiffUsingPercentageConcepts", Order = 520)]
        public decimal DiferenciaConPrecioPorcentual
        {
            get;
            set;
        }

        [DataMember(Name = "TotalUsingPercentageConcepts", Order = 530)]
        public decimal TotalPorcentuales
        {
            get;
            set;
        }
#endregion        


#region Metodos publicos
        /// <summary>
        /// Two records are equal when both are Descompuesto with the same work, budget, chapter,
        /// contract, unit-of-work code and Tipo; sub-decompositions must also match on parent and
        /// child codes. Any other argument, null included, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {

            bool result = false;
            if (obj is Descompuesto)
            {
                // Equals is called on this record's own fields, so they must be non-null; a null
                // field on this side throws, while a null on the other side only gives false. Tipo
                // goes through the static string.Equals, which accepts nulls on both sides.
                result = this.obrCod.Equals(((Descompuesto)obj).Obra)
                            && this.tpreCod.Equals(((Descompuesto)obj).Presupuesto)
                            && this.capCod.Equals(((Descompuesto)obj).Capitulo)
                            && this.parDesCon.Equals(((Descompuesto)obj).Contrato)
                            && this.parDesCod.Equals(((Descompuesto)obj).CodigoUnidadObra)
                            && string.Equals(this.Tipo, ((Descompuesto)obj).Tipo);
                // Tipo has already matched, so checking this side decides for both; two units of
                // work stay equal even if their parent or child codes differ.
                if (this.Tipo == TIPO_SUB_DESCOMP)
                {
                    result = result
                        && this.parDesCoP.Equals(((Descompuesto)obj).CodigoPadreSubdescompuesto)
                        && this.parDesCoH.Equals(((Descompuesto)obj).CodigoSubdescompuesto)
                    ;
                }

            }
            return result;
        }

        /// <summary>
        /// Hashes the key columns Equals compares, so equal records get equal hashes. Tipo itself
        /// is not hashed; it only decides whether parent and child codes are added.
        /// </summary>
        public override int GetHashCode()
        {

            // The columns are joined without separators, so work "1" with budget "23" hashes like
            // work "12" with budget "3". Such pairs only share a hash code and still compare
            // unequal.
            int result = getSHA1((this.obrCod + this.tpreCod + this.capCod + this.parDesCon.ToString() + this.parDesCod)).GetHashCode();
            if (this.Tipo == TIPO_SUB_DESCOMP)
            {
                // For a sub-decomposition, a second hash of parent plus child code is added to the
                // first, matching the extra checks in Equals; a null code here concatenates as an
                // empty string.
                result = result + getSHA1((this.parDesCoP + this.CodigoSubdescompuesto)).GetHashCode();
            }

            return result;
        }

        #region Copy
        /// <summary>
        /// Takes every persisted column from another Descompuesto through the public setters. Each
        /// value that differs is reported as modified and key columns raise IsKeyChanged, while
        /// values already equal cause no report.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            // A cast, not a type test: another BusinessObject type throws InvalidCastException,
            // and null passes the cast and then fails at the first property read.
            Descompuesto objTyped = (Descompuesto)objBO;

            // The plain properties are used rather than Codigo and Unidades, so the result does
            // not depend on this record's current Tipo, which is only copied further down.
            this.Obra = objTyped.Obra;
            this.Presupuesto = objTyped.Presupuesto;
            this.Capitulo = objTyped.Capitulo;
            this.Contrato = objTyped.Contrato;
            this.CodigoUnidadObra = objTyped.CodigoUnidadObra;
            this.Situacion = objTyped.Situacion;
            this.UnidadesUnidadObra = objTyped.UnidadesUnidadObra;
            this.PrecioCostoReal = objTyped.PrecioCostoReal;
            this.PrecioVentaManual = objTyped.PrecioVentaManual;
            this.AccesoParticular = objTyped.AccesoParticular;
            this.AccesoZonificacion = objTyped.AccesoZonificacion;
            this.AccesoSubcontratas = objTyped.AccesoSubcontratas;
            this.AccesoUnidadesDeMedida = objTyped.AccesoUnidadesDeMedida;
            this.AccesoPrecioCosto = objTyped.AccesoPrecioCosto;
            this.UltimaLineaSubDescripcion = objTyped.UltimaLineaSubDescripcion;
            this.Aceptado = objTyped.Aceptado;
            this.UnidadesContratadas = objTyped.UnidadesContratadas;
            this.UnidadesPendientesEjecucion = objTyped.UnidadesPendientesEjecucion;
            this.PrecioPrevistoEnProyecto = objTyped.PrecioPrevistoEnProyecto;
            this.PrecioVenta3 = objTyped.PrecioVenta3;
            this.UnidadesSubcontrataMaquinaria = objTyped.UnidadesSubcontrataMaquinaria;
            this.UnidadesSubcontrataManoObra = objTyped.UnidadesSubcontrataManoObra;
            this.UnidadesSubcontrataMaterial = objTyped.UnidadesSubcontrataMaterial;
            this.UnidadesSubcontrataTotal = objTyped.UnidadesSubcontrataTotal;
            this.ImporteSubcontrataMaquinaria = objTyped.ImporteSubcontrataMaquinaria;
            this.ImporteSubcontrataMaterial = objTyped.ImporteSubcontrataMaterial;
            this.ImporteSubcontrataManoObra = objTyped.ImporteSubcontrataManoObra;
            this.ImporteSubcontrataTotal = objTyped.ImporteSubcontrataTotal;
            this.SubcontrataManoObra = objTyped.SubcontrataManoObra;
            this.SubcontrataMaterial = objTyped.SubcontrataMaterial;
            this.SubcontrataMaquinaria = objTyped.SubcontrataMaquinaria;
            this.SubcontrataTotal = objTyped.SubcontrataTotal;
            this.NumeroDeLineasSubfile = objTyped.NumeroDeLineasSubfile;
            this.PorcentajeDeRetencion = objTyped.PorcentajeDeRetencion;
            this.CodigoDeLinea = objTyped.CodigoDeLinea;
            this.CodigoDePlanificacion = objTyped.CodigoDePlanificacion;
            this.Partida = objTyped.Partida;
            this.ImportePartida = objTyped.ImportePartida;
            this.UnidadesPartida = objTyped.UnidadesPartida;
            this.Descripcion = objTyped.Descripcion;
            this.PrecioCostoPartida = objTyped.PrecioCostoPartida;
            this.PrecioVenta = objTyped.PrecioVenta;
            this.PrecioVentaPartida = objTyped.PrecioVentaPartida;
            this.TipoDescompuesto = objTyped.TipoDescompuesto;
            this.EsPartida = objTyped.EsPartida;
            this.CertificacionPorMediciones = objTyped.CertificacionPorMediciones;
            this.NumeroDeLineasDescripcion = objTyped.NumeroDeLineasDescripcion;
            this.PorcentajeManoObraIndirecta = objTyped.PorcentajeManoObraIndirecta;
            this.PorcentajeTotalAbsoluto = objTyped.PorcentajeTotalAbsoluto;
            this.TieneDescripcionDeSubcontrata = objTyped.TieneDescripcionDeSubcontrata;
            this.CodigoFamilia = objTyped.CodigoFamilia;
            this.CodigoSubFamilia = objTyped.CodigoSubFamilia;
            this.Espesor = objTyped.Espesor;
            this.Densidad = objTyped.Densidad;
            this.RutaLogotipo = objTyped.RutaLogotipo;
            this.ProduccionDiara = objTyped.ProduccionDiara;
            this.DescripcionLarga = objTyped.DescripcionLarga;
            this.IdBaseDatos = objTyped.IdBaseDatos;
            this.HayPadreSucontratado = objTyped.HayPadreSucontratado;
            this.CodigoExterno = objTyped.CodigoExterno;
            this.DescripcionExterna = objTyped.DescripcionExterna;
            this.DescripcionLargaExterna = objTyped.DescripcionLargaExterna;
            this.CodigoPadreSubdescompuesto = objTyped.CodigoPadreSubdescompuesto;
            this.CodigoSubdescompuesto = objTyped.CodigoSubdescompuesto;
            this.UnidadesSubdescompuesto = objTyped.UnidadesSubdescompuesto;
            this.Orden = objTyped.Orden;
            // tipo and parDesSit are written into the fields, so a change of kind is not reported
            // and IsMovable keeps its current value; parDesSit was already set through Situacion
            // above.
            this.tipo = objTyped.tipo;
            this.parDesSit = objTyped.parDesSit;
            this.ParDesCodAjusteBase = objTyped.ParDesCodAjusteBase;
            this.AjusteCosteId = objTyped.AjusteCosteId;
            this.AjusteVentaId = objTyped.AjusteVentaId;
            this.MedFechaAjuste = objTyped.MedFechaAjuste;
            // Last copied column. Grafo, IsSelected and the three percentage-based values are not
            // copied, so the target keeps its own.
            this.MedCerCodAjuste = objTyped.MedCerCodAjuste;
        }
        #endregion
#endregion
    }
}
