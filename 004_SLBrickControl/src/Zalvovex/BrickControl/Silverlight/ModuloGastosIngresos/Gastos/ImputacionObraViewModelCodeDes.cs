/*
 * Holds the user's choice of where to charge a cost within a work (obra). The choice is made of
 * codes for the work, budget, chapter, decomposed item, contract and unit item, each with its
 * description and error text. Setters on the codes, the error texts and the warehouse fields raise
 * change notifications, but the descriptions and ObraCodM do not. aceptar packs the current codes
 * into a ResultadoImputacion, hands it to the caller's handler and then resets the form with
 * clean. ActualizarNiveles is separate: it turns the selected work's TipoParteTrabajo into the
 * _niveles string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.BrickControl.Util.Constantes;
using Utility;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.BrickControl.Util;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos {
    public class ImputacionObraViewModelCodeDes : ViewModelBase {
        /// <summary>
        /// Starts at 0, and clean sets it back to 0.
        /// </summary>
        private Int32 _contratoCod = 0;

        private string _id = string.Empty;
        private string _obraCod = string.Empty;
        private string _obraCodM = string.Empty;
        private string _obraDesc = string.Empty;
        private string _errorObra = string.Empty;
        private string _presuCod = string.Empty;
        private string _capituloCod = string.Empty;
        private string _capituloDesc = string.Empty;
        private string _errorCapitulo = string.Empty;
        private string _descompCod = string.Empty;
        private string _descompDesc = string.Empty;
        private string _errorDescomp = string.Empty;
        private string _unitarioCod = string.Empty;
        private string _unitarioDesc = string.Empty;
        private string _errorUnitario = string.Empty;
        private Boolean almacenChecked = false;
        private Visibility almacenVisibility = Visibility.Collapsed;
        private ObraBCtl _obra = null;
        /// <summary>
        /// Starts as "O" and is changed only by ActualizarNiveles; clean does not reset it.
        /// </summary>
        public string _niveles = "O";


        public String Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public ObraBCtl ObraSelected
        { 
          get {return _obra ; }
          set { _obra = value; }
        }

        public string ObraCod {
            get { return _obraCod; }
            set { _obraCod = value; OnPropertyChanged("ObraCod"); }
        }

        public string ObraCodM {
            get { return _obraCodM; }
            set { _obraCodM = value; }
        }

        public string ObraDesc {
            get { return _obraDesc; }
            set { _obraDesc = value; }
        }

        public string ErrorObra {
            get { return _errorObra; }
            set { _errorObra = value; OnPropertyChanged("ErrorObra"); }
        }

        public string PresuCod {
            get { return _presuCod; }
            set { _presuCod = value; OnPropertyChanged("PresuCod"); }
        }

        public string CapituloCod {
            get { return _capituloCod; }
            set { _capituloCod = value; OnPropertyChanged("CapituloCod"); }
        }

        public string CapituloDesc {
            get { return _capituloDesc; }
            set { _capituloDesc = value; }
        }

        public string ErrorCapitulo {
            get { return _errorCapitulo; }
            set { _errorCapitulo = value; OnPropertyChanged("ErrorCapitulo"); }
        }


        public string DescompCod {
            get { return _descompCod; }
            set { _descompCod = value; OnPropertyChanged("DescompCod"); }
        }

        public string DescompDesc {
            get { return _descompDesc; }
            set { _descompDesc = value; }
        }

        public string ErrorDescomp {
            get { return _errorDescomp; }
            set { _errorDescomp = value; OnPropertyChanged("ErrorDescomp"); }
        }

        public Int32 ContratoCod {
            get { return _contratoCod; }
            set { _contratoCod = value; OnPropertyChanged("ContratoCod"); }
        }

        public string UnitarioCod {
            get { return _unitarioCod; }
            set { _unitarioCod = value; OnPropertyChanged("UnitarioCod"); }
        }

        public string UnitarioDesc {
            get { return _unitarioDesc; }
            set { _unitarioDesc = value; }
        }

        public string ErrorUnitario {
            get { return _errorUnitario; }
            set { _errorUnitario = value; OnPropertyChanged("ErrorUnitario"); }
        }

        public Boolean AlmacenChecked
        {
            get { return almacenChecked; }
            // Also notifies ImputacionEnabled, because that property has no field of its own and
            // is computed from this one.
            set { almacenChecked = value; OnPropertyChanged("AlmacenChecked"); OnPropertyChanged("ImputacionEnabled"); }
        }

        public Visibility AlmacenVisibility
        {
            get { return almacenVisibility; }
            set { almacenVisibility = value; OnPropertyChanged("AlmacenVisibility"); }
        }

        /// <summary>
        /// The inverse of AlmacenChecked, so checking the warehouse box disables the imputation
        /// inputs bound to it.
        /// </summary>
        public Boolean ImputacionEnabled
        {
            get { return !AlmacenChecked; }
            
        }
        public ImputacionObraViewModelCodeDes()
            : base() {
            
        }

        public override void init(Dispatcher uiThread) {
            base.init(uiThread);
           
        }

        /// <summary>
        /// The warehouse flag passed on is true only when the box is checked and also visible, so a
        /// checked but collapsed box gives false. The handler receives the result as sender and
        /// null as event args, and a null handler throws here.
        /// </summary>
        public void aceptar(EventHandler Aceptar) {

            ResultadoImputacion resultado = new ResultadoImputacion(this.ObraCod, this.ObraCodM, this.PresuCod, this.CapituloCod, this.DescompCod,
                                                           this.ContratoCod, this.UnitarioCod, this.AlmacenChecked && this.AlmacenVisibility == Visibility.Visible );

            if (resultado != null) {
                Aceptar(resultado, null);
            }

            // Runs after the handler, which already has its own ResultadoImputacion built from the
            // values, so clearing the form does not change what was sent.
            clean();
        }

        /// <summary>
        /// Resets codes, descriptions and errors through their setters, so bound controls refresh.
        /// AlmacenChecked, AlmacenVisibility, ObraSelected, Id and _niveles are left as they are.
        /// </summary>
        public void clean() {
            this.ObraCod = string.Empty;
            this.ObraCodM = string.Empty;
            this.ObraDesc = string.Empty;
            this.ErrorObra = string.Empty;

            this.PresuCod = string.Empty;

            this.CapituloCod = string.Empty;
            this.CapituloDesc = string.Empty;
            this.ErrorCapitulo = string.Empty;            

            this.DescompCod = string.Empty;
            this.DescompDesc = string.Empty;
            this.ErrorDescomp = string.Empty;

            this.ContratoCod = 0;

            this.UnitarioCod = string.Empty;
            this.UnitarioDesc = string.Empty;
            this.ErrorUnitario = string.Empty;           
        }


        /// <summary>
        /// Does nothing when no work is selected, and keeps the previous _niveles for any type not
        /// listed. For example, type "X" gives "OCUD", and both "Z" and "W" give "OU".
        /// </summary>
        public void ActualizarNiveles()
        {
            if (_obra != null)
            {
                if (_obra.TipoParteTrabajo == "Z")
                {
                    _niveles = "OU";
                }
                else if (_obra.TipoParteTrabajo == "C")
                {
                    _niveles = "OC";
                }
                else if (_obra.TipoParteTrabajo == "Y")
                {
                    _niveles = "OCU";
                }
                else if (_obra.TipoParteTrabajo == "D")
                {
                    _niveles = "OCD";
                }
                else if (_obra.TipoParteTrabajo == "X")
                {
                    _niveles = "OCUD";
                }
                else if (_obra.TipoParteTrabajo == "W")
                {
                    _niveles = "OU";
                }
            }
        }

    }
}
