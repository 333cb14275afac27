using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Zalvovex.Renrerix.Core.Comunes;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
	/// <summary>
	/// Una parte de una dirección (código postal, población, provincia o país, según TypeObject): se escribe con
	/// autocompletado o se busca en la ventana de búsqueda; un valor que no existe queda como nuevo.
	/// </summary>
	public partial class UcCodigosPostalesInt : UserControl
	{
		public delegate void OnSelectedCodeHandler(CodigoPostalInfo codigoPostalInfo, bool loading);
		public event OnSelectedCodeHandler OnSelectedCode;

		public static readonly DependencyProperty TypeObjectProperty = DependencyProperty.Register("TypeObject", typeof(string), typeof(UcCodigosPostalesInt), new PropertyMetadata(string.Empty, OnTypeObjectPropertyChanged));
		public static readonly DependencyProperty SelectedCodeProperty = DependencyProperty.Register("SelectedCode", typeof(string), typeof(UcCodigosPostalesInt), new PropertyMetadata(string.Empty, OnSelectedCodePropertyChanged));

		private CodigosPostalesIntViewModel vm;
		private bool settingValue;
		private string selectedText = string.Empty;

		public UcCodigosPostalesInt()
		{
			InitializeComponent();
			vm = (CodigosPostalesIntViewModel)Resources["ViewModel"];
			vm.init(Dispatcher);
			vm.OnItemsSourcePopulated += new CodigosPostalesIntViewModel.OnItemsSourcePopulatedHandler(vm_OnItemsSourcePopulated);
			vm.OnGetCodigoPostal += new CodigosPostalesIntViewModel.OnGetCodigoPostalHandler(vm_OnGetCodigoPostal);
			autoCompleteBox.Populating += new PopulatingEventHandler(autoCompleteBox_Populating);
			autoCompleteBox.SelectionChanged += new SelectionChangedEventHandler(autoCompleteBox_SelectionChanged);
			autoCompleteBox.LostFocus += new RoutedEventHandler(autoCompleteBox_LostFocus);
		}

		public string TypeObject
		{
			get { return (string)GetValue(TypeObjectProperty); }
			set { SetValue(TypeObjectProperty, value); }
		}

		public string SelectedCode
		{
			get { return (string)GetValue(SelectedCodeProperty); }
			set { SetValue(SelectedCodeProperty, value); }
		}

		public string ValidationType
		{
			get { return vm.ValidationType; }
			set { vm.ValidationType = value; }
		}

		public AutoCompleteBox AutoCompleteBox
		{
			get { return autoCompleteBox; }
		}

		public Button ButtonSearch
		{
			get { return buttonSearch; }
		}

		/// <summary>
		/// Mientras se esperan los valores que completan lo escrito.
		/// </summary>
		public bool IsPopulating { get; private set; }

		private static void OnTypeObjectPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			((UcCodigosPostalesInt)sender).vm.setTypeObject((string)e.NewValue);
		}

		// Un código puesto desde fuera: se lee su descripción del servidor
		private static void OnSelectedCodePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			UcCodigosPostalesInt control = (UcCodigosPostalesInt)sender;
			if (control.settingValue)
				return;
			if (string.IsNullOrEmpty((string)e.NewValue))
				control.clear();
			else
				control.vm.setAutoCompleteBoxText((string)e.NewValue);
		}

		public void setExistentValue(string code, string description)
		{
			setValue(code, description);
			changeSearchResultType(CodigosPostalesIntViewModel.SearchResultType.Exists);
		}

		public void setInexistentValue()
		{
			setValue(string.Empty, string.Empty);
			changeSearchResultType(CodigosPostalesIntViewModel.SearchResultType.Empty);
		}

		public void setCodigoPais(string codigoPais)
		{
			vm.setCodigoPais(codigoPais);
		}

		public void setCodigoProvincia(long codigoProvincia)
		{
			vm.setCodigoProvincia(codigoProvincia);
		}

		public void searchResultTypeNewRelation()
		{
			changeSearchResultType(CodigosPostalesIntViewModel.SearchResultType.NewRelation);
		}

		public void searchResultTypeNewValue()
		{
			changeSearchResultType(CodigosPostalesIntViewModel.SearchResultType.New);
		}

		public void setErrorImage()
		{
			vm.setErrorImage();
		}

		public bool existsSelectedCode()
		{
			return !string.IsNullOrEmpty(SelectedCode) && !vm.IsSelectedCodeNew;
		}

		public bool isSelectedCodeNew()
		{
			return vm.IsSelectedCodeNew;
		}

		public void clear()
		{
			setValue(string.Empty, string.Empty);
			vm.clear();
			vm.setCodigoPostalAutoSelected(null);
			changeSearchResultType(CodigosPostalesIntViewModel.SearchResultType.Empty);
		}

		private void setValue(string code, string description)
		{
			settingValue = true;
			SelectedCode = code;
			selectedText = description ?? string.Empty;
			autoCompleteBox.Text = selectedText;
			settingValue = false;
		}

		private void changeSearchResultType(CodigosPostalesIntViewModel.SearchResultType searchResultType)
		{
			ImageSource imageSource;
			ToolTip toolTip;
			vm.changeSearchResultType(searchResultType, out imageSource, out toolTip);
			imageResultado.Source = imageSource;
			ToolTipService.SetToolTip(imageResultado, toolTip);
		}

		// El código y el texto de una parte de la dirección, según su tipo
		private string codigo(CodigoPostalInfo info)
		{
			switch (TypeObject)
			{
				case "CodigoPostal": return info.CodigoPostalId.ToString();
				case "Poblacion": return info.Poblacion;
				case "Provincia": return info.CodProvinciaId.ToString();
				case "Pais": return info.CodPais;
			}
			return string.Empty;
		}

		private string texto(CodigoPostalInfo info)
		{
			switch (TypeObject)
			{
				case "CodigoPostal": return info.CodigoPostal;
				case "Poblacion": return info.Poblacion;
				case "Provincia": return info.NomProvincia;
				case "Pais": return info.NomPais;
			}
			return string.Empty;
		}

		private void seleccionar(CodigoPostalInfo info, bool loading)
		{
			if (info == null)
				return;
			info.Tipo = TypeObject;
			vm.setCodigoPostalAutoSelected(info);
			vm.setExistsCodigoPostal(!info.IsNew);
			if (info.IsNew)
			{
				setValue(string.Empty, texto(info));
				changeSearchResultType(CodigosPostalesIntViewModel.SearchResultType.New);
			}
			else
			{
				setValue(codigo(info), texto(info));
				changeSearchResultType(CodigosPostalesIntViewModel.SearchResultType.Exists);
			}
			if (OnSelectedCode != null)
				OnSelectedCode(info, loading);
		}

		private void autoCompleteBox_Populating(object sender, PopulatingEventArgs e)
		{
			e.Cancel = true;
			IsPopulating = true;
			vm.populateAutoCompleteBox(e.Parameter);
		}

		private void vm_OnItemsSourcePopulated(IEnumerable itemsSource)
		{
			List<Entrada> entradas = new List<Entrada>();
			if (itemsSource != null)
				foreach (CodigoPostalInfo info in itemsSource)
					entradas.Add(new Entrada(info, texto(info)));
			autoCompleteBox.ItemsSource = entradas;
			autoCompleteBox.PopulateComplete();
			IsPopulating = false;
		}

		private void vm_OnGetCodigoPostal(CodigoPostalInfo codigoPostalInfo)
		{
			seleccionar(codigoPostalInfo, true);
		}

		private void autoCompleteBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			Entrada entrada = autoCompleteBox.SelectedItem as Entrada;
			if (entrada != null && !settingValue)
				seleccionar(entrada.Info, false);
		}

		// Un texto que no es el del valor elegido queda como valor nuevo
		private void autoCompleteBox_LostFocus(object sender, RoutedEventArgs e)
		{
			string text = autoCompleteBox.Text ?? string.Empty;
			if (IsPopulating || text == selectedText)
				return;
			seleccionar(vm.getCodigoPostalInfoNew(text), false);
		}

		private void buttonSearch_Click(object sender, RoutedEventArgs e)
		{
			ChildWinBusquedaCPostal busqueda = new ChildWinBusquedaCPostal(TypeObject, vm.getCodigoPais(), vm.getCodigoProvincia());
			busqueda.OnSelected += delegate(CodigoPostalInfo selected) { seleccionar(selected, false); };
			busqueda.Show();
		}

		/// <summary>
		/// Un valor de la lista de autocompletado: se muestra por su texto.
		/// </summary>
		private class Entrada
		{
			public Entrada(CodigoPostalInfo info, string texto)
			{
				Info = info;
				Texto = texto ?? string.Empty;
			}

			public CodigoPostalInfo Info { get; private set; }

			public string Texto { get; private set; }

			public override string ToString()
			{
				return Texto;
			}
		}
	}
}
