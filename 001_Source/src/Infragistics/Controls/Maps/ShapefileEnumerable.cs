using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Windows;

namespace Infragistics.Controls.Maps
{
    /// <summary>
    /// An enumeraable of shapes provided by an ESRI shapefile.
    /// </summary>
    public class ShapefileEnumerable : ObservableCollection<object>
    {
        /// <summary>
        /// Gets and sets the source of the enumerable as a wildcard spec. 
        /// Set to "http://host.example/folder/mydata" to source 
        /// both "mydata.shp" and "mydata.dbf".
        /// </summary>
        public string Source
        {
            get { return this.source; }
            set
            {
                this.source = value;
                // Rows from the previous source are dropped, and any half-finished pair of readers
                // is discarded.
                Clear();

                this.shpReader = null;
                this.dbfReader = null;

                if (this.shpClient != null)
                {
                    // The old client is unhooked so a late completion from the previous source
                    // cannot add rows.
                    this.shpClient.OpenReadCompleted -= OpenReadCompleted;
                }
                this.shpClient = new WebClient();
                this.shpClient.OpenReadCompleted += OpenReadCompleted;
                // The extensions are appended to Source as given: "data/world" requests
                // "data/world.shp" and "data/world.dbf". Relative and absolute forms are both
                // accepted.
                this.shpClient.OpenReadAsync(new Uri(Source + ".shp", UriKind.RelativeOrAbsolute));

                if (this.dbfClient != null)
                {
                    this.dbfClient.OpenReadCompleted -= OpenReadCompleted;
                }
                this.dbfClient = new WebClient();
                this.dbfClient.OpenReadCompleted += OpenReadCompleted;
                this.dbfClient.OpenReadAsync(new Uri(Source + ".dbf", UriKind.RelativeOrAbsolute));
            }
        }

        /// <summary>
        /// Source of shapes as a wildcard, leave of extension ".shp" or ".dbf".
        /// </summary>
        private string source;

        /// <summary>
        /// Handler for asynchronous reading of shapefiles.
        /// </summary>
        /// <param name="sender">WebClient that is the sender.</param>
        /// <param name="e">OpenReadCompletedEventArgs.</param>
        private void OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            WebClient client = sender as WebClient;
            if (e.Error != null)
            {
                // On an error from either download, any reader already open is closed and dropped.
                if (this.shpReader != null)
                {
                    this.shpReader.Close();
                    this.shpReader = null;
                    this.shpClient = null;
                }
                if (this.dbfReader != null)
                {
                    this.dbfReader.Close();
                    this.dbfReader = null;
                    this.dbfClient = null;
                }
                return;
            }
            // The two downloads complete in either order. Each completion fills its own reader,
            // and rows are read only once both exist.
            if (client == this.shpClient)
            {
                this.shpReader = new BinaryReader(e.Result);
            }
            if (client == this.dbfClient)
            {
                this.dbfReader = new BinaryReader(e.Result);
            }
            if (this.shpReader != null && this.dbfReader != null)
            {
                ShapeFileUtil.Header header = ShapeFileUtil.ReadHeader(this.shpReader, this.dbfReader);
                // Every shape record until the end of the shp stream is read. Each Add raises a
                // collection change.
                while (this.shpReader.BaseStream.Position < this.shpReader.BaseStream.Length)
                {
                    ShapefileRow row = ShapeFileUtil.ReadShape(header, this.shpReader, this.dbfReader);
                    Add(row);
                }
                // Closing each reader also closes the downloaded stream under it. The clients are
                // dropped once both files are consumed.
                this.shpReader.Close();
                this.shpReader = null;
                this.shpClient = null;
                this.dbfReader.Close();
                this.dbfReader = null;
                this.dbfClient = null;
            }
        }

        /// <summary>
        /// Site of shp file source data.
        /// </summary>
        private WebClient shpClient;
        /// <summary>
        /// Binary reader providing incoming shp data.
        /// </summary>
        private BinaryReader shpReader;

        /// <summary>
        /// Site of dbf file source data.
        /// </summary>
        private WebClient dbfClient;
        /// <summary>
        /// Binary reader providing incoming dbf data.
        /// </summary>
        private BinaryReader dbfReader;
    }
}
