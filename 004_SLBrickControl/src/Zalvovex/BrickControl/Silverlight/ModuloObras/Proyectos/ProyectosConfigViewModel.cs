/*
 * View model behind the project configuration panel: it exposes a header, an image and a label,
 * plus settings read from and written straight to an ObraBCtl. The translated texts and image are
 * fixed in the constructor, while the obra-backed properties only work after loadObraBCtl supplies
 * a non-null obra, which also refreshes their bindings.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;   // - Obra

using Zalvovex.BrickControl.ViewModel;   // - ViewModelBase
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Proyectos
{       
    public class ProyectosConfigViewModel : ViewModelBase
    {
        #region Members
        /// <summary>
        /// Every obra-backed property below reads or writes through this reference, so they need
        /// loadObraBCtl to have supplied a non-null value before the bindings read them.
        /// </summary>
        private ObraBCtl obraBCtl = null;
        Uri imageUri;

        string header;
        string lblcuentaIngresos;
        #endregion


        #region Properties
        public Uri ImageUri
        {
            get { return this.imageUri; }
            set { this.imageUri = value; OnPropertyChanged("ImageUri"); }
        }

        public string Header
        {
            get
            {
                return this.header;
            }
            set
            {
                this.header = value;
                base.OnPropertyChanged("Header");
            }
        }

        public string lblCuentaIngresos
        {
            get
            {
                return this.lblcuentaIngresos;
            }
            set
            {
                this.lblcuentaIngresos = value;
                OnPropertyChanged("lblCuentaIngresos");
            }
        }

        // - Cuenta de ingresos
        public string CuentaIngresos
        {
            get
            {
                // Reads and writes pass straight through to the obra, so edits change the loaded
                // ObraBCtl immediately.
                return this.obraBCtl.CuentaIngresos;
            }
            set
            {
                this.obraBCtl.CuentaIngresos = value;
                base.OnPropertyChanged("CuentaIngresos");
            }
        }

        public bool CertificacionPorAcumulacion
        {
            get
            {
                return this.obraBCtl.CertificarPorAcumulacion;
            }
            set
            {
                this.obraBCtl.CertificarPorAcumulacion = value;
                base.OnPropertyChanged("CertificacionPorAcumulacion");
            }
        }

        /// <summary>
        /// Read-only: true when the cost and sale budgets of the obra have different TPreCod
        /// values; it has no setter, so loadObraBCtl raises its change.
        /// </summary>
        public bool DistintoPresupuestoCostoVenta
        {
            get
            {
                return this.obraBCtl.PresupuestoCosto.TPreCod != 
                       this.obraBCtl.PresupuestoVenta.TPreCod;
            }
        }

        #endregion


        #region Constructor
        public ProyectosConfigViewModel()
        {
            // Fields are set directly here rather than through the setters, since nothing is bound
            // yet to receive change notifications.
            this.imageUri = new Uri("/SolnoRen;component/Imagenes/Menu/configure.png", UriKind.Relative);
            this.header = Utility.Translator.Translate("Configuraciones adicionales");
            this.lblcuentaIngresos = Utility.Translator.Translate("Cuenta contable ingresos");
        }
        #endregion


        #region Methods
        /// <summary>
        /// Swaps the backing obra and re-announces the three obra-backed properties so bound
        /// controls reread them; with null, the reference is cleared and no notification is raised.
        /// </summary>
        public void loadObraBCtl(ObraBCtl obraBCtl)
        {
            this.obraBCtl = obraBCtl;

            if (this.obraBCtl != null)
            {
                OnPropertyChanged("CuentaIngresos");
                OnPropertyChanged("CertificacionPorAcumulacion");
                OnPropertyChanged("DistintoPresupuestoCostoVenta");
            }
        }
        #endregion
    }
}
