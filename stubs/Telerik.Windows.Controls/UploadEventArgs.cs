// Stand-in for the event arguments of Telerik's RadUpload (outside code).
using System.Collections.Generic;
using System.Windows;

namespace Telerik.Windows.Controls
{
    public delegate void FilesSelectedEventHandler(object sender, FilesSelectedEventArgs e);

    public delegate void UploadStartedEventHandler(object sender, UploadStartedEventArgs e);

    public delegate void FilesUploadedEventHandler(object sender, FileUploadedEventArgs e);

    public delegate void FileUploadFailedEventHandler(object sender, FileUploadFailedEventArgs e);

    // The files the user has just chosen.
    public class FilesSelectedEventArgs : RoutedEventArgs
    {
        public FilesSelectedEventArgs(IList<string> selectedFiles)
        {
            SelectedFiles = selectedFiles;
        }

        public IList<string> SelectedFiles { get; private set; }
    }

    // The files about to be sent.
    public class UploadStartedEventArgs : RoutedEventArgs
    {
        public UploadStartedEventArgs(IList<string> selectedFiles)
        {
            SelectedFiles = selectedFiles;
        }

        public IList<string> SelectedFiles { get; private set; }
    }

    // One file about to be sent: the handler adds the fields that travel with it (FileParameters) or cancels it.
    public class FileUploadStartingEventArgs : RoutedEventArgs
    {
        public FileUploadStartingEventArgs(string selectedFile)
        {
            SelectedFile = selectedFile;
            FileParameters = new Dictionary<string, object>();
        }

        public string SelectedFile { get; private set; }

        public Dictionary<string, object> FileParameters { get; private set; }

        public bool Cancel { get; set; }
    }

    // What the upload service answered for one file.
    public class RadUploadHandlerData
    {
        public RadUploadHandlerData(Dictionary<string, object> customData)
        {
            CustomData = customData;
        }

        public Dictionary<string, object> CustomData { get; private set; }
    }

    // One file has been sent; HandlerData holds the service's answer.
    public class FileUploadedEventArgs : RoutedEventArgs
    {
        public FileUploadedEventArgs(string selectedFile, RadUploadHandlerData handlerData)
        {
            SelectedFile = selectedFile;
            HandlerData = handlerData;
        }

        public string SelectedFile { get; private set; }

        public RadUploadHandlerData HandlerData { get; private set; }
    }

    // One file could not be sent, and why.
    public class FileUploadFailedEventArgs : RoutedEventArgs
    {
        public FileUploadFailedEventArgs(string selectedFile, string errorMessage)
        {
            SelectedFile = selectedFile;
            ErrorMessage = errorMessage;
        }

        public string SelectedFile { get; private set; }

        public string ErrorMessage { get; private set; }
    }
}
