/*
 * Reads a book's config.xml to turn its scan pages into an ordered list of marker image paths for
 * the tracker and to decide the book's tracking mode. When a marker is recognised, it finds the
 * buttons and event actions tied to that marker and hands them to the game controllers.
 * ReadMarkerTrackingMode sets dreamBookMode, and ReadMarkerPathFromNewXML or ReadMarkerPath set
 * filePath, bookGUID and the marker arrays that the button, resource and collider readers depend
 * on. Until those run, filePath is empty, File.Exists returns false and those readers do nothing.
 * A marker index here is a position in the sorted markerIdValues array, the same position the
 * tracker receives in markerPaths. For a two-action button that includes a model, the model action
 * is sent at once and the other action is held in the Temp fields until the model loader raises
 * LMS.
 */
using System.IO;
using System.Collections;
using System.Xml.Serialization;
using System;
using System.Xml;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour so Unity calls Awake, OnEnable and OnDisable, which tie this object
/// to the model loader's LMS event.
/// </summary>
public class VXMLParse : MonoBehaviour {	
	
	/// <summary>
	/// Number of slots in the marker arrays: the child node count of the pages element, or the
	/// count of marker elements in the fallback reader.
	/// </summary>
	private int	markersCount;
	/// <summary>
	/// Full marker image paths in the order markerIdValues has after sorting; index j here is the
	/// index later passed back as markerIndex.
	/// </summary>
	private string[] markerPaths;
	/// <summary>
	/// Numbers drawn from each page_index or marker id. They are the keys into markerHash, and
	/// their positions after sorting define what a marker index means.
	/// </summary>
	private int[] markerIdValues;
	/// <summary>
	/// Marker id strings in document order. Index lookups go through markerHash instead, because
	/// sorting reorders markerIdValues but not this array.
	/// </summary>
	private string[] markerIdNames;
	/// <summary>
	/// Path of config.xml, set by the two marker readers and reused by every reader that does not
	/// build its own path.
	/// </summary>
	private string filePath = string.Empty;
	/// <summary>
	/// Marker name of the last marker handled by ReadMarkerTrackingButtons or ReadSameMarkerButton.
	/// </summary>
	private string currentMarkerIdName = string.Empty;
	/// <summary>
	/// Resource of the action being read by ReadButtonURL. It starts as the id from the event and
	/// is replaced by the path of the matching table entry.
	/// </summary>
	private string resourceURL = string.Empty;
	/// <summary>
	/// Book name that is prefixed to resolved model and image paths.
	/// </summary>
	private string bookGUID = string.Empty;
	/// <summary>
	/// Flag for the held non-model action, sent with it by OnLineButtonClickEventTemp.
	/// </summary>
	private bool isMoreButtonTemp = false;
	/// <summary>
	/// Model loader found on the main camera; its LMS event signals that a model has finished
	/// loading.
	/// </summary>
	private TELLALORFbxLoadDEC1 m_mxrfbxloaddec1;
	
	/// <summary>
	/// Last template_id value read by ReadMarkerTrackingMode.
	/// </summary>
	private int templateModeValueTemp = -1;
	
	//=========Button parameter temp===========
	private int buttonTypeTemp = -1;
	/// <summary>
	/// Held action state for a button whose event has a model action plus one other action.
	/// SetModelButtonClickParameter and SetOtherButtonClickParameter fill it, the two Temp senders
	/// send it, and ResetParameter clears it. buttonIdTemp is shared by both halves, and an empty
	/// value means nothing is pending.
	/// </summary>
	private string buttonIdTemp = string.Empty;
	private string  modelResourcePathTemp = string.Empty;
	private string resourceURLTemp = string.Empty;
	private Vector3 modelButtonPositionTemp = Vector3.zero;
	private Vector3 otherButtonPositionTemp = Vector3.zero;
	private float modelScaleTemp = 1;
	private string isModelAnimationLoopTemp = "false";
	private string modelAnimationNameTemp = string.Empty;
	
	/// <summary>
	/// Collider names for the model action read last. It is emptied by ResetParameter and matched
	/// against touched object names in TouchModelColliderEvent.
	/// </summary>
	private string[] modelColliderNames;
	/// <summary>
	/// Touch event id last passed to ReadModelColliderName; it is forwarded with every non-model
	/// collider touch.
	/// </summary>
	private string setColliderId = string.Empty;
	
	/// <summary>
	/// Set once ReadButtonURL has sent the first action of a two-action event that has no model, so
	/// the second action is skipped.
	/// </summary>
	private bool isAlreadySendMessage = false;
	
	private string EDITOR_PATH = "/Tools/Data/config1.xml";
	/// <summary>
	/// Maps each numeric marker value to its marker id string. Hashtable.Add throws
	/// ArgumentException on a duplicate key, so two markers yielding the same number stop the read.
	/// </summary>
	private Hashtable markerHash;
	
	/// <summary>
	/// Mode set by ReadMarkerTrackingMode. In WordRecognitionMode the marker readers build no
	/// paths, and the button readers take their word recognition branches.
	/// </summary>
	public DreamBookModes dreamBookMode = new DreamBookModes();

	

	// Use this for initialization
	void Awake () {
		// Awake runs before OnEnable, so the loader is fetched here before OnEnable subscribes to
		// it. The main camera must carry a TELLALORFbxLoadDEC1 for that subscription to work.
		m_mxrfbxloaddec1 = Camera.main.GetComponent<TELLALORFbxLoadDEC1>();
		// Starts empty so that TouchModelColliderEvent can loop safely before any collider list
		// has been read.
		modelColliderNames  = new string[0];
	}
	// Use this for Start
	void Start () {
	}
	
	// Set up TELLALORFbxLoadDEC1 delegate
	void OnEnable(){
		 // Subscribed while the component is enabled, so a finished model load can release the
		 // held non-model action.
		 m_mxrfbxloaddec1.LMS += OnLoadModelSuccess;
	}
	
