using UnityEngine;

/// <summary>
/// Add this behavior to a plane that uses the material with the MIL shader.  This adjusts the
/// plane according to the orientation for optimal display.
/// </summary>
public class VideoPlane : MonoBehaviour {

	public Transform VideoPlaneTransform;
	public Mesh VideoPlaneMesh;
	
	private bool NeedUpdate;
	
	private ScreenOrientation PrevOr;
	private Vector3 OrigScale;
	
	void Start() {
		NeedUpdate = true;
		PrevOr = Screen.orientation;
		OrigScale = VideoPlaneTransform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		if (PrevOr != Screen.orientation)
		{
			NeedUpdate = true;
			PrevOr = Screen.orientation;
			// Scale is reset first so the orientation factors below are applied to the original
			// scale, not added on each turn.
			VideoPlaneTransform.localScale = OrigScale;
		}
		
		if (NeedUpdate == true)
		{
			// this changes the scaling x, z value of plane based on orientation
			// but where 0 is not the black region
			// so it moves it up or to left/right
			Vector3 pscale = VideoPlaneTransform.localScale;

			switch(Screen.orientation)
			{
			case ScreenOrientation.Portrait:
				pscale.x = -VideoPlaneTransform.localScale.x;
				// Negating x or z mirrors the plane for that orientation; the factor fits the
				// camera aspect to a 4:3 plane.
				pscale.z *= 4.0f/3.0f * (VideoCam.Width / (float)VideoCam.Height);
				break;

			case ScreenOrientation.PortraitUpsideDown:
				pscale.z *= -4.0f/3.0f * (VideoCam.Width / (float)VideoCam.Height);
				break;

			case ScreenOrientation.LandscapeRight:
				pscale.x = -VideoPlaneTransform.localScale.x;
				pscale.z *= -4.0f/3.0f * (VideoCam.Height / (float)VideoCam.Width);
				break;

			case ScreenOrientation.LandscapeLeft:
				pscale.z *= 4.0f/3.0f * (VideoCam.Height / (float)VideoCam.Width);
				break;
			}
			
			VideoPlaneTransform.localScale = pscale;
			
			// this changes the mesh mapping
			// so that it uses the region not blacked by pscale
			Vector2[] NewUV = VideoPlaneMesh.uv;
			// UV reaches only the used part of the power-of-two texture, e.g. 480/512 = 0.9375.
			float UU = VideoCam.Width / (float)VideoCam.TexWidth;
			float VV = VideoCam.Height / (float)VideoCam.TexHeight;
			switch(Screen.orientation)
			{
			case ScreenOrientation.Portrait:
			case ScreenOrientation.PortraitUpsideDown:
				// The mesh is taken to be an 11x11 vertex grid; in portrait the rows and columns
				// are swapped to turn the image.
				for (int j = 0; j < 11; j++)
				{
					for (int i = 0; i < 11; i++)
					{
						NewUV[i+j*11] = new Vector2(j * UU / 10.0f, i * VV / 10.0f);
					}
				}
				break;

			case ScreenOrientation.LandscapeLeft:
			case ScreenOrientation.LandscapeRight:
				for (int i = 0; i < 11; i++)
				{
					for (int j = 0; j < 11; j++)
					{
						NewUV[j+i*11] = new Vector2(j * UU / 10.0f, i * VV / 10.0f);
					}
				}
				break;
			}
			VideoPlaneMesh.uv = NewUV;
			
			NeedUpdate = false;
		}
	}
}
