/*
 * Lets the user enter a street address and choose a postal code, town, province and country
 * through four code/description child controls, while keeping a single CodigoPostalInfo held in vm
 * in step with what they show. Every child control raises OnSelectedCode into one shared handler,
 * which switches on the record's Tipo and either adopts the picked record whole or merges one
 * field into the current record and flags the other controls. The postal code id is exposed as the
 * SelectedCPostal dependency property, and the doSearch flag stops the control's own writes from
 * being pushed back into the postal code child. Layout properties reposition and resize the named
 * parts, and saving goes through vm, with the result passed on through OnNotifyDataSaved.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ComponentModel;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
	public partial class UcCodigosPostales : UserControl
	{
		/// <summary>
		/// Resolved from the "ViewModel" resource in the constructor; it stays null in design mode,
		/// so the ValidationType and DireccionMaxLength setters ignore assignments there.
		/// </summary>
		CodigosPostalesViewModel vm;
		/// <summary>
		/// Set to false only inside setSelectedCPostal, so that OnSelectedCPostalPropertyChanged
		/// returns early for changes the control makes itself and reacts only to outside
		/// assignments or bindings.
		/// </summary>
		private bool doSearch = true;

		#region "Properties"
		#region "Direccion"
		/// <summary>
		/// Mirrors textBoxAddress in both directions: this callback writes the text box, and
		/// textBoxAddress_TextChanged writes the property back.
		/// </summary>
		public static readonly DependencyProperty SelectedAddressProperty =
			DependencyProperty.Register("SelectedAddress", typeof(string), typeof(UcCodigosPostales),
			new PropertyMetadata(string.Empty, OnSelectedAddressPropertyChanged));
		public string SelectedAddress
		{
			get { return (string)GetValue(SelectedAddressProperty); }
			set { SetValue(SelectedAddressProperty, value); }
		}
		private static void OnSelectedAddressPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			UcCodigosPostales control = sender as UcCodigosPostales;
			// A null value, for example from a binding, is shown as an empty box.
			control.textBoxAddress.Text = control.SelectedAddress!= null ? control.SelectedAddress : string.Empty;
		}
		#endregion

		#region "CodigoPostalId"
		/// <summary>
		/// -1 (the default) means no postal code is selected, a positive value is a postal code id,
		/// and 0 requests a reset.
		/// </summary>
		public static readonly DependencyProperty SelectedCPostalProperty =
			DependencyProperty.Register("SelectedCPostal", typeof(long), typeof(UcCodigosPostales),
			new PropertyMetadata(-1L, OnSelectedCPostalPropertyChanged));
		public long SelectedCPostal
		{
			get { return (long)GetValue(SelectedCPostalProperty); }
			set { SetValue(SelectedCPostalProperty, value); }
		}
		private static void OnSelectedCPostalPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			UcCodigosPostales control = sender as UcCodigosPostales;

			if (!control.doSearch)
				return;

			// A positive id is passed to the postal code child as text, so 28001 becomes
			// SelectedCode "28001".
			if (control.SelectedCPostal > 0L)
			{
				control.ucCodeDescriptionCPostal.SelectedCode = control.SelectedCPostal.ToString();
			}
			else if (control.SelectedCPostal == 0L)
			{
				// The old value arrives boxed and is compared as text. A change from 35 to 0
				// resets the record and the four controls and ends at -1. A change from -1 to 0 is
				// left at 0 with nothing cleared.
				if (e.OldValue == null || !e.OldValue.ToString().Equals("-1"))
				{
					control.vm.CodigoPostalInfoCP = new Zalvovex.Renrerix.Core.Comunes.CodigoPostalInfo();
					// This nested assignment re-enters the callback while doSearch is still true,
					// but -1 matches neither branch, so the recursion stops there.
					control.SelectedCPostal = -1L;
					control.ucCodeDescriptionCPostal.setInexistentValue();
					control.ucCodeDescriptionPoblacion.setInexistentValue();
					control.ucCodeDescriptionProvincia.setInexistentValue();
					control.ucCodeDescriptionPais.setInexistentValue();
				}
			}
		}
		#endregion

		#region "Design"
		/// <summary>
		/// 0 keeps the XAML layout. 1 moves the province and town grids into column 1, rows 1 and
		/// 2. 2 staggers the country, province and town grids diagonally across rows and columns 1
		/// to 3 and gives each code control a left margin. The moves are not undone when the value
		/// changes back.
		/// </summary>
		public static readonly DependencyProperty DesignProperty =
			DependencyProperty.Register("Design", typeof(int), typeof(UcCodigosPostales),
			new PropertyMetadata(0, OnDesignPropertyChanged));
		public int Design
		{
			get { return (int)GetValue(DesignProperty); }
			set { SetValue(DesignProperty, value); }
		}
		private static void OnDesignPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			UcCodigosPostales control = sender as UcCodigosPostales;

			if (control == null)
				return;

			if (control.Design == 1)
			{
				control.gridCodigoProvincia.SetValue(Grid.RowProperty, 1);
				control.gridCodigoProvincia.SetValue(Grid.ColumnProperty, 1);
				control.gridCodigoProvincia.SetValue(Grid.MarginProperty, new Thickness(8, 0, 0, 0));

				control.gridPoblacion.SetValue(Grid.RowProperty, 2);
				control.gridPoblacion.SetValue(Grid.ColumnProperty, 1);
				control.gridPoblacion.SetValue(Grid.MarginProperty, new Thickness(8, 0, 0, 0));
			}
			else if (control.Design == 2)
			{
				control.ucCodeDescriptionCPostal.SetValue(Grid.MarginProperty, new Thickness(84, 0, 0, 0));

				control.gridCodigoPais.SetValue(Grid.RowProperty, 1);
				control.gridCodigoPais.SetValue(Grid.ColumnProperty, 1);
				control.gridCodigoPais.SetValue(Grid.MarginProperty, new Thickness(8, 0, 0, 0));
				control.ucCodeDescriptionPais.SetValue(Grid.MarginProperty, new Thickness(64, 0, 0, 0));

				control.gridCodigoProvincia.SetValue(Grid.RowProperty, 2);
				control.gridCodigoProvincia.SetValue(Grid.ColumnProperty, 2);
				control.gridCodigoProvincia.SetValue(Grid.MarginProperty, new Thickness(8, 0, 0, 0));
				control.ucCodeDescriptionProvincia.SetValue(Grid.MarginProperty, new Thickness(104, 0, 0, 0));

				control.gridPoblacion.SetValue(Grid.RowProperty, 3);
				control.gridPoblacion.SetValue(Grid.ColumnProperty, 3);
				control.gridPoblacion.SetValue(Grid.MarginProperty, new Thickness(8, 0, 0, 0));
				control.ucCodeDescriptionPoblacion.SetValue(Grid.MarginProperty, new Thickness(44, 0, 0, 0));
			}
		}
		#endregion

		#region "InnerSpace"
		/// <summary>
		/// Applies only while Design is 1 and is read when InnerSpace changes. Design must
		/// therefore be set first, because setting Design to 1 afterwards resets these margins to
		/// 8.
		/// </summary>
		public static readonly DependencyProperty InnerSpaceProperty =
			DependencyProperty.Register("InnerSpace", typeof(int), typeof(UcCodigosPostales),
			new PropertyMetadata(0, OnInnerSpacePropertyChanged));
		public int InnerSpace
		{
			get { return (int)GetValue(InnerSpaceProperty); }
			set { SetValue(InnerSpaceProperty, value); }
		}
		private static void OnInnerSpacePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			UcCodigosPostales control = sender as UcCodigosPostales;

			if (control != null && control.Design == 1)
			{
				// InnerSpace is added to the 8-pixel base gap, so InnerSpace 12 gives a left
				// margin of 20.
				control.buttonViewMap.SetValue(Grid.MarginProperty, new Thickness(8 + control.InnerSpace, 0, 0, 0));
				control.gridCodigoProvincia.SetValue(Grid.MarginProperty, new Thickness(8 + control.InnerSpace, 0, 0, 0));
				control.gridPoblacion.SetValue(Grid.MarginProperty, new Thickness(8 + control.InnerSpace, 0, 0, 0));
			}
		}
		#endregion

		#region "LabelsWidth"
		/// <summary>
		/// Zero or negative values leave the XAML widths as they are; a positive value is applied
		/// to all five labels.
		/// </summary>
		public static readonly DependencyProperty LabelsWidthProperty =
			DependencyProperty.Register("LabelsWidth", typeof(int), typeof(UcCodigosPostales),
			new PropertyMetadata(0, OnLabelsWidthPropertyChanged));
		public int LabelsWidth
		{
			get { return (int)GetValue(LabelsWidthProperty); }
			set { SetValue(LabelsWidthProperty, value); }
		}
		private static void OnLabelsWidthPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			UcCodigosPostales control = sender as UcCodigosPostales;

			if (control != null && control.LabelsWidth > 0)
			{
				control.labelAddress.Width = control.LabelsWidth;
				control.labelCodigoPostal.Width = control.LabelsWidth;
				control.labelPoblacion.Width = control.LabelsWidth;
				control.labelProvincia.Width = control.LabelsWidth;
				control.labelPais.Width = control.LabelsWidth;
			}
		}
		#endregion

		#region "CodeDescriptionsWidth"
		/// <summary>
		/// Zero or negative values change nothing; a positive value gives the address box and the
		/// four code controls the same width.
		/// </summary>
		public static readonly DependencyProperty CodeDescriptionsWidthProperty =
			DependencyProperty.Register("CodeDescriptionsWidth", typeof(int), typeof(UcCodigosPostales),
			new PropertyMetadata(0, OnCodeDescriptionsWidthPropertyChanged));
		public int CodeDescriptionsWidth
		{
			get { return (int)GetValue(CodeDescriptionsWidthProperty); }
			set { SetValue(CodeDescriptionsWidthProperty, value); }
		}
		private static void OnCodeDescriptionsWidthPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			UcCodigosPostales control = sender as UcCodigosPostales;

			if (control != null && control.CodeDescriptionsWidth > 0)
			{
				control.textBoxAddress.Width = control.CodeDescriptionsWidth;
				control.ucCodeDescriptionCPostal.Width = control.CodeDescriptionsWidth;
				control.ucCodeDescriptionPoblacion.Width = control.CodeDescriptionsWidth;
				control.ucCodeDescriptionProvincia.Width = control.CodeDescriptionsWidth;
				control.ucCodeDescriptionPais.Width = control.CodeDescriptionsWidth;
			}
		}
		#endregion

		#region "ValidationType"
		/// <summary>
		/// Registered without metadata, so it defaults to null. Only assignments through the CLR
		/// setter forward the value to the country control; a direct SetValue stores it without
		/// forwarding.
		/// </summary>
		public static readonly DependencyProperty ValidationTypeProperty =
			DependencyProperty.Register("ValidationType", typeof(string), typeof(UcCodigosPostales), null);
		public string ValidationType
		{
			get { return (string)GetValue(ValidationTypeProperty); }
			set
			{
				if (value != null && vm != null)
				{
					SetValue(ValidationTypeProperty, value);
					this.ucCodeDescriptionPais.ValidationType = value;
				}
			}
		}
		#endregion

		#region "DireccionMaxLength"
		/// <summary>
		/// Defaults to 0. The setter stores the value and copies it to the address box's MaxLength
		/// only when vm exists, so it has no effect in design mode.
		/// </summary>
		public static readonly DependencyProperty DireccionMaxLengthProperty =
			DependencyProperty.Register("DireccionMaxLength", typeof(int), typeof(UcCodigosPostales), null);
		public int DireccionMaxLength
		{
			get { return (int)GetValue(DireccionMaxLengthProperty); }
			set
			{
				if (vm != null)
				{
					SetValue(DireccionMaxLengthProperty, value);
					this.textBoxAddress.MaxLength = value;
				}
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// Before returning the current record, the getter writes SelectedAddress into it so that
		/// callers always receive the address as well.
		/// </summary>
		public Zalvovex.Renrerix.Core.Comunes.CodigoPostalInfo SelectedCPostalInfo
		{
			get
			{
				vm.CodigoPostalInfoCP.Direccion = SelectedAddress;
                return vm.CodigoPostalInfoCP;
			}
		}

		public delegate void OnNotifyDataSavedHandler(Zalvovex.Renrerix.Core.Comunes.CodigoPostalInfo codigoPostalInfo);
		/// <summary>
		/// Raised from ViewModel_OnNotifyDataSaved after the saved record has been applied to the
		/// child controls and given the current address.
		/// </summary>
		public event OnNotifyDataSavedHandler OnNotifyDataSaved;
		public UcCodigosPostales()
		{
			// Required to initialize variables
			InitializeComponent();

			// In the designer, view-model lookup and event wiring are skipped so the control can
			// render, but the styling pass below still runs.
			if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
			{
				vm = (CodigosPostalesViewModel)this.Resources["ViewModel"];
				vm.init(this.Dispatcher);
				// All four child controls share one handler, which tells their records apart by
				// Tipo.
				ucCodeDescriptionCPostal.OnSelectedCode += new UcCodigosPostalesInt.OnSelectedCodeHandler(UcCodigosPostalesInt_OnSelectedCode);
				ucCodeDescriptionPoblacion.OnSelectedCode += new UcCodigosPostalesInt.OnSelectedCodeHandler(UcCodigosPostalesInt_OnSelectedCode);
				ucCodeDescriptionProvincia.OnSelectedCode += new UcCodigosPostalesInt.OnSelectedCodeHandler(UcCodigosPostalesInt_OnSelectedCode);
				ucCodeDescriptionPais.OnSelectedCode += new UcCodigosPostalesInt.OnSelectedCodeHandler(UcCodigosPostalesInt_OnSelectedCode);
				vm.OnNotifyDataSaved += new CodigosPostalesViewModel.OnNotifyDataSavedHandler(ViewModel_OnNotifyDataSaved);
				vm.OnGetServerError += new CodigosPostalesViewModel.OnGetServerErrorHandler(ViewModel_OnGetServerError);
				// Tab order goes from the postal code autocomplete box (0) to its search button
				// (1), whose GotFocus handler then moves focus on.
				ucCodeDescriptionCPostal.AutoCompleteBox.TabIndex = 0;
				ucCodeDescriptionCPostal.ButtonSearch.IsTabStop = true;
				ucCodeDescriptionCPostal.ButtonSearch.TabIndex = 1;
				ucCodeDescriptionCPostal.ButtonSearch.GotFocus += new RoutedEventHandler(ButtonSearch_GotFocus);
			}

			Estilizar.recorrerControles(Content);
		}
		private void ButtonSearch_GotFocus(object sender, RoutedEventArgs e)
		{
			// While the postal code control is still populating, focus is left on the button;
			// otherwise focus jumps to the country control, so tabbing from the postal code box
			// lands on the country.
			if(!ucCodeDescriptionCPostal.IsPopulating)
				ucCodeDescriptionPais.Focus();
		}
		private void ViewModel_OnNotifyDataSaved(Zalvovex.Renrerix.Core.Comunes.CodigoPostalInfo codigoPostalInfo)
		{
			// The saved record is applied first because that step can make it the current record
			// in vm; the address is copied in afterwards and the record is then passed to
			// subscribers.
			UcCodigosPostalesInt_OnSelectedCode(codigoPostalInfo, false);
			codigoPostalInfo.Direccion = SelectedAddress;
			if (OnNotifyDataSaved != null)
			{
				OnNotifyDataSaved(codigoPostalInfo);
			}
		}
		/// <summary>
		/// Tipo is read before any null check, and Tipo values other than the four cases are
		/// ignored. Each case either adopts a picked record whole or merges one field into
		/// vm.CodigoPostalInfoCP and sets the id to -1.
		/// </summary>
		private void UcCodigosPostalesInt_OnSelectedCode(Zalvovex.Renrerix.Core.Comunes.CodigoPostalInfo codigoPostalInfo, bool loading)
		{
			switch (codigoPostalInfo.Tipo)
			{
				case "CodigoPostal":
					#region CodigoPostal

					if (codigoPostalInfo != null)
					{
						// An existing postal code fixes town, province and country as well. The
						// whole record is adopted, shown in all four controls, and its country and
						// province are passed on to narrow the province and town lookups.
						if (!codigoPostalInfo.IsNew)
						{
							vm.CodigoPostalInfoCP = codigoPostalInfo;
							setSelectedCPostal(codigoPostalInfo.CodigoPostalId);
							ucCodeDescriptionCPostal.setExistentValue(codigoPostalInfo.CodigoPostalId.ToString(), codigoPostalInfo.CodigoPostal);
							ucCodeDescriptionPoblacion.setExistentValue(codigoPostalInfo.Poblacion, codigoPostalInfo.Poblacion);
							ucCodeDescriptionProvincia.setExistentValue(codigoPostalInfo.CodProvinciaId.ToString(), codigoPostalInfo.NomCodProvincia);
							ucCodeDescriptionPais.setExistentValue(codigoPostalInfo.CodPais, codigoPostalInfo.NomCodPais);

							ucCodeDescriptionProvincia.setCodigoPais(codigoPostalInfo.CodPais);
							ucCodeDescriptionPoblacion.setCodigoPais(codigoPostalInfo.CodPais);
							ucCodeDescriptionPoblacion.setCodigoProvincia(codigoPostalInfo.CodProvinciaId);
						}
						else
						{
							// A typed postal code that is not in the data gets id -1 but keeps its
							// text. When that text is not empty, the previous town and province no
							// longer belong to it, so they are cleared and their controls marked.
							// The country is kept.
							setSelectedCPostal(-1);
							vm.CodigoPostalInfoCP.CodigoPostalId = -1;
							vm.CodigoPostalInfoCP.CodigoPostal = codigoPostalInfo.CodigoPostal;
							if (!string.IsNullOrEmpty(vm.CodigoPostalInfoCP.CodigoPostal))
							{
								vm.CodigoPostalInfoCP.CodProvinciaId = -1;
								vm.CodigoPostalInfoCP.Poblacion = string.Empty;
								vm.CodigoPostalInfoCP.CodProvincia = string.Empty;
								vm.CodigoPostalInfoCP.NomProvincia = string.Empty;
								ucCodeDescriptionPoblacion.setInexistentValue();
								ucCodeDescriptionProvincia.setInexistentValue();
							}
						}
					}
					// This is the same focus jump as ButtonSearch_GotFocus, for a selection made
					// while the search button holds focus.
					if (ucCodeDescriptionCPostal.ButtonSearch.IsFocused)
						ucCodeDescriptionPais.Focus();
					break;
				#endregion
				case "Pais":
					#region Pais
					if (codigoPostalInfo != null)
					{
						// The country narrows province and town lookups whether it is existing or
						// new.
						ucCodeDescriptionProvincia.setCodigoPais(codigoPostalInfo.CodPais);
						ucCodeDescriptionPoblacion.setCodigoPais(codigoPostalInfo.CodPais);

						if (!codigoPostalInfo.IsNew)
						{
							// Picking the country that is already current changes nothing.
							if (vm.CodigoPostalInfoCP.CodPais != codigoPostalInfo.CodPais)
							{
								// The country record is adopted whole only when neither side has a
								// postal code, town or province entered. Otherwise the entered
								// values stay, the province id is dropped, and the town and
								// province controls are flagged as new relations to this country.
								if (vm.CodigoPostalInfoCP.CodigoPostalId < 1
									&& string.IsNullOrEmpty(vm.CodigoPostalInfoCP.CodigoPostal) && string.IsNullOrEmpty(codigoPostalInfo.CodigoPostal)
									&& string.IsNullOrEmpty(vm.CodigoPostalInfoCP.Poblacion) && string.IsNullOrEmpty(codigoPostalInfo.Poblacion)
									&& string.IsNullOrEmpty(vm.CodigoPostalInfoCP.NomProvincia) && string.IsNullOrEmpty(codigoPostalInfo.NomProvincia)
									)
								{
									vm.CodigoPostalInfoCP = codigoPostalInfo;
									setSelectedCPostal(codigoPostalInfo.CodigoPostalId);
								}
								else
								{
									setSelectedCPostal(-1);
									vm.CodigoPostalInfoCP.CodProvinciaId = -1;
									vm.CodigoPostalInfoCP.CodProvincia = string.Empty;
									vm.CodigoPostalInfoCP.CodPais = codigoPostalInfo.CodPais;
									vm.CodigoPostalInfoCP.NomPais = codigoPostalInfo.NomPais;
									if (!string.IsNullOrEmpty(vm.CodigoPostalInfoCP.Poblacion))
									{
										ucCodeDescriptionPoblacion.searchResultTypeNewRelation();
									}
									if (!string.IsNullOrEmpty(vm.CodigoPostalInfoCP.NomProvincia))
									{
										ucCodeDescriptionProvincia.searchResultTypeNewRelation();
									}
								}
							}
						}
						else
						{
							// A typed country that is not in the data keeps only its name, with
							// CodPais emptied. Any town or province already entered is flagged as
							// a new relation, and the country itself as a new value.
							setSelectedCPostal(-1);
							vm.CodigoPostalInfoCP.CodProvinciaId = -1;
							vm.CodigoPostalInfoCP.CodProvincia = string.Empty;
							vm.CodigoPostalInfoCP.CodPais = string.Empty;
							vm.CodigoPostalInfoCP.NomPais = codigoPostalInfo.NomPais;
							if (!string.IsNullOrEmpty(vm.CodigoPostalInfoCP.Poblacion))
							{
								ucCodeDescriptionPoblacion.searchResultTypeNewRelation();
							}
							if (!string.IsNullOrEmpty(vm.CodigoPostalInfoCP.NomProvincia))
							{
								ucCodeDescriptionProvincia.searchResultTypeNewRelation();
							}
							if (!string.IsNullOrEmpty(vm.CodigoPostalInfoCP.NomPais))
							{
								ucCodeDescriptionPais.searchResultTypeNewValue();
							}
						}
					}
					break;
				#endregion
				case "Provincia":
					#region Provincia
					if (codigoPostalInfo != null)
					{
						// The province narrows town lookups in every case.
						ucCodeDescriptionPoblacion.setCodigoProvincia(codigoPostalInfo.CodProvinciaId);

						if (!codigoPostalInfo.IsNew)
						{
							if (vm.CodigoPostalInfoCP.CodProvinciaId != codigoPostalInfo.CodProvinciaId)
							{
								// The province record is adopted whole only when neither side has
								// a postal code or town. Otherwise only the three province fields
								// are copied into the current record.
								if (vm.CodigoPostalInfoCP.CodigoPostalId < 1
									&& string.IsNullOrEmpty(vm.CodigoPostalInfoCP.CodigoPostal) && string.IsNullOrEmpty(vm.CodigoPostalInfoCP.Poblacion)
									&& string.IsNullOrEmpty(codigoPostalInfo.CodigoPostal) && string.IsNullOrEmpty(codigoPostalInfo.Poblacion)
									)
								{
									vm.CodigoPostalInfoCP = codigoPostalInfo;
									setSelectedCPostal(codigoPostalInfo.CodigoPostalId);
								}
								else
								{
									setSelectedCPostal(-1);
									vm.CodigoPostalInfoCP.CodProvinciaId = codigoPostalInfo.CodProvinciaId;
									vm.CodigoPostalInfoCP.CodProvincia = codigoPostalInfo.CodProvincia;
									vm.CodigoPostalInfoCP.NomProvincia = codigoPostalInfo.NomProvincia;
								}
							}
						}
						else
						{
							// For a typed province, the id and code are cleared and only the name
							// is kept. An entered postal code or town is flagged as a new relation
							// to it.
							setSelectedCPostal(-1);
							vm.CodigoPostalInfoCP.CodProvinciaId = -1;
							vm.CodigoPostalInfoCP.CodProvincia = string.Empty;
							vm.CodigoPostalInfoCP.NomProvincia = codigoPostalInfo.NomProvincia;
							if (!string.IsNullOrEmpty(vm.CodigoPostalInfoCP.CodigoPostal))
							{
								ucCodeDescriptionCPostal.searchResultTypeNewRelation();
							}
							if (!string.IsNullOrEmpty(vm.CodigoPostalInfoCP.Poblacion))
							{
								ucCodeDescriptionPoblacion.searchResultTypeNewRelation();
							}
						}
					}
					break;
				#endregion
				case "Poblacion":
					#region Poblacion
					if (codigoPostalInfo != null)
					{
						if (!codigoPostalInfo.IsNew)
						{
							// The records are compared by postal code id, so picking a town whose
							// record has the same id as the current one does nothing.
							if (vm.CodigoPostalInfoCP.CodigoPostalId != codigoPostalInfo.CodigoPostalId)
							{
								// The town record is adopted whole only when no postal code exists
								// on either side. Otherwise only the town name replaces the
								// current one.
								if (vm.CodigoPostalInfoCP.CodigoPostalId < 1
									&& string.IsNullOrEmpty(vm.CodigoPostalInfoCP.CodigoPostal) && string.IsNullOrEmpty(codigoPostalInfo.CodigoPostal)
									)
								{
									vm.CodigoPostalInfoCP = codigoPostalInfo;
									setSelectedCPostal(codigoPostalInfo.CodigoPostalId);
								}
								else
								{
									setSelectedCPostal(-1);
									vm.CodigoPostalInfoCP.Poblacion = codigoPostalInfo.Poblacion;
								}
							}
						}
						else
						{
							// A typed town replaces the name, and an entered postal code is
							// flagged as a new relation to it.
							setSelectedCPostal(-1);
							vm.CodigoPostalInfoCP.Poblacion = codigoPostalInfo.Poblacion;
							if (!string.IsNullOrEmpty(vm.CodigoPostalInfoCP.CodigoPostal))
							{
								ucCodeDescriptionCPostal.searchResultTypeNewRelation();
							}
						}
					}
					break;
				#endregion
			}
		}
		/// <summary>
		/// doSearch is cleared before the assignment and set again afterwards. For example, going
		/// from 35 to -1 here leaves the postal code child untouched. The id is also written into
		/// the record so the property and the record agree.
		/// </summary>
		private void setSelectedCPostal(long code)
		{
			doSearch = false;
			SelectedCPostal = code;
			vm.CodigoPostalInfoCP.CodigoPostalId = code;
			doSearch = true;
		}
		public bool isNewCPostal()
		{
			// The result is true when there is no id (<1) and at least one text field differs from
			// string.Empty. A null field also counts, so id -1 with Poblacion "X" gives true.
			return vm.CodigoPostalInfoCP.CodigoPostalId < 1 &&
				(vm.CodigoPostalInfoCP.CodigoPostal != string.Empty
				|| vm.CodigoPostalInfoCP.Poblacion != string.Empty
				|| vm.CodigoPostalInfoCP.NomProvincia != string.Empty
				|| vm.CodigoPostalInfoCP.NomPais != string.Empty);
		}
		public void saveData()
		{
			// The constructor subscribes ViewModel_OnNotifyDataSaved and
			// ViewModel_OnGetServerError to vm, so the results of this call surface through those
			// handlers.
			vm.saveData();
		}
		public bool isSelectedCPostal()
		{
			// Besides returning the result, a missing id puts the error image on the postal code
			// control, so this call also serves as field validation.
			bool result = (vm.CodigoPostalInfoCP.CodigoPostalId > 0);
			if (!result)
			{
				ucCodeDescriptionCPostal.setErrorImage();
			}
			return result;
		}
		public bool isSelectedPais()
		{
			// Either an existing country or a newly typed one passes; otherwise the country
			// control shows its error image.
			bool result = (ucCodeDescriptionPais.existsSelectedCode() || ucCodeDescriptionPais.isSelectedCodeNew());
			if (!result)
			{
				ucCodeDescriptionPais.setErrorImage();
			}
			return result;
		}

		private void textBoxAddress_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Each keystroke updates SelectedAddress, which is what SelectedCPostalInfo and the
			// map link read.
			this.SelectedAddress = textBoxAddress.Text;
		}

		private void buttonViewMap_Click(object sender, RoutedEventArgs e)
		{
			// The link is built at click time from the current address, province name and postal
			// code. Reading SelectedCPostalInfo also writes the address into the record.
			buttonViewMap.NavigateUri = MapaManager.getUriLocation(SelectedAddress, SelectedCPostalInfo.NomProvincia, SelectedCPostalInfo.CodigoPostal);
		}

		public void clear()
		{
			// The record is replaced and the four child controls are cleared. SelectedCPostal,
			// SelectedAddress and the address box are left as they are.
			this.vm.CodigoPostalInfoCP = new Zalvovex.Renrerix.Core.Comunes.CodigoPostalInfo();
			ucCodeDescriptionCPostal.clear();
			ucCodeDescriptionPoblacion.clear();
			ucCodeDescriptionProvincia.clear();
			ucCodeDescriptionPais.clear();
		}
		private void ViewModel_OnGetServerError(System.ServiceModel.FaultException faultException)
		{
			// The server fault's message is shown in a modal error box with a single OK button.
			ChWinZalvovexMessageBox mes = new ChWinZalvovexMessageBox("Error", faultException.Message, Util.Constantes.InformMessageType.Error, Util.Constantes.InformMessageButton.OK);
			mes.Show();
		}
	}
}
