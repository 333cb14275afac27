/*
 * Supplies translated captions for the Telerik upload control by overriding GetStringOverride; six
 * known keys map to Spanish source strings that are passed through Utility.Translator.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using Zalvovex.BrickControl.Auxiliares;
using Utility;


namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.ImportarExportar
{
    public class RadUploadLocalizationManager : Telerik.Windows.Controls.LocalizationManager
    {
        public override string GetStringOverride(string key)
        {
            switch (key)
            {
                // Keys must match the control's resource keys exactly, because the switch compares
                // them case-sensitively.
                case "UploadCaptionSelect":
                    return Utility.Translator.Translate("Seleccionar archivos para subir");
                case "UploadCancel":
                    return Utility.Translator.Translate("Cancelar");
                case "UploadUpload":
                    return Utility.Translator.Translate("Importar");
                case "UploadBrowse":
                    return Utility.Translator.Translate("Buscar");
                case "UploadBrowseAppend":
                    return Utility.Translator.Translate("Añadir más archivos");
                case "UploadCaptionSelected":
                    return Utility.Translator.Translate("Archivos seleccionados");

                // Any key not listed here keeps the Telerik default text, so a new upload caption
                // shows untranslated until a case is added.
                default:
                    return base.GetStringOverride(key);
            }
        }
    }
}
