// Stand-ins for the PDF library's text alignment, vertical alignment and line style settings.
namespace ceTe.BelleTor
{
	public enum TextAlign { Left, Center, Right, Justify }

	public enum VAlign { Top, Center, Bottom }

	public enum LineStyle { None, Solid }
}
