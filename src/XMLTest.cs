/*
 * Reads an XML config from a fixed path. At Start, GetEvent finds each action_id whose text is
 * "Button1", walks down to its first vaction and maps its action_type text to a button type code,
 * which it only logs. ReadMarkerId collects each page's index and marker id from pages elements,
 * sorts the indexes and builds one marker image path per entry in markerPaths.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class XMLTest : MonoBehaviour
{
		
	private string EDITOR_PATH = "/Tools/Data/config1.xml";
		
	string filePath = string.Empty;
	string currentMarkerIdName = string.Empty;
	/// <summary>
	/// markersCount sizes markerPaths, markerIdValues and markerIdNames, which ReadPages fills by
	/// one shared slot index.
	/// </summary>
	int markersCount;
		
	string[] markerPaths;
	int[] markerIdValues;
	string[] markerIdNames;
	
	string resourceURL = string.Empty;
	string bookGUID = string.Empty;
		
	int buttonTypeTemp = -1;
	string buttonIdTemp = string.Empty;
	string modelResourcePathTemp = string.Empty;
	string resourceURLTemp = string.Empty;
	Vector3 modelButtonPositionTemp = Vector3.zero;
	Vector3 otherButtonPositionTemp = Vector3.zero;
	float modelScaleTemp = 1f;
	string isModelAnimationLoopTemp = "false";
	string modelAnimationNameTemp = string.Empty;
	
	bool isMoreButtonTemp = false;
	
	TELLALORFbxLoadDEC1 m_mxrfbxloaddec1;
	string setColliderId = string.Empty;  
	string[] modelColliderNames;	
	
	bool isAlreadySendMessage = false;
	
	/// <summary>
	/// Maps each page's numeric index, as a boxed int, to its marker id name; an int lookup matches
	/// by value, which lets the sorted indexes be turned back into names.
	/// </summary>
	Hashtable markerHash;
	
	float posX;
	float posZ;
	// Use this for initialization
	void Start ()
	{
	
		
		GetEvent ();
	
		
	}
		
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// Each call reallocates the arrays and markerHash, so when several pages elements are read,
	/// only the last one survives. A page with no marker_id does not advance k, so the next page
	/// overwrites its slot, and unused trailing slots keep 0 and null.
	/// </summary>
	void ReadPages (XmlNode page, string bookName)
	{
		Debug.Log ("into ReadPages method");
		
		XmlNodeList pagesChildNodeList = page.ChildNodes;
		markersCount = pagesChildNodeList.Count;
		markerPaths = new string[markersCount];
		markerIdValues = new int[markersCount];
		markerIdNames = new string[markersCount];
		
		markerHash = new Hashtable();
		
		int k = 0;
		foreach (XmlNode subPageNode in pagesChildNodeList) {		
			foreach (XmlNode pageChildNode in subPageNode.ChildNodes) {
				if (pageChildNode.Name == "page_index") {
					string pageIndex = pageChildNode.InnerText;
					markerIdValues [k] = MathFunction.ExtractNumberFromString (pageIndex);
					Debug.Log (markerIdValues [k]);
				}
				
				if (pageChildNode.Name == "marker_id") {
					string markerIdName = pageChildNode.InnerText;
					markerIdNames [k] = markerIdName;
					Debug.Log (markerIdNames [k]);
				}
			}
						
				// The pair is stored once the page's children are read, and k then moves on, in
				// either order of page_index and marker_id. A repeated page_index makes
				// Hashtable.Add throw ArgumentException.
				if(markerIdNames[k]!=null)
				{
				markerHash.Add(markerIdValues[k],markerIdNames[k]);
				
				k++;
				}
		}
		
		// markerPaths follows markerIdValues in the order InsertionSorter leaves it. If the pages
		// yield 7 and 3 and end up as 3, 7, then path 0 is for the name stored under 3.
		MathFunction.InsertionSorter (markerIdValues);
		
		for (int j=0; j<markersCount; j++) {
			markerPaths [j] = MXRSDKFunction.appPath + bookName + "/markers/" + markerHash[markerIdValues[j]] + ".jpg";
			Debug.Log ("===j==="+j+ "markerPaths[j]"+markerPaths [j]);
		}
	}
	
	
	/// <summary>
	/// Stores bookName in bookGUID. When any elect_pages element exists, only pages elements whose
	/// parent is scan_page are read; otherwise every pages element is read. A null XmlResolver
	/// stops external DTDs and entities from being fetched during Load.
	/// </summary>
	public void ReadMarkerId (string bookName)
	{
		bookGUID = bookName;
		Debug.Log ("==bookName=0=" + bookName);	
		filePath = "/Users/sample_user/Documents/SciencePublishUnity/Assets/XMLTest/config.xml";
		Debug.Log ("==filePath==" + filePath);
		if (System.IO.File.Exists (filePath)) {
			Debug.Log ("xml is exist");
			XmlDocument xmldoc = new XmlDocument ();
			xmldoc.XmlResolver = null;
			xmldoc.Load (filePath);
			//读
			XmlNodeList electPagesNodeList = xmldoc.GetElementsByTagName ("elect_pages");
			if (electPagesNodeList.Count != 0) {
				Debug.Log ("elect_pages is exist");
				XmlNodeList pagesNodeList = xmldoc.GetElementsByTagName ("pages");
				foreach (XmlNode pageNode in pagesNodeList) {
					if (pageNode.ParentNode.Name == "scan_page") {
						ReadPages (pageNode, bookName);
					}
				}
				
				
			} else {
				Debug.Log ("elect_pages is not exist");
				XmlNodeList pagesNodeList = xmldoc.GetElementsByTagName ("pages");
				foreach (XmlNode pageNode in pagesNodeList) {
					ReadPages (pageNode, bookName);
				}
			}
			
		} else {
			Debug.Log ("xml is not exist");
		}
	}
		
	
	/// <summary>
	/// Walks from each matching action_id by position: parent, then its last child, then that
	/// node's first child, then its last child, which must be vactions. Any other element order or
	/// extra nodes send the walk to the wrong element.
	/// </summary>
	void GetEvent ()
	{
		string buttonId = "Button1";
		int buttonType = -1;
		filePath = "/Users/sample_user/Documents/SciencePublishUnity/Assets/XMLTest/config.xml";
			
		Debug.Log ("==filePath==" + filePath);
		if (System.IO.File.Exists (filePath)) {
			Debug.Log ("xml is exist");
			XmlDocument xmldoc = new XmlDocument ();
			xmldoc.XmlResolver = null;
			xmldoc.Load (filePath);
			//读
			XmlNodeList actionIdsNodeList = xmldoc.GetElementsByTagName ("action_id");
			Debug.Log ("==actionIdsCount==" + actionIdsNodeList.Count);
			
			int actionIdSum = 0;
			foreach (XmlNode actionIdNode in actionIdsNodeList) {
					actionIdSum++;
					Debug.Log ("==actionIds==" + actionIdSum + "==" + actionIdNode.InnerText + "==" + buttonId);
					if (actionIdNode.InnerText.Equals (buttonId)) {
						Debug.Log ("==xn.InnerText.Equals(buttonId)==true==");
						XmlNode actionIdsNode = actionIdNode.ParentNode;
						XmlNode actionsNode = actionIdsNode.LastChild;
						XmlNode actionNode = actionsNode.FirstChild;
						XmlNode vactionsNode = actionNode.LastChild;
						Debug.Log ("==vactions==");
						Debug.Log("==vactions.FirstChild=="+vactionsNode.FirstChild);
						// An empty vactions element ends the work for this action_id without
						// reading any action_type.
						if (vactionsNode.FirstChild != null) {
							Debug.Log("==vactions.FirstChild=="+vactionsNode.FirstChild);
							XmlNode vactionNode = vactionsNode.FirstChild;
							Debug.Log ("==vaction.ChildNodesCount==" + vactionNode.ChildNodes.Count);
	
							int i = 0;
							foreach (XmlNode vactionChildNode in vactionNode.ChildNodes) {	
								i++;
								Debug.Log ("==vaction.ChildNodes==" + i + "==" + vactionChildNode.InnerText);
								// Maps "DE_ACTION_2D_VIDEO" through "DE_ACTION_2D_IMAGE" to 0
								// through 4; for example "DE_ACTION_AUDIO" gives 1. Unknown text
								// leaves the value unchanged, buttonType is never reset between
								// matches, and when there are several action_type children the
								// last one wins.
								if (vactionChildNode.Name == "action_type") {
									switch (vactionChildNode.InnerText) {
									case "DE_ACTION_2D_VIDEO":
										buttonType = 0;
										break;
									case "DE_ACTION_AUDIO":
										buttonType = 1;
										break;
									case "DE_ACTION_3D_MODEL":
										buttonType = 2;
										break;
									case "DE_ACTION_WEBSITE":
										buttonType = 3;
										break;
									case "DE_ACTION_2D_IMAGE":
										buttonType = 4;
										break;
									default:
										break;
									}
									Debug.Log ("==buttonType==" + buttonType);
								}
											
							}
									
							Debug.Log("buttonId==="+buttonId);									
							Debug.Log ("buttonType==="+buttonType);

						}

					}
			}
			
		}
		
	}
	

}
