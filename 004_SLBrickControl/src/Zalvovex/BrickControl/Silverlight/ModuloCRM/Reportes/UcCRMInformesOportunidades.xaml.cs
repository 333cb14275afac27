using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Xml.Linq;
using System.ServiceModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using System.Diagnostics;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Reportes
{
    public partial class UcCRMInformesOportunidades : UserControl, IUserControlManager
    {
        #region Atributos

        private CRMInformesOportunidadesViewModel vm;
        private bool loaded;
        private UcCRMOportunidadesEdit uc;
        private UcCRMCuentasEdit ucCuentas;

        #endregion

        #region Eventos y Metodos

        /// <summary>
        /// Constructor
        /// </summary>
        public UcCRMInformesOportunidades()
        {
            
            InitializeComponent();
            vm = (CRMInformesOportunidadesViewModel)this.Resources["ViewModel"];

            this.xamWebGridInf.InitializeRow += new EventHandler<Infragistics.Controls.Grids.InitializeRowEventArgs>(xamWebGridInf_InitializeRow);
            this.loaded = false;

        }

        private void xamWebGridInf_InitializeRow(object sender, Infragistics.Controls.Grids.InitializeRowEventArgs e)
        {
            try
            {
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    vm.getImageSource(e.Row.Data as CrmOportunidades);
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        ///<summary>
        /// Se ejecuta cuando los controles XAML han sido cargados
        ///</summary>
        ///<param name="sender">Objeto que envia el evento</param>
        ///<param name="e">Parametros del evento</param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.loaded)
                    return;

                this.loaded = true;
                this.vm.init(Dispatcher);

                //Definir el gridmanager con el xamwebgrid
                this.vm.GrdMgr = new Zalvovex.BrickControl.Presentation.GridManager.GridManager(this.xamWebGridInf);

                this.vm.GrdMgr.PaginationGridManager += new Zalvovex.BrickControl.Presentation.GridManager.GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                this.vm.GrdMgr.Grid.CellClicked += new EventHandler<Infragistics.Controls.Grids.CellClickedEventArgs>(Grid_CellClicked);

                //manejador de evento on Select de la descripción como los datos se guardan en la variable estática la
                //búsqueda se hace a través del campo Text, es el único y diferente para cada una
                ucCodeDescriptionClase1.OnSelect += new EventHandler(cdCl1_OnSelect);
                ucCodeDescriptionClase2.OnSelect += new EventHandler(cdCl2_OnSelect);
                ucCodeDescriptionClase3.OnSelect += new EventHandler(cdCl3_OnSelect);
                ucCodeDescriptionClase4.OnSelect += new EventHandler(cdCl4_OnSelect);
                ucCodeDescriptionClase5.OnSelect += new EventHandler(cdCl5_OnSelect);
                //control de eventos cuando se cambia el texto del Autocomplete, si el código es diferente eliminar el dato
                //de la variable estática
                this.ucCodeDescriptionClase1.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(AutoCompleteBoxControlClase1_TextChanged);
                this.ucCodeDescriptionClase2.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(AutoCompleteBoxControlClase2_TextChanged);
                this.ucCodeDescriptionClase3.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(AutoCompleteBoxControlClase3_TextChanged);
                this.ucCodeDescriptionClase4.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(AutoCompleteBoxControlClase4_TextChanged);
                this.ucCodeDescriptionClase5.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(AutoCompleteBoxControlClase5_TextChanged);

                this.vm.ehCargarCuenta += new System.EventHandler(vm_ehCargarCuenta);
                this.vm.ehCargarContacto += new System.EventHandler(vm_ehCargarContacto);
                //añadimos eventos por programación
                this.textBoxSearch.KeyUp += new KeyEventHandler(textBoxSearch_KeyUp);
                this.cmbEstado.SelectionChanged += new SelectionChangedEventHandler(cmbEstado_SelectionChanged);
                this.KeyUp += new KeyEventHandler(form_KeyUp);

                //iniciar la paginación
                this.vm.initGrid(this.PagerXamWebGrid);

                this.regionalizar();

                this.vm.LoadTags = 0;
                this.vm.loadTags();

                vm.loadEstados();

            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Captura del evento on select cuando se ha elegido el código en el AutoComplete de la descripción
        /// para guardar el IDOportunidadClase
        /// </summary>
        /// <param name="sender">Objeto que envia el evento, en este caso el userControl de la descripción</param>
        /// <param name="e">Parámetros del evento</param>
        private void cdCl1_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription objSelect = sender as CodeDescription;
                    if (objSelect != null)
                    {
                        CrmOportunidadesClase1 objPais = objSelect.SelectedObject as CrmOportunidadesClase1;

                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoDescClase1"))
                            UcCodeDescription.Session.Add("CrmOpoDescClase1", objPais.Nombre);
                        else
                            UcCodeDescription.Session["CrmOpoDescClase1"] = objPais.Nombre;
                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase1"))
                            UcCodeDescription.Session.Add("CrmOpoClase1", objPais.IdOportunidadClase1.ToString());
                        else
                            UcCodeDescription.Session["CrmOpoClase1"] = objPais.IdOportunidadClase1.ToString();

                    }
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Captura del evento on select cuando se ha elegido el código en el AutoComplete de la descripción
        /// para guardar el IDOprtunidadClase2
        /// </summary>
        /// <param name="sender">Objeto que envia el evento, en este caso el userControl de la descripción</param>
        /// <param name="e">Parámetros del evento</param>
        private void cdCl2_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription objSelect = sender as CodeDescription;
                    if (objSelect != null)
                    {
                        CrmOportunidadesClase2 objPais = objSelect.SelectedObject as CrmOportunidadesClase2;
                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoDescClase2"))
                            UcCodeDescription.Session.Add("CrmOpoDescClase2", objPais.Nombre);
                        else
                            UcCodeDescription.Session["CrmOpoDescClase2"] = objPais.Nombre;
                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase2"))
                            UcCodeDescription.Session.Add("CrmOpoClase2", objPais.IdOportunidadClase2.ToString());
                        else
                            UcCodeDescription.Session["CrmOpoClase2"] = objPais.IdOportunidadClase2.ToString();

                    }
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Captura del evento on select cuando se ha elegido el código en el AutoComplete de la descripción
        /// para guardar el IDOprtunidadClase3
        /// </summary>
        /// <param name="sender">Objeto que envia el evento, en este caso el userControl de la descripción</param>
        /// <param name="e">Parámetros del evento</param>
        private void cdCl3_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription objSelect = sender as CodeDescription;
                    if (objSelect != null)
                    {
                        CrmOportunidadesClase3 objPais = objSelect.SelectedObject as CrmOportunidadesClase3;
                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoDescClase3"))
                            UcCodeDescription.Session.Add("CrmOpoDescClase3", objPais.Nombre);
                        else
                            UcCodeDescription.Session["CrmOpoDescClase3"] = objPais.Nombre;
                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase3"))
                            UcCodeDescription.Session.Add("CrmOpoClase3", objPais.IdOportunidadClase3.ToString());
                        else
                            UcCodeDescription.Session["CrmOpoClase3"] = objPais.IdOportunidadClase3.ToString();

                    }
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Captura del evento on select cuando se ha elegido el código en el AutoComplete de la descripción
        /// para guardar el IDOprtunidadClase4
        /// </summary>
        /// <param name="sender">Objeto que envia el evento, en este caso el userControl de la descripción</param>
        /// <param name="e">Parámetros del evento</param>
        private void cdCl4_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription objSelect = sender as CodeDescription;
                    if (objSelect != null)
                    {
                        CrmOportunidadesClase4 objPais = objSelect.SelectedObject as CrmOportunidadesClase4;
                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoDescClase4"))
                            UcCodeDescription.Session.Add("CrmOpoDescClase4", objPais.Nombre);
                        else
                            UcCodeDescription.Session["CrmOpoDescClase4"] = objPais.Nombre;
                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase4"))
                            UcCodeDescription.Session.Add("CrmOpoClase4", objPais.IdOportunidadClase4.ToString());
                        else
                            UcCodeDescription.Session["CrmOpoClase4"] = objPais.IdOportunidadClase4.ToString();

                    }
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Captura del evento on select cuando se ha elegido el código en el AutoComplete de la descripción
        /// para guardar el IDOprtunidadClase5
        /// </summary>
        /// <param name="sender">Objeto que envia el evento, en este caso el userControl de la descripción</param>
        /// <param name="e">Parámetros del evento</param>
        private void cdCl5_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription objSelect = sender as CodeDescription;
                    if (objSelect != null)
                    {
                        CrmOportunidadesClase5 objPais = objSelect.SelectedObject as CrmOportunidadesClase5;
                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoDescClase5"))
                            UcCodeDescription.Session.Add("CrmOpoDescClase5", objPais.Nombre);
                        else
                            UcCodeDescription.Session["CrmOpoDescClase5"] = objPais.Nombre;
                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase5"))
                            UcCodeDescription.Session.Add("CrmOpoClase5", objPais.IdOportunidadClase5.ToString());
                        else
                            UcCodeDescription.Session["CrmOpoClase5"] = objPais.IdOportunidadClase5.ToString();

                    }
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Captura del evento cuando se ha cambiado el texto del AutoCompleteBox de la descripción código Clase1 
        /// en caso de ser diferentes se eliminarán los datos de la variable estática
        /// </summary>
        /// <param name="sender">Objeto que envia el evento, en este caso el AutoCompleteBox</param>
        /// <param name="e">Parámetros del evento</param>
        private void AutoCompleteBoxControlClase1_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                //sólo en caso de haber seleccionado un código necesitamos comprobar que el texto que muestra
                //es el mismo que el seleccionado en la lista
                if (this.ucCodeDescriptionClase1.AutoCompleteBoxControl.SelectedItem != null && 
                    this.ucCodeDescriptionClase1.AutoCompleteBoxControl.SelectedItem.ToString() != this.ucCodeDescriptionClase1.AutoCompleteBoxControl.Text)
                {
                    if(UcCodeDescription.Session.ContainsKey("CrmOpoClase1"))
                        UcCodeDescription.Session.Remove("CrmOpoClase1");
                    if(UcCodeDescription.Session.ContainsKey("CrmOpoDescClase1"))
                        UcCodeDescription.Session.Remove("CrmOpoDescClase1");
                }
            }
            catch
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al actualizar datos");
            }
        }
        /// <summary>
        /// Captura del evento cuando se ha cambiado el texto del AutoCompleteBox de la descripción código Clase2 
        /// en caso de ser diferentes se eliminarán los datos de la variable estática
        /// </summary>
        /// <param name="sender">Objeto que envia el evento, en este caso el AutoCompleteBox</param>
        /// <param name="e">Parámetros del evento</param>
        private void AutoCompleteBoxControlClase2_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                //sólo en caso de haber seleccionado un código necesitamos comprobar que el texto que muestra
                //es el mismo que el seleccionado en la lista
                if (this.ucCodeDescriptionClase2.AutoCompleteBoxControl.SelectedItem != null &&
                    this.ucCodeDescriptionClase2.AutoCompleteBoxControl.SelectedItem.ToString() != this.ucCodeDescriptionClase2.AutoCompleteBoxControl.Text)
                {
                    if (UcCodeDescription.Session.ContainsKey("CrmOpoClase2"))
                        UcCodeDescription.Session.Remove("CrmOpoClase2");
                    if (UcCodeDescription.Session.ContainsKey("CrmOpoDescClase2"))
                        UcCodeDescription.Session.Remove("CrmOpoDescClase2");
                }
            }
            catch
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al actualizar datos");
            }
        }
        /// <summary>
        /// Captura del evento cuando se ha cambiado el texto del AutoCompleteBox de la descripción código Clase3 
        /// en caso de ser diferentes se eliminarán los datos de la variable estática
        /// </summary>
        /// <param name="sender">Objeto que envia el evento, en este caso el AutoCompleteBox</param>
        /// <param name="e">Parámetros del evento</param>
        private void AutoCompleteBoxControlClase3_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                //sólo en caso de haber seleccionado un código necesitamos comprobar que el texto que muestra
                //es el mismo que el seleccionado en la lista
                if (this.ucCodeDescriptionClase3.AutoCompleteBoxControl.SelectedItem != null &&
                    this.ucCodeDescriptionClase3.AutoCompleteBoxControl.SelectedItem.ToString() != this.ucCodeDescriptionClase3.AutoCompleteBoxControl.Text)
                {
                    if (UcCodeDescription.Session.ContainsKey("CrmOpoClase3"))
                        UcCodeDescription.Session.Remove("CrmOpoClase3");
                    if (UcCodeDescription.Session.ContainsKey("CrmOpoDescClase3"))
                        UcCodeDescription.Session.Remove("CrmOpoDescClase3");
                }
            }
            catch
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al actualizar datos");
            }
        }
        /// <summary>
        /// Captura del evento cuando se ha cambiado el texto del AutoCompleteBox de la descripción código Clase4 
        /// en caso de ser diferentes se eliminarán los datos de la variable estática
        /// </summary>
        /// <param name="sender">Objeto que envia el evento, en este caso el AutoCompleteBox</param>
        /// <param name="e">Parámetros del evento</param>
        private void AutoCompleteBoxControlClase4_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                //sólo en caso de haber seleccionado un código necesitamos comprobar que el texto que muestra
                //es el mismo que el seleccionado en la lista
                if (this.ucCodeDescriptionClase4.AutoCompleteBoxControl.SelectedItem != null &&
                    this.ucCodeDescriptionClase4.AutoCompleteBoxControl.SelectedItem.ToString() != this.ucCodeDescriptionClase4.AutoCompleteBoxControl.Text)
                {
                    if (UcCodeDescription.Session.ContainsKey("CrmOpoClase4"))
                        UcCodeDescription.Session.Remove("CrmOpoClase4");
                    if (UcCodeDescription.Session.ContainsKey("CrmOpoDescClase4"))
                        UcCodeDescription.Session.Remove("CrmOpoDescClase4");
                }
            }
            catch
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al actualizar datos");
            }
        }
        /// <summary>
        /// Captura del evento cuando se ha cambiado el texto del AutoCompleteBox de la descripción código Clase5 
        /// en caso de ser diferentes se eliminarán los datos de la variable estática
        /// </summary>
        /// <param name="sender">Objeto que envia el evento, en este caso el AutoCompleteBox</param>
        /// <param name="e">Parámetros del evento</param>
        private void AutoCompleteBoxControlClase5_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                //sólo en caso de haber seleccionado un código necesitamos comprobar que el texto que muestra
                //es el mismo que el seleccionado en la lista
                if (this.ucCodeDescriptionClase5.AutoCompleteBoxControl.SelectedItem != null &&
                    this.ucCodeDescriptionClase5.AutoCompleteBoxControl.SelectedItem.ToString() != this.ucCodeDescriptionClase5.AutoCompleteBoxControl.Text)
                {
                    if (UcCodeDescription.Session.ContainsKey("CrmOpoClase5"))
                        UcCodeDescription.Session.Remove("CrmOpoClase5");
                    if (UcCodeDescription.Session.ContainsKey("CrmOpoDescClase5"))
                        UcCodeDescription.Session.Remove("CrmOpoDescClase5");
                }
            }
            catch
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al actualizar datos");
            }
        }
        /// <summary>
        /// Captura del evento change del combo estado, para refrescar la selección
        /// </summary>
        /// <param name="sender">Caja de texto que envía el evento</param>
        /// <param name="e">Parámetros del evento</param>
        private void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.button_search_Click(null, null);
        }
        private void textBoxSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.button_search_Click(null, null);
            }
        }

        private void Grid_CellClicked(object sender, Infragistics.Controls.Grids.CellClickedEventArgs e)
        {
            if (e.Cell.Column.Key == "Nombre_CodigoNombre")
            {
                HyperlinkButton hyperLink = e.Cell.Control.Content as HyperlinkButton;
                if (hyperLink.IsMouseOver)
                {
                    goToOportunidad();
                }
            }

            if (e.Cell.Column.Key == "Cliente_DescCuenta")
            {
                HyperlinkButton hyperLink = e.Cell.Control.Content as HyperlinkButton;
                if (hyperLink.IsMouseOver)
                {
                    goToCuenta();
                }
            }
            if (e.Cell.Column.Key == "Nombre_Competidor")
            {
                HyperlinkButton hyperLink = e.Cell.Control.Content as HyperlinkButton;
                if (hyperLink.IsMouseOver)
                {
                    goToCuentaCompetidor();
                }
            }
        }

        private void form_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F3:
                    {
                        //búsqueda
                        this.button_search_Click(null, null);
                        break;
                    }
                case Key.F9:
                    {
                        //exportar
                        this.button_export_Click(null, null);
                        break;
                    }
            }
        }
        /// <summary>
        /// Captura del evento de cambio de página de la paginación
        /// </summary>
        /// <param name="sender">User Control que envía el evento</param>
        /// <param name="PageIndex">Índice de la página a mostrar</param>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                //por programación forzamos la load del viewmodel con false, no nueva búsqueda 
                this.vm.load(false);
            }
            catch (Exception ex)
            {
                this.vm.procesarMensaje(
                    Utility.Translator.Translate("Excepción"),
                    ex.StackTrace,
                InformMessageType.Info,
                InformMessageButton.Aceptar);
            }
        }
        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.vm.GrdMgr.BeginPagination();

                //comprobar datos del control de código descripcion
                if (!this.cdOrigen.dataOk())
                {
                    //abrir el tab del combo
                    this.TabFiltros.SelectedIndex = 0;
                    return;
                }
                //comprobar datos del control de código descripcion
                if (!this.cdUsuarioAsig.dataOk())
                {
                    //abrir el tab del combo
                    this.TabFiltros.SelectedIndex = 0;
                    return;
                }

                if (!this.cdMoneda.dataOk())
                {
                    //abrir el tab del combo
                    this.TabFiltros.SelectedIndex = 0;
                    return;
                }

                //comprobar datos del control de código descripcion filtros clases
                if (!this.ucCodeDescriptionClase1.dataOk())
                {
                    //abrir el tab del combo
                    this.TabFiltros.SelectedIndex = 0;
                    return;
                }
                if (!this.ucCodeDescriptionSubClase1.dataOk())
                {
                    //abrir el tab del combo
                    this.TabFiltros.SelectedIndex = 0;
                    return;
                }
                if (!this.ucCodeDescriptionClase2.dataOk())
                {
                    //abrir el tab del combo
                    this.TabFiltros.SelectedIndex = 0;
                    return;
                }
                if (!this.ucCodeDescriptionSubClase2.dataOk())
                {
                    //abrir el tab del combo
                    this.TabFiltros.SelectedIndex = 0;
                    return;
                }
                if (!this.ucCodeDescriptionClase3.dataOk())
                {
                    //abrir el tab del combo
                    this.TabFiltros.SelectedIndex = 0;
                    return;
                }
                if (!this.ucCodeDescriptionSubClase3.dataOk())
                {
                    //abrir el tab del combo
                    this.TabFiltros.SelectedIndex = 0;
                    return;
                }
                if (!this.ucCodeDescriptionClase4.dataOk())
                {
                    //abrir el tab del combo
                    this.TabFiltros.SelectedIndex = 0;
                    return;
                }
                if (!this.ucCodeDescriptionSubClase4.dataOk())
                {
                    //abrir el tab del combo
                    this.TabFiltros.SelectedIndex = 0;
                    return;
                }
                if (!this.ucCodeDescriptionClase5.dataOk())
                {
                    //abrir el tab del combo
                    this.TabFiltros.SelectedIndex = 0;
                    return;
                }
                if (!this.ucCodeDescriptionSubClase5.dataOk())
                {
                    //abrir el tab del combo
                    this.TabFiltros.SelectedIndex = 0;
                    return;
                }
                //comprobar datos del control de código descripcion
                if (!this.cdCuenta.dataOk())
                {
                    //abrir el tab del combo
                    this.TabFiltros.SelectedIndex = 2;
                    return;
                }
                if (!this.cdContacto.dataOk())
                {
                    //abrir el tab del combo
                    this.TabFiltros.SelectedIndex = 2;
                    return;
                }
                if (!this.cdActividad.dataOk())
                {
                    //abrir el tab del combo
                    this.TabFiltros.SelectedIndex = 2;
                    return;
                }
                //comprobar datos del control de código descripcion
                if (!this.cdUsuario.dataOk())
                {
                    //abrir el tab del combo
                    this.TabFiltros.SelectedIndex = 3;
                    return;
                }
                //Comprobar datos ok.
                if (this.vm.FechaCierreDesde != DateTime.MinValue && this.vm.FechaCierreHasta != DateTime.MinValue)
                {
                    if (this.vm.FechaCierreHasta < this.vm.FechaCierreDesde)
                    {
                        this.TabFiltros.SelectedIndex = 1;

                        string Mensaje = Utility.Translator.Translate(Mensajes.@get("B0911"));
                        new ChWinZalvovexMessageBox(Utility.Translator.Translate("Mensaje"), Mensaje, InformMessageType.Info, InformMessageButton.Aceptar).Show();
                        return;
                    }
                }
                if (this.vm.FechaEntregaDesde != DateTime.MinValue && this.vm.FechaEntregaHasta != DateTime.MinValue)
                {
                    if (this.vm.FechaEntregaHasta < this.vm.FechaEntregaDesde)
                    {
                        this.TabFiltros.SelectedIndex = 1;

                        string Mensaje = Utility.Translator.Translate(Mensajes.@get("B0911"));
                        new ChWinZalvovexMessageBox(Utility.Translator.Translate("Mensaje"), Mensaje, InformMessageType.Info, InformMessageButton.Aceptar).Show();
                        return;
                    }
                }

                if (this.vm.FechaAltaDesde != DateTime.MinValue && this.vm.FechaAltaHasta != DateTime.MinValue)
                {
                    if (this.vm.FechaAltaHasta < this.vm.FechaAltaDesde)
                    {
                        this.TabFiltros.SelectedIndex = 3;

                        string Mensaje = Utility.Translator.Translate(Mensajes.@get("B0911"));
                        new ChWinZalvovexMessageBox(Utility.Translator.Translate("Mensaje"), Mensaje, InformMessageType.Info, InformMessageButton.Aceptar).Show();
                        return;
                    }
                }

                cargarListaParametrosTags();

                this.vm.load(true);
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        private void cargarListaParametrosTags()
        {
            vm.ListaParametrosTags = new List<string>();
            string tagsAND = string.Empty;
            string tagsOR = string.Empty;
            bool first = true;

            // Si no ha rellenado etiquetas no es necesario hacer nada
            if (comboEtiquetasAND.SelectedItems.Count > 0 || comboEtiquetasOR.SelectedItems.Count > 0)
            {
                // Añadimos el nombre de la tabla a la lista.
                vm.ListaParametrosTags.Add("CRMOPPORTUNITY");

                vm.ListaParametrosTags.Add("1");

                // Añadimos el número de elementos que tendrá la lista de id de etiquetas	 AND
                vm.ListaParametrosTags.Add(comboEtiquetasAND.SelectedItems.Count.ToString());

                // Añadimos el número de elementos que tendrá la lista de id de etiquetas	 OR	
                vm.ListaParametrosTags.Add(comboEtiquetasOR.SelectedItems.Count.ToString());

                if (comboEtiquetasAND.SelectedItems.Count > 0)
                {
                    // Añadimos los id de las etiquetas que forman parte de AND formando la lista a base de codificar múltiples elementos como string
                    for (int i = 1; i <= comboEtiquetasAND.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> tag = (KeyValuePair<long, string>)comboEtiquetasAND.SelectedItems[i - 1];

                        if (first)
                        {
                            tagsAND = tag.Key.ToString();
                            first = false;
                        }
                        else
                            tagsAND = tagsAND + "," + tag.Key.ToString();
                    }
                }
                vm.ListaParametrosTags.Add(tagsAND);

                if (comboEtiquetasOR.SelectedItems.Count > 0)
                {
                    // Añadimos los id de las etiquetas que forman parte de OR formando la lista a base de codificar múltiples elementos como string
                    first = true;
                    for (int i = 1; i <= comboEtiquetasOR.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> tag = (KeyValuePair<long, string>)comboEtiquetasOR.SelectedItems[i - 1];

                        if (first)
                        {
                            tagsOR = tag.Key.ToString();
                            first = false;
                        }
                        else
                            tagsOR = tagsOR + "," + tag.Key.ToString();
                    }
                }
                vm.ListaParametrosTags.Add(tagsOR);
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
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Info, InformMessageButton.Aceptar).Show();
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
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Info, InformMessageButton.Aceptar).Show();
            }
        }

        private void button_export_Click(object sender, RoutedEventArgs e)
        {
            this.vm.GrdMgr.ExportExcel();
        }

        private void cmbInformacionDe_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int opcion = ((ComboBox)sender).SelectedIndex;

            if (opcion == 0)
            {
                this.tabItemCompetidores.IsEnabled = false;
                this.tabItemGarantias.IsEnabled = false;
                this.tabItemCompetidores.Opacity = 0.5;
                this.tabItemGarantias.Opacity = 0.5;
            }
            if (opcion == 1)
            {
                this.tabItemCompetidores.IsEnabled = true;
                this.tabItemGarantias.IsEnabled = false;
                this.tabItemCompetidores.Opacity = 1;
                this.tabItemGarantias.Opacity = 0.5;
            }
            if (opcion == 2)
            {
                this.tabItemCompetidores.IsEnabled = false;
                this.tabItemGarantias.IsEnabled = true;
                this.tabItemCompetidores.Opacity = 0.5;
                this.tabItemGarantias.Opacity = 1;
            }

        }

        #region Función de gestión de los permisos del Link

        private KeyValuePair<string, bool> PermisosLink(int orden, string screenId)
        {
            KeyValuePair<string, bool> returnValue = new KeyValuePair<string, bool>();

            Zalvovex.Renrerix.Utils.WCF.NodoInfoBCtl nodoScrId;
            bool permisoEditar = false;
            int incremento = 0;
            string screenIdEditar = screenId;

            if (UserInfo.Pantallas.TryGetValue(screenIdEditar.Substring(0, 3), out nodoScrId))
            {
                permisoEditar = (nodoScrId.Hijos.getAt(orden).Tag != null) && (nodoScrId.Hijos.getAt(orden).Tag == screenIdEditar) && nodoScrId.Hijos.getAt(orden).IsActivo;
                incremento = nodoScrId.Hijos.getAt(orden).Count++;
                screenIdEditar = screenIdEditar + incremento;

                returnValue = new KeyValuePair<string, bool>(screenIdEditar, permisoEditar);
            }
            return returnValue;
        }

        #endregion

        //Método que llamaremos cuando cliquemos en el link
        //A través del link nos dirigiremos a la Oportunidad
        private void goToOportunidad()
        {
            var modifica = PermisosLink(2, screenId: "B110103");
            bool modificar = modifica.Value;
            string screenIdModificar = modifica.Key;

            if (modificar)
            {
                uc = new UcCRMOportunidadesEdit(((CrmOportunidades)vm.GrdMgr.GetSelectedObject()).IdOportunidad);
                uc.edicionExterna(screenIdModificar); //Lanzamos la aplicación llamando a edicion externa, modificando aspectos de la UC de Edicion.-
                ContenedorPantallasManager.addPantalla(uc, screenIdModificar, Utility.Translator.Translate("Oportunidad"));
            }
        }

        private void goToCuenta()
        {
            var modifica = PermisosLink(1, screenId: "B110102");
            bool modificar = modifica.Value;
            string screenIdModificar = modifica.Key;

            if (modificar)
            {
                ucCuentas = new UcCRMCuentasEdit(((CrmOportunidades)vm.GrdMgr.GetSelectedObject()).Cliente_IdCuenta);
                ucCuentas.edicionExterna(screenIdModificar); //Lanzamos la aplicación llamando a edicion externa, modificando aspectos de la UC de Edicion.-
                ContenedorPantallasManager.addPantalla(ucCuentas, screenIdModificar, Utility.Translator.Translate("Cuenta"));
            }
        }

        private void goToCuentaCompetidor()
        {
            var modifica = PermisosLink(1, screenId: "B110102");
            bool modificar = modifica.Value;
            string screenIdModificar = modifica.Key;

            if (modificar)
            {
                ucCuentas = new UcCRMCuentasEdit(((CrmOportunidades)vm.GrdMgr.GetSelectedObject()).IdCuenta_Competidor);
                ucCuentas.edicionExterna(screenIdModificar); //Lanzamos la aplicación llamando a edicion externa, modificando aspectos de la UC de Edicion.-
                ContenedorPantallasManager.addPantalla(ucCuentas, screenIdModificar, Utility.Translator.Translate("Cuenta"));
            }
        }



        private void vm_ehCargarCuenta(object sender, EventArgs e)
        {
            CrmCuentas dato = (CrmCuentas)sender;
            dato.PersistenceState = PersistenceStateEnum.Unchanged;

            ucCuentas.CargarCuenta(dato);

        }

        private void vm_ehCargarContacto(object sender, EventArgs e)
        {
            CrmOportunidades dato = (CrmOportunidades)sender;
            dato.PersistenceState = PersistenceStateEnum.Unchanged;

            uc.CargarOportunidad(dato);
        }

        #endregion

        #region IUserControlManager Miembros

        /// <summary>
        /// Dispose 
        /// </summary>
        /// <returns>Retorna si finaliza correctamente</returns>
        public bool Dispose()
        {
            //Dispose del user control 
            return true;
        }

        /// <summary>
        /// Obtener el nombre del userControl
        /// </summary>
        /// <returns>Retorna el nombre del userControl</returns>
        public string getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Regionaliza de nuevo el control 
        /// </summary>
        public void regionalizar()
        {
            if (this.loaded)
                Estilizar.recorrerControles(this.Content);
        }
        /// <summary>
        /// Datos con el identificador de la pantalla
        /// </summary>
        public string ScreenId { get; set; }

        /// <summary>
        /// No se hace uso de él
        /// </summary>
        public void cambiarAnimacionTileView()
        {

        }
        #endregion

    }
}
