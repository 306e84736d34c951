/*
 * Holds a 24-bit color together with its 4-bits-per-channel reduction and a name found by matching
 * it against the System.Drawing known colors. Each static factory checks its input form (WPF
 * Color, three bytes, packed ushort or 4-bit bytes) and passes a full-range color to
 * InstantiateFromColor. Every factory returns null on invalid input or any exception. Properties
 * raise PropertyChanged only when assigned a different value.
 */
using System.Runtime.CompilerServices;
using static System.Net.Mime.MediaTypeNames;
using System.ComponentModel;
using System;
using System.Windows.Threading;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using System.Linq;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;
using System.Windows.Media;

namespace GalneLix
{
	public class GiottoColor
	{
		#region Declarations
		private string name;
		private byte[] rgb;
		private Color color;
		private byte[] rgb4Bit;
		private Color color4Bit;
		#endregion

		#region Event Handlers
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Properties
		public string Name
		{
			get { return name; }
			set { if (value != name) { name = value; OnPropertyChanged(); } }
		}
		public byte[] RGB
		{
			get { return rgb; }
			// Arrays compare by reference here, so assigning a new array with identical contents
			// still raises PropertyChanged.
			set { if (value != rgb) { rgb = value; OnPropertyChanged(); } }
		}
		public Color Color
		{
			get { return color; }
			set { if (value != color) { color = value; OnPropertyChanged(); } }
		}
		public byte[] RGB4Bit
		{
			get { return rgb4Bit; }
			set { if (value != rgb4Bit) { rgb4Bit = value; OnPropertyChanged(); } }
		}
		public Color Color4Bit
		{
			get { return color4Bit; }
			set { if (value != color4Bit) { color4Bit = value; OnPropertyChanged(); } }
		}
		#endregion

		#region Procedures
		public static GiottoColor InstantiateFromColor(Color colorToCreate)
		{
			try
			{
				// A missing key in an ILookup yields an empty sequence rather than throwing, hence
				// the Count check. The key keeps the input's alpha, so a translucent color matches
				// no name. When several known colors share a value, the first in enum order wins.
				var colorName = colorLookup[ToArgb(colorToCreate)].Count() > 0 ? colorLookup[ToArgb(colorToCreate)].FirstOrDefault().Name : string.Empty;
				GiottoColor newGiottoColor = new GiottoColor
				{
					Name = string.IsNullOrWhiteSpace(colorName) ? $"Custom" : colorName,

					RGB = new byte[] { colorToCreate.R, colorToCreate.G, colorToCreate.B },
					Color = Color.FromArgb(0xFF, colorToCreate.R, colorToCreate.G, colorToCreate.B),

					RGB4Bit = new byte[] { (byte)(colorToCreate.R >> 4), (byte)(colorToCreate.G >> 4), (byte)(colorToCreate.B >> 4) },
					Color4Bit = Color.FromArgb(0xFF, (byte)(colorToCreate.R & 0xF0), (byte)(colorToCreate.G & 0xF0), (byte)(colorToCreate.B & 0xF0))
				};
				return newGiottoColor;
			}
			catch
			{
			}
			return null;
		}
		public static GiottoColor InstantiateFromRGB(byte[] colorComponents)
		{
			if (colorComponents != null && colorComponents.Length == 3)
			{
				try
				{
					return InstantiateFromColor(Color.FromArgb(0xFF, colorComponents[0], colorComponents[1], colorComponents[2]));
				}
				catch
				{
				}
			}
			return null;
		}
		public static GiottoColor InstantiateFromRGB(byte red, byte green, byte blue)
		{
			try
			{
				return InstantiateFromColor(Color.FromArgb(0xFF, red, green, blue));
			}
			catch
			{
			}
			return null;
		}
		public static GiottoColor InstantiateFromRGB4Bit(ushort colorComponents)
		{
			try
			{
				// Reads the value as 0x0RGB, ignoring the top nibble: 0x0ABC gives red 0xA0, green
				// 0xB0, blue 0xC0.
				return InstantiateFromColor(Color.FromArgb(0xFF, (byte)((colorComponents >> 4) & 0xF0), (byte)(colorComponents & 0xF0), (byte)((colorComponents << 4) & 0xF0)));
			}
			catch
			{
			}
			return null;
		}
		public static GiottoColor InstantiateFromRGB4Bit(byte[] colorComponents)
		{
			if (colorComponents != null)
			{
				if (colorComponents.Length == 3)
				{
					// Each component must fit in four bits; shifting by 4 turns 0xF into 0xF0, not
					// 0xFF.
					if (colorComponents[0] < 0x10 && colorComponents[1] < 0x10 && colorComponents[2] < 0x10)
					{
						try
						{
							return InstantiateFromColor(Color.FromArgb(0xFF, (byte)(colorComponents[0] << 4), (byte)(colorComponents[1] << 4), (byte)(colorComponents[2] << 4)));
						}
						catch
						{
						}
					}
				}
			}
			return null;
		}
		public static GiottoColor InstantiateFromRGB4Bit(byte red, byte green, byte blue)
		{
			if (red < 0x10 && green < 0x10 && blue < 0x10)
			{
				try
				{
					return InstantiateFromColor(Color.FromArgb(0xFF, (byte)(red << 4), (byte)(green << 4), (byte)(blue << 4)));
				}
				catch
				{
				}
			}
			return null;
		}

		/// <summary>
		/// Packs channels in the same order as System.Drawing.Color.ToArgb, so results match the
		/// lookup keys.
		/// </summary>
		private static int ToArgb(Color colorToCreate)
		{
			return (colorToCreate.A << 24) | (colorToCreate.R << 16) | (colorToCreate.G << 8) | colorToCreate.B;
		}

		private static readonly ILookup<int, System.Drawing.Color> colorLookup
					= Enum.GetValues(typeof(System.Drawing.KnownColor)).Cast<System.Drawing.KnownColor>()
						  .Select(System.Drawing.Color.FromKnownColor)
						  .ToLookup(c => c.ToArgb());

		public string ToHtml()
		{
			// Output starts with an FF alpha byte and is nine characters long; RGB {0x12, 0xAB,
			// 0x00} gives "#FF12AB00".
			return $"#FF{RGB[0]:X2}{RGB[1]:X2}{RGB[2]:X2}";
		}
		#endregion

		#region ProtectedProcedures
		/// <summary>
		/// CallerMemberName fills in the calling property's name when no argument is passed.
		/// </summary>
		protected void OnPropertyChanged([CallerMemberName] string name = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
		#endregion
	}
}
