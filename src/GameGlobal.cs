using UnityEngine;

///<summary>
///全局配置类
///</summary>
public class GameGlobal : MonoBehaviour {
	
	//sdk路径
	public static string appPath = string.Empty;
	//默认资源目录
	public static string defaultResourcePath = string.Empty;

	//Unity版本
	public static float unityVersionValue;
	public static int unityVersionInt;

	void Awake(){
		//Unity版本初始化
		string unityVersionString = Application.unityVersion;
		// Takes the major version and the first digit after its dot, dot-decimal whatever the
		// locale, so "5.6.7f1" gives 5.6 and an integer part of 5, "2017.4.1f1" 2017.4 and 2017.
		unityVersionValue = float.Parse(unityVersionString.Substring(0,unityVersionString.IndexOf('.')+2), System.Globalization.CultureInfo.InvariantCulture);
		unityVersionInt = Mathf.FloorToInt(unityVersionValue);

		// Every lookup below assumes these scene objects and components exist. A missing "Game",
		// "Sound", "ScanFrame" or main camera throws here, and the remaining statics stay null.
		game = GameObject.Find ("Game");
		sound = GameObject.Find ("Sound");
		scanFrame = GameObject.Find ("ScanFrame");
		modelTag = GameObject.Find ("ModelTag");
		m_gamecontrol = game.GetComponent<GameControl> ();
		m_modelclickcontrolforproduct = game.GetComponent<ModelClickControlForProduct> ();
		m_mxrsdkfunction = game.GetComponent<MXRSDKFunction> ();
		m_vxmlparse = game.GetComponent<VXMLParse> ();
		m_vjsonparse = game.GetComponent<VJsonParse> ();
		m_soundcontrol = sound.GetComponent<SoundControl> ();
		m_linemove = scanFrame.GetComponent<LineMove> ();
		m_drawline = Camera.main.GetComponent<DrawLine> ();
		m_sciencepublishgamecontrol = game.GetComponent<SciencePublishGameControl>();

		//科普中用的语音识别对象
		wordRecognition = GameObject.Find("WordRecognition");
		m_wordrecognitioncpntrol = wordRecognition.GetComponent<WordRecognitionControl>();

		// The app root path is read from a static field of the host Android app. This only works
		// on an Android player where that Java class is present.
		AndroidJavaClass androidJavaclass = new AndroidJavaClass("com.tellalor.iyike.constant.TELLALORConstant");
		appPath = androidJavaclass.GetStatic<string> ("APP_ROOT_PATH");
		defaultResourcePath = string.Empty;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public static GameObject game;
	public static GameObject sound;
	public static GameObject scanFrame;
	//是否需要处理中文路径
	public static bool handleChinesePath;
	//科普SDK中用的模型管理父对象
	public static GameObject modelTag;
	//总的游戏控制类
	public static GameControl m_gamecontrol;
	//科普SDK中的模型按钮点击控制类
	public static ModelClickControlForProduct m_modelclickcontrolforproduct;
	//AR科普SDK方法控制类
	public static MXRSDKFunction m_mxrsdkfunction;
	//科普SDK中XML解析类
	public static VXMLParse m_vxmlparse;
	//Custom类型科普资源解析类
	public static VJsonParse m_vjsonparse;
	public static SoundControl m_soundcontrol;
	public static LineMove m_linemove;
	//是否使用特效描边类
	public static DrawLine m_drawline;
	//科普SDK模型脚本控制类
	public static SciencePublishGameControl m_sciencepublishgamecontrol;

	//科普中的语音识别对象
	public static GameObject wordRecognition; //WordRecognition
	//科普中的语音识别对象控制类
	public static WordRecognitionControl m_wordrecognitioncpntrol;
}
