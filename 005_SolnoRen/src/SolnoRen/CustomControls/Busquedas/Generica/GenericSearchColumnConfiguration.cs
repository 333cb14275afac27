namespace SolnoRen.CustomControls.Busquedas.Generica

{
    // Classes
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Core.Seguridad;
    



    /// <summary>
    /// Plain holder for one column of a generic search grid: its title, bound property name,
    /// display type and width.
    /// </summary>
    public class GenericSearchColumnConfiguration
    {
        #region Private Members

        /// <summary>
        /// Titulo de la columna
        /// </summary>
        private string _TituloColumna;
        /// <summary>
        /// Nombre de la propiedad de la columna
        /// </summary>
        private string _NombrePropiedadColumna;
        /// <summary>
        /// Tipo de la columna
        /// </summary>
        private TipoColumna _TipoColumna;
        /// <summary>
        /// Ancho de la columna
        /// </summary>
         private int _AnchoColumna;
      
        #endregion


        #region Tipos de columna
        /// <summary>
        /// Listado de tipos de columnas
        /// </summary>
        public enum TipoColumna
        {
            /// <summary>
            /// Column is 0, so a TipoColumna that is never assigned reads as a plain column.
            /// </summary>
            Column = 0,
            Check,
            Date,
            Decimal,
            Numeric,
            Image
           
        }
        #endregion


        #region Public Properties

        /// <summary>
        /// Titulo de la columna
        /// </summary>
        public string pTituloColumna
        {
            get { return _TituloColumna; }
            set { this._TituloColumna = value; }

        }

        /// <summary>
        /// Nombre de la propiedad que mostrara la columna
        /// </summary>
        public string pNombrePropiedadColumna
        {
            get { return _NombrePropiedadColumna; }
            set { this._NombrePropiedadColumna = value; }

        }

        /// <summary>
        /// Tipo de la columna
        /// </summary>
        public TipoColumna pTipoColumna
        {
            get { return _TipoColumna; }
            set { this._TipoColumna = value; }

        }

        /// <summary>
        /// Ancho de la columna
        /// </summary>
        public int pAnchoColumna
        {
            get { return _AnchoColumna; }
            set { this._AnchoColumna = value; }

        }

        #endregion


        #region Constructors

        /// <summary>
        /// Values are stored as given with no checks, so a null title or property name and a zero
        /// or negative width are kept.
        /// </summary>
        public GenericSearchColumnConfiguration(string tituloColumna, string nombrePropiedadColumna,TipoColumna tipoColumna,int anchoColumna)
        {

            pTituloColumna = tituloColumna;
            pNombrePropiedadColumna = nombrePropiedadColumna;
            pTipoColumna = tipoColumna;
            pAnchoColumna = anchoColumna;

        }



         #endregion

    }
}
