/*
 * Handles a model tag click. It loads the audio, tag-mount and animation-object arrays from the
 * sibling SciencePublishAnimationEvent and stops everything. After one frame it maps the tag index
 * to a slot and plays that slot's audio, "button" animation and "suface" animation. The arrays are
 * cached in fields, so ResetMaterialParameter and PlayAnimation depend on GetAniamtionIndex having
 * filled them first.
 */
using UnityEngine;
using System.Collections;

public class ControlSciencePublishAnimationEvent : MonoBehaviour {
	private SciencePublishAnimationEvent m_sciencepublishanimationevent;
	private GameObject[] animationObjects;
	private GameObject[] modelTagMounts;
	private AudioSource[] audios;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Must be run with StartCoroutine. The switch maps click tag indices to slot numbers 0 to 4:
	/// tag 64 gives slot 2, and tag 66 gives slot 4.
	/// </summary>
	public IEnumerator GetAniamtionIndex(int modelClickTagIndex){
		m_sciencepublishanimationevent=transform.GetComponent<SciencePublishAnimationEvent>();
		animationObjects=m_sciencepublishanimationevent.animationObjects;
		modelTagMounts=m_sciencepublishanimationevent.modelTagMounts;
		audios=m_sciencepublishanimationevent.audios;
		ResetMaterialParameter();
		// Lets one frame pass between stopping everything and playing the chosen slot.
		yield return 3;
		int index=-1;
		// Unlisted tag indices leave index at -1 and play nothing.
		switch(modelClickTagIndex){
			case 1:
				index=0;
				break;
			case 63:
				index=1;
				break;
			case 64:
				index=2;
				break;
			case 65:
				index=3;
				break;
			case 2:
				index=0;
				break;
			case 3:
				index=1;
				break;
			case 61:
				index=2;
				break;
			case 57:
				index=0;
				break;
			case 59:
				index=1;
				break;
			case 4:
				index=0;
				break;
			case 5:
				index=0;
				break;
			case 6:
				index=0;
				break;
			case 7:
				index=1;
				break;
			case 8:
				index=2;
				break;
			case 9:
				index=0;
				break;
			case 10:
				index=1;
				break;
			case 11:
				index=2;
				break;
			case 12:
				index=0;
				break;
			case 13:
				index=1;
				break;
			case 14:
				index=2;
				break;
			case 15:
				index=3;
				break;
			case 21:
				index=0;
				break;
			case 22:
				index=1;
				break;
			case 23:
				index=2;
				break;
			case 27:
				index=0;
				break;
			case 28:
				index=1;
				break;
			case 29:
				index=2;
				break;
			case 30:
				index=3;
				break;
			case 31:
				index=0;
				break;
			case 32:
				index=1;
				break;
			case 33:
				index=2;
				break;
			case 34:
				index=0;
				break;
			case 35:
				index=1;
				break;
			case 36:
				index=2;
				break;
			case 37:
				index=3;
				break;
			case 38:
				index=0;
				break;
			case 39:
				index=1;
				break;
			case 40:
				index=0;
				break;
			case 41:
				index=0;
				break;
			case 50:
				index=0;
				break;
			case 51:
				index=0;
				break;
			case 52:
				index=1;
				break;
			case 55:
				index=2;
				break;
			case 54:
				index=0;
				break;
			case 56:
				index=1;
				break;
			case 58:
				index=2;
				break;
			case 62:
				index=3;
				break;
			case 66:
				index=4;
				break;
			case 60:
				index=0;
				break;
		}
		if(index>=0){
			PlayAnimation(index);
		}
	}
	/// <summary>
	/// Stops all cached audio, stops the "button" animations on tag mounts and the "suface"
	/// animations on animation objects, and sets _Transparent to 0 on materials of objects that
	/// have a MeshRenderer. Null audio entries are skipped.
	/// </summary>
	public void ResetMaterialParameter(){
		if(audios.Length > 0){
			for(int i=0;i<audios.Length;i++){
				if(audios[i]!=null){
					audios[i].Stop();
				}
			}
		}
		if(modelTagMounts.Length>0){
			for(int i=0;i<modelTagMounts.Length;i++){
				ModelControl.modelStopAnimations(modelTagMounts[i],"button");
				if(modelTagMounts[i].GetComponent<MeshRenderer>()!=null){
					// Renderer.material gives this renderer its own material instance, so the
					// change affects only this object.
					modelTagMounts[i].GetComponent<Renderer>().material.SetFloat("_Transparent", 0);
				}
			}
		}
		if(animationObjects.Length>0){
			for(int i=0;i<animationObjects.Length;i++){
				ModelControl.modelStopAnimations(animationObjects[i],"suface");
				if(animationObjects[i].GetComponent<MeshRenderer>()!=null){
					animationObjects[i].GetComponent<Renderer>().material.SetFloat("_Transparent", 0);
				}
			}
		}
	}
	public void PlayAnimation(int index){
		// Audio is started only if it is not already playing, so it is not restarted mid-clip.
		if(index < audios.Length && audios[index]!=null && !audios[index].isPlaying){
			audios[index].Play();
		}
		// Each array is bounds-checked on its own, so a slot may exist in some arrays and not
		// others. With index 3 and three mounts, the button animation is skipped but the audio and
		// surface animation can still play.
		if(index < modelTagMounts.Length){
			ModelControl.modelPlayAnimations(modelTagMounts[index],"button");
		}
		if(index < animationObjects.Length){
			ModelControl.modelPlayAnimations(animationObjects[index],"suface");
		}
	}
}
