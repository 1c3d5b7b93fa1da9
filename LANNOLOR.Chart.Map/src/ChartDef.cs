/// <summary>
/// Holds chart enumerations. Wrappers such as PointPresentation.Type cast these to native enums by
/// number, so a member's value, not its name, is what reaches native code.
/// </summary>
public class ChartDef
{
	public enum AxisLocation
    {
        E_AXIS_LOCATION_STANDARD,
        E_AXIS_LOCATION_NOSTANDARD
    }
	public enum AxisType
    {
        /// <summary>
        /// Each value is a distinct power of two from 1 to 512, so every member has its own bit.
        /// </summary>
        E_AXIS_TIME_AXIS = 1,
        E_AXIS_VALUE_AXIS_X = 2,
        E_AXIS_VALUE_AXIS_Y = 4,
        E_AXIS_VALUE_AXIS_Y_SEC = 8,
        E_AXIS_VALUE_AXIS_LOGX = 16,
        E_AXIS_VALUE_AXIS_LOGY = 32,
        E_AXIS_VALUE_AXIS_CUSTOMX = 64,
        E_AXIS_VALUE_AXIS_CUSTOMY = 128,
        E_AXIS_VALUE_AXIS_MANUAL_X = 256,
        E_AXIS_VALUE_AXIS_MANUAL_Y = 512
    }
	public enum PointType
    {
        /// <summary>
        /// Numbering starts at 1, so E_TRAPEZOID is 11.
        /// </summary>
        E_CROSS = 1,
        E_PLUS,
        E_SQUARE,
        E_VERT_RECTANGLE,
        E_HORIZ_RECTANGLE,
        E_DIAMOND,
        E_CIRCLE,
        E_UP_TRIANGLE,
        E_DOWN_TRIANGLE,
        E_DOT,
        E_TRAPEZOID
    }
	public enum RectanglePosition
    {
        E_RECT_LEFT_OF,
        E_RECT_RIGHT_OF,
        E_RECT_ABOVE,
        E_RECT_BELOW
    }
	public enum TimeAxisType
    {
        E_NORMAL_TIME_AXIS = 1,
        E_MONTH_AXIS,
        E_YEAR_AXIS,
        E_DECADE_AXIS,
        E_CENTURY_AXIS
    }
	public enum YAxisType
    {
        /// <summary>
        /// These equal the four Y members of AxisType.
        /// </summary>
        E_YAXIS_VALUE_AXIS_Y = 4,
        E_YAXIS_VALUE_AXIS_LOGY = 32,
        E_YAXIS_VALUE_AXIS_CUSTOMY = 128,
        E_YAXIS_VALUE_AXIS_MANUAL_Y = 512
    }
}
