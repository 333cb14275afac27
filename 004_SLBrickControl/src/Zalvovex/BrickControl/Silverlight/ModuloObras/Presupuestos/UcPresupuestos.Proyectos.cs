using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Resources;
using FirstFloor.Documents;
using Infragistics.Controls.Editors;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Telerik.Windows.Controls;
using Infragistics.Controls.Grids;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public partial class UcPresupuestos : UserControl, IUserControlManager
    {
        #region Metodos Utilitarios

        private void SwitchViewPresupuestos()
        {
            ventanaActiva = 2;

            gridToolbarProyectos.Visibility = Visibility.Collapsed;
            gridToolbarPresupuestos.Visibility = Visibility.Visible;
            gridToolbarTradicional.Visibility = Visibility.Collapsed;

            gridProyectos.Visibility = Visibility.Collapsed;
            gridPresupuestos.Visibility = Visibility.Visible;
            xamGridNodosPresupuesto.Visibility = Visibility.Collapsed;

            buttonDetalles.Visibility = Visibility.Collapsed;

            vm.UseAuxPanes = false;

            PanelDescripcionLarga.Header = Utility.Translator.Translate("Descripción Larga");
            PanelLineasDeMedicion.Header = Utility.Translator.Translate("Medición de Proyecto");

            vm.PanelDocumentTitle = Utility.Translator.Translate("Presupuestos");
        }

        private void SwitchViewTradicional()
        {
            ventanaActiva = 3;

            gridToolbarProyectos.Visibility = Visibility.Collapsed;
            gridToolbarPresupuestos.Visibility = Visibility.Collapsed;
            gridToolbarTradicional.Visibility = Visibility.Visible;

            gridProyectos.Visibility = Visibility.Collapsed;
            gridPresupuestos.Visibility = Visibility.Collapsed;
            xamGridNodosPresupuesto.Visibility = Visibility.Visible;

            buttonDetalles.Visibility = Visibility.Visible;
        }

        #endregion

        #region Botones de Navegacion

        private void Navegador_ButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm.Datos.GridManagerNodosPresupuesto.ActionGrid)
                    return;

                if (sender is Button)
                {
                    vm.cleanRows();
                    SwitchViewProyectos();
                    cargarListaParametrosTags();
                    vm.loadProyectos();
                }

                else if (sender is RadioButton)
                {
                                        RadioButton btn = sender as RadioButton;

                    if (btn.Tag is ObraBCtl)
                    {
                        vm.cleanRows();
                        SwitchViewPresupuestos();

                        ScreenManager.Instance.setTooltipPantalla(
                            Utility.Translator.Translate("Presupuesto : ") +
                            ((Obra) vm.Datos.ProyectoSelected).Descripcion + " [" +
                            ((Obra) vm.Datos.ProyectoSelected).ObrCodM + "]", ScreenId);

                        vm.navegarProyecto((ObraBCtl) btn.Tag);
                    }

                    else if (btn.Tag is Presupuesto)
                    {
                        vm.cleanRows();
                        SwitchViewTradicional();
                        vm.navegarPresupuesto((PresupuestoBCtl) btn.Tag);
                    }

                    else if (btn.Tag is NodoPresupuesto)
                    {
                        vm.cleanRows();
                        SwitchViewTradicional();
                        vm.navegarNodoPresupuesto((NodoPresupuesto) btn.Tag);
                    }
                }

                else if (sender is ZalvovexToggleButtonTNav)
                {
                    ZalvovexToggleButtonTNav boton = sender as ZalvovexToggleButtonTNav;

                    if (boton != null)
                    {
                        NodoPresupuesto nodoPresupuesto = vm.Datos.GridManagerNodosPresupuesto.GetSelectedObject() as NodoPresupuesto;

                        if (boton.IsChecked == false)
                        {
                            boton.Content = Utility.Translator.Translate("Ver Detalle");
                            boton.Tag = "Detalle";
                            vm.UseAuxPanes = false;
                        }
                        else
                        {
                            boton.Content = Utility.Translator.Translate("Ocultar Detalle");
                            boton.Tag = "Detalle";

                            vm.UseAuxPanes = true;

                            EditDetallesAdicionales(nodoPresupuesto);
                            EditDescripcionLarga(nodoPresupuesto);
                        }
                                               
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void addButtonHistorialNavegador(BusinessObject nodo)
        {
            ZalvovexRadioButtonTNav button = new ZalvovexRadioButtonTNav();
            button.IsChecked = true;
            button.Tag = nodo;

            if (nodo is ObraBCtl)
            {
                ObraBCtl proyecto = nodo as ObraBCtl;
                button.Content = proyecto.Descripcion;
                button.setToolTip(proyecto.Descripcion + " [" + proyecto.ObrCodM + "]");

                ScreenManager.Instance.setTooltipPantalla(
                    Utility.Translator.Translate("Presupuesto : ") + proyecto.Descripcion + " [" + proyecto.ObrCodM +
                    "]", ScreenId);
            }
                
            else if (nodo is Presupuesto)
            {
                Presupuesto presupuesto = nodo as Presupuesto;
                button.Content = presupuesto.TPreDes;
                button.setToolTip(presupuesto.TPreDes + " [" + presupuesto.TPreCod + "]");

                ScreenManager.Instance.setTooltipPantalla(
                    Utility.Translator.Translate("Presupuesto : " + ((Obra) vm.Datos.ProyectoSelected).Descripcion+ " [" + ((Obra) vm.Datos.ProyectoSelected).ObrCodM +"] | " + presupuesto.TPreDes + " [" + presupuesto.TPreCod + "]"), ScreenId);
            }

            else if (nodo is NodoPresupuesto)
            {
                NodoPresupuesto nodoP = nodo as NodoPresupuesto;
                button.Content = nodoP.Descripcion;
                String stToolTip = nodoP.Descripcion + " [" + nodoP.Codigo + "]";
                
                button.setToolTip(stToolTip);
            }

            Navegador.addItemNavegacion(button);
        }

        #endregion

        #region Eventos Proyectos

        void GridMgrProyectos_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                cargarListaParametrosTags();
                vm.loadProyectos();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void cargarListaParametrosTags()
        {
            vm.ListaParametrosTags = new List<string>();
            string parametroAND = string.Empty;
            string parametroOR = string.Empty;

            bool primero = true;
            
            if(comboEtiquetasAND.SelectedItems.Count > 0 || comboEtiquetasOR.SelectedItems.Count > 0)
            {   
                vm.ListaParametrosTags.Add("PROJECT");
                vm.ListaParametrosTags.Add("1");
                vm.ListaParametrosTags.Add(comboEtiquetasAND.SelectedItems.Count.ToString());
                vm.ListaParametrosTags.Add(comboEtiquetasOR.SelectedItems.Count.ToString());

                if(comboEtiquetasAND.SelectedItems.Count > 0)
                {
                    for (int i = 1; i <= comboEtiquetasAND.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> key_value = (KeyValuePair<long, string>)comboEtiquetasAND.SelectedItems[i - 1];

                        if (primero)
                        {
                            parametroAND = key_value.Key.ToString();
                            primero = false;
                        }
                        else
                        {
                            parametroAND = parametroAND + "," + key_value.Key.ToString();
                        }
                    }

                }
                    
                
                vm.ListaParametrosTags.Add(parametroAND);

                if(comboEtiquetasOR.SelectedItems.Count > 0)
                {
                    primero = true;
                    for (int i = 1; i <= comboEtiquetasOR.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> key_value = (KeyValuePair<long, string>)comboEtiquetasOR.SelectedItems[i - 1];

                        if (primero)
                        {
                            parametroOR = key_value.Key.ToString();
                            primero = false;
                        }
                        else
                        {
                            parametroOR = parametroOR + "," + key_value.Key.ToString();
                        }
                    }
                }

                vm.ListaParametrosTags.Add(parametroOR);
            }
            
        }

        private void buttonLimpiarComboEtiquetasAND_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                comboEtiquetasAND.SelectedItems.Clear();

                vm.LoadTags = 1;
                vm.loadTags();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(
                    Utility.Translator.Translate("Error"),
                    ex.Message,
                    InformMessageType.Error,
                    InformMessageButton.Ok);

                messageBox.Show();
            }
        }

        private void buttonLimpiarComboEtiquetasOR_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                comboEtiquetasOR.SelectedItems.Clear();

                vm.LoadTags = 2;
                vm.loadTags();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(
                    Utility.Translator.Translate("Error"),
                    ex.Message,
                    InformMessageType.Error,
                    InformMessageButton.Ok);

                messageBox.Show();
            }
        }


        void GridMgrProyectos_ConfirmDone(object sender, EventArgs e)
        {
            try
            {
                if (vm.HayObrasNuevas && !vm.Datos.GridManagerProyectos.HasDataError)
                {
                    vm.HayObrasNuevas = false;
                    vm.grdMgrConfirmDone(sender as BusinessContainer<BusinessObject>);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void GridMgrProyectos_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                if (!vm.IsBusy)
                {
                    if(vm.Datos.GridManagerProyectos.HasDataChanged)
                    {
                        vm.guardarProyectos();
                    }
                    else
                    {
                        SwitchViewPresupuestos();

                        ObraBCtl obra = vm.navegarProyectoSeleccionado();

                        if (obra != null)
                        {
                            addButtonHistorialNavegador(obra);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion

        #region Filtro Proyectos

        private void comboBox_estadoProyecto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (ignoreFirstEventComboProyectos)
                {
                    cargarListaParametrosTags();
                    vm.buscarProyectos();
                }

                ignoreFirstEventComboProyectos = true;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void textBoxFiltroProyectos_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Enter)
                {
                    // Si la dirty Bit de la grilla es false permite retornar la obra
                    if (vm.Datos.GridManagerProyectos.HasDataChanged)
                    {
                        ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"), Utility.Translator.Translate("¿Desea guardar los cambios antes de continuar?"), InformMessageType.Confirmation, InformMessageButton.YesNoCancel);
                        messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBoxProyectos_OnChWinZalvovexMessageBoxTextBoxKeyUp);
                        messageBox.Show();
                    }
                    else
                    {
                        vm.FiltroProyectos = textBoxFiltroProyectos.Text;
                        cargarListaParametrosTags();
                        vm.Datos.GridManagerProyectos.BeginPagination();
                        vm.buscarProyectos();
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void messageBoxProyectos_OnChWinZalvovexMessageBoxTextBoxKeyUp(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (!vm.Datos.GridManagerProyectos.HasDataError)
                        {
                            vm.Datos.GridManagerProyectos.ConfirmDone += new EventHandler(GridManagerProyectos_ConfirmDoneTextBoxKeyUp);
                            vm.guardarProyectos();
                        }

                        break;

                    case MessageBoxResult.No:

                        vm.FiltroProyectos = textBoxFiltroProyectos.Text;
                        cargarListaParametrosTags();
                        vm.Datos.GridManagerProyectos.BeginPagination();
                        vm.buscarProyectos();
                        
                        break;

                    case MessageBoxResult.Cancel:
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        void GridManagerProyectos_ConfirmDoneTextBoxKeyUp(object sender, EventArgs e)
        {
            vm.Datos.GridManagerProyectos.ConfirmDone -= new EventHandler(GridManagerProyectos_ConfirmDoneTextBoxKeyUp);
            try
            {
                if (!vm.Datos.GridManagerProyectos.HasDataError)
                {

                    vm.FiltroProyectos = textBoxFiltroProyectos.Text;
                    cargarListaParametrosTags();
                    vm.Datos.GridManagerProyectos.BeginPagination();
                    vm.buscarProyectos();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion

        #region Toolbar Proyectos

        private void toolbarProyectosItemClicked(object sender, RoutedEventArgs e)
        {

            try
            {
                string clickedEvent = ((e.OriginalSource as Button).Tag).ToString();

                switch (clickedEvent)
                {
                    case "buscar_grande":
                        if (vm.Datos.GridManagerProyectos.HasDataChanged)
                        {
                            ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"), Utility.Translator.Translate("¿Desea guardar los cambios antes de continuar?"), InformMessageType.Confirmation, InformMessageButton.YesNoCancel);
                            messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBoxProyectos_OnChWinZalvovexMessageBoxRefresh);
                            messageBox.Show();
                        }
                        else
                        {
                            cargarListaParametrosTags();
                            vm.buscarProyectos();
                        }
                        
                        break;

                    case "guardar":
                        vm.guardarProyectos();
                        break;

                    case "ayuda":
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void messageBoxProyectos_OnChWinZalvovexMessageBoxRefresh(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (!vm.Datos.GridManagerProyectos.HasDataError)
                        {
                            vm.Datos.GridManagerProyectos.ConfirmDone += new EventHandler(GridManagerProyectos_ConfirmDoneRefresh);
                            vm.guardarProyectos();
                        }

                        break;

                    case MessageBoxResult.No:
                        cargarListaParametrosTags();
                        vm.buscarProyectos();
                        
                        break;

                    case MessageBoxResult.Cancel:
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        void GridManagerProyectos_ConfirmDoneRefresh(object sender, EventArgs e)
        {
            vm.Datos.GridManagerProyectos.ConfirmDone -= new EventHandler(GridManagerProyectos_ConfirmDoneRefresh);
            try
            {
                if (!vm.Datos.GridManagerProyectos.HasDataError)
                {
                    cargarListaParametrosTags();
                    vm.buscarProyectos();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion

        #region Costo y Certificacion

        #region Inicializacion

        private void GridProyectos_InitializeRow(object sender, Infragistics.Controls.Grids.InitializeRowEventArgs e)
        {
            try
            {
                ((TemplateColumn)e.Row.Cells["ControlCosto"].Column).ItemTemplate = Resources["ItemControlCosto"] as DataTemplate;
                ((TemplateColumn)e.Row.Cells["ControlCosto"].Column).EditorTemplate = Resources["EditControlCosto"] as DataTemplate;
                ((TemplateColumn)e.Row.Cells["Certificacion"].Column).ItemTemplate = Resources["ItemCertificacion"] as DataTemplate;
                ((TemplateColumn)e.Row.Cells["Certificacion"].Column).EditorTemplate = Resources["EditCertificacion"] as DataTemplate;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        
        #endregion

        #region GridCells

        private void GridProyectos_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow && e.Row.Data is ObraBCtl)
                    vm.insertProyecto(e.Row.Data as ObraBCtl);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void GridProyectos_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        {
            try
            {
                if (e.Cell == null)
                    return;

                ObraBCtl item = e.Cell.Row.Data as ObraBCtl;

                if (item.PersistenceState == PersistenceStateEnum.Deleted)
                    return;

                string columnKey = e.Cell.Column.Key;

                switch (columnKey)
                {
                    case "Empresa":
                        bool canEdit = false;

                        if (String.IsNullOrEmpty(item.ControlCosto.Key) && String.IsNullOrEmpty(item.Certificacion.Key))
                        {
                            canEdit = true;
                        }

                        if (item.CanEditEmpresa)
                        {
                            canEdit = true;
                        }

                        e.Cancel = !canEdit;

                        break;

                    case "ControlCosto":

                        canEdit = false;

                        if (String.IsNullOrEmpty(item.ControlCosto.Key))
                        {
                            canEdit = true;
                        }
                  
                        if (item.CanEditControlCosto)
                        {
                            canEdit = true;
                        }

                        e.Cancel = !canEdit;

                        break;

                    case "Certificacion":

                        canEdit = false;

                        if (String.IsNullOrEmpty(item.Certificacion.Key))
                        {
                            canEdit = true;
                        }

                        if (item.CanEditCertificacion)
                        {
                            canEdit = true;
                        }

                        e.Cancel = !canEdit;

                        break;

                    case "MonedaCertificacion":

                        canEdit = false;

                        if (String.IsNullOrEmpty(item.Certificacion.Key))
                        {
                            canEdit = true;
                        }

                        if (item.CanEditCertificacion)
                        {
                            canEdit = true;
                        }

                        e.Cancel = !canEdit;

                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        void GridProyectos_CellEnteredEditMode(object sender, EditingCellEventArgs e)
        {
            try
            {
                switch (e.Cell.Column.Key)
                {
                    case "Empresa":
                        UcCodeDescription ucEmpresa = e.Editor as UcCodeDescription;
                        if (ucEmpresa != null)
                        {
                            ucEmpresa.OnSelect += ucEmpresaCodeDescription_OnSelect;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        void ucEmpresaCodeDescription_OnSelect(object sender, EventArgs e)
        {
            try
            {
                EmpresaBCtl empresa = (sender as CodeDescription).SelectedObject as EmpresaBCtl;
                if (empresa != null)
                {
                    vm.setDatosEmpresa2Obra(empresa);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion

        #region Seleccion ComboBox

        private void ComboBox_ControlCosto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.RemovedItems.Count > 0)
                {
                    vm.sustituirMonedaCertificacion();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }     

        private void ComboBox_ControlCertificacion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.RemovedItems.Count > 0)
                {
                    vm.sustituirMonedaCertificacion();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        

        #endregion

        #endregion

        #region Eventos Presupuestos

        void GridMgrPresupuestos_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                vm.loadPresupuestos();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void textBoxFiltroPresupuestos_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Enter)
                {
                    vm.FiltroPresupuestos = textBoxFiltroPresupuestos.Text;
                    vm.Datos.GridManagerPresupuestos.BeginPagination();
                    vm.loadPresupuestos();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void GridMgrPresupuestos_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                if (!vm.IsBusy)
                {
                    if (vm.Datos.GridManagerPresupuestos.HasDataChanged)
                    {
                        vm.Datos.GridManagerPresupuestos.Confirm();
                    }
                    else
                    {
                        SwitchViewTradicional();

                        Presupuesto presupuesto = vm.navegarPresupuestoSeleccionado();

                        if (presupuesto != null)
                        {
                            addButtonHistorialNavegador(presupuesto);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void GridMgrPresupuestos_CellComboButton_Click(object sender, GridManager.CellEventArgs e)
        {
            try
            {
                UcTipoPresupuesto create = new UcTipoPresupuesto();
                create.regionalizar();
                create.Show();
                create.ConfirmDone += TipoPresupuesto_ConfirmDone;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        void TipoPresupuesto_ConfirmDone(object sender, EventArgs e)
        {
            try
            {
                vm.loadItemsTipoPresupuestos();
            }
            catch(Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion
    }
}
