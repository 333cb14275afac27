/*
 * Drives an editable notes grid for one opportunity. initGridNotas enables row adding and
 * deleting. LoadGridNotas stores the opportunity in objOportunidad and binds its Notas, or an
 * empty container. SetValoresPorDefecto uses that stored opportunity to fill a newly added note
 * with its ids, the current user's name and the next note id, marking it New.
 */
using System;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.BrickControl.Auxiliares;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public class CRMOportunidadesNotasViewModel : ViewModelBase
    {
        private GridManager gridManager;
        private Uri imageUri;
        private string header;

		private const String CONTACTO_FECHA = "Fecha";
		private const String CONTACTO_NOTA = "Nota";
		private const String CONTACTO_USUARIO = "Usuario";


        /// <summary>
        /// Shared by LoadGridNotas and SetValoresPorDefecto. Once LoadGridNotas stores null here,
        /// new rows receive no defaults.
        /// </summary>
        private Zalvovex.Renrerix.Core.CRM.CrmOportunidades objOportunidad;

		public GridManager GrdMgr
		{
			get
			{
				return gridManager;
			}
			set
			{
				gridManager = value;
			}
		}

		public Uri ImageUri
		{
			get { return imageUri; }
			set { imageUri = value; OnPropertyChanged("ImageUri"); }
		}

		public string Header
		{
			get
			{ return header; }
			set
			{ header = value; OnPropertyChanged("Header"); }
		}

        public CRMOportunidadesNotasViewModel()
        {
			objOportunidad = new CrmOportunidades();
			Header = Utility.Translator.Translate("Notas");		
			ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);				           
        }

		/// <summary>
		/// The Nota column is multi-line with a 30000 argument. The grid gets no source here, so
		/// LoadGridNotas must follow.
		/// </summary>
		public void initGridNotas()
		{
			GrdMgr.ClearColumns();
			GrdMgr.Autosave = false;
			GrdMgr.AllowRecordFilter = true;
			GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
			GrdMgr.UseAddRowFeature = true;
		
			GrdMgr.addDateColumn(CONTACTO_FECHA, string.Empty, string.Empty, Utility.Translator.Translate(CONTACTO_FECHA), false, true, 120);
			GrdMgr.addColumnTextMultiLine(CONTACTO_NOTA, string.Empty, string.Empty, Utility.Translator.Translate(CONTACTO_NOTA), false, false, 30000, 400);
			GrdMgr.addColumn(CONTACTO_USUARIO, string.Empty, string.Empty, Utility.Translator.Translate(CONTACTO_USUARIO), false, true, 15, 120);
							           
            GrdMgr.Start();            
		}

		public void LoadGridNotas(CrmOportunidades oportunidad)
		{
			try
			{
				objOportunidad = oportunidad;

				// A null opportunity or a null Notas collection both fall back to an empty
				// container, so the grid always has a source.
				if (objOportunidad != null && objOportunidad.Notas != null)
				{
					GrdMgr.SetSource(typeof(CrmOportunidadesNotas), objOportunidad.Notas);
				}
				else
				{
					GrdMgr.SetSource(typeof(CrmOportunidadesNotas), new BusinessContainer<CrmOportunidadesNotas>());
				}

				GrdMgr.Refresh();
			}
			catch (Exception)
			{
				this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error en Notas");
			}
		}

        /// <summary>
        /// Identical to LoadGridNotas.
        /// </summary>
        public void ResetGridNotas(CrmOportunidades objOportunidad)
        {
            LoadGridNotas(objOportunidad);            
        }

		public bool HasDataError()
		{
			return GrdMgr.HasDataError;
		}

        public bool HasDataChanged()
        {
            return GrdMgr.HasDataChanged;
        }     

		protected override void OnDispose()
        {
            base.OnDispose();
        }

		/// <summary>
		/// Ignores anything that is not a CrmOportunidadesNotas. The Usuario cast requires the
		/// current user to be a Usuario, and otherwise throws.
		/// </summary>
		public void SetValoresPorDefecto(Object cellData) 
        {            
            CrmOportunidadesNotas notas = cellData as CrmOportunidadesNotas;
            if (notas != null && objOportunidad!=null)
            {

				notas.IdOportunidad = !string.IsNullOrEmpty(objOportunidad.IdOportunidad.ToString()) ? objOportunidad.IdOportunidad : 0;
				notas.IdOportunidadVersion = !string.IsNullOrEmpty(objOportunidad.IdOportunidadVersion.ToString()) ? objOportunidad.IdOportunidadVersion : 0;
				notas.Usuario = ((Usuario)UserInfo.CurrentUser).Nombre;
				// The note id comes from the stored opportunity, so it depends on LoadGridNotas
				// having run with the same opportunity that owns the grid.
				notas.IdNota = objOportunidad.getNextIdNota();
				// Marked New last, after every field is filled.
				notas.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.New;
            }
         }

    }
}
