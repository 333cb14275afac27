/*
 * Wraps one budget or price-database element (Capitulo, Descompuesto, Unitario, NivelPrecios,
 * DescompuestoPrecios or UnitarioPrecios) as a tree node and gives it one set of properties for
 * code, descriptions, quantity, prices, totals, line number, state and subcontract status.
 * Assigning Elemento picks TipoNodo from the element's runtime class name. Most other properties
 * then switch on TipoNodo and cast Elemento with `as` to read or write the matching field of that
 * element. Setters report changes through ChangePersistenceState with the property's name. Totals
 * are computed on each read from rounded quantity and price, except for chapters, which return
 * stored totals. Equality and hashing follow the wrapped element.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using EvilAttributes;
using Zalvovex.Renrerix.Utils;
using MidpointRounding = Zalvovex.Renrerix.Utils.MidpointRounding;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos
{
    /// <summary>
    /// Serialized as "EstimateNode" in namespace "Core", using the English DataMember names below.
    /// Several members share an Order value (100, 110, 120 and 130 each appear twice); within a
    /// shared Order the serializer sorts those members by name.
    /// </summary>
    [DataContract(Name = "EstimateNode", Namespace = "Core")]
    public class NodoPresupuesto : BusinessObject
    {
        /// <summary>
        /// These backing fields keep the last value seen, not the element's data. Unidades,
        /// UnidadMedida, PrecioCosto, PrecioVenta, CodigoContrato and NumeroLinea refresh theirs on
        /// every read. codigo, descripcion and estado are written only by their setters. Each
        /// setter compares the incoming value against its field to decide whether anything changed.
        /// </summary>
        string codigo = string.Empty;
        int codigoContrato;
        string descripcion = string.Empty;
        string descripcionLarga = string.Empty;
        int estado;
        string unidadMedida = string.Empty;
        Decimal unidades;
        private decimal precioCosto;
        private decimal precioVenta;
        /// <summary>
        /// These totals are written and returned only when TipoNodo is Capitulo. For other types,
        /// the total is computed from quantity and price.
        /// </summary>
        private decimal totalVentaCap;
        private decimal totalCostoCap;
        /// <summary>
        /// Parent node. The typed constructor points it at the node itself.
        /// </summary>
        private NodoPresupuesto objPadre;
        /// <summary>
        /// The wrapped element. Its simple class name decides TipoNodo when it is assigned through
        /// Elemento.
        /// </summary>
        private BusinessObject objElemento;
        /// <summary>
        /// Every type switch in this class reads this value. It must agree with Elemento's class,
        /// or the `as` casts yield null.
        /// </summary>
        private TipoNodoPres eTipoNodo;

        // Numero de niveles profundidad en navegacion
        private int iNivel_profundidad;

        private bool bDisabled;
        /// <summary>
        /// These rounding digit counts default to 2. TotalCosto and TotalVenta use them to round
        /// quantity, unit price and the product.
        /// </summary>
        private int iDigitosTotalCosto = 2;
        private int iDigitosTotalVenta = 2;
        private int iDigitosCantidad = 2;
        private int iDigitosPCosto = 2;
        private int iDigitosPVenta = 2;

        public const string ERROR_DESCOMP_CICLO = "1";
        private string sErrorCode = string.Empty;

        /// <summary>
        /// These are the possible results of the Subcontrata getter. SUBCONTRATA_VACIO is what it
        /// returns when no subcontract flag applies and for node types it does not examine.
        /// </summary>
        public const int SUBCONTRATA_TOTAL = 0;
        public const int SUBCONTRATA_PARCIAL = 1;
        public const int SUBCONTRATA_VACIO = 2;
        private int subcontrata;
        private long nroLinea;
        private string imagen;
        private Origen origen = Origen.Ninguno;
        /// <summary>
        /// Serialized separately from Elemento. Nothing in this class reads these two fields apart
        /// from their own properties.
        /// </summary>
        private DescompuestoPrecios descompuestoPrecios;
        private UnitarioPrecios unitarioPrecios;
        /// <summary>
        /// Set to true by quantity changes and by cost changes on resource nodes. Nothing in this
        /// class resets it.
        /// </summary>
        private bool bCambioPrecio;
        private bool bHaySubcontrata;

        /// <summary>
        /// Leaves Elemento and Padre null and TipoNodo at its enum default until Elemento is
        /// assigned.
        /// </summary>
        public NodoPresupuesto()
        {
        }

        /// <summary>
        /// Sets the type up front and makes the node its own parent. Elemento is still null
        /// afterwards, so any property that casts Elemento needs an element assigned first.
        /// </summary>
        public NodoPresupuesto(TipoNodoPres eTipoPre)
        {
            TipoNodo = eTipoPre;
            Padre = this;
        }

        #region atributos no persistentes
        /// <summary>
        /// Not part of the data contract. Its setter calls OnPropertyChanged directly instead of
        /// ChangePersistenceState.
        /// </summary>
        public string Imagen
        {
            get { return imagen; }
            set
            {
                imagen = value;
                OnPropertyChanged("Imagen");
            }
        }

        /// <summary>
        /// True when the element's simple class name is Capitulo, Descompuesto or Unitario.
        /// Price-database elements give false. Reading this calls GetType on Elemento, so Elemento
        /// must be set.
        /// </summary>
        public Boolean IsPresupuesto
        {
            get
            {
                Boolean bIsPresupuesto = false;

                switch (objElemento.GetType().Name)
                {
                    case "Capitulo":
                    case "Descompuesto":
                    case "Unitario":
                        bIsPresupuesto = true;
                        break;
                }

                return bIsPresupuesto;
            }
        }

        /// <summary>
        /// Read only from the three budget element classes. Price-database and other elements give
        /// an empty string.
        /// </summary>
        public string Obra
        {
            get
            {
                String sObra = string.Empty;

                switch (objElemento.GetType().Name)
                {
                    case "Capitulo":
                        sObra = (objElemento as Capitulo).Obra;
                        break;
                    case "Descompuesto":
                        sObra = (objElemento as Descompuesto).Obra;
                        break;
                    case "Unitario":
                        sObra = (objElemento as Unitario).Obra;
                        break;
                }

                return sObra;
            }
        }

        /// <summary>
        /// Same dispatch as Obra. The local variable named sObra holds the element's Presupuesto
        /// value here.
        /// </summary>
        public string Presupuesto
        {
            get
            {
                String sObra = String.Empty;

                switch (objElemento.GetType().Name)
                {
                    case "Capitulo":
                        sObra = (objElemento as Capitulo).Presupuesto;
                        break;
                    case "Descompuesto":
                        sObra = (objElemento as Descompuesto).Presupuesto;
                        break;
                    case "Unitario":
                        sObra = (objElemento as Unitario).Presupuesto;
                        break;
                }

                return sObra;
            }
        }

        /// <summary>
        /// Only the three price-database classes carry a database id. Budget elements give an empty
        /// string.
        /// </summary>
        public String IdBaseDatos
        {
            get
            {
                string sId = String.Empty;

                switch (objElemento.GetType().Name)
                {
                    case "NivelPrecios":
                        sId = (objElemento as NivelPrecios).IdBaseDatos;
                        break;
                    case "DescompuestoPrecios":
                        sId = (objElemento as DescompuestoPrecios).IdBaseDatos;
                        break;
                    case "UnitarioPrecios":
                        sId = (objElemento as UnitarioPrecios).IdBaseDatos;
                        break;
                }

                return sId;
            }
        }

        /// <summary>
        /// Plain accessor with no change tracking. It shares Order 100 with HaySubcontrata.
        /// </summary>
        [DataMember(Name = "ParentNode", Order = 100)]
        public NodoPresupuesto Padre
        {
            get { return objPadre; }
            set { objPadre = value; }
        }

        /// <summary>
        /// Not serialized and not tracked. It holds the navigation depth kept by callers.
        /// </summary>
        public int NivelProfundidadNavegacion
        {
            get { return iNivel_profundidad; }
            set { iNivel_profundidad = value; }
        }

        [DataMember(Name = "Element", Order = 110)]
        [ValidateRequired("No se ha establecido un elemento contenido")]
        public BusinessObject Elemento
        {
            get { return objElemento; }
            // Stores the element first. A null value is stored, but it leaves TipoNodo unchanged
            // and raises no change. A class name outside the six listed also leaves TipoNodo as it
            // was. Example: assigning a Unitario sets TipoNodo to Unitario, so Codigo afterwards
            // reads Unitario.Codigo.
            set
            {
                objElemento = value;

                if (value != null)
                {
                    switch (objElemento.GetType().Name)
                    {
                        case "Capitulo":
                            TipoNodo = TipoNodoPres.Capitulo;
                            break;
                        case "Descompuesto":
                            TipoNodo = TipoNodoPres.Descompuesto;
                            break;
                        case "Unitario":
                            TipoNodo = TipoNodoPres.Unitario;
                            break;
                        case "NivelPrecios":
                            TipoNodo = TipoNodoPres.NivelPrecios;
                            break;
                        case "DescompuestoPrecios":
                            TipoNodo = TipoNodoPres.DescompuestoPrecios;
                            break;
                        case "UnitarioPrecios":
                            TipoNodo = TipoNodoPres.UnitarioPrecios;
                            break;
                    }

                    // Runs after TipoNodo has been updated. Any property read during these change
                    // reports therefore dispatches on the new type.
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Elemento");

                    notificarPropiedades();
                }
            }
        }

        /// <summary>
        /// Plain accessor, independent of Elemento, with no change tracking.
        /// </summary>
        [DataMember(Name = "ElementDbPrice", Order = 120)]
        public DescompuestoPrecios ElementoDescompuestoPrecio
        {
            get
            {
                return descompuestoPrecios;
            }

            set
            {
                descompuestoPrecios = value;
            }
        }

        [DataMember(Name = "ElementResource", Order = 130)]
        public UnitarioPrecios ElementoUnitarioPrecio
        {
            get
            {
                return unitarioPrecios;
            }

            set
            {
                unitarioPrecios = value;
            }
        }

        [DataMember(Name = "Code", Order = 10)]
        public string Codigo
        {
            get
            {
                // A Descompuesto exposes one of two codes depending on its Tipo: CodigoUnidadObra
                // when Tipo is TIPO_UNIDAD_OBRA, otherwise CodigoSubdescompuesto. Types without a
                // case (Auxiliar, NoAsignado) give an empty string.
                string sCodigo = string.Empty;

                switch (TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        sCodigo = (Elemento as Capitulo).Codigo;
                        break;
                    case TipoNodoPres.Descompuesto:
                        if ((Elemento as Descompuesto).Tipo == Descompuesto.TIPO_UNIDAD_OBRA)
                        {
                            sCodigo = (Elemento as Descompuesto).CodigoUnidadObra;
                        }
                        else
                        {
                            sCodigo = (Elemento as Descompuesto).CodigoSubdescompuesto;
                        }
                        break;
                    case TipoNodoPres.Unitario:
                        sCodigo = (Elemento as Unitario).Codigo;
                        break;
                    case TipoNodoPres.NivelPrecios:
                        sCodigo = (Elemento as NivelPrecios).Codigo;
                        break;
                    case TipoNodoPres.DescompuestoPrecios:
                        sCodigo = (Elemento as DescompuestoPrecios).Codigo;
                        break;
                    case TipoNodoPres.UnitarioPrecios:
                        sCodigo = (Elemento as UnitarioPrecios).Codigo;
                        break;
                }

                return sCodigo;
            }
            set
            {
                // The comparison is against the field this setter last wrote, not the element's
                // current code. Assigning the same value twice in a row is therefore ignored, even
                // if the element's code was changed elsewhere in between.
                if (codigo != value)
                {
                    codigo = value;

                    switch (TipoNodo)
                    {
                        case TipoNodoPres.Capitulo:
                            // A chapter keeps both Codigo and CodigoReal equal to the new value.
                            // Every type handled here sets IsKeyChanged. Unhandled types only
                            // update the field and report the change.
                            IsKeyChanged = true;
                            (Elemento as Capitulo).Codigo = value;
                            (Elemento as Capitulo).CodigoReal = value;
                            break;
                        case TipoNodoPres.Descompuesto:
                            IsKeyChanged = true;
                            // Writes only the code field that the getter reads for this Tipo, so a
                            // later read returns the value just set.
                            if ((Elemento as Descompuesto).Tipo == Descompuesto.TIPO_UNIDAD_OBRA)
                            {
                                (Elemento as Descompuesto).CodigoUnidadObra = value;
                            }
                            else
                            {
                                (Elemento as Descompuesto).CodigoSubdescompuesto = value;
                            }
                            break;
                        case TipoNodoPres.Unitario:
                            IsKeyChanged = true;
                            (Elemento as Unitario).Codigo = value;
                            break;
                        case TipoNodoPres.NivelPrecios:
                            (Elemento as NivelPrecios).Codigo = value;
                            IsKeyChanged = true;
                            break;
                        case TipoNodoPres.DescompuestoPrecios:
                            (Elemento as DescompuestoPrecios).Codigo = value;
                            IsKeyChanged = true;
                            break;
                        case TipoNodoPres.UnitarioPrecios:
                            (Elemento as UnitarioPrecios).Codigo = value;
                            IsKeyChanged = true;
                            break;
                    }

                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        [DataMember(Name = "ContractCode", Order = 20)]
        public int CodigoContrato
        {
            get
            {
                // The getter refreshes the cached field from the Descompuesto's Contrato, or sets
                // it to 0 for every other type. The setter's change check therefore compares
                // against the last value read or written.
                if (TipoNodo == TipoNodoPres.Descompuesto)
                {
                    codigoContrato = (Elemento as Descompuesto).Contrato;
                }
                else
                {
                    codigoContrato = 0;
                }
                return codigoContrato;
            }
            set
            {
                // Only Descompuesto nodes accept a contract code; other types ignore the
                // assignment silently. Invalid values add an external error and return without
                // touching the field or the element. Example: 0 fails as non-positive, and 12345
                // fails because its string form has 5 characters, while 9999 passes. Negative
                // values never reach the length check, so a minus sign is never counted.
                if (TipoNodo == TipoNodoPres.Descompuesto)
                {
                    if (value < 1)
                    {
                        AddExternalError("CodigoContrato", "El código debe ser un número positivo");
                        return;
                    }

                    if (value.ToString().Length > 4)
                    {
                        AddExternalError("CodigoContrato", "El largo no puede superar 4 dígitos");
                        return;
                    }

                    if (codigoContrato != value)
                    {
                        codigoContrato = value;
                        (Elemento as Descompuesto).Contrato = value;
                        ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoContrato");
                    }
                }
            }
        }

        [DataMember(Name = "Status", Order = 50)]
        [ValidateMinValue(0d, "El estado asignado está fuera del rango permitido")]
        [ValidateMaxValue(5d, "El estado asignado está fuera del rango permitido")]
        public int Estado
        {
            get
            {
                // Only a Descompuesto has a state, read from its Situacion. All other types report
                // 0.
                int iEstado = 0;
                if (TipoNodo == TipoNodoPres.Descompuesto)
                {
                    iEstado = (Elemento as Descompuesto).Situacion;
                }
                return iEstado;
            }
            set
            {
                // Only applies to Descompuesto nodes. A value of 0 adds an external error instead
                // of being stored. Non-zero values are compared with the field last written here
                // and then copied into Situacion.
                if (TipoNodo == TipoNodoPres.Descompuesto)
                {
                    if (value != 0)
                    {
                        if (estado != value)
                        {
                            estado = value;
                            (Elemento as Descompuesto).Situacion = value;
                            ChangePersistenceState(PersistenceStateEnum.Modified, "Estado");
                        }
                    }
                    else
                    {
                        AddExternalError("Estado", "Debe indicar un estado para el descompuesto"); 
                    }
                }
            }
        }

        [DataMember(Name = "Description", Order = 30)]
        [ValidateMaxLength(200, "El largo no puede superar 200 caracteres.")]
        public string Descripcion
        {
            get
            {
                // The getter returns the element's description directly, with no caching. Auxiliar
                // and NoAsignado give an empty string.
                switch (TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        return (Elemento as Capitulo).Descripcion;
                    case TipoNodoPres.Descompuesto:
                        return (Elemento as Descompuesto).Descripcion;
                    case TipoNodoPres.Unitario:
                        return (Elemento as Unitario).Descripcion;
                    case TipoNodoPres.NivelPrecios:
                        return (Elemento as NivelPrecios).Descripcion;
                    case TipoNodoPres.DescompuestoPrecios:
                        return (Elemento as DescompuestoPrecios).Descripcion;
                    case TipoNodoPres.UnitarioPrecios:
                        return (Elemento as UnitarioPrecios).Descripcion;
                    default:
                        return string.Empty;
                }
            }
            set
            {
                // As with Codigo, the change check uses the field only this setter writes, not the
                // value the getter returns.
                if (descripcion != value)
                {
                    descripcion = value;

                    switch (TipoNodo)
                    {
                        case TipoNodoPres.Capitulo:
                            (Elemento as Capitulo).Descripcion = value;
                            break;
                        case TipoNodoPres.Descompuesto:
                            (Elemento as Descompuesto).Descripcion = value;
                            break;
                        case TipoNodoPres.Unitario:
                            (Elemento as Unitario).Descripcion = value;
                            break;
                        case TipoNodoPres.NivelPrecios:
                            (Elemento as NivelPrecios).Descripcion = value;
                            break;
                        case TipoNodoPres.DescompuestoPrecios:
                            (Elemento as DescompuestoPrecios).Descripcion = value;
                            break;
                        case TipoNodoPres.UnitarioPrecios:
                            (Elemento as UnitarioPrecios).Descripcion = value;
                            break;

                    }

                    ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
                }
            }
        }

        /// <summary>
        /// Not a DataMember, so it is not serialized. Only Descompuesto, Unitario and their
        /// price-database counterparts have a long description.
        /// </summary>
        [ValidateMaxLength(4000, "El largo no puede superar 4000 caracteres.")]
        public string DescripcionLarga
        {
            get
            {
                // The field is cleared on every read. For Capitulo and NivelPrecios nodes the
                // getter always returns empty, even after a value was set, because the setter
                // stores that value only in the field.
                descripcionLarga = string.Empty;

                switch (TipoNodo)
                {
                    case TipoNodoPres.Descompuesto:
                        descripcionLarga = (Elemento as Descompuesto).DescripcionLarga;
                        break;
                    case TipoNodoPres.Unitario:
                        descripcionLarga = (Elemento as Unitario).DescripcionLarga;
                        break;
                    case TipoNodoPres.DescompuestoPrecios:
                        descripcionLarga = (Elemento as DescompuestoPrecios).DescripcionLarga;
                        break;
                    case TipoNodoPres.UnitarioPrecios:
                        descripcionLarga = (Elemento as UnitarioPrecios).DescripcionLarga;
                        break;
                }

                return descripcionLarga;
            }
            set
            {
                if (descripcionLarga != value)
                {
                    descripcionLarga = value;

                    switch (TipoNodo)
                    {
                        case TipoNodoPres.Descompuesto:
                            (Elemento as Descompuesto).DescripcionLarga = value;
                            break;
                        case TipoNodoPres.Unitario:
                            (Elemento as Unitario).DescripcionLarga = value;
                            break;
                        case TipoNodoPres.DescompuestoPrecios:
                            (Elemento as DescompuestoPrecios).DescripcionLarga = value;
                            break;
                        case TipoNodoPres.UnitarioPrecios:
                            (Elemento as UnitarioPrecios).DescripcionLarga = value;
                            break;
                    }

                    ChangePersistenceState(PersistenceStateEnum.Modified, "DescripcionLarga");
                }
            }
        }

        [DataMember(Name = "Units", Order = 60)]
        [ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
        public string UnidadMedida
        {
            get
            {
                // A Descompuesto's unit comes from TipoDescompuesto. For types without a case the
                // field is not cleared, so the getter returns whatever value was last stored.
                switch (TipoNodo)
                {
                    case TipoNodoPres.Descompuesto:
                        unidadMedida = (Elemento as Descompuesto).TipoDescompuesto;
                        break;
                    case TipoNodoPres.DescompuestoPrecios:
                        unidadMedida = (Elemento as DescompuestoPrecios).UnidadMedida;
                        break;
                    case TipoNodoPres.Unitario:
                        unidadMedida = (Elemento as Unitario).UnidadMedida;
                        break;
                    case TipoNodoPres.UnitarioPrecios:
                        unidadMedida = (Elemento as UnitarioPrecios).UnidadMedida;
                        break;
                }

                return unidadMedida;
            }
            set
            {
                // Percentage resources keep their unit: the assignment is dropped before any
                // comparison.
                if (IsUnitarioPorcentual) return; // si es porcentual no se actualiza

                if (unidadMedida != value)
                {
                    // Null is stored and passed to the element as an empty string, so the element
                    // never receives null from here.
                    unidadMedida = (value == null) ? string.Empty : value;

                    switch (TipoNodo)
                    {
                        case TipoNodoPres.Descompuesto:
                            (Elemento as Descompuesto).TipoDescompuesto = unidadMedida;
                            break;
                        case TipoNodoPres.DescompuestoPrecios:
                            (Elemento as DescompuestoPrecios).UnidadMedida = unidadMedida;
                            break;
                        case TipoNodoPres.Unitario:
                            (Elemento as Unitario).UnidadMedida = unidadMedida;
                            break;
                        case TipoNodoPres.UnitarioPrecios:
                            (Elemento as UnitarioPrecios).UnidadMedida = unidadMedida;
                            break;
                    }

                    ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadMedida");
                }
            }
        }

        [DataMember(Name = "Quantity", Order = 70)]
        [ValidateMaxLength(14, "El largo no puede superar 14 dígitos incluyendo el separador decimal.")]
        public Decimal Unidades
        {
            get
            {
                // A Descompuesto's quantity depends on its Tipo. A DescompuestoPrecios reports a
                // quantity only when it is TIPO_SUB_DESCOMP, otherwise 0. Chapters and price
                // levels report 0. The result also refreshes the unidades field, which Rendimiento
                // shares.
                decimal result = 0;

                switch (TipoNodo)
                {
                    case TipoNodoPres.Descompuesto:
                        if ((Elemento as Descompuesto).Tipo == Descompuesto.TIPO_UNIDAD_OBRA)
                        {
                            result = (Elemento as Descompuesto).UnidadesUnidadObra;
                        }
                        else
                        {
                            result = (Elemento as Descompuesto).UnidadesSubdescompuesto;
                        }
                        break;
                    case TipoNodoPres.DescompuestoPrecios:
                        if ((Elemento as DescompuestoPrecios).Tipo == DescompuestoPrecios.TIPO_SUB_DESCOMP)
                        {
                            result = (Elemento as DescompuestoPrecios).Unidades;
                        }
                        break;
                    case TipoNodoPres.Unitario:
                        result = (Elemento as Unitario).Unidades;
                        break;
                    case TipoNodoPres.UnitarioPrecios:
                        result = (Elemento as UnitarioPrecios).Unidades;
                        break;
                }

                unidades = result;

                return result;
            }
            set
            {
                // Percentage resources keep their quantity: the assignment is dropped.
                if (IsUnitarioPorcentual) return; // si es porcentual no se actualiza

                if (unidades != value)
                {
                    unidades = value;
                    switch (TipoNodo)
                    {
                        // Writes both quantity fields whatever the Descompuesto's Tipo is, so the
                        // getter's branch for either Tipo sees the new value.
                        case TipoNodoPres.Descompuesto:
                            (Elemento as Descompuesto).UnidadesUnidadObra = value;
                            (Elemento as Descompuesto).UnidadesSubdescompuesto = value;
                            break;
                        case TipoNodoPres.DescompuestoPrecios:
                            if ((Elemento as DescompuestoPrecios).Tipo == DescompuestoPrecios.TIPO_SUB_DESCOMP)
                            {
                                (Elemento as DescompuestoPrecios).Unidades = value;
                            }
                            break;
                        case TipoNodoPres.Unitario:
                            (Elemento as Unitario).Unidades = value;
                            break;
                        case TipoNodoPres.UnitarioPrecios:
                            (Elemento as UnitarioPrecios).Unidades = value;
                            break;
                    }
                    // Both totals are computed from Unidades, so they are reported as modified
                    // along with it. The price-change flag is raised for every node type that
                    // reaches this point.
                    HayCambioPrecio = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Unidades");
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TotalCosto");
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TotalVenta");
                }
            }
        }

        [DataMember(Name = "CostPrice", Order = 80)]
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos incluyendo el separador decimal.")]
        public decimal PrecioCosto
        {
            get
            {
                // A Descompuesto's cost is its PrecioCostoPartida. Resources and price-database
                // elements use PrecioCompra. Chapters and price levels report 0. The cached
                // precioCosto field is refreshed on each read.
                decimal result = 0;
                switch (TipoNodo)
                {

                    case TipoNodoPres.Descompuesto:
                        result = (Elemento as Descompuesto).PrecioCostoPartida;
                        break;
                    case TipoNodoPres.Unitario:
                        result = (Elemento as Unitario).PrecioCompra;
                        break;
                    case TipoNodoPres.DescompuestoPrecios:
                        result = (Elemento as DescompuestoPrecios).PrecioCompra;
                        break;
                    case TipoNodoPres.UnitarioPrecios:
                        result = (Elemento as UnitarioPrecios).PrecioCompra;
                        break;
                }

                precioCosto = result;

                return result;
            }
            set
            {
                if (precioCosto != value)
                {
                    precioCosto = value;
                    switch (TipoNodo)
                    {

                        // For a Descompuesto, the real cost and the line-item cost are set
                        // together, so the getter's PrecioCostoPartida matches the value assigned.
                        // Only the two resource types raise HayCambioPrecio here. For types
                        // without a case, only the field changes and the change is still reported.
                        case TipoNodoPres.Descompuesto:
                            (Elemento as Descompuesto).PrecioCostoReal = value;
                            (Elemento as Descompuesto).PrecioCostoPartida = value;
                            break;
                        case TipoNodoPres.DescompuestoPrecios:
                            (Elemento as DescompuestoPrecios).PrecioCompra = value;
                            break;
                        case TipoNodoPres.Unitario:
                            (Elemento as Unitario).PrecioCompra = value;
                            HayCambioPrecio = true;
                            break;
                        case TipoNodoPres.UnitarioPrecios:
                            (Elemento as UnitarioPrecios).PrecioCompra = value;
                            HayCambioPrecio = true;
                            break;
                    }

                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioCosto");
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TotalCosto");
                }
            }
        }

        /// <summary>
        /// Plain flag; see the bCambioPrecio field for who sets it.
        /// </summary>
        [DataMember(Name = "HasPriceChange", Order = 90)]
        public bool HayCambioPrecio
        {
            get { return bCambioPrecio; }
            set { bCambioPrecio = value; }
        }

        /// <summary>
        /// Stored independently. It is not derived from the Subcontrata getter.
        /// </summary>
        [DataMember(Name = "HasSubcontract", Order = 100)]
        public bool HaySubcontrata
        {
            get { return bHaySubcontrata; }
            set { bHaySubcontrata = value; }
        }

        /// <summary>
        /// Bypasses the PrecioCosto setter's change check, cache update, HayCambioPrecio flag and
        /// TotalCosto report. With sobreescribePartida false, a Descompuesto gets only a new
        /// PrecioCostoReal. PrecioCosto reads PrecioCostoPartida, so the node's PrecioCosto and
        /// TotalCosto stay as they were. Example: with the line-item cost at 10 and this method
        /// called with (12, false), PrecioCosto still reads 10.
        /// </summary>
        public void SetPrecioCostoDescompuesto(Decimal value, bool sobreescribePartida)
        {
            switch (TipoNodo)
            {
                case TipoNodoPres.Descompuesto:
                    (Elemento as Descompuesto).PrecioCostoReal = value;
                    if (sobreescribePartida)
                    {
                        (Elemento as Descompuesto).PrecioCostoPartida = value;
                    }
                    break;
                case TipoNodoPres.DescompuestoPrecios:
                    (Elemento as DescompuestoPrecios).PrecioCompra = value;
                    break;
            }
            ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioCosto");
        }

        /// <summary>
        /// Only sets the cache: the element is untouched and no change is reported. Its effect is
        /// on the setter's change check: after SetPrecioCosto(x), assigning PrecioCosto = x is
        /// skipped until a read refreshes the cache.
        /// </summary>
        public void SetPrecioCosto(decimal value)
        {
            precioCosto = value;
        }

        /// <summary>
        /// Marks a Descompuesto or DescompuestoPrecios as a line item, which IsPartida then
        /// reports. The change is reported under the "PrecioCosto" name. Other node types only get
        /// that report.
        /// </summary>
        public void SetPartida()
        {
            switch (TipoNodo)
            {

                case TipoNodoPres.Descompuesto:
                    (Elemento as Descompuesto).EsPartida = Descompuesto.PARTIDA;
                    break;
                case TipoNodoPres.DescompuestoPrecios:
                    (Elemento as DescompuestoPrecios).Partida = DescompuestoPrecios.PARTIDA;
                    break;
            }

            ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioCosto");
        }

        /// <summary>
        /// Reverses SetPartida. A Descompuesto gets EsPartida 0, and a DescompuestoPrecios gets
        /// NO_PARTIDA.
        /// </summary>
        public void QuitarPartida()
        {
            switch (TipoNodo)
            {
                case TipoNodoPres.Descompuesto:
                    (Elemento as Descompuesto).EsPartida = 0;
                    break;
                case TipoNodoPres.DescompuestoPrecios:
                    (Elemento as DescompuestoPrecios).Partida = DescompuestoPrecios.NO_PARTIDA;
                    break;
            }

            ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioCosto");
        }

        [DataMember(Name = "DailyProduction", Order = 110)]
        [ValidateMaxLength(14, "El largo no puede superar 14 dígitos incluyendo el separador decimal.")]
        public decimal ProdDiaria
        {
            get
            {
                // Only Descompuesto (through its ProduccionDiara member) and DescompuestoPrecios
                // carry a daily production value. Every other type reads 0.
                decimal prodDiaria = 0;

                switch (TipoNodo)
                {
                    case TipoNodoPres.Descompuesto:
                        prodDiaria = (Elemento as Descompuesto).ProduccionDiara;
                        break;
                    case TipoNodoPres.DescompuestoPrecios:
                        prodDiaria = (Elemento as DescompuestoPrecios).ProduccionDiaria;
                        break;
                }

                return prodDiaria;
            }
            set
            {
                // There is no change check here: every assignment to a handled type reports a
                // modification, even when the value is the same. Other types ignore the
                // assignment.
                switch (TipoNodo)
                {
                    case TipoNodoPres.Descompuesto:
                        (Elemento as Descompuesto).ProduccionDiara = value;
                        ChangePersistenceState(PersistenceStateEnum.Modified, "ProdDiaria");
                        break;
                    case TipoNodoPres.DescompuestoPrecios:
                        (Elemento as DescompuestoPrecios).ProduccionDiaria = value;
                        ChangePersistenceState(PersistenceStateEnum.Modified, "ProdDiaria");
                        break;
                }
            }
        }

        [DataMember(Name = "LineNumber", Order = 120)]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [ValidatePositiveNumber(true, "El nro. de linea no puede ser negativo")]
        public long NumeroLinea
        {
            get 
            {
                // A TIPO_UNIDAD_OBRA Descompuesto uses its long CodigoDeLinea; other Descompuestos
                // and both resource types use Orden. All other types read 0. The result refreshes
                // the nroLinea cache used by the setter.
                long nro = 0;
                switch (TipoNodo)
                {
                    case TipoNodoPres.Descompuesto:
                        if ((this.Elemento as Descompuesto).Tipo == Descompuesto.TIPO_UNIDAD_OBRA)
                        {
                            nro = (Elemento as Descompuesto).CodigoDeLinea;
                        }
                        else
                        {
                            nro = (Elemento as Descompuesto).Orden;
                        }
                        break;
                    case TipoNodoPres.UnitarioPrecios:
                        nro = ((this.Elemento as UnitarioPrecios).Orden);
                        break;
                    case TipoNodoPres.Unitario:
                        nro = ((this.Elemento as Unitario).Orden);
                        break;
                }
                nroLinea = nro;
                return nro; 
            }
            set 
            {
                if (nroLinea != value)
                {
                    nroLinea = value;
                    // A Descompuesto gets both CodigoDeLinea and Orden, so the getter returns the
                    // value for either Tipo. Convert.ToInt32 throws OverflowException for values
                    // outside the int range, such as 3000000000. By then nroLinea, and for a
                    // Descompuesto also CodigoDeLinea, have already been updated.
                    // DescompuestoPrecios, NivelPrecios and chapters are not written.
                    switch (TipoNodo)
                    {
                        case TipoNodoPres.Descompuesto:
                            (Elemento as Descompuesto).CodigoDeLinea = value;
                            (Elemento as Descompuesto).Orden = Convert.ToInt32(value);
                            ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroLinea");
                            break;
                        case TipoNodoPres.UnitarioPrecios:
                            (this.Elemento as UnitarioPrecios).Orden = Convert.ToInt32(value);
                            ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroLinea");
                            break;
                        case TipoNodoPres.Unitario:
                            (this.Elemento as Unitario).Orden = Convert.ToInt32(value);
                            ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroLinea");
                            break;
                    }
                }
            }
        }

        [DataMember(Name = "SubcontractId", Order = 130)]
        public int Subcontrata
        {
            get 
            {
                // A chapter is partial when its labour, machinery or material flag is
                // SUBCONTRATADO or its Partida is 1. SubcontrataTotal being SUBCONTRATADO then
                // overrides that to total. Example: only SubcontrataMaterial set gives 1; adding
                // SubcontrataTotal gives 0.
                int resultado = SUBCONTRATA_VACIO;
                switch (TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        Capitulo cap = (Capitulo)Elemento;
                        if (cap.SubcontrataManoObra.Equals(Capitulo.SUBCONTRATADO) || 
                            cap.SubcontrataMaquinaria.Equals(Capitulo.SUBCONTRATADO) ||
                            cap.SubcontrataMaterial.Equals(Capitulo.SUBCONTRATADO) ||
                            cap.Partida.Equals(1))
                        {
                            resultado = SUBCONTRATA_PARCIAL;
                        }
                        if (cap.SubcontrataTotal.Equals(Capitulo.SUBCONTRATADO))
                        {
                            resultado = SUBCONTRATA_TOTAL;
                        }
                        break;
                    case TipoNodoPres.Descompuesto:
                        // Only unit-of-work Descompuestos are examined. Their partial test also
                        // includes SubcontrataTotal, and the next check raises such a result to
                        // total. Any other Descompuesto, and any other node type, stays
                        // SUBCONTRATA_VACIO.
                        Descompuesto descomp = (Descompuesto)Elemento;
                        if (descomp.Tipo == Descompuesto.TIPO_UNIDAD_OBRA)
                        {
                            if (descomp.SubcontrataManoObra.Equals(Descompuesto.SUBCONTRATADO) ||
                                descomp.SubcontrataMaquinaria.Equals(Descompuesto.SUBCONTRATADO) ||
                                descomp.SubcontrataMaterial.Equals(Descompuesto.SUBCONTRATADO) ||
                                descomp.SubcontrataTotal.Equals(Descompuesto.SUBCONTRATADO) ||
                                descomp.Partida.Equals(1))
                            {
                                resultado = SUBCONTRATA_PARCIAL;
                            }
                            if (descomp.SubcontrataTotal.Equals(Descompuesto.SUBCONTRATADO))
                            {
                                resultado = SUBCONTRATA_TOTAL;
                            }
                        }
                        break;
                }
                subcontrata = resultado;
                return resultado;
            }
            set
            {
                // Only updates the cache and reports the change. The next read recomputes the
                // value from the element, so an assigned value is not what the getter returns.
                if (subcontrata != value)
                {
                    subcontrata = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Subcontrata");
                }
            }
        }

        [DataMember(Name = "TotalCost", Order = 140)]
        public decimal TotalCosto
        {
            get
            {
                // Quantity and unit cost are each rounded away from zero before multiplying, and
                // the product is rounded again to DigitosTotalCosto. Example with all digits at 2:
                // 2.346 units × 10.004 becomes 2.35 × 10.00 = 23.5, returned as 23.50. Unidades
                // and PrecioCosto are read even for chapters, which then ignore them.
                decimal unidadesAux = MathExt.Round(Unidades, DigitosCantidad, MidpointRounding.AwayFromZero);
                decimal precioCostoAux = MathExt.Round(PrecioCosto, DigitosPCosto, MidpointRounding.AwayFromZero);

                decimal prgTotalCosto = 0;

                switch (TipoNodo)
                {
                    // Chapters return the stored total. A DescompuestoPrecios has a total only
                    // when it is TIPO_SUB_DESCOMP. NivelPrecios, Auxiliar and NoAsignado return 0.
                    case TipoNodoPres.Capitulo:
                        prgTotalCosto = totalCostoCap;
                        break;
                    case TipoNodoPres.DescompuestoPrecios:
                        if ((Elemento as DescompuestoPrecios).Tipo == DescompuestoPrecios.TIPO_SUB_DESCOMP)
                        {
                            prgTotalCosto = MathExt.Round(unidadesAux * precioCostoAux, DigitosTotalCosto, MidpointRounding.AwayFromZero);
                        }
                        break;
                    case TipoNodoPres.Descompuesto:
                    case TipoNodoPres.Unitario:
                    case TipoNodoPres.UnitarioPrecios:
                        prgTotalCosto = MathExt.Round(unidadesAux * precioCostoAux, DigitosTotalCosto, MidpointRounding.AwayFromZero);
                        break;
                }
                return prgTotalCosto;
            }
            set
            {
                // Only chapters store an assigned total; assignments to other types are ignored.
                // No change is reported.
                switch (TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        totalCostoCap = value;
                        break;
                }
            }
        }

        [DataMember(Name = "SalePrice", Order = 150)]
        public decimal PrecioVenta
        {
            get
            {
                // Only a Descompuesto (its PrecioVentaPartida) and a DescompuestoPrecios have a
                // sale price. Resources and chapters read 0. The cache is refreshed on each read.
                decimal result = 0;
                switch (TipoNodo)
                {
                    case TipoNodoPres.Descompuesto:
                        result = (Elemento as Descompuesto).PrecioVentaPartida;
                        break;
                    case TipoNodoPres.DescompuestoPrecios:
                        result = (Elemento as DescompuestoPrecios).PrecioVenta;
                        break;
                }

                precioVenta = result;

                return result;
            }
            set
            {
                if (precioVenta != value)
                {
                    precioVenta = value;
                    switch (TipoNodo)
                    {
                        // A Descompuesto takes a sale price only when it is TIPO_UNIDAD_OBRA.
                        // There, the manual price and the line-item price are set together, and
                        // the latter is what the getter reads. For other Descompuestos, only the
                        // cached field changes and nothing is reported.
                        case TipoNodoPres.Descompuesto:
                            if ((Elemento as Descompuesto).Tipo == Descompuesto.TIPO_UNIDAD_OBRA)
                            {
                                (Elemento as Descompuesto).PrecioVentaManual = value;
                                (Elemento as Descompuesto).PrecioVentaPartida = value;
                                ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioVenta");
                                ChangePersistenceState(PersistenceStateEnum.Modified, "TotalVenta");
                            }
                            break;
                        case TipoNodoPres.DescompuestoPrecios:
                            (Elemento as DescompuestoPrecios).PrecioVenta = value;
                            ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioVenta");
                            ChangePersistenceState(PersistenceStateEnum.Modified, "TotalVenta");
                           break;
                    }
                }
            }
        }

        [DataMember(Name = "TotalSale", Order = 160)]
        public decimal TotalVenta
        {
            get
            {
                // Uses the same round, multiply and round scheme as TotalCosto, with DigitosPVenta
                // for the unit price and DigitosTotalVenta for the product. Unitario and
                // UnitarioPrecios have no case here and total 0.
                decimal unidadesAux = MathExt.Round(Unidades, DigitosCantidad, MidpointRounding.AwayFromZero);
                decimal precioVentaAux = MathExt.Round(PrecioVenta, DigitosPVenta, MidpointRounding.AwayFromZero);

                decimal prgTotalVenta = 0;

                switch (TipoNodo)
                {
                    // Chapters return the stored total. A DescompuestoPrecios counts only when it
                    // is TIPO_SUB_DESCOMP.
                    case TipoNodoPres.Capitulo:
                        prgTotalVenta = totalVentaCap;
                        break;
                    case TipoNodoPres.DescompuestoPrecios:
                        if ((Elemento as DescompuestoPrecios).Tipo == DescompuestoPrecios.TIPO_SUB_DESCOMP)
                        {
                            prgTotalVenta = MathExt.Round(unidadesAux * precioVentaAux, DigitosTotalVenta, MidpointRounding.AwayFromZero);
                        }
                        break;
                    case TipoNodoPres.Descompuesto:
                        prgTotalVenta = MathExt.Round(unidadesAux * precioVentaAux, DigitosTotalVenta, MidpointRounding.AwayFromZero);
                        break;
                }
                return prgTotalVenta;
            }
            set
            {
                switch (TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        totalVentaCap = value;
                        break;
                }
            }
        }

        [DataMember(Name = "TypeNode", Order = 170)]
        public TipoNodoPres TipoNodo
        {
            // Plain accessor. Changing it does not touch Elemento, so it has to be kept consistent
            // with the element's class.
            get { return eTipoNodo; }
            set {eTipoNodo = value; }
        }

        /// <summary>
        /// Plain string. ERROR_DESCOMP_CICLO is the one code value defined in this class.
        /// </summary>
        [DataMember(Name = "ErrorCode", Order = 300)]
        public string ErrorCode
        {
            get { return sErrorCode; }
            set { sErrorCode = value; }
        }

        [DataMember(Name = "Disabled", Order = 310)]
        public bool Disabled
        {
            get { return bDisabled; }
            set { bDisabled = value; }
        }

        /// <summary>
        /// Rewritten on every read of TipoNodoIngles, so it always reflects the current TipoNodo.
        /// </summary>
        private string tipoNodoIngles = string.Empty;
        [DataMember(Name = "nodeType", Order = 320)]
        public string TipoNodoIngles
        {
            get
            {

                // Maps each node type to its English label. Types without a label, including
                // NoAsignado, give "NotAssigned".
                if (TipoNodo == TipoNodoPres.Capitulo)
                {
                    tipoNodoIngles = "Division";
                }
                else if (TipoNodo == TipoNodoPres.Descompuesto)
                {
                    tipoNodoIngles = "Task";
                }
                else if (TipoNodo == TipoNodoPres.Auxiliar)
                {
                    tipoNodoIngles = "Subtask";
                }
                else if (TipoNodo == TipoNodoPres.Unitario)
                {
                    tipoNodoIngles = "Resource";
                }
                else if (TipoNodo == TipoNodoPres.NivelPrecios)
                {
                    tipoNodoIngles = "DivisionDBPrice";
                }
                else if (TipoNodo == TipoNodoPres.DescompuestoPrecios)
                {
                    tipoNodoIngles = "TaskDBPrice";
                }
                else if (TipoNodo == TipoNodoPres.UnitarioPrecios)
                {
                    tipoNodoIngles = "ResourceDBPrice";
                }
                else
                {
                    tipoNodoIngles = "NotAssigned";
                }

                return tipoNodoIngles;
            }
            set
            {
                // Accepts either the Spanish type name or the English label, in any letter case;
                // any other text selects NoAsignado. The change check compares against the
                // getter's English label. Assigning "Division" to a chapter node therefore does
                // nothing, while "CAPITULO" reassigns the same type. The value must not be null,
                // since ToUpper is called on it. Only TipoNodo changes, never Elemento.
                if (TipoNodoIngles != value)
                {
                    if (value.ToUpper() == "CAPITULO" || value.ToUpper() == "DIVISION")
                    {
                        TipoNodo = TipoNodoPres.Capitulo;
                    }
                    else if (value.ToUpper() == "DESCOMPUESTO" || value.ToUpper() == "TASK")
                    {
                        TipoNodo = TipoNodoPres.Descompuesto;
                    }
                    else if (value.ToUpper() == "AUXILIAR" || value.ToUpper() == "SUBTASK")
                    {
                        TipoNodo = TipoNodoPres.Auxiliar;
                    }
                    else if (value.ToUpper() == "UNITARIO" || value.ToUpper() == "RESOURCE")
                    {
                        TipoNodo = TipoNodoPres.Unitario;
                    }
                    else if (value.ToUpper() == "NIVELPRECIOS" || value.ToUpper() == "DIVISIONDBPRICE")
                    {
                        TipoNodo = TipoNodoPres.NivelPrecios;
                    }
                    else if (value.ToUpper() == "DESCOMPUESTOPRECIOS" || value.ToUpper() == "TASKDBPRICE")
                    {
                        TipoNodo = TipoNodoPres.DescompuestoPrecios;
                    }
                    else if (value.ToUpper() == "UNITARIOPRECIOS" || value.ToUpper() == "RESOURCEDBPRICE")
                    {
                        TipoNodo = TipoNodoPres.UnitarioPrecios;
                    }
                    else
                    {
                        TipoNodo = TipoNodoPres.NoAsignado;
                    }
                }
            }
        }

        // nuevas propiedades durante desarrollo de interfaz grafica
        [DataMember(Name = "DigitsTotalCost", Order = 180)]
        public int DigitosTotalCosto
        {
            // TotalCosto uses this as the rounding precision of the cost product.
            get { return iDigitosTotalCosto; }
            set { iDigitosTotalCosto = value; }
        }
        /// <summary>
        /// The serialized name is kept exactly as written. TotalVenta uses this value to round the
        /// sale product.
        /// </summary>
        [DataMember(Name = "DigitsTotalSAle", Order = 190)]
        public int DigitosTotalVenta
        {
            get { return iDigitosTotalVenta; }
            set { iDigitosTotalVenta = value; }
        }
        [DataMember(Name = "DigitsQuantity", Order = 200)]
        public int DigitosCantidad
        {
            // TotalCosto and TotalVenta both use this to round Unidades before multiplying.
            get { return iDigitosCantidad; }
            set { iDigitosCantidad = value; }
        }
        [DataMember(Name = "DigitsCostPrice", Order = 210)]
        public int DigitosPCosto
        {
            // TotalCosto uses this to round PrecioCosto before multiplying.
            get { return iDigitosPCosto; }
            set { iDigitosPCosto = value; }
        }
        [DataMember(Name = "DigitsSalePrice", Order = 220)]
        public int DigitosPVenta
        {
            // TotalVenta uses this to round PrecioVenta before multiplying.
            get { return iDigitosPVenta; }
            set { iDigitosPVenta = value; }
        }

        [DataMember(Name = "Origin", Order = 230)]
        public Origen Origen
        {
            // Plain accessor, defaulting to Origen.Ninguno.
            get { return origen; }
            set { origen = value; }
        }
        #endregion

        #region propiedades no persistibles

        public bool IsPartida
        {
            get
            {
                // True only for a Descompuesto whose EsPartida equals PARTIDA, or for a
                // DescompuestoPrecios whose Partida equals PARTIDA. SetPartida and QuitarPartida
                // switch these values.
                return
                    (TipoNodo == TipoNodoPres.Descompuesto && (Elemento as Descompuesto).EsPartida == Descompuesto.PARTIDA) ||
                    (TipoNodo == TipoNodoPres.DescompuestoPrecios && (Elemento as DescompuestoPrecios).Partida == DescompuestoPrecios.PARTIDA);
            }
        }

        #region propiedades no persistibles
        /// <summary>
        /// Pairs a state key with its display value. Only the key matters for Estado.
        /// </summary>
        private KeyValuePair<Object, Object> selectedEstado;
        public KeyValuePair<Object, Object> SelectedEstado
        {
            get { return selectedEstado; }
            set
            {
                // The key is converted to int; a null key converts to 0. When it differs from
                // Estado, the pair goes through the Estado setter, which reports an error for 0
                // and ignores non-Descompuesto nodes. The pair is stored and announced either way.
                // When the key already equals Estado, the pair is not stored.
                if (Estado != Convert.ToInt32(value.Key))
                {
                    Estado = Convert.ToInt32(value.Key);
                    selectedEstado = value;
                    OnPropertyChanged("SelectedEstado");
                }
            }
        }
        #endregion

        #endregion

        /// <summary>Notifica todas las propiedades siempre que se asigna un Elemento</summary>
        private void notificarPropiedades()
        {
            // Reports twelve property names after a new element is assigned. TotalCosto,
            // TotalVenta and DescripcionLarga are not among them.
            ChangePersistenceState(PersistenceStateEnum.Modified, "Imagen");
            ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
            ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
            ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoContrato");
            ChangePersistenceState(PersistenceStateEnum.Modified, "Unidades");
            ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadMedida");
            ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioCosto");
            ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioVenta");
            ChangePersistenceState(PersistenceStateEnum.Modified, "ProdDiaria");
            ChangePersistenceState(PersistenceStateEnum.Modified, "Estado");
            ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroLinea");
            ChangePersistenceState(PersistenceStateEnum.Modified, "Subcontrata");
        }

        #region Overrides
        /// <summary>Sobreescribir el método Equals</summary>
        public override bool Equals(Object obj)
        {
            // Two nodes are equal when their types match and their hash codes are equal. The hash
            // code comes from the wrapped element, so equality is decided by the hash codes alone.
            // Two nodes of the same type with null elements are equal, since both hash to
            // int.MaxValue.
            return 
                obj is NodoPresupuesto && // Es nodo presupuesto
                TipoNodo == ((NodoPresupuesto)obj).TipoNodo &&  // Coinciden sus tipos
                GetHashCode() == obj.GetHashCode(); // Tienen el mismo hashCode
        }

        /// <summary>Sobreescribir el método HashCode en función del código de su elemento </summary>
        public override int GetHashCode()
        {
            // Used when no element is set. The hash follows Elemento, so reassigning the element
            // of a node kept in a hashed collection changes its hash.
            int codigoHash = int.MaxValue; 

            if (Elemento != null)
            {
                codigoHash = Elemento.GetHashCode();
            }

            return codigoHash;
        } 
        #endregion

        #region MÉTODOS HEREDADOS COPIADOR
        public override void Copy(BusinessObject objBO)
        {
            // The cast throws InvalidCastException when objBO is not a NodoPresupuesto. Only
            // TipoNodo and a fresh element are taken from the source. Padre, digit counts, flags
            // and cached values of this node stay as they were. For Auxiliar or NoAsignado
            // sources, only TipoNodo is copied.
            NodoPresupuesto source = (NodoPresupuesto)objBO;
            TipoNodo = source.TipoNodo;
            switch (source.TipoNodo)
            {
                case TipoNodoPres.Capitulo:
                    // The new, still empty element is assigned first, so the Elemento setter picks
                    // TipoNodo and reports changes before the element's own Copy fills in its
                    // data. The new instance keeps the copy separate from the source's element
                    // object.
                    Elemento = new Capitulo();
                    Elemento.Copy((Capitulo)source.Elemento);
                    break;
                case TipoNodoPres.Descompuesto:
                    Elemento = new Descompuesto();
                    Elemento.Copy((Descompuesto)source.Elemento);
                    break;
                case TipoNodoPres.Unitario:
                    Elemento = new Unitario();
                    Elemento.Copy((Unitario)source.Elemento);
                    break;
                case TipoNodoPres.NivelPrecios:
                    Elemento = new NivelPrecios();
                    Elemento.Copy((NivelPrecios)source.Elemento);
                    break;
                case TipoNodoPres.DescompuestoPrecios:
                    Elemento = new DescompuestoPrecios();
                    Elemento.Copy((DescompuestoPrecios)source.Elemento);
                    break;
                case TipoNodoPres.UnitarioPrecios:
                    Elemento = new UnitarioPrecios();
                    Elemento.Copy((UnitarioPrecios)source.Elemento);
                    break;
            }
        } 
        #endregion

        public override bool isMovable()
        {
            // Delegates to the element, so Elemento must be set.
            return Elemento.IsMovable;
        }

        public bool IsUnitarioPorcentual
        {
            get
            {
                // Tests the element's actual class with `is` rather than TipoNodo, so the result
                // follows the element even if TipoNodo disagrees. Non-resource elements are never
                // percentage-based.
                bool EsPorcentual = false;

                if (Elemento is Unitario)
                {
                    EsPorcentual = (Elemento as Unitario).IsPorcentual;
                }
                else if (Elemento is UnitarioPrecios)
                {
                    EsPorcentual = (Elemento as UnitarioPrecios).IsPorcentual;
                }
                return EsPorcentual;
            }
        }

        public decimal Rendimiento
        {
            get
            {
                decimal result = 0;
                
                // Only resource nodes have a yield, read from the element's Unidades. Reading it
                // refreshes the same unidades cache the Unidades property uses. Other types return
                // 0 and leave the cache alone.
                if (TipoNodo == TipoNodoPres.Unitario || TipoNodo == TipoNodoPres.UnitarioPrecios)
                {
                    switch (TipoNodo)
                    {
                        case TipoNodoPres.Unitario:
                            result = (Elemento as Unitario).Unidades;
                            break;
                        case TipoNodoPres.UnitarioPrecios:
                            result = (Elemento as UnitarioPrecios).Unidades;
                            break;
                    }

                    unidades = result;
                }

                return result;
            }
            set
            {
                if (TipoNodo == TipoNodoPres.Unitario || TipoNodo == TipoNodoPres.UnitarioPrecios)
                {
                    // Because the cache is shared with Unidades, a value just set through Unidades
                    // is not reapplied here. There is no percentage-resource check in this setter.
                    // The element receives the quantity in both Unidades and Cantidad, and its
                    // PrecioBase is set to the node's current PrecioCosto, which is the element's
                    // PrecioCompra.
                    if (unidades != value)
                    {
                        unidades = value;
                        switch (TipoNodo)
                        {
                            case TipoNodoPres.Unitario:
                                (Elemento as Unitario).Unidades = value;
                                (Elemento as Unitario).Cantidad = value;
                                (Elemento as Unitario).PrecioBase = this.PrecioCosto;
                               
                                break;
                            case TipoNodoPres.UnitarioPrecios:
                                (Elemento as UnitarioPrecios).Unidades = value;
                                (Elemento as UnitarioPrecios).Cantidad = value;
                                (Elemento as UnitarioPrecios).PrecioBase = this.PrecioCosto;
                                break;

                        }
                        // Reported exactly as the Unidades setter does, since both totals are
                        // computed from this quantity.
                        HayCambioPrecio = true;
                        ChangePersistenceState(PersistenceStateEnum.Modified, "Unidades");
                        ChangePersistenceState(PersistenceStateEnum.Modified, "TotalCosto");
                        ChangePersistenceState(PersistenceStateEnum.Modified, "TotalVenta");
                    }
                }
            }
        }
    }
}
