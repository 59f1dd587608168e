/*
 * Sweeps a scan line up and down over a background quad while enabled, and spawns scan dots near
 * the line's current height. Awake picks texture, quad size and travel limits from the screen
 * height; OnEnable starts the line at the top heading down, and Update steps it by moveSpeed each
 * frame. OnDisable hides both renderers, resets the line and clears all dots, and the static
 * VideoCam.isShowScanDot flag follows the enabled state.
 */
using UnityEngine;

public class LineMove : MonoBehaviour
{
	public bool isMove;

	public float moveSpeed = 1f;

	public Texture2D scaneImage4;

	public Texture2D scaneImage5;

	public GameObject line;

	private float upValue;

	private float downValue;

	private bool isUp;

	private bool isDown;

	private float linePosY;

	public GameObject scanDotPrefab;

	private void Awake()
	{
		// A screen exactly 1136 pixels high gets the taller texture, scale and limits; any other
		// height uses the 960-high set.
		if (Screen.height == 1136)
		{
			base.GetComponent<Renderer>().material.mainTexture = this.scaneImage5;
			base.transform.localScale = new Vector3(640f, 1136f, 1f);
			this.upValue = 300f;
			this.downValue = -390f;
		}
		else
		{
			base.GetComponent<Renderer>().material.mainTexture = this.scaneImage4;
			base.transform.localScale = new Vector3(640f, 960f, 1f);
			this.upValue = 215f;
			this.downValue = -300f;
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (!this.isMove)
		{
			return;
		}
		if (this.isDown)
		{
			this.ScanDown();
		}
		else if (this.isUp)
		{
			this.ScanUp();
		}
	}

	private void OnEnable()
	{
		this.isMove = true;
		this.line.GetComponent<Renderer>().enabled = true;
		base.GetComponent<Renderer>().enabled = true;
		this.line.transform.localPosition = new Vector3(0f, this.upValue, 0f);
		this.isDown = true;
		this.isUp = false;
		VideoCam.isShowScanDot = true;
	}

	private void OnDisable()
	{
		this.isMove = false;
		this.line.GetComponent<Renderer>().enabled = false;
		base.GetComponent<Renderer>().enabled = false;
		this.line.transform.localPosition = new Vector3(0f, this.upValue, 0f);
		this.isDown = true;
		this.isUp = false;
		VideoCam.isShowScanDot = false;
		this.DestroyScanDot();
	}

	private void ScanUp()
	{
		float y = this.line.transform.localPosition.y;
		y += this.moveSpeed;
		this.linePosY = y;
		// Passing the limit only flips direction without moving the line this frame, so it rests
		// at its last position inside the range and steps back on the next frame.
		if (y > this.upValue)
		{
			this.isDown = true;
			this.isUp = false;
		}
		else
		{
			this.line.transform.localPosition = new Vector3(0f, y, 0f);
		}
	}

	private void ScanDown()
	{
		float y = this.line.transform.localPosition.y;
		y -= this.moveSpeed;
		this.linePosY = y;
		if (y < this.downValue)
		{
			this.isDown = false;
			this.isUp = true;
		}
		else
		{
			this.line.transform.localPosition = new Vector3(0f, y, 0f);
		}
	}

	public void InstantiateScanDot(double x, double y)
	{
		float posX = (float)x;
		float posY = (float)y;
		posX /= 480f;
		posY /= 360f;
		// Integer division comes first; the image is scaled to the screen height and cropped
		// horizontally, so scaledHeight equals Screen.height and offsetY is zero.
		float scaledWidth = 480 * Screen.height / 360;
		float scaledHeight = 360 * Screen.height / 360;
		posX *= scaledWidth;
		posY *= scaledHeight;
		float offsetX = (scaledWidth - Screen.width) / 2f;
		float offsetY = (scaledHeight - Screen.height) / 2f;
		posX -= offsetX;
		posY -= offsetY;
		// Example on a 640 by 1136 screen: scaledWidth is 1514 and offsetX is 437, so x = 240
		// gives 757 - 437 = 320, then 0 here; y is flipped so a larger input y moves downward.
		posX -= Screen.width / 2;
		posY = Screen.height / 2 - posY;
		// Only points within 20 units of the line's last computed height spawn a dot, so dots
		// appear along the moving line.
		if (posY > this.linePosY - 20f && posY < this.linePosY + 20f)
		{
			GameObject scanDot = ModelControl.modelInstantiate(this.scanDotPrefab);
			GameObject scanDots = GameObject.Find("ScanDots");
			if (scanDots != null)
			{
				scanDot.transform.parent = scanDots.transform;
				scanDot.transform.localPosition = new Vector3(posX, posY, 0f);
				scanDot.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
				scanDot.transform.localScale = new Vector3(35f, 35f, 1f);
			}
		}
	}

	private void DestroyScanDot()
	{
		GameObject scanDots = GameObject.Find("ScanDots");
		if (scanDots != null)
		{
			ModelControl.modelDestroyThisChilds(scanDots);
		}
	}
}
