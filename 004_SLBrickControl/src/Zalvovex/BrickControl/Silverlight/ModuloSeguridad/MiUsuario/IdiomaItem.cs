/*
 * Holds one entry of the language picker: a language code, its display text and an optional flag
 * image address.
 */
using System;

namespace Zalvovex.BrickControl.Silverlight.ModuloSeguridad.MiUsuario
{
    #region auxiliares de los datos
    public class IdiomaItem
    {

        string _codigo;
        string _descripcion;
        Uri _flag;


        public string Codigo
        {
            get { return _codigo; }
            set { _codigo = value; }
        }
        public string Descripcion
        {
            get { return _descripcion; }
            set { _descripcion = value; }
        }
        public Uri Flag
        {
            get { return _flag; }
            set { _flag = value; }
        }

        /// <summary>
        /// Flag is not set here and stays null until assigned.
        /// </summary>
        public IdiomaItem(String codigo, String descripcion)
        {
            Codigo = codigo;
            Descripcion = descripcion;
        }
    }
    #endregion
}
