/*
 * View model behind one auto-complete field of a location picker, where typeObject sets the level:
 * postal code, town, province or country. populateAutoCompleteBox asks the service for up to
 * MAX_COUNT matches, narrowed by the stored country and province codes, and hands the container to
 * OnItemsSourcePopulated. setAutoCompleteBoxText fetches one record for OnGetCodigoPostal. Both
 * replies are handled through UiThread.BeginInvoke, and faults go to NotifyErrorsHelper instead of
 * being raised. The outcome and validation methods set ErrorType and ErrorMessage, whose setters
 * raise change notifications. Type and filters must be set before searching.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.ServiceModel;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
	public class CodigosPostalesIntViewModel : ViewModelBase
	{
		/// <summary>
		/// Upper bound on the suggestions requested per search. It is sent as the last service
		/// argument.
		/// </summary>
		private const int MAX_COUNT = 10;

		public delegate void OnItemsSourcePopulatedHandler(System.Collections.IEnumerable itemsSource);
		public delegate void OnGetCodigoPostalHandler(CodigoPostalInfo codigoPostalInfo);
		public event OnItemsSourcePopulatedHandler OnItemsSourcePopulated;
		public event OnGetCodigoPostalHandler OnGetCodigoPostal;

		private string typeObject;
		private bool isSimple;
		private bool isSelectedCodeNew;//Partes que introduce el usuario
		private SearchType searchType;

		/// <summary>
		/// Record the field treats as already chosen; isCodigoPostalAutoSelected compares typed
		/// codes against it.
		/// </summary>
		private CodigoPostalInfo codigoPostalAutoSelected;
		private bool existsCodigoPostal;

		/// <summary>
		/// Read by Validate: "Recomendado" gives a warning and "Obligatorio" an error. Any other
		/// value, null included, leaves the field without a message.
		/// </summary>
		public string ValidationType;

		//Para Busqueda de Poblacion y CodigoPostal
		private string codigoPais;
		private long codigoProvincia;

		private string _ErrorMessage;

		public string ErrorMessage
		{
			get { return _ErrorMessage; }
			set { _ErrorMessage = value; OnPropertyChanged("ErrorMessage"); }
		}

		private string _ErrorType;

		public string ErrorType
		{
			get { return _ErrorType; }
			set { _ErrorType = value; OnPropertyChanged("ErrorType"); }
		}

		/// <summary>
		/// Starts in simple mode, in which an unknown value is offered as new (see
		/// changeSearchResultType). No type is set, and the search type is None.
		/// </summary>
		public CodigosPostalesIntViewModel()
		{
			this.typeObject = string.Empty;
			this.isSimple = true;
			this.isSelectedCodeNew = false;
            this.searchType = SearchType.None;
			this.codigoPostalAutoSelected = null;
			this.existsCodigoPostal = false;
		}

        public Boolean IsFocused { get; set; }

		public bool IsSelectedCodeNew
		{
			get { return isSelectedCodeNew; }
			set { isSelectedCodeNew = value; }
		}

        public SearchType getSearchType()
        {
            return this.searchType;
        }

        public void setSearchType(SearchType searchType)
        {
            this.searchType = searchType;
        }

		public void setTypeObject(string typeObject)
		{
			this.typeObject = typeObject;
		}

		public void setIsSimple(bool isSimple)
		{
			this.isSimple = isSimple;
		}

		public void setCodigoPostalAutoSelected(CodigoPostalInfo codigoPostalAutoSelected)
		{
			this.codigoPostalAutoSelected = codigoPostalAutoSelected;
		}

		public CodigoPostalInfo getCodigoPostalAutoSelected()
		{
			return this.codigoPostalAutoSelected;
		}

		public void setExistsCodigoPostal(bool exists)
		{
			this.existsCodigoPostal = exists;
		}

		public bool getExistsCodigoPostal()
		{
			return this.existsCodigoPostal;
		}

		/// <summary>
		/// Despite the name, this only starts a lookup of one record by code; the result arrives
		/// later through OnGetCodigoPostal.
		/// </summary>
		public void setAutoCompleteBoxText(string code)
		{
			BrickControlService.Begin("ReadCodigoPostalInfo", readCodigoPostalCallback, null, typeObject, code);
		}
		
		public void checkExistsCodigoPostal(CodeDescription codeDescription)
		{

		}

		private void readCodigoPostalCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(delegate()
			{
				try
				{
					// Any reply that is not an exception, null included, is loaded as a single
					// CodigoPostalInfo and passed to subscribers. A fault is rethrown here so that
					// the catch below reports it.
					if (clientEventArgs.ReturnValue == null || !(clientEventArgs.ReturnValue is Exception))
					{
						var result = clientEventArgs.LoadResult<CodigoPostalInfo>();
						if(this.OnGetCodigoPostal != null)
						{
							this.OnGetCodigoPostal(result);
						}
					}
					else
					{
						throw clientEventArgs.ReturnValue as FaultException;
					}
				}
				catch(Exception ex)
				{
					NotifyErrorsHelper.NotifyException(ex, false);
				}
			});
		}

		public void populateAutoCompleteBox(string filter)
		{
			this.searchType = SearchType.AutoComplete;
			BrickControlService.Begin("ReadCodigosPostalesInfo", readCodigosPostalesCallback, 
			                          null, this.typeObject, this.codigoPais, this.codigoProvincia, filter, MAX_COUNT);
		}

		private void readCodigosPostalesCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
            UiThread.BeginInvoke(delegate()
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
						BusinessContainer<CodigoPostalInfo> returnValue = clientEventArgs.LoadResult<BusinessContainer<CodigoPostalInfo>>();
						if (this.OnItemsSourcePopulated != null)
						{
							this.OnItemsSourcePopulated(returnValue);
						}
					}
					else
					{
						throw clientEventArgs.ReturnValue as FaultException;
					}
				}
				catch (Exception ex)
				{
					NotifyErrorsHelper.NotifyException(ex, false);
				}
			});
		}

		/// <summary>
		/// Turns a search outcome into an icon, a tooltip and error properties, all reset first so
		/// an old message does not linger. Exists clears the new flag with an Ok message. New sets
		/// the flag; in simple mode it shows the new icon, otherwise it reports the value as
		/// missing. NewRelation shows the icon but clears the flag, and Empty only clears the flag.
		/// </summary>
		public void changeSearchResultType(SearchResultType searchResultType, out ImageSource imageSource, out ToolTip toolTip)
		{
			imageSource = null;
			toolTip = null;
			ErrorType = string.Empty;
			ErrorMessage = string.Empty;

			switch (searchResultType)
			{
				case SearchResultType.Exists:
					this.isSelectedCodeNew = false;
					ErrorType = "Ok";
					ErrorMessage = Utility.Translator.Translate("Dato correcto");
					break;
				
				case SearchResultType.New:
					toolTip = new ToolTip();

					if (this.isSimple)
					{
						imageSource = SlBrickControl.Imagenes.ImageManager.Instance.crearImagen("General/new.png").Source;
						toolTip.Content = Utility.Translator.Translate("El valor es nuevo y se guardará en la base de datos");
					}
					else
					{
						toolTip.Content = Utility.Translator.Translate("El valor seleccionado no existe");
						ErrorType = "Error";
						ErrorMessage = Utility.Translator.Translate("El valor seleccionado no existe");
					}

					this.isSelectedCodeNew = true;
					break;

				case SearchResultType.NewRelation:
					imageSource = SlBrickControl.Imagenes.ImageManager.Instance.crearImagen("General/new.png").Source;
					this.isSelectedCodeNew = false;
					break;

				case SearchResultType.Empty:
					this.isSelectedCodeNew = false;
					break;
			}
		}

		/// <summary>
		/// Splits a "description [code]" entry: "Madrid [28]" gives "Madrid" and "28". Because
		/// description is greedy, "A [b] [c]" gives "A [b]" and "c". The pattern is not anchored,
		/// so the EndsWith check is what rejects "Madrid [28] x"; such text, and text without the
		/// bracket form, returns null.
		/// </summary>
		public CodeDescription getCodeDescriptionFromString(string entry)
		{
			Regex regexSplitOnPattern = new Regex(@"(?<description>.+) \[(?<code>.+)\]");
			Match match = regexSplitOnPattern.Match(entry);
			CodeDescription extractionEntry = null;

			if(match.Success && entry.EndsWith("]"))
			{
				extractionEntry = new CodeDescription()
				{
					Code = match.Groups["code"].Value,
					Description = match.Groups["description"].Value
				};
			}
			return extractionEntry;
		}

		/// <summary>
		/// Builds an unsaved record of the current type and puts the text in the field that matches
		/// typeObject. Empty text, or text made only of space characters, returns a record with
		/// just Tipo and IsNew; an unknown type also leaves the text out.
		/// </summary>
		public CodigoPostalInfo getCodigoPostalInfoNew(string text)	
		{
			CodigoPostalInfo codigoPostalInfo = new CodigoPostalInfo();
			codigoPostalInfo.Tipo = this.typeObject;
			codigoPostalInfo.IsNew = true;

			if (string.IsNullOrEmpty(text) || text.Replace(" ", "").Equals(string.Empty))
			{
				return codigoPostalInfo;
			}

			switch (this.typeObject)
			{
				case "CodigoPostal":
					codigoPostalInfo.CodigoPostal = text;
					break;
				case "Poblacion":
					codigoPostalInfo.Poblacion = text;
					break;
				case "Provincia":
					codigoPostalInfo.NomProvincia = text;
					break;
				case "Pais":
					codigoPostalInfo.NomPais = text;
					break;
			}
			return codigoPostalInfo;
		}

		/// <summary>
		/// Because both are cleared first, listeners see an empty value before the "Campo
		/// obligatorio" error.
		/// </summary>
		public void setErrorImage()
		{
			ErrorType = string.Empty;
			ErrorMessage = string.Empty;

			ErrorType = "Error";
			ErrorMessage = Utility.Translator.Translate("Campo obligatorio");
		}

		/// <summary>
		/// Postal codes and provinces are compared as numbers against the record's ids, so "15"
		/// matches id 15. Text that does not parse, or parses to zero or less, never matches. Towns
		/// and countries compare raw strings. With no auto-selected record, or with an unknown
		/// type, the result is false.
		/// </summary>
		public bool isCodigoPostalAutoSelected(string code)
		{
			bool returnValue = false;

			if (this.codigoPostalAutoSelected != null)
			{
				long codigo = 0;
				
				switch (this.typeObject)
				{
					case "CodigoPostal":
						long.TryParse(code, out codigo);
						if (codigo > 0)
						{
							returnValue = this.codigoPostalAutoSelected.CodigoPostalId == codigo;
						}
						break;
					case "Poblacion":
						returnValue = this.codigoPostalAutoSelected.Poblacion == code;
						break;
					case "Provincia":
						long.TryParse(code, out codigo);
						if (codigo > 0)
						{
							returnValue = this.codigoPostalAutoSelected.CodProvinciaId == codigo;
						}
						break;
					case "Pais":
						returnValue = this.codigoPostalAutoSelected.CodPais == code;
						break;
				}
			}
			return returnValue;
		}

		public void Validate()
		{
			ErrorType = string.Empty;
			ErrorMessage = string.Empty;

			switch (this.ValidationType)
			{
				case "Recomendado":
					ErrorType = "Warning";
					ErrorMessage = Utility.Translator.Translate("Es recomendable llenar este campo");
					break;
				case "Obligatorio":
					ErrorType = "Error";
					ErrorMessage = Utility.Translator.Translate("Campo Obligatorio");
					break;
			}
		}

		public void setCodigoPais(string codigoPais)
		{
			this.codigoPais = codigoPais;
		}

		public void setCodigoProvincia(long codigoProvincia)
		{
			this.codigoProvincia = codigoProvincia;
		}

		public string getCodigoPais()
		{
			return this.codigoPais;
		}

		public long getCodigoProvincia()
		{
			return this.codigoProvincia;
		}

		/// <summary>
		/// Resets the messages and the country and province filters. Type, mode, search type and
		/// the auto-selected record are kept.
		/// </summary>
		public void clear()
		{
			this.ErrorType = string.Empty;
			this.ErrorMessage = string.Empty;
			this.codigoPais = string.Empty;
			this.codigoProvincia = 0;
		}

		public enum SearchResultType {Exists, New, NewRelation, Empty}
        public enum SearchType { AutoComplete, SearchWindow, None }
	}
}
