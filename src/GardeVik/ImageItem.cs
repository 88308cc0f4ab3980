/*
 * Display items for image-capable lists, each carrying text, optional images, colors, a click
 * handler and up to four tags. The image, color and handler members are explicit IImageItem
 * implementations, reachable only through the interface, while ToString returns Text so list
 * controls show it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace GardeVik
{
	public class ImageItem : IImageItem
	{
		private readonly Image[] mImages;
		public string Text { get; set; }
		private readonly Color mForeColor = Color.Empty;
		private readonly Color mBackColor = Color.Empty;
		private readonly EventHandler<ImageItemEventArgs> mClickHandler;

		/// <summary>
		/// Leaves both colors as Color.Empty and the click handler null.
		/// </summary>
		public ImageItem(string text, Image[] images, object tag = null, object tag2 = null, object tag3 = null,
			object tag4 = null)
		{
			Text = text;
			mImages = images;
			Tag = tag;
			Tag2 = tag2;
			Tag3 = tag3;
			Tag4 = tag4;
		}

		/// <summary>
		/// Sets only Tag; Tag2 to Tag4 stay null.
		/// </summary>
		public ImageItem(string text, EventHandler<ImageItemEventArgs> clickHandler, Image[] images, object tag,
			Color foreColor, Color backColor)
		{
			Text = text;
			mClickHandler = clickHandler;
			mImages = images;
			Tag = tag;
			mForeColor = foreColor;
			mBackColor = backColor;
		}

		Image[] IImageItem.Images => mImages;
		Color IImageItem.ForeColor => mForeColor;
		Color IImageItem.BackColor => mBackColor;
		public object Tag { get; set; }
		public object Tag2 { get; set; }
		public object Tag3 { get; set; }

		EventHandler<ImageItemEventArgs> IImageItem.ClickHandler => mClickHandler;

		public override string ToString()
		{
			return Text;
		}

		public object Tag4 { get; set; }
	}

	public sealed class ClickListItem : ImageItem
	{
		/// <summary>
		/// A null image becomes an empty array rather than null; the item always gets a LightGreen
		/// back color and an empty fore color.
		/// </summary>
		public ClickListItem(string itemName, EventHandler<ImageItemEventArgs> clickHandler, Image image = null,
			object tag = null)
			: base(itemName, clickHandler, image != null ? new[] { image } : new Image[0], tag, Color.Empty,
				Color.LightGreen)
		{
		}

		/// <summary>
		/// An item of the given combo box; the box is kept as the item's tag.
		/// </summary>
		public ClickListItem(string itemName, EventHandler<ImageItemEventArgs> clickHandler, ComboBoxEdit owner, Image image)
			: this(itemName, clickHandler, image, owner)
		{
		}
	}
}
