/*
 * Hosts the budget screen as a Silverlight user control. The constructor loads the XAML, takes the
 * view model declared among the control's resources and hands it the UI dispatcher. Read-only
 * properties expose the projects, budgets and budget-node grids. When a context menu finishes
 * being created, its handler passes the menu to a builder that hooks the menu's Opening event and
 * fills it with a fixed tree of items. Every clickable item shares one click handler and differs
 * from the others only by its Name and translated Header.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.ServiceModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using System.Windows.Browser;
using Zalvovex.BrickControl.Presentation.Controls;
using Infragistics.Controls.Layouts;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Presentation.GridManager;
using Infragistics.Controls.Interactions;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Editors;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Infragistics.Controls.Menus;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public partial class UcPresupuestos : UserControl, IUserControlManager
    {
        #region Variables y Propiedades
        /// <summary>
        /// Taken from the XAML resource keyed "ViewModel" rather than created here, so it is the
        /// same object any binding to that resource uses.
        /// </summary>
        private PresupuestosViewModel vm;
        private bool loaded = false;
        ZalvovexToggleButtonTNav buttonDetalles;
        /// <summary>
        /// Starts at 0, which matches neither tab code until one is assigned.
        /// </summary>
        private int ventanaActiva = 0; //1-Proyectos; 2-Presupuestos
        private bool ignoreFirstEventComboProyectos = false;
        public int Id { get; set; }

        private string Path;
        private int DigitosCantidad;
        private int DigitosImporte;
        private bool IsBC3_New;
        private bool IsCosto;
        private decimal nuevoValorIntroducidoLineaMedicion;
        private bool flagRecalculoTotales;
        private ZalvovexChildWindow windowExportar;
        private ZalvovexChildWindow windowImportar;

        /// <summary>
        /// These texts are translated once, when the field initializers run during construction, so
        /// they keep whatever language is active at that moment.
        /// </summary>
        private string TITLE_INFO = Utility.Translator.Translate("Información");
        private string MESSAGE_RENDIMIENTO = Utility.Translator.Translate("El Unitario tiene datos adicionales asociados al cálculo del Rendimiento, si confirma se perderán. ¿Confirma?");
        private string MESSAGE_PRECIOCOSTE = Utility.Translator.Translate("El Unitario tiene datos adicionales asociados al cálculo del Precio de Coste, si confirma se perderán. ¿Confirma?");
        /// <summary>
        /// Starts at -1, outside any valid zero-based index.
        /// </summary>
        private int oldIndex = -1;

        /// <summary>
        /// Obtiene la referencia del grid de referencia en la pestaña proyectos
        /// </summary>
        public XamGrid GridProyectos { get { return this.xamGridProyectos; } }

        /// <summary>
        /// Obtiene la referencia del grid de referencia en la pestaña presupuestos
        /// </summary>
        public XamGrid GridPresupuestos { get { return this.xamGridPresupuestos; } }

        /// <summary>
        /// Obtiene la referencia del grid de referencia en la pestaña nodos presupuestos
        /// </summary>
        public XamGrid GridNodosPresupuesto { get { return this.xamGridNodosPresupuesto; } }

        /// <summary>
        /// Los nodos seleccionados del presupuesto
        /// </summary>
        public BusinessContainer<NodoPresupuesto> SelectedNodos { get; set; }
        
        private NodoPresupuesto OldUnidadesNodo { get; set; }
        private decimal OldUnidadesValue { get; set; }

        private NodoPresupuesto OldPrecioCostoNodo { get; set; }
        private decimal OldPrecioCostoValue { get; set; }

        #region MENU CONTEXTUAL PRESUPUESTOS
        /// <summary>
        /// Public constants, so their values are compiled into any code that references them; the
        /// menu builder assigns them as item Names. Some values differ from their identifiers:
        /// ITEM_PEGAR_CAPITULO_PARAMETROS is "PEGA_CAPITULO_PARAMETROS" and
        /// ITEM_NUEVO_UNITARIO_PORC ends in "_PRECIOS". Always compare against the constant, never
        /// against a string built from the identifier.
        /// </summary>
        public const string ITEM_MANO_ALZADA = "MANO_ALZADA";
        public const string ITEM_NUEVO_CAPITULO = "NUEVO_CAPITULO";
        public const string ITEM_NUEVO_DESCOMPUESTO = "NUEVO_DESCOMPUESTO";
        public const string ITEM_NUEVO_UNITARIO = "NUEVO_UNITARIO";
        public const string ITEM_NUEVO_UNITARIO_MAO = "NUEVO_UNITARIO_MAO";
        public const string ITEM_NUEVO_UNITARIO_MAT = "NUEVO_UNITARIO_MAT";
        public const string ITEM_NUEVO_UNITARIO_MAQ = "NUEVO_UNITARIO_MAQ";
        public const string ITEM_NUEVO_UNITARIO_GG = "NUEVO_UNITARIO_GG";
        public const string ITEM_NUEVO_UNITARIO_PORC = "NUEVO_UNITARIO_PORC_PRECIOS";
        public const string ITEM_NUEVO_UNITARIO_MAO_PORC = "NUEVO_UNITARIO_MAO_PORC";
        public const string ITEM_NUEVO_UNITARIO_MAT_PORC = "NUEVO_UNITARIO_MAT_PORC";
        public const string ITEM_NUEVO_UNITARIO_MAQ_PORC = "NUEVO_UNITARIO_MAQ_PORC";
        public const string ITEM_NUEVO_UNITARIO_GG_PORC = "NUEVO_UNITARIO_GG_PORC";
        public const string ITEM_NATURALEZA = "NATURALEZA";
        public const string ITEM_NATURALEZA_MAO = "NATURALEZA_MAO";
        public const string ITEM_NATURALEZA_MAT = "NATURALEZA_MAT";
        public const string ITEM_NATURALEZA_MAQ = "NATURALEZA_MAQ";
        public const string ITEM_NATURALEZA_GG = "NATURALEZA_GG";
        public const string ITEM_COPIAR = "COPIAR";
        public const string ITEM_PEGAR = "PEGAR";
        public const string ITEM_PEGAR_COMO = "PEGAR_COMO";
        public const string ITEM_PEGAR_SIN_DESCOMP = "PEGAR_SIN_DESCOMP";
        public const string ITEM_PEGAR_SIN_DESCOMP_SIN_PRECIOS = "ITEM_PEGAR_SIN_DESCOMP_SIN_PRECIOS";
        public const string ITEM_PEGAR_SIN_DESCOMP_CON_PRECIOS = "ITEM_PEGAR_SIN_DESCOMP_CON_PRECIOS";
        public const string ITEM_PEGAR_CAPITULO_PARAMETROS = "PEGA_CAPITULO_PARAMETROS";
        public const string ITEM_CERTIFICAR = "CERTIFICAR";
        public const string ITEM_SUBCONTRATAR = "SUBCONTRATAR";
        public const string ITEM_CAMBIAR_TAREA = "ITEM_CAMBIAR_TAREA";
        public const string ITEM_MOVEUP = "MOVEUP";
        public const string ITEM_MOVEDOWN = "MOVEDOWN";
        #endregion

        #endregion

        #region DEFINICION DOCKING
        /// <summary>
        /// InitializeComponent must run first because it loads the XAML that defines the
        /// "ViewModel" resource; reading Resources before it would find no entry. The cast throws
        /// if the resource has another type. init then receives this control's Dispatcher, which is
        /// tied to the UI thread that created the control.
        /// </summary>
        public UcPresupuestos()
        {
            InitializeComponent();
            // Id starts at 0, the same value an int field has by default.
            this.Id = 0;
            this.vm = (PresupuestosViewModel)this.Resources["ViewModel"];
            this.vm.init(this.Dispatcher);
        }
        #endregion

        #region SELECCION PROYECTOS
        /// <summary>
        /// Handles the end of context-menu creation, where the sender is expected to be the menu
        /// itself. The 'as' cast yields null for any other sender, and the builder would then throw
        /// on its first access to the menu.
        /// </summary>
        private void GridMgrNodosPresupuesto_EndCreateContextMenu(object sender, EventArgs e)
        {
            var contextMenu = sender as XamContextMenu;
            this.crearContextMenuPresupuestos(contextMenu);
        }

        /// <summary>
        /// Fills the given menu in place: it subscribes to Opening, creates each item with a
        /// translated header and a Name, then attaches the items in a fixed order. Nothing is
        /// cleared first, and each call adds another Opening subscription. It must therefore run
        /// once per menu; a second call would duplicate all thirteen top-level entries and make the
        /// Opening handler run twice.
        /// </summary>
        public void crearContextMenuPresupuestos(XamContextMenu xamWebContextMenu)
        {
            // Subscribed before any items exist; the handler runs whenever the menu is about to
            // open, not during this build.
            xamWebContextMenu.Opening += new EventHandler<OpeningEventArgs>(xamWebContextMenu_Opening);

            // ITEMS //
           
            //* MANO ALZADA
            XamMenuItem itemManoAlzada = new XamMenuItem { Header = Utility.Translator.Translate("Quitar precio mano alzada"), Name = ITEM_MANO_ALZADA };
            itemManoAlzada.Click += new EventHandler(xamWebMenuItem_Click);

            //* NUEVO CAPÍTULO
            XamMenuItem itemNuevoCapitulo = new XamMenuItem { Header = Utility.Translator.Translate("Nuevo Capítulo") + " [Ctrl+F2]", Name = ITEM_NUEVO_CAPITULO };
            // The " [Ctrl+F2]" hint is appended after translation, so it stays untranslated. The
            // shortcut key itself is not bound anywhere in this method, only shown.
            itemNuevoCapitulo.Click += new EventHandler(xamWebMenuItem_Click);
            //* NUEVO DESCOMPUESTO
            XamMenuItem itemNuevoDescompuesto = new XamMenuItem { Header = Utility.Translator.Translate("Nueva Unidad de Obra") + " [Ctrl+F3]", Name = ITEM_NUEVO_DESCOMPUESTO };
            itemNuevoDescompuesto.Click += new EventHandler(xamWebMenuItem_Click);
            //* NUEVO UNITARIO
            XamMenuItem itemNuevoUnitario = new XamMenuItem { Header = Utility.Translator.Translate("Nuevo Unitario"), Name = ITEM_NUEVO_UNITARIO };
            // itemNuevoUnitario gets no Click handler; it only groups the four resource kinds
            // added under it below, and each child has its own keyboard hint.
            XamMenuItem itemNuevoUnitarioMAO = new XamMenuItem { Header = Utility.Translator.Translate("Mano de Obra") +" [Ctrl+F6]", Name = ITEM_NUEVO_UNITARIO_MAO };
            itemNuevoUnitarioMAO.Click += new EventHandler(xamWebMenuItem_Click);
            XamMenuItem itemNuevoUnitarioMAQ = new XamMenuItem { Header = Utility.Translator.Translate("Maquinaria") + " [Ctrl+F7]", Name = ITEM_NUEVO_UNITARIO_MAQ };
            itemNuevoUnitarioMAQ.Click += new EventHandler(xamWebMenuItem_Click);
            XamMenuItem itemNuevoUnitarioMAT = new XamMenuItem { Header = Utility.Translator.Translate("Materiales") + " [Ctrl+F8]", Name = ITEM_NUEVO_UNITARIO_MAT };
            itemNuevoUnitarioMAT.Click += new EventHandler(xamWebMenuItem_Click);
            XamMenuItem itemNuevoUnitarioGG = new XamMenuItem { Header = Utility.Translator.Translate("Gastos Generales") + " [Ctrl+F9]", Name = ITEM_NUEVO_UNITARIO_GG };
            itemNuevoUnitarioGG.Click += new EventHandler(xamWebMenuItem_Click);

            //* NUEVO UNITARIO PORCENTAJE
            XamMenuItem itemNuevoUnitarioPOR = new XamMenuItem { Header = Utility.Translator.Translate("Nuevo Recurso (%)"), Name = ITEM_NUEVO_UNITARIO_PORC };
            // These percentage variants repeat the four resource kinds under their own Names but
            // carry no keyboard hint. Their parent, itemNuevoUnitarioPOR, has no Click handler
            // either.
            XamMenuItem itemNuevoUnitarioMAO_PORC = new XamMenuItem { Header = Utility.Translator.Translate("Mano de Obra"), Name = ITEM_NUEVO_UNITARIO_MAO_PORC };
            itemNuevoUnitarioMAO_PORC.Click += new EventHandler(xamWebMenuItem_Click);
            XamMenuItem itemNuevoUnitarioMAQ_PORC = new XamMenuItem { Header = Utility.Translator.Translate("Maquinaria"), Name = ITEM_NUEVO_UNITARIO_MAQ_PORC };
            itemNuevoUnitarioMAQ_PORC.Click += new EventHandler(xamWebMenuItem_Click);
            XamMenuItem itemNuevoUnitarioMAT_PORC = new XamMenuItem { Header = Utility.Translator.Translate("Materiales"), Name = ITEM_NUEVO_UNITARIO_MAT_PORC };
            itemNuevoUnitarioMAT_PORC.Click += new EventHandler(xamWebMenuItem_Click);
            XamMenuItem itemNuevoUnitarioGG_PORC = new XamMenuItem { Header = Utility.Translator.Translate("Gastos Generales"), Name = ITEM_NUEVO_UNITARIO_GG_PORC };
            itemNuevoUnitarioGG_PORC.Click += new EventHandler(xamWebMenuItem_Click);

            //* NATURALEZA
            XamMenuItem itemNaturaleza = new XamMenuItem { Header = Utility.Translator.Translate("Naturaleza"), Name = ITEM_NATURALEZA };
            // Same pattern as the resource submenus: itemNaturaleza is a grouping entry without a
            // Click handler, and only its four children react to a click.
            XamMenuItem itemNaturalezaMAO = new XamMenuItem { Header = Utility.Translator.Translate("Mano de Obra"), Name = ITEM_NATURALEZA_MAO };
            itemNaturalezaMAO.Click += new EventHandler(xamWebMenuItem_Click);
            XamMenuItem itemNaturalezaMAQ = new XamMenuItem { Header = Utility.Translator.Translate("Maquinaria"), Name = ITEM_NATURALEZA_MAQ };
            itemNaturalezaMAQ.Click += new EventHandler(xamWebMenuItem_Click);
            XamMenuItem itemNaturalezaMAT = new XamMenuItem { Header = Utility.Translator.Translate("Material"), Name = ITEM_NATURALEZA_MAT };
            itemNaturalezaMAT.Click += new EventHandler(xamWebMenuItem_Click);
            XamMenuItem itemNaturalezaGG = new XamMenuItem { Header = Utility.Translator.Translate("Gastos Generales"), Name = ITEM_NATURALEZA_GG };
            itemNaturalezaGG.Click += new EventHandler(xamWebMenuItem_Click);
          
            //* COPIAR
            XamMenuItem itemCopiar = new XamMenuItem { Header = Utility.Translator.Translate("Copiar"), Name = ITEM_COPIAR };
            itemCopiar.Click += new EventHandler(xamWebMenuItem_Click);

            //* PEGAR
            XamMenuItem itemPegar = new XamMenuItem { Header = Utility.Translator.Translate("Pegar"), Name = ITEM_PEGAR };
            itemPegar.Click += new EventHandler(xamWebMenuItem_Click);

            //* PEGAR COMO
            XamMenuItem itemPegarComo = new XamMenuItem { Header = Utility.Translator.Translate("Pegar línea como..."), Name = ITEM_PEGAR_COMO };
            itemPegarComo.Click += new EventHandler(xamWebMenuItem_Click);

            //* PEGAR SIN DESCOMPOSICIÓN
            XamMenuItem itemPegarComoSinDescomp = new XamMenuItem { Header = Utility.Translator.Translate("Pegar sin descomposición"), Name = ITEM_PEGAR_SIN_DESCOMP };
            // Only the two children get Click handlers; itemPegarComoSinDescomp just groups them.
            XamMenuItem itemPegarComoSinDescompSinPrecios = new XamMenuItem { Header = Utility.Translator.Translate("Sin precios"), Name = ITEM_PEGAR_SIN_DESCOMP_SIN_PRECIOS };
            itemPegarComoSinDescompSinPrecios.Click += new EventHandler(xamWebMenuItem_Click);
            XamMenuItem itemPegarComoSinDescompConPrecios = new XamMenuItem { Header = Utility.Translator.Translate("Con precios"), Name = ITEM_PEGAR_SIN_DESCOMP_CON_PRECIOS };
            itemPegarComoSinDescompConPrecios.Click += new EventHandler(xamWebMenuItem_Click);

            //* PEGAR CAPITULO CON PARAMETROS
            XamMenuItem itemPegarComoCapituloParametros = new XamMenuItem { Header = Utility.Translator.Translate("Pegar Capítulo con parámetros"), Name = ITEM_PEGAR_CAPITULO_PARAMETROS };
            itemPegarComoCapituloParametros.Click += new EventHandler(xamWebMenuItem_Click);

            //* Cambiar Tarea
            XamMenuItem itemCambiarTarea = new XamMenuItem { Header = Utility.Translator.Translate("Cambiar Tarea"), Name = ITEM_CAMBIAR_TAREA };
            itemCambiarTarea.Click += new EventHandler(xamWebMenuItem_Click);


            //* PEGAR FIEBDC DESDE PORTAPAPELES
            XamMenuItem itemPegarFiebdc = new XamMenuItem { Header = Utility.Translator.Translate("Pegar FIEBDC desde portapapeles"), Name = "ITEM_PEGAR_FIEBDC" };
            // Unlike the other items, this Name is a literal with no matching constant, so code
            // that reacts to it must use the same "ITEM_PEGAR_FIEBDC" text.
            itemPegarFiebdc.Click += new EventHandler(xamWebMenuItem_Click);

            //* INSERCION DE RAMAS
            xamWebContextMenu.Items.Add(itemManoAlzada);
            // Adding order is display order. Together with the mano alzada entry just added, the
            // top level reads: mano alzada, new chapter, new work unit, the two resource submenus,
            // naturaleza, copy, paste, paste as, paste without breakdown, paste chapter with
            // parameters, change task and FIEBDC paste, thirteen entries in all.
            xamWebContextMenu.Items.Add(itemNuevoCapitulo);
            xamWebContextMenu.Items.Add(itemNuevoDescompuesto);
            xamWebContextMenu.Items.Add(itemNuevoUnitario);
            // Children go into their parent's Items in the order MAO, MAQ, MAT, GG. This places
            // Maquinaria before Materiales even though the constants list MAT first. The
            // percentage and naturaleza submenus below keep the same order.
            itemNuevoUnitario.Items.Add(itemNuevoUnitarioMAO);
            itemNuevoUnitario.Items.Add(itemNuevoUnitarioMAQ);
            itemNuevoUnitario.Items.Add(itemNuevoUnitarioMAT);
            itemNuevoUnitario.Items.Add(itemNuevoUnitarioGG);
            
            xamWebContextMenu.Items.Add(itemNuevoUnitarioPOR);
            itemNuevoUnitarioPOR.Items.Add(itemNuevoUnitarioMAO_PORC);
            itemNuevoUnitarioPOR.Items.Add(itemNuevoUnitarioMAQ_PORC);
            itemNuevoUnitarioPOR.Items.Add(itemNuevoUnitarioMAT_PORC);
            itemNuevoUnitarioPOR.Items.Add(itemNuevoUnitarioGG_PORC);

            xamWebContextMenu.Items.Add(itemNaturaleza);
            itemNaturaleza.Items.Add(itemNaturalezaMAO);
            itemNaturaleza.Items.Add(itemNaturalezaMAQ);
            itemNaturaleza.Items.Add(itemNaturalezaMAT);
            itemNaturaleza.Items.Add(itemNaturalezaGG);
            xamWebContextMenu.Items.Add(itemCopiar);
            xamWebContextMenu.Items.Add(itemPegar);
            xamWebContextMenu.Items.Add(itemPegarComo);

            // Sin precios is added before Con precios, so it appears first in that submenu.
            xamWebContextMenu.Items.Add(itemPegarComoSinDescomp);
            itemPegarComoSinDescomp.Items.Add(itemPegarComoSinDescompSinPrecios);
            itemPegarComoSinDescomp.Items.Add(itemPegarComoSinDescompConPrecios);

            xamWebContextMenu.Items.Add(itemPegarComoCapituloParametros);
            xamWebContextMenu.Items.Add(itemCambiarTarea);
            // Added last, so the FIEBDC paste is the bottom entry of the menu.
            xamWebContextMenu.Items.Add(itemPegarFiebdc);
        }
        #endregion
    }
}
