// Stand-in for Telerik's LocalizationManager (outside code): the texts Telerik controls show; the program sets Manager
// to its own subclass, whose GetStringOverride translates the keys it knows and leaves the rest to these defaults.
using System.Collections.Generic;

namespace Telerik.Windows.Controls
{
    public class LocalizationManager
    {
        private static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>
        {
            { "UploadCaptionSelect", "Select files to upload" },
            { "UploadCaptionSelected", "Selected files" },
            { "UploadBrowse", "Browse" },
            { "UploadBrowseAppend", "Add more files" },
            { "UploadUpload", "Upload" },
            { "UploadCancel", "Cancel" },
        };

        private static LocalizationManager manager = new LocalizationManager();

        public static LocalizationManager Manager
        {
            get { return manager; }
            set { manager = value ?? new LocalizationManager(); }
        }

        public virtual string GetStringOverride(string key)
        {
            string text;
            return key != null && Defaults.TryGetValue(key, out text) ? text : key;
        }

        // The text for a key through the current manager.
        public static string GetString(string key)
        {
            return Manager.GetStringOverride(key);
        }
    }
}
