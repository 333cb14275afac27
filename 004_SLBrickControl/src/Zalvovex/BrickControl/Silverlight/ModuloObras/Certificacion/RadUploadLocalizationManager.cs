/*
 * Replaces captions on Telerik's upload control with translated texts. GetStringOverride maps six
 * known keys to strings run through the Translator and passes every other key to the base
 * LocalizationManager.
 */
using Telerik.Windows.Controls;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    public class RadUploadLocalizationManager : LocalizationManager
    {
        public override string GetStringOverride(string key)
        {
            // Keys are compared exactly and are case-sensitive; each case returns at once.
            switch (key)
            {
                case "UploadCaptionSelect":
                    return Utility.Translator.Translate("Seleccionar archivos para subir");
                
                case "UploadCancel":
                    return Utility.Translator.Translate("Cancelar");
                
                case "UploadUpload":
                    return Utility.Translator.Translate("Importar");
                
                case "UploadBrowse":
                    return Utility.Translator.Translate("Buscar ficheros");
                
                case "UploadBrowseAppend":
                    return Utility.Translator.Translate("Añadir más archivos");

                case "UploadCaptionSelected":
                    return Utility.Translator.Translate("Archivos seleccionados");
                
                default:
                    // Keys not listed here keep whatever text the base manager provides.
                    return base.GetStringOverride(key);
            }
        }
    }
}
