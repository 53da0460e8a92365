/*
 * Holds one colour as three bytes, set at construction and read through R, G and B.
 */
using System.Drawing.Imaging;

internal struct Rgb
{
	private byte Red;
	private byte Green;
	private byte Blue;

	internal Rgb(byte r, byte g, byte b)
	{
		this.Red = r;
		this.Green = g;
		this.Blue = b;
	}

	internal byte R { get { return Red; } }
	internal byte G { get { return Green; } }
	internal byte B { get { return Blue; } }

	/// <summary>
	/// Reads and writes the Red byte, so setting _Deleted changes the value R returns.
	/// </summary>
	internal byte _Deleted
	{
		get
		{
			return Red;
		}
		set
		{
			Red = value;
		}
	}
}
