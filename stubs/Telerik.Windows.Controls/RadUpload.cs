// Stand-in for Telerik's RadUpload (outside code): the user chooses files (a file dialog with Filter, or dropping them
// when AllowDrop), files over MaxFileSize or past MaxFileCount are refused, and each file is posted as multipart form
// data to UploadServiceUrl together with the fields FileUploadStarting adds. The service answers each file with
// "key=value&..." pairs, handed on as HandlerData.CustomData. The texts come from LocalizationManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace Telerik.Windows.Controls
{
    public class RadUpload : ContentControl
    {
        private static readonly HttpClient Http = new HttpClient();

        private readonly List<string> selectedFiles = new List<string>();
        private readonly TextBlock caption = new TextBlock { Margin = new Thickness(2) };
        private readonly ListBox fileList = new ListBox { MinHeight = 40, Margin = new Thickness(2) };
        private readonly Button browseButton = new Button { Margin = new Thickness(2), Padding = new Thickness(6, 2, 6, 2) };
        private readonly Button uploadButton = new Button { Margin = new Thickness(2), Padding = new Thickness(6, 2, 6, 2) };
        private readonly Button cancelButton = new Button { Margin = new Thickness(2), Padding = new Thickness(6, 2, 6, 2) };
        private CancellationTokenSource uploading;
        private bool uploadFailed;

        public RadUpload()
        {
            Filter = string.Empty;
            browseButton.Click += (s, e) => Browse();
            uploadButton.Click += (s, e) => StartUpload();
            cancelButton.Click += (s, e) => CancelUpload();

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(browseButton);
            buttons.Children.Add(uploadButton);
            buttons.Children.Add(cancelButton);
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(caption, Dock.Top);
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(caption);
            panel.Children.Add(buttons);
            panel.Children.Add(fileList);
            Content = panel;

            Loaded += (s, e) => RefreshTexts();
            RefreshTexts();
        }

        public string UploadServiceUrl { get; set; }

        // "Description|*.ext;*.ext2|..." as in a file dialog.
        public string Filter { get; set; }

        public long MaxFileSize { get; set; }

        // 0 allows any number of files.
        public int MaxFileCount { get; set; }

        public bool IsAutomaticUpload { get; set; }

        public bool OverwriteExistingFiles { get; set; }

        // Dropped files are kept only when their extension is in Filter.
        public bool IsDropFilterEnabled { get; set; }

        public event FilesSelectedEventHandler FilesSelected;

        public event UploadStartedEventHandler UploadStarted;

        public event EventHandler<FileUploadStartingEventArgs> FileUploadStarting;

        public event FilesUploadedEventHandler FileUploaded;

        public event FileUploadFailedEventHandler FileUploadFailed;

        public event RoutedEventHandler UploadFinished;

        public event RoutedEventHandler UploadCanceled;

        // Stops the upload under way and forgets the chosen files.
        public void CancelUpload()
        {
            bool wasUploading = uploading != null;
            if (uploading != null)
            {
                uploading.Cancel();
            }
            selectedFiles.Clear();
            RefreshTexts();
            if (wasUploading)
            {
                RoutedEventHandler handler = UploadCanceled;
                if (handler != null)
                {
                    handler(this, new RoutedEventArgs());
                }
            }
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effects = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
            e.Handled = true;
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files != null)
            {
                AddFiles(IsDropFilterEnabled ? files.Where(MatchesFilter) : files);
            }
            e.Handled = true;
        }

        private void Browse()
        {
            OpenFileDialog dialog = new OpenFileDialog { Filter = Filter ?? string.Empty, Multiselect = MaxFileCount != 1 };
            if (dialog.ShowDialog() == true)
            {
                AddFiles(dialog.FileNames);
            }
        }

        private void AddFiles(IEnumerable<string> files)
        {
            List<string> added = new List<string>();
            foreach (string file in files)
            {
                if (MaxFileCount > 0 && selectedFiles.Count >= MaxFileCount)
                {
                    break;
                }
                if (MaxFileSize > 0 && new FileInfo(file).Length > MaxFileSize)
                {
                    RaiseFailed(file, "The file " + Path.GetFileName(file) + " is larger than " + MaxFileSize + " bytes.");
                    continue;
                }
                selectedFiles.Add(file);
                added.Add(file);
            }
            RefreshTexts();
            if (added.Count == 0)
            {
                return;
            }

            FilesSelectedEventHandler selected = FilesSelected;
            if (selected != null)
            {
                selected(this, new FilesSelectedEventArgs(added));
            }
            if (IsAutomaticUpload)
            {
                StartUpload();
            }
        }

        private async void StartUpload()
        {
            if (uploading != null || selectedFiles.Count == 0)
            {
                return;
            }
            List<string> files = selectedFiles.ToList();
            CancellationTokenSource cancel = new CancellationTokenSource();
            uploading = cancel;
            uploadFailed = false;
            RefreshTexts();

            UploadStartedEventHandler started = UploadStarted;
            if (started != null)
            {
                started(this, new UploadStartedEventArgs(files));
            }

            try
            {
                foreach (string file in files)
                {
                    if (cancel.IsCancellationRequested)
                    {
                        return;
                    }
                    await UploadFile(file, cancel.Token);
                }
                // a failed file ends the upload as failed (FileUploadFailed told it): the files stay chosen
                if (!cancel.IsCancellationRequested && !uploadFailed)
                {
                    selectedFiles.Clear();
                    RoutedEventHandler finished = UploadFinished;
                    if (finished != null)
                    {
                        finished(this, new RoutedEventArgs());
                    }
                }
            }
            finally
            {
                uploading = null;
                RefreshTexts();
            }
        }

        private async Task UploadFile(string file, CancellationToken cancel)
        {
            FileUploadStartingEventArgs starting = new FileUploadStartingEventArgs(file);
            EventHandler<FileUploadStartingEventArgs> startingHandler = FileUploadStarting;
            if (startingHandler != null)
            {
                startingHandler(this, starting);
            }
            if (starting.Cancel)
            {
                return;
            }
            if (string.IsNullOrEmpty(UploadServiceUrl))
            {
                RaiseFailed(file, "No upload service address is set.");
                return;
            }

            try
            {
                using (MultipartFormDataContent form = new MultipartFormDataContent())
                using (FileStream stream = File.OpenRead(file))
                {
                    foreach (KeyValuePair<string, object> parameter in starting.FileParameters)
                    {
                        form.Add(new StringContent(Convert.ToString(parameter.Value) ?? string.Empty), parameter.Key);
                    }
                    form.Add(new StringContent(OverwriteExistingFiles.ToString()), "OverwriteExistingFiles");
                    form.Add(new StreamContent(stream), "file", Path.GetFileName(file));

                    using (HttpResponseMessage response = await Http.PostAsync(UploadServiceUrl, form, cancel))
                    {
                        string answer = await response.Content.ReadAsStringAsync(cancel);
                        if (!response.IsSuccessStatusCode)
                        {
                            RaiseFailed(file, (int)response.StatusCode + " " + response.ReasonPhrase + (answer.Length > 0 ? ": " + answer : string.Empty));
                            return;
                        }
                        FilesUploadedEventHandler uploaded = FileUploaded;
                        if (uploaded != null)
                        {
                            uploaded(this, new FileUploadedEventArgs(file, new RadUploadHandlerData(ParseAnswer(answer))));
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException)
            {
                RaiseFailed(file, ex.Message);
            }
        }

        // "key=value&key2=value2" into its pairs.
        internal static Dictionary<string, object> ParseAnswer(string answer)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            foreach (string pair in (answer ?? string.Empty).Trim().Split('&'))
            {
                int equals = pair.IndexOf('=');
                if (equals > 0)
                {
                    data[WebUtility.UrlDecode(pair.Substring(0, equals))] = WebUtility.UrlDecode(pair.Substring(equals + 1));
                }
            }
            return data;
        }

        private bool MatchesFilter(string file)
        {
            string[] parts = (Filter ?? string.Empty).Split('|');
            if (parts.Length < 2)
            {
                return true;
            }
            string extension = Path.GetExtension(file);
            for (int i = 1; i < parts.Length; i += 2)
            {
                foreach (string pattern in parts[i].Split(';'))
                {
                    string p = pattern.Trim();
                    if (p == "*.*" || p == "*" || string.Equals(Path.GetExtension(p), extension, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void RaiseFailed(string file, string message)
        {
            uploadFailed = true;
            FileUploadFailedEventHandler failed = FileUploadFailed;
            if (failed != null)
            {
                failed(this, new FileUploadFailedEventArgs(file, message));
            }
        }

        private void RefreshTexts()
        {
            caption.Text = LocalizationManager.GetString(selectedFiles.Count > 0 ? "UploadCaptionSelected" : "UploadCaptionSelect");
            browseButton.Content = LocalizationManager.GetString(selectedFiles.Count > 0 ? "UploadBrowseAppend" : "UploadBrowse");
            uploadButton.Content = LocalizationManager.GetString("UploadUpload");
            cancelButton.Content = LocalizationManager.GetString("UploadCancel");
            uploadButton.Visibility = IsAutomaticUpload ? Visibility.Collapsed : Visibility.Visible;
            uploadButton.IsEnabled = uploading == null && selectedFiles.Count > 0;
            browseButton.IsEnabled = uploading == null;
            fileList.ItemsSource = selectedFiles.Select(Path.GetFileName).ToList();
        }
    }
}
