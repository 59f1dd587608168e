/*
 * Once, in Start, scales a UI element's local position and scale from the design size (default
 * 640x960) to the current screen size.
 */
using UnityEngine;


public class ResetUIPosAndScale : MonoBehaviour
{
    #region parameter
    public float initialScreenWidth = 640f;
    public float initialScreenHeight = 960f;
    private bool isReset = true;
    #endregion

    #region Start
    // Use this for initialization
    void Start()
    {
        if (isReset)
        {
            //adjust the postion
            if (Screen.height == 1136)
            {
                // On screens 1136 pixels high, elements above the centre move up by 88 and
                // elements below move down by 88. An element at y 0 stays put.
                if (transform.localPosition.y > 0)
                {
                    transform.localPosition = transform.localPosition + new Vector3(0, 88, 0);
                }
                else if (transform.localPosition.y < 0)
                {
                    transform.localPosition = transform.localPosition - new Vector3(0, 88, 0);
                }
            }
            else
            {
                // Other screens scale position in proportion: x 100 on a 1080-wide screen becomes
                // 100 * 1080 / 640 = 168.75.
                transform.localPosition = new Vector3(transform.localPosition.x * Screen.width / initialScreenWidth,
                                                          transform.localPosition.y * Screen.height / initialScreenHeight,
                                                          transform.localPosition.z);
            }
            //adjust the scale
            if (Mathf.Abs(transform.localScale.x - initialScreenWidth) >= 2f)
            {
                // Used when scale x differs from the design width by 2 or more. Both axes take the
                // smaller ratio, so a 1080x1920 screen gives min(1.6875, 2.0) = 1.6875.
                float minScale = Mathf.Min(Screen.width / initialScreenWidth, Screen.height / initialScreenHeight);
                transform.localScale = new Vector3(transform.localScale.x * minScale,
                                                    transform.localScale.y * minScale,
                                                    1);
            }
            else   //原来的逻辑2014-07-24只适用于640*960
            {
                // Otherwise both axes are scaled by the width ratio alone, and z is set to 1.
                transform.localScale = new Vector3(transform.localScale.x * Screen.width / initialScreenWidth,
                                                transform.localScale.y * Screen.width / initialScreenWidth,
                                                1);
            }
        }
    }
    #endregion

    #region Update
    // Update is called once per frame
    void Update()
    {

    }
    #endregion
}
