/*
 * Loads and shows the AR content for the scene. Awake reads an app root path from an Android
 * static class. The other methods build tracking markers, load model asset bundles or FBX models
 * from local files under that root, and place them under the scene object named "LoadModel", next
 * to the "ARUI" object that holds the buttons. Most methods look up those two objects by name on
 * every call and skip the work if one is missing. Models and bundles loaded here are kept in
 * fields and released together by DestroyModelMemory, which LoadUThreeDModel and LoadMXRFBXModel
 * reach through DestroyLoadModelChilds before loading again. An FBX load finishes later:
 * LoadMXRFBXModel starts it, and OnLoadModelSuccess, subscribed while the component is enabled,
 * places and animates the result, with GyroGameUpdate.gyroBool deciding orientation and gesture
 * handling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Text.RegularExpressions;
using System;

public class MXRSDKFunction : MonoBehaviour
{
    #region global parameter
    /// <summary>
    /// Root directory read in Awake. It is static, so all instances share it, and it starts every
    /// resource path built in this class.
    /// </summary>
    public static string appPath = string.Empty;
    private string videoPath = string.Empty;  //视频路径
    private string modelPath = string.Empty;  //模型路径
    /// <summary>
    /// Goes between appPath and the caller's relative path. Awake sets it back to empty each time.
    /// </summary>
    public static string defaultResourcePath = string.Empty;
    /// <summary>
    /// Kept as text. OnLoadModelSuccess loops the clip only when this is exactly "true"; any other
    /// value plays the clip once.
    /// </summary>
    private string setModelAnimationLoop = "false";  //fbx动画模型是否循环播放
    /// <summary>
    /// Set by LoadMXRFBXModel. When it is empty, OnLoadModelSuccess plays the default animation on
    /// a loop instead of a named clip.
    /// </summary>
    private string setModelAnimationName = string.Empty;  //fbx动画模型动画名
    public static bool isFirstEnterUnity = true;
    /// <summary>
    /// Set from the load callback and released in DestroyModelMemory.
    /// </summary>
    private ModelData thisModelData;  //FBX模型的信息数据

    public GameObject singleBook;  //NFTmarker
    public GameObject[] onlineButtons;  //在线视频、音频、模型三种按钮预设
    public GameObject[] customButtons;  //自定义按钮预设
    /// <summary>
    /// The object returned by CreatFbx. OnLoadModelSuccess acts only on callbacks whose target is
    /// this same object.
    /// </summary>
    private GameObject tellalorFBXModel;
    /// <summary>
    /// Records whether the last FBX path passed to LoadMXRFBXModel existed.
    /// </summary>
    private bool isExistModelFile;
    /// <summary>
    /// Both loader references come from the main camera in Awake, so that camera must carry both
    /// components before this object wakes.
    /// </summary>
    private TELLALORFbxLoadDEC1 m_mxrfbxloaddec1;
    private GyroGameUpdate m_gyrogameupdate;
    public GameObject onLineButtonPrefab;  //加载纹理的在线按钮
    /// <summary>
    /// OnLoadModelSuccess starts the delayed tap enabling only when this and onlyHaveOneButton are
    /// both false.
    /// </summary>
    public static bool isModelContainCollider;  //模型是否包含Collider
    public static bool onlyHaveOneButton;  //是否只包含一个button
    /// <summary>
    /// The bundle and instance fields are kept so DestroyModelMemory can destroy the instances and
    /// unload the bundles together.
    /// </summary>
    private AssetBundle modelAssetBundle;
    private GameObject modelGameObject;
    private AssetBundle modelTagAssetBundle;
    private GameObject modelTagGameObject;
    /// <summary>
    /// SwitchToFourDExperienceMode also sets this, to the first child of LoadModel.
    /// </summary>
    private GameObject fourDModelGameObject;  //Fourdexperience模式加载的模型

    /// <summary>
    /// Set to true once LoadUThreeDModel finds a file and false when its branch ends. For
    /// word-recognition loads it is cleared as soon as the inner coroutine starts, not when that
    /// coroutine finishes.
    /// </summary>
    private bool isLoadingModel; //是否正在加载模型
    public GameObject getFourDModelGameObject
    {
        get { return fourDModelGameObject; }
    }
    public bool getIsLoadingModel
    {
        get { return isLoadingModel; }
    }
    #endregion

    #region Awake
    /// <summary>
    /// 游戏物体被创建后，最先被调用
    /// </summary>
    void Awake()
    {
        // AndroidJavaClass reaches Java through JNI, so this static field can only be read in an
        // Android player.
        AndroidJavaClass cls = new AndroidJavaClass("com.tellalor.iyike.constant.TELLALORConstant");
        appPath = cls.GetStatic<string>("APP_ROOT_PATH");
        defaultResourcePath = string.Empty;
        m_mxrfbxloaddec1 = Camera.main.GetComponent<TELLALORFbxLoadDEC1>();
        m_gyrogameupdate = Camera.main.GetComponent<GyroGameUpdate>();
    }
    #endregion

    #region Start
    /// <summary>
    ///  游戏物体被创建后，且在Awake调用结束后立刻被调用
    /// </summary>
    void Start()
    {
    }
    #endregion

    #region Update
    void Update()
    {

    }
    #endregion

    #region OnEnable()
    void OnEnable()
    {
        // Awake runs before OnEnable, so the loader reference is already set here. The handler
        // stays subscribed only while this component is enabled.
        this.m_mxrfbxloaddec1.LMS += new TELLALORFbxLoadDEC1.LoadModleSuccess(OnLoadModelSuccess);
    }
    #endregion

    #region OnDisable()
    void OnDisable()
    {
        // A new delegate for the same target and method counts as equal to the one added, so this
        // removes the handler added in OnEnable.
        this.m_mxrfbxloaddec1.LMS -= new TELLALORFbxLoadDEC1.LoadModleSuccess(OnLoadModelSuccess);
    }
    #endregion

    #region Track texture markers in Unity3d
    /// <summary>
    /// Track online texture markers
    /// </summary>
    public void OnLineTrack(string[] NFTMarkerPaths)
    {
        // Makes one NFT tracker object from the singleBook prefab on each call. It holds one
        // Marker per path, in the order given, and an empty array gives a tracker with no markers.
        GameObject bookDes = (GameObject)Instantiate(singleBook);
        bookDes.name = "NFTBook";
        bookDes.tag = "TrackMarker";
        bookDes.AddComponent<TrackerMarker>();
        TrackerMarker myBookDesNFTBook = bookDes.GetComponent<TrackerMarker>();

        myBookDesNFTBook.MarkerType = TrackerMarker.Marker_Type.NFT_SINGLE_BOOK;
        myBookDesNFTBook.TrackCubeTopFace = false;
        myBookDesNFTBook.TrackTimerMax = 5;
        myBookDesNFTBook.SamePlaneAndMarkerSize = false;  //sameMarker only is true for offline QR code
        myBookDesNFTBook.LoadMarker = true;
        int targetNumber = NFTMarkerPaths.Length;  //配置文件标记物数量
        TrackerMarker.Marker[] markers = new TrackerMarker.Marker[targetNumber];

        for (int i = 0; i < markers.Length; i++)
        {
            TrackerMarker.Marker marker0 = new TrackerMarker.Marker();
            //App装配文件设置jpg/png后缀，此处莫再次设置
            marker0.Name = NFTMarkerPaths[i];  //标记物名
            marker0.Region = string.Empty;
            // Each marker gets zero GPS coordinates, no region, no QR text and Asset set to false;
            // only the name varies.
            marker0.GPS = new TrackerMarker.GPS();
            marker0.GPS.LatDD = 0;
            marker0.GPS.LonDD = 0;
            marker0.QR = string.Empty;
            marker0.Asset = false;
            markers[i] = marker0;
        }
        myBookDesNFTBook.Markers = markers;
        // ActiveMarker is added only after Markers has been filled in.
        bookDes.AddComponent<ActiveMarker>();
    }
    #endregion

    #region 视频分享
    /// <summary>
    /// Capture the video with unity function
    /// </summary>
    public void CaptureVideoInUnity()
    {
    }
    #endregion

    #region 视频分享-关闭
    /// <summary>
    /// 与 CaptureVideoInUnity()成对,关闭视频分享
    /// </summary>
    public void StopCapture()
    {
    }
    #endregion

    #region 视频分享-协同程序
    /// <summary>
    /// Get the screen capture image in unity
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetCapture()
    {
        // Waiting for the end of the frame lets ReadPixels read the fully rendered screen instead
        // of a partly drawn one.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Copies the whole screen into a texture of the same size. A 1080x1920 screen, for
        // example, gives a 1080x1920 RGB24 texture.
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0, true);  //读取像素-->纹理
        // The PNG bytes stay local and are not handed on anywhere; the texture is freed.
        byte[] imagebytes = tex.EncodeToPNG();  //将纹理转化为PNG
        tex.Compress(false);
        Destroy(tex);
    }
    #endregion

    #region The function interface which is called widely
    #region Load U3D model resource File
    /// <summary>
    /// Download unity texture models from server and place them to center of camera
    /// </summary>
    /// <returns></returns>
    public IEnumerator LoadUThreeDModel(string u3dModelPath, bool addModelTag, bool isWordRecModel)
    {
        Debug.Log("eeeeeeeeeeee" + u3dModelPath);
        // The full path is appPath + defaultResourcePath + u3dModelPath. Everything from the last
        // '.' onward is then cut off, so "models/cat.fbx" becomes ".../models/cat". The combined
        // path must contain a '.'.
        string modelPathTemp = appPath + defaultResourcePath + u3dModelPath;
        Debug.Log("fffffffffff" + modelPathTemp);
        modelPathTemp = modelPathTemp.Substring(0, modelPathTemp.LastIndexOf('.'));
        //the following code is that load model tag
        string modelTagPathTemp = modelPathTemp;

        // Adds the bundle suffix for the current engine version. With a version of at least 4 and
        // unityVersionInt 5, ".../models/cat" becomes ".../models/cat5x_android.unity3d"; below 4
        // it becomes ".../models/cat_android.unity3d".
        if (GameGlobal.unityVersionValue >= 4)
        {
            modelPathTemp = modelPathTemp + GameGlobal.unityVersionInt + "x_android.unity3d";
        }
        else
        {
            modelPathTemp = modelPathTemp + "_android.unity3d";
        }
        Debug.Log("ddddddddddddddddddddddd" + modelPathTemp);
        // If that bundle file is missing, the original path is used as it stands and loaded as the
        // bundle.
        if (!File.Exists(modelPathTemp))
        {
            modelPathTemp = appPath + defaultResourcePath + u3dModelPath;
        }
        Debug.Log("==modelPathTemp=33333333333333333=" + modelPathTemp);
        // If neither file exists, the coroutine ends at once and changes nothing.
        if (File.Exists(modelPathTemp))
        {
            isLoadingModel = true;
            // Index 3 hides both the model and the buttons while loading.
            ButtonsAndModelsShowControl(3);

            // The old model and its memory are released first. Then LoadModel is turned to the
            // rotation that suits the current gyro or normal mode before the new model is parented
            // under it.
            DestroyLoadModelChilds();
            SwitchToGyroTrackingMode();


            modelPathTemp = "file://" + modelPathTemp;
            GameInteraction.MsgShowModelLoadingView();  //开启模型加载帧动画

            // A Unity coroutine treats a plain value like this as a wait of one frame, so the
            // loading view can appear before the file is read.
            yield return 3;
            //正常加载AR模型
            Debug.Log("==isWordRecModel==" + isWordRecModel);
            if (!isWordRecModel)
            {
                // A normal AR load needs LoadModel to exist and have no children. Otherwise no
                // bundle is read and this branch removes no view.
                GameObject loadModel = GameObject.Find("LoadModel");
                //AR模拟器为了加载一次AR模型再次开启扫描不会为空
                if (loadModel != null && loadModel.transform.childCount == 0)
                {

                    //加载模型
                    WWW wwwModel = new WWW(modelPathTemp);
                    yield return wwwModel;
                    // A file that is no bundle, or a failed read, gives no assetBundle: the
                    // loading view goes and nothing is placed.
                    if (wwwModel.isDone && wwwModel.assetBundle != null)
                    {
                        AssetBundle bundle = wwwModel.assetBundle;
                        modelAssetBundle = bundle;
                        Debug.Log("== success to load wwwModel.assetBundle ==");

                        bundle.LoadAllAssetsAsync();  //2014-09-30 make the mainAsset not null

                        //生成模型GameObject
                        modelGameObject = Instantiate(bundle.mainAsset) as GameObject;
                        //销毁模型刷新后的ab包
                        wwwModel.assetBundle.Unload(false);

                        //if game is gyro's mode,then let model facing to you
                        if (m_gyrogameupdate.gyroBool)
                        {
                            // Gyro mode: the model is first parented to the camera and turned 180
                            // degrees locally so it faces the camera. Only the resulting world Y
                            // angle is kept, which zeroes pitch and roll. It is then moved under
                            // LoadModel, keeping that world rotation.
                            modelGameObject.transform.parent = Camera.main.transform;
                            modelGameObject.transform.localEulerAngles = new Vector3(0, 180, 0);
                            float angleY = modelGameObject.transform.eulerAngles.y;
                            modelGameObject.transform.eulerAngles = new Vector3(0, angleY, 0);
                            modelGameObject.transform.parent = loadModel.transform;
                            modelGameObject.transform.localPosition = Vector3.zero;
                            // Scales the bundle root's first child by 1.25, for example 1 to 1.25,
                            // so the root must have at least one child. The root itself is then
                            // reset to unit scale.
                            modelGameObject.transform.GetChild(0).localScale *= 1.25f;
                            //2014-07-25
                            modelGameObject.transform.localScale = Vector3.one;
                            modelGameObject.AddComponent<GestureControlForARGyro>();
                        }
                        else
                        {
                            // Normal mode: zero local rotation relative to LoadModel, which
                            // SwitchToGyroTrackingMode turned to Y 90.
                            modelGameObject.transform.parent = loadModel.transform;
                            modelGameObject.transform.localPosition = Vector3.zero;
                            modelGameObject.transform.localEulerAngles = Vector3.zero;
                            modelGameObject.transform.GetChild(0).localScale *= 1.25f;
                            //2014-07-25
                            modelGameObject.transform.localScale = Vector3.one;
                            modelGameObject.AddComponent<GestureControlForAR>();
                        }
                        GameInteraction.MsgRemoveScanView();  //关闭扫描界面"Scan"
                        GameInteraction.MsgRemoveModelLoadingView();  //关闭模型加载动画
                        // Index 1 shows the model and hides the buttons.
                        ButtonsAndModelsShowControl(1);
                        // After the flag is set, the model tag load starts with the base path that
                        // has no extension and no suffix.
                        GameGlobal.m_gamecontrol.setIsShowModel = true;

                        //控制科普回调
                        modelGameObject.AddComponent<ControlSciencePublishAnimationEvent>();

                        //Enable ModelTag（模型标记）
                        StartCoroutine(LoadUThreeDModelClickTag(modelTagPathTemp));
                    }
                    else
                    {
                        // On a failed load only the loading view is removed. The display stays at
                        // index 3, so both model and buttons remain hidden.
                        GameInteraction.MsgRemoveModelLoadingView();
                    }
                }
            }
            else
            {
                StartCoroutine(LoadUThreeDModelWordRec(modelPathTemp));
            }
            isLoadingModel = false;
        }
    }
    #endregion

    #region Load U3D model resource File For WordRec Function
    /// <summary>
    /// Download unity texture models from server and place them to center of camera for WordRec Function
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadUThreeDModelWordRec(string modelPathTemp)
    {
        // The show-model flag for word recognition is set before loading, so it is already true
        // even if the load fails.
        GameGlobal.m_wordrecognitioncpntrol.setIsShowModel = true;
        Debug.Log("== GetExtension=.unity3d ==");

        //加载模型
        WWW wwwModel = new WWW(modelPathTemp);
        yield return wwwModel;
        if (wwwModel.isDone && wwwModel.assetBundle != null)
        {
            Debug.Log("==success to load model==");
            AssetBundle bundle = wwwModel.assetBundle;
            modelAssetBundle = bundle;
            bundle.LoadAllAssetsAsync();
            Debug.Log("==ready to instantiate model==");
            // Instantiated with no parent, not under LoadModel. On this path the gyro gesture
            // component is added whatever the current mode.
            fourDModelGameObject = Instantiate(bundle.mainAsset) as GameObject;
            Debug.Log("==success instantiate model==");
            //销毁模型刷新后的ab包
            wwwModel.assetBundle.Unload(false);
            //进入4DExperience（展示模型）模式，不需要模型交互
            Debug.Log("==ready to into 4DExperience==");

            Debug.Log("== modelGameObject == " + fourDModelGameObject);
            if (fourDModelGameObject != null)
            {
                Debug.Log("==modelGameObject is not null==");
                fourDModelGameObject.AddComponent<ControlModelTransform>();
                fourDModelGameObject.AddComponent<GestureControlForARGyro>();
                Debug.Log("==success to addComponent==");
                Debug.Log("== fourDModelGameObject == " + (fourDModelGameObject == null));
                ControlModelTransform m_controlmodeltransform = fourDModelGameObject.GetComponent<ControlModelTransform>();
                Debug.Log("== fourDModelGameObject is not null==");
                //InitModelTransformRotAndScale() will destroy model_script to init model，so it must be called after unity's init function
                if (m_controlmodeltransform != null)
                {
                    m_controlmodeltransform.InitModelTransformRotAndScale();
                }
                //关闭扫描界面"scan"

                GameInteraction.MsgRemoveScanView();
                //关闭模型加载动画
                GameInteraction.MsgRemoveModelLoadingView();
                ButtonsAndModelsShowControl(1);
                GameGlobal.m_gamecontrol.setIsShowModel = true;

                // Recognition is switched back on only after the model is placed and the views are
                // closed.
                Globals.TrackMgr.RunRecognition = true;
            }
        }
        else
        {
            // Failure removes only the loading view.
            GameInteraction.MsgRemoveModelLoadingView();
        }
    }
    #endregion

    #region load modelTag
    /// <summary>
    /// 加载模型标记
    /// </summary>
    /// <param name="u3dModelTagPath"></param>
    /// <returns></returns>
    public IEnumerator LoadUThreeDModelClickTag(string u3dModelTagPath)
    {
        // Waits one frame before looking for the tag bundle.
        yield return 10;
        string modelTagPathTemp = u3dModelTagPath;
        Debug.Log("testtesttesttesttesttesttesttesttest" + modelTagPathTemp);
        // Builds the tag bundle name from the extensionless base path. For ".../models/cat" with
        // unityVersionInt 5 this gives ".../models/catmodeltag5x_android.unity3d".
        if (GameGlobal.unityVersionValue >= 4)
        {
            modelTagPathTemp = modelTagPathTemp + "modeltag" + GameGlobal.unityVersionInt + "x_android.unity3d";
            Debug.Log("rrrrrrrrrrrrrrr" + modelTagPathTemp);
        }
        else
        {
            modelTagPathTemp = modelTagPathTemp + "modeltag" + "_android.unity3d";
        }
        Debug.Log("==modelTagPathTemp=33=" + modelTagPathTemp);
        // A tag bundle is optional; if the file is missing the coroutine ends with no effect.
        if (File.Exists(modelTagPathTemp))
        {
            modelTagPathTemp = "file://" + modelTagPathTemp;
            WWW wwwModel = new WWW(modelTagPathTemp);
            yield return wwwModel;
            if (wwwModel.isDone)
            {
                AssetBundle bundle = wwwModel.assetBundle;
                modelTagAssetBundle = bundle;
                bundle.LoadAllAssetsAsync();
                modelTagGameObject = Instantiate(bundle.mainAsset) as GameObject;
                wwwModel.assetBundle.Unload(false);
                // Goes under GameGlobal.modelTag with zero rotation and unit scale. Its position
                // is left to ResetModelTagPos.
                modelTagGameObject.transform.parent = GameGlobal.modelTag.transform;
                modelTagGameObject.transform.localEulerAngles = Vector3.zero;
                modelTagGameObject.transform.localScale = Vector3.one;
                //add script to modelTagGameObject
                modelTagGameObject.AddComponent<ResetModelTagPos>();
                GameGlobal.modelTag.transform.localScale = Vector3.one;
            }
        }
    }
    #endregion

    #region Load MXRFBX Model By OpenGL
    /// <summary>
    /// Store fbx model by OpenGL
    /// </summary>
    public void LoadMXRFBXModel(string tellalorFBXPath, float modelScale, string isModelAnimationLoop, string modelAnimationName)
    {
        // The path is built like the bundle path, but the file is used with its own name and
        // extension.
        string appPathRoot = appPath + defaultResourcePath;
        string pathTemp = appPathRoot + tellalorFBXPath;
        // The loop flag and clip name are stored because they are applied later, in
        // OnLoadModelSuccess.
        setModelAnimationLoop = isModelAnimationLoop;
        setModelAnimationName = modelAnimationName;
        if (File.Exists(pathTemp))
        {
            isExistModelFile = true;
            //reset the game logic
            SwitchToGyroTrackingMode();
            ButtonsAndModelsShowControl(1);
            //2014-08-01
            modelPath = pathTemp;
            DestroyLoadModelChilds();

            //param-6   THE MODEL tag,new ModelData()

            GameInteraction.MsgShowModelLoadingView();  //开启模型加载帧动画

            // CreatFbx returns the object right away, but it is placed and animated only when the
            // loader's LMS event fires with this object as target. modelScale is passed straight
            // to the loader.
            tellalorFBXModel = m_mxrfbxloaddec1.CreatFbx(modelPath, modelScale, new ModelData());
            Debug.Log("==creatModel==");
        }
        else
        {
            // A missing file changes no view and starts no load.
            isExistModelFile = false;
        }
    }
    #endregion


    #region Destroy all ar objects
    /// <summary>
    /// Destroy all ar objects
    /// </summary>
    public void DestroyUIAndModel()
    {
        // Clears the buttons under ARUI and the models under LoadModel, then frees the memory held
        // in this class.
        Debug.Log("== in DestroyUIAndModel ==");
        GameObject arUI = GameObject.Find("ARUI");
        if (null != arUI)
        {
            ModelControl.modelDestroyThisChilds(arUI);
        }

        GameObject loadModel = GameObject.Find("LoadModel");
        if (null != loadModel)
        {
            Debug.Log("==loadModel is not null==");
            ModelControl.modelDestroyThisChilds(loadModel);
        }
        DestroyModelMemory();
    }
    #endregion


    #region Destroy all R models and childs
    /// <summary>
    /// Like DestroyUIAndModel, but the ARUI buttons are kept.
    /// </summary>
    public void DestroyLoadModelChilds()
    {
        GameObject loadModel = GameObject.Find("LoadModel");
        if (null != loadModel)
        {
            ModelControl.modelDestroyThisChilds(loadModel);
        }
        DestroyModelMemory();
    }
    #endregion


    #region Destroy Model Memory
    /// <summary>
    /// Each field is set to null in both branches, so a second call finds nothing to release.
    /// Unload(true) also unloads the assets already loaded from the bundle. At the end, unused
    /// assets are unloaded and a garbage collection is forced.
    /// </summary>
    public void DestroyModelMemory()
    {
        Debug.Log("== in DestroyModelMemory ==");
		#region destory resource
		if (thisModelData != null)
		{
			thisModelData.destroy();
			thisModelData = null;
		}

		if (modelGameObject != null)
		{
			Destroy(modelGameObject);
			modelGameObject = null;
		}
		else
		{
			modelGameObject = null;
		}
		if (modelAssetBundle != null)
		{
			modelAssetBundle.Unload(true);
			modelAssetBundle = null;
		}
		else
		{
			modelAssetBundle = null;
		}
        if (modelTagGameObject != null)
        {
            Destroy(modelTagGameObject);
            modelTagGameObject = null;
        }
        else
        {
            modelTagGameObject = null;
        }
        if (modelTagAssetBundle != null)
        {
            modelTagAssetBundle.Unload(true);
            modelTagAssetBundle = null;
        }
        else
        {
            modelTagAssetBundle = null;
        }
		if (fourDModelGameObject != null)
		{
			Destroy(fourDModelGameObject);
			fourDModelGameObject = null;
		}
		else
		{
			fourDModelGameObject = null;
		}
		//2014-08-01
		Resources.UnloadUnusedAssets();

		//强制垃圾回收
		System.GC.Collect();
		#endregion
    }
    #endregion

    #region OnLoadModelSuccess
    private void OnLoadModelSuccess(ModelData modelData)
    {
        // The callback's data is stored even when its target is some other model, so
        // DestroyModelMemory releases whatever data came in last.
        thisModelData = modelData;
        if (tellalorFBXModel != null && modelData.target == tellalorFBXModel)
        {
            GameInteraction.MsgRemoveModelLoadingView();  //关闭模型加载动画
            //single model show
            //模型child
            GameObject loadModel = GameObject.Find("LoadModel");
            // If LoadModel is missing, the model stays where the loader made it and gets no
            // gesture component.
            if (loadModel != null)
            {
                tellalorFBXModel.transform.parent = loadModel.transform;
                tellalorFBXModel.transform.localPosition = Vector3.zero;
                if (m_gyrogameupdate.gyroBool)
                {
                    tellalorFBXModel.AddComponent<GestureControlForARGyro>();
                }
                else
                {
                    tellalorFBXModel.AddComponent<GestureControlForAR>();
                }
            }
            Debug.Log("=1=creatModel=scale=" + tellalorFBXModel.transform.localScale.x + "==loop==" + setModelAnimationLoop + "==name==" + setModelAnimationName);
            if (!isModelContainCollider && !onlyHaveOneButton)  //模型里不包含Collider
            {
                //开启设置canTap到AR按钮干扰模型
                StartCoroutine(EnableCanTapToSwitch());
            }
            // The model's legacy Animation component needs at least one clip for any playback to
            // start.
            GameGlobal.m_gamecontrol.setIsShowModel = true;
            Animation myAnimation = tellalorFBXModel.GetComponent<Animation>();
            if (myAnimation != null && myAnimation.GetClipCount() > 0)//Mecanim support
            {
                // A non-empty name plays that clip, looping only for the exact text "true". It is
                // not restarted if it is already playing.
                if (!setModelAnimationName.Equals(string.Empty))  //mecanim support
                {
                    if (!myAnimation.IsPlaying(setModelAnimationName))
                    {
                        if (setModelAnimationLoop.Equals("true"))
                        {
                            myAnimation[setModelAnimationName].wrapMode = WrapMode.Loop;
                        }
                        else
                        {
                            myAnimation[setModelAnimationName].wrapMode = WrapMode.Once;
                        }
                        myAnimation.Play(setModelAnimationName);
                    }
                }
                else
                {
                    // With no name, the default clip loops, but only if nothing is playing.
                    if (!myAnimation.isPlaying)
                    {
                        myAnimation.playAutomatically = true;
                        myAnimation.wrapMode = WrapMode.Loop;
                        myAnimation.Play();
                    }
                }
            }
        }
    }
    #endregion

    #region use for play model's animation by touch
    /// <summary>
    /// Uses the same clip rules as OnLoadModelSuccess, applied to the first child of LoadModel with
    /// the name and loop flag given by the caller. If LoadModel is empty or missing, nothing
    /// happens.
    /// </summary>
    public void TouchToPlayModelAnimation(string isLoop, string animationName)
    {
        GameObject loadModel = GameObject.Find("LoadModel");
        if (loadModel != null && loadModel.transform.childCount > 0)
        {
            GameObject childModel = loadModel.transform.GetChild(0).gameObject;
            Animation myAnimation = childModel.GetComponent<Animation>();
            if (myAnimation != null && myAnimation.GetClipCount() > 0)//Mecanim support
            {
                if (!animationName.Equals(string.Empty))  //mecanim support
                {
                    if (!myAnimation.IsPlaying(animationName))
                    {
                        if (isLoop.Equals("true"))
                        {
                            myAnimation[animationName].wrapMode = WrapMode.Loop;
                        }
                        else
                        {
                            myAnimation[animationName].wrapMode = WrapMode.Once;
                        }
                        myAnimation.Play(animationName);
                    }
                }
                else
                {
                    if (!myAnimation.isPlaying)
                    {
                        myAnimation.playAutomatically = true;
                        myAnimation.wrapMode = WrapMode.Loop;
                        myAnimation.Play();
                    }
                }
            }
        }
    }
    #endregion

    #region EnableCanTapToSwitch()
    /// <summary>
    /// EnableCanTapToSwitch() for use only
    /// </summary>
    public IEnumerator EnableCanTapToSwitch()
    {
        // The 2-second wait uses scaled time, so it stretches or stops with Time.timeScale.
        yield return new WaitForSeconds(2.0f);
        GameGlobal.m_modelclickcontrolforproduct.canTap = true;
    }
    #endregion

    #region Switch to fourDEperience Mode
    /// <summary>
    /// Switch to fourDEperience Mode
    /// </summary>
    public void SwitchToFourDExperienceMode()
    {
        Debug.Log("==SwitchToFourDExperienceMode==");
        GameObject loadModel = GameObject.Find("LoadModel");
        if (loadModel != null && loadModel.transform.childCount > 0)
        {
            // Takes the first child of LoadModel as the model for this mode. It adds
            // ControlModelTransform and lets that component set up rotation and scale.
            fourDModelGameObject = loadModel.transform.GetChild(0).gameObject;
            fourDModelGameObject.AddComponent<ControlModelTransform>();
            ControlModelTransform m_controlmodeltransform = fourDModelGameObject.GetComponent<ControlModelTransform>();
            if (m_controlmodeltransform != null)
            {
                m_controlmodeltransform.InitModelTransformRotAndScale();
            }
        }
    }
    #endregion

    #region Reset the scale of the model after leave fourD Mode
    /// <summary>
    /// Reverses SwitchToFourDExperienceMode. It needs both the stored model and LoadModel, and
    /// otherwise does nothing.
    /// </summary>
    public IEnumerator ResetFourDModelToNormal()
    {
        Debug.Log("==ResetFourDModelToNormal=0=");
        //if the model is loaded from memory,we can not get the script on it
        if (fourDModelGameObject != null)
        {
            GameObject loadModel = GameObject.Find("LoadModel");
            if (loadModel != null)
            {
                ControlModelTransform m_controlmodeltransform = fourDModelGameObject.GetComponent<ControlModelTransform>();
                if (m_controlmodeltransform != null)
                {
                    Destroy(m_controlmodeltransform);
                }
                // Destroy takes effect at the end of the frame, so waiting one frame lets
                // ControlModelTransform go before the model is moved back under LoadModel.
                yield return 2;
                fourDModelGameObject.transform.parent = loadModel.transform;
                fourDModelGameObject.transform.localPosition = Vector3.zero;
                //if game is not gyro mode,then enable the old gesturecontrolforar script
                if (!m_gyrogameupdate.gyroBool)
                {
                    // In normal mode the old gesture component is swapped for a new one and the
                    // rotation is zeroed. In gyro mode the rotation is left as it is.
                    GestureControlForAR m_gesturecontrolforar = fourDModelGameObject.GetComponent<GestureControlForAR>();
                    if (m_gesturecontrolforar != null)
                    {
                        Destroy(m_gesturecontrolforar);
                    }
                    fourDModelGameObject.transform.localEulerAngles = Vector3.zero;
                    fourDModelGameObject.AddComponent<GestureControlForAR>();
                }
            }
        }
    }
    #endregion

    #region switch to normal tracking mode
    public void SwitchToGyroTrackingMode()
    {
        //if game is gyro mode
        if (m_gyrogameupdate.gyroBool)
        {
            // Gyro mode turns on GyroGameUpdate and sets zero rotation on both LoadModel and the
            // root of its hierarchy.
            m_gyrogameupdate.enabled = true;
            Globals.TrackMgr.isGyroTrackingMode = true;
            GameObject loadModel = GameObject.Find("LoadModel");
            if (loadModel != null)
            {
                loadModel.transform.localEulerAngles = Vector3.zero;
                loadModel.transform.root.localEulerAngles = Vector3.zero;//因为合成拍照开启ARIDynEYE也是在这里激活
            }
        }
        //if game is normal mode
        else
        {
            Globals.TrackMgr.isGyroTrackingMode = false;
            GameObject loadModel = GameObject.Find("LoadModel");
            if (loadModel != null)
            {
                // Normal mode turns LoadModel to Y 90. That is the frame in which the AR load sets
                // its models to zero local rotation.
                loadModel.transform.localEulerAngles = new Vector3(0, 90f, 0f);
            }
        }
    }
    #endregion

    #region switch back to normal tracking mode
    /// <summary>
    /// Only acts in gyro mode: it stops gyro updates, shows the buttons and blocks taps. In normal
    /// mode it does nothing.
    /// </summary>
    public void SwitchToNormalTrackingMode()
    {
        //if game is gyro mode
        if (m_gyrogameupdate.gyroBool)
        {
            m_gyrogameupdate.enabled = false;
            Globals.TrackMgr.isGyroTrackingMode = false;
            ButtonsAndModelsShowControl(2);
            GameGlobal.m_modelclickcontrolforproduct.canTap = false;
        }

    }
    #endregion

    #region switch to Buttons
    public void SwitchModelToButtons()
    {
        // Shows the buttons and hides the model, stops all audio, then leaves gyro tracking.
        ButtonsAndModelsShowControl(2);
        GameInteraction.MsgStopAllAudio();
        SwitchToNormalTrackingMode();
        GameGlobal.m_gamecontrol.setIsShowModel = false;
    }
    #endregion

    #region Buttons And Models Show Control
    /// <summary>
    /// index = 0 ---show model and buttons
    /// index = 1 ---show model,not show buttons
    /// index = 2 ---show buttons,not show model
    /// index = 3 ---show none
    /// </summary>
    /// <param name="index"></param>
    public void ButtonsAndModelsShowControl(int index)
    {
        // Visibility is set through scale: zero hides an object and one shows it, while the
        // objects stay active. Index values outside 0 to 3 change nothing, and a missing object is
        // skipped.
        GameObject loadModel = GameObject.Find("LoadModel");
        GameObject aruiModel = GameObject.Find("ARUI");
        switch (index)
        {
            case 0:
                if (loadModel != null)
                {
                    loadModel.transform.localScale = Vector3.one;
                }
                if (aruiModel != null)
                {
                    aruiModel.transform.localScale = Vector3.one;
                }
                break;
            case 1:
                if (loadModel != null)
                {
                    loadModel.transform.localScale = Vector3.one;
                }
                if (aruiModel != null)
                {
                    aruiModel.transform.localScale = Vector3.zero;
                }
                break;
            case 2:
                if (loadModel != null)
                {
                    loadModel.transform.localScale = Vector3.zero;
                }
                if (aruiModel != null)
                {
                    aruiModel.transform.localScale = Vector3.one;
                }
                break;
            case 3:
                if (loadModel != null)
                {
                    loadModel.transform.localScale = Vector3.zero;
                }
                if (aruiModel != null)
                {
                    aruiModel.transform.localScale = Vector3.zero;
                }
                break;
            default:
                break;
        }
    }
    #endregion

    #region Set OnLine Buttons
    /// <summary>
    /// 显示按钮
    /// </summary>
    /// <param name="isCustomButton">是否是自定义按钮</param>
    public void ShowOnLineButton(float offlinePosX, float offlinePosY, string buttonId, int buttonType, bool isCustomButton, string buttonImagePath)
    {
        // The button comes from one of three sources. customButtons[buttonType] is used for custom
        // buttons. onLineButtonPrefab is used, with its texture loaded from a file, when an image
        // path is given and the file exists. onlineButtons[buttonType] is used otherwise.
        GameObject myCreateRefrenceButton;
        //是否为自定义按键
        if (isCustomButton)
        {
            Debug.Log("==not customButton==");
            // buttonType must be a valid index into the prefab array that is used.
            myCreateRefrenceButton = (GameObject)Instantiate(customButtons[buttonType]);
        }
        else
        {
            // An empty image path leaves pathTemp empty, and the file check is skipped.
            string pathTemp = string.Empty;
            if (!buttonImagePath.Equals(string.Empty))
            {
                pathTemp = appPath + defaultResourcePath + buttonImagePath;
            }
            Debug.Log("==pathTemp==" + pathTemp);
            if (!buttonImagePath.Equals(string.Empty) && File.Exists(pathTemp))
            {
                myCreateRefrenceButton = (GameObject)Instantiate(onLineButtonPrefab);
                Debug.Log("==out of Instantiate onLineButtonPrefab==");
                // The texture component sits on the prefab's first child. LoadTexture runs as a
                // coroutine on this component, so the image appears after this method returns.
                GameObject myImageButton = myCreateRefrenceButton.transform.GetChild(0).gameObject;
                LoadOnLineButtonTexture myLoadOnLineButtonTexture = myImageButton.transform.GetComponent<LoadOnLineButtonTexture>();
                Debug.Log("==out of LoadOnLineButtonTexture==");
                if (myLoadOnLineButtonTexture != null)
                {
                    StartCoroutine(myLoadOnLineButtonTexture.LoadTexture(pathTemp, buttonType));
                }
            }

            else
            {
                myCreateRefrenceButton = (GameObject)Instantiate(onlineButtons[buttonType]);
            }
        }

        Debug.Log("==out of if==");
        // X is negated and scaled by 2.1, and the offline Y becomes local Z scaled by 2.8. For
        // example, (1, 0.5) becomes (-2.1, 0, 1.4).
        UnityEngine.Vector3 offLinposition = new UnityEngine.Vector3(-offlinePosX * 2.1f / 1f, 0, offlinePosY * 2.8f / 1f);
        UnityEngine.Vector3 localScale = UnityEngine.Vector3.one * 1.2f;
        Debug.Log("==before find ARUI==");
        // ARUI must exist, because the result of Find is used here without a null check.
        myCreateRefrenceButton.transform.parent = GameObject.Find("ARUI").transform;
        Debug.Log("==out of find ARUI==");
        myCreateRefrenceButton.transform.localPosition = offLinposition;
        myCreateRefrenceButton.transform.localScale = localScale;
        // The name is a type prefix plus the id, so type 1 with id "7" gives "audio7". Other types
        // keep the name Instantiate gave the object.
        switch (buttonType)
        {
            case 0:
                myCreateRefrenceButton.name = "video" + buttonId;
                break;
            case 1:
                myCreateRefrenceButton.name = "audio" + buttonId;
                break;
            case 2:
                myCreateRefrenceButton.name = "model" + buttonId;
                break;
            case 3:
                myCreateRefrenceButton.name = "links" + buttonId;
                break;
            case 4:
                myCreateRefrenceButton.name = "image" + buttonId;
                break;
            default:
                break;
        }
        Debug.Log("==" + myCreateRefrenceButton.name + "==");
        // The tag tells online buttons apart from custom ones.
        if (!isCustomButton)
        {
            myCreateRefrenceButton.tag = "OnLineButton";
        }
        else
        {
            myCreateRefrenceButton.tag = "CustomButton";
        }
        Debug.Log("==out of ShowOnLineButton==");

    }
    #endregion

    #region Parse QRcode string
    public void ParseQRcode(string qrString)
    {
        // An empty string is skipped.
        if (qrString.Length > 0)
        {
            // Removing spaces and carriage returns means lines can be split on '\n' alone, whether
            // the input used LF or CRLF.
            qrString = qrString.Replace(" ", string.Empty);
            qrString = qrString.Replace("\r", string.Empty);
            // Lines are split after spaces and CRs are removed. An input with fewer than 3 lines
            // that starts with "TELLALOR" throws on index 2.
            string[] onlineResource = qrString.Split('\n');
            // The first line must match the expected header exactly, with the same case.
            if (onlineResource[0].Equals("TELLALOR"))
            {
                // int.Parse throws if the third line is not an integer.
                int index = int.Parse(onlineResource[2]);
            }
        }
    }
    #endregion
    #endregion
}
