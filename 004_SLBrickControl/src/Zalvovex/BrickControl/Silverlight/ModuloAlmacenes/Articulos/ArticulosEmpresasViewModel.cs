/*
 * Drives one grid listing an article's per-company entries, with two search columns keyed EmibCod
 * and IvasCod. The view assigns GrdMgr first, then calls initGridEmpresas to define the columns.
 * After that, either loadEmptyGrid or objectToScreen binds a container to the grid. The container
 * field is shared between loading and saving: objectToScreen binds the article's own Empresas
 * container, and screenToObject writes the currently bound container back onto an article, so grid
 * edits travel back in the same instance.
 */
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using System;
using Utility;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos
{
    public class ArticulosEmpresasViewModel : ViewModelBase
    {
        private Uri imageUri;
        public Uri ImageUri
        {
            get { return this.imageUri; }
            set
            {
                this.imageUri = value;
                OnPropertyChanged("ImageUri");
            }
        }

        private string header;
        public string Header
        {
            get
            {
                return header;
            }
            set
            {
                header = value;
                OnPropertyChanged("Header");
            }
        }



        /// <summary>
        /// Must be assigned before any other method runs, since each of them dereferences it
        /// without a null check.
        /// </summary>
        private Zalvovex.BrickControl.Presentation.GridManager.GridManager grdMgr;

        public Zalvovex.BrickControl.Presentation.GridManager.GridManager GrdMgr
        {
            set { grdMgr = value; }
            get { return grdMgr; }
        }

        private const string COLUMN1 = "EmibCod";
        private const string COLUMN2 = "IvasCod";

        /// <summary>
        /// The container currently bound to the grid; screenToObject hands it back, so it is null
        /// until loadEmptyGrid or objectToScreen sets it.
        /// </summary>
        private BusinessContainer<AlmArticuloEmpresa> almArticuloEmpresaContainer = null;

        public ArticulosEmpresasViewModel()
        {
            ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
            Header = Translator.Translate("EMPRESAS");
        }

        public void initGridEmpresas()
        {
            grdMgr.ClearColumns();
            grdMgr.Autosave = false;
            grdMgr.AllowRecordFilter = true;
            grdMgr.AllowSumary = false;
            grdMgr.AllowSorting = true;
            grdMgr.AllowGroupBy = true;

            grdMgr.addTextSearchColumn(COLUMN1, string.Empty, string.Empty, Translator.Translate("Empresa"), "Empresa", true, false, 100);
            grdMgr.addTextSearchColumn(COLUMN2, string.Empty, string.Empty, Translator.Translate("Tipo I.V.A."), "TipoIva", true, false, 100);

            grdMgr.Start();
        }

        public void loadEmptyGrid()
        {
            // A new empty container replaces the previous one, so a later screenToObject stores an
            // empty collection rather than a previous article's rows.
            almArticuloEmpresaContainer = new BusinessContainer<AlmArticuloEmpresa>();
            grdMgr.SetSource(typeof(AlmArticuloEmpresa), almArticuloEmpresaContainer);
            grdMgr.Refresh();
        }

        public void objectToScreen(AlmArticulo almArticulo)
        {
            try
            {
                // When the article or its Empresas is null, neither the grid nor the field
                // changes, so the earlier binding stays on screen.
                if (almArticulo != null && almArticulo.Empresas != null)
                {
                    almArticuloEmpresaContainer = almArticulo.Empresas;
                    grdMgr.SetSource(typeof(AlmArticuloEmpresa), almArticuloEmpresaContainer);
                    grdMgr.Refresh();
                }
            }
            catch (Exception exc)
            {
                // Binding errors go to InformException instead of reaching the caller.
                InformException = exc;
            }
        }

        public void screenToObject(AlmArticulo almArticulo)
        {
            if (almArticulo != null)
            {
                // Assigns the same instance the grid is bound to; if nothing was ever loaded, this
                // sets Empresas to null.
                almArticulo.Empresas = almArticuloEmpresaContainer;
            }
        }
    }
}
