using System;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.GridManager;

using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Proyectos
{
    /// <summary>
    /// Pestaña de contactos de un proyecto: la lista Contactos de la obra, que se graba con ella.
    /// </summary>
    public class ProyectosContactosViewModel : ViewModelBase
    {
        private const string CONTACTO_NOMBRE = "Nombre";
        private const string CONTACTO_CARGO = "Cargo";
        private const string CONTACTO_TELEFONO = "Telefono";
        private const string CONTACTO_EMAIL = "Email";
        private const string CONTACTO_TELEFONOMOVIL = "TelefonoMovil";
        private const string CONTACTO_FAX = "Fax";
        private const string CONTACTO_SECRETARIA = "NombreSecretaria";
        private const string CONTACTO_TELEFONOSECRETARIA = "TelefonoSecretaria";
        private const string CONTACTO_EMAILSECRETARIA = "EmailSecretaria";

        private GridManager gridManager;
        public GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }

        // Referencia al BC del proyecto
        private ObraBCtl objObraBCtl;

        public ProyectosContactosViewModel()
        {
            objObraBCtl = new ObraBCtl();
        }

        public void initGridContactos()
        {
            this.GrdMgr.ClearColumns();

            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = true;
            this.GrdMgr.AllowSumary = true;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.AllowDelete = true;
            this.GrdMgr.UseAddRowFeature = true;

            this.GrdMgr.addColumn(CONTACTO_NOMBRE, string.Empty, string.Empty, Utility.Translator.Translate("Contacto"), false, false, 30, 120);
            this.GrdMgr.addColumn(CONTACTO_CARGO, string.Empty, string.Empty, Utility.Translator.Translate(CONTACTO_CARGO), false, false, 20, 120);
            this.GrdMgr.addColumn(CONTACTO_TELEFONO, string.Empty, string.Empty, Utility.Translator.Translate("Teléfono"), false, false, 15, 120);
            this.GrdMgr.addColumn(CONTACTO_EMAIL, string.Empty, string.Empty, Utility.Translator.Translate("Email"), false, false, 50, 120);
            this.GrdMgr.addColumn(CONTACTO_TELEFONOMOVIL, string.Empty, string.Empty, Utility.Translator.Translate("Teléfono Movil"), false, false, 15, 120);
            this.GrdMgr.addColumn(CONTACTO_FAX, string.Empty, string.Empty, Utility.Translator.Translate(CONTACTO_FAX), false, false, 15, 120);
            this.GrdMgr.addColumn(CONTACTO_SECRETARIA, string.Empty, string.Empty, Utility.Translator.Translate("Secretaria"), false, false, 30, 120);
            this.GrdMgr.addColumn(CONTACTO_TELEFONOSECRETARIA, string.Empty, string.Empty, Utility.Translator.Translate("Teléfono Secretaria"), false, false, 15, 120);
            this.GrdMgr.addColumn(CONTACTO_EMAILSECRETARIA, string.Empty, string.Empty, Utility.Translator.Translate("Email Secretaria"), false, false, 50, 120);

            this.GrdMgr.Start();
        }

        public void LoadGridContactos(ObraBCtl objObraBCtl)
        {
            try
            {
                this.objObraBCtl = objObraBCtl;

                if (this.objObraBCtl != null && this.objObraBCtl.Contactos != null)
                {
                    this.GrdMgr.SetSource(typeof(ContactoProyecto), this.objObraBCtl.Contactos);
                }
                else
                {
                    this.GrdMgr.SetSource(typeof(ContactoProyecto), new BusinessContainer<ContactoProyecto>());
                }

                this.GrdMgr.Refresh();
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al cargar contactos del proyecto");
            }
        }

        public void ResetGridContactos(ObraBCtl objObraBCtl)
        {
            LoadGridContactos(objObraBCtl);
        }

        public bool HasDataError()
        {
            return this.GrdMgr.HasDataError;
        }

        public bool HasDataChanged()
        {
            return this.GrdMgr.HasDataChanged;
        }

        /// <summary>
        /// Añade a las líneas nuevas de contacto el código del proyecto y su número de línea
        /// </summary>
        public void SetValoresPorDefecto(object cellData)
        {
            ContactoProyecto objContacto = cellData as ContactoProyecto;

            if (objContacto != null && objObraBCtl != null)
            {
                objContacto.Codigo = objObraBCtl.Codigo;
                objContacto.Linea = objObraBCtl.getNextContactCod();
                objContacto.PersistenceState = PersistenceStateEnum.New;
            }
        }
    }
}
