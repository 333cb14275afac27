/*
 * Imports map geometry from a .shp stream and per-shape attributes from a .dbf stream. Both
 * streams are taken from application resources when Uri starts with "/", or are otherwise opened
 * through WebClient downloads. ImportAsync resets the shared readers and flags and starts loading.
 * The completion handlers store their streams and set their flags, and the .shp handler calls
 * Import once the .dbf flag is already set. Import projects each shape into map coordinates,
 * builds elements carrying the mapped attributes, and replaces the layer's elements. It raises
 * Start, Progress and End on the layer, then closes the readers and clears the flags.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Resources;
using System.Collections.Generic;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Represents a reader that can import geography data from shape files.
	/// </summary>
	public class ShapeFileReader : Reader
	{
		/// <summary>
		/// Identifies the <see cref="Uri"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UriProperty = DependencyProperty.Register("Uri", typeof(string), typeof(ShapeFileReader), null);

		/// <summary>
		/// The clients are kept in fields so that a later ImportAsync call can detach its handlers
		/// from the previous clients.
		/// </summary>
		private WebClient shpClient = null;
		private BinaryReader shpReader = null;
		private WebClient dbfClient = null;
		private BinaryReader dbfReader = null;

		/// <summary>
		/// Each flag is set by its completion handler, and both are cleared at the start of
		/// ImportAsync and at the end of Import.
		/// </summary>
		private bool isDBFReadCompleted = false;
		private bool isSHPReadCompleted = false;

		/// <summary>
		/// Gets or sets the path string of the shape files. For example : "/poly" means it'll try to open 
		/// the "poly.shp" file and the "poly.dbf" file.
		/// </summary>
		public string Uri
		{
			get { return (string)GetValue(UriProperty); }
			set { SetValue(UriProperty, value); }
		}

		/// <summary>
		/// Starts reading shape files.
		/// </summary>
		/// <param name="layer">The layer to be imported with the contents of the shape files.</param>
		public override void ImportAsync(MapLayer layer)
		{
			// Layer is assigned before the null check, so a null argument also clears the previous
			// layer.
			Layer = layer;

			// reset the readers
			shpReader = null;
			dbfReader = null;
			isSHPReadCompleted = false;
			isDBFReadCompleted = false;

			if (Layer == null)
				return;

			if (Layer.Map == null)
			{
				layer.OnImported(new MapLayerImportEventArgs(MapLayerImportAction.Error, new NullReferenceException("Layer's Map property should not be null.")));
				return;
			}

			// Detaching handlers keeps a late completion from an earlier call from triggering
			// Import for this one.
			if (shpClient != null)
				shpClient.OpenReadCompleted -= OpenReadShpCompleted;

			if (dbfClient != null)
				dbfClient.OpenReadCompleted -= OpenReadDbfCompleted;

			if (Uri != null && Uri.StartsWith("/"))
			{
				// The leading slash is dropped, so "/poly" looks up the relative resources
				// "poly.shp" and "poly.dbf".
				string uri = Uri.Substring(1, Uri.Length - 1);
				Uri uriShp = new Uri(uri + ".shp", UriKind.Relative);
				StreamResourceInfo shpResourceInfo = Application.GetResourceStream(uriShp);
				if (shpResourceInfo != null && shpResourceInfo.Stream != null)
					shpReader = new BinaryReader(shpResourceInfo.Stream);

				Uri uriDbf = new Uri(uri + ".dbf", UriKind.Relative);
				StreamResourceInfo dbfResourceInfo = Application.GetResourceStream(uriDbf);
				if (dbfResourceInfo != null && dbfResourceInfo.Stream != null)
					dbfReader = new BinaryReader(dbfResourceInfo.Stream);
			}

			// The .dbf file is downloaded only when no resource stream was found for it.
			if (dbfReader == null)
			{
				dbfClient = new WebClient();
				dbfClient.OpenReadCompleted += OpenReadDbfCompleted;
				dbfClient.OpenReadAsync(new System.Uri(Uri + ".dbf", UriKind.RelativeOrAbsolute));
			}

			if (shpReader == null)
			{
				shpClient = new WebClient();
				shpClient.OpenReadCompleted += OpenReadShpCompleted;
				shpClient.OpenReadAsync(new System.Uri(Uri + ".shp", UriKind.Absolute));
			}
			else
			{
				// A .shp resource stream lets the import run synchronously inside this call.
				Import();
			}
		}

		private void OpenReadShpCompleted(object sender, OpenReadCompletedEventArgs e)
		{
			// On a .shp download error, any open readers are closed and Error is reported; the
			// flag stays unset, so Import does not run from this handler.
			if (e.Error != null)
			{
				if (shpReader != null)
				{
					shpReader.Close();
					shpReader = null;
					shpClient = null;
				}

				if (dbfReader != null)
				{
					dbfReader.Close();
					dbfReader = null;
					dbfClient = null;
				}

				Layer.OnImported(new MapLayerImportEventArgs(MapLayerImportAction.Error, e.Error));
				return;
			}

			shpReader = new BinaryReader(e.Result);
			isSHPReadCompleted = true;
			if (isDBFReadCompleted)
				Import();
		}

		private void OpenReadDbfCompleted(object sender, OpenReadCompletedEventArgs e)
		{
			// A failed .dbf download still sets the flag, so the import continues without an
			// attribute reader.
			if (e.Error == null)
				dbfReader = new BinaryReader(e.Result);
			isDBFReadCompleted = true;

			if (isSHPReadCompleted)
				Import();

		}

		private void Import()
		{
			// The using block disposes the .shp reader when reading ends.
			using (BinaryReader dataReader = this.shpReader)
			{
				BinaryReader reader = this.shpReader;
				// Position and Length are read in the loop below, so a non-seekable download is
				// first copied into a MemoryStream in 512-byte chunks.
				if (!this.shpReader.BaseStream.CanSeek)
				{
					MemoryStream stream = new MemoryStream();
					byte[] buffer = new byte[512];
					int numBytesRead = 1;
					while (numBytesRead > 0)
					{
						numBytesRead = this.shpReader.Read(buffer, 0, buffer.Length);
						stream.Write(buffer, 0, numBytesRead);
					}
					stream.Seek(0, SeekOrigin.Begin);
					reader = new BinaryReader(stream);
				}

				Layer.OnImported(new MapLayerImportEventArgs(MapLayerImportAction.Start));

				CoordinateSystem coordinateSystem = this.CoordinateSystem;
				Projection projection = Layer.Map.MapProjection;

				MapElementCollection collection = new MapElementCollection();
				ShapeFileUtil.Header header = ShapeFileUtil.ReadHeader(reader, this.dbfReader);

				// The layer's world rectangle comes from the header bounds, projected the same way
				// as every shape.
				Layer.WorldRect = ProjectToMap(header.Bounds, projection, coordinateSystem);

				double value = 0;
				long position = reader.BaseStream.Position;
				long length = reader.BaseStream.Length;
				// Each ReadShape call advances the stream, and position is refreshed after every
				// element that is added.
				while (position < length)
				{
					ShapefileRow row = ShapeFileUtil.ReadShape(header, reader, this.dbfReader);

					MapElement element = null;

					// Row types other than Point, PolyLine and Polygon leave element null and add
					// nothing.
					switch (row.Type)
					{
						case ShapefileRow.RowType.Point:
							{
								element = new SymbolElement() { SymbolOrigin = ProjectToMap(row.Origin, projection, coordinateSystem) };
								break;
							}

						case ShapefileRow.RowType.PolyLine:
							for (int i = 0; i < row.PointCollections.Count; i++)
							{
								MapPolyline item = row.PointCollections[i];
								for (int j = 0; j < item.Count; j++)
								{
									item[j] = ProjectToMap(item[j], projection, coordinateSystem);
								}
							}

							row.Bounds = ProjectToMap(row.Bounds, projection, coordinateSystem);

							element = new PathElement() { Polylines = row.PointCollections, WorldRect = row.Bounds };
							break;

						case ShapefileRow.RowType.Polygon:
							for (int i = 0; i < row.PointCollections.Count; i++)
							{
								MapPolyline item = row.PointCollections[i];
								for (int j = 0; j < item.Count; j++)
								{
									item[j] = ProjectToMap(item[j], projection, coordinateSystem);
								}
							}

							row.Bounds = ProjectToMap(row.Bounds, projection, coordinateSystem);

							element = new SurfaceElement() { Polylines = row.PointCollections, WorldRect = row.Bounds };
							break;
					}

					if (element != null)
					{
						foreach (KeyValuePair<string, object> pair in row.Attributes)
						{
							// Without a DataMapping, each attribute key is used as the property
							// name. With one, a key may set several internal names, and keys with
							// no mapping are dropped.
							if (DataMapping == null || DataMapping.Count == 0)
							{
								element.SetProperty(pair.Key, pair.Value);
							}
							else
							{
								IEnumerable<string> internalMemberNames = DataMapping.GetInternalNames(pair.Key);
								if (internalMemberNames != null)
								{
									foreach (string name in internalMemberNames)
										element.SetProperty(name, pair.Value);
								}
							}
						}

						collection.Add(element);

						position = reader.BaseStream.Position;
						length = reader.BaseStream.Length;

						// Progress is raised only when the whole percentage changes; for example,
						// position 1530 of length 10000 gives 15, and nothing more is raised until
						// 16.
						if (Math.Floor(100d * position / length) != value)
						{
							value = Math.Floor(100d * position / length);

							Layer.OnImported(new MapLayerImportEventArgs(MapLayerImportAction.Progress, value));
						}
					}
				}

				// The layer receives the finished collection in a single assignment.
				Layer.Elements = collection;

				// Only the MemoryStream copy needs closing here, because the using block closes
				// the original reader.
				if (!this.shpReader.BaseStream.CanSeek)
				{
					reader.Close();
				}
			}

			shpClient = null;
			if (dbfReader != null)
			{
				dbfReader.Close();
				dbfReader = null;
				dbfClient = null;
			}

			// Clearing the flags here prepares for the next ImportAsync call before End is raised.
			isSHPReadCompleted = false;
			isDBFReadCompleted = false;
			Layer.OnImported(new MapLayerImportEventArgs(MapLayerImportAction.End));
		}
	}
}
