/*
 * Describes one grid column through settable properties: its ColumnType, sizes, alignment,
 * read-only and visibility flags, captions, combo items and image settings. Beyond defaults, the
 * only logic is in MaxLength, which rejects negatives, and in Key, which joins three names into
 * one string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Zalvovex.BrickControl.Presentation.GridManager
{
    public class ColumnDefinition
    {
        /// <summary>
        /// Only Name, ParentLayout, Layout, Visible and IsDecimal get explicit values. Everything
        /// else keeps its type default: ColumnType starts as Button, the first member with value 0,
        /// sizes start at 0, and ComboBoxItems and the other strings start as null.
        /// </summary>
        public ColumnDefinition()
        {
            Name = string.Empty;
            ParentLayout = string.Empty;
            Layout = string.Empty;
            Visible = true;
            IsDecimal = false;
        }

        public enum ColumnTypes { Button, CheckBox, Color, ComboBox, ComboBoxAndButton, Date, Decimal, Image, Integer, Password, Text, LargeText, TextAndButton, TextSearch, DecimalAndButton, MultiLine, HorizontalBulletGraph, HyperLink };

        public ColumnTypes ColumnType { get; set; }       
        public int Height { get; set; }
        public int MinHeight { get; set; }
        public int Width { get; set; }
        public int MinWidth { get; set; }
        public int MaxWidth { get; set; }
        public bool IsKeyColumn { get; set; }
        public bool IsAllowFieldFixing { get; set; }

        public string Focused { get; set; }

        public bool AutoSize{ get; set; }

        /// <summary>
        /// Establece la cantidad de decimales que se mostraran.
        /// </summary>
        int precision = 0;
        /// <summary>
        /// Backed by the precision field, which starts at 0; any int is stored unchecked, negatives
        /// included.
        /// </summary>
        public int Presicion
        {
            get { return precision; }
            set { precision = value; }
        }
        
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsStretch { get; set; }

        /// <summary>
        /// A null value fails both comparisons, because lifted comparisons with null are false, so
        /// assigning null leaves the previous value in place. Values of 0 and above are stored, and
        /// a negative value throws a plain Exception.
        /// </summary>
        public int? MaxLength
        {
            get { return maxLength; }
            set
            {
                if (value >= 0)
                    maxLength = value;
                else if (value < 0) throw new Exception("El largo máximo no puede ser negativo");

            }
        }
        
        //La ruta de la imagen es completa y relativa al proyecto UI
        public string ImageSource { get; set; }
        public string ColumnCaption { get; set; }    

        //Titulo dentro de los botones que esten en la columna
        public string CaptionButton { get; set; }  

        public bool IsSummary { get; set; }
        public bool IsDecimal { get; set; }

        //Valores que tendra el combobox
        public ObservableCollection<KeyValuePair<object, object>> ComboBoxItems { get; set; }

        public string Name { get; set; }
        public string Layout { get; set; }
        public string ParentLayout { get; set; }
        
        public string Description { get; set; }
        public string SearchType { get; set; }
        
        public bool Visible { get; set; }

        /// <summary>
        /// Joins Name, ParentLayout and Layout in that order with "|"; with Name "Qty" and the
        /// constructor defaults it yields "Qty||".
        /// </summary>
        public string Key { get { return Name + "|" + ParentLayout + "|" + Layout; } }
        
        /// <summary>
        /// Focused is an unchecked string, and these two constants are the only named values this
        /// class gives for it.
        /// </summary>
        public const string FOCUS_COMBOBOX = "focus_combobox";
        public const string FOCUS_BUTTON = "focus_button";
        public string HyperLinkType{ get; set; }

        private int? maxLength;

        public int ImageHeight { get; set; }
        public int ImageWidth { get; set; }
        public string ImageToolTip { get; set; }
        public bool IsHyperlink { get; set; }

    }
}
