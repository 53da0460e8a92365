// Stand-in for ceTe.BelleTor.RgbColor (the PDF library's colour): an RGB colour whose R, G and B read as
// 0-1 fractions, with the named colours the reports use. Colours compare by value.
namespace ceTe.BelleTor
{
	public sealed class RgbColor
	{
		private readonly byte m_r, m_g, m_b;

		public RgbColor(byte red, byte green, byte blue)
		{
			m_r = red; m_g = green; m_b = blue;
		}

		public float R { get { return m_r / 255f; } }
		public float G { get { return m_g / 255f; } }
		public float B { get { return m_b / 255f; } }

		internal iTextSharp.text.BaseColor ToPdf()
		{
			return new iTextSharp.text.BaseColor(m_r, m_g, m_b);
		}

		public override bool Equals(object obj)
		{
			RgbColor other = obj as RgbColor;
			return !ReferenceEquals(other, null) && other.m_r == m_r && other.m_g == m_g && other.m_b == m_b;
		}

		public override int GetHashCode()
		{
			return (m_r << 16) | (m_g << 8) | m_b;
		}

		public static bool operator ==(RgbColor a, RgbColor b)
		{
			return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
		}

		public static bool operator !=(RgbColor a, RgbColor b)
		{
			return !(a == b);
		}

