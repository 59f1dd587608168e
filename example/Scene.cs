// The host's part: builds the scene the scripts expect, as the Unity project's scene and prefabs
// hold it: GameGlobal's objects, the main camera with its components, the UI camera with the scan
// frame and the model tag parent, the tracker objects, the prefabs and blank placeholder textures.
using System.Collections.Generic;
using System.IO;
using com.tellalor.iyike.constant;
using com.unity3d.player;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Builds the whole scene from nothing each time Build is called; the scripts then find their
    /// objects by name, tag and type.
    /// </summary>
    public static class Scene
    {
        // The UI lives far from the AR world so that the two cameras' rays never meet the other's
        // colliders.
        static readonly Vector3 UIOrigin = new Vector3(10000f, 0f, 0f);

        // Empties the world and the tracker, points the app root at appRoot, attaches the named
        // cameras (null: one camera) and builds the scene.
        public static HostActivity Build(string appRoot, bool gyro, TextWriter output, string[] cameras = null)
        {
            // Both resets come first, so a second Build starts from an empty world and tracker
            // rather than adding to the last one.
            EngineHost.Reset();
            milpcPINVOKE.Reset();
            // Only a given list replaces the tracker's camera names.
            if (cameras != null) milpcPINVOKE.CameraNames = new List<string>(cameras);
            EngineHost.SupportsGyroscope = gyro;
            // Paths are later joined onto the root, so "/books" becomes "/books/", while "/books/"
            // stays as it is.
            TELLALORConstant.APP_ROOT_PATH = appRoot.EndsWith("/") ? appRoot : appRoot + "/";
            HostActivity activity = new HostActivity(output);
            // The scripts reach the host through UnityPlayer.currentActivity, so this activity
            // records their calls.
            UnityPlayer.currentActivity = activity;

            Prefabs prefabs;
            // The prefab templates are made inside the asset scope, apart from and before the
            // scene objects that BuildObjects makes.
            using (EngineHost.AssetScope())
            {
                prefabs = new Prefabs();
            }
            // Only these three prefabs are registered by path; the rest reach the scripts through
            // fields set in BuildObjects.
            EngineHost.RegisterAsset("models/TestPrefab", prefabs.TestPrefab);
            EngineHost.RegisterAsset("models/Model", prefabs.Model);
            EngineHost.RegisterAsset("models/ModelTags", prefabs.ModelTags);
            // BuildObjects is passed in as a callback, so LoadScene makes the scene objects rather
            // than Build itself.
            EngineHost.LoadScene(() => BuildObjects(prefabs));
            return activity;
        }

        /// <summary>
        /// Holds the templates the scripts copy from; a new set is made on each Build.
        /// </summary>
        sealed class Prefabs
        {
            public readonly GameObject SingleBook, OnLineButton, ScanDot, TestPrefab, Model, ModelTags;
            /// <summary>
            /// Index i matches the DeActionType codes, since kinds runs video, audio, model, link,
            /// image.
            /// </summary>
            public readonly GameObject[] OnlineButtons = new GameObject[5];
            public readonly GameObject[] CustomButtons = new GameObject[5];

            public Prefabs()
            {
                // A book's template holds empty ARUI and LoadModel children and a page quad laid
                // flat.
                SingleBook = new GameObject("SingleBook");
                Child("ARUI", SingleBook.transform);
                Child("LoadModel", SingleBook.transform);
                Flat(Quad("Plane", SingleBook.transform, "page"));

                string[] kinds = { "Video", "Audio", "Model", "Link", "Image" };
                for (int i = 0; i < kinds.Length; i++)
                {
                    // Only index 1, the audio kind, gets the record animation.
                    OnlineButtons[i] = Button(kinds[i] + "Button", i == 1);
                    CustomButtons[i] = Button("Custom" + kinds[i] + "Button", i == 1);
                }

                // The button whose image comes from the book: its first child loads the image and
                // holds the record animation that audio buttons keep.
                OnLineButton = new GameObject("OnLineImageButton");
                // The collider sits on the root object, not on the image quad, so a ray hits the
                // button itself.
                OnLineButton.AddComponent<BoxCollider>();
                GameObject image = Flat(Quad("Image", OnLineButton.transform, "image"));
                image.AddComponent<LoadOnLineButtonTexture>();
                RecordAnimation(image.transform);

                // ScanDot and TestPrefab are root objects; of the two, only TestPrefab can be hit
                // by a ray.
                ScanDot = Quad("ScanDot", null, "scandot");
                TestPrefab = Quad("TestPrefab", null, "test");
                TestPrefab.AddComponent<BoxCollider>();

                // What a book's asset bundles may name: a model and its model tags on the UI in
                // pixels, tag N the button for mount N. ControlSciencePublishAnimationEvent gives
                // tags 2 and 3 the slots 0 and 1: the mounts, each with its sound and a looping
                // "button" animation.
                Model = new GameObject("Model");
                Quad("Body", Model.transform, "model").AddComponent<BoxCollider>();
                SciencePublishAnimationEvent slots = Model.AddComponent<SciencePublishAnimationEvent>();
                // There are two slots: slot i holds mount i and its audio source, which belong to
                // model tag i + 2.
                slots.animationObjects = new GameObject[0];
                slots.modelTagMounts = new GameObject[2];
                slots.audios = new AudioSource[2];
                ModelTags = new GameObject("ModelTags");
                for (int i = 0; i < 2; i++)
                {
                    GameObject mount = Child("modeltagmount" + (i + 2), Model.transform);
                    // Mount i sits at x = 0.5 - i, so modeltagmount2 is at 0.5 and modeltagmount3
                    // at -0.5 on the model.
                    mount.transform.localPosition = new Vector3(0.5f - i, 0f, 0f);
                    mount.AddComponent<Animation>().AddClip(new AnimationClip { wrapMode = WrapMode.Loop }, "button");
                    slots.modelTagMounts[i] = mount;
                    slots.audios[i] = mount.AddComponent<AudioSource>();
                    slots.audios[i].playOnAwake = false;
                    // 44100 samples at 44100 Hz in one channel make a one-second clip.
                    slots.audios[i].clip = AudioClip.Create("modeltag" + (i + 2), 44100, 1, 44100, false);
                    GameObject modelTag = Quad("modeltag" + (i + 2), ModelTags.transform, "modeltag");
                    modelTag.tag = "Click2DButton";
                    // Tags are 60x60 pixels, placed at x 0 and 100 in the ModelTags parent.
                    modelTag.transform.localPosition = new Vector3(100f * i, 0f, 0f);
                    modelTag.transform.localScale = new Vector3(60f, 60f, 1f);
                    modelTag.AddComponent<BoxCollider>();
                }
            }

            /// <summary>
            /// The root holds the collider; the face child, named "Button", carries the texture and
            /// the normal and pressed images.
            /// </summary>
            static GameObject Button(string name, bool audio)
            {
                GameObject button = new GameObject(name);
                button.AddComponent<BoxCollider>();
                GameObject face = Flat(Quad("Button", button.transform, name));
                face.AddComponent<SetUITextures>().selfTextures = new[] { Blank(name + "_normal"), Blank(name + "_press") };
                if (audio) RecordAnimation(face.transform);
                return button;
            }

            /// <summary>
            /// The record quad is tagged RecordButton. Its animation has three frames and a reset
            /// image, and it starts disabled.
            /// </summary>
            static void RecordAnimation(Transform parent)
            {
                GameObject record = Quad("Record", parent, "record");
                record.tag = "RecordButton";
                UIAnimation animation = record.AddComponent<UIAnimation>();
                animation.animationTextures = new[] { Blank("record_0"), Blank("record_1"), Blank("record_2") };
                animation.resetTexture = Blank("record_reset");
                animation.enabled = false;
            }

            // Lays a quad flat on the page, facing up.
            static GameObject Flat(GameObject quad)
            {
                // A quad faces -z; turning it 90 degrees about x moves its normal from (0, 0, -1)
                // to (0, 1, 0).
                quad.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
                return quad;
            }
        }

        static void BuildObjects(Prefabs prefabs)
        {
            // GameGlobal wakes first: the other scripts read its version and objects.
            GameObject game = new GameObject("Game");
            game.AddComponent<GameGlobal>();
            game.AddComponent<GameControl>();
            game.AddComponent<ModelClickControlForProduct>();
            // MXRSDKFunction gets the book, button and online-button templates to copy.
            MXRSDKFunction sdk = game.AddComponent<MXRSDKFunction>();
            sdk.singleBook = prefabs.SingleBook;
            sdk.onlineButtons = prefabs.OnlineButtons;
            sdk.customButtons = prefabs.CustomButtons;
            sdk.onLineButtonPrefab = prefabs.OnLineButton;
            game.AddComponent<VXMLParse>();
            game.AddComponent<VJsonParse>();
            game.AddComponent<SciencePublishGameControl>();
            game.AddComponent<GameInteraction>();
            game.AddComponent<MouseGestures>();
            game.AddComponent<TouchScreenGestures>();
            // These two are kept so the UI camera made below can be handed to both.
            ButtonClickControl buttonClick = game.AddComponent<ButtonClickControl>();
            MoveButtonControl moveButton = game.AddComponent<MoveButtonControl>();
            game.AddComponent<ResourceLoadModel>();

            GameObject mainCamera = new GameObject("Main Camera");
            // The tag makes this the camera that Camera.main returns, which Commands.Dump uses for
            // screen points.
            mainCamera.tag = "MainCamera";
            mainCamera.AddComponent<Camera>();
            // The same material draws the camera picture on VideoPlane and is also VideoCam's
            // first material.
            Material videoMaterial = NewMaterial("video");
            VideoCam videoCam = mainCamera.AddComponent<VideoCam>();
            videoCam.mat1 = videoMaterial;
            videoCam.mat2 = NewMaterial("video2");
            mainCamera.AddComponent<GyroGameUpdate>();
            mainCamera.AddComponent<TELLALORFbxLoadDEC1>();
            // The LineRenderer is added before DrawLine so that DrawLine's Awake finds it instead
            // of adding a second one. DrawLine starts disabled, so the line stays hidden.
            mainCamera.AddComponent<LineRenderer>();
            mainCamera.AddComponent<DrawLine>().enabled = false;
            mainCamera.AddComponent<Gyro>();
            mainCamera.AddComponent<VideoCamSelection>();

            // The camera picture's plane: an 11x11 vertex grid whose UVs VideoPlane sets.
            GameObject videoPlane = new GameObject("VideoPlane");
            // At -UIOrigin, 20000 units away from the UI.
            videoPlane.transform.position = -UIOrigin;
            // With 11 vertices a side the grid has 121 vertices and 10x10 cells.
            Mesh grid = Grid(11);
            videoPlane.AddComponent<MeshFilter>().sharedMesh = grid;
            videoPlane.AddComponent<MeshRenderer>().sharedMaterial = videoMaterial;
            VideoPlane plane = videoPlane.AddComponent<VideoPlane>();
            plane.VideoPlaneTransform = videoPlane.transform;
            plane.VideoPlaneMesh = grid;

            // The UI: an orthographic camera that places things in screen pixels about the centre.
            GameObject uiCameraObject = new GameObject("UICamera");
            // Ten units behind the UI origin, looking along +z at it.
            uiCameraObject.transform.position = UIOrigin + new Vector3(0f, 0f, -10f);
            Camera uiCamera = uiCameraObject.AddComponent<Camera>();
            uiCamera.orthographic = true;
            // Half the screen height in world units makes one unit one pixel: a 960-pixel-high
            // screen gives a size of 480. The height is read once, at build time.
            uiCamera.orthographicSize = Screen.height / 2f;
            // Both click scripts cast their rays through the UI camera.
            buttonClick.uiCamera = uiCamera;
            moveButton.camera2d = uiCamera;
            GameObject ui = new GameObject("UI");
            ui.transform.position = UIOrigin;
            // The scan frame and its line sit at the UI origin; LineMove also gets the dot prefab
            // and one scan image for each screen size.
            GameObject scanFrame = Quad("ScanFrame", ui.transform, "scanframe");
            LineMove lineMove = scanFrame.AddComponent<LineMove>();
            lineMove.line = Quad("Line", ui.transform, "scanline");
            lineMove.scanDotPrefab = prefabs.ScanDot;
            lineMove.scaneImage4 = Blank("scan_640x960");
            lineMove.scaneImage5 = Blank("scan_640x1136");
            // Empty parents for the scan dots and the model tags.
            Child("ScanDots", ui.transform);
            Child("ModelTag", ui.transform);

            // The tracker object holds the three components that Globals finds by type.
            GameObject tracker = new GameObject("Tracker");
            tracker.AddComponent<TrackerManager>();
            tracker.AddComponent<TrackerOptions>();
            tracker.AddComponent<TrackerEvents>();

            GameObject sound = new GameObject("Sound");
            // At 44100 Hz the click clip lasts one second and the scan clip two.
            sound.AddComponent<SoundControl>().m_soundAudioClip = new[] { AudioClip.Create("click", 44100, 1, 44100, false), AudioClip.Create("scan", 88200, 1, 44100, false) };

            new GameObject("WordRecognition").AddComponent<WordRecognitionControl>();
        }

        static Texture2D Blank(string name)
        {
            // A 4x4 texture of white pixels; Apply uploads the pixels set just before it.
            Texture2D texture = new Texture2D(4, 4);
            Color[] pixels = new Color[16];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
            texture.SetPixels(pixels);
            texture.Apply();
            texture.name = name;
            return texture;
        }

        static Material NewMaterial(string name)
        {
            // Each material gets its own blank texture with the material's name, so textures can
            // be told apart by name.
            Material material = new Material(Shader.Find("Diffuse"));
            material.name = name;
            material.mainTexture = Blank(name);
            return material;
        }

        // A new object placed at its parent's origin.
        static GameObject Child(string name, Transform parent)
        {
            GameObject child = new GameObject(name);
            // SetParent with worldPositionStays false keeps the zero local position, which puts
            // the child on the parent's origin; with no parent it stays a root object.
            if (parent != null) child.transform.SetParent(parent, false);
            return child;
        }

        // A 1x1 quad facing -z, with a blank texture of its own.
        static GameObject Quad(string name, Transform parent, string texture)
        {
            GameObject quad = Child(name, parent);
            Mesh mesh = new Mesh();
            mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
            mesh.uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
            // The triangles 0-2-1 and 2-3-1 split the square along the diagonal from vertex 1 to
            // vertex 2.
            mesh.triangles = new[] { 0, 2, 1, 2, 3, 1 };
            quad.AddComponent<MeshFilter>().sharedMesh = mesh;
            quad.AddComponent<MeshRenderer>().sharedMaterial = NewMaterial(texture);
            return quad;
        }

        static Mesh Grid(int size)
        {
            Vector3[] vertices = new Vector3[size * size];
            // Vertices lie on the XZ plane from -0.5 to 0.5, so size 11 gives steps of 0.1. Vertex
            // (i, j) is stored at i + j * size.
            for (int j = 0; j < size; j++)
                for (int i = 0; i < size; i++)
                    vertices[i + j * size] = new Vector3(i / (size - 1f) - 0.5f, 0f, j / (size - 1f) - 0.5f);
            // Each cell has two triangles of three indices, so size 11 needs 10 * 10 * 6 = 600
            // indices.
            int[] triangles = new int[(size - 1) * (size - 1) * 6];
            int t = 0;
            for (int j = 0; j < size - 1; j++)
            {
                for (int i = 0; i < size - 1; i++)
                {
                    int v = i + j * size;
                    // For the cell at v = 0 with size 11 this gives the triangles (0, 11, 1) and
                    // (11, 12, 1).
                    int[] quad = { v, v + size, v + 1, v + size, v + size + 1, v + 1 };
                    quad.CopyTo(triangles, t);
                    t += 6;
                }
            }
            Mesh mesh = new Mesh();
            mesh.vertices = vertices;
            // All UVs start at zero.
            mesh.uv = new Vector2[vertices.Length];
            mesh.triangles = triangles;
            return mesh;
        }
    }
}
