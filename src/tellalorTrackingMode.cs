/// <summary>
/// Chooses normal tracking or forces marker or NFT; NORMAL is 0, the default.
/// </summary>
public enum tellalorTrackingMode
{
	TELLALOR_TRACK_MODE_NORMAL, TELLALOR_TRACK_MODE_FORCE_MARKER, TELLALOR_TRACK_MODE_FORCE_NFT
};
