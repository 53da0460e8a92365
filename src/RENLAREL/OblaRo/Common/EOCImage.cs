/*
 * Codes of the image viewer control (OCImage) as COcxImage passes them to it: actions, annotation
 * tools, pan directions, rotation kinds, rotator states, error codes and hole-punch flags.
 */
namespace RENLAREL.OblaRo.Common
{
	public enum EOCImagePropActions
	{
		eoOCImageActionPointer = 0,
		eoOCImageActionZoom,
		eoOCImageActionDrag,
		eoOCImageActionDragroll,
		eoOCImageActionCallout,
		eoOCImageActionHighlight,
		eoOCImageActionRedact,
		eoOCImageActionAnn,
		eoOCImageActionTool4,
	}

	public enum EOCImagePropAnnTools
	{
		Freehand = 0,
		Line,
		Arrow,
		Rectangle,
		Ellipse,
		Polyline,
		Polygon,
		FilledRectangle,
		FilledEllipse,
		Text,
	}

	public enum EOCImagePanTypes
	{
		eoOCImagePanTypePageUp = 0,
		eoOCImagePanTypePageDown,
	}

	public enum EOCImagePropRotate
	{
		eoOCImageRotateArbitrary = 0,
		eoOCImageRotateFreeRotatePeriodic,
	}

	public enum EOCImageRotatorStates
	{
		Closed = 0,
		Opened,
		Idle,
		Active,
	}

	public enum EOCImageErrors
	{
		oceNoError = 0,
	}

	[System.Flags]
	public enum EHolePunchActions
	{
		HolePunchLeft = 1,
		HolePunchRight = 2,
		HolePunchTop = 4,
		HolePunchBottom = 8,
		HolePunchReduceColors = 16,
	}
}
