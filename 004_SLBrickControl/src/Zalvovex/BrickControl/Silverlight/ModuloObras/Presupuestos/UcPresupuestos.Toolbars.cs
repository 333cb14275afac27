using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System;
using Utility;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos;
using System.Linq;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.Util;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    /// <summary>
    /// La interface de la pantalla de presupuestos.
    /// En esta clase se gestiona el comportamiento del panel de ajuste de precios del presupuesto, los distintos
    /// ajustes de precio posibles y la edición del grid principal con la estructura del presupuesto.
    /// </summary>
    public partial class UcPresupuestos : UserControl, IUserControlManager
    {
        #region "Inicialización y Carga de datos"

        /// <summary>
        /// Ejecución de la carga de datos del presupuesto.
        /// </summary>
        private void toolbarPresupuestosItemClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                switch (((e.OriginalSource as Button).Tag).ToString())
                {
                    case "buscar_grande":
                        {
                            vm.buscarPresupuestos();
                            break;
                        }
                    case "guardar":
                        {
                            vm.guardarPresupuestos();
                            break;
                        } 
                }

                
            }
            catch(Exception ex)
            {
                vm.InformException = ex;
            }
        }


        #endregion



        #region "Eventos del grid de presupuestos"

        /// <summary>
        /// Codigo asociado al evento WebDataGrid.InitData que se ejecuta en el controlador cuando se están preparando los datos
        /// de la fila para mostrarla y se carga la imagen correspondiente al estado de precios del presupuesto de la fila, controlando 
        /// si no se ha de cargar la imagen.
        /// </summary>
        private void GridPresupuestos_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                if (e.Row.Data != null && !(e.Row is SummaryRow))
                {
                    this.vm.setImgControlCostos(e.Row.Data as Presupuesto);

                    vm.setImgCertificacion(e.Row.Data as Presupuesto);
                }
            }
            catch(Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void GridPresupuestos_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {
                if (e.Row is AddNewRow)
                {
                    vm.addPresupuestoBCtl((PresupuestoBCtl)e.Row.Data);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Comprueba que sólo si un presupuesto es de pvp pueda modificarse el precio de venta.
        /// </summary>
        private void GridPresupuestos_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        {
            try
            {
                if (e.Cell == null)
                    return;

                var rowData = (PresupuestoBCtl)e.Cell.Row.Data;
                var key = e.Cell.Column.Key;

                // ¿El usuario puede modificar el precio de venta? ¿La celda es la del precio de venta?
                if (key == "ObrMonPC")
                {
                    //  desactivado poder editar PVenta en Presupuestos de Costos
                    if (rowData.ObrTPreCos)
                    {
                        e.Cancel = true;
                    }
                    else if (rowData.ObrTPreCer)
                    {
                        bool lEnableCertificacion = false;

                        if (vm.Datos.ProyectoSelected.CanEditCertificacion)
                        {
                            lEnableCertificacion = true;
                        }
                        else
                        {
                            lEnableCertificacion = false;
                        }

                        e.Cancel = !lEnableCertificacion;
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Se valida que exista un presupuesto seleccionado al añadir un presupuesto en modo de Alta.
        /// </summary>
        private void GridPresupuestos_CellExitingEditMode(object sender, ExitEditingCellEventArgs e)
        {
            try
            {
                if (e.Cell != null && e.Cell.Row != null && e.Cell.Row is AddNewRow)
                {
                    // Si el presupuesto asociado a la nueva fila está vacío, muestra un mensaje informativo.
                    var presupuestoBCtl = e.Cell.Row.Data as PresupuestoBCtl;
                    presupuestoBCtl.CleanExternalErrors();
                    if (presupuestoBCtl.TPreCod == string.Empty)
                    {
                        presupuestoBCtl.AddExternalError("", Translator.Translate("Debe seleccionar un presupuesto."));
                        presupuestoBCtl.IsValid();
                        this.vm.Datos.GridManagerPresupuestos.setRowSelector(e.Cell.Row as Row);
                    }
                    else
                    {
                        this.vm.Datos.GridManagerPresupuestos.setRowSelectorClear(e.Cell.Row as Row);
                    }
                    
                }
            }
            catch(Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion



        #region "Eventos del toolbar del grid de partidas"

        /// <summary>
        /// Esta función se ejecuta cuando se pulsa cualquier botón de la barra de herramientas del grid de partidas.
        /// Comprueba el botón que se ha pulsado y ejecuta el código correspondiente. Se evalua el "Tag" del botón para realizar la tarea asociada.
        /// </summary>
        private void toolbarItemClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm.Datos.GridManagerNodosPresupuesto.ActionGrid)
                    return;

                string sTarea = (e.OriginalSource as Button).Tag.ToString();
                switch (sTarea)
                {
                    case "actualizar":
                        {
                            vm.refrescar();
                            break;
                        }
                    case "guardar":
                        {
                            vm.guardar();
                            break;
                        }
                    case "excelPreview":
                        {
                            excelPreview();
                            break;
                        }
                    case "importar":
                        {
                            importar();
                            break;
                        }
                    case "exportar":
                        {
                            exportar();
                            break;
                        }
                    case "hfinal":
                        {
                            UcHojaFinal l_hojaFinal = new UcHojaFinal();
                            l_hojaFinal.Width = 805;
                            l_hojaFinal.Height = 500;
                            l_hojaFinal.load(vm.Datos.CodigoObra, vm.Datos.CodigoPresupuesto, vm.Datos.DigitosPVenta);
                            ZalvovexChildWindow l_ChildWindowHojaFinal = new ZalvovexChildWindow(Translator.Translate("Hoja Final de Presupuesto"), l_hojaFinal);
                            l_ChildWindowHojaFinal.Show();
                            break;
                        }
                    case "imprimir":
                        {
                            UcImprimirPlantillas l_impPresupuesto = new UcImprimirPlantillas();
                            l_impPresupuesto.initPresupuesto(vm.Datos.CodigoObra, vm.Datos.CodigoPresupuesto);
                            ZalvovexChildWindow windowImpPresupuesto = new ZalvovexChildWindow(Translator.Translate("Imprimir Presupuesto"), l_impPresupuesto);
                            windowImpPresupuesto.Closed += new EventHandler(windowImprimirPresupuesto_Closed);
                            windowImpPresupuesto.Show();
                            break;
                        }
                    case "recalcular":
                        {
                            vm.recalcularTotales();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion




        #region "Eventos del grid del arborescente"

        /// <summary>
        /// Esta función se ejecuta cuando se hace doble click
        /// sobre una línea del árbol del presupuesto. Comprueba si se trata
        /// de un capítulo o unidad de obra y actualiza el módulo correspondiente
        /// en el panel de información.
        /// </summary>
        private void GridMgrNodosPresupuesto_GridDoubleClickRow(object sender, Zalvovex.BrickControl.Presentation.GridManager.GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                if (!vm.IsBusy)
                {
                    NodoPresupuesto node = vm.navegarNodoPresupuestoSeleccionado();
                    if (node != null)
                    {
                        this.addButtonHistorialNavegador(node);
                    }
                }
            }
            catch(Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion



        #region "Eventos del panel de ajuste de precios"

        /// <summary>
        /// Refresca los datos del árbol para mostrar los nuevos importes y el precio de venta ajustado por la plantilla.
        /// </summary>
        void ajusteTotales_EndAjusteTotal(object sender, EventArgs e)
        {
            try
            {
                vm.refrescar();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Refresca los datos del árbol para mostrar los nuevos importes y el precio de venta ajustado por la plantilla.
        /// </summary>
        void ajusteTotales_EndAjusteNivel(object sender, EventArgs e)
        {
            try
            {
                vm.refrescar();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Ejecuta las acciones del sub-menú de ajuste de precios al hacer clic sobre su título principal, que dependen de cada botón.
        /// </summary>
        private void menuOpciones_ItemClicked(object sender, ItemClickedEventArgs e)
        {
            try
            {
                if (!vm.existeAjustePrecioVentaPorFases)
                {
                    switch (((XamMenuItem)e.Item).Name)
                    {
                        case "menuNivel":
                            {
                                UcAjusteNivelPresupuesto l_uc2 = new UcAjusteNivelPresupuesto();
                                l_uc2.EndAjusteTotal += new EventHandler(ajusteTotales_EndAjusteNivel);
                                l_uc2.load(vm.Datos.NodoSelected, false);
                                ZalvovexChildWindow window2 = new ZalvovexChildWindow(Translator.Translate("Ajustar sólo en el nivel actual"), l_uc2);
                                window2.Show();
                                break;
                            }
                        case "menuNivelInferior":
                            {
                                UcAjusteNivelPresupuesto l_uc = new UcAjusteNivelPresupuesto();
                                l_uc.EndAjusteTotal += new EventHandler(ajusteTotales_EndAjusteNivel);
                                l_uc.load(vm.Datos.NodoSelected, true);
                                ZalvovexChildWindow window = new ZalvovexChildWindow(Translator.Translate("Ajustar en este nivel y en los inferiores"), l_uc);
                                window.Show();
                                break;
                            }
                        case "menuTodo":
                            {
                                vm.checkAplicaConceptosPorcentuales();
                                break;
                            }
                    }
                }
                else
                {
                    ChWinZalvovexMessageBox l_msgbox;
                    l_msgbox = new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("Existen ajustes de precios de venta por fases de certificación.\r\nNO es compatible con los otros tipos de ajustes de precio de venta existentes."), InformMessageType.Information, InformMessageButton.Ok);
                    l_msgbox.Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion

        /// <summary>
        /// Función asociada al evento AplicaConceptosPorcentuales que se ejecuta
        /// cuando se selecciona el elemento del menú contextual del presupuesto
        /// 'Ajustar precios' > 'Ajustar en todo el presupuesto'.
        /// Abre un cuadro de diálogo en el que se ajusta todo el presupuesto a un precio determinado.
        /// </summary>
        void ViewModel_AplicaConceptosPorcentuales(object sender, EventArgs e)
        {
            UcAjusteTotalPresupuesto l_uc = new UcAjusteTotalPresupuesto((bool)sender);
            l_uc.EndAjusteTotal += new EventHandler(ajusteTotales_EndAjusteTotal);
            l_uc.load(vm.Datos.NodoRaiz);
            ZalvovexChildWindow window = new ZalvovexChildWindow(Translator.Translate("Ajustar en todo el presupuesto"), l_uc);
            window.Show();
        }

        #region "Botones de ajuste de precios"

        /// <summary>
        /// Controla si el usuario puede modificar el precio de venta de las unidades de obra
        /// y los capítulos que contenga estas unidades en base a los documentos asociados al presupuesto.
        /// </summary>
        private void ajustesPVentaItem_SubmenuOpened(object sender, EventArgs e)
        {
            try
            {
                menuNivel.IsEnabled = true;
                menuNivelInferior.IsEnabled = true;
                menuTodo.IsEnabled = true;

                if (vm.Datos.NodoSelected != null && vm.Datos.NodoSelected.Padre == null)
                {
                    menuNivel.IsEnabled = false;
                    menuNivelInferior.IsEnabled = false;
                }
                else
                {
                    menuNivel.IsEnabled = vm.HayUnidadesObra;
                    menuNivelInferior.IsEnabled = vm.HayCapitulos;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion


        /// <summary>
        /// Buscar y agregar Descompuesto
        /// </summary>
        private void ucBusquedaDescomp_Aceptar(object sender, EventArgs e)
        {
            try
            {
                vm.insertNuevoDescompuesto(sender as BusinessObject);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Buscar y agregar Unitario
        /// </summary>
        private void ucBusquedaUnitarios_Aceptar(object sender, EventArgs e)
        {
            try
            {
                vm.insertNuevoUnitario(sender as BusinessObject);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }


        public void vm_EndSePuedeCambiarTarea(object sender, EventArgs e)
        {
            if (vm.sePuedeCambiarTarea)
            {
                UcBusquedaDescompuestos ucCambiarDescompuesto = new UcBusquedaDescompuestos();
                ucCambiarDescompuesto.Aceptar += new EventHandler(ucBusquedaDescompCambiarTarea_Aceptar);
                ucCambiarDescompuesto.init(ModoPantalla.Presupuestos, vm.Datos.CodigoObra, vm.Datos.CodigoPresupuesto, vm.Datos.CodigoBaseDatosPreciosEnProyecto, ((Presupuesto)vm.Datos.PresupuestoSelected).ObrMonPC, vm.Datos.CodigoTipoProyecto);
                ZalvovexChildWindow windowBusqueda = new ZalvovexChildWindow(Translator.Translate("Búsqueda de Tarea (Cambiar Tarea)"), ucCambiarDescompuesto);
                windowBusqueda.Show();
            }
            else
            {
                ChWinZalvovexMessageBox l_msgbox;
                l_msgbox = new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("No se puede Cambiar la Tarea porque ya está siendo utilizada"), InformMessageType.Information, InformMessageButton.Ok);
                l_msgbox.Show();
            }
        }

        /// <summary>
        /// Función que se ejecutará cuando se pulse al botón "Sustituir Tarea"
        /// </summary>
        private void ucBusquedaDescompCambiarTarea_Aceptar(object sender, EventArgs e)
        {
            try
            {
                vm.sePuedeCambiarTarea = false;
                vm.cambiarTarea(sender as BusinessObject);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        public void vm_EndCambiarTarea(object sender, EventArgs e)
        {
            try
            {
                if (vm.sePuedeCambiarTarea)
                {
                    vm.refrescar();
                }
                else
                {
                    ChWinZalvovexMessageBox l_msgbox;
                    l_msgbox = new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("No se puede Cambiar la Tarea porque ya está siendo utilizada"), InformMessageType.Information, InformMessageButton.Ok);
                    l_msgbox.Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private bool hasNewRow()
        {
            Boolean hay = false;
            if (vm.Datos.GridManagerNodosPresupuesto.Grid.Rows.Count > 0)
            {
                foreach (Row row in vm.Datos.GridManagerNodosPresupuesto.Grid.Rows)
                {
                    if ((row.Data as NodoPresupuesto).PersistenceState == PersistenceStateEnum.New)
                    {
                        hay = true;
                        break;
                    }
                }
            }
            return hay;
        }

        /// <summary>
        /// Lleva el foco a la columna del código del nuevo nodo.
        /// </summary>
        private void focusCodigo()
        {
            try
            {
                if (vm.Datos != null && vm.Datos.GridManagerNodosPresupuesto != null && vm.Datos.GridManagerNodosPresupuesto.Grid.Rows != null)
                {
                    if (vm.Datos.GridManagerNodosPresupuesto.Grid.Rows.Count > 0)
                    {
                        int rowIndex = 0;
                        Row rowFocus = null;

                        foreach (Row currRow in vm.Datos.GridManagerNodosPresupuesto.Grid.Rows)
                        {
                            // Se supone que sólo puede haber una línea con el código en blanco, que son las nuevas líneas creadas en modo de alta.
                            if ((currRow.Data as NodoPresupuesto).Codigo == string.Empty)
                            {
                                rowFocus = currRow;
                                break;
                            }

                            rowIndex++;
                        }

                        // Lleva foco al código
                        if (rowFocus != null)
                        {
                            vm.Datos.GridManagerNodosPresupuesto.refreshAllRowSelectors();
                            vm.Datos.GridManagerNodosPresupuesto.Grid.Focus();
                            vm.Datos.GridManagerNodosPresupuesto.Grid.Rows[rowIndex].Cells["Codigo"].IsActive = true;
                            vm.Datos.GridManagerNodosPresupuesto.Grid.Rows[rowIndex].IsSelected = true;
                            vm.Datos.GridManagerNodosPresupuesto.Grid.EnterEditMode(rowFocus, rowFocus.Cells["Codigo"]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Zalvovex.BrickControl.Presentation.Util.NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Lleva el foco a la columna de la descripción del último nodo del presupuesto.
        /// </summary>
        private void focusDescripcion()
        {
            try
            {
                if (vm.Datos != null && vm.Datos.GridManagerNodosPresupuesto != null && vm.Datos.GridManagerNodosPresupuesto.Grid.Rows != null)
                {
                    if (vm.Datos.GridManagerNodosPresupuesto.Grid.Rows.Count > 0)
                    {

                        int rowIndex = vm.Datos.GridManagerNodosPresupuesto.Grid.Rows.Count - 1;
                        Row rowFocus = vm.Datos.GridManagerNodosPresupuesto.Grid.Rows[rowIndex];
                        // Lleva foco a la descripción
                        if (rowFocus != null)
                        {
                            vm.Datos.GridManagerNodosPresupuesto.refreshAllRowSelectors();
                            vm.Datos.GridManagerNodosPresupuesto.Grid.Focus();
                            rowFocus.IsSelected = true;
                            rowFocus.Cells["Descripcion"].IsActive = true;
                            rowFocus.Cells["Descripcion"].IsSelected = true;
                            vm.Datos.GridManagerNodosPresupuesto.Grid.EnterEditMode(rowFocus);
                            vm.Datos.GridManagerNodosPresupuesto.PutActiveCellIntoEditMode();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Zalvovex.BrickControl.Presentation.Util.NotifyErrorsHelper.NotifyException(ex);
            }
        }

        #region Eventos del menú contextual de la APP - si el escenario lo necesita, en este caso...
        /// <summary>
        /// Habilita/Deshabilita las opciones Cortar, Copiar y Eliminar del menú contextual de la APP.
        /// </summary>
        private void xamWebContextMenu_Opening(object sender, OpeningEventArgs e)
        {
            try
            {
                XamContextMenu menu = (XamContextMenu)sender;
                (menu.Items[2] as XamMenuItem).IsEnabled = vm.puedoQuitarPartida();
                (menu.Items[3] as XamMenuItem).IsEnabled = vm.puedoAgregarCapitulo() && (!hasNewRow() && !vm.Datos.GridManagerNodosPresupuesto.ActionGrid);
                (menu.Items[4] as XamMenuItem).IsEnabled = vm.puedoAgregarDescompuesto() && (!hasNewRow() && !vm.Datos.GridManagerNodosPresupuesto.ActionGrid);
                (menu.Items[5] as XamMenuItem).IsEnabled = (menu.Items[6] as XamMenuItem).IsEnabled = vm.puedoAgregarUnitario() && (!hasNewRow() && !vm.Datos.GridManagerNodosPresupuesto.ActionGrid);
                (menu.Items[7] as XamMenuItem).IsEnabled = vm.puedoCambiarNaturalezaUnitario();
                (menu.Items[8] as XamMenuItem).IsEnabled = true;
                (menu.Items[9] as XamMenuItem).IsEnabled = ObrasMediator.Instance.puedoPegar();
                (menu.Items[10] as XamMenuItem).IsEnabled = ObrasMediator.Instance.puedoPegarComo();
                (menu.Items[11] as XamMenuItem).IsEnabled = vm.habilitarPegarSinDescomposicion();
                (menu.Items[12] as XamMenuItem).IsEnabled = vm.puedoPegarCapituloConParametros();
                (menu.Items[13] as XamMenuItem).IsEnabled = vm.puedoCambiarTarea();

                showOrderingOptions(menu);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void showOrderingOptions(XamContextMenu menu)
        {
            XamMenuItem menuUp = (from object i in menu.Items where (i as XamMenuItem).Name == ITEM_MOVEUP select i).FirstOrDefault() as XamMenuItem;
            XamMenuItem menuDown = (from object i in menu.Items where (i as XamMenuItem).Name == ITEM_MOVEDOWN select i).FirstOrDefault() as XamMenuItem;
            if (vm.Datos.GridManagerNodosPresupuesto.AllowReordering)
            {
                var nodePre = vm.Datos.GridManagerNodosPresupuesto.GetSelectedObject() as NodoPresupuesto;
                if (nodePre != null && nodePre.isMovable())
                {
                    if (menuUp == null)
                    {
                        menuUp = new XamMenuItem() { Header = Translator.Translate("Subir -"), Name = ITEM_MOVEUP };
                        menuUp.Click += new EventHandler(xamWebMenuItem_Click);
                        menu.Items.Add(menuUp);
                    }
                    else
                    {
                        menuUp.Visibility = Visibility.Visible;
                    }
                    if (menuDown == null)
                    {
                        menuDown = new XamMenuItem() { Header = Translator.Translate("Bajar +"), Name = ITEM_MOVEDOWN };
                        menuDown.Click += new EventHandler(xamWebMenuItem_Click);
                        menu.Items.Add(menuDown);
                    }
                    else
                    {
                        menuDown.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    if (menuUp != null)
                        menuUp.Visibility = Visibility.Collapsed;
                    if (menuDown != null)
                        menuDown.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                if (menuUp != null)
                    menuUp.Visibility = Visibility.Collapsed;
                if (menuDown != null)
                    menuDown.Visibility = Visibility.Collapsed;
            }
        }
        #endregion
    }
}
