/*
 * Code-behind for a control that lists the opportunities of a CRM account and links each row to
 * its opportunity or its client account. Construction, the once-only styling on Loaded and the
 * forwarding methods follow the same pattern as the activities control. Navigation is
 * permission-checked through PermisosLink. It creates an edit control, keeps it in ucOportunidades
 * or ucCuentas, and registers it as a panel. The ehCargarOportunidad and ehCargarCuenta handlers
 * then pass the entity they receive to whichever control those fields currently hold, after
 * marking it Unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Exceptions;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.BrickControl.Auxiliares;
using System.Collections.Generic;
using Zalvovex.BrickControl.Util;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    #region UserControl
    public partial class UcCRMCuentasOportunidades
    {
        #region Atributos
        CRMCuentasOportunidadesViewModel vm;

        /// <summary>
        /// These hold the last edit control opened by goToOportunidad or goToCuenta. The view-model
        /// event handlers read them, so each navigation replaces the control that later loads will
        /// reach.
        /// </summary>
        UcCRMOportunidadesEdit ucOportunidades;
        UcCRMCuentasEdit ucCuentas;

        bool loaded = false;
        #endregion
        #region Constructores
        public UcCRMCuentasOportunidades()
        {
            InitializeComponent();
            vm = (CRMCuentasOportunidadesViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);

            vm.GrdMgr = new GridManager(this.xamWebGridContactoCuentas);
            vm.GrdMgr.Grid.InitializeRow += new EventHandler<Infragistics.Controls.Grids.InitializeRowEventArgs>(Grid_InitializeRow);
            // These handlers are attached before the grid is initialized, so the view model has
            // subscribers as soon as it starts raising these events.
            vm.ehCargarOportunidad += new EventHandler(vm_ehCargarOportunidad);
            vm.ehCargarCuenta += new EventHandler(vm_ehCargarCuenta);
            vm.GrdMgr.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(GrdMgr_CellClicked);
            vm.initGridOportunidades();            
            loaded = false;
        }
        #endregion
        #region Eventos
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) { return; }
                loaded = true;
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK).Show();
            }
        }

        #endregion

        #region Métodos
        public void LoadGridOportunidades(CrmCuentas cuenta)
        {
            vm.LoadGridOportunidades(cuenta);
        }

        public void ResetGridOportunidades(CrmCuentas cuenta)
        {
            vm.ResetGridOportunidades(cuenta);
        }


        public bool HasDataError()
        {
            return vm.HasDataError();
        }

        public bool HasDataChanged()
        {
            return vm.HasDataChanged();
        }

        #endregion

        /// <summary>
        /// Applies the same filter as the activities control: summary rows and empty rows are
        /// skipped, and non-opportunity data reaches getImageSource as null.
        /// </summary>
        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (e.Row.Data != null && !(e.Row is SummaryRow))
            {
                vm.getImageSource(e.Row.Data as CrmOportunidades);
            }
        }

        /// <summary>
        /// The clicked column decides the target: the opportunity's own name opens the opportunity,
        /// and the client description opens the account. Either way, the pointer must be over the
        /// cell's hyperlink.
        /// </summary>
        private void GrdMgr_CellClicked(object sender, CellClickedEventArgs e)
        {
            if (e.Cell.Column.Key == "Nombre_CodigoNombre")
            {
                if ((e.Cell.Control.Content as System.Windows.Controls.HyperlinkButton).IsMouseOver)
                {
                    goToOportunidad();
                }
            }
            else if (e.Cell.Column.Key == "Cliente_DescCuenta")
            {
                if ((e.Cell.Control.Content as System.Windows.Controls.HyperlinkButton).IsMouseOver)
                {
                    goToCuenta();
                }
            }
        }

        /// <summary>
        /// Works the same as in UcCRMCuentasActividades: the root key is the first three characters
        /// of screenId, and the panel name is screenId plus the child's counter before it is
        /// incremented.
        /// </summary>
        private KeyValuePair<string, bool> PermisosLink(int orden, string screenId)
        {
            KeyValuePair<string, bool> kv = new KeyValuePair<string, bool>();

            NodoInfoBCtl root;
            bool permiso = false;
            int cnt = 0;
            string nScreenId = screenId;
            if (UserInfo.Pantallas.TryGetValue(nScreenId.Substring(0, 3), out root))
            {
                permiso =
                    root.Hijos.getAt(orden).Tag != null && root.Hijos.getAt(orden).Tag == nScreenId &&
                    root.Hijos.getAt(orden).IsActivo;
                cnt = root.Hijos.getAt(orden).Count++;
                nScreenId += cnt.ToString();
                kv = new KeyValuePair<string, bool>(nScreenId, permiso);
            }
            return kv;
        }

        private void goToOportunidad()
        {
            var kv = PermisosLink(2, "B110103");
            var permiso = kv.Value;
            var nombrePanel = kv.Key;
            if (permiso)
            {
                // Opens the opportunity of the selected row. Child position 2 and screen "B110103"
                // select the permission node checked for opportunities.
                ucOportunidades = new UcCRMOportunidadesEdit(((CrmOportunidades)vm.GrdMgr.GetSelectedObject()).IdOportunidad);
                ucOportunidades.edicionExterna(nombrePanel);
                ContenedorPantallasManager.addPantalla(ucOportunidades, nombrePanel, Translator.Translate("Oportunidad"));
            }
        }

        private void goToCuenta()
        {
            var kv = PermisosLink(1, "B110102");
            var permiso = kv.Value;
            var nombrePanel = kv.Key;
            if (permiso)
            {
                // Opens the client account of the selected opportunity through Cliente_IdCuenta,
                // using child position 1 and screen "B110102".
                ucCuentas = new UcCRMCuentasEdit(((CrmOportunidades)vm.GrdMgr.GetSelectedObject()).Cliente_IdCuenta);
                ucCuentas.edicionExterna(nombrePanel);
                ContenedorPantallasManager.addPantalla(ucCuentas, nombrePanel, "Cuenta");
            }
        }

        /// <summary>
        /// The received opportunity is reset to Unchanged before it is handed over, so the edit
        /// control receives it as unmodified. It goes to the control last created by
        /// goToOportunidad.
        /// </summary>
        private void vm_ehCargarOportunidad(object sender, EventArgs e)
        {
            CrmOportunidades oportunidad = ((CrmOportunidades)sender);
            oportunidad.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Unchanged;
            ucOportunidades.CargarOportunidad(oportunidad);
        }

        /// <summary>
        /// Does the same for accounts: marks the received account Unchanged and loads it into the
        /// control last created by goToCuenta.
        /// </summary>
        void vm_ehCargarCuenta(object sender, EventArgs e)
        {
            CrmCuentas ent = ((CrmCuentas)sender);
            ent.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Unchanged;
            ucCuentas.CargarCuenta(ent);
        }

    }
    #endregion

}
