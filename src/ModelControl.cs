/*
 * Static helpers that act on GameObjects handed in by the caller: showing or hiding them, cloning
 * prefabs under a parent, setting layers, destroying objects, playing or stopping a named clip on
 * an Animation component, and converting between world and screen coordinates. They keep no state,
 * so calls need no particular order as long as the objects passed in exist.
 */
using UnityEngine;

public class ModelControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	#region 设置游戏对象及其子物体的可见或不可见

	public static void modelSetVisible(GameObject model,bool isTrue)
		{
		model.SetActiveRecursively(isTrue);		
		}
	
	
	
	/// <summary>
	/// Hides or shows the model by switching Renderer.enabled on the model and its active
	/// descendants, since GetComponentsInChildren also returns the root; the objects stay active,
	/// so their scripts and colliders keep running.
	/// </summary>
	public static void modelMaterialsSetVisible(GameObject model,bool Visible){	
		Transform[] modelChilds = model.transform.GetComponentsInChildren<Transform>();
		if(modelChilds.Length!=0){
		foreach(Transform modelChild in modelChilds){
			if(modelChild.GetComponent<Renderer>())
			{
				modelChild.GetComponent<Renderer>().enabled=Visible;
			}
		}
		}
	}
	#endregion
	
	#region 实例化模型
	/// <summary>
	/// Setting transform.parent keeps the clone's world pose, so the local position, rotation and
	/// scale are reset afterwards to place it exactly on the parent's pivot, orientation and scale.
	/// </summary>
	public static void modelInstantiateInScene(GameObject modelPrefab,GameObject modelParent)
	{
		modelPrefab=(GameObject)GameObject.Instantiate(modelPrefab);
		modelPrefab.transform.parent=modelParent.transform;
		modelPrefab.transform.localPosition = new Vector3(0,0,0);
		modelPrefab.transform.localEulerAngles = new Vector3(0,0,0);	
		modelPrefab.transform.localScale = new Vector3(1,1,1);
		
	}

	/// <summary>
	/// Places the clone the same way as modelInstantiateInScene, but returns it so the caller keeps
	/// a handle to it.
	/// </summary>
	public static GameObject modelInstantiateInScene2(GameObject modelPrefab,GameObject modelParent)
	{
		modelPrefab=(GameObject)GameObject.Instantiate(modelPrefab);
		modelPrefab.transform.parent=modelParent.transform;
		modelPrefab.transform.localPosition = new Vector3(0,0,0);
		modelPrefab.transform.localEulerAngles = new Vector3(0,0,0);
		modelPrefab.transform.localScale = new Vector3(1,1,1);
		
		return modelPrefab;
	}
	#endregion
	
		
	#region 实例化模型
	public static GameObject modelInstantiate(GameObject modelPrefab)
	{
		modelPrefab=(GameObject)GameObject.Instantiate(modelPrefab);
	
		
		return modelPrefab;
	}
	#endregion
	
	#region 设置模型及其子物体的层
	/// <summary>
	/// Writes layerindex to the model and to every active descendant; the value must lie in Unity's
	/// 0 to 31 layer range.
	/// </summary>
	public static void modelChangeItsLayer(GameObject model,int layerindex)
	{
	
		model.layer=layerindex;
		foreach(Transform childTransform in model.GetComponentsInChildren<Transform>())
		{
			childTransform.gameObject.layer=layerindex;
		}
	}
	#endregion
	
	#region 销毁模型
	public static void modelDestroy(GameObject model)
	{
		GameObject.Destroy(model);
	}
	#endregion
	
	#region 根据tag销毁模型
	public static void modelAllDestroyByTag(string modeltag)
	{
		GameObject[] models=GameObject.FindGameObjectsWithTag(modeltag);
		if(models.Length!=0){
		foreach(GameObject tempModel in models){
		GameObject.Destroy(tempModel);
		}
		
		}
	}
		#endregion
	
	#region 销毁传入模型的所有子物体
		
		/// <summary>
		/// Enumerating a Transform yields only its direct children. Destroy is deferred to the end
		/// of the frame, so the children stay in place while the loop walks them, and grandchildren
		/// go with their parents.
		/// </summary>
		public static void modelDestroyThisChilds(GameObject model){
		if(model.transform.childCount!=0){
			foreach(Transform modelChild in model.transform){
				GameObject.Destroy(modelChild.gameObject);
			}
		}
		
	}
		
	#endregion
	#region 播放用模型和子模型动画的方法(播放与停止)
	
	/// <summary>
	/// Uses only the model's own Animation component and skips a clip that is already playing, so
	/// repeated calls don't restart the fade.
	/// </summary>
	public static void modelPlayAnimations(GameObject model,string animationName)
	{
		Animation modelAnimation = model.GetComponent<Animation>();
		if(modelAnimation!=null&&!modelAnimation.GetComponent<Animation>().IsPlaying(animationName)){
			modelAnimation.GetComponent<Animation>().CrossFade(animationName);
		}
	}
	
	public static void modelStopAnimations(GameObject model,string animationName)
	{
		Animation modelAnimation = model.GetComponent<Animation>();
		if(modelAnimation!=null && modelAnimation.GetComponent<Animation>().IsPlaying(animationName)){
			modelAnimation.GetComponent<Animation>().Stop(animationName);
		}
	}
	
	/// <summary>
	/// GetComponentInChildren returns one Animation, checking the model first and then its
	/// descendants, so only that single component is driven.
	/// </summary>
	public static void modelPlayChildAnimations(GameObject model,string animationName)
	{
		Animation modelAnimation = model.GetComponentInChildren<Animation>();
		if(modelAnimation!=null&&!modelAnimation.GetComponent<Animation>().IsPlaying(animationName)){
			modelAnimation.GetComponent<Animation>().CrossFade(animationName);
		}
	}
	
	public static void modelStopChildAnimations(GameObject model,string animationName)
	{
		Animation modelAnimation = model.GetComponentInChildren<Animation>();
		if(modelAnimation!=null && modelAnimation.GetComponent<Animation>().IsPlaying(animationName)){
			modelAnimation.GetComponent<Animation>().Stop(animationName);
		}
	}
	#endregion
	
	#region 模型世界坐标转模型2D坐标
	public static Vector3 modelPosToScreenPos(Camera modelCamera,GameObject model)
	{
		Vector3 model2DPos = modelCamera.WorldToScreenPoint(model.transform.position); 
		return model2DPos;
	}
	#endregion
	
	#region 屏幕坐标转场景世界坐标
	
	/// <summary>
	/// The z of Pos3D must be the distance in front of the camera; feeding the result of
	/// modelPosToScreenPos through the same camera gives back the model's world position.
	/// </summary>
	public static Vector3 modelMarkerCameraToSceneCamera(Camera sceneCamera,Vector3 Pos3D)
	{
		Vector3 ScenePos = sceneCamera.ScreenToWorldPoint(Pos3D);
		return ScenePos;
	}
	#endregion
}
