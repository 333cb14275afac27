/*
 * Supplies translated texts for the Telerik upload control. Seven upload resource keys are mapped
 * to Spanish source strings passed through Utility.Translator, and any other key falls back to the
 * base LocalizationManager lookup.
 */
using System.Windows; 
using System.Windows.Controls; 
using System.Windows.Ink; 
using System.Windows.Media.Animation; 
using Telerik.Windows.Controls;

namespace Zalvovex.BrickControl.Silverlight.UserControls


{
    /// <summary>
    /// esta clase es para tener los textos del rad upload traducidos.
    /// </summary>
    public class RadUploadLocalizationManager : LocalizationManager


{


        /// <summary>
        /// Telerik calls this for each text it needs. The key must match exactly, because a C#
        /// string switch compares case-sensitively.
        /// </summary>
        public override string GetStringOverride(string key)


        {


            switch (key)


            {


                case "UploadCaptionSelect":


                    return Utility.Translator.Translate("Seleccionar archivos para subir");


                case "UploadCancel":


                    return Utility.Translator.Translate("Cancelar");


                case "UploadUpload":


                    return Utility.Translator.Translate("Subir");


                case "UploadBrowse":


                    return Utility.Translator.Translate("Buscar ficheros");


                case "UploadBrowseAppend":


                    return Utility.Translator.Translate("Añadir más archivos");


                case "UploadCaptionSelected":


                    return Utility.Translator.Translate("Archivos seleccionados");


                case "UploadPause":


                    return Utility.Translator.Translate("Pausa");


                // Keys not listed here keep the base manager's text, so they still get a value.
                default:


                    return base.GetStringOverride(key);


            }


        }


    }


}
