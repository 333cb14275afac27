/*
 * Turns rows of a data source into map elements for a MapLayer. Each row supplies one spatial text
 * value, found through the "data" mapping, and may supply other mapped values. The text is
 * lowercased and cut into parenthesised coordinate lists, which become bubble symbols, surfaces or
 * paths. While points are parsed, the xMin/xMax/yMin/yMax fields collect their extent; the extent
 * is then projected into the layer's WorldRect. After that, every element's geometry is projected
 * in place. When the source raises collection-change events, the layer is rebuilt or added to.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;

namespace Infragistics.Controls.Maps
{
    /// <summary>
    /// Represents a shape reader that imports map shapes from a data source.
    /// </summary>
    public class SqlShapeReader : Reader
    {
        /// <summary>
        /// Identifies the <see cref="SqlShapeReader.DataSource"/> dependency property.        
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(IEnumerable), typeof(SqlShapeReader), new PropertyMetadata(null, OnDataSourceChanged));

        /// <summary>
        /// Gets or sets the data source for SqlShapeReader.
        /// </summary>
        /// <value>The IEnumerable source.</value>
        public IEnumerable DataSource
        {
            get
            {
                return (IEnumerable)GetValue(SqlShapeReader.DataSourceProperty);
            }
            set
            {
                SetValue(SqlShapeReader.DataSourceProperty, value);
            }
        }

        /// <summary>
        /// Moves the CollectionChanged handler from the old source to the new one, so only the
        /// current source drives updates. Assigning a source does not import by itself; Import runs
        /// only through ImportAsync.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SqlShapeReader source = (SqlShapeReader)d;
            if (e.OldValue != null && e.OldValue is INotifyCollectionChanged)
                (e.OldValue as INotifyCollectionChanged).CollectionChanged -= source.DataSource_CollectionChanged;
            if (e.NewValue != null && e.NewValue is INotifyCollectionChanged)
                (e.NewValue as INotifyCollectionChanged).CollectionChanged += source.DataSource_CollectionChanged;
        }

        private void DataSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any removal, replacement or reset rebuilds the whole element set from DataSource and
            // replaces Layer.Elements. A pure add converts only e.NewItems and appends them.
            if (e.OldItems != null || e.Action == NotifyCollectionChangedAction.Reset)
            {
                MapElementCollection copy = GetMapElementsFromDataSource(this.DataSource);
                if (copy != null)
                {
                    Layer.Elements = copy;
                }
            }
            else if (e.NewItems != null)
            {
                MapElementCollection copy = GetMapElementsFromDataSource(e.NewItems);
                if (copy != null)
                {
                    foreach (MapElement element in copy)
                    {
                        Layer.Elements.Add(element);
                    }
                }
            }
        }

        /// <summary>
        /// Imports spatial data from a data source and initializes a <see cref="MapLayer"/>.
        /// </summary>
        /// <param name="layer">The <see cref="MapLayer"/> to initialize.</param>
        public override void ImportAsync(MapLayer layer)
        {
            // Despite the name, the import runs synchronously on the caller's thread, and Layer
            // must be set before Import reads Layer.Map.
            Layer = layer;
            Import();
        }

        /// <summary>
        /// Running extent of every raw point read by SplitPoints. The values start inverted, so
        /// "max &lt; min" means no point was read. Nothing in this class resets them, so the extent
        /// only widens across later imports and collection changes.
        /// </summary>
        double xMin = double.MaxValue;
        double xMax = double.MinValue;
        double yMin = double.MaxValue;
        double yMax = double.MinValue;

        /// <summary>
        /// Projected extent of all points. Elements whose first projected point is (0,0) fall back
        /// to it.
        /// </summary>
        private Rect WorldBounds { get; set; }
	
	    /// <summary>
	    /// A row may be a Dictionary&lt;string,string&gt;, read by key, or any object, read through
	    /// a public instance property. Either way, a missing key or a null value throws the mapping
	    /// exception.
	    /// </summary>
	    private IEnumerable<MapElement> ConvertDataSourceRowToMapElements(object currentRow, string dataColumnName)
        {
            Dictionary<string, string> dataSourceRow = currentRow as Dictionary<string, string>;
            string spatialData;
            if (dataSourceRow != null)
            {
                if (!dataSourceRow.ContainsKey(dataColumnName))
                    throw new Exception(SR.GetString("SqlReader_InvalidDataMapping"));
                // Lowercasing lets the keyword prefix checks below match "POLYGON" and "polygon"
                // alike.
                spatialData = dataSourceRow[dataColumnName].ToLower();
            }
            else
            {
                object spatialObject = currentRow.GetType().GetProperty(dataColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty).GetValue(currentRow, null);
                if (spatialObject == null)
                    throw new Exception(SR.GetString("SqlReader_InvalidDataMapping"));
                spatialData = spatialObject.ToString().ToLower();
            }
            List<string> shapeList = ParseStringShape(spatialData);
            List<MapElement> elementList = new List<MapElement>();
            MapElement currentElement = null;
            // The "point" test can't catch "polygon", because the fifth character differs. Text
            // with no known prefix yields an empty list, and SplitPoints is never called for it.
            if (spatialData.StartsWith("point") || spatialData.StartsWith("multipoint"))
            {
                foreach (string shape in shapeList)
                {
                    List<Point> pointList = SplitPoints(shape);
                    foreach (Point point in pointList)
                    {
                        // Each coordinate becomes its own bubble symbol, so "multipoint(1 2, 3 4)"
                        // gives two elements, each sharing the row's attributes.
                        currentElement = new SymbolElement { SymbolSize = 1.0, SymbolType = MapSymbolType.Bubble };
                        currentElement.SymbolOrigin = point;
                        SetMapElementAttributes(currentElement, currentRow);
                        elementList.Add(currentElement);
                    }
                    
                }
            }
            else if (spatialData.StartsWith("polygon") || spatialData.StartsWith("multipolygon"))
            {
                // All rings or parts of one row go into a single element. Inner rings from
                // ParseStringShape become extra polylines of that element.
                MapPolylineCollection srcList = new MapPolylineCollection();
                foreach (string shape in shapeList)
                {
                    List<Point> pointList = SplitPoints(shape);
                    MapPolyline polyline = new MapPolyline();
                    foreach (Point pt in pointList)
                    {
                        polyline.Add(pt);
                    }
                    srcList.Add(polyline);
                }
                currentElement = new SurfaceElement { Polylines = srcList };
                SetMapElementAttributes(currentElement, currentRow);
                elementList.Add(currentElement);
            }
            else if (spatialData.StartsWith("linestring") || spatialData.StartsWith("multilinestring"))
            {
                MapPolylineCollection srcList = new MapPolylineCollection();
                foreach (string shape in shapeList)
                {
                    MapPolyline polyline = new MapPolyline();
                    List<Point> pointList = SplitPoints(shape);
                    foreach (Point pt in pointList)
                    {
                        polyline.Add(pt);
                    }
                    srcList.Add(polyline);
                }
                currentElement = new PathElement { Polylines = srcList };
                SetMapElementAttributes(currentElement, currentRow);
                elementList.Add(currentElement);
            }
            return elementList;
	    }

        /// <summary>
        /// Points are still raw at this stage. This step projects them in place and sets each
        /// element's WorldRect.
        /// </summary>
        private void SetMapElementGeometryProperties(MapElement currentElement, Projection projection)
        {
            if (currentElement is SymbolElement)
            {
                // Symbols are projected with a null coordinate system, while surfaces and paths
                // pass CoordinateSystem.
                currentElement.SymbolOrigin = ProjectToMap(currentElement.SymbolOrigin, projection, null);
            }
            if (currentElement is SurfaceElement)
            {
                SurfaceElement sElement = currentElement as SurfaceElement;
                Thickness wrect = new Thickness();
                Point pt = new Point(0, 0);
                if (sElement.Polylines.Count > 0)
                {
                    pt = ProjectToMap(sElement.Polylines[0][0], projection, CoordinateSystem);
                }
                // The Thickness is only a min/max holder: Left/Right keep min/max X, and
                // Bottom/Top keep min/max Y. All four are seeded from the first projected point.
                wrect.Left = wrect.Right = pt.X;
                wrect.Top = wrect.Bottom = pt.Y;
                foreach (MapPolyline pc in sElement.Polylines)
                {
                    for (int i = 0; i < pc.Count; i++)
                    {
                        pc[i] = ProjectToMap(pc[i], projection, CoordinateSystem);
                        wrect.Left = Math.Min(wrect.Left, pc[i].X);
                        wrect.Right = Math.Max(wrect.Right, pc[i].X);
                        wrect.Bottom = Math.Min(wrect.Bottom, pc[i].Y);
                        wrect.Top = Math.Max(wrect.Top, pc[i].Y);
                    }
                }
                // If there are no polylines, or the first point projects exactly to the origin,
                // the element takes the layer-wide WorldBounds.
                if (pt.X == 0 && pt.Y == 0)
                {
                    sElement.WorldRect = WorldBounds;
                }
                else
                {
                    // Example: projected points (2,5) and (8,1) give Left 2, Right 8, Bottom 1,
                    // Top 5. That makes Rect(2, 1, 6, 4).
                    sElement.WorldRect = new Rect(
                        Math.Min(wrect.Left, wrect.Right),
                        Math.Min(wrect.Top, wrect.Bottom),
                        Math.Abs(wrect.Right - wrect.Left),
                        Math.Abs(wrect.Top - wrect.Bottom));
                }                
            }
            // Paths get the same projection and bounds logic as surfaces.
            if (currentElement is PathElement)
            {
                PathElement sElement = currentElement as PathElement;
                Thickness wrect = new Thickness();
                Point pt = new Point(0,0);
                if (sElement.Polylines.Count > 0)
                {
                    pt = ProjectToMap(sElement.Polylines[0][0], projection, CoordinateSystem);
                }
                wrect.Left = wrect.Right = pt.X;
                wrect.Top = wrect.Bottom = pt.Y;
                foreach (MapPolyline pc in sElement.Polylines)
                {
                    for (int i = 0; i < pc.Count; i++)
                    {
                        pc[i] = ProjectToMap(pc[i], projection, CoordinateSystem);
                        wrect.Left = Math.Min(wrect.Left, pc[i].X);
                        wrect.Right = Math.Max(wrect.Right, pc[i].X);
                        wrect.Bottom = Math.Min(wrect.Bottom, pc[i].Y);
                        wrect.Top = Math.Max(wrect.Top, pc[i].Y);
                    }
                }
                if (pt.X == 0 && pt.Y == 0)
                {
                    sElement.WorldRect = WorldBounds;
                }
                else
                {
                    sElement.WorldRect = new Rect(
                        Math.Min(wrect.Left, wrect.Right),
                        Math.Min(wrect.Top, wrect.Bottom),
                        Math.Abs(wrect.Right - wrect.Left),
                        Math.Abs(wrect.Top - wrect.Bottom));
                }    
            }
        }

        private void Import()
        {
            if (DataSource == null)
                return;

            MapElementCollection tempCollection = GetMapElementsFromDataSource(DataSource);
            // A null result means no point was parsed. The layer's elements are then left as they
            // were, and no import-end event is raised.
            if (tempCollection != null)
            {
                Layer.Elements = tempCollection;
                Layer.OnImported(new MapLayerImportEventArgs(MapLayerImportAction.End));
            }
        }

        /// <summary>
        /// WorldBounds must be assigned before the per-element loop, because
        /// SetMapElementGeometryProperties falls back to it.
        /// </summary>
        private MapElementCollection GetMapElementsFromDataSource(IEnumerable dataSource)
        {
            Projection projection = Layer.Map.MapProjection;   
            MapElementCollection copy = new MapElementCollection();
            string dataColumnName = string.Empty;
            // Only the mapping whose internal name is "data" in any case picks the spatial column.
            // If several match, the last one wins.
            foreach (DataMappingPair pair in this.DataMapping)
            {
                if (pair.InternalName.ToLower() == "data")
                    dataColumnName = pair.ExternalName;
            }
            if (string.IsNullOrEmpty(dataColumnName))
            {
                throw new Exception(SR.GetString("SqlReader_MissingSpatialColumn"));
            }
            foreach (object currentRow in dataSource)
            {
                foreach (MapElement element in ConvertDataSourceRowToMapElements(currentRow, dataColumnName))
                {
                    copy.Add(element);
                }                
            }

            // Inverted extents mean SplitPoints never added a point. That can happen with an empty
            // source or only unrecognised shape text.
            if (xMax < xMin || yMax < yMin)
                return null;

            // The extent is built in raw coordinates and then projected as a whole rectangle.
            WorldBounds = new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
            WorldBounds = ProjectToMap(WorldBounds, projection, CoordinateSystem);
            Layer.WorldRect = WorldBounds;

            foreach (MapElement element in copy)
            {
                SetMapElementGeometryProperties(element, projection);
            }

            return copy;
        }

        /// <summary>
        /// Collects the text inside each innermost parenthesis pair. Each '(' restarts the buffer,
        /// and a ')' with no open buffer is ignored. Example: "polygon((1 2, 3 4),(5 6, 7 8))"
        /// yields "1 2, 3 4" and "5 6, 7 8".
        /// </summary>
        private List<string> ParseStringShape(string inputString)
        {
            char[] c = inputString.ToCharArray();
            int i = 0;
            bool bFound = false;
            int length = c.Length;
            StringBuilder sb = null;
            List<string> results = new List<string>();
            while (i < length)
            {
                if (c[i] == '(')
                {
                    sb = new StringBuilder();
                    bFound = true;
                }
                else if (c[i] == ')')
                {
                    if (bFound == true)
                        results.Add(sb.ToString());
                    bFound = false;
                }
                else
                {
                    if (bFound == true)
                        sb.Append(c[i]);
                }
                ++i;
            }
            return results;
        }

        /// <summary>
        /// Splits on commas for points, then on spaces for ordinates. Example: " 10 20, 30 40"
        /// gives (10,20) and (30,40), and the extent grows to x 10..30, y 20..40.
        /// </summary>
        private List<Point> SplitPoints(string shape)
        {
            List<Point> pointList = new List<Point>();
            string[] rowsep = shape.Split(',');
            char[] sep = { ' ' };
            foreach (string row in rowsep)
            {
                // Empty entries are dropped, so repeated spaces are allowed. Tokens after the
                // second, such as Z or M values, are ignored.
                string[] lt = row.Trim().Split(sep, StringSplitOptions.RemoveEmptyEntries);
                if (lt.Length < 2)
                    throw new Exception(SR.GetString("SqlReader_InvalidDataFormat"));
                try
                {
                    // Invariant culture means the decimal separator is always '.', whatever the
                    // current culture.
                    Point pt = new Point(Convert.ToDouble(lt[0], System.Globalization.NumberFormatInfo.InvariantInfo), Convert.ToDouble(lt[1], NumberFormatInfo.InvariantInfo));
                    pointList.Add(pt);
                    if (pt.X < xMin)
                        xMin = pt.X;
                    if (pt.Y < yMin)
                        yMin = pt.Y;
                    if (pt.X > xMax)
                        xMax = pt.X;
                    if (pt.Y > yMax)
                        yMax = pt.Y;
                }
                catch (FormatException)
                {
                    throw new Exception(SR.GetString("SqlReader_InvalidDataFormat"));
                }
            }
            return pointList;
        }

        /// <summary>
        /// Copies every mapping except "data" onto the element by internal name. Dictionary rows
        /// pass string values, and object rows pass the property's value as is.
        /// </summary>
        private void SetMapElementAttributes(MapElement element, object currentRow)
        {
            if (element != null)
            {
                Dictionary<string, string> dataSourceRow = currentRow as Dictionary<string, string>;

                if (dataSourceRow != null)
                {
                    foreach (DataMappingPair pair in this.DataMapping)
                    {
                        if (pair.InternalName.ToLower() != "data")
                        {
                            if (!dataSourceRow.ContainsKey(pair.ExternalName))
                                throw new Exception(SR.GetString("SqlReader_InvalidDataMapping"));
                            element.SetProperty(pair.InternalName, dataSourceRow[pair.ExternalName]);
                        }
                    }
                }
                else
                {
                    foreach (DataMappingPair pair in this.DataMapping)
                    {
                        if (pair.InternalName.ToLower() != "data")
                        {
                            object value = currentRow.GetType().GetProperty(pair.ExternalName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty).GetValue(currentRow, null);
                            if (value == null)
                                throw new Exception(SR.GetString("SqlReader_InvalidDataMapping"));
                            element.SetProperty(pair.InternalName, value);
                        }
                    }
                }
            }
        }
    }
}
