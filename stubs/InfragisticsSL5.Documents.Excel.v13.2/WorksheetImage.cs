// Stand-in for Infragistics' Documents.Excel (outside code): shapes of a worksheet (an image placed over cells) and
// the PNG encoder that stores the image.
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Infragistics.Documents.Excel
{
	/// <summary>A shape placed on a worksheet.</summary>
	public abstract class WorksheetShape
	{
		public WorksheetCell TopLeftCornerCell { get; set; }
		public WorksheetCell BottomRightCornerCell { get; set; }

		/// <summary>The bounds set in twips, if any.</summary>
		internal Rect? BoundsInTwips { get; private set; }

		public void SetBoundsInTwips(Worksheet sheet, Rect bounds)
		{
			BoundsInTwips = bounds;
		}
	}

	/// <summary>An image on a worksheet, stored with its encoder.</summary>
	public class WorksheetImage : WorksheetShape
	{
		private readonly BitmapSource image;
		private readonly PngImageEncoder encoder;

		public WorksheetImage(BitmapSource image, PngImageEncoder encoder, List<EncodingProperty> properties)
		{
			this.image = image;
			this.encoder = encoder;
		}

		internal byte[] Encode()
		{
			return encoder.Encode(image);
		}
	}

	/// <summary>A setting of an image encoder.</summary>
	public class EncodingProperty
	{
	}

	/// <summary>Encodes an image as PNG.</summary>
	public class PngImageEncoder
	{
		internal byte[] Encode(BitmapSource image)
		{
			PngBitmapEncoder png = new PngBitmapEncoder();
			png.Frames.Add(BitmapFrame.Create(image));
			using (MemoryStream stream = new MemoryStream())
			{
				png.Save(stream);
				return stream.ToArray();
			}
		}
	}
}
