/*
 * Backs the general-data tab of a CRM opportunity editor: it wires the XAML controls to the view
 * model declared in its resources, and moves data between those controls, the view model and the
 * shared UcCodeDescription.Session dictionary. Callers fill it through Cargar for an existing
 * opportunity or Nuevo for a blank one; both clear every code-description picker before handing
 * the object to the view model. When the control loads, it selects the client marked Principal,
 * and on its first load only it subscribes to the five class pickers so their choices go to
 * Session. Tag selections go to and from the view model's diccTagsValoresSeleccionados around a
 * reload. The title text is raised through ehRefrescarTitulo.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using System.IO;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.Seguridad;
using Utility;
using Zalvovex.BrickControl.Presentation.Util;

namespace Zalvovex.BrickControl.Silverlight
{
    public partial class UcCRMOportunidadesDatosGenerales : UserControl, IUserControlManager
    {
        #region variables privadas
        /// <summary>
        /// The instance declared in the XAML resources under "ViewModel", so the bindings in the
        /// markup and this code-behind share one object.
        /// </summary>
        private ModuloCRM.CRMOportunidadesDatosGeneralesViewModel vm;
        /// <summary>
        /// Only set by button_cuenta_Click; vm_ehCargarCuenta later loads the fetched account into
        /// it, so that handler relies on this button having run first.
        /// </summary>
        private ModuloCRM.UcCRMCuentasEdit ucCuentas;
        /// <summary>
        /// Guards the one-time event wiring in UserControl_Loaded, which can fire again each time
        /// the control is re-added to the visual tree.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Account type saved by Cargar before the pickers are cleared, so cdCuenta_OnSelect can
        /// apply it while the view model is still loading.
        /// </summary>
        private string tmpCuentaTipo;
        #endregion

        #region Constructor
        public UcCRMOportunidadesDatosGenerales()
        {
            InitializeComponent();
            // The resource is cast, not created, so a missing or differently typed "ViewModel"
            // entry makes the constructor throw.
            this.vm = (ModuloCRM.CRMOportunidadesDatosGeneralesViewModel)this.Resources["ViewModel"];
            // The view model gets the UI dispatcher before any handler is attached, so its
            // callbacks can be marshalled back onto the UI thread.
            this.vm.init(this.Dispatcher);
            this.loaded = false;

            // Leaving the name box recomputes the title; the view model can request the same
            // through ehRefrescarTitulo.
            this.txtNombre.LostFocus += new RoutedEventHandler(txtNombre_LostFocus);
            this.vm.ehRefrescarTitulo += new EventHandler(vm_ehRefrescarTitulo);
            this.vm.ehCargarCuenta += new EventHandler(vm_ehCargarCuenta);
            this.cdCuenta.LostFocus += new RoutedEventHandler(cdCuenta_LostFocus);
            cdCuenta.OnSelect += new EventHandler(cdCuenta_OnSelect);
            // The three numeric editors share one focus handler that selects their whole content.
            this.txtImporte.GotFocus += new RoutedEventHandler(numericInput_GotFocus);
            this.txtCostoReferencia.GotFocus += new RoutedEventHandler(numericInput_GotFocus);
            this.txtCalculoBaja.GotFocus += new RoutedEventHandler(numericInput_GotFocus);

            // Carga las clasificaciones
            this.vm.loadClasificacion();

            // Traducción de comboBox
            this.vm.OnNotifyComplete += new EventHandler<EventArgs>(vm_OnNotifyComplete);
            // This event and OnNotifyComplete work as a pair: the view model asks for the current
            // tag selection to be stored, and later asks for it to be restored into the combo.
            this.vm.StoreTagsSelectedValues += new EventHandler<EventArgs>(vm_StoreTagsSelectedValues);
        }

        #endregion

        #region Eventos Controles Numéricos

            /// <summary>
            /// Selecting all text on focus means typing replaces the old amount instead of being
            /// inserted into it; senders of any other type are ignored.
            /// </summary>
            private void numericInput_GotFocus(object sender, RoutedEventArgs e)
            {
                // The numeric editor is cast to its masked-input base type to call SelectAll.
                if (sender as Infragistics.Controls.Editors.XamNumericInput != null)
                {
                    ((Infragistics.Controls.Editors.XamMaskedInput)(sender as Infragistics.Controls.Editors.XamNumericInput)).SelectAll();
                }
            }
        #endregion

        #region Eventos Control de Cuenta

        /// <summary>
        /// While vm.cargando is set (a load in progress), the type comes from tmpCuentaTipo and the
        /// flag is reset, so only the first selection after a load uses the saved value; later
        /// selections read TipoCuenta from the chosen CrmCuentas.
        /// </summary>
        private void cdCuenta_OnSelect(object sender, EventArgs e)
        {
            if (this.vm.cargando)
            {
                this.vm.EstablecerTipoCuenta(this.tmpCuentaTipo);
                this.vm.cargando = false;
            }
            else
            {
                this.vm.EstablecerTipoCuenta(((Zalvovex.Renrerix.Core.CRM.CrmCuentas)(this.cdCuenta.SelectedObject)).TipoCuenta.ToString());
            }
        }
        /// <summary>
        /// Keeps exactly one entry of Clientes marked Principal: the one matching the picked
        /// account, adding a new entry when none matches.
        /// </summary>
        private void cdCuenta_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // A null SelectedObject, or one that is not a CrmCuentas, gives null here; the
                // exception at its first use is caught below and ignored.
                CrmCuentas c = (this.cdCuenta.SelectedObject as CrmCuentas);
                bool encontrado = false;

                // Every client is first reset to non-principal, so a previous principal loses the
                // flag even when the new account is found later in the list.
                foreach (var cuentaOportunidad in this.vm.objOportunidades.Clientes)
                {
                    cuentaOportunidad.Principal = false;
                    if (cuentaOportunidad.IdCuenta == c.Codigo)
                    {
                        encontrado = true;
                        cuentaOportunidad.Principal = true;
                    }
                }

                // The new client entry copies the opportunity id and version so it belongs to the
                // current version of the opportunity.
                if (!encontrado)
                {
                    CrmOportunidadesClientes op = new CrmOportunidadesClientes();
                    op.IdOportunidad = this.vm.objOportunidades.IdOportunidad;
                    op.IdOportunidadVersion = this.vm.objOportunidades.IdOportunidadVersion;
                    op.IdCuenta = c.Codigo;
                    op.NombreCuenta = c.Nombre_CodigoNombre;
                    op.Principal = true;

                    this.vm.objOportunidades.Clientes.Add(op);
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Eventos Control de Datos Generales

        /// <summary>
        /// The computed title is passed as the sender of ehRefrescarTitulo rather than this
        /// control.
        /// </summary>
        private void txtNombre_LostFocus(object sender, RoutedEventArgs e)
        {
            ehRefrescarTitulo(this.ObtenerTitulo(), e);
        }
        private void vm_ehRefrescarTitulo(object sender, EventArgs e)
        {
            ehRefrescarTitulo(this.ObtenerTitulo(), e);
        }
        /// <summary>
        /// Builds "Name [Id]" with trailing spaces trimmed, or just "[Id]" when the name is blank;
        /// for example Nombre "Venta  " and IdOportunidad 42 give "Venta [42]", and Nombre "   "
        /// gives "[42]".
        /// </summary>
        private String ObtenerTitulo()
        {
            string sTitulo = string.Empty;

            // The blank test trims both ends, but the output only trims the end, so leading spaces
            // of a non-blank name are kept.
            if (!vm.Nombre.Trim().Equals(""))
                sTitulo = vm.Nombre.TrimEnd() + " [" + vm.IdOportunidad + "]";
            else
                sTitulo = "[" + vm.IdOportunidad + "]";
            return sTitulo;
        }
        #endregion

        #region Métodos Interfaz
        /// <summary>
        /// Applies the shared styling walk to the whole content tree; any failure is shown in an
        /// error message box instead of propagating.
        /// </summary>
        public void regionalizar()
        {
            try
            {
                // recorrerControles receives this.Content, the root of the control's visual tree.
                Estilos.Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                new Presentation.Controls.ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Util.Constantes.InformMessageType.ERROR_MESSAGE).Show();
            }
        }
        #endregion

        #region Eventos User Control
        /// <summary>
        /// The account resync runs on every load, but the handler wiring below runs once, because
        /// each += would add another subscription and make the handlers fire repeatedly.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Inicializamos cuenta por defecto
                bool ctaEnc = false;
                // Only the first client marked Principal is selected; with none, the account
                // picker is cleared so it shows no stale account.
                foreach (var cuenta in this.vm.objOportunidades.Clientes)
                {
                    if (cuenta.Principal)
                    {
                        this.cdCuenta.SelectedCode = cuenta.IdCuenta.ToString();
                        ctaEnc = true;
                        break;
                    }
                }

                if (!ctaEnc)
                    this.cdCuenta.clear();

                #region Detección Términos
                // After the first load the method returns here, so txtNombre gets focus only on
                // the first load.
                if (this.loaded)
                    return;
                this.loaded = true;

                this.cdCl1.OnSelect += new EventHandler(cdCl1_OnSelect);
                this.cdCl2.OnSelect += new EventHandler(cdCl2_OnSelect);
                this.cdCl3.OnSelect += new EventHandler(cdCl3_OnSelect);
                this.cdCl4.OnSelect += new EventHandler(cdCl4_OnSelect);
                this.cdCl5.OnSelect += new EventHandler(cdCl5_OnSelect);

                // TextChanged on the inner autocomplete box lets the matching handler drop the
                // Session entries once the user edits away from the selected item.
                this.cdCl1.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(AutoCompleteBoxControlClase1_TextChanged);
                this.cdCl2.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(AutoCompleteBoxControlClase2_TextChanged);
                this.cdCl3.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(AutoCompleteBoxControlClase3_TextChanged);
                this.cdCl4.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(AutoCompleteBoxControlClase4_TextChanged);
                this.cdCl5.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(AutoCompleteBoxControlClase5_TextChanged);
                #endregion
                // Focus goes to the name box after wiring so the user can type immediately on
                // first display.
                this.txtNombre.Focus();
            }
            catch (Exception ex)
            {
                new Presentation.Controls.ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Util.Constantes.InformMessageType.ERROR_MESSAGE).Show();
            }
        }

        
        #region Control de Términos

        #region Session Busquedas
        /////************************** Busquedas SESION
        private void cdCl1_OnSelect(object sender, EventArgs e)
        {
            // Writes the chosen class-1 item's name and id into Session under "CrmOpoDescClase1"
            // and "CrmOpoClase1"; the other four OnSelect handlers do the same for their class and
            // keys.
            try
            {
                // The lock is taken on this control instance and serializes the check-then-write
                // on the Session dictionary for callers that lock the same object.
                lock (this)
                {
                    CodeDescription cd = sender as CodeDescription;
                    if (cd != null)
                    {
                        Zalvovex.Renrerix.Core.CRM.CrmOportunidadesClase1 objClase1 = cd.SelectedObject as Zalvovex.Renrerix.Core.CRM.CrmOportunidadesClase1;
                        // ContainsKey decides between Add and the indexer; calling Add on a key
                        // already present would throw.
                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoDescClase1"))
                            UcCodeDescription.Session.Add("CrmOpoDescClase1", objClase1.Nombre);
                        else
                            UcCodeDescription.Session["CrmOpoDescClase1"] = objClase1.Nombre;

                        // The id is stored as its string form, next to the display name.
                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase1"))
                            UcCodeDescription.Session.Add("CrmOpoClase1", objClase1.IdOportunidadClase1.ToString());
                        else
                            UcCodeDescription.Session["CrmOpoClase1"] = objClase1.IdOportunidadClase1.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // A null or mistyped SelectedObject throws here, and the error goes to the view
                // model through InformException instead of a message box.
                this.vm.InformException = ex;
            }
        }
        /// <summary>
        /// Same as cdCl1_OnSelect for CrmOportunidadesClase2, using the keys "CrmOpoDescClase2" and
        /// "CrmOpoClase2".
        /// </summary>
        private void cdCl2_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription cd = sender as CodeDescription;
                    if (cd != null)
                    {
                        Zalvovex.Renrerix.Core.CRM.CrmOportunidadesClase2 objClase2 = cd.SelectedObject as Zalvovex.Renrerix.Core.CRM.CrmOportunidadesClase2;
                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoDescClase2"))
                            UcCodeDescription.Session.Add("CrmOpoDescClase2", objClase2.Nombre);
                        else
                            UcCodeDescription.Session["CrmOpoDescClase2"] = objClase2.Nombre;

                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase2"))
                            UcCodeDescription.Session.Add("CrmOpoClase2", objClase2.IdOportunidadClase2.ToString());
                        else
                            UcCodeDescription.Session["CrmOpoClase2"] = objClase2.IdOportunidadClase2.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        /// <summary>
        /// Same as cdCl1_OnSelect for CrmOportunidadesClase3, using the keys ending in "Clase3".
        /// </summary>
        private void cdCl3_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription cd = sender as CodeDescription;
                    if (cd != null)
                    {
                        Zalvovex.Renrerix.Core.CRM.CrmOportunidadesClase3 objClase3 = cd.SelectedObject as Zalvovex.Renrerix.Core.CRM.CrmOportunidadesClase3;
                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoDescClase3"))
                            UcCodeDescription.Session.Add("CrmOpoDescClase3", objClase3.Nombre);
                        else
                            UcCodeDescription.Session["CrmOpoDescClase3"] = objClase3.Nombre;

                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase3"))
                            UcCodeDescription.Session.Add("CrmOpoClase3", objClase3.IdOportunidadClase3.ToString());
                        else
                            UcCodeDescription.Session["CrmOpoClase3"] = objClase3.IdOportunidadClase3.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        /// <summary>
        /// Same as cdCl1_OnSelect for CrmOportunidadesClase4, using the keys ending in "Clase4".
        /// </summary>
        private void cdCl4_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription cd = sender as CodeDescription;
                    if (cd != null)
                    {
                        Zalvovex.Renrerix.Core.CRM.CrmOportunidadesClase4 objClase4 = cd.SelectedObject as Zalvovex.Renrerix.Core.CRM.CrmOportunidadesClase4;
                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoDescClase4"))
                            UcCodeDescription.Session.Add("CrmOpoDescClase4", objClase4.Nombre);
                        else
                            UcCodeDescription.Session["CrmOpoDescClase4"] = objClase4.Nombre;

                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase4"))
                            UcCodeDescription.Session.Add("CrmOpoClase4", objClase4.IdOportunidadClase4.ToString());
                        else
                            UcCodeDescription.Session["CrmOpoClase4"] = objClase4.IdOportunidadClase4.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        /// <summary>
        /// Same as cdCl1_OnSelect for CrmOportunidadesClase5, using the keys ending in "Clase5".
        /// </summary>
        private void cdCl5_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription cd = sender as CodeDescription;
                    if (cd != null)
                    {
                        Zalvovex.Renrerix.Core.CRM.CrmOportunidadesClase5 objClase5 = cd.SelectedObject as Zalvovex.Renrerix.Core.CRM.CrmOportunidadesClase5;
                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoDescClase5"))
                            UcCodeDescription.Session.Add("CrmOpoDescClase5", objClase5.Nombre);
                        else
                            UcCodeDescription.Session["CrmOpoDescClase5"] = objClase5.Nombre;

                        if (!UcCodeDescription.Session.ContainsKey("CrmOpoClase5"))
                            UcCodeDescription.Session.Add("CrmOpoClase5", objClase5.IdOportunidadClase5.ToString());
                        else
                            UcCodeDescription.Session["CrmOpoClase5"] = objClase5.IdOportunidadClase5.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        
        /// <summary>
        /// When the typed text no longer equals the selected item's string, both class-1 Session
        /// keys are removed, so the stored selection does not outlive the text; with no selected
        /// item nothing is removed.
        /// </summary>
        private void AutoCompleteBoxControlClase1_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                ///Cuando clean el campo del uccodeDescripcion se borra Sesion - SELECTED ITEM
                if (this.cdCl1.AutoCompleteBoxControl.SelectedItem != null && this.cdCl1.AutoCompleteBoxControl.SelectedItem.ToString() != this.cdCl1.AutoCompleteBoxControl.Text)
                {
                    // Each key is checked on its own, so either one may be missing.
                    if (UcCodeDescription.Session.ContainsKey("CrmOpoClase1"))
                        UcCodeDescription.Session.Remove("CrmOpoClase1");

                    if (UcCodeDescription.Session.ContainsKey("CrmOpoDescClase1"))
                        UcCodeDescription.Session.Remove("CrmOpoDescClase1");
                }
            }
            catch
            {
                this.vm.MsgException = Translator.Translate("Error al actualizar datos");
            }
        }

        /// <summary>
        /// Same as the class-1 handler for cdCl2 and its two Session keys.
        /// </summary>
        private void AutoCompleteBoxControlClase2_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                ///Cuando clean el campo del uccodeDescripcion se borra Sesion - SELECTED ITEM
                if (this.cdCl2.AutoCompleteBoxControl.SelectedItem != null && this.cdCl2.AutoCompleteBoxControl.SelectedItem.ToString() != this.cdCl2.AutoCompleteBoxControl.Text)
                {
                    if (UcCodeDescription.Session.ContainsKey("CrmOpoClase2"))
                        UcCodeDescription.Session.Remove("CrmOpoClase2");

                    if (UcCodeDescription.Session.ContainsKey("CrmOpoDescClase2"))
                        UcCodeDescription.Session.Remove("CrmOpoDescClase2");
                }
            }
            catch
            {
                this.vm.MsgException = Translator.Translate("Error al actualizar datos");
            }
        }

        /// <summary>
        /// Same as the class-1 handler for cdCl3 and its two Session keys.
        /// </summary>
        private void AutoCompleteBoxControlClase3_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                ///Cuando clean el campo del uccodeDescripcion se borra Sesion - SELECTED ITEM
                if (this.cdCl3.AutoCompleteBoxControl.SelectedItem != null && this.cdCl3.AutoCompleteBoxControl.SelectedItem.ToString() != this.cdCl3.AutoCompleteBoxControl.Text)
                {
                    if (UcCodeDescription.Session.ContainsKey("CrmOpoClase3"))
                        UcCodeDescription.Session.Remove("CrmOpoClase3");

                    if (UcCodeDescription.Session.ContainsKey("CrmOpoDescClase3"))
                        UcCodeDescription.Session.Remove("CrmOpoDescClase3");
                }
            }
            catch
            {
                this.vm.MsgException = Translator.Translate("Error al actualizar datos");
            }
        }

        /// <summary>
        /// Same as the class-1 handler for cdCl4 and its two Session keys.
        /// </summary>
        private void AutoCompleteBoxControlClase4_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                ///Cuando clean el campo del uccodeDescripcion se borra Sesion - SELECTED ITEM
                if (this.cdCl4.AutoCompleteBoxControl.SelectedItem != null && this.cdCl4.AutoCompleteBoxControl.SelectedItem.ToString() != this.cdCl4.AutoCompleteBoxControl.Text)
                {
                    if (UcCodeDescription.Session.ContainsKey("CrmOpoClase4"))
                        UcCodeDescription.Session.Remove("CrmOpoClase4");

                    if (UcCodeDescription.Session.ContainsKey("CrmOpoDescClase4"))
                        UcCodeDescription.Session.Remove("CrmOpoDescClase4");
                }
            }
            catch
            {
                this.vm.MsgException = Translator.Translate("Error al actualizar datos");
            }
        }

        /// <summary>
        /// Same as the class-1 handler for cdCl5 and its two Session keys.
        /// </summary>
        private void AutoCompleteBoxControlClase5_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                ///Cuando clean el campo del uccodeDescripcion se borra Sesion - SELECTED ITEM
                if (this.cdCl5.AutoCompleteBoxControl.SelectedItem != null && this.cdCl5.AutoCompleteBoxControl.SelectedItem.ToString() != this.cdCl5.AutoCompleteBoxControl.Text)
                {
                    if (UcCodeDescription.Session.ContainsKey("CrmOpoClase5"))
                        UcCodeDescription.Session.Remove("CrmOpoClase5");

                    if (UcCodeDescription.Session.ContainsKey("CrmOpoDescClase5"))
                        UcCodeDescription.Session.Remove("CrmOpoDescClase5");
                }
            }
            catch
            {
                this.vm.MsgException = Translator.Translate("Error al actualizar datos");
            }
        }
        #endregion

        #endregion

        #endregion

        #region funciones publicas
        /// <summary>
        /// Carga los datos generales
        /// </summary>
        /// <param name="objCrmOportunidades"></param>
        public void Cargar(Zalvovex.Renrerix.Core.CRM.CrmOportunidades objCrmOportunidades)
        {
            // Saved before vm.Cargar so cdCuenta_OnSelect can apply it while vm.cargando is set.
            this.tmpCuentaTipo = objCrmOportunidades.IdCuentaTipo;
            // Every picker, including the five cdClN1 pickers, is cleared before loading, so
            // values from the previously shown opportunity cannot remain where the new one has
            // none.
            this.cdCuenta.clear();
            this.cdResponsable.clear();
            this.cdAsignada.clear();
            this.cdMoneda.clear();
            this.cdEstado.clear();
            this.cdOrigen.clear();
            this.cdCl1.clear();
            this.cdCl2.clear();
            this.cdCl3.clear();
            this.cdCl4.clear();
            this.cdCl5.clear();
            this.cdCl11.clear();
            this.cdCl21.clear();
            this.cdCl31.clear();
            this.cdCl41.clear();
            this.cdCl51.clear();

            // The view model fills the bound fields after the pickers are empty.
            this.vm.Cargar(objCrmOportunidades);
            this.txtNombre.Focus();

            // The image bytes are decoded into a bitmap; null bytes, or bytes that fail to decode,
            // fall back to the packaged silhouette image.
            if (objCrmOportunidades.ImagenPorDefecto != null)
            {
                try
                {
                    Image img = new Image();
                    BitmapImage btmp = new BitmapImage();
                    // The stream wraps the stored byte array directly; SetSource throws on data it
                    // cannot decode, which leads to the catch below.
                    MemoryStream ms = new MemoryStream(objCrmOportunidades.ImagenPorDefecto);
                    btmp.SetSource(ms);

                    this.ImagenPorDefecto.Source = btmp;
                }
                catch
                {
                    BitmapImage bitmap = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
                    this.ImagenPorDefecto.Source = bitmap;
                }
            }
            else
            {
                BitmapImage bitmap = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
                this.ImagenPorDefecto.Source = bitmap;
            }
        }
        /// <summary>
        /// Prepares a blank opportunity: silhouette image, every picker cleared, active checked,
        /// and the current user as responsible and assignee.
        /// </summary>
        public void Nuevo(Zalvovex.Renrerix.Core.CRM.CrmOportunidades objCrmOportunidades)
        {
            BitmapImage bitmap = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
            this.ImagenPorDefecto.Source = bitmap;

            this.cdCuenta.clear();
            this.cdResponsable.clear();
            this.cdAsignada.clear();
            this.cdMoneda.clear();
            this.cdEstado.clear();
            this.cdOrigen.clear();
            this.cdCl1.clear();
            this.cdCl2.clear();
            this.cdCl3.clear();
            this.cdCl4.clear();
            this.cdCl5.clear();
            this.cdCl11.clear();
            this.cdCl21.clear();
            this.cdCl31.clear();
            this.cdCl41.clear();
            this.cdCl51.clear();

            // New opportunities start active.
            this.checkActivo.IsChecked = true;
            // Both pickers are set by the current user's Codigo, and the opportunity's Usuario
            // gets that user's Nombre; the cast assumes CurrentUser is a Usuario.
            this.cdResponsable.SelectedCode = ((Usuario)Zalvovex.BrickControl.Auxiliares.UserInfo.CurrentUser).Codigo;
            this.cdAsignada.SelectedCode = ((Usuario)Zalvovex.BrickControl.Auxiliares.UserInfo.CurrentUser).Codigo;
            objCrmOportunidades.Usuario = ((Usuario)Zalvovex.BrickControl.Auxiliares.UserInfo.CurrentUser).Nombre;

            // The creation date is today's local time as a string, set before vm.Nuevo receives
            // the object.
            this.vm.FechaAlta = System.DateTime.Now.ToString();
            this.vm.Nuevo(objCrmOportunidades);
            this.txtNombre.Focus();

        }
        /// <summary>
        /// Returns true only when the view model data is valid and the account, responsible,
        /// currency and state pickers each have a selected code; the assigned, origin and class
        /// pickers are not checked.
        /// </summary>
        public bool ExistenDatosErroneos()
        {
            bool datosPage1ok = this.vm.DataOk();
            bool resultado2 = this.cdCuenta.existsSelectedCode();
            bool resultado3 = this.cdResponsable.existsSelectedCode();
            bool resultado5 = this.cdMoneda.existsSelectedCode();
            bool resultado6 = this.cdEstado.existsSelectedCode();

            // The single & does not short-circuit, so every check is evaluated even after one has
            // failed.
            return (datosPage1ok & resultado2 & resultado3 & resultado5 & resultado6);
        }
        #endregion

        #region Manejadores Etiquetas
        /// <summary>
        /// Opens the tag-type window for a tag type built by the view model, and reloads tag values
        /// when that window closes.
        /// </summary>
        private void buttonNuevaEtiqueta_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // crearTagTipo receives 1, an empty string and false, and its result is passed
                // straight to the window constructor.
                Globales.Tags.ChildWinTagTipoValores wnd = new Globales.Tags.ChildWinTagTipoValores(this.vm.crearTagTipo(1, string.Empty, false));
                wnd.CerrarVentana += new EventHandler(tagTipoValores_CerrarVentana);
                wnd.regionalizar();
                wnd.Show();
            }
            catch (Exception ex)
            {
                new Presentation.Controls.ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Util.Constantes.InformMessageType.ERROR_MESSAGE).Show();
            }
        }
        /// <summary>
        /// Marks every combo item whose key is in diccTagsValoresSeleccionados as selected, then
        /// empties the dictionary so the same restore is not applied twice.
        /// </summary>
        private void vm_OnNotifyComplete(object sender, EventArgs e)
        {
            try
            {
                if (this.vm.diccTagsValoresSeleccionados.Count > 0)
                {
                    // The loop counts from 1 and indexes with i - 1, so it covers items 0 to Count
                    // - 1; each item's Data must be a KeyValuePair<long, string> or the cast
                    // throws.
                    for (int i = 1; i <= this.comboEtiquetas.Items.Count; i++)
                    {
                        KeyValuePair<long, string> item = (KeyValuePair<long, string>)this.comboEtiquetas.Items[i - 1].Data;
                        if (this.vm.diccTagsValoresSeleccionados.ContainsKey(item.Key))
                        {
                            //Seleccionar el tag!
                            this.comboEtiquetas.Items[i - 1].IsSelected = true;
                        }
                    }
                    // Cleared only when there was something to restore; an empty dictionary skips
                    // the loop and the clear.
                    this.vm.diccTagsValoresSeleccionados.Clear();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        /// <summary>
        /// Copies the combo's current selection into diccTagsValoresSeleccionados, replacing its
        /// previous content, so vm_OnNotifyComplete can reselect it after the items are reloaded.
        /// </summary>
        private void vm_StoreTagsSelectedValues(object sender, EventArgs e)
        {
            try
            {
                // Cleared first because Add throws on a key that is already present; a selected
                // key appearing twice still throws, and that error goes to InformException.
                this.vm.diccTagsValoresSeleccionados.Clear();
                if (this.comboEtiquetas.SelectedItems.Count > 0)
                {
                    for (int i = 1; i <= this.comboEtiquetas.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> item = (KeyValuePair<long, string>)this.comboEtiquetas.SelectedItems[i - 1];
                        this.vm.diccTagsValoresSeleccionados.Add(item.Key, item.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        /// <summary>
        /// A null sender is ignored; otherwise the tag values are reloaded from the view model.
        /// </summary>
        private void tagTipoValores_CerrarVentana(object sender, EventArgs e)
        {
            if (sender != null)
            {
                this.vm.cargarItemsTagsValores();
            }
        }
        /// <summary>
        /// Opening the drop-down counts as editing: TagsEditados is set before etiquetasCambiadas
        /// is called.
        /// </summary>
        private void comboEtiquetas_DropDownOpened(object sender, EventArgs e)
        {
            try
            {
                this.vm.TagsEditados = true;
                this.vm.etiquetasCambiadas();
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        /// <summary>
        /// Passes through to the view model so the selected tags are written into the opportunity
        /// object.
        /// </summary>
        public void cargarTagsSeleccionadasEnObjeto()
        {
            this.vm.cargarTagsSeleccionadasEnObjeto();
        }
        /// <summary>
        /// Clears only the combo selection; diccTagsValoresSeleccionados is left as it is.
        /// </summary>
        public void limpiarTagsSeleccionadosEnCombo()
        {
            this.comboEtiquetas.SelectedItems.Clear();
        }
        #endregion

        #region Manejadores Cuentas
        // Button para Editar Cuenta
        private KeyValuePair<string, bool> PermisosLink(int orden, string screenId)
        {
            // The default pair (null key, false) is returned when no screen node matches, so
            // callers read that as access denied.
            KeyValuePair<string, bool> resPermisos = new KeyValuePair<string, bool>();

            // Cuentas
            Zalvovex.Renrerix.Utils.WCF.NodoInfoBCtl nodoInfoPantalla;
            bool acceso = false;
            int subPantalla = 0;
            string sScreenid = screenId;
            // The node is looked up by the first three characters of screenId; for "B110102" the
            // key is "B11". A screenId shorter than three characters throws.
            if (BrickControl.Auxiliares.UserInfo.Pantallas.TryGetValue(sScreenid.Substring(0, 3), out nodoInfoPantalla))
            {
                // Access needs the child at position orden to be tagged with the full screenId and
                // to be active.
                acceso = nodoInfoPantalla.Hijos.getAt(orden).Tag != null && nodoInfoPantalla.Hijos.getAt(orden).Tag == sScreenid && nodoInfoPantalla.Hijos.getAt(orden).IsActivo;
                // Post-increment: subPantalla gets the counter's old value and the node's counter
                // is raised, so each call gives a new suffix; with Count 0, "B110102" becomes
                // "B1101020" and the next call gives "B1101021".
                subPantalla = nodoInfoPantalla.Hijos.getAt(orden).Count++;
                sScreenid += subPantalla.ToString();

                // Resultado
                resPermisos = new KeyValuePair<string, bool>(sScreenid, acceso);
            }
            // The key is the suffixed screen id to register the new screen under, and the value
            // says whether the user may open it.
            return resPermisos;
        }
        /// <summary>
        /// "0" or an empty code means no account is chosen, and then the click does nothing.
        /// </summary>
        private void button_cuenta_Click(object sender, RoutedEventArgs e)
        {
            if (this.cdCuenta.SelectedCode != "0" && this.cdCuenta.SelectedCode != "")
            {
                //Verificar Acceso Perfil
                KeyValuePair<string, bool> resPermisos = this.PermisosLink(1, "B110102");
                bool acceso = resPermisos.Value;
                string sScreenid = resPermisos.Key;

                // The account editor is created for vm.IdCuenta, put in external-edit mode under
                // the suffixed id, and added as a new screen titled with the translated word
                // "Cuenta".
                if (acceso)
                {
                    this.ucCuentas = new ModuloCRM.UcCRMCuentasEdit(this.vm.IdCuenta);
                    this.ucCuentas.edicionExterna(sScreenid);
                    ContenedorPantallasManager.addPantalla(this.ucCuentas, sScreenid, Translator.Translate("Cuenta"));
                }
            }
        }
        /// <summary>
        /// The sender is the loaded account; it is marked Unchanged before being handed to the
        /// editor, which needs ucCuentas to have been created by button_cuenta_Click.
        /// </summary>
        private void vm_ehCargarCuenta(object sender, EventArgs e)
        {
            // The cast throws if the sender is not a CrmCuentas.
            CrmCuentas oCuenta = (CrmCuentas)sender; oCuenta.PersistenceState = PersistenceStateEnum.Unchanged;
            this.ucCuentas.CargarCuenta(oCuenta);
        }
        #endregion

        #region IUserControlManager Members

        /// <summary>
        /// Reports that the control may be closed; no resources are released and no handlers are
        /// detached here.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        /// <summary>
        /// Returns the XAML Name of the control, which is empty unless one was set.
        /// </summary>
        public string getName()
        {
            return this.Name;
        }
        /// <summary>
        /// Auto-property with no logic; whatever the container assigns is returned unchanged.
        /// </summary>
        public string ScreenId
        {
            get;
            set;
        }
        #endregion

        #region Eventos
        /// <summary>
        /// Raised with the computed title string as the sender, not with this control.
        /// </summary>
        public event EventHandler ehRefrescarTitulo;
        #endregion

    }
}