	// Remove TELLALORFbxLoadDEC1 delegate
	void OnDisable(){ 
 		// Removed in step with OnEnable, so re-enabling the component does not add the handler
 		// twice.
 		m_mxrfbxloaddec1.LMS -= OnLoadModelSuccess; 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Fills the marker arrays from one pages element, whose child pages each hold a page_index and
	/// a marker_id. If page_index values give 3 and 1 with ids p3 and p1, and the sort leaves [1,
	/// 3], then markerPaths becomes [.../markers/p1.jpg, .../markers/p3.jpg] for suffix .jpg.
	/// </summary>
	private void ReadPages(XmlNode page, string bookName, string suffix){
		Debug.Log("into ReadPages method");
		XmlNodeList pageNodes = page.ChildNodes;
		// Array sizes come from every child node of the pages element, not only from the children
		// that turn out to be pages.
		markersCount = pageNodes.Count;
		markerPaths = new string[markersCount];
		markerIdValues = new int[markersCount];
		markerIdNames = new string[markersCount];
		// Arrays and hash are reallocated on each call, so when several pages elements sit under
		// scan_page, the last one read replaces the earlier ones.
		markerHash = new Hashtable();
		int k = 0;

		foreach(XmlNode subPageNode in pageNodes){
			foreach(XmlNode pageChildNode in subPageNode.ChildNodes){
				if(pageChildNode.Name == "page_index"){
					string pageIndex = pageChildNode.InnerText;
					// A page without page_index leaves its slot at 0.
					markerIdValues[k] = MathFunction.ExtractNumberFromString(pageIndex);
					Debug.Log(markerIdValues[k]);
				}
				
				if(pageChildNode.Name== "marker_id" ){
					string pageIdName = pageChildNode.InnerText;
					markerIdNames[k] = pageIdName;
					Debug.Log(markerIdNames[k]);
				}
			}
				
				// Once all of the page's children are read, its page_index and marker_id pair is
				// added and k advances to the next page, whatever the children's order.
				if (markerIdNames[k] != null)
				{
					markerHash.Add(markerIdValues[k], markerIdNames[k]);
					k++;
				}
		}
		// Sorting happens after the hash is filled. The hash still maps each value to its own name
		// even though the array positions move.
		MathFunction.InsertionSorter(markerIdValues);
		
		// In word recognition mode no paths are built and the tracker is not started from here.
		if(!dreamBookMode.Equals(DreamBookModes.WordRecognitionMode)){
			for(int j=0; j<markersCount;j++){				
				// With appPath A, book b, marker id p1 and suffix .JPG, the path is
				// Ab/markers/p1.JPG. This path has no defaultResourcePath between appPath and the
				// book.
				markerPaths[j] = MXRSDKFunction.appPath + bookName + "/markers/" + (string)markerHash[markerIdValues[j]] + suffix;
				Debug.Log("===j==="+j+"markerPaths[j]:"+markerPaths[j]);
			}
			// Hands the whole ordered array to the tracker. The index it reports later is a
			// position in this array and in markerIdValues.
			GameGlobal.m_mxrsdkfunction.OnLineTrack(markerPaths);
		}		
	}

 	/// <summary>
    /// Read markers path from XML , new config.xml
    /// </summary>
    public void ReadMarkerPathFromNewXML(string bookName)
    {
		// The suffix comes from whichever extension the markers folder actually holds, upper-case
		// checked first. If neither is found, the suffix is empty.
		string suffixName = CheckUpperOrLower(bookName);
		Debug.Log(suffixName);
		// bookGUID and filePath are set before the file is checked, so later readers point at this
		// book even when config.xml is missing.
		bookGUID = bookName;
		Debug.Log("==bookName=0="+bookName);
		filePath = MXRSDKFunction.appPath + MXRSDKFunction.defaultResourcePath + bookName + "/others/config.xml"; 
		Debug.Log("==filePath=="+filePath);
		
		if (File.Exists(filePath))
        {
			Debug.Log("xml is exist");
			
			XmlDocument xmldoc = new XmlDocument();
			// A null resolver stops XmlDocument from fetching external DTDs or entities while
			// loading; every loader in this class does the same.
			xmldoc.XmlResolver = null;
			xmldoc.Load(filePath);
			
			// The presence of elect_pages selects the layout: pages under scan_page when it is
			// there, otherwise the marker/id layout read by ReadMarkerPath.
			XmlNodeList pages = xmldoc.GetElementsByTagName("elect_pages");
			if(pages.Count != 0)
			{
				Debug.Log("elect_pages is exist");
				XmlNodeList paegNodes = xmldoc.GetElementsByTagName("pages");			
				
				// Both mode branches apply the same parent test, so every pages element directly
				// under scan_page goes to ReadPages whatever the mode.
				foreach(XmlNode page in paegNodes){
					if( dreamBookMode.Equals(DreamBookModes.WordRecognitionMode)){
						if(page.ParentNode.Name =="scan_page"){
							ReadPages(page,bookName,suffixName);
						}
					}else{
						if(page.ParentNode.Name == "scan_page"){
							ReadPages(page,bookName,suffixName);
						}				
					}
				}
			}else{
				// The fallback loads the same file again and keeps the suffix found above.
				ReadMarkerPath(bookName,suffixName);
				
			}
    	}else{
			Debug.Log("xml is not exist");
		}
    }
	
	/// <summary>
    /// Read markers path from XML
    /// </summary>
    public void ReadMarkerPath(string bookName, string suffix)
    {
		// Reads the layout where each marker element has an id child. The id text is both the
		// marker name and the source of its number.
		bookGUID = bookName;
		Debug.Log("==bookName=0="+bookName);
		filePath = MXRSDKFunction.appPath + MXRSDKFunction.defaultResourcePath + bookName + "/others/config.xml"; 
		Debug.Log("==filePath=="+filePath);
		if (File.Exists(filePath))
        {
			Debug.Log("==bookName=1=");
        	XmlDocument xmldoc = new XmlDocument();
        	xmldoc.XmlResolver = null;
        	xmldoc.Load(filePath);
        	XmlNodeList markerNodes = xmldoc.GetElementsByTagName("marker");
			
			// Each id child advances k, so the arrays expect one id per marker element. More ids
			// than markers overruns the arrays, and a marker without an id leaves a 0 slot.
			markersCount = markerNodes.Count;
			markerPaths = new string[markersCount];
			markerIdValues = new int[markersCount];
        	markerIdNames = new string[markersCount];
			markerHash = new Hashtable();
			
			int k = 0;
        	foreach (XmlNode markerNode in markerNodes)
			{

				foreach( XmlNode markerChildNode in markerNode.ChildNodes)
				{
					if(markerChildNode.Name == "id")
					{
						string markerIdName = markerChildNode.InnerText;
						markerIdNames[k] = markerIdName;
						markerIdValues[k] = MathFunction.ExtractNumberFromString(markerIdName);
						markerHash.Add(markerIdValues[k], markerIdNames[k]);
						k++;
					}
				}
			}
			MathFunction.InsertionSorter(markerIdValues);
			if(!dreamBookMode.Equals(DreamBookModes.WordRecognitionMode)){
				for(int j=0; j<markersCount;j++){
					markerPaths[j] = MXRSDKFunction.appPath + bookName + "/markers/" + (string)markerHash[markerIdValues[j]] + suffix;	
					Debug.Log("===j==="+j+"markerPaths[j]"+markerPaths[j]);
				}
				GameGlobal.m_mxrsdkfunction.OnLineTrack(markerPaths);
			}
    	}
    }
	/// <summary>
	/// Checks the upper or lower.
	/// </summary>
	/// <returns>
	/// The upper or lower.
	/// </returns>
	/// <param name='bookName'>
	/// Book name.
	/// </param>
	private string CheckUpperOrLower(string bookName)
	{
		// Returns the marker image extension by probing this book's markers folder with two search
		// patterns. The upper-case pattern is tested first, so .JPG is returned whenever it
		// matches anything. A missing folder or no match returns string.Empty.
		string marker_path = MXRSDKFunction.appPath + MXRSDKFunction.defaultResourcePath + bookName + "/markers/";
		if(Directory.Exists(marker_path))
		{
			string[] files = Directory.GetFiles(marker_path, "*.JPG");
			string[] files1 = Directory.GetFiles(marker_path, "*.jpg");
			if(files.Length>0){
				return  ".JPG";
			}
			else if(files1.Length>0)
			{
				
				return ".jpg";
			}
			else{
				Debug.Log("no jpg or JPG");
				return string.Empty;
			}
		}
		else
		{
			Debug.Log("can not find this dir");
			return string.Empty;
		}
	}
	
	
	/// <summary>
    /// Read markerTracking mode from XML
    /// </summary>
    public void ReadMarkerTrackingMode(string bookName)
    {			
		// Builds its own path from GameGlobal instead of using the filePath field, so it can run
		// before the marker readers. The mode stays CustomBooksMode when the file or template_id
		// is absent.
		string filePath = GameGlobal.appPath + GameGlobal.defaultResourcePath + bookName + "/others/config.xml";
		
		DreamBookModes theDreamBookMode = DreamBookModes.CustomBooksMode;
		
		Debug.Log("==configPath=="+filePath);
		if (File.Exists(filePath))
		{
			Debug.Log("==templateModeValue==00");
			XmlDocument xmldoc = new XmlDocument();
			xmldoc.XmlResolver = null;
			xmldoc.Load(filePath);
			XmlNodeList TemplateNodes = xmldoc.GetElementsByTagName("template_id");
			Debug.Log("==templateModeValue==0");
			if(TemplateNodes.Count > 0)
			{
				Debug.Log("==templateModeValue==1");
				// Every template_id is visited. With several, the last one that is not 9 decides
				// the mode, and a 9 leaves the mode as earlier nodes set it. int.Parse throws
				// FormatException on non-numeric text.
				foreach (XmlNode TemplateNode in TemplateNodes)
				{
					int templateModeValue = int.Parse(TemplateNode.InnerText);	
					Debug.Log("==templateModeValue==2");
					templateModeValueTemp = templateModeValue;
					Debug.Log("==templateModeValue=="+templateModeValue);
					if(templateModeValue == 9)
					{
						Debug.Log("==templateModeValue==3");
					}else{
						XmlNode parentNode = TemplateNode.ParentNode;
						// track_mode is looked up as a sibling of template_id. A value of 5
						// selects WordRecognitionMode; any other value, or a missing node, selects
						// CustomBooksMode.
						XmlNode trackModeNode = parentNode.SelectSingleNode("track_mode"); 
						Debug.Log("==trackMode==0");
						
						if(trackModeNode != null)
						{
							int trackModeValue = int.Parse(trackModeNode.InnerText);
							Debug.Log("==trackModeValue==:"+trackModeValue);
							if(trackModeValue == 5)
							{
								theDreamBookMode = DreamBookModes.WordRecognitionMode;
							}else{
								theDreamBookMode = DreamBookModes.CustomBooksMode;
							}
						}else{
							Debug.Log("==trackMode==1");
							theDreamBookMode = DreamBookModes.CustomBooksMode;
						}
					}
				}
			}
		}	
		
		Debug.Log("==dreamBookMode=="+theDreamBookMode);
		// The mode is pushed to both controllers and to this object so that all three agree.
		GameGlobal.m_gamecontrol.dreamBookMode = theDreamBookMode;
		GameGlobal.m_wordrecognitioncpntrol.dreamBookMode = theDreamBookMode;
		
		dreamBookMode = theDreamBookMode;
    }
	
	/// <summary>
    /// Read markerTracking buttons from XML -- first time
    /// </summary>
    public void ReadMarkerTrackingButtons(int markerIndex)
    {
		// Runs when a marker is first recognised. A button belongs to the marker when its
		// action_type is DE_ACTION_3D_BUTTON and the last child of its parent's last child holds
		// the marker name. One match fires its action directly; otherwise CustomBooksMode shows
		// every matching button and WordRecognitionMode resets recognition.
		Debug.Log("==markerIndex== "+markerIndex);
		Debug.Log("in method ReadMaekerTrackingButtons");
		// markerIndex is a position in the sorted markerIdValues. An index outside the array
		// throws, and a value missing from markerHash gives null, so ToString throws.
		string markerIdName =  markerHash[markerIdValues[markerIndex]].ToString();		
		Debug.Log("== dreamBookMode == "+DreamBookModes.WordRecognitionMode);
		currentMarkerIdName = markerIdName;
		Debug.Log("==markerIdName=="+markerIdName);
    	string buttonId = string.Empty;
		int buttonType = -1;
		
		float posX = 0;
		float posZ = 0;
		// Uses the filePath field, so one of the marker readers must have run for this book first.
		if (File.Exists(filePath))
        {
        	XmlDocument xmldoc = new XmlDocument();
        	xmldoc.XmlResolver = null;
        	xmldoc.Load(filePath);
			
        	XmlNodeList buttonNodes = xmldoc.GetElementsByTagName("action_type");
			
			int buttonCount = 0;
			// The counting pass only chooses the branch below. A button whose parent's last child
			// has no children makes LastChild null, and the dereference throws.
			foreach (XmlNode buttonNode in buttonNodes)
			{
				string buttonType1 = buttonNode.InnerText;
				if(Equals(buttonType1, "DE_ACTION_3D_BUTTON"))
				{
					XmlNode parentNode = buttonNode.ParentNode;
					XmlNode lastNode = parentNode.LastChild;
					XmlNode lastNode1 = lastNode.LastChild;
					
					if(lastNode1.InnerText.Equals(markerIdName))
					{
						buttonCount ++;
					}			
				}
			}
			Debug.Log("==buttonCount=X="+buttonCount);
			// Example: one 3D button ending in p1 whose event action is DE_ACTION_2D_VIDEO goes
			// straight to ReadButtonURL, and recognition is switched back on.
			if(buttonCount == 1)
			{
				XmlNodeList buttonNode1s = xmldoc.GetElementsByTagName("action_type");				
				foreach (XmlNode buttonNode1 in buttonNode1s)
				{//read the  detail information of the button type is 3d
					string buttonType2 = buttonNode1.InnerText;
					if(Equals(buttonType2, "DE_ACTION_3D_BUTTON"))
					{
						XmlNode parentNode = buttonNode1.ParentNode;
						XmlNode lastNode = parentNode.LastChild;
						XmlNode lastNode1 = lastNode.LastChild;
						
						if(lastNode1.InnerText.Equals(markerIdName))
						{
							// The button's own action_id is its parent's first child. It is then
							// looked up among all action_id elements to reach its event
							// definition.
							buttonId = parentNode.FirstChild.InnerText;
							
							XmlNodeList buttonNode2s = xmldoc.GetElementsByTagName("action_id");								
								
							foreach (XmlNode buttonNode2 in buttonNode2s)
							{
								if(buttonNode2.InnerText.Equals(buttonId))
								{
									XmlNode parentNode2 = buttonNode2.ParentNode;	//read the information of the button
									XmlNode lastNode2 = parentNode2.LastChild;		//read the information of parameters
									XmlNode firstNode2 = lastNode2.FirstChild;      //<events>
									XmlNode lastNode3 = firstNode2.LastChild;       //read the last of events
									XmlNode parameterNode = lastNode3.FirstChild; 	//<event>的第一个（parameters）
									
									// Only the last event's parameters are read, and among them
									// the last action_type text decides buttonType; an unknown
									// text leaves it at -1.
									if(parameterNode != null)
									{
										foreach(XmlNode parameterChildNode in parameterNode.ChildNodes)
										{
											if(parameterChildNode.Name == "action_type")
											{
												switch(parameterChildNode.InnerText)
												{
													case "DE_ACTION_2D_VIDEO":
														buttonType = (int)DeActionType.DE_ACTION_2D_VIDEO;
														break;
													case "DE_ACTION_AUDIO":
														buttonType = (int)DeActionType.DE_ACTION_AUDIO;
														break;
													case "DE_ACTION_3D_MODEL":
														buttonType = (int)DeActionType.DE_ACTION_3D_MODEL;
														break;
													case "DE_ACTION_WEBSITE":
														buttonType = (int)DeActionType.DE_ACTION_WEBSITE;
														break;
													case "DE_ACTION_2D_IMAGE":
														buttonType = (int)DeActionType.DE_ACTION_2D_IMAGE;
														break;
													default :
														break;
												}
											}
										}
										Debug.Log("buttonId==="+buttonId);
	 									Debug.Log("buttonType==="+buttonType);
										
										// Non-model actions switch recognition back on after being
										// sent; the model branches leave RunRecognition as it is.
										if(buttonType !=(int)DeActionType.DE_ACTION_3D_MODEL)
										{
											Debug.Log("==not model button in ReadMarkerTrackingButtons==");
											
											ReadButtonURL(buttonType, buttonId, Vector3.zero, false);
											Globals.TrackMgr.RunRecognition = true;
										}else if(!dreamBookMode.Equals(DreamBookModes.WordRecognitionMode))
										{
											
											Debug.Log("==dreamBookMode.Equals(DreamBookModes.WordRecognitionMode== "+dreamBookMode);
											// x and z come from the button's position child and
											// are only logged; the ReadButtonURL call below passes
											// Vector3.zero as the position.
											foreach (XmlNode parameterNode1 in lastNode)
											{//get the position of the button
												switch (parameterNode1.Name)
												{
													case "position":	
														foreach(XmlNode itemNode in parameterNode1.ChildNodes)
														{
															switch(itemNode.Name){
																case "x":
																	posX = float.Parse(itemNode.InnerText, CultureInfo.InvariantCulture);
																	break;
																case "z":
																	posZ = float.Parse(itemNode.InnerText, CultureInfo.InvariantCulture);
																	break;
															}
														}
														break;
												}
											}
											Debug.Log("posX1==="+posX);
											Debug.Log("posZ1==="+posZ);
											// Marks the SDK as showing a single button before the
											// model action is sent.
											MXRSDKFunction.onlyHaveOneButton = true;
											ReadButtonURL(buttonType, buttonId, Vector3.zero, false);
										}else{
											Debug.Log("==read to into GameGlobal.m_wordrecognitioncpntrol.LoadModel==");
											// In word recognition mode the model is loaded by that
											// controller instead of going through ReadButtonURL.
											GameGlobal.m_wordrecognitioncpntrol.LoadModel();
										}
									}
								}
							}
						}
					}
				}
			}else if( dreamBookMode.Equals(DreamBookModes.CustomBooksMode))
			{
				// Reached for a count of zero as well. Then no button matches and nothing is
				// shown, though onlyHaveOneButton is still cleared.
				MXRSDKFunction.onlyHaveOneButton = false;//because there are more two buttons,so it is set as false
				XmlNodeList buttonNode1s = xmldoc.GetElementsByTagName("action_type");				
				foreach (XmlNode buttonNode1 in buttonNode1s)
				{
					string buttonType2 = buttonNode1.InnerText;
					if(Equals(buttonType2, "DE_ACTION_3D_BUTTON"))
					{
						
						XmlNode parentNode = buttonNode1.ParentNode;
						XmlNode lastNode = parentNode.LastChild;
						XmlNode lastNode1 = lastNode.LastChild;
						
						if(lastNode1.InnerText.Equals(markerIdName))
						{
							buttonId = parentNode.FirstChild.InnerText;
							
							// The image path is resolved from the button's image_id, and is empty
							// when the button has none.
							string buttonImageResourcePath = ReadButtonImagePath(lastNode);
							
							// posX, posZ and buttonType are declared outside the button loop, so a
							// button lacking a position or a known action_type reuses the previous
							// button's values.
							foreach (XmlNode parameterNode1 in lastNode)
							{
								if(parameterNode1.Name == "position")
								{
									foreach(XmlNode positionNode in parameterNode1.ChildNodes)
									{
										switch(positionNode.Name){
											case "x":
												posX = float.Parse(positionNode.InnerText, CultureInfo.InvariantCulture);
												break;
											case "z":
												posZ = float.Parse(positionNode.InnerText, CultureInfo.InvariantCulture);
												break;
										}
									}
								}
							}
							XmlNodeList buttonNode2s = xmldoc.GetElementsByTagName("action_id");
							int k = 0;
							foreach (XmlNode buttonNode2 in buttonNode2s)
							{
								k ++;
								if(Equals(buttonNode2.InnerText, buttonId))
								{
									XmlNode parentNode2 = buttonNode2.ParentNode;
									XmlNode lastNode2 = parentNode2.LastChild;
									
									XmlNode firstNode2 = lastNode2.FirstChild;      //<events>
									XmlNode lastNode3 = firstNode2.LastChild;       //read the last of events
									XmlNode parametersNode = lastNode3.FirstChild;
							
									if(parametersNode != null)
									{
										int k1 =0;
										foreach(XmlNode parametersNode1 in parametersNode.ChildNodes)
										{
											k1++;	
											if(Equals(parametersNode1.Name, "action_type"))
											{
												switch(parametersNode1.InnerText)
												{
													case "DE_ACTION_2D_VIDEO":
														buttonType = (int)DeActionType.DE_ACTION_2D_VIDEO;
														break;
													case "DE_ACTION_AUDIO":
														buttonType = (int)DeActionType.DE_ACTION_AUDIO;
														break;
													case "DE_ACTION_3D_MODEL":
														buttonType = (int)DeActionType.DE_ACTION_3D_MODEL;
														break;
													case "DE_ACTION_WEBSITE":
														buttonType = (int)DeActionType.DE_ACTION_WEBSITE;
														break;
													case "DE_ACTION_2D_IMAGE":
														buttonType = (int)DeActionType.DE_ACTION_2D_IMAGE;
														break;
													default :
														break;
												}
												Debug.Log("==buttonType=="+buttonType);
											}
										}
										Debug.Log("buttonId==="+buttonId);
	 									Debug.Log("buttonType==="+buttonType);
										
										Debug.Log("posX2===" + posX);
										Debug.Log("posZ2===" + posZ);
										 
										// One call per matching action_id shows the button at its
										// x/z position with its image, passing false for the last
										// flag.
										GameGlobal.m_mxrsdkfunction.ShowOnLineButton(posX, posZ,buttonId, buttonType, false, buttonImageResourcePath);
									}
								}
							}
						}
					}
				}
			} else if(dreamBookMode.Equals(DreamBookModes.WordRecognitionMode)){
				// In word recognition mode with no single button, the controller's parameters are
				// reset and recognition resumes.
				GameGlobal.m_wordrecognitioncpntrol.WordRecognitionResetParameter();
				Globals.TrackMgr.RunRecognition = true;
			}
    	}
    }

	/// <summary>
    /// Read markerTracking buttons from XML ,When recognize the same image targets
    /// </summary>
    public void ReadSameMarkerButton(int markerIndex)
    {
		// Used when the same marker is recognised again. The XML button count is topped up with
		// custom buttons from the JSON reader, and only a total of exactly one is acted on.
		Debug.Log("==in ReadSameMarkerButton==");
		string markerIdName = markerHash[markerIdValues[markerIndex]].ToString();		
		currentMarkerIdName = markerIdName;
		Debug.Log("==markerIdName=="+markerIdName);
    	string buttonId = string.Empty;
		int buttonType = -1;
		
		float posX = 0;
		float posZ = 0;
		if (File.Exists(filePath))
        {
        	XmlDocument xmldoc = new XmlDocument();
        	xmldoc.XmlResolver = null;
        	xmldoc.Load(filePath);
			
        	XmlNodeList buttonNodes = xmldoc.GetElementsByTagName("action_type");
			
			int buttonCount = 0;
			foreach (XmlNode buttonNode in buttonNodes)
			{
				string buttonType1 = buttonNode.InnerText;
				if(Equals(buttonType1, "DE_ACTION_3D_BUTTON"))
				{
					XmlNode parentNode = buttonNode.ParentNode;
					XmlNode lastNode = parentNode.LastChild;
					XmlNode lastNode1 = lastNode.LastChild;
					
					if(lastNode1.InnerText.Equals(markerIdName))
					{
						buttonCount ++;
					}			
				}
			}
			
			int markerNameValue = GetMarkerNameValue(markerIndex); 
			// The JSON reader is queried by book and numeric marker value, not by marker name.
			// Example: one XML button and two custom buttons give 3, so nothing is sent.
			int customButtonsCount =  GameGlobal.m_vjsonparse.ReadCustomButtonsCount(bookGUID, markerNameValue);
			buttonCount += customButtonsCount;
			
			Debug.Log("==buttonCount=X="+buttonCount);
			if(buttonCount == 1)		
			{
				XmlNodeList buttonNode1s = xmldoc.GetElementsByTagName("action_type");				
				foreach (XmlNode buttonNode1 in buttonNode1s)
				{
					string buttonType2 = buttonNode1.InnerText;
					if(Equals(buttonType2, "DE_ACTION_3D_BUTTON"))
					{
						XmlNode parentNode = buttonNode1.ParentNode;
						XmlNode lastNode = parentNode.LastChild;
						XmlNode lastNode1 = lastNode.LastChild;
						
						
						if(lastNode1.InnerText.Equals(markerIdName))
						{
							buttonId = parentNode.FirstChild.InnerText;
XmlNodeList buttonNode2s = xmldoc.GetElementsByTagName("action_id");								
								
							foreach (XmlNode buttonNode2 in buttonNode2s)
							{
								if(buttonNode2.InnerText.Equals(buttonId))
								{
									XmlNode parentNode2 = buttonNode2.ParentNode;		//read the information of the button
									XmlNode lastNode2 = parentNode2.LastChild;			//read the information of parameters
									XmlNode firstNode2 = lastNode2.FirstChild;      		//<events>
									XmlNode lastNode3 = firstNode2.LastChild;       	//read the last of events
									XmlNode parameterNode = lastNode3.FirstChild; 		//<event>的第一个（parameters）
									
									if(parameterNode != null)
									{
										foreach(XmlNode parameterNode1 in parameterNode.ChildNodes){
											if(parameterNode1.Name == "action_type")
											{
												switch(parameterNode1.InnerText)
												{
													case "DE_ACTION_2D_VIDEO":
														buttonType = (int)DeActionType.DE_ACTION_2D_VIDEO;
														break;
													case "DE_ACTION_AUDIO":
														buttonType = (int)DeActionType.DE_ACTION_AUDIO;
														break;
													case "DE_ACTION_3D_MODEL":
														buttonType = (int)DeActionType.DE_ACTION_3D_MODEL;
														break;
													case "DE_ACTION_WEBSITE":
														buttonType = (int)DeActionType.DE_ACTION_WEBSITE;
														break;
													case "DE_ACTION_2D_IMAGE":
														buttonType = (int)DeActionType.DE_ACTION_2D_IMAGE;
														break;
													default :
														break;
												}
											}
										}
										Debug.Log("buttonId==="+buttonId);
	 									Debug.Log("buttonType==="+buttonType);
										
										if(buttonType != (int)DeActionType.DE_ACTION_3D_MODEL)
										{
											// Unlike the first-recognition path, recognition is
											// not switched back on here.
											ReadButtonURL(buttonType, buttonId,Vector3.zero, false);
										}else{
											foreach (XmlNode parameterNode1 in lastNode)
											{
												switch (parameterNode1.Name)
												{
													case "position":	
														foreach(XmlNode itemNode in parameterNode1.ChildNodes)
														{
															switch(itemNode.Name){
																case "x":
																	posX = float.Parse(itemNode.InnerText, CultureInfo.InvariantCulture);
																	break;
																case "z":
																	posZ = float.Parse(itemNode.InnerText, CultureInfo.InvariantCulture);
																	break;
															}
														}
														break;
												}
											}
											Debug.Log("posX3==="+posX);
											Debug.Log("posZ3==="+posZ);
											MXRSDKFunction.onlyHaveOneButton = true;
											ReadButtonURL(buttonType, buttonId,Vector3.zero, false);
										}
									}
								}
							}
						}
					}
				}
			}
    	}
    }
	
	/// <summary>
    /// Read 3d_model and 3D_sound from XML
    /// </summary>
    public void ReadResourcesIdFromXML(int markerIndex, string bookName, bool isFirst)
    {
		// Builds the config path locally, so the filePath field is not changed, and acts only when
		// the marker has exactly one 3D button. With isFirst, a model action instantiates the
		// model bundle and any other action fires at once; without isFirst, model actions are
		// ignored.
		string markerIdName = markerHash[markerIdValues[markerIndex]].ToString();		
		Debug.Log("==markerIdName=="+markerIdName);
    	string buttonId = string.Empty;
		int buttonType = -1;
		
		string filePath = MXRSDKFunction.appPath + MXRSDKFunction.defaultResourcePath + bookName + "/others/config.xml";
		if (File.Exists(filePath))
        {
        	XmlDocument xmldoc = new XmlDocument();
        	xmldoc.XmlResolver = null;
			xmldoc.Load(filePath);
        	XmlNodeList buttonNodes = xmldoc.GetElementsByTagName("action_type");
			
			int buttonCount = 0;
			foreach (XmlNode buttonNode in buttonNodes)
			{
				string buttonType1 = buttonNode.InnerText;
				if(Equals(buttonType1, "DE_ACTION_3D_BUTTON"))
				{
					XmlNode parentNode = buttonNode.ParentNode;
					XmlNode lastNode = parentNode.LastChild;
					XmlNode lastNode1 = lastNode.LastChild;
					
					if(lastNode1.InnerText.Equals(markerIdName))
					{
						buttonCount ++;
					}			
				}
			}
			Debug.Log("==buttonCount=X="+buttonCount);
			if(buttonCount == 1)
			{
				XmlNodeList buttonNode1s = xmldoc.GetElementsByTagName("action_type");				
				foreach (XmlNode buttonNode1 in buttonNode1s)
				{
					string buttonType2 = buttonNode1.InnerText;
					if(Equals(buttonType2, "DE_ACTION_3D_BUTTON"))
					{
						XmlNode parentNode = buttonNode1.ParentNode;
						XmlNode lastNode = parentNode.LastChild;
						XmlNode lastNode1 = lastNode.LastChild;
						if(lastNode1.InnerText.Equals(markerIdName))
						{
							buttonId = parentNode.FirstChild.InnerText;
			XmlNodeList buttonNode2s = xmldoc.GetElementsByTagName("action_id");								
								
							foreach (XmlNode buttonNode2 in buttonNode2s)
							{
								if(buttonNode2.InnerText.Equals(buttonId))
								{
									XmlNode parentNode2 = buttonNode2.ParentNode;		//read the information of the button
									XmlNode lastNode2 = parentNode2.LastChild;			//read the information of parameters
									XmlNode firstNode2 = lastNode2.FirstChild;      		//<events>
									XmlNode lastNode3 = firstNode2.LastChild;       	//read the last of events
									XmlNode parameterNode = lastNode3.FirstChild; 		//<event>的第一个（parameters）
									
									if(parameterNode != null)
									{
										foreach(XmlNode parameterNode2 in parameterNode.ChildNodes)
										{
										if(parameterNode2.Name == "action_type")
										{
											switch(parameterNode2.InnerText)
											{
												case "DE_ACTION_2D_VIDEO":
													buttonType = (int)DeActionType.DE_ACTION_2D_VIDEO;
													break;
												case "DE_ACTION_AUDIO":
													buttonType = (int)DeActionType.DE_ACTION_AUDIO;
													break;
												case "DE_ACTION_3D_MODEL":
													buttonType = (int)DeActionType.DE_ACTION_3D_MODEL;
													break;
												case "DE_ACTION_WEBSITE":
													buttonType = (int)DeActionType.DE_ACTION_WEBSITE;
													break;
												case "DE_ACTION_2D_IMAGE":
													buttonType = (int)DeActionType.DE_ACTION_2D_IMAGE;
													break;
												default :
													break;
											}
										}
										}									
										Debug.Log("buttonId==="+buttonId);
	 									Debug.Log("buttonType==="+buttonType);
	 										Debug.Log("ddddddddddddddd");
										if(isFirst)
										{
											if(buttonType == (int)DeActionType.DE_ACTION_3D_MODEL)
											{
												// model_id is searched among the children of the
												// parameters' last child; if it is missing,
												// modelName stays empty.
												XmlNode lastNode4 = parameterNode.LastChild;
												string modelName = string.Empty;
												foreach (XmlNode parameterNode1 in lastNode4.ChildNodes)
												{
													if(parameterNode1.Name.Equals("model_id"))
													{
														modelName =parameterNode1.InnerText;
													}
												}
												Debug.Log("==modelName=="+modelName);
												// The bundle name is the model name with its spaces
												// removed. Book b, marker p1 and model Red Car give
												// b/p1/Red Car/RedCar.unity3d.
												string bundleName = modelName.Replace(" ",string.Empty);
												string modelPath = bookName + "/" + markerIdName +"/" + modelName + "/" + bundleName + ".unity3d";	
												Debug.Log("eeeeeeeeeeeeeee");
												Debug.Log("==modelPath=="+modelPath);
												
												GameGlobal.m_sciencepublishgamecontrol.InstantiateUThreeDModel(modelPath);
											}else{
												GameGlobal.m_sciencepublishgamecontrol.OtherButtonClickEvent(buttonType, buttonId, string.Empty, Vector3.zero, false);
											}
										}else{
											if(buttonType != (int)DeActionType.DE_ACTION_3D_MODEL)
											{
												GameGlobal.m_sciencepublishgamecontrol.OtherButtonClickEvent(buttonType, buttonId, string.Empty, Vector3.zero, false);
											}
										}
									}
								}
							}
						}
					}
				}
			}
    	}
    }
	
	/// <summary>
    /// Read button image URL from XML
    /// </summary>
    public string ReadButtonImagePath(XmlNode parameters)
	{
		// Turns each image_id among the button's parameters into bookGUID plus the last child text
		// of the image element whose first child equals that id. An unmatched id is returned raw,
		// without the prefix, and no image_id yields an empty string. The file is reloaded for
		// every image_id found.
		string buttonImageResourcePath = string.Empty;
		foreach (XmlNode parameterNode in parameters)//read the parameters
		{
			if(parameterNode.Name.Equals("image_id"))//truck there are image_id in the parameters
			{
				 buttonImageResourcePath = parameterNode.InnerText;
				
				if (File.Exists(filePath))
				{
					XmlDocument xmldoc = new XmlDocument();
					xmldoc.XmlResolver = null;
					xmldoc.Load(filePath);
					XmlNodeList imageNodes = xmldoc.GetElementsByTagName("image");
					foreach (XmlNode imageNode in imageNodes)
					{
						
						XmlNode firstNode = imageNode.FirstChild;
						if(firstNode.InnerText.Equals(buttonImageResourcePath))
						{
							XmlNode lastNode = imageNode.LastChild;
							buttonImageResourcePath = lastNode.InnerText; //resourceId change to the resource url
							
							buttonImageResourcePath =  bookGUID + buttonImageResourcePath;//resourceId change to the resource url
							
						}
						
					}
				}
			}
		}
		return buttonImageResourcePath;
	}
	
	/// <summary>
    /// Read button URL from XML
    /// </summary>
    public void ReadButtonURL(int buttonType, string buttonId, Vector3 position,bool isMoreButton)
    {
		// Finds the event of buttonId and acts on the number of actions i in its last event. With
		// one action it fires at once. With two, it fires the first when neither is a model, or
		// sends the model now and holds the other until LMS. With more than two, each action is
		// parsed but none is sent.
		Debug.Log("==ReadButtonURL==0"+buttonType+"=="+buttonId+"=="+isMoreButton);
		Debug.Log("==ReadButtonURL==0 filepath:"+filePath);
		if (File.Exists(filePath))
        {
        	XmlDocument xmldoc = new XmlDocument();
        	xmldoc.XmlResolver = null;
        	xmldoc.Load(filePath);			
        	XmlNodeList buttonNodes = xmldoc.GetElementsByTagName("action_id");
			
			foreach (XmlNode buttonNode in buttonNodes)
			{
				if(buttonNode.InnerText.Equals(buttonId))
				{
					Debug.Log("==ReadButtonURL==1");
					XmlNode parameters1 = buttonNode.ParentNode;
					XmlNode lastNode1 = parameters1.LastChild;  //Read the content of events node
					XmlNode lastNode2 = lastNode1.FirstChild;  	//Read the content of <events> 	
					XmlNode lastNode3 = lastNode2.LastChild;  	//Read the content of <event> last node					
					
					// Each child of this event is one action: its first child is the action's
					// touch event id and its last child holds its parameters.
					int i = lastNode3.ChildNodes.Count;
					
					Debug.Log("==ReadButtonURL==2"+i);
					
					if(i >0)
					{
						// Clearing the held state first stops a pending action from an earlier
						// button firing for this one. Scale, loop, animation name and
						// isMoreButtonTemp are not cleared; they change only on the next Set call.
						ResetParameter();// reset paramters to the default
						bool isContainModelAction = false;
						if(i == 1)
						{//only read the first node,because the first node content the type of the event
						}else if(i == 2){//read the two
							// Checked before the loop because whether the non-model action is held
							// depends on whether the other action is a model.
							isContainModelAction = ReadIfTouchButtonEventContainModelAction(lastNode3);
						}
						isAlreadySendMessage = false;
						foreach(XmlNode parameters in lastNode3.ChildNodes)//parameters:express events - parameters
						{
							if(!isAlreadySendMessage)
							{
								Debug.Log("==ReadButtonURL==3");
								XmlNode parameters2 = parameters.LastChild;
																
								// Values start fresh for each action. The codes 0 to 4 set below
								// are compared with (int)DeActionType members, so they must match
								// that enum's numbering.
								int parameterType = -1;
								float scale = 1;
								string  loop = "false";
								string animationName = string.Empty;
								
								foreach (XmlNode parameterNode in parameters2.ChildNodes)
								{	
									switch (parameterNode.Name)
									{
										case "video_id":	
											parameterType = 0;
											resourceURL = parameterNode.InnerText;
											break;
										case "audio_id":	
											parameterType = 1;
											resourceURL = parameterNode.InnerText;
											break;
										case "model_id":	
											parameterType = 2;
											resourceURL = parameterNode.InnerText;
											
											// For a model, the action's first child text is the
											// touch event id whose collider list is loaded now,
											// before anything is sent.
											XmlNode parameters_first = parameters.FirstChild;
											ReadModelColliderName(parameters_first.InnerText);
											break;
										case "link":	
											parameterType = 3;
											resourceURL = parameterNode.InnerText;
											break;
										case "image_id":	
											parameterType = 4;
											resourceURL = parameterNode.InnerText;
											break;
										case "scale":
											// Read from the first child of scale with the
											// invariant culture, so 1.5 parses as 1.5 even on a
											// device whose locale uses a comma decimal separator.
											scale= float.Parse(parameterNode.FirstChild.InnerText, CultureInfo.InvariantCulture);
											break;
										case "loop":
											loop = parameterNode.InnerText;
											break;
										case "animation":
											animationName = parameterNode.InnerText;
											break;
									}
								}
								Debug.Log("==parameterType=="+parameterType+"==");
								Debug.Log("==ReadButtonURL==4");
								
								// Links keep their text as the URL. Other ids are replaced by the
								// last child of the table element whose first child matches; with
								// several matches the last one wins, and with none the id stays.
								if(parameterType != (int)DeActionType.DE_ACTION_WEBSITE)
								{
									switch(parameterType)
									{
										case 0:		//2d video
											XmlNodeList videoNodes = xmldoc.GetElementsByTagName("video");
											foreach (XmlNode videoNode in videoNodes)
											{
												XmlNode videoNodeChild = videoNode.FirstChild;
												if(videoNodeChild.InnerText.Equals(resourceURL))
												{
													XmlNode videoNodeChildLast = videoNode.LastChild;
													resourceURL = videoNodeChildLast.InnerText;
												}	
											}
											break;
										case 1:		//3d audio/ sound
											XmlNodeList audioNodes = xmldoc.GetElementsByTagName("audio");
											foreach (XmlNode audioNode in audioNodes)
											{
												XmlNode audioNodeChild = audioNode.FirstChild;
												if(audioNodeChild.InnerText.Equals(resourceURL))
												{
													XmlNode audioNodeChildLast = audioNode.LastChild;
													resourceURL = audioNodeChildLast.InnerText;
												}	
											}
											break;
										case 2:		//3d model
											XmlNodeList modelNodes = xmldoc.GetElementsByTagName("model");
											foreach (XmlNode modelNode in modelNodes)
											{
												XmlNode modelNodeChild = modelNode.FirstChild;
												if(modelNodeChild.InnerText.Equals(resourceURL))
												{
													XmlNode modelNodeChildLast = modelNode.LastChild;
													resourceURL = modelNodeChildLast.InnerText;
												}	
											}
											break;
										case 4:		//2d image
											XmlNodeList imageNodes = xmldoc.GetElementsByTagName("image");
											foreach (XmlNode imageNode in imageNodes)
											{
												XmlNode imageNodeChild = imageNode.FirstChild;
												if(imageNodeChild.InnerText.Equals(resourceURL))
												{
													XmlNode imageNodeChildLast = imageNode.LastChild;
													resourceURL = imageNodeChildLast.InnerText;
												}	
											}
											break;
										default:
											break;
									}
								}
								
								Debug.Log("==resourceURL=="+resourceURL);
								if(i == 1)
								{
									if(parameterType == (int)DeActionType.DE_ACTION_3D_MODEL)
									{//It is 3d model and just have one button and 
										Debug.Log("==ReadButtonURL==5");
										
										
										// Model paths are passed relative to the book: bookGUID b
										// and table path P give bP.
										string modelResourcePath = bookGUID + resourceURL;//resourceId change to the resource url
										Debug.Log("==modelResourcePath=="+modelResourcePath);
										Debug.Log("==scale=="+scale+"==loop=="+loop+"==modelAnimationName=="+animationName);
										GameGlobal.m_gamecontrol.OnLineModelButtonClickEvent(buttonId, modelResourcePath, position, scale, loop, animationName);
									}else{
										Debug.Log("==ReadButtonURL==6 =="+resourceURL+"==isMoreButton== " + isMoreButton);
										//play the item on button click
										
										resourceURL = MXRSDKFunction.appPath + MXRSDKFunction.defaultResourcePath + bookGUID + resourceURL;//resourceId change to the resource url
										GameGlobal.m_gamecontrol.OnLineButtonClickEvent(parameterType, buttonId, string.Empty, position, isMoreButton);
									}
								}else if(i == 2)
								{
									if(parameterType == (int)DeActionType.DE_ACTION_3D_MODEL)
									{
										string modelResourcePath = bookGUID + resourceURL;//resourceId change to the resource url
										Debug.Log("==scale=="+scale+"==loop=="+loop+"==modelAnimationName=="+animationName);
										SetModelButtonClickParameter(buttonId, modelResourcePath, position, scale, loop, animationName);
									}else if(!isContainModelAction)
									{
									GameGlobal.m_gamecontrol.OnLineButtonClickEvent(parameterType, buttonId, string.Empty, position, isMoreButton);
									
									isAlreadySendMessage = true;
									}
									else{//isContainModelAction == true
										SetOtherButtonClickParameter(parameterType, buttonId, string.Empty, position, isMoreButton);
									}
								}
							}						
						}//end for
						
						
						// Sent after the loop so the other action's parameters are already stored
						// when the model event goes out.
						if(i == 2 && isContainModelAction)
						{
						OnLineModelButtonClickEventTemp();
					}
					}
				}
			}
		}
    }
	
	/// <summary>
	/// Reads the U3d model path from XML.
	/// </summary>
	/// <returns>
	/// The U3d model path from XML.
	/// </returns>
	public string ReadU3dModelPathFromXML(string markerIdName)
	{
		// Finds DE_ACTION_3D_MODEL actions whose parameters' marker_id equals markerIdName and
		// maps their model_id to the path of the matching model element; the last match wins. With
		// no match, bookGUID alone is returned. An action lacking parameters or marker_id makes
		// SelectSingleNode return null, and the dereference throws.
		string modelPath = string.Empty;
		
		if (File.Exists(filePath))
        {
        	XmlDocument xmldoc = new XmlDocument();
        	xmldoc.XmlResolver = null;
        	xmldoc.Load(filePath);
        	XmlNodeList buttonNodes = xmldoc.GetElementsByTagName("action_type");
			
			foreach (XmlNode buttonNode in buttonNodes)
			{
				if(buttonNode.InnerText.Equals("DE_ACTION_3D_MODEL"))
				{
					XmlNode parameterNode = buttonNode.ParentNode;
					XmlNode firstNode = parameterNode.SelectSingleNode("parameters");
					XmlNode lastNode = firstNode.SelectSingleNode("marker_id");
					if(lastNode.InnerText.Equals(markerIdName))
					{
						XmlNode firstNode1 = firstNode.SelectSingleNode("model_id");
						XmlNodeList buttonNodes1 = xmldoc.GetElementsByTagName("model");
						foreach(XmlNode buttonNode1 in buttonNodes1)
						{
							XmlNode lastNode2= buttonNode1.SelectSingleNode("id");
							if(lastNode2.InnerText.Equals(firstNode1.InnerText))
							{
								modelPath = buttonNode1.SelectSingleNode("path").InnerText;
							}
						}
					}
				}
			}
        }
		return bookGUID + modelPath ;
	}
	
	/// <summary>
	/// Reads if touch button event contain model action.
	/// </summary>
	/// <returns>
	/// The if touch button event contain model action.
	/// </returns>
	/// <param name='actions'>
	/// Actions.
	/// </param>
	public  bool ReadIfTouchButtonEventContainModelAction(XmlNode actions)
	{
		// Looks two levels down: each child of the event is an action, and any action_type child
		// reading DE_ACTION_3D_MODEL makes the result true.
		bool isContainModelAction = false;
		
		foreach(XmlNode events in actions.ChildNodes)
		{
			foreach(XmlNode parameter in events.ChildNodes)
			{
				if(parameter.Name.Equals("action_type"))
				{
					string actionType = parameter.InnerText;
					if(actionType.Equals("DE_ACTION_3D_MODEL"))
					{
						isContainModelAction = true;
					}
				}
			}
		}
		Debug.Log("==isContainModelAction=="+isContainModelAction);
		
		return isContainModelAction;
	}
	
	
	// TELLALORFbxLoadDEC1 event received
	private void OnLoadModelSuccess(ModelData modelData){ 
		Debug.Log("==in VXMLParse.OnLoadModelSuccess()==");
		
		// The ModelData is not inspected; the held action is sent whenever buttonIdTemp is set.
		OnLineButtonClickEventTemp();
	}
	
	/// <summary>
	/// Sets the model button click parameter.
	/// </summary>
	/// <param name='buttonId'>
	/// Button identifier.
	/// </param>
	/// <param name='modelResourcePath'>
	/// Model resource path.
	/// </param>
	/// <param name='position'>
	/// Position.
	/// </param>
	/// <param name='modelScale'>
	/// Model scale.
	/// </param>
	/// <param name='isModelAnimationLoop'>
	/// Is model animation loop.
	/// </param>
	/// <param name='modelAnimationName'>
	/// Model animation name.
	/// </param>
	public void SetModelButtonClickParameter(string buttonId, string modelResourcePath, Vector3 position, float modelScale, string isModelAnimationLoop, string modelAnimationName)
	{
		Debug.Log("==SetModelButton=="+buttonId+"=="+modelResourcePath+"=="+position);
		// Only stores the values; OnLineModelButtonClickEventTemp sends them later.
		buttonIdTemp = buttonId;
		modelResourcePathTemp = modelResourcePath;
		modelButtonPositionTemp = position;
		modelScaleTemp = modelScale;
		isModelAnimationLoopTemp = isModelAnimationLoop;
		modelAnimationNameTemp = modelAnimationName;
	}
	
	/// <summary>
	/// Sets the other button click parameter.
	/// </summary>
	/// <param name='buttonType'>
	/// Button type.
	/// </param>
	/// <param name='buttonId'>
	/// Button identifier.
	/// </param>
	/// <param name='resourceURL'>
	/// Resource UR.
	/// </param>
	/// <param name='position'>
	/// Position.
	/// </param>
	/// <param name='isMoreButton'>
	/// Is more button.
	/// </param>
	public void SetOtherButtonClickParameter(int buttonType, string buttonId, string resourceURL, Vector3 position,bool isMoreButton)
	{
		Debug.Log("==SetOtherButton=="+buttonType+"=="+buttonId+"=="+resourceURL+"=="+position+"=="+isMoreButton);
		
		// Only stores the values; the shown caller passes string.Empty as resourceURL, and
		// OnLineButtonClickEventTemp sends the stored values after a model load.
		buttonTypeTemp = buttonType;
		buttonIdTemp = buttonId;
		resourceURLTemp = resourceURL;
		otherButtonPositionTemp = position;	
		isMoreButtonTemp = isMoreButton;
	}
	
	/// <summary>
	/// Ons the line model button click event temp.
	/// </summary>
	public void OnLineModelButtonClickEventTemp()
	{
		Debug.Log("==into OnLineModelButtonClickEventTemp==");
		// Static Equals compares the string values, so any non-empty stored id counts as pending.
		if(!Equals(buttonIdTemp,string.Empty))
		{
			GameGlobal.m_gamecontrol.OnLineModelButtonClickEvent(buttonIdTemp, modelResourcePathTemp, modelButtonPositionTemp, modelScaleTemp, isModelAnimationLoopTemp, modelAnimationNameTemp);
		}
	}
	
	/// <summary>
	/// Ons the line button click event temp.
	/// </summary>
	public void OnLineButtonClickEventTemp()
	{
		if(!Equals(buttonIdTemp,string.Empty))
		{
			GameGlobal.m_gamecontrol.OnLineButtonClickEvent(buttonTypeTemp, buttonIdTemp, string.Empty, otherButtonPositionTemp, isMoreButtonTemp);
		}
	}
	
	
	// Reset parameter
	public void ResetParameter()
	{
		buttonTypeTemp = -1;
		buttonIdTemp = string.Empty;
		modelResourcePathTemp = string.Empty;
		resourceURLTemp = string.Empty;
		modelButtonPositionTemp = Vector3.zero;
		otherButtonPositionTemp = Vector3.zero;
		modelColliderNames  = new string[0];
	}
	
	/// <summary>
	/// Records the touch event id, then makes two passes over the matching action_id elements: one
	/// counts their collider siblings to size the array, and one fills it. Also sets the SDK flag
	/// telling whether the model has colliders.
	/// </summary>
	public void ReadModelColliderName(string touchButtonEventId)
	{
		setColliderId = touchButtonEventId;
		
		if (File.Exists(filePath))
        {
        	XmlDocument xmldoc = new XmlDocument();
        	xmldoc.XmlResolver = null;
        	xmldoc.Load(filePath);
        	XmlNodeList buttonNodes = xmldoc.GetElementsByTagName("action_id");
			
			int modelColliderCount = 0;
			foreach (XmlNode buttonNode in buttonNodes)
			{
				if(buttonNode.InnerText.Equals(touchButtonEventId))
				{
					// SelectNodes("collider") counts the direct collider children, the same nodes
					// the fill loop visits, so l never exceeds the array size.
					modelColliderCount += buttonNode.ParentNode.SelectNodes("collider").Count;
				}
			}
			Debug.Log("==modelColliderCount=="+modelColliderCount);
			// The array is sized by the collider children of the matching action_id nodes' parents,
			// as it is filled below.
			modelColliderNames  = new string[modelColliderCount];
			
			int l = 0;
			foreach (XmlNode buttonNode in buttonNodes)
			{
				if(buttonNode.InnerText.Equals(touchButtonEventId))
				{
					XmlNode parentNode = buttonNode.ParentNode;
					
					foreach (XmlNode parameterNode in parentNode.ChildNodes)
					{
						if(parameterNode.Name.Equals("collider"))
						{
							modelColliderNames[l] = parameterNode.InnerText;
							l++;
						}
					}
				}
			}
			
			for(int j=0; j < modelColliderCount; j ++)
			{
				Debug.Log("==modelColliderNames=="+j+"=="+modelColliderNames[j]);
			}
			
			if(modelColliderCount > 0)
			{
				MXRSDKFunction.isModelContainCollider = true;
			}else{
				MXRSDKFunction.isModelContainCollider = false;
			}
		}
	}
	
	public void TouchModelColliderEvent(string selectionName)
	{
		Debug.Log("==TouchModelColliderEvent==");
		// Each stored name equal to selectionName triggers a read, so a name listed twice fires
		// twice.
		foreach(string modelColliderName in modelColliderNames)
		{
			if(modelColliderName.Equals(selectionName))
			{
				Debug.Log("==TouchModelColliderEvent=="+selectionName);
				ReadModelColliderEvent(modelColliderName);
			}
		}
	}
	
	
	/// <summary>
    /// Read model collider event from XML
    /// </summary>
    public void ReadModelColliderEvent(string colliderName)
    {
		// Follows the collider's parent through LastChild, FirstChild and LastChild to its last
		// event, the same route ReadButtonURL takes from action_id. Model actions play the
		// animation with their loop and animation values; other actions report setColliderId and
		// the collider name.
		if (File.Exists(filePath))
        {
        	XmlDocument xmldoc = new XmlDocument();
        	xmldoc.XmlResolver = null;
        	xmldoc.Load(filePath);			
        	XmlNodeList buttonNodes = xmldoc.GetElementsByTagName("collider");
			
			foreach (XmlNode buttonNode in buttonNodes)
			{
				if(buttonNode.InnerText.Equals(colliderName))
				{
					XmlNode parameters1 = buttonNode.ParentNode;
					XmlNode lastNode1 = parameters1.LastChild;
					XmlNode lastNode2 = lastNode1.FirstChild;
					XmlNode lastNode3 = lastNode2.LastChild;
					
					// Declared outside the action loop, so an action with no resource field keeps
					// the previous action's type and id.
					int parameterType = -1;
					string resourceID_1 = string.Empty;
					
					float scale = 1;
					string  loop = "false";
					string animationName = string.Empty;
					
					//event
					foreach(XmlNode parameters in lastNode3.ChildNodes)//read start and last
					{
						XmlNode parameters2 = parameters.LastChild;			
						
						foreach (XmlNode parameterNode in parameters2.ChildNodes)
						{
							switch (parameterNode.Name)
							{
								case "video_id":	
									parameterType = 0;
									resourceID_1 = parameterNode.InnerText;
									break;
								case "audio_id":	
									parameterType = 1;
									resourceID_1 = parameterNode.InnerText;
									break;
								case "model_id":	
									parameterType = 2;
									resourceID_1 = parameterNode.InnerText;
									break;
								case "link":	
									parameterType = 3;
									resourceID_1 = parameterNode.InnerText;
									break;
								case "image_id":	
									parameterType = 4;
									resourceID_1 = parameterNode.InnerText;
									break;
								case "scale":
									scale = float.Parse(parameterNode.FirstChild.InnerText, CultureInfo.InvariantCulture);
									break;
								case "loop":
									loop = parameterNode.InnerText;
									break;
								case "animation":
									animationName = parameterNode.InnerText;
									break;
							}
						}
						
						if(parameterType != (int)DeActionType.DE_ACTION_WEBSITE)
						{
							switch(parameterType)
							{
								case 0:		//2d video
									XmlNodeList videoNodes = xmldoc.GetElementsByTagName("video");
									foreach (XmlNode videoNode in videoNodes)
									{
										XmlNode videoNodeChild = videoNode.FirstChild;
										if(videoNodeChild.InnerText.Equals(resourceID_1))
										{
											XmlNode videoNodeChildLast = videoNode.LastChild;
											resourceID_1 = videoNodeChildLast.InnerText;
										}	
									}
									break;
								case 1:		//3d audio/ sound
									XmlNodeList audioNodes = xmldoc.GetElementsByTagName("audio");
									foreach (XmlNode audioNode in audioNodes)
									{
										XmlNode audioNodeChild = audioNode.FirstChild;
										if(audioNodeChild.InnerText.Equals(resourceID_1))
										{
											XmlNode audioNodeChildLast = audioNode.LastChild;
											resourceID_1 = audioNodeChildLast.InnerText;
										}	
									}
									break;
								case 2:		//3d model
									XmlNodeList modelNodes = xmldoc.GetElementsByTagName("model");
									foreach (XmlNode modelNode in modelNodes)
									{
										XmlNode modelNodeChild = modelNode.FirstChild;
										if(modelNodeChild.InnerText.Equals(resourceID_1))
										{
											XmlNode modelNodeChildLast = modelNode.LastChild;
											resourceID_1 = modelNodeChildLast.InnerText;
										}	
									}
									break;
								case 4:		//2d image
									XmlNodeList imageNodes = xmldoc.GetElementsByTagName("image");
									foreach (XmlNode imageNode in imageNodes)
									{
										XmlNode imageNodeChild = imageNode.FirstChild;
										if(imageNodeChild.InnerText.Equals(resourceID_1))
										{
											XmlNode imageNodeChildLast = imageNode.LastChild;
											resourceID_1 = imageNodeChildLast.InnerText;
										}	
									}
									break;
								default:
									break;
							}
						}
						
						Debug.Log("==parameterType=="+parameterType+"==");
						// resourceID_1 is resolved through the tables but only logged; neither
						// call below receives it.
						Debug.Log("==resourceURL=collider="+resourceID_1);
						
							if(parameterType == (int)DeActionType.DE_ACTION_3D_MODEL)
							{
								Debug.Log("==scale=="+scale+"==loop=="+loop+"==modelAnimationName=="+animationName);
								
								GameGlobal.m_mxrsdkfunction.TouchToPlayModelAnimation(loop, animationName);
							}else{
								Debug.Log("==setColliderId=="+setColliderId+"=="+colliderName);
								GameGlobal.m_gamecontrol.ModelColliderTouchEvent(setColliderId, colliderName);
							}
					}
				}
			}
		}
    }
	
	/// <summary>
	/// Converts a sorted marker position to the number used as the markerHash key, which
	/// ReadSameMarkerButton passes to the JSON reader.
	/// </summary>
	public int GetMarkerNameValue(int markerIndex)
	{
		return markerIdValues[markerIndex];
	}
	
	/// <summary>
	/// Same lookup as the button readers: an index outside the arrays throws, and a value missing
	/// from the hash makes ToString throw.
	/// </summary>
	public string GetMarkerIdName(int markerIndex)
	{
		return markerHash[markerIdValues[markerIndex]].ToString();
	}

}
