/*
 * Pairs a tab strip with a ZalvovexTransitionControl. addTab appends a header to tabControl and
 * hands the content to the transition, so tab index i and transition item i stay aligned. A
 * selection change shows the matching item and raises OnTabChanged. SetTabError can swap headers
 * for an error icon, and ClearTabErrors restores them from tabHeaders, a parallel list filled in
 * addTab order. With the parameterless constructor there is no transition, so addTab drops the
 * content and a selection change only raises the event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using Zalvovex.BrickControl.Presentation.Util;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    public partial class UcTabTransitionControl : UserControl
    {
        /// <summary>
        /// Null when the control is built with the parameterless constructor; setTransition then
        /// throws.
        /// </summary>
        private ZalvovexTransitionControl _transition;

        /// <summary>
        /// Indexes of the tab left and the tab chosen in the last selection change that was
        /// handled.
        /// </summary>
        private int _oldTab;
        private int _newTab;

        /// <summary>
        /// Holds one TabItem per addTab call, in the same order as tabControl.Items. Tag keeps the
        /// text and Header keeps the original header, so ClearTabErrors can restore position i from
        /// entry i.
        /// </summary>
        List<Object> tabHeaders = new List<object>();

        /// <summary>
        /// Raised after the transition has been told to switch, with the tab control's sender and
        /// selection arguments.
        /// </summary>
        public event EventHandler OnTabChanged;

        public UcTabTransitionControl()
        {
            InitializeComponent();
            _transition = null;
        }
        public UcTabTransitionControl(TransitionEffects transition, TransitionTimes time, Boolean puedeAnimar)
        {
            try
            {
                InitializeComponent();

                _transition = new ZalvovexTransitionControl(transition, time, puedeAnimar);

                // The transition is hosted in grid1, where it shows the content of the selected
                // tab.
                grid1.Children.Add(_transition);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void setTransition(TransitionEffects transition, TransitionTimes time, Boolean puedeAnimar)
        {
            try
            {
                _transition.setTransition(transition, time, puedeAnimar);
            }
            catch (Exception error)
            {
                throw error;
            }
        }
        /// <summary>
        /// An empty image name gives a text header. Otherwise the header is a 20 by 20 icon and the
        /// text moves to the tooltip; for example, image "x.png" loads
        /// "/SolnoRen;Component/Imagenes/Entidades/x.png".
        /// </summary>
        public void addTab(string texto, string image, object content)
        {
            try
            {
                ZalvovexTabItemEntidades tab = new ZalvovexTabItemEntidades();

                if (image != String.Empty)
                {
                    Image img = new Image();
                    img.Source = new BitmapImage(new Uri("/SolnoRen;Component/Imagenes/Entidades/" + image, UriKind.Relative));

                    tab.Header = img;
                    img.Height = img.Width = 20;
                    img.Stretch = Stretch.Uniform;
                    ToolTipService.SetToolTip(tab, texto);
                }
                else
                {
                    tab.Header = texto;
                }

                /// Va a ser usado en caso de que haya errores y quitar las imagenes del header del tabPrincipal;
                tabControl.Items.Add(tab);

                // Stored after Items.Add, so its index in tabHeaders equals the new tab's index.
                // The header object is shared, not copied.
                var borrarDespues = new TabItem();
                borrarDespues.Tag = texto;
                borrarDespues.Header = tab.Header;
                tabHeaders.Add(borrarDespues);
                ///Se agrega este tab ;)///

                if (_transition != null)
                {
                    _transition.addItem(content);
                }
            }
            catch (Exception error)
            {
                throw error;
            }
        }
        /// <summary>
        /// Out-of-range indexes are ignored. Selecting an item raises tabControl_SelectionChanged,
        /// which drives the transition.
        /// </summary>
        public void mostrarTab(int index)
        {
            try
            {
                if (index >= 0 && index < tabControl.Items.Count)
                {
                    (tabControl.Items[index] as TabItem).IsSelected = true;
                }
            }
            catch (Exception error)
            {
                throw error;
            }
        }
        /// <summary>
        /// Enables the tab at index; out-of-range indexes are ignored.
        /// </summary>
        public void prenderTab(int index)
        {
            try
            {
                if (index >= 0 && index < tabControl.Items.Count)
                {
                    (tabControl.Items[index] as TabItem).IsEnabled = true;
                }
            }
            catch (Exception error)
            {
                throw error;
            }
        }
        /// <summary>
        /// Disables the tab at index, which keeps it from being selected; out-of-range indexes are
        /// ignored.
        /// </summary>
        public void apagarTab(int index)
        {
            try
            {
                if (index >= 0 && index < tabControl.Items.Count)
                {
                    (tabControl.Items[index] as TabItem).IsEnabled = false;
                }
            }
            catch (Exception error)
            {
                throw error;
            }
        }
        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The first selection has nothing removed, so it neither moves the transition nor
                // raises OnTabChanged.
                if (e.RemovedItems.Count == 0 || e.AddedItems.Count == 0) return;
                // Moving from tab 0 to tab 2 sets _oldTab to 0 and _newTab to 2, and transition
                // item 2 is shown.
                _newTab = tabControl.Items.IndexOf(e.AddedItems[0] as TabItem);
                _oldTab = tabControl.Items.IndexOf(e.RemovedItems[0] as TabItem);

                if (_newTab != _oldTab && _transition != null)
                {
                    _transition.mostrar(_newTab);
                }

                if (OnTabChanged != null)
                {
                    OnTabChanged(sender, e);
                }
            }
            catch (Exception error)
            {
                throw error;
            }
        }

        /// <summary>
        /// Setea el color y el mensaje en el header del tabcontrol de Usercontrol tabTransition
        /// Para poder visualizar en que tab el usuario no completo todos los datos
        /// </summary>
        /// <param name="index"></param>
        public void SetTabError(int index)
        {
            // The original header stays in tabHeaders for ClearTabErrors. The tooltip is not
            // touched, so an icon tab keeps its text tooltip.
            try
            {
                if (index >= 0 && index < tabControl.Items.Count)
                {
                    var cc = tabControl.Items[index] as TabItem;
                    var img = new Image();
                    img.Source = new BitmapImage(new Uri("/SolnoRen;Component/Imagenes/General/error.png", UriKind.Relative));

                    cc.Header = img;
                    img.Height = img.Width = 20;
                    img.Stretch = Stretch.Uniform;
                }
            }
            catch (Exception error)
            {
                throw error;
            }
        }

        public void SetTabError(int index, string errormessage)
        {
            try
            {
                // Works like the one-argument overload, but the tooltip becomes errormessage.
                if (index >= 0 && index < tabControl.Items.Count)
                {
                    var cc = tabControl.Items[index] as TabItem;
                    var img = new Image();
                    img.Source = new BitmapImage(new Uri("/SolnoRen;Component/Imagenes/General/error.png", UriKind.Relative));

                    cc.Header = img;
                    img.Height = img.Width = 20;
                    img.Stretch = Stretch.Uniform;
                    ToolTipService.SetToolTip(cc, errormessage);
                }
            }
            catch (Exception error)
            {
                throw error;
            }
        }
        /// <summary>
        /// Convierte un color Hexadecimal de el formato #AARRGGBB a Color de SilverLight
        /// </summary>
        /// <param name="hexaColor"></param>
        /// <returns></returns>
        public SolidColorBrush GetColorFromHexa(string hexaColor)
        {
            // Reads four hex byte pairs after the first character, in A, R, G, B order. For
            // example, "#80FF0000" gives alpha 128, red 255, green 0 and blue 0. A string shorter
            // than nine characters makes Substring throw.
            return new SolidColorBrush(Color.FromArgb(
                Convert.ToByte(hexaColor.Substring(1, 2), 16),
                Convert.ToByte(hexaColor.Substring(3, 2), 16),
                Convert.ToByte(hexaColor.Substring(5, 2), 16),
                Convert.ToByte(hexaColor.Substring(7, 2), 16)
                 ));
        }

        /// <summary>
        /// Borra los mensajes de error en los headers de los tabControl de usercontrol TabTransitionControl
        /// </summary>
        public void ClearTabErrors()
        {
            // Restores each header and sets the tooltip to the stored text, so tabs that had a
            // text header also gain a tooltip. This relies on tabHeaders having an entry for every
            // item, at the same index.
            try
            {
                for (int i = 0; i < tabControl.Items.Count; i++)
                {
                    var cc = tabControl.Items[i] as TabItem;
                    cc.Header = (tabHeaders[i] as TabItem).Header;
                    ToolTipService.SetToolTip(cc, (tabHeaders[i] as TabItem).Tag);
                }
            }
            catch (Exception error)
            {
                throw error;
            }
        }
    }
}
