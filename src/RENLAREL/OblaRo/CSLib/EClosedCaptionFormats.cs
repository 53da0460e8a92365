/*
 * Closed caption file formats of a video export, in the order the export form lists them (its
 * combo index is cast to this enum), and the file extension of each.
 */
namespace RENLAREL.OblaRo.CSLib
{
	public enum EClosedCaptionFormats {WEBVTT = 0, SRT, SAMI};

	public static class ClosedCaptionFormatsExtensions
	{
		public static string ToExtension(EClosedCaptionFormats eFormat)
		{
			switch (eFormat)
			{
				case EClosedCaptionFormats.SRT:		return ".srt";
				case EClosedCaptionFormats.SAMI:	return ".smi";
				default:							return ".vtt";
			}
		}
	}
}
