/*
 * Swaps the renderer's main texture between two textures: index 1 for the pressed look, index 0
 * for the click look.
 */
using UnityEngine;

public class SetUITextures : MonoBehaviour
{

    #region Start
    // Use this for initialization
    void Start()
    {
       
    }
    #endregion

    #region Update()
    // Update is called once per frame
    void Update()
    {
        
    }
    #endregion

    #region parameter
    /// <summary>
    /// Must hold at least two textures.
    /// </summary>
    public Texture2D[] selfTextures;
    #endregion

    #region change material texture
    public void SetPressTexture()
    {
        transform.GetComponent<Renderer>().material.mainTexture = selfTextures[1];
    }
    public void SetClickTexture()
    {
        transform.GetComponent<Renderer>().material.mainTexture = selfTextures[0];
    }
    #endregion
}
