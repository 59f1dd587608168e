/*
 * Loads FBX scenes through the native FBXLoader library and rebuilds them as Unity GameObjects
 * with meshes, materials, cubemaps, skinning and animation clips. CreatFbx checks the file, makes
 * an empty target object and queues a Parameters entry; Update starts the analysisMXRFBX coroutine
 * for one entry at a time, guarded by the ready flag. The coroutine calls ReadData first, then
 * pulls nodes, materials, textures, geometry, bone weights and key tracks into FBXdata records
 * while converting axes and scale. It hands them to createFbxGameobject, which builds the
 * hierarchy, calls drawMesh per mesh node and finally CreateClip and AddAnimation. Only then does
 * it call Close, reset the shared state (theP, haveAni, allfbx, allAniInfo) and raise LMS with the
 * filled ModelData; files that can't be found are reported through LML as feedback strings.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using UnityEngine;
/// <summary>
/// A MonoBehaviour whose Awake must have run before CreatFbx is called, because the queue and the
/// search-path list are created there.
/// </summary>
public class TELLALORFbxLoadDEC1 : MonoBehaviour {

    /// <summary>
    /// One animation take, read from the native side or made up as a default when the file names
    /// none.
    /// </summary>
    public struct aniInfo
    {
        public string name;
        /// <summary>
        /// Frame numbers, not seconds; createAnimation_curve turns them into seconds at 30 frames
        /// per second, and only an Anitype of "1" makes CreateClip set the clip to loop.
        /// </summary>
        public Int32 startTime;
        public Int32 endTime;
        public string Anitype;

    }

    /// <summary>
    /// Outcome callbacks for a queued load: LMS gets the filled ModelData once building is done,
    /// and LML gets an XML feedback string whose status is 2 for a texture or cube face that can't
    /// be found and 11 for an FBX path that does not exist.
    /// </summary>
    public delegate void LoadModleSuccess(ModelData MD);
    public delegate void LoadModleLose(string val);

    public event LoadModleSuccess LMS;
    public event LoadModleLose LML;

    /// <summary>
    /// Read only while building Geometry nodes in createFbxGameobject, so its value at build time,
    /// not at queue time, decides whether normals are recalculated.
    /// </summary>
    bool recalculateNormals = false;
    /// <summary>
    /// Static and set per load from the native frame count; it gates reading key tracks in
    /// analysisMXRFBX and all the work in insertAniCurver, CreateClip and AddAnimation.
    /// </summary>
    static bool haveAni = false;
    bool SUBhaveAni = false;
    int boneCount = 0; // the number of bone in this scene
    /// <summary>
    /// Cubemap being filled face by face; each new cube file replaces it, and the finished one is
    /// kept only through theP.MD.Cubes.
    /// </summary>
    Cubemap cube = null;
    /// <summary>
    /// Queue of Parameters waiting to be loaded, filled by CreatFbx and drained in order by Update.
    /// </summary>
    ArrayList listP = null; // to store all the Fbx scene
    /// <summary>
    /// Parameters of the load in progress; Update copies the queued struct here, so clearing listP
    /// does not touch a running load, and every later step of the coroutine and of the scene
    /// building reads and writes through it.
    /// </summary>
    static Parameters theP; // the current Parameters for a scene
    /// <summary>
    /// Position in listP of the next entry Update will start.
    /// </summary>
    int index; // an index value
    /// <summary>
    /// False from the moment Update starts a load until the coroutine finishes or aborts on a cube
    /// face that can't be found; Update starts nothing while it is false.
    /// </summary>
    public bool ready; // is ready to analysis a new Fbx or not ?
    bool error_head;// is the head of FBX right or not ?
    /// <summary>
    /// Node records indexed by node ID minus one, since native IDs start at 1; gaps are filled with
    /// placeholders before the scene is built, and the array is dropped after each load.
    /// </summary>
    FBXdata[] allfbx;
    /// <summary>
    /// Takes of the current load; CreateClip makes one clip per entry.
    /// </summary>
    aniInfo[] allAniInfo=null;
    string[] str; // store the subSentences which is splited by ','
    /// <summary>
    /// Extra folders tried by SearchPath after the FBX's own folder when a texture or cube file is
    /// not at its stored path.
    /// </summary>
    public static ArrayList _path_ = null; // store all the paths where may exist the images
    /// <summary>
    /// Frame count reported by the native scene; more than one frame turns on haveAni.
    /// </summary>
    public static int framesCount = 0;

    private string mFilePath;
    /// <summary>
    /// First frame of the native timeline, used as the start of the single default take.
    /// </summary>
    private int Startframe;

    /// <summary>
    /// Mirror of the native take record; field order and the fixed 256-character name must match
    /// the native layout for GetAnimals to fill an array of these.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Animal
    {
        public const int NAME_SIZE = 256;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NAME_SIZE)]
        public string _Name;
        /// <summary>
        /// Start and end frames of the take; loop is copied as text into aniInfo.Anitype.
        /// </summary>
        public int start;
        public int end;
        public int loop;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct AnimalName
    {
        public const int NAME_SIZE = 256;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NAME_SIZE)]
        public string name;
    }

    /// <summary>
    /// Shader kinds by number; the material loop passes the raw _shadertype integer to
    /// MXRFBXShaderEnume.GetShaderString.
    /// </summary>
    public enum E_SHADER_TYPE
    {
        TELLALOR_Diffuse = 0,
        TELLALOR_Emission = 1,
        TELLALOR_alpha = 2,
        TELLALOR_EmissionAlpha = 3,
        TELLALOR_Bump = 4,
        TELLALOR_BumpEmission = 5,
        TELLALOR_BumpEmissionAlpha = 6
    }

    /// <summary>
    /// Mirror of a native material: index is the id nodes refer to through their material lists,
    /// and only the first Count entries of list are read, each a comma-separated parameter line.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct EditorMaterial
    {
        public const int NAME_SIZE = 256;
        public const int SHADER_SIZE = 32;

        public Int32 index;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NAME_SIZE)]
        public string _Name;

        public Int32 _shadertype;

        public Int32 Count;

        /// <summary>
        /// Fixed at 32 entries by the marshaler; the material loop indexes it up to Count, so Count
        /// has to stay within SHADER_SIZE.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = SHADER_SIZE)]
        public EditorShader[] list;


    }

    [StructLayout(LayoutKind.Sequential)]
    public struct EditorShader
    {
        public const int NAME_SIZE = 256;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NAME_SIZE)]
        public string _Name;
    }

    /// <summary>
    /// Mirror of a native scene node: index is the 1-based node ID used by every per-node native
    /// call, Parentindex is 0 for nodes hanging from the scene root, and type is mapped by
    /// GetFBXtype.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Node
    {
        public const int NAME_SIZE = 256;
        public const int FLOAT_3 = 3;
        public const int FLOAT_4 = 4;
        public const int FLOAT_16 = 16;

        public Int32 index;
        public Int32 Parentindex;
        public Int32 type;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = NAME_SIZE)]
        public string _Name;
        /// <summary>
        /// Fixed-size arrays are marshaled by value, so analysisMXRFBX allocates each of them at
        /// these sizes before calling GetObjects.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = FLOAT_3)]
        public float[] Position;
        /// <summary>
        /// Rotation as x, y, z, w; FloatArrayToQuaternion negates y and w.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = FLOAT_4)]
        public float[] Rotation;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = FLOAT_3)]
        public float[] Scale;
        /// <summary>
        /// Sixteen floats in column order; GetWorldMatrix turns the pose matrix of bones and
        /// skinned meshes into the source of bind poses.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = FLOAT_16)]
        public float[] PoseMatrix;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = FLOAT_16)]
        public float[] TransformMatrix;

        public Int32 isSkeletonRoot;

        // for Material index in the scene
        public Int32 nMaterials;
        public Int32 Materialid;
        public Int32 MeshIndex;

    }

    /// <summary>
    /// One queued load: the FBX path, the caller's scale (multiplied by the file's own scale once
    /// loading starts) and the ModelData that receives textures, materials, cubes, meshes and
    /// clips.
    /// </summary>
    public struct Parameters
    {
        public string name; // filename
        public float scaleFactor; // SCALE

        public ModelData MD;
    }
    // import the DLL 
    [DllImport("FBXLoader")]
    public static extern int ReadData(string mxrfbxname);
    /// <summary>
    /// Releases the native scene; every other native call relies on ReadData having loaded one, and
    /// analysisMXRFBX calls this after building or when it aborts.
    /// </summary>
    [DllImport("FBXLoader")]
    public static extern void Close();
    /// <summary>
    /// Each Count call below pairs with a fill call: the caller allocates an array of the reported
    /// length and passes it in to be filled, id being the 1-based node ID.
    /// </summary>
    [DllImport("FBXLoader")]
    public static extern int GetObjectsCount();
    [DllImport("FBXLoader")]
    public static extern int GetAnimalStart();
    [DllImport("FBXLoader")]
    public static extern void GetObjects(int len, [In, Out]Node[] node);
    [DllImport("FBXLoader")]
    public static extern int GetVertsListCount(int id);
    /// <summary>
    /// Flat vertex positions, three floats per vertex.
    /// </summary>
    [DllImport("FBXLoader")]
    public static extern void GetVertsList(int id, [In, Out]float[] vec);
    [DllImport("FBXLoader")]
    public static extern int GetIndexListCount(int id);
    /// <summary>
    /// Triangle indices, three per triangle, in the native winding.
    /// </summary>
    [DllImport("FBXLoader")]
    public static extern void GetIndexList(int id, [In, Out]int[] vec);
    [DllImport("FBXLoader")]
    public static extern int GetUVListCount(int id);
    /// <summary>
    /// Two floats per UV; normals and tangents follow with three floats each.
    /// </summary>
    [DllImport("FBXLoader")]
    public static extern void GetUVList(int id, [In, Out]float[] vec);
    [DllImport("FBXLoader")]
    public static extern int GetNormalListCount(int id);
    [DllImport("FBXLoader")]
    public static extern void GetNormalList(int id, [In, Out]float[] vec);
    [DllImport("FBXLoader")]
    public static extern int GetTangentListCount(int id);
    [DllImport("FBXLoader")]
    public static extern void GetTangentList(int id, [In, Out]float[] vec);
    [DllImport("FBXLoader")]
    public static extern int GetSkeletonListCount(int id);
    /// <summary>
    /// Node IDs of the bones that influence a mesh node.
    /// </summary>
    [DllImport("FBXLoader")]
    public static extern void GetSkeletonList(int id, [In, Out]int[] vec);
    [DllImport("FBXLoader")]
    public static extern int GetSkeletonCount(int id);
    /// <summary>
    /// Bone node IDs and weights for all vertices, four slots per vertex, both delivered as floats.
    /// </summary>
    [DllImport("FBXLoader")]
    public static extern void GetSkeletonForIndex(int id, [In, Out]float[] index, [In, Out]float[] weight);
    [DllImport("FBXLoader")]
    public static extern void SetScale(float scale);
    /// <summary>
    /// Scene scale factor, multiplied into Parameters.scaleFactor.
    /// </summary>
    [DllImport("FBXLoader")]
    public static extern float GetScale();

    [DllImport("FBXLoader")]
    public static extern int GetFrames();

    /// <summary>
    /// Number of named takes; zero leads to a single default take.
    /// </summary>
    [DllImport("FBXLoader")]
    public static extern int GetAnimalsCount();
    [DllImport("FBXLoader")]
    public static extern void GetAnimals([In, Out]Animal[] animal);
    [DllImport("FBXLoader")]
    public static extern void SetAnimal(int count, [In, Out]Animal[] animals);
    [DllImport("FBXLoader")]
    public static extern void GetAnimalName(int id, [In, Out]AnimalName[] animalName);

    [DllImport("FBXLoader")]
    public static extern int GetTXCount(int id);
    /// <summary>
    /// Keys of one position channel: key gets frame times and value the channel values, both sized
    /// by the matching Count call.
    /// </summary>
    [DllImport("FBXLoader")]
    public static extern void GetTXList(int id, [In, Out]float[] key, [In, Out]float[] value);
    [DllImport("FBXLoader")]
    public static extern int GetTYCount(int id);
    [DllImport("FBXLoader")]
    public static extern void GetTYList(int id, [In, Out]float[] key, [In, Out]float[] value);
    [DllImport("FBXLoader")]
    public static extern int GetTZCount(int id);
    [DllImport("FBXLoader")]
    public static extern void GetTZList(int id, [In, Out]float[] key, [In, Out]float[] value);

    [DllImport("FBXLoader")]
    public static extern int GetSXCount(int id);
    [DllImport("FBXLoader")]
    public static extern void GetSXList(int id, [In, Out]float[] key, [In, Out]float[] value);
    [DllImport("FBXLoader")]
    public static extern int GetSYCount(int id);
    [DllImport("FBXLoader")]
    public static extern void GetSYList(int id, [In, Out]float[] key, [In, Out]float[] value);
    [DllImport("FBXLoader")]
    public static extern int GetSZCount(int id);
    [DllImport("FBXLoader")]
    public static extern void GetSZList(int id, [In, Out]float[] key, [In, Out]float[] value);

    [DllImport("FBXLoader")]
    public static extern int GetRCount(int id);
    /// <summary>
    /// Rotation keys: one time per key but four floats per key in value, x, y, z and w in turn.
    /// </summary>
    [DllImport("FBXLoader")]
    public static extern void GetRList(int id, [In, Out]float[] key, [In, Out]float[] value);


    [DllImport("FBXLoader")]
    public static extern int GetMaterialCount();
    [DllImport("FBXLoader")]
    public static extern void GetMaterials([In, Out]EditorMaterial[] materials);
    [DllImport("FBXLoader")]
    public static extern int GetMaterialCountForid(int id);
    /// <summary>
    /// Material ids used by a node, matched against EditorMaterial.index.
    /// </summary>
    [DllImport("FBXLoader")]
    public static extern void GetMaterialsForid(int id, [In, Out]int[] index);
    [DllImport("FBXLoader")]
    public static extern int GetMaterialIdForIndexCount(int id, int Materialid);
    /// <summary>
    /// Triangle indices of the node that use one material id, used to split the mesh into
    /// submeshes.
    /// </summary>
    [DllImport("FBXLoader")]
    public static extern void GetMaterialForIndex(int id, int Materialid, [In, Out]int[] value);
    [DllImport("FBXLoader")]
    public static extern void SetMaterials(int count, [In, Out]EditorMaterial[] materials);


    /// <summary>
    /// Separators for String.Split; splitDou splits material parameter lines.
    /// </summary>
    char[] splitMao = ":".ToCharArray(); // for splite
    char[] splitDou = ",".ToCharArray(); // for splite
    int str_index = -1;

    /// <summary>
    /// Makes the queue and the search-path list and sets four bone weights per vertex globally,
    /// matching the four influence slots each BoneWeight gets. _path_ is static, so a second
    /// instance's Awake replaces the list.
    /// </summary>
    void Awake()
    {
        index = 0;
        listP = new ArrayList();
        ready = true;
        QualitySettings.blendWeights = BlendWeights.FourBones;
        _path_ = new ArrayList();
    }

    /// <summary>
    /// Starts at most one load per frame and only while no other is running. With two queued files,
    /// the first start takes entry 0 and sets index to 1; once ready is back, entry 1 starts, index
    /// reaches the count and the queue is reset and emptied while theP keeps the running entry.
    /// </summary>
    void Update()
    {
        if (index < listP.Count && ready)
        {
            ready = false;
            theP = (Parameters)listP[index];
            // The coroutine is started by its name as a string, so renaming analysisMXRFBX breaks
            // this call without a compile error.
            StartCoroutine("analysisMXRFBX");
            index++;
            if (index == listP.Count)
            {
                index = 0;
                listP.Clear();
                GC.Collect();
            }
        }
    }


    /// <summary>
    /// Negating y and w equals negating x and z, since q and -q are the same rotation, which is how
    /// a rotation changes when the y axis is mirrored; non-root positions and vertices get the
    /// matching y negation.
    /// </summary>
    Quaternion FloatArrayToQuaternion(float[] floatArray)
    {
        return new Quaternion(floatArray[0],
                -floatArray[1],
                floatArray[2],
                -floatArray[3]);
    }

    Vector3 FloatArrayToVector3(float[] floatArray)
    {
        return new Vector3(floatArray[0],
                                floatArray[1],
                                floatArray[2]);
    }

    /// <summary>
    /// Body of one load. Order matters: native reads come after ReadData, textures and cubemaps are
    /// resolved before nodes so materials exist for drawMesh, the scene and clips are built before
    /// Close, and ready is set back before LMS is raised.
    /// </summary>
    IEnumerator analysisMXRFBX()
    {
        // These name lists run parallel to theP.MD.Textures, theP.MD.Cubes and theP.MD.Materials,
        // so the position of a name or material id is the index of its object.
        ArrayList allTexture = new ArrayList(); // store all textures 
        ArrayList allMaterials = new ArrayList();
        ArrayList allCubes = new ArrayList();
        allAniInfo = new aniInfo[0];
        int texID = 0;
        int cubeID = 0;

        // Fresh lists replace any the caller's ModelData held.
        theP.MD.Textures = new ArrayList();
        theP.MD.Materials = new ArrayList();
        theP.MD.Cubes = new ArrayList();
        theP.MD.Meshs = new ArrayList();

        GC.Collect();

        haveAni = false;

        // Hands control back for one frame before the native read; after this the coroutine only
        // yields while texture files are read.
        yield return 1;

        // Loads the scene into the native library; every Get call below reads from it until Close.
        ReadData(theP.name);

        int len = GetObjectsCount();
        Node[] groupList = new Node[len];
        allfbx = new FBXdata[len];
        
        // Each node's arrays are allocated at their fixed sizes first, as GetObjects fills them in
        // place through by-value marshaling.
        for (int i = 0; i < len; i++)
        {
            groupList[i] = new Node();

            groupList[i].Position = new float[Node.FLOAT_3];
            groupList[i].Rotation = new float[Node.FLOAT_4];
            groupList[i].Scale = new float[Node.FLOAT_3];
            groupList[i].PoseMatrix = new float[Node.FLOAT_16];
            groupList[i].TransformMatrix = new float[Node.FLOAT_16];
        }
        GetObjects(len, groupList);

        float size = GetScale();
        // Animation information.
        framesCount = GetFrames();
        // Start frame and frame count feed the default take when the file names none.
        Startframe = GetAnimalStart();
        Debug.Log(Startframe);
        // A single frame counts as no animation.
        if (framesCount > 1)
        {
            haveAni = true;
        }

        int animationCount = GetAnimalsCount();
        // The take array is sized by the count before GetAnimals fills it.
        Animal[] allAnimal = new Animal[animationCount];
        GetAnimals(allAnimal);
        // The caller's scale is multiplied by the file's own, e.g. 0.01 from CreatFbx and 2.54
        // from GetScale give 0.0254; positions, vertices, translation keys and matrix translations
        // all use this product.
        theP.scaleFactor *= size;

        // Create material files. Locate texture files.
        if(haveAni)
        {
            // With no named takes one default take covers the timeline, e.g. start frame 0 and 100
            // frames give frames 0 to 100; Anitype "0" leaves it non-looping.
            if (animationCount == 0)
            {
                allAniInfo = new aniInfo[1];
                aniInfo _aniInfo = new aniInfo();
                _aniInfo.name = "take 001";
                _aniInfo.startTime = Startframe;
                _aniInfo.endTime = Startframe+ framesCount;
                _aniInfo.Anitype = "0";
                allAniInfo[0] = _aniInfo;
            }else
            {
                allAniInfo = new aniInfo[animationCount];
                for(int i=0;i< animationCount; i++)
                {
                    aniInfo _aniInfo = new aniInfo();
                    _aniInfo.name = allAnimal[i]._Name;
                    _aniInfo.startTime = allAnimal[i].start;
                    _aniInfo.endTime = allAnimal[i].end;
                    _aniInfo.Anitype = allAnimal[i].loop.ToString();
                    allAniInfo[i] = _aniInfo;
                }
            }

            

        }
        // The FBX's folder is searched for textures and cube files before the folders in _path_.
        string m_FbxPath = Path.GetDirectoryName(theP.name); //locate "..Abc/";
        int matCount = GetMaterialCount();
        EditorMaterial[] materials = new EditorMaterial[matCount];
        GetMaterials(materials);
        for (int gg = 0; gg < matCount; gg++)
        {
            EditorMaterial thismat = materials[gg];
            string shaderString = MXRFBXShaderEnume.GetShaderString(thismat._shadertype);
            // Looks the name up among loaded shaders first, then as a shader asset under
            // Resources/shaders.
            Shader shader = Shader.Find(shaderString); // this string is the shader's type

            if (!shader)
            { // find the build-in shader
                shader = Resources.Load("shaders/" + shaderString) as Shader;
            }
            string matname = thismat._Name;
            int id = thismat.index;

            Material mat = new Material(shader); // set shader for a material
            mat.name = matname;
            int paraCount = thismat.Count;
            // Each parameter line is split on commas into property name, kind and values, e.g.
            // "_Color,Color,1,0.5,0,1"; at least two fields are needed because all[1] is read, and
            // setMatPara reads further fields by kind.
            for (int ff = 0; ff < paraCount; ff++)
            {
                string line = thismat.list[ff]._Name;
                // Entries the native side left empty come back as null and are skipped.
                if (line == null)
                {
                    continue;
                }
                string[] all = line.Split(splitDou); // analysis the Para which has four PartS with ',' as the splitstring
                all[0] = all[0].Trim();
                all[1] = all[1].Trim();
                
                // Textures are shared by name: a name already in allTexture reuses its index, and
                // a "NULL" name also lands in the else branch, where setMatPara clears the
                // property without using id1.
                if ((all[1].Trim() == "Texture2D")) //Texture2D
                {
                    string TexName = all[2];
                    int id1 = allTexture.IndexOf(all[2]);
                    if (id1 == -1 && TexName !="NULL")// not found!
                    {
                        // search for the texture2D
                        string texFullPath = SearchPath(TexName, _path_, m_FbxPath);
                        // A texture that can't be found is reported but does not stop the load;
                        // the property is left unset.
                        if (texFullPath == null)
                        {
                            if (LML != null)
                            {
                                LML("<feedback><status>2</status><value>newmodel</value></feedback>");
                            }
                        }
                        else
                        {
                            WWW mywww = new WWW("file://" + texFullPath);
                            yield return mywww;
                            theP.MD.Textures.Add(mywww.texture);
                            allTexture.Add(TexName);

                            // texID counts every texture added to theP.MD.Textures here and by
                            // cube faces, so it is the index of the one just added.
                            setMatPara(all, mat, theP.MD.Textures, theP.MD.Cubes, texID); // set shaderPara to a material
                            texID++;
                        }
                    }
                    else
                    { // is not a new Texture2D, change the shaderPara
                        setMatPara(all, mat, theP.MD.Textures, theP.MD.Cubes, id1); // set shaderPara to a material
                    }

                }
                else if ((all[1].Trim() == "Cube"))
                {
                    // Cubemaps are shared by name like textures; a new one is built from a cube
                    // file found through SearchPath, and a cube file that can't be found leaves
                    // the property unset without a report.
                    int id1 = allCubes.IndexOf(all[2]);
                    if (id1 != -1)
                    {
                        setMatPara(all, mat, theP.MD.Textures, theP.MD.Cubes, id1); // set shaderPara to a material
                    }
                    else
                    {
                        string cubeName = all[2].Trim();
                        string cubeFullPath = SearchPath(cubeName, _path_, m_FbxPath);
                        if (cubeFullPath != null)
                        {
                            // Only the first line of the cube file is read: comma-separated face
                            // image names, taken in the order +X, +Y, +Z, -X, -Y, -Z.
                            StreamReader sr = File.OpenText(cubeFullPath);
                            string[] alltex = sr.ReadLine().Split(',');
                            sr.Close();
                            CubemapFace cc = CubemapFace.PositiveX;

                            for (int i = 0; i < alltex.Length; i++)
                            {
                                // Face images are looked up relative to the cube file's folder
                                // first, then by bare name in the FBX folder and in _path_.
                                string imagePath = Path.GetDirectoryName(cubeFullPath) + "/" + alltex[i];

                                Texture2D dd; 

                                // Face images join the shared texture list, so an image used by
                                // several faces or also as a plain texture is read once.
                                if (!allTexture.Contains(alltex[i]))
                                {
                                    string texFullPath = SearchPath(imagePath, _path_, m_FbxPath);
                                    if (texFullPath == null)
                                    {
                                        if (LML != null)
                                        {
                                            LML("<feedback><status>2</status><value>newmodel</value></feedback>");
                                        }

                                        // A missing face image reports status 2 and stops the
                                        // whole load; the native scene is closed and ready set
                                        // back, so further queued loads still start.
                                        Close();
                                        ready = true;
                                        yield break;

                                    }
                                    WWW mywww = new WWW("file://" + texFullPath);
                                    yield return mywww;
                                    dd = mywww.texture;
                                    allTexture.Add(alltex[i]);
                                    
                                    theP.MD.Textures.Add(dd);
                                    texID++;
                                }
                                else
                                {
                                    int textid = allTexture.IndexOf(alltex[i]);
                                    // A face already loaded is taken from the texture list at its
                                    // name's position.
                                    dd = (theP.MD.Textures[textid] as Texture2D);
                                }
                                int width = dd.width;
                                // The first face sets the cubemap size from its width, with RGB24
                                // and mipmaps; later faces are copied into that size.
                                if (i == 0)
                                {
                                    cube = new Cubemap(width, TextureFormat.RGB24, true);
                                    cc = CubemapFace.PositiveX;
                                }
                                else if (i == 1)
                                {
                                    cc = CubemapFace.PositiveY;
                                }
                                else if (i == 2)
                                {
                                    cc = CubemapFace.PositiveZ;
                                }
                                else if (i == 3)
                                {
                                    cc = CubemapFace.NegativeX;
                                }
                                else if (i == 4)
                                {
                                    cc = CubemapFace.NegativeY;
                                }
                                else if (i == 5)
                                {
                                    cc = CubemapFace.NegativeZ;
                                }
                                // Any exception while copying a face is swallowed, so that face
                                // stays as it was while the others still load.
                                try
                                {
                                    cube.SetPixels(dd.GetPixels(), cc);
                                }
                                catch
                                {

                                }
                            }
                            // Apply uploads the faces; cubeID, like texID, equals the new cube's
                            // index in theP.MD.Cubes.
                            cube.Apply();
                            allCubes.Add(cubeName);
                            // next, add this cubemap to Modeldata.
                            theP.MD.Cubes.Add(cube);
                            setMatPara(all, mat, theP.MD.Textures, theP.MD.Cubes, cubeID); // set shaderPara to a material
                            cubeID++;
                        }

                    }
                }

                else
                { // the other style
                    // Color, Float, Vector4, TextureOffset and TextureScale need no index; kinds
                    // setMatPara does not know are ignored.
                    setMatPara(all, mat, theP.MD.Textures, theP.MD.Cubes, 0);
                }
            }

            // The native material index goes into allMaterials at the same position as the
            // material, which is how drawMesh maps a node's material id to a Material.
            allMaterials.Add(id);
            theP.MD.Materials.Add(mat); // store material to ArrayList of modelData
        }

        // Turns each native node into an FBXdata record and converts axes: nodes under the scene
        // root swap y and z, others negate y, and both are scaled. A root child at (1, 2, 3) with
        // factor 0.5 ends at (0.5, 1.5, 1).
        for (int i = 0; i < groupList.Length; i++)
        {
            FBXdata fbx = new FBXdata();
            fbx.name = groupList[i]._Name;
            fbx.theType = GetFBXtype(groupList[i].type);
            fbx.ID = groupList[i].index;
            fbx.rotation_Quat = FloatArrayToQuaternion(groupList[i].Rotation);
            fbx.scale = FloatArrayToVector3(groupList[i].Scale);
            fbx.parent = groupList[i].Parentindex;

            if (fbx.parent == 0) // root
            {
                fbx.position =
                    new Vector3(groupList[i].Position[0],
                                 groupList[i].Position[2],
                                 groupList[i].Position[1])
                                 * theP.scaleFactor;
            }
            else
            {

                fbx.position =
                    new Vector3(groupList[i].Position[0],
                             -groupList[i].Position[1],
                             groupList[i].Position[2])
                             * theP.scaleFactor;
            }


            // Key tracks are read only when the scene has more than one frame; fbx.haveAni is set
            // by any track with keys and decides whether CreateClip makes curves for the node.
            if (haveAni)
            { // has animation.

                int count = GetTXCount(groupList[i].index);
                if (count > 0) { fbx.haveAni = true; }
                fbx.ani_txTime = new float[count];
                fbx.ani_txValue = new float[count];
                GetTXList(groupList[i].index, fbx.ani_txTime, fbx.ani_txValue);

                // Under the scene root the native z track goes into the ty arrays and the y track
                // into tz, matching the swapped static position; only other nodes get their ty
                // values negated.
                if (fbx.parent == 0) // root
                {
                    // Translation
                    // z
                    count = GetTZCount(groupList[i].index);
                    if (count > 0) { fbx.haveAni = true; }
                    fbx.ani_tyTime = new float[count];
                    fbx.ani_tyValue = new float[count];
                    GetTZList(groupList[i].index, fbx.ani_tyTime, fbx.ani_tyValue);
                    // y
                    count = GetTYCount(groupList[i].index);
                    if (count > 0) { fbx.haveAni = true; }
                    fbx.ani_tzTime = new float[count];
                    fbx.ani_tzValue = new float[count];
                    GetTYList(groupList[i].index, fbx.ani_tzTime, fbx.ani_tzValue);
                    for (int ii = 0; ii < fbx.ani_tyValue.Length; ii++)
                    {
                        fbx.ani_tyValue[ii] = fbx.ani_tyValue[ii] * theP.scaleFactor;
                    }
                }
                else
                {
                    // y
                    count = GetTYCount(groupList[i].index);
                    if (count > 0) { fbx.haveAni = true; }
                    fbx.ani_tyTime = new float[count];
                    fbx.ani_tyValue = new float[count];
                    GetTYList(groupList[i].index, fbx.ani_tyTime, fbx.ani_tyValue);
                    // z
                    count = GetTZCount(groupList[i].index);
                    if (count > 0) { fbx.haveAni = true; }
                    fbx.ani_tzTime = new float[count];
                    fbx.ani_tzValue = new float[count];
                    GetTZList(groupList[i].index, fbx.ani_tzTime, fbx.ani_tzValue);
                    for (int ii = 0; ii < fbx.ani_tyValue.Length; ii++)
                    {
                        fbx.ani_tyValue[ii] = fbx.ani_tyValue[ii] * -theP.scaleFactor;
                    }

                }
                // x and z translation keys get the plain scale factor for every node.
                for (int ii = 0; ii < fbx.ani_txValue.Length; ii++)
                {
                    fbx.ani_txValue[ii] = fbx.ani_txValue[ii] * theP.scaleFactor;
                }

                for (int ii = 0; ii < fbx.ani_tzValue.Length; ii++)
                {
                    fbx.ani_tzValue[ii] = fbx.ani_tzValue[ii] * theP.scaleFactor;

                }
                // Scale
                // x
                count = GetSXCount(groupList[i].index);
                if (count > 0) { fbx.haveAni = true; }
                fbx.ani_sxTime = new float[count];
                fbx.ani_sxValue = new float[count];
                GetSXList(groupList[i].index, fbx.ani_sxTime, fbx.ani_sxValue);
                // y
                count = GetSYCount(groupList[i].index);
                if (count > 0) { fbx.haveAni = true; }
                fbx.ani_syTime = new float[count];
                fbx.ani_syValue = new float[count];
                GetSYList(groupList[i].index, fbx.ani_syTime, fbx.ani_syValue);
                // z
                count = GetSZCount(groupList[i].index);
                if (count > 0) { fbx.haveAni = true; }
                fbx.ani_szTime = new float[count];
                fbx.ani_szValue = new float[count];
                GetSZList(groupList[i].index, fbx.ani_szTime, fbx.ani_szValue);

                // Rotation
                count = GetRCount(groupList[i].index);
                if (count > 0) { fbx.haveAni = true; }
                fbx.ani_rTime = new float[count];

                fbx.ani_rxValue = new float[count];
                fbx.ani_ryValue = new float[count];
                fbx.ani_rzValue = new float[count];
                fbx.ani_rwValue = new float[count];

                // Rotation values arrive four per key; y and w are negated as in
                // FloatArrayToQuaternion so keys and the rest rotation agree.
                float[] temp = new float[count * 4];
                GetRList(groupList[i].index, fbx.ani_rTime, temp);
                for (int ii = 0; ii < count; ii++)
                {
                    fbx.ani_rxValue[ii] = temp[ii * 4];
                    fbx.ani_ryValue[ii] = -temp[ii * 4 + 1];
                    fbx.ani_rzValue[ii] = temp[ii * 4 + 2];
                    fbx.ani_rwValue[ii] = -temp[ii * 4 + 3];
                }

            }
            // Stored under ID minus one, so native IDs must lie between 1 and the node count; the
            // bone and mesh branches store the updated record again below.
            allfbx[fbx.ID - 1] = fbx;

            // Null nodes keep only their transform and keys.
            if (fbx.theType == type.Null)
            {
                continue;
            }
            if (fbx.theType == type.bone) // bone(※)
            {
                // Bones keep their pose matrix so drawMesh can build bind poses from it.
                fbx.poseMatrix = GetWorldMatrix(groupList[i].PoseMatrix, theP.scaleFactor);
                allfbx[fbx.ID - 1] = fbx;
            }
            else
            {
                if (fbx.theType == type.Geometry)
                {
                    // Vertices come as flat x, y, z triples; y is negated and the scale applied,
                    // e.g. (1, 2, 3) at 0.5 becomes (0.5, -1, 1.5). Trailing floats short of a
                    // full triple are dropped.
                    int vetexCount = GetVertsListCount(fbx.ID);

                    float[] temp = new float[vetexCount];
                    GetVertsList(fbx.ID, temp);
                    fbx.verts = new Vector3[(vetexCount / 3)];
                    for (int cc = 0; cc < vetexCount / 3; cc++)
                    {
                        int startIndex = cc * 3;
                        fbx.verts[cc] = new Vector3(temp[startIndex],
                                                    -temp[startIndex + 1],
                                                    temp[startIndex + 2]) * theP.scaleFactor;
                    }

                    int triangleCouint = GetIndexListCount(fbx.ID);

                    fbx.triangleIndex = new int[triangleCouint];
                    GetIndexList(fbx.ID, fbx.triangleIndex);


                    // Negating one axis mirrors the mesh and turns triangles inside out, so each
                    // triangle's first and third index are swapped to keep faces pointing outward.
                    fbx.triangleIndex = changeTriangleIndex(fbx.triangleIndex);

                    int normalCount = GetNormalListCount(fbx.ID);
                    temp = new float[normalCount];
                    GetNormalList(fbx.ID, temp);
                    fbx.normals = new Vector3[(normalCount / 3)];
                    for (int cc = 0; cc < normalCount / 3; cc++)
                    {
                        int startIndex = cc * 3;
                        // Normals become (-x, y, -z), the mirrored normal (x, -y, z) turned
                        // around, and are normalized.
                        fbx.normals[cc] = Vector3.Normalize(new Vector3(-temp[startIndex],
                                                            temp[startIndex + 1],
                                                            -temp[startIndex + 2]));
                    }


                    int tangentsCount = GetTangentListCount(fbx.ID);
                    temp = new float[tangentsCount];
                    GetTangentList(fbx.ID, temp);
                    fbx.tangents = new Vector4[(tangentsCount / 3)];
                    for (int cc = 0; cc < tangentsCount / 3; cc++)
                    {
                        int startIndex = cc * 3;
                        // Tangents are read three floats each and get the same sign changes as
                        // normals, with w set to 1 before all four components are normalized.
                        fbx.tangents[cc] = Vector4.Normalize(new Vector4(-temp[startIndex],
                                                            temp[startIndex + 1],
                                                            -temp[startIndex + 2], 1));
                    }


                    // UVs are taken as given, two floats each, without any flip.
                    int uvCount = GetUVListCount(fbx.ID);

                    temp = new float[uvCount];
                    GetUVList(fbx.ID, temp);
                    fbx.uv1 = new Vector2[(uvCount / 2)];
                    for (int cc = 0; cc < uvCount / 2; cc++)
                    {
                        int startIndex = cc * 2;
                        fbx.uv1[cc] = new Vector2(temp[startIndex],
                                                 temp[startIndex + 1]);
                    }

                    // One material means one submesh holding the full triangle list; several
                    // materials give one submesh per material id, each fetched and rewound the
                    // same way.
                    int matCountForThisNode = GetMaterialCountForid(fbx.ID);
                    fbx.matid = new int[matCountForThisNode];
                    GetMaterialsForid(fbx.ID, fbx.matid);

                    fbx.subtriangleIndex = new int[matCountForThisNode][];

                    if (matCountForThisNode == 1)
                    {
                        fbx.subtriangleIndex[0] = fbx.triangleIndex;
                    }
                    else
                    {
                        for (int vv = 0; vv < matCountForThisNode; vv++)
                        {
                            int matID = fbx.matid[vv];
                            int count = GetMaterialIdForIndexCount(fbx.ID,matID);
                            fbx.subtriangleIndex[vv] = new int[count];
                            GetMaterialForIndex(fbx.ID, matID, fbx.subtriangleIndex[vv]);
                            fbx.subtriangleIndex[vv] = changeTriangleIndex(fbx.subtriangleIndex[vv]);
                        }
                    }
                }


                // Any node with bones becomes a skinned mesh even if the native type said plain
                // geometry; this block also runs for nodes of unknown type.
                int thisBoneCount = GetSkeletonListCount(fbx.ID); // is this object influenced by Bones
                if (thisBoneCount > 0)
                {
                    fbx.theType = type.skinGeometry;
                }
                if (fbx.theType == type.skinGeometry) // is influenced by Bones
                { // a skin OBJ
                    fbx.boneID = new int[thisBoneCount];
                    GetSkeletonList(fbx.ID, fbx.boneID);
                    fbx.poseMatrix = GetWorldMatrix(groupList[i].PoseMatrix, theP.scaleFactor);
                    int weightCount = GetSkeletonCount(fbx.ID);
                    float[] allboneIndex = new float[weightCount];
                    float[] allweight = new float[weightCount];
                    GetSkeletonForIndex(fbx.ID, allboneIndex, allweight);
                    // Weights come in groups of four per vertex. A slot whose bone ID is 0 has its
                    // weight forced to 0, e.g. IDs (7, 0, 0, 0) with weights (1, 0.2, 0, 0) keep
                    // only bone 7 at 1. Bone IDs stay native node IDs here; drawMesh maps them to
                    // bone array positions.
                    fbx.boneweight = new BoneWeight[(weightCount / 4)];
                    for (int ii = 0; ii < weightCount / 4; ii++)
                    {
                        BoneWeight Bw = new BoneWeight();

                        int id1 = ii * 4;
                        if ((int)allboneIndex[id1] == 0) // None
                        {
                            allweight[id1] = 0;
                        }
                        Bw.boneIndex0 = (int)allboneIndex[id1];
                        Bw.weight0 = allweight[id1];


                        id1 = id1 + 1;
                        if ((int)allboneIndex[id1] == 0) // None
                        {
                            allweight[id1] = 0;
                        }
                        Bw.boneIndex1 = (int)allboneIndex[id1];
                        Bw.weight1 = allweight[id1];

                        id1 = id1 + 1;
                        if ((int)allboneIndex[id1] == 0) // None
                        {
                            allweight[id1] = 0;
                        }
                        Bw.boneIndex2 = (int)allboneIndex[id1];
                        Bw.weight2 = allweight[id1];

                        id1 = id1 + 1;
                        if ((int)allboneIndex[id1] == 0) // None
                        {
                            allweight[id1] = 0;
                        }
                        Bw.boneIndex3 = (int)allboneIndex[id1];
                        Bw.weight3 = allweight[id1];

                        fbx.boneweight[ii] = Bw;
                    }
                }
                allfbx[fbx.ID - 1] = fbx;
            }
        }

        // IDs the native list never delivered get a Null placeholder under the scene root, so
        // createFbxGameobject has an object and a record for every slot.
        for (int i = 0; i < allfbx.Length; i++)
        {
            if (allfbx[i] == null)
            {
                FBXdata fbx = new FBXdata();
                fbx.ID = i + 1;
                fbx.position = Vector3.zero;
                fbx.rotation = Vector3.zero;
                fbx.scale = Vector3.one;
                fbx.theType = type.Null;
                fbx.name = "unknown";
                fbx.parent = 0;

                allfbx[i] = fbx;
            }

        }
        // to instance the modelData
        theP.MD.TexturesName = allTexture.Clone() as ArrayList;
        // Copies are taken because the name lists are cleared below.
        theP.MD.CubesName = allCubes.Clone() as ArrayList;
        // Builds the hierarchy, meshes and clips while allfbx and allAniInfo are still set;
        // CreateClip reads both.
        createFbxGameobject(theP.MD.target, allfbx, allfbx, theP, allMaterials);

        // Native data is freed only after everything it fed has been built.
        Close();
        allMaterials.Clear();
        allTexture.Clear();
        allCubes.Clear();
        cube = null;
        // allfbx and allAniInfo are dropped after CreateClip used them; the next load allocates
        // them again.
        allfbx = null;
        str = null;
        allAniInfo = null;
        GC.Collect();
        // ready is set before LMS, so the next queued load can start on a later frame even if the
        // handler throws.
        ready = true;
 
        // IMPORTANT event
        if (LMS != null)
        {
            LMS(theP.MD);
        }

    }
    // set the shader parameters to a material
    void setMatPara(string[] allP, Material mat, ArrayList allTexture, ArrayList allCubes, int index)
    {
        // Applies one parameter line by its kind in allP[1], using allP[0] as the shader property
        // name. Numbers are parsed with the invariant culture, so "0.5" reads the same under any
        // system locale; Color and Vector4 take four numbers from allP[2] to allP[5], offsets and
        // scales two. For Texture2D and Cube, index picks the list entry unless the name is
        // "NULL", which clears the property.
        if (allP[1].Trim() == "Color")
        {
            mat.SetColor(allP[0], new Color(float.Parse(allP[2], CultureInfo.InvariantCulture), float.Parse(allP[3], CultureInfo.InvariantCulture), float.Parse(allP[4], CultureInfo.InvariantCulture), float.Parse(allP[5], CultureInfo.InvariantCulture)));
        }
        else if (allP[1].Trim() == "Texture2D")
        {
            if (allP[2] == "NULL")
            {
                mat.SetTexture(allP[0], null);
            }
            else
            {
                mat.SetTexture(allP[0], allTexture[index] as Texture2D);
            }
        }
        else if (allP[1].Trim() == "Cube")
        {
            if (allP[2] == "NULL")
            {
                mat.SetTexture(allP[0], null);
            }
            else
            {
                mat.SetTexture(allP[0], allCubes[index] as Cubemap);
            }
        }
        else if (allP[1].Trim() == "Float")
        {
            mat.SetFloat(allP[0],
                float.Parse(allP[2], CultureInfo.InvariantCulture));
        }
        else if (allP[1].Trim() == "Vector4")
        {
            mat.SetVector(allP[0],
                new Vector4(float.Parse(allP[2], CultureInfo.InvariantCulture), float.Parse(allP[3], CultureInfo.InvariantCulture), float.Parse(allP[4], CultureInfo.InvariantCulture), float.Parse(allP[5], CultureInfo.InvariantCulture)));
        }
        else if (allP[1].Trim() == "TextureOffset")
        {
            mat.SetTextureOffset(allP[0],
                new Vector2(float.Parse(allP[2], CultureInfo.InvariantCulture), float.Parse(allP[3], CultureInfo.InvariantCulture)));
        }
        else if (allP[1].Trim() == "TextureScale")
        {
            mat.SetTextureScale(allP[0],
                new Vector2(float.Parse(allP[2], CultureInfo.InvariantCulture), float.Parse(allP[3], CultureInfo.InvariantCulture)));
        }
    }

    //  external interface to create a Fbx
    public GameObject CreatFbx(string name, float scale,ModelData MD)
    {
        // Only checks that the file exists and queues the load; the returned target stays empty
        // until the coroutine fills it, and LMS signals when. recalculateNormals is shared by
        // every queued load and read when each one is built.
        recalculateNormals = false;

        if (File.Exists(name))
        {
            mFilePath = name;

            // The target is named after the file without extension; the built scene root becomes
            // its child and, for animated files, it gets the Animation component.
            GameObject target = new GameObject(Path.GetFileNameWithoutExtension(name)); // the target gameobject which has the fbx files

            target.transform.position = Vector3.zero;
            target.transform.localScale = Vector3.one;
            Parameters newP = new Parameters();
            newP.name = name;
            newP.scaleFactor = scale;
            newP.MD = MD;
            newP.MD.target = target;
            listP.Add(newP);
            return target;

        }else
        {
            if (LML != null)
            {
                LML("<feedback><status>11</status><value>newmodel</value></feedback>");
            }

            // No target is made for a file that does not exist, so callers must handle null.
            return null;
        }
        
    }

    /// <summary>
    /// Sets the flag after queuing; since it is read when a scene is built, the last value set
    /// before that moment applies to every load still waiting.
    /// </summary>
    public GameObject CreatFbx(string name, float scale, ModelData MD,bool calculateNormals)
    {
        GameObject result = CreatFbx(name, scale, MD);
        recalculateNormals = calculateNormals;
        return result;
    }

    // reverse the index of triangle for FBX
    int[] changeTriangleIndex(int[] index)
    {
        // Returns a copy with the first and third index of each triple swapped, e.g. (0, 1, 2, 3,
        // 4, 5) becomes (2, 1, 0, 5, 4, 3), reversing each triangle's winding. Entries past the
        // last full triple stay 0 in the copy.
        int len = index.Length;
        int[] newIndex = new int[len];
        for (int i = 0; i < len / 3; i++)
        {
            newIndex[i * 3] = index[i * 3 + 2];
            newIndex[i * 3 + 1] = index[i * 3 + 1];
            newIndex[i * 3 + 2] = index[i * 3];
        }
        return newIndex;
    }

    // Create the scene.
    GameObject createFbxGameobject(GameObject theFbxObject, FBXdata[] m_allFBX, FBXdata[] allfbx, Parameters theP, ArrayList matIndex)
    {

        

        // Slot 0 holds the scene root and slot ID holds each node, so the array has one more slot
        // than there are records; a record with ID 0 is skipped.
        GameObject[] allobject = new GameObject[m_allFBX.Length + 1];
        // root of the Fbx
        GameObject root = new GameObject(theFbxObject.name);

        // The scene root is named like the target and is parented under it only after the whole
        // hierarchy is built.
        allobject[0] = root;
        //create new GameObjects
        foreach (FBXdata fbx in m_allFBX)
        {
            // ID = 0 is reserved
            if (fbx.ID != 0)
            {
                // All objects exist before any parenting, so a child can be attached wherever its
                // parent sits in the list.
                GameObject notroot = new GameObject(fbx.name);
                allobject[fbx.ID] = notroot;
            }
        }

        //set the relation and transform of two GameObjects
        foreach (FBXdata fbx in m_allFBX)
        {
            if (fbx.ID == 0)
            {
                continue;
            }
            GameObject thisObj = allobject[fbx.ID];
            // Parent 0 means the scene root; transforms are set as local values relative to the
            // parent.
            thisObj.transform.parent = allobject[fbx.parent].transform;
            thisObj.transform.localPosition = fbx.position;
            thisObj.transform.localRotation = fbx.rotation_Quat;
            thisObj.transform.localScale = fbx.scale;
            
            // Bones, like Null nodes, only need their transform.
            if (fbx.theType == type.bone)
            {
                continue;
            }
            else if (fbx.theType == type.Geometry)
            {
                MeshFilter meshFilter = thisObj.AddComponent(typeof(MeshFilter)) as MeshFilter;
                // Reading meshFilter.mesh gives the filter a mesh instance; drawMesh fills it and
                // registers it in theP.MD.Meshs.
                Mesh m_mesh = meshFilter.mesh;
                Renderer render = thisObj.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
                SkinnedMeshRenderer skinRender = null;
                drawMesh(fbx,allfbx,allobject,m_mesh,skinRender,render,theP,matIndex);

                // Recalculation replaces the converted normals from the file.
                if (recalculateNormals)
                {
                    m_mesh.RecalculateNormals();
                    m_mesh.Optimize();

                }

                meshFilter.mesh = m_mesh;

                // Nodes whose name starts with COLLIDER_, in any letter case, get a MeshCollider
                // and a disabled renderer.
                if (fbx.name.ToUpper().StartsWith("COLLIDER_"))
                {
                    thisObj.AddComponent<MeshCollider>();
                    thisObj.GetComponent<Renderer>().enabled = false;
                }

            }
            else if (fbx.theType == type.skinGeometry)
            {
                // A skinned mesh gets a new Mesh that drawMesh hands to the renderer as its shared
                // mesh.
                Mesh m_mesh = new Mesh();

                SkinnedMeshRenderer skinRender = thisObj.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
                Renderer render = null;

                drawMesh(fbx, allfbx, allobject, m_mesh, skinRender, render, theP,matIndex);

                if (fbx.name.ToUpper().StartsWith("COLLIDER_"))
                {
                    thisObj.AddComponent<MeshCollider>();
                    thisObj.GetComponent<Renderer>().enabled = false;
                }
                
            }
        }

        // The root turns 270 degrees about x and 180 about y in its own space; every node inherits
        // this on top of its own axis swaps.
        root.transform.Rotate(new Vector3(270, 180, 0),Space.Self);
        // Parenting must happen before the paths below are taken, since GetGameObjectFullPath
        // stops below a top-level object.
        root.transform.parent = theP.MD.target.transform;

        // to instance ani_path for every fbx.
        // ani_path = the Path from Root GameObject to the target GameObject.
        foreach (FBXdata fbx in m_allFBX)
        {
            // Each path runs from the root's name down to the node, e.g. "SceneName/Hips/Spine",
            // relative to the target that AddAnimation puts the Animation component on.
            fbx.ani_path = GetGameObjectFullPath(allobject[fbx.ID].transform);
        }

        // Clips are built after the paths exist and before the Animation component takes them.
        CreateClip();
        AddAnimation();

        return theFbxObject;
    }

    //create the new Mesh
    void drawMesh(FBXdata fbxdata, FBXdata[] allfbx, GameObject[] allobject, Mesh c_mesh, SkinnedMeshRenderer c_skinRender, Renderer c_render, Parameters theP,ArrayList matIndex)
    {
        // Vertices go in before triangles, since Unity checks indices against the vertex count;
        // the full triangle list is then replaced per submesh.
        c_mesh.vertices = fbxdata.verts;
        c_mesh.uv = fbxdata.uv1;
        c_mesh.triangles = fbxdata.triangleIndex;
        // The submesh count follows the material split made in analysisMXRFBX.
        c_mesh.subMeshCount = fbxdata.subtriangleIndex.Length;

        c_mesh.normals = fbxdata.normals;
        c_mesh.tangents = fbxdata.tangents;


        // Every mesh is recorded in the ModelData, skinned or not.
        theP.MD.Meshs.Add(c_mesh);

        // A non-null plain renderer marks a static mesh; the skinned path gets a null renderer and
        // uses c_skinRender.
        if (c_render != null)
        {
            Material[] mats = new Material[ fbxdata.subtriangleIndex.Length];
            for (int mm = 0; mm < fbxdata.subtriangleIndex.Length; mm ++)
            {
                c_mesh.SetTriangles(fbxdata.subtriangleIndex[mm], mm);
                // A node's material id is looked up in matIndex, whose positions match
                // theP.MD.Materials; an id with no material gets a new Diffuse material appended
                // after the matched ones, so earlier positions stay valid.
                int id1 = matIndex.IndexOf(fbxdata.matid[mm]);
                if(id1 !=-1)
                {
                    mats[mm] = theP.MD.Materials[id1] as Material;
                }
                else
                {
                    mats[mm] = new Material (Shader.Find("Diffuse"));
                    theP.MD.Materials.Add(mats[mm]);
                }
            }

            c_render.materials = mats;
        }
        else
        {
            c_skinRender.materials = new Material[fbxdata.subtriangleIndex.Length];
            Material[] mats = new Material[fbxdata.subtriangleIndex.Length];
            for (int mm = 0; mm < fbxdata.subtriangleIndex.Length; mm++)
            {
                c_mesh.SetTriangles(fbxdata.subtriangleIndex[mm], mm);
                int id1 = matIndex.IndexOf(fbxdata.matid[mm]);
                if(id1 !=-1)
                {
                    mats[mm] = theP.MD.Materials[id1] as Material;
                }
                else
                {
                    mats[mm] = new Material(Shader.Find("Diffuse"));
                    theP.MD.Materials.Add(mats[mm]);
                }
            }
            c_skinRender.materials = mats;

            // Bones follow the order of the node's bone list. boneIndex maps a node ID to that
            // order: a bone list [5, 9] gives boneIndex[5] = 0 and boneIndex[9] = 1, and weights
            // naming node 9 become 1. Slots with node 0 map to 0, whose weight was zeroed earlier.
            Transform[] allbone = new Transform[fbxdata.boneID.Length];
            Matrix4x4[] boneBindPose = new Matrix4x4[fbxdata.boneID.Length];
            int i = 0;
            // Sized by node count plus one so any node ID fits as an index.
            int[] boneIndex = new int[allfbx.Length + 1];
            foreach (int id in fbxdata.boneID)
            {
                boneIndex[id] = i;
                allbone[i] = allobject[id].transform;
                // The bind pose is the inverse of the bone's pose times the mesh's pose, both from
                // GetWorldMatrix.
                boneBindPose[i] = allfbx[id - 1].poseMatrix.inverse * fbxdata.poseMatrix;
                i++;
            }
            for (int ii = 0; ii < fbxdata.boneweight.Length; ii++)
            {
                fbxdata.boneweight[ii].boneIndex0 = boneIndex[fbxdata.boneweight[ii].boneIndex0];
                fbxdata.boneweight[ii].boneIndex1 = boneIndex[fbxdata.boneweight[ii].boneIndex1];
                fbxdata.boneweight[ii].boneIndex2 = boneIndex[fbxdata.boneweight[ii].boneIndex2];
                fbxdata.boneweight[ii].boneIndex3 = boneIndex[fbxdata.boneweight[ii].boneIndex3];

            }

            c_mesh.boneWeights = fbxdata.boneweight;
            c_mesh.bindposes = boneBindPose;
            c_skinRender.bones = allbone;
            c_skinRender.sharedMesh = c_mesh;
            // Keeps the renderer's bounds following the bones while off screen.
            c_skinRender.updateWhenOffscreen = true;
        }
    }

    //  Convert between MAX and Unity about rotation parameters
    Quaternion MaxEulerToUnity(Vector3 ang)
    {
        // Builds a quaternion from Euler angles in degrees using half angles in radians, then
        // reorders and negates the parts. With all angles 0, Qx is 1 and the rest 0, so the result
        // is (0, 0, 0, -1), the identity rotation with its sign flipped.
        float roll = 0.5F * ang.x * Mathf.PI / 180;
        float yawn = 0.5F * ang.y * Mathf.PI / 180;
        float pitch = 0.5F * ang.z * Mathf.PI / 180;
        float cosa = Mathf.Cos(roll);
        float sina = Mathf.Sin(roll);
        float cosb = Mathf.Cos(yawn);
        float sinb = Mathf.Sin(yawn);
        float cosc = Mathf.Cos(pitch);
        float sinc = Mathf.Sin(pitch);

        float Qx = cosa * cosb * cosc + sina * sinb * sinc;
        float Qy = sina * cosb * cosc - cosa * sinb * sinc;
        float Qz = cosa * sinb * cosc + sina * cosb * sinc;
        float Qw = cosa * cosb * sinc - sina * sinb * cosc;
        return new Quaternion(Qy, -Qz, Qw, -Qx);
    }
    // convert float[] to matrix4x4 under scale
    Matrix4x4 GetWorldMatrix(float[] values, float sacalfactor)
    {
        // Reads 16 floats in column order, four per column, negating the mirrored entries; the
        // translation in values[12] to values[14] is scaled and its z negated, so (1, 2, 3) at
        // factor 0.5 gives (0.5, 1, -1.5).
        Matrix4x4 temp44 = new Matrix4x4();
        temp44.m00 = values[0]; temp44.m10 = values[1]; temp44.m20 = -values[2]; temp44.m30 = values[3];
        temp44.m01 = -values[4]; temp44.m11 = -values[5]; temp44.m21 = values[6]; temp44.m31 = values[7];
        temp44.m02 = values[8]; temp44.m12 = values[9]; temp44.m22 = -values[10]; temp44.m32 = values[11];
        temp44.m03 = values[12] * sacalfactor; temp44.m13 = values[13] * sacalfactor; temp44.m23 = -values[14] * sacalfactor; temp44.m33 = values[15];
        return temp44;
    }

	/// <summary>
	/// Same column order as GetWorldMatrix but without sign changes; only the translation is
	/// scaled.
	/// </summary>
	Matrix4x4 getlocalMatrix(float[] values, float sacalfactor)
    {
        Matrix4x4 temp44 = new Matrix4x4();
        temp44.m00 = values[0]; temp44.m10 = values[1]; temp44.m20 = values[2]; temp44.m30 = values[3];
        temp44.m01 = values[4]; temp44.m11 = values[5]; temp44.m21 = values[6]; temp44.m31 = values[7];
        temp44.m02 = values[8]; temp44.m12 = values[9]; temp44.m22 = values[10]; temp44.m32 = values[11];
        temp44.m03 = values[12] * sacalfactor; temp44.m13 = values[13] * sacalfactor; temp44.m23 = values[14] * sacalfactor; temp44.m33 = values[15];
        return temp44;
    }


    // Matrix multiply V4
    Vector4 Matrix_mul(Vector4 v, Matrix4x4 m44)
    {
        //column major
        Vector3 result;
        // Treats v as a point, adding the translation column and ignoring v.w and the bottom row;
        // the Vector3 result converts to a Vector4 with w 0.
        result.x = m44.m00 * v.x + m44.m01 * v.y + m44.m02 * v.z + m44.m03;
        result.y = m44.m10 * v.x + m44.m11 * v.y + m44.m12 * v.z + m44.m13;
        result.z = m44.m20 * v.x + m44.m21 * v.y + m44.m22 * v.z + m44.m23;
        return result;
    }

    // insert fragment to a time line
    bool insertAniCurver_sub(ref float[] times, ref float[] values, int theTime)
    {
        // Makes sure the track has a key exactly at theTime, adding one with an interpolated value
        // if not; an empty track is left alone. For times [0, 10], values [0, 100] and theTime 4,
        // the track becomes [0, 4, 10] with values [0, 40, 100]. Always returns true.
        if (times.Length > 0)
        {
            int startIndex = getArrayIndex(times, theTime);
            bool needInserted = false;
            if (startIndex == times.Length)
            {
                needInserted = true;
            }
            else if (times[startIndex] != theTime)
            {
                needInserted = true;
            }
            if (needInserted == true)
            {
                // The float overload interpolates, so the new key's time is then set to the frame
                // itself, also before the first key or after the last.
                float factor = getFactor(times, startIndex, theTime);
                times = addArrayItem(times, startIndex, theTime);
                times[startIndex] = theTime;
                values = addArrayItem(values, startIndex, factor);
            }
        }

        return true;
    }
    /// <summary>
    /// Rotation variant: the new key uses one factor for all four components, each blended linearly
    /// between its neighbours.
    /// </summary>
    bool insertAniCurver_sub(ref float[] times, ref float[] valuesX, ref float[] valuesY, ref float[] valuesZ, ref float[] valuesW, int theTime)
    {
        if (times.Length > 0)
        {
            int startIndex = getArrayIndex(times, theTime);
            bool needInserted = false;
            if (startIndex == times.Length)
            {
                needInserted = true;
            }
            else if (times[startIndex] != theTime)
            {
                needInserted = true;
            }
            if (needInserted == true)
            {
                float factor = getFactor(times, startIndex, theTime);
                times = addArrayItem(times, startIndex, theTime);
                times[startIndex] = theTime;
                valuesX = addArrayItem(valuesX, startIndex, factor);
                valuesY = addArrayItem(valuesY, startIndex, factor);
                valuesZ = addArrayItem(valuesZ, startIndex, factor);
                valuesW = addArrayItem(valuesW, startIndex, factor);
            }
        }

        return true;
    }


    
    // add the start/end point to the animation time line
    bool insertAniCurver()
    {
        // Adds keys at the start and end frame of every take to all seven tracks of every node, so
        // createAnimation_curve can cut each take at its borders. Takes with a negative start or
        // end are skipped, and the tracks are changed in place for all later clips.
        if (haveAni)
        {
            foreach (FBXdata fbxdata in allfbx)
            {
                foreach(var aniinfo in allAniInfo)
                {
                    int theTime = 0;
                    if (aniinfo.startTime < 0 || aniinfo.endTime < 0)
                    {
                        continue;
                    }
                    for (int ii = 0; ii < 2; ii++)
                    {
                        if (ii == 0)
                        {
                            theTime = aniinfo.startTime;
                        }
                        else
                        {
                            theTime = aniinfo.endTime;
                        }

                        insertAniCurver_sub(ref fbxdata.ani_txTime, ref fbxdata.ani_txValue, theTime);
                        insertAniCurver_sub(ref fbxdata.ani_tyTime, ref fbxdata.ani_tyValue, theTime);
                        insertAniCurver_sub(ref fbxdata.ani_tzTime, ref fbxdata.ani_tzValue, theTime);
                        insertAniCurver_sub(ref fbxdata.ani_rTime, ref fbxdata.ani_rxValue, ref fbxdata.ani_ryValue, ref fbxdata.ani_rzValue, ref fbxdata.ani_rwValue, theTime);
                        insertAniCurver_sub(ref fbxdata.ani_sxTime, ref fbxdata.ani_sxValue, theTime);
                        insertAniCurver_sub(ref fbxdata.ani_syTime, ref fbxdata.ani_syValue, theTime);
                        insertAniCurver_sub(ref fbxdata.ani_szTime, ref fbxdata.ani_szValue, theTime);
                    }
                }
            }
        }

        return true;
    }

    // get the startIndex for a time line
    int getArrayIndex(float[] times, int v1)
    {
        // Returns the index of the first time not below v1, or times.Length when all are smaller:
        // for times [0, 10, 20], v1 10 gives 1, 15 gives 2 and 25 gives 3. An empty array gives
        // -1000, which callers avoid by checking the length first.
        int startIndex = -1000;

        for (int i = 0; i < times.Length; i++)
        {
            startIndex = i;
            if (times[i] == v1)
            {
                break;
            }
            else if (times[i] > v1)
            {
                startIndex = i;
                break;
            }
            else
            {
                startIndex = -1;
            }
        }
        if (startIndex == -1)
        {
            startIndex = times.Length;
        }

        return startIndex;
    }

    // get the factor of a fragment
    float getFactor(float[] times, int startIndex, int v1)
    {
        // Fraction of the way from the key before startIndex to the key at it, e.g. times [0, 10]
        // and v1 4 give 0.4; outside the track it is 0 and addArrayItem copies the end value
        // instead.
        if (startIndex == 0 || startIndex == times.Length)
        {
            return 0;
        }
        else
        {
            return ((v1 - times[startIndex - 1]) / (times[startIndex] - times[startIndex - 1]));
        }
    }
    // add the item to a time line
    int[] addArrayItem(int[] intArray, int insetIndex, int v1)
    {
        // Returns a copy one longer with v1 at insetIndex and later items moved up, e.g. [1, 3]
        // with 2 at index 1 gives [1, 2, 3].
        int[] intNewArray = new int[intArray.Length + 1];
        for (int i = 0; i < intNewArray.Length; i++)
        {
            if (i < insetIndex)
            {
                intNewArray[i] = intArray[i];
            }
            else if (i > insetIndex)
            {
                intNewArray[i] = intArray[i - 1];
            }
            else
            {
                intNewArray[i] = v1;
            }
        }

        return intNewArray;
    }

    // add the value to a time line
    float[] addArrayItem(float[] floatArray, int insetIndex, float factor)
    {
        // Returns a copy one longer with a new value at insetIndex: the first value when inserting
        // at the front, the last when appending, otherwise the neighbours blended by factor, so
        // [0, 100] at index 1 with factor 0.4 gets 40.
        float[] floatNewArray = new float[floatArray.Length + 1];
        float tempValue = 0;
        if (insetIndex == 0)
        {
            tempValue = floatArray[0];
        }
        else if (insetIndex == floatArray.Length)
        {
            tempValue = floatArray[floatArray.Length - 1];
        }
        else
        {
            tempValue = (floatArray[insetIndex] - floatArray[insetIndex - 1]) * factor + floatArray[insetIndex - 1];
        }

        for (int i = 0; i < floatNewArray.Length; i++)
        {
            if (i < insetIndex)
            {
                floatNewArray[i] = floatArray[i];
            }
            else if (i > insetIndex)
            {
                floatNewArray[i] = floatArray[i - 1];
            }
            else
            {
                floatNewArray[i] = tempValue;
            }
        }

        return floatNewArray;
    }
    // create animation_curver from tagent
    AnimationCurve createAnimation_curve(float[] times, float[] values,int startTime,int endTime)
    {
        // Turns one track into a curve for one take. Since insertAniCurver put keys at the take's
        // borders, getArrayIndex lands on them; an end past the last key or before the start uses
        // the last key, and a start outside the track or past the end moves to the first key.
        // Times are shifted to the start and divided by 30, so start 10 and a key at 40 give 1
        // second.
        AnimationCurve result = new AnimationCurve();
        

        if (times.Length > 1)
        {
            int startIndex = 0;
            int endIndex = times.Length-1;
            if(endTime> times[times.Length - 1] || endTime < startTime)//endindex从第一个大于等于endtime的frame，开始
            {
                endIndex = times.Length - 1;
            }else
            {
                endIndex = getArrayIndex(times, endTime);
            }

            if(startTime< times[0] || startTime > endTime)//startindex从第一个大于等于starttime的frame，开始
            {
                startTime = (int)times[0];
                startIndex = 0;
            }else
            {
                startIndex = getArrayIndex(times, startTime);
            }

            // Tangents are straight-line slopes to neighbour keys: the range's first key gets only
            // an out tangent, the track's last key only an in tangent, and any other key both,
            // even at the end of the range.
            for (int i = startIndex; i <= endIndex; i++)
            {
                Keyframe key = new Keyframe((times[i]-startTime)/30f, values[i]);
                if (i == startIndex)
                {
                    // A range of one key adds nothing, so the curve comes back null.
                    if(endIndex == startIndex)
                    {
                        break;
                    }
                    Keyframe key_next = new Keyframe((times[i + 1]-startTime)/30f, values[i + 1]);
                    key.outTangent = (key_next.value - key.value)
                        / (key_next.time - key.time);
                }
                else if (i == times.Length-1)
                {
                    Keyframe key_pre = new Keyframe((times[i - 1]-startTime)/30f, values[i - 1]);
                    key.inTangent = (key.value - key_pre.value)
                        / (key.time - key_pre.time);
                }
                else
                {
                    Keyframe key_pre = new Keyframe((times[i - 1]-startTime)/30f, values[i - 1]);
                    Keyframe key_next = new Keyframe((times[i + 1]-startTime)/30f, values[i + 1]);
                    key.inTangent = (key.value - key_pre.value)
                        / (key.time - key_pre.time);
                    key.outTangent = (key_next.value - key.value)
                        / (key_next.time - key.time);
                }
                result.AddKey(key);

            }
        }
        // Null tells CreateClip to skip the curve.
        if (result.keys.Length > 0)
        {
            return result;
        }
        else
        {
            return null;
        }
    }

    // create AnimationClip from animation_curve
    bool CreateClip()
    {
        // insertAniCurver runs first and always returns true, changing the tracks the curves below
        // read. One clip per take is made, named after the take and looping when Anitype is "1".
        if (!insertAniCurver())
        { // insert the start/end point to animation_curve

            return false;
        }

        if (haveAni)
        { 
            theP.MD.animationName = new string[allAniInfo.Length];
            theP.MD.Animations = new ArrayList();
            for (int jj = 0; jj < allAniInfo.Length; jj++)
            {
                theP.MD.animationName[jj] = allAniInfo[jj].name;
                AnimationClip theClip = new AnimationClip();
                theClip.name = allAniInfo[jj].name;
               
                switch (allAniInfo[jj].Anitype)
                {

                    case "1":
                        theClip.wrapMode = WrapMode.Loop;
                        break;
                    default:
                        theClip.wrapMode = WrapMode.Default;
                        break;

                }
                // all fbx
                foreach (FBXdata fbx in allfbx)
                {
                    // Only tracks with more than one key become curves, each set on the node's
                    // path relative to the target.
                    if (fbx.haveAni)
                    {

                        // Translation
                        // x
                        if (fbx.ani_txTime.Length > 1)
                        {
                            AnimationCurve ani_txCurve = createAnimation_curve(fbx.ani_txTime,
                                                        fbx.ani_txValue, allAniInfo[jj].startTime, allAniInfo[jj].endTime);
                            if (ani_txCurve != null)
                            {
                                theClip.SetCurve(fbx.ani_path, typeof(Transform),
                                        "localPosition.x", ani_txCurve); ;
                            }
                        }
                        // y
                        if (fbx.ani_tyTime.Length > 1)
                        {
                            AnimationCurve ani_tyCurve = createAnimation_curve(fbx.ani_tyTime,
                                                        fbx.ani_tyValue, allAniInfo[jj].startTime, allAniInfo[jj].endTime);
                            if (ani_tyCurve != null)
                            {
                                theClip.SetCurve(fbx.ani_path, typeof(Transform),
                                        "localPosition.y", ani_tyCurve); ;
                            }
                        }
                        // z
                        if (fbx.ani_tzTime.Length > 1)
                        {
                            AnimationCurve ani_tzCurve = createAnimation_curve(fbx.ani_tzTime,
                                                        fbx.ani_tzValue, allAniInfo[jj].startTime, allAniInfo[jj].endTime);

                            if (ani_tzCurve != null)
                            {
                                theClip.SetCurve(fbx.ani_path, typeof(Transform),
                                        "localPosition.z", ani_tzCurve); ;
                            }
                        }
                        // Rotation
                        if (fbx.ani_rTime.Length > 1)
                        {

                            // Rotation is added as four component curves, but only when the w
                            // curve exists for this take.
                            AnimationCurve ani_rwCurve = createAnimation_curve
                                (fbx.ani_rTime, fbx.ani_rwValue, allAniInfo[jj].startTime, allAniInfo[jj].endTime);
                            if (ani_rwCurve != null)
                            {
                                theClip.SetCurve(fbx.ani_path, typeof(Transform),
                                        "localRotation.w", ani_rwCurve);
                                theClip.SetCurve(fbx.ani_path, typeof(Transform),
                                        "localRotation.x", createAnimation_curve
                                        (fbx.ani_rTime, fbx.ani_rxValue, allAniInfo[jj].startTime, allAniInfo[jj].endTime));
                                theClip.SetCurve(fbx.ani_path, typeof(Transform),
                                        "localRotation.y", createAnimation_curve
                                        (fbx.ani_rTime, fbx.ani_ryValue, allAniInfo[jj].startTime, allAniInfo[jj].endTime));
                                theClip.SetCurve(fbx.ani_path, typeof(Transform),
                                        "localRotation.z", createAnimation_curve
                                        (fbx.ani_rTime, fbx.ani_rzValue, allAniInfo[jj].startTime, allAniInfo[jj].endTime));
                            }
                        }


                        // Scale
                        // x
                        if (fbx.ani_sxTime.Length > 1)
                        {
                            AnimationCurve ani_sxCurve = createAnimation_curve
                                                        (fbx.ani_sxTime, fbx.ani_sxValue, allAniInfo[jj].startTime, allAniInfo[jj].endTime);
                            if (ani_sxCurve != null)
                            {
                                theClip.SetCurve(fbx.ani_path, typeof(Transform),
                                       "localScale.x", ani_sxCurve);
                            }
                        }
                        // y
                        if (fbx.ani_syTime.Length > 1)
                        {
                            AnimationCurve ani_syCurve = createAnimation_curve
                                                        (fbx.ani_syTime, fbx.ani_syValue, allAniInfo[jj].startTime, allAniInfo[jj].endTime);
                            if (ani_syCurve != null)
                            {
                                theClip.SetCurve(fbx.ani_path, typeof(Transform),
                                        "localScale.y", ani_syCurve);
                            }
                        }
                        // z
                        if (fbx.ani_szTime.Length > 1)
                        {
                            AnimationCurve ani_szCurve = createAnimation_curve
                                                        (fbx.ani_szTime, fbx.ani_szValue, allAniInfo[jj].startTime, allAniInfo[jj].endTime);

                            if (ani_szCurve != null)
                            {
                                theClip.SetCurve(fbx.ani_path, typeof(Transform),
                                        "localScale.z", ani_szCurve);
                            }
                        }

                    }
                }
                // Clips are stored in take order, parallel to theP.MD.animationName.
                theP.MD.Animations.Add(theClip);
            }
        }
        return true;
    }
    // add the animation_clips to the root
    bool AddAnimation()
    {

        // The Animation component goes on the target, the object the ani_path values are relative
        // to. EnsureQuaternionContinuity flips key signs where needed so rotations don't turn the
        // long way between keys; the first clip becomes the default, and nothing plays until the
        // caller starts it.
        if (haveAni)
        {
            Animation ani_node = theP.MD.target.AddComponent(typeof(Animation)) as Animation;

            // animationName and Animations were filled together in CreateClip, so one index pairs
            // a clip with its name.
            for (int ii = 0; ii < theP.MD.animationName.Length; ii++)
            {
                AnimationClip theClip = theP.MD.Animations[ii] as AnimationClip;
                theClip.EnsureQuaternionContinuity();
                ani_node.AddClip(theClip, theP.MD.animationName[ii]);
                if (ii == 0)
                {
                    ani_node.clip = theClip;
                }
            }

            ani_node.playAutomatically = false;
        }
        return true;
    }

    // search the path for the file
    string SearchPath(string filename, ArrayList paths)
    {
        // Returns filename as given if it exists, otherwise the first folder in paths holding a
        // file of that bare name, or null.
        if (File.Exists(filename))
        {
            return filename;
        }else
        {

            filename = Path.GetFileName(filename);

            foreach (string path in paths)
            {
                if (File.Exists(path + "/" + filename))
                {
                    return path + "/" + filename;
                }

            }
        }
        
        return null;
    }
    /// <summary>
    /// Like the other overload but tries localPath, the FBX's folder, before paths; a stored
    /// "textures/wood.png" that does not exist becomes a search for "wood.png" there and then in
    /// each folder of _path_.
    /// </summary>
    string SearchPath(string filename, ArrayList paths, string localPath)
    {
        if (File.Exists(filename))
        {
            return filename;
        }
        else
        {
            filename = Path.GetFileName(filename);
            if (File.Exists(localPath + "/" + filename))
            {
                return localPath + "/" + filename;
            }
            foreach (string path in paths)
            {
                if (File.Exists(path + "/" + filename))
                {
                    return path + "/" + filename;
                }

            }
        }

        return null;
    }

    // auxiliary function to make the code cleaner
    type GetFBXtype(int i)
    {
        // Maps native node types: 0 skinned geometry, 1 geometry, 2 bone, 3 Null, any other value
        // unknown; unknown nodes still pass the skin check in analysisMXRFBX but get no mesh data.
        if(i== 0)
        {
            return type.skinGeometry;
        }
        if (i == 1)
        {
            return type.Geometry;
        }
        if (i == 2)
        {
            return type.bone;
        }
        if (i == 3)
        {
            return type.Null;
        }
        return type.unknown;
    }

    // get the Full path from the Root to the target node.
    string GetGameObjectFullPath(Transform trans)
    {
        // Builds a slash path by walking up while the parent has a parent, so it stops below a
        // top-level object and includes the scene root's name: target/Scene/Hips gives
        // "Scene/Hips". If the target itself had a parent, its name would enter the path too.
        string fullName = trans.name;
        while (trans.parent.parent!=null)
        {

            trans = trans.parent;
            fullName = trans.name + "/" + fullName;
        }
        return fullName;
    }


}