		public static readonly RgbColor AliceBlue = new RgbColor(240, 248, 255);
		public static readonly RgbColor AntiqueWhite = new RgbColor(250, 235, 215);
		public static readonly RgbColor Aqua = new RgbColor(0, 255, 255);
		public static readonly RgbColor Aquamarine = new RgbColor(127, 255, 212);
		public static readonly RgbColor Azure = new RgbColor(240, 255, 255);
		public static readonly RgbColor Beige = new RgbColor(245, 245, 220);
		public static readonly RgbColor Bisque = new RgbColor(255, 228, 196);
		public static readonly RgbColor Black = new RgbColor(0, 0, 0);
		public static readonly RgbColor BlanchedAlmond = new RgbColor(255, 235, 205);
		public static readonly RgbColor Blue = new RgbColor(0, 0, 255);
		public static readonly RgbColor BlueViolet = new RgbColor(138, 43, 226);
		public static readonly RgbColor Brown = new RgbColor(165, 42, 42);
		public static readonly RgbColor BurlyWood = new RgbColor(222, 184, 135);
		public static readonly RgbColor CadetBlue = new RgbColor(95, 158, 160);
		public static readonly RgbColor Chartreuse = new RgbColor(127, 255, 0);
		public static readonly RgbColor Chocolate = new RgbColor(210, 105, 30);
		public static readonly RgbColor Coral = new RgbColor(255, 127, 80);
		public static readonly RgbColor CornflowerBlue = new RgbColor(100, 149, 237);
		public static readonly RgbColor Cornsilk = new RgbColor(255, 248, 220);
		public static readonly RgbColor Crimson = new RgbColor(220, 20, 60);
		public static readonly RgbColor Cyan = new RgbColor(0, 255, 255);
		public static readonly RgbColor DarkBlue = new RgbColor(0, 0, 139);
		public static readonly RgbColor DarkCyan = new RgbColor(0, 139, 139);
		public static readonly RgbColor DarkGoldenRod = new RgbColor(184, 134, 11);
		public static readonly RgbColor DarkGray = new RgbColor(169, 169, 169);
		public static readonly RgbColor DarkGreen = new RgbColor(0, 100, 0);
		public static readonly RgbColor DarkKhaki = new RgbColor(189, 183, 107);
		public static readonly RgbColor DarkMagenta = new RgbColor(139, 0, 139);
		public static readonly RgbColor DarkOliveGreen = new RgbColor(85, 107, 47);
		public static readonly RgbColor DarkOrange = new RgbColor(255, 140, 0);
		public static readonly RgbColor DarkOrchid = new RgbColor(153, 50, 204);
		public static readonly RgbColor DarkRed = new RgbColor(139, 0, 0);
		public static readonly RgbColor DarkSalmon = new RgbColor(233, 150, 122);
		public static readonly RgbColor DarkSeaGreen = new RgbColor(143, 188, 139);
		public static readonly RgbColor DarkSlateBlue = new RgbColor(72, 61, 139);
		public static readonly RgbColor DarkSlateGray = new RgbColor(47, 79, 79);
		public static readonly RgbColor DarkTurquoise = new RgbColor(0, 206, 209);
		public static readonly RgbColor DarkViolet = new RgbColor(148, 0, 211);
		public static readonly RgbColor DeepPink = new RgbColor(255, 20, 147);
		public static readonly RgbColor DeepSkyBlue = new RgbColor(0, 191, 255);
		public static readonly RgbColor DimGray = new RgbColor(105, 105, 105);
		public static readonly RgbColor DodgerBlue = new RgbColor(30, 144, 255);
		public static readonly RgbColor Feldspar = new RgbColor(209, 146, 117);
		public static readonly RgbColor FireBrick = new RgbColor(178, 34, 34);
		public static readonly RgbColor FloralWhite = new RgbColor(255, 250, 240);
		public static readonly RgbColor ForestGreen = new RgbColor(34, 139, 34);
		public static readonly RgbColor Fuchsia = new RgbColor(255, 0, 255);
		public static readonly RgbColor Gainsboro = new RgbColor(220, 220, 220);
		public static readonly RgbColor GhostWhite = new RgbColor(248, 248, 255);
		public static readonly RgbColor Gold = new RgbColor(255, 215, 0);
		public static readonly RgbColor GoldenRod = new RgbColor(218, 165, 32);
		public static readonly RgbColor Gray = new RgbColor(128, 128, 128);
		public static readonly RgbColor Green = new RgbColor(0, 128, 0);
		public static readonly RgbColor GreenYellow = new RgbColor(173, 255, 47);
		public static readonly RgbColor HoneyDew = new RgbColor(240, 255, 240);
		public static readonly RgbColor HotPink = new RgbColor(255, 105, 180);
		public static readonly RgbColor IndianRed = new RgbColor(205, 92, 92);
		public static readonly RgbColor Indigo = new RgbColor(75, 0, 130);
		public static readonly RgbColor Ivory = new RgbColor(255, 255, 240);
		public static readonly RgbColor Khaki = new RgbColor(240, 230, 140);
		public static readonly RgbColor Lavender = new RgbColor(230, 230, 250);
		public static readonly RgbColor LavenderBlush = new RgbColor(255, 240, 245);
		public static readonly RgbColor LawnGreen = new RgbColor(124, 252, 0);
		public static readonly RgbColor LemonChiffon = new RgbColor(255, 250, 205);
		public static readonly RgbColor LightBlue = new RgbColor(173, 216, 230);
		public static readonly RgbColor LightCoral = new RgbColor(240, 128, 128);
		public static readonly RgbColor LightCyan = new RgbColor(224, 255, 255);
		public static readonly RgbColor LightGoldenRodYellow = new RgbColor(250, 250, 210);
		public static readonly RgbColor LightGreen = new RgbColor(144, 238, 144);
		public static readonly RgbColor LightGrey = new RgbColor(211, 211, 211);
		public static readonly RgbColor LightPink = new RgbColor(255, 182, 193);
		public static readonly RgbColor LightSalmon = new RgbColor(255, 160, 122);
		public static readonly RgbColor LightSeaGreen = new RgbColor(32, 178, 170);
		public static readonly RgbColor LightSkyBlue = new RgbColor(135, 206, 250);
		public static readonly RgbColor LightSlateBlue = new RgbColor(132, 112, 255);
		public static readonly RgbColor LightSlateGray = new RgbColor(119, 136, 153);
		public static readonly RgbColor LightSteelBlue = new RgbColor(176, 196, 222);
		public static readonly RgbColor LightYellow = new RgbColor(255, 255, 224);
		public static readonly RgbColor Lime = new RgbColor(0, 255, 0);
		public static readonly RgbColor LimeGreen = new RgbColor(50, 205, 50);
		public static readonly RgbColor Linen = new RgbColor(250, 240, 230);
		public static readonly RgbColor Magenta = new RgbColor(255, 0, 255);
		public static readonly RgbColor Maroon = new RgbColor(128, 0, 0);
		public static readonly RgbColor MediumAquaMarine = new RgbColor(102, 205, 170);
		public static readonly RgbColor MediumBlue = new RgbColor(0, 0, 205);
		public static readonly RgbColor MediumOrchid = new RgbColor(186, 85, 211);
		public static readonly RgbColor MediumPurple = new RgbColor(147, 112, 219);
		public static readonly RgbColor MediumSeaGreen = new RgbColor(60, 179, 113);
		public static readonly RgbColor MediumSlateBlue = new RgbColor(123, 104, 238);
		public static readonly RgbColor MediumSpringGreen = new RgbColor(0, 250, 154);
		public static readonly RgbColor MediumTurquoise = new RgbColor(72, 209, 204);
		public static readonly RgbColor MediumVioletRed = new RgbColor(199, 21, 133);
		public static readonly RgbColor MidnightBlue = new RgbColor(25, 25, 112);
		public static readonly RgbColor MintCream = new RgbColor(245, 255, 250);
		public static readonly RgbColor MistyRose = new RgbColor(255, 228, 225);
		public static readonly RgbColor Moccasin = new RgbColor(255, 228, 181);
		public static readonly RgbColor NavajoWhite = new RgbColor(255, 222, 173);
		public static readonly RgbColor Navy = new RgbColor(0, 0, 128);
		public static readonly RgbColor OldLace = new RgbColor(253, 245, 230);
		public static readonly RgbColor Olive = new RgbColor(128, 128, 0);
		public static readonly RgbColor OliveDrab = new RgbColor(107, 142, 35);
		public static readonly RgbColor Orange = new RgbColor(255, 165, 0);
		public static readonly RgbColor OrangeRed = new RgbColor(255, 69, 0);
		public static readonly RgbColor Orchid = new RgbColor(218, 112, 214);
		public static readonly RgbColor PaleGoldenRod = new RgbColor(238, 232, 170);
		public static readonly RgbColor PaleGreen = new RgbColor(152, 251, 152);
		public static readonly RgbColor PaleTurquoise = new RgbColor(175, 238, 238);
		public static readonly RgbColor PaleVioletRed = new RgbColor(219, 112, 147);
		public static readonly RgbColor PapayaWhip = new RgbColor(255, 239, 213);
		public static readonly RgbColor PeachPuff = new RgbColor(255, 218, 185);
		public static readonly RgbColor Peru = new RgbColor(205, 133, 63);
		public static readonly RgbColor Pink = new RgbColor(255, 192, 203);
		public static readonly RgbColor Plum = new RgbColor(221, 160, 221);
		public static readonly RgbColor PowderBlue = new RgbColor(176, 224, 230);
		public static readonly RgbColor Purple = new RgbColor(128, 0, 128);
		public static readonly RgbColor Red = new RgbColor(255, 0, 0);
		public static readonly RgbColor RosyBrown = new RgbColor(188, 143, 143);
		public static readonly RgbColor RoyalBlue = new RgbColor(65, 105, 225);
		public static readonly RgbColor SaddleBrown = new RgbColor(139, 69, 19);
		public static readonly RgbColor Salmon = new RgbColor(250, 128, 114);
		public static readonly RgbColor SandyBrown = new RgbColor(244, 164, 96);
		public static readonly RgbColor SeaGreen = new RgbColor(46, 139, 87);
		public static readonly RgbColor SeaShell = new RgbColor(255, 245, 238);
		public static readonly RgbColor Sienna = new RgbColor(160, 82, 45);
		public static readonly RgbColor Silver = new RgbColor(192, 192, 192);
		public static readonly RgbColor SkyBlue = new RgbColor(135, 206, 235);
		public static readonly RgbColor SlateBlue = new RgbColor(106, 90, 205);
		public static readonly RgbColor SlateGray = new RgbColor(112, 128, 144);
		public static readonly RgbColor Snow = new RgbColor(255, 250, 250);
		public static readonly RgbColor SpringGreen = new RgbColor(0, 255, 127);
		public static readonly RgbColor SteelBlue = new RgbColor(70, 130, 180);
		public static readonly RgbColor Tan = new RgbColor(210, 180, 140);
		public static readonly RgbColor Teal = new RgbColor(0, 128, 128);
		public static readonly RgbColor Thistle = new RgbColor(216, 191, 216);
		public static readonly RgbColor Tomato = new RgbColor(255, 99, 71);
		public static readonly RgbColor Turquoise = new RgbColor(64, 224, 208);
		public static readonly RgbColor Violet = new RgbColor(238, 130, 238);
		public static readonly RgbColor VioletRed = new RgbColor(208, 32, 144);
		public static readonly RgbColor Wheat = new RgbColor(245, 222, 179);
		public static readonly RgbColor White = new RgbColor(255, 255, 255);
		public static readonly RgbColor WhiteSmoke = new RgbColor(245, 245, 245);
		public static readonly RgbColor Yellow = new RgbColor(255, 255, 0);
		public static readonly RgbColor YellowGreen = new RgbColor(154, 205, 50);
	}
}
