using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using Infragistics.Controls.Maps;

namespace Infragistics.Controls.Maps
{
    internal static class ShapeFileUtil
    {
        public class Header
        {
            public ShapefileRow.RowType ShapeType { get; set; }
            public Rect Bounds { get; set; }
            public Point XYMin { get; set; }
            public Point XYMax { get; set; }
            public List<XBaseField> dbfBaseFields = new List<XBaseField>();
        }

        public class XBaseField
        {
            public string Name;
            public XBaseDataType Type;
            public byte Length;
        }

        public enum XBaseDataType
        {
            Character,    // C, The field contains character data.
            Number,       // N, The field contains numerical data. This field can have decimal places. Numbers are formatted right-justified with white space used for filler, if necessary. The decimal point counts as a character, so subtract one character for the decimal point when computing the number of digits to the right of the decimal.
            Logical,      // L, The field contacts logical data. It can be true or false. T, t, Y, or y indicate true and F, f, N, or n indicate false. The value could also be written as ? for uninitialized.
            Date,         // D, The field contains date values formatted as YYYYMMDD.
            Memo,         // M, The field contains a string of characters that could exceed 254 bytes. These values are not stored in the *.dbf. The Memo fields are references to a variable length file that has as *.dbt extenstion. The .dbt field stores the location of the string in the .dbt file. 
            FloatingPoint,// F, The field contains signed floating point numbers.
            Binary,       // B, 
            General,      // G, 
            Picture,      // P, 
            Currency,     // Y, 
            DateTime,     // T, 
            Integer,      // I, 
            VariField,    // V,
            Variant,      // X, 
            Timestamp,    // @, 
            Double,       // O
            AutoIncrement // +
        }

        private static Dictionary<char, XBaseDataType> dbfBaseDataTypes = new Dictionary<char, XBaseDataType>();

        static ShapeFileUtil()
        {
            dbfBaseDataTypes['C'] = XBaseDataType.Character;
            dbfBaseDataTypes['N'] = XBaseDataType.Number;
            dbfBaseDataTypes['L'] = XBaseDataType.Logical;
            dbfBaseDataTypes['D'] = XBaseDataType.Date;
            dbfBaseDataTypes['M'] = XBaseDataType.Memo;
            dbfBaseDataTypes['F'] = XBaseDataType.FloatingPoint;
            dbfBaseDataTypes['B'] = XBaseDataType.Binary;
            dbfBaseDataTypes['G'] = XBaseDataType.General;
            dbfBaseDataTypes['P'] = XBaseDataType.Picture;
            dbfBaseDataTypes['Y'] = XBaseDataType.Currency;
            dbfBaseDataTypes['T'] = XBaseDataType.DateTime;
            dbfBaseDataTypes['I'] = XBaseDataType.Integer;
            dbfBaseDataTypes['V'] = XBaseDataType.VariField;
            dbfBaseDataTypes['X'] = XBaseDataType.Variant;
            dbfBaseDataTypes['@'] = XBaseDataType.Timestamp;
            dbfBaseDataTypes['O'] = XBaseDataType.Double;
            dbfBaseDataTypes['+'] = XBaseDataType.AutoIncrement;
        }

        public static ShapeFileUtil.Header ReadHeader(BinaryReader shpReader, BinaryReader dbfReader)
        {
            ShapeFileUtil.Header header = new Header();
            int fileCode = swap(shpReader.ReadInt32());
            if (fileCode != 9994)
            {
                throw new Exception(SR.GetString("Exception_CorruptShapefileIncorrectFileCode")); 
            }
            shpReader.ReadInt32(); //unused; align on 4-byte boundary, word alignment
            shpReader.ReadInt32(); //unused; align on 4-byte boundary, word alignment
            shpReader.ReadInt32(); //unused; align on 4-byte boundary, word alignment
            shpReader.ReadInt32(); //unused; align on 4-byte boundary, word alignment
            shpReader.ReadInt32(); //unused; align on 4-byte boundary, word alignment
            int fileLength = swap(shpReader.ReadInt32());
            shpReader.ReadInt32();
            header.ShapeType = (ShapefileRow.RowType)shpReader.ReadInt32();
            Point xy = new Point();
            Point xyMax = new Point();
            xy.X = shpReader.ReadDouble();
            xy.Y = shpReader.ReadDouble();
            xyMax.X = shpReader.ReadDouble();
            xyMax.Y = shpReader.ReadDouble();

            //unused:
            shpReader.ReadDouble(); //minZ
            shpReader.ReadDouble(); //maxZ
            shpReader.ReadDouble(); //minM
            shpReader.ReadDouble(); //maxM

            header.Bounds = new Rect(xy.X, xy.Y, xyMax.X - xy.X, xyMax.Y - xy.Y);   
            if (dbfReader != null)
            {
                // first 4 bytes of header
                int versionNumberAndSomeFlags = (int)dbfReader.ReadByte();
                if (versionNumberAndSomeFlags != 0x03)
                {
                    throw new Exception(SR.GetString("Exception_CorruptDbfFileWrongVersion"));
                }
                dbfReader.ReadByte(); //year of the last update
                dbfReader.ReadByte(); //month of the last update
                dbfReader.ReadByte(); //day of the last update

                // remaining bytes of the header
                dbfReader.ReadUInt32();
                UInt16 headerSize = dbfReader.ReadUInt16();
                UInt16 recordSize = dbfReader.ReadUInt16();
                dbfReader.ReadBytes(2); //reserverd     
                dbfReader.ReadBytes(1); //flag indicating INCOMPLETE dBASE transaction
                dbfReader.ReadBytes(1); //Encryption flag.
                dbfReader.ReadBytes(4); //Free record thread
                dbfReader.ReadBytes(8); //Reserved for multi-user datasets
                dbfReader.ReadBytes(1); //MDX flag
                dbfReader.ReadBytes(1); //language driver
                dbfReader.ReadBytes(2); //reserverd     

                for (int i = 0; i < recordSize - 1; i = i + 0)
                {
                    XBaseField field = new XBaseField();
                    field.Name = Encoding.UTF8.GetString(dbfReader.ReadBytes(11), 0, 10).Replace("\0", ""); //field names should not have any whitespace, so I'm using '\0' instead of Trim().
                    field.Type = dbfBaseDataTypes[ Encoding.UTF8.GetString(dbfReader.ReadBytes(1), 0, 1)[0] ];
                    dbfReader.ReadBytes(4); //reserviered
                    field.Length = dbfReader.ReadByte();
                    dbfReader.ReadBytes(15); //desginating Reversiered

                    header.dbfBaseFields.Add(field);
                    i = i + field.Length;
                }
                if (dbfReader.ReadByte() != 0x0D) //should be 0xD at end of header
                {
                    throw new Exception(SR.GetString("Exception_CorruptDbfFileMissingFieldDescriptor"));
                }
            }
            return header;
        }

