/*
 * Declares a native-interop log callback taking a wide string, plus four device orientations.
 */
using System.Runtime.InteropServices;

public delegate void milLogCallback([MarshalAs(UnmanagedType.LPWStr)] string newText);

public enum milOrientiation
{
	MIL_ORI_PORTRAIT,
	MIL_ORI_PORTRAIT_UPSIDE_DOWN,
	MIL_ORI_LANDSCAPE_LEFT,
	MIL_ORI_LANDSCAPE_RIGHT
};
