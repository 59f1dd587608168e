/// <summary>
/// Action types of a page button, numbered as the button type codes everywhere: 0 video, 1 audio,
/// 2 model, 3 website, 4 image.
/// </summary>
public enum DeActionType
{
	DE_ACTION_2D_VIDEO = 0,
	DE_ACTION_AUDIO = 1,
	DE_ACTION_3D_MODEL = 2,
	DE_ACTION_WEBSITE = 3,
	DE_ACTION_2D_IMAGE = 4
}