        public static ShapefileRow ReadShape(ShapeFileUtil.Header shapeHeader, BinaryReader shpReader, BinaryReader dbfReader)
        {
            swap(shpReader.ReadInt32()); //recordNumber
            swap(shpReader.ReadInt32()); //contentLengthOfShapeRecord
            ShapefileRow.RowType shapeType = (ShapefileRow.RowType)shpReader.ReadInt32();
            ShapefileRow row = null;
            switch (shapeType)
            {
                case ShapefileRow.RowType.Point:
                    row = ReadSymbol(shpReader);
                    break;

                case ShapefileRow.RowType.PolyLine:
                    row = ReadPath(shpReader);
                    break;

                case ShapefileRow.RowType.Polygon:
                    row = ReadSurface(shpReader);
                    break;

                case ShapefileRow.RowType.PolyLineZ:
                    row = ReadPathZ(shpReader);
                    break;

                case ShapefileRow.RowType.PolygonZ:
                    row = ReadSurfaceZ(shpReader);
                    break;
            }

            if (row == null)
            {
                throw new Exception(String.Format(SR.GetString("Exception_CorruptShapefileFailToRead"), shapeType.ToString()));
            }

            if (dbfReader != null)
            {
                dbfReader.ReadBytes(1); // first byte is delete flag
                foreach (ShapeFileUtil.XBaseField entry in shapeHeader.dbfBaseFields)
                {
                    byte[] bytes = dbfReader.ReadBytes((int)entry.Length);
                    string value = Encoding.UTF8.GetString(bytes, 0, (int)entry.Length);

                    double doubleParseResult;
                    float floatParseResult;
                    DateTime dateParseResult;
                    switch (entry.Type)
                    {
                        case XBaseDataType.Number:
                            if (Double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out doubleParseResult) == true)
                            {
                                row.Attributes.Add(new KeyValuePair<string, object>(entry.Name, doubleParseResult));
                            }
                            break;

                        case XBaseDataType.FloatingPoint:
                            if (float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out floatParseResult) == true)
                            {
                                row.Attributes.Add(new KeyValuePair<string, object>(entry.Name, floatParseResult));
                            }
                            break;

                        case XBaseDataType.Character:
                            row.Attributes.Add(new KeyValuePair<string, object>(entry.Name, value.Trim()));
                            break;

                        case XBaseDataType.Date:
                            if (DateTime.TryParseExact(value, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateParseResult) == true)
                            {
                                row.Attributes.Add(new KeyValuePair<string, object>(entry.Name, dateParseResult));
                            }
                            break;

                        case XBaseDataType.Logical:
                        case XBaseDataType.Integer:
                        case XBaseDataType.Memo:
                            break;

                        default:
                            throw new Exception(SR.GetString("Exception_UnrecognizedFieldType"));
                    }
                }
            }
            return row;
        }

        private static int swap(int i)
        {
            return (int)(((i & 0xff) << 24) | ((i & 0xff00) << 8) | ((i & 0xff0000) >> 8) | ((i & 0xff000000) >> 24));
        }

        private static ShapefileRow ReadSymbol(BinaryReader shpReader)
        {
            Point point = new Point();
            point.X = shpReader.ReadDouble();
            point.Y = shpReader.ReadDouble();

            return new ShapefileRow { Type = ShapefileRow.RowType.Point, Origin = point };
        }

        private static ShapefileRow ReadPathZ(BinaryReader shpReader)
        {
            int numParts, numPoints;
            ShapefileRow shape = ReadPath(shpReader, out numParts, out numPoints);
            shpReader.ReadDouble(); //minZ
            shpReader.ReadDouble(); //maxZ
            for (int i = 0; i < numPoints; i++)
            {
                shpReader.ReadDouble(); //z values;
            }

            shpReader.ReadDouble(); //minMeasure
            shpReader.ReadDouble(); //maxmeasure
            for (int i = 0; i < numPoints; i++)
            {
                shpReader.ReadDouble(); //measure values;
            }
            return shape;
        }

        private static ShapefileRow ReadPath(BinaryReader shpReader, out int numParts, out int numPoints)
        {
            Point point = new Point();
            Point xyMin = new Point();
            Point xyMax = new Point();
            xyMin.X = shpReader.ReadDouble();
            xyMin.Y = shpReader.ReadDouble();
            xyMax.X = shpReader.ReadDouble();
            xyMax.Y = shpReader.ReadDouble();
            Rect bounds = new Rect(xyMin.X, xyMin.Y, xyMax.X - xyMin.X, xyMax.Y - xyMin.Y);

            numParts = shpReader.ReadInt32();
            numPoints = shpReader.ReadInt32();
            int[] parts = new int[numParts];
            int partNumber;
            for (partNumber = 0; partNumber < numParts; partNumber++)
            {
                parts[partNumber] = shpReader.ReadInt32();
            }

            MapPolylineCollection collections = new MapPolylineCollection();
            for (partNumber = 0; partNumber < numParts; partNumber++)
            {
                int length = ((partNumber < numParts - 1) ? parts[partNumber + 1] : numPoints) - parts[partNumber];
                MapPolyline points = new MapPolyline { Capacity = length - 1 };
                for (int i = 0; i < length; i++)
                {
                    point.X = shpReader.ReadDouble();
                    point.Y = shpReader.ReadDouble();
                    points.Add(point);
                }
                if (points.Count > 0)
                {
                    collections.Add(points);
                }
            }
            return new ShapefileRow { Type = ShapefileRow.RowType.PolyLine, PointCollections = collections, Bounds = bounds };
        }

        private static ShapefileRow ReadPath(BinaryReader shpReader)
        {
            int numParts, numPoints;
            return ReadPath(shpReader, out numParts, out numPoints);
        }

        private static ShapefileRow ReadSurfaceZ(BinaryReader shpReader)
        {
            int numParts, numPoints;
            ShapefileRow shape = ReadSurface(shpReader, out numParts, out numPoints);
            shpReader.ReadDouble(); //minZ
            shpReader.ReadDouble(); //maxZ
            for (int i = 0; i < numPoints; i++)
            {
                shpReader.ReadDouble(); //z values;
            }

            shpReader.ReadDouble(); //minMeasure
            shpReader.ReadDouble(); //maxmeasure
            for (int i = 0; i < numPoints; i++)
            {
                shpReader.ReadDouble(); //measure values;
            }
            return shape;
        }

        private static ShapefileRow ReadSurface(BinaryReader shpReader)
        {
            int numParts, numPoints;
            return ReadSurface(shpReader, out numParts, out numPoints);
        }

        private static ShapefileRow ReadSurface(BinaryReader shpReader, out int numParts, out int numPoints)
        {
            Point xyMin = new Point();
            Point xyMax = new Point();
            xyMin.X = shpReader.ReadDouble();
            xyMin.Y = shpReader.ReadDouble();
            xyMax.X = shpReader.ReadDouble();
            xyMax.Y = shpReader.ReadDouble();
            Rect bounds = new Rect(xyMin.X, xyMin.Y, xyMax.X - xyMin.X, xyMax.Y - xyMin.Y);

            Point point = new Point();
            numParts = shpReader.ReadInt32();
            numPoints = shpReader.ReadInt32();
            int[] parts = new int[numParts];
            int partNumber;
            for (partNumber = 0; partNumber < numParts; partNumber++)
            {
                parts[partNumber] = shpReader.ReadInt32();
            }

            MapPolylineCollection collections = new MapPolylineCollection();
            for (partNumber = 0; partNumber < numParts; partNumber++)
            {
                int length = ((partNumber < numParts - 1) ? parts[partNumber + 1] : numPoints) - parts[partNumber];
                MapPolyline points = new MapPolyline { Capacity = length };

                point.X = shpReader.ReadDouble();
                point.Y = shpReader.ReadDouble();
                for (int i = 1; i < length; i++)
                {
                    point.X = shpReader.ReadDouble();
                    point.Y = shpReader.ReadDouble();
                    points.Add(point);
                }

                // failsafe so we don't add empy shape
                if (points.Count > 1)
                {
                    collections.Add(points);
                }
            }

            return new ShapefileRow { Type = ShapefileRow.RowType.Polygon, PointCollections = collections, Bounds = bounds };
        }
    }
}
