/*
 * Arrow keys stretch this object's local X scale (Right and Left) or Z scale (Up and Down) at
 * m_scaleSpeed units per second. While any arrow key is held, the face material's _Amount stays
 * 0.15 below its starting value; after release it eases back to the start over about one second.
 */
using UnityEngine;

public class changeSize : MonoBehaviour {

	public float m_scaleSpeed;
	public Material m_matFace;

	float m_initEmiision;
	bool m_CanSub;
	float m_Progress;

	// Use this for initialization
	void Start () {
		m_initEmiision = m_matFace.GetFloat("_Amount");
		m_Progress = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {

		// Any held arrow key calls init, which clears this flag so the recovery step below is
		// skipped in that frame.
		m_CanSub = true;

		if (Input.GetKey( KeyCode.RightArrow) )
		{
			init();
			this.transform.localScale = this.transform.localScale + new Vector3(this.m_scaleSpeed,0,0) * Time.deltaTime;
		}

		if (Input.GetKey( KeyCode.LeftArrow) )
		{
			init();
			this.transform.localScale = this.transform.localScale + new Vector3(-this.m_scaleSpeed,0,0) * Time.deltaTime;
		}
		
		if (Input.GetKey( KeyCode.UpArrow) )
		{
			init();
			this.transform.localScale = this.transform.localScale + new Vector3(0,0,this.m_scaleSpeed) * Time.deltaTime;
		}
		
		if (Input.GetKey( KeyCode.DownArrow) )
		{
			init();
			this.transform.localScale = this.transform.localScale + new Vector3(0,0,-this.m_scaleSpeed) * Time.deltaTime;
		}

		// Lerp clamps progress at 1, and the 1.01 cutoff stops further writes after that; for
		// example, 0.5 s after release _Amount is the start value minus 0.075.
		if ( (m_CanSub) && (m_Progress < 1.01f) )
		{
			m_Progress += Time.deltaTime;
			m_matFace.SetFloat("_Amount", Mathf.Lerp(m_initEmiision-0.15f, m_initEmiision,m_Progress) );
		}
	}

	void init()
	{
		m_matFace.SetFloat("_Amount",m_initEmiision-0.15f);
		m_CanSub = false;
		m_Progress = 0.0f;
	}
}
