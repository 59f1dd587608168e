/// <summary>
/// Five video-region modes; DISABLED is value 0, the enum's default.
/// </summary>
public enum tellalorVideoRegionMode
{
	TELLALOR_VIDREG_DISABLED, TELLALOR_VIDREG_BACKGROUND, TELLALOR_VIDREG_MOTION, TELLALOR_VIDREG_MOTION2, TELLALOR_VIDREG_FLOW
}
