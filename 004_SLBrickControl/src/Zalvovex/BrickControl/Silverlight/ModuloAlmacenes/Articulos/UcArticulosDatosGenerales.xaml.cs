/*
 * A Silverlight user control that passes validation, change detection and the copying of an
 * AlmArticulo between object and screen to a view model taken from its own resources. When the
 * view model reports a change to Codigo or Nombre, the control raises ChangedDescription carrying
 * the view model's NombreCompuesto. Three lookup controls (family, class 1 and general class) are
 * tracked through the static UcCodeDescription.Session dictionary: a selection writes an id entry
 * and a name entry, and typing text that no longer matches the selected item removes both. The
 * picture shown is built from a byte array, or a bundled silhouette image when that fails.
 */
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Core.Almacenes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos
{
    public partial class UcArticulosDatosGenerales : UserControl, IUserControlManager
    {
        //Viewmodel
        private ArticulosDatosGeneralesViewModel vm;
        /// <summary>
        /// Raised with the view model's NombreCompuesto as the sender and null event args, not with
        /// this control as the sender.
        /// </summary>
        public event EventHandler<EventArgs> ChangedDescription;
        public UcArticulosDatosGenerales()
        {
            InitializeComponent();
            // This has to come after InitializeComponent, because the resource dictionary holding
            // the "ViewModel" entry is filled there.
            vm = (ArticulosDatosGeneralesViewModel)Resources["ViewModel"];
            // ScreenId is read here, inside the constructor, before any caller can assign the
            // property.
            vm.init(this.Dispatcher, this.ScreenId);
            vm.PropertyChanged += ViewModel_PropertyChanged;
            // Each of the three lookups gets a pair of handlers: OnSelect stores the chosen item
            // in Session, and TextChanged removes it again when the typed text drifts away from
            // the selection.
            this.ucCodeDescriptionFamilia.OnSelect += new EventHandler(this.ucCodeDescriptionFamilia_OnSelect);
            this.ucCodeDescriptionFamilia.AutoCompleteBoxControl.TextChanged += this.AutoCompleteBoxControlFamilia_TextChanged;
            this.ucCodeDescriptionClase1.OnSelect += new EventHandler(this.ucCodeDescriptionClase1_OnSelect);
            this.ucCodeDescriptionClase1.AutoCompleteBoxControl.TextChanged += this.AutoCompleteBoxControlClase1_TextChanged;
            this.ucCodeDescriptionClaseGen.OnSelect += new EventHandler(this.ucCodeDescriptionClaseGen_OnSelect);
            this.ucCodeDescriptionClaseGen.AutoCompleteBoxControl.TextChanged += this.AutoCompleteBoxControlClaseGen_TextChanged;
            // Passing null makes the MemoryStream constructor throw, so a new control always
            // starts with the fallback silhouette image.
            setImagenPorDefecto(null);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            txtCodigo.Focus();
        }

        /// <summary>
        /// Any failure counts as "no image": null bytes, an empty array or data that BitmapImage
        /// cannot decode all end in the catch branch, which loads the bundled silhouette instead.
        /// </summary>
        public void setImagenPorDefecto(byte[] imagen)
        {
            try
            {
                MemoryStream ms = new MemoryStream(imagen);
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(ms);
                ImagenPorDefecto.Source = bmp;
            }
            catch
            {
                Uri uriFamily = new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative);
                ImagenPorDefecto.Source = new BitmapImage(uriFamily);
            }
        }

        /// <summary>
        /// Only the Codigo and Nombre changes are passed on; other properties of the view model are
        /// ignored. Both send the same composite name, so a handler sees the latest value whichever
        /// field changed.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Codigo")
                if (ChangedDescription != null)
                    ChangedDescription(vm.NombreCompuesto, null);

            if (e.PropertyName == "Nombre")
                if (ChangedDescription != null)
                    ChangedDescription(vm.NombreCompuesto, null);
        }

        /// <summary>
        /// Stores the selected family under two Session keys: its name under
        /// "AlmDescArticuloFamilia" and its id as a string under "AlmArticuloFamilia". Each key is
        /// added if missing and overwritten otherwise, so repeated selections leave exactly one
        /// entry per key.
        /// </summary>
        private void ucCodeDescriptionFamilia_OnSelect(object sender, EventArgs e)
        {
            try
            {
                // The lock on this serializes the three OnSelect handlers of this instance against
                // each other.
                lock (this)
                {
                    CodeDescription code = sender as CodeDescription;
                    if (code != null)
                    {
                        // If SelectedObject is null or not an AlmArticuloFamilia, the cast gives
                        // null. Reading Nombre then throws, and the catch hands that exception to
                        // the view model.
                        AlmArticuloFamilia almArticuloFamilia = code.SelectedObject as AlmArticuloFamilia;
                        if (!UcCodeDescription.Session.ContainsKey("AlmDescArticuloFamilia"))
                        {
                            UcCodeDescription.Session.Add("AlmDescArticuloFamilia", almArticuloFamilia.Nombre);
                        }
                        else
                        {
                            UcCodeDescription.Session["AlmDescArticuloFamilia"] = almArticuloFamilia.Nombre;
                        }
                        if (!UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia"))
                        {
                            UcCodeDescription.Session.Add("AlmArticuloFamilia", almArticuloFamilia.IdArticuloFamilia.ToString());
                        }
                        else
                        {
                            UcCodeDescription.Session["AlmArticuloFamilia"] = almArticuloFamilia.IdArticuloFamilia.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Clears the stored family only when an item is selected and the box text differs from
        /// that item's ToString(). For example, selecting "Tornillos" and then deleting the last
        /// letter removes both keys. With no selected item, nothing is touched.
        /// </summary>
        private void AutoCompleteBoxControlFamilia_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ucCodeDescriptionFamilia.AutoCompleteBoxControl.SelectedItem != null)
                {
                    if (ucCodeDescriptionFamilia.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionFamilia.AutoCompleteBoxControl.Text)
                    {
                        // Both keys are removed together so that Session never keeps an id without
                        // its name, or a name without its id.
                        if (UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia"))
                        {
                            UcCodeDescription.Session.Remove("AlmArticuloFamilia");
                        }
                        if (UcCodeDescription.Session.ContainsKey("AlmDescArticuloFamilia"))
                        {
                            UcCodeDescription.Session.Remove("AlmDescArticuloFamilia");
                        }
                    }
                }
            }
            catch
            {
                // Failures here are reported as a translated message, not as the exception object
                // the OnSelect handlers pass on.
                vm.MsgException = Translator.Translate("Error al actualizar datos");
            }
        }

        /// <summary>
        /// Same pattern as the family handler, but for class 1, using the keys
        /// "AlmDescArticuloClase1" and "AlmArticuloClase1".
        /// </summary>
        private void ucCodeDescriptionClase1_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription code = sender as CodeDescription;
                    if (code != null)
                    {
                        AlmArticuloClase1 almArticuloClase1 = code.SelectedObject as AlmArticuloClase1;
                        if (!UcCodeDescription.Session.ContainsKey("AlmDescArticuloClase1"))
                        {
                            UcCodeDescription.Session.Add("AlmDescArticuloClase1", almArticuloClase1.Nombre);
                        }
                        else
                        {
                            UcCodeDescription.Session["AlmDescArticuloClase1"] = almArticuloClase1.Nombre;
                        }
                        if (!UcCodeDescription.Session.ContainsKey("AlmArticuloClase1"))
                        {
                            UcCodeDescription.Session.Add("AlmArticuloClase1", almArticuloClase1.IdArticuloClase1.ToString());
                        }
                        else
                        {
                            UcCodeDescription.Session["AlmArticuloClase1"] = almArticuloClase1.IdArticuloClase1.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Mirror of the family text handler for the class 1 keys. The Session state is cleared
        /// only on a mismatch against a present selection.
        /// </summary>
        private void AutoCompleteBoxControlClase1_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ucCodeDescriptionClase1.AutoCompleteBoxControl.SelectedItem != null)
                {
                    if (ucCodeDescriptionClase1.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionClase1.AutoCompleteBoxControl.Text)
                    {
                        if (UcCodeDescription.Session.ContainsKey("AlmArticuloClase1"))
                        {
                            UcCodeDescription.Session.Remove("AlmArticuloClase1");
                        }
                        if (UcCodeDescription.Session.ContainsKey("AlmDescArticuloClase1"))
                        {
                            UcCodeDescription.Session.Remove("AlmDescArticuloClase1");
                        }
                    }
                }
            }
            catch
            {
                vm.MsgException = Translator.Translate("Error al actualizar datos");
            }
        }

        /// <summary>
        /// Same add-or-overwrite pattern for the general class, using the keys
        /// "AlmDescClaseGeneral" and "AlmClaseGeneral".
        /// </summary>
        private void ucCodeDescriptionClaseGen_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription code = sender as CodeDescription;
                    if (code != null)
                    {
                        AlmClaseGeneral almClaseGeneral = code.SelectedObject as AlmClaseGeneral;
                        if (!UcCodeDescription.Session.ContainsKey("AlmDescClaseGeneral"))
                        {
                            UcCodeDescription.Session.Add("AlmDescClaseGeneral", almClaseGeneral.Nombre);
                        }
                        else
                        {
                            UcCodeDescription.Session["AlmDescClaseGeneral"] = almClaseGeneral.Nombre;
                        }

                        if (!UcCodeDescription.Session.ContainsKey("AlmClaseGeneral"))
                        {
                            UcCodeDescription.Session.Add("AlmClaseGeneral", almClaseGeneral.IdClaseGeneral.ToString());
                        }
                        else
                        {
                            UcCodeDescription.Session["AlmClaseGeneral"] = almClaseGeneral.IdClaseGeneral.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Mirror of the family text handler for the general class keys.
        /// </summary>
        private void AutoCompleteBoxControlClaseGen_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ucCodeDescriptionClaseGen.AutoCompleteBoxControl.SelectedItem != null)
                {
                    if (ucCodeDescriptionClaseGen.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionClaseGen.AutoCompleteBoxControl.Text)
                    {
                        if (UcCodeDescription.Session.ContainsKey("AlmClaseGeneral"))
                        {
                            UcCodeDescription.Session.Remove("AlmClaseGeneral");
                        }
                        if (UcCodeDescription.Session.ContainsKey("AlmDescClaseGeneral"))
                        {
                            UcCodeDescription.Session.Remove("AlmDescClaseGeneral");
                        }
                    }
                }
            }
            catch
            {
                vm.MsgException = Translator.Translate("Error al actualizar datos");
            }
        }

        /// <summary>
        /// The result comes only from the view model. The measure lookup's validate() is called for
        /// its own effect when the view model fails, and its outcome does not change the value
        /// returned.
        /// </summary>
        public bool isValid()
        {
            bool isValid = vm.isValid();
            if (!isValid)
            {
                this.codeDescripcionMedida.validate();
            }
            return isValid;
        }

        /// <summary>
        /// Delegates to the view model. The caller supplies the article as first loaded and whether
        /// it is new, and the view model compares them.
        /// </summary>
        public bool existenCambiosPorConfirmar(AlmArticulo almArticuloInicial, bool isNuevoArticulo)
        {
            return vm.existenCambiosPorConfirmar(almArticuloInicial, isNuevoArticulo);
        }

        /// <summary>
        /// Copies the screen state held in the view model into the article passed in.
        /// </summary>
        public void screenToObject(AlmArticulo almArticulo)
        {
            vm.screenToObject(almArticulo);
        }

        /// <summary>
        /// Loads the article passed in into the view model, which drives what the screen shows.
        /// </summary>
        public void objectToScreen(AlmArticulo almArticulo)
        {
            vm.objectToScreen(almArticulo);
        }

        /// <summary>
        /// Hands the check to the view model, which returns nothing here, so any outcome surfaces
        /// through the view model's own state.
        /// </summary>
        internal void isExistArticulo()
        {
            vm.isExistArticulo();
        }

        /// <summary>
        /// Plain auto-property. It is null until a caller sets it after construction.
        /// </summary>
        public string ScreenId { get; set; }

        #region IUserControlManager Members

        /// <summary>
        /// Releases nothing and returns true. The handlers attached in the constructor stay
        /// subscribed.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        #endregion
        #region IUserControlManager Members


        /// <summary>
        /// Returns the control's Name as set in markup or by the host.
        /// </summary>
        public string getName()
        {
            return this.Name;
        }

        #endregion
        #region IUserControlManager Members


        /// <summary>
        /// Passes the control's content tree to Estilizar.recorrerControles, which walks those
        /// controls.
        /// </summary>
        public void regionalizar()
        {
            Estilizar.recorrerControles(this.Content);
        }
        #endregion
    }
}
