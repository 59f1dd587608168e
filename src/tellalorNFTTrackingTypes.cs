/// <summary>
/// Two option enums: a QR, GPS or NFTDB basis, and a finger-tracking type.
/// </summary>
public enum tellalorNFTBasedMode
{
	TELLALOR_NFT_BASED_QR, TELLALOR_NFT_BASED_GPS, TELLALOR_NFT_BASED_NFTDB
};

public enum tellalorNFTFingerTrackType
{
	TELLALOR_NFT_FINGER_MOG, TELLALOR_NFT_FINGER_CODEBOOK, TELLALOR_NFT_FINGER_BACKPROJ
};
