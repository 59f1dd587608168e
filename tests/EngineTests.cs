/*
 * Drives the game scripts through the emulated engine and checks what they leave behind. The areas
 * covered are online buttons and their image textures, layout scaled from a 640x960 design,
 * billboarding, keyboard resizing, timed animation, sound and particle cleanup, the video plane's
 * mapping, ModelControl helpers, the example program's camera picker, host calls and gyroscope
 * camera control. Tests write their input files under AppRoot, advance EngineHost by steps or
 * seconds, then assert. GyroTests turns on SceneTest's Gyro switch, while NoGyroTests keeps the
 * base setting.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    // What the scripts do through the engine's cameras, input, files, assets,
    // animation, sound, particles, gyroscope and the Android bridge.
    public class EngineTests : SceneTest
    {
        MXRSDKFunction Sdk { get { return GameObject.Find("Game").GetComponent<MXRSDKFunction>(); } }

        // An online button as the page shows it: the book's marker first, then the button on it.
        GameObject ShowImageButton(int buttonType, string image)
        {
            // OnLineTrack gets an empty marker list first. The button then goes at 0.5, 0.5 with
            // ID "12". Two steps let its texture load finish, after which the button is the first
            // child of ARUI.
            Sdk.OnLineTrack(new string[0]);
            Sdk.ShowOnLineButton(0.5f, 0.5f, "12", buttonType, false, image);
            EngineHost.Step(2);
            return GameObject.Find("ARUI").transform.GetChild(0).gameObject;
        }

        [Fact]
        public void OnLineButtonTakesItsImageAndAspect()
        {
            WritePng("book/images/video.png", 80, 40, Color.red);
            GameObject button = ShowImageButton(0, "book/images/video.png");
            Transform image = button.transform.GetChild(0);

            // The name joins the type's word and the ID, so type 0 with "12" gives "video12".
            Assert.Equal("video12", button.name);
            Assert.Equal("OnLineButton", button.tag);
            Texture texture = image.GetComponent<Renderer>().material.mainTexture;
            Assert.Equal(80, texture.width);
            Assert.Equal(40, texture.height);
            // An 80x40 image is twice as wide as it is high, so the plane is 0.45 wide and 0.45 *
            // 40 / 80 = 0.225 high. The collider takes that width and height, and uses the height
            // again as its depth.
            Assert.Equal(new Vector3(0.45f, 0.225f, 1f), image.localScale);
            Assert.Equal(new Vector3(0.45f, 0.225f, 0.225f), button.GetComponent<BoxCollider>().size);
            // Only an audio button keeps the record animation.
            Assert.Equal(0, image.childCount);
            NoScriptErrors();
        }

        [Fact]
        public void AudioOnLineButtonKeepsItsRecordAnimation()
        {
            WritePng("book/images/audio.png", 40, 40, Color.green);
            GameObject button = ShowImageButton(1, "book/images/audio.png");
            Assert.Equal("audio12", button.name);
            // Type 1 names the button "audio12" and keeps the Record child under the image plane.
            Assert.Equal("Record", button.transform.GetChild(0).GetChild(0).name);
        }

        [Fact]
        public void OnLineButtonTextureFromAMissingFileChangesNothing()
        {
            // The prefab is copied directly, and the loader coroutine is started by hand on a path
            // with no file, to see what a failed load leaves.
            GameObject button = (GameObject)Object.Instantiate(Sdk.onLineButtonPrefab);
            Transform image = button.transform.GetChild(0);
            Texture before = image.GetComponent<Renderer>().material.mainTexture;
            Vector3 scale = image.localScale;
            image.GetComponent<LoadOnLineButtonTexture>().StartCoroutine(image.GetComponent<LoadOnLineButtonTexture>().LoadTexture(Path.Combine(AppRoot, "missing.png"), 1));
            EngineHost.Step(2);
            // The failed load leaves the texture, the image scale and the collider's default size
            // of one unchanged.
            Assert.Same(before, image.GetComponent<Renderer>().material.mainTexture);
            Assert.Equal(scale, image.localScale);
            Assert.Equal(Vector3.one, button.GetComponent<BoxCollider>().size);
        }

        [Fact]
        public void ButtonTexturesSwapBetweenPressedAndNormal()
        {
            GameObject button = (GameObject)Object.Instantiate(Sdk.onlineButtons[0]);
            SetUITextures textures = button.GetComponentInChildren<SetUITextures>();
            Renderer renderer = textures.GetComponent<Renderer>();
            textures.SetPressTexture();
            Assert.Same(textures.selfTextures[1], renderer.material.mainTexture);
            textures.SetClickTexture();
            Assert.Same(textures.selfTextures[0], renderer.material.mainTexture);
        }

        [Fact]
        public void UILayoutScalesFromThe640By960Design()
        {
            // On a 720x1280 screen, x scales by 720 / 640 = 1.125 and positions scale y by 1280 /
            // 960, so (100, 100) becomes (112.5, 133.33) with z kept. Scales use 1.125 on both
            // axes: (2, 3) becomes (2.25, 3.375), and the full-screen 640x960 becomes 720x1080
            // rather than reaching 1280. ResetModelTagPos gives (-247, 400) at scale 1.125.
            EngineHost.SetScreen(720, 1280, ScreenOrientation.Portrait);
            GameObject element = new GameObject("element");
            element.transform.localPosition = new Vector3(100f, 100f, 5f);
            element.transform.localScale = new Vector3(2f, 3f, 1f);
            element.AddComponent<ResetUIPosAndScale>();
            GameObject fullScreen = new GameObject("fullScreen");
            fullScreen.transform.localScale = new Vector3(640f, 960f, 1f);
            fullScreen.AddComponent<ResetUIPosAndScale>();
            GameObject modelTag = new GameObject("modelTag");
            modelTag.AddComponent<ResetModelTagPos>();
            EngineHost.Step();

            Near(new Vector3(112.5f, 400f / 3f, 5f), element.transform.localPosition);
            Assert.Equal(new Vector3(2.25f, 3.375f, 1f), element.transform.localScale);
            Assert.Equal(new Vector3(720f, 1080f, 1f), fullScreen.transform.localScale);
            Assert.Equal(new Vector3(-247f, 400f, 0f), modelTag.transform.localPosition);
            Assert.Equal(Vector3.one * 1.125f, modelTag.transform.localScale);
        }

        [Fact]
        public void UILayoutOnA1136HighScreenMovesOutwardBy88()
        {
            // A 640x1136 screen is 176 taller than the design. Half of that, 88, is added to y
            // above the middle and taken from y below it: 100 becomes 188 and -100 becomes -188,
            // while x and a y of 0 stay put.
            EngineHost.SetScreen(640, 1136, ScreenOrientation.Portrait);
            GameObject top = new GameObject("top");
            top.transform.localPosition = new Vector3(10f, 100f, 0f);
            top.AddComponent<ResetUIPosAndScale>();
            GameObject bottom = new GameObject("bottom");
            bottom.transform.localPosition = new Vector3(10f, -100f, 0f);
            bottom.AddComponent<ResetUIPosAndScale>();
            GameObject middle = new GameObject("middle");
            middle.AddComponent<ResetUIPosAndScale>();
            EngineHost.Step();
            Assert.Equal(new Vector3(10f, 188f, 0f), top.transform.localPosition);
            Assert.Equal(new Vector3(10f, -188f, 0f), bottom.transform.localPosition);
            Assert.Equal(Vector3.zero, middle.transform.localPosition);
        }

        [Fact]
        public void LookAtCameraFacesAwayFromTheCameraForward()
        {
            GameObject sprite = new GameObject("sprite");
            sprite.AddComponent<LookAtCamera>();
            // After one step the sprite faces away from the camera's forward. That forward points
            // down here, so the sprite faces straight up.
            EngineHost.Step();
            Near(-Camera.main.transform.forward, sprite.transform.forward);
            Near(Vector3.up, sprite.transform.forward);
        }

        [Fact]
        public void ArrowKeysResizeAndTheGlowFadesBack()
        {
            Material face = new Material(Shader.Find("TELLALOREmission"));
            face.SetFloat("_Amount", 0.5f);
            GameObject model = new GameObject("model");
            changeSize resize = model.AddComponent<changeSize>();
            resize.m_matFace = face;
            resize.m_scaleSpeed = 3f;
            EngineHost.Step();

            EngineHost.KeyDown(KeyCode.RightArrow);
            EngineHost.KeyDown(KeyCode.UpArrow);
            EngineHost.Step(3);
            EngineHost.KeyUp(KeyCode.RightArrow);
            EngineHost.KeyUp(KeyCode.UpArrow);
            // Three frames with Right and Up held grow x and z to 1.3, leave y at 1, and drop the
            // glow from 0.5 to 0.35. After release the glow climbs back: one step later it is at
            // most 0.4, and after 1.1 seconds it is back at 0.5.
            Near(new Vector3(1.3f, 1f, 1.3f), model.transform.localScale);
            Assert.Equal(0.35f, face.GetFloat("_Amount"), 3);

            EngineHost.Step();
            Assert.InRange(face.GetFloat("_Amount"), 0.35f, 0.4f);
            EngineHost.Wait(1.1f);
            Assert.Equal(0.5f, face.GetFloat("_Amount"), 3);
        }

        [Fact]
        public void KeyDLoadsAnotherCopyOfTheTestPrefab()
        {
            // Two D presses with an E press between them give exactly two TestPrefab copies, so
            // each D loads one more copy and E removes neither.
            EngineHost.Step();
            Commands.Run("key D", Host, null);
            Commands.Run("key E", Host, null);
            Commands.Run("key D", Host, null);
            Assert.Equal(2, Object.FindObjectsOfType<BoxCollider>().Count(c => c.name == "TestPrefab(Clone)"));
        }

        AnimationClip Clip(string name, float length)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = name;
            clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(length, 1f)));
            return clip;
        }

        [Fact]
        public void SelfAnimationAndEffectSoundStartAfterTheirTime()
        {
            GameObject model = new GameObject("model");
            Animation animation = model.AddComponent<Animation>();
            // Automatic play is off, so only PlaySelfAnimationByTime can start the clip.
            animation.playAutomatically = false;
            animation.AddClip(Clip("jump", 2f), "jump");
            PlaySelfAnimationByTime playAnimation = model.AddComponent<PlaySelfAnimationByTime>();
            playAnimation.playTime = 1f;
            playAnimation.animationName = "jump";
            PlayEffectSoundByTime playSound = model.AddComponent<PlayEffectSoundByTime>();
            playSound.startTime = 0.5f;
            playSound.soundName = "scan";
            AudioSource scan = GameObject.Find("Sound").GetComponents<AudioSource>().Single(s => s.clip.name == "scan");

            // The sound is due at 0.5 seconds and the animation at 1. At 0.4 neither has started,
            // at 0.6 only the sound has, and by 1.1 both have.
            EngineHost.Wait(0.4f);
            Assert.False(scan.isPlaying);
            EngineHost.Wait(0.2f);
            Assert.True(scan.isPlaying);
            Assert.False(animation.IsPlaying("jump"));
            EngineHost.Wait(0.5f);
            Assert.True(animation.IsPlaying("jump"));
            NoScriptErrors();
        }

        [Fact]
        public void ParticleEffectIsDestroyedOnceItsParticlesDie()
        {
            GameObject effect = new GameObject("effect");
            ParticleSystem particles = new GameObject("sparks").AddComponent<ParticleSystem>();
            particles.transform.parent = effect.transform;
            particles.duration = 1f;
            // A one-second, non-looping run whose particles live 0.5 seconds has its last particle
            // gone by 1.5. The effect therefore survives to 1.4 and is destroyed by 1.6.
            particles.startLifetime = 0.5f;
            particles.loop = false;
            effect.AddComponent<DestroyParticle>();
            GameObject empty = new GameObject("empty");
            empty.AddComponent<DestroyParticle>();
            // A second system that lives a second longer keeps its effect.
            GameObject pair = (GameObject)Object.Instantiate(effect);
            Object.Instantiate(particles.gameObject).transform.parent = pair.transform;
            // Index 1 is the added copy. With a duration of 2 it outlasts the first system by a
            // second, so pair lasts to about 2.5 and is checked gone at 2.6.
            pair.GetComponentsInChildren<ParticleSystem>()[1].duration = 2f;

            EngineHost.Wait(1.4f);
            Assert.True(effect != null);
            EngineHost.Wait(0.2f);
            Assert.True(effect == null);
            // With no particle systems the object stays.
            Assert.True(empty != null);
            Assert.True(pair != null);
            EngineHost.Wait(1f);
            Assert.True(pair == null);
        }

        [Fact]
        public void VideoPlaneMapsTheCameraPartOfTheTextureByOrientation()
        {
            VideoPlane plane = GameObject.Find("VideoPlane").GetComponent<VideoPlane>();
            // One step lets the plane build its mesh for the portrait screen.
            EngineHost.Step();
            Vector2[] uv = plane.VideoPlaneMesh.uv;
            // Portrait swaps rows and columns; the picture fills 480x360 of 512x512.
            Assert.Equal(new Vector2(0f, 0.0703125f), uv[1]);
            Assert.Equal(new Vector2(0.09375f, 0f), uv[11]);
            Assert.Equal(new Vector2(0.9375f, 0.703125f), uv[120]);
            // In portrait the plane is mirrored on x and stretched by 16/9 along z.
            Near(new Vector3(-1f, 1f, 16f / 9f), plane.transform.localScale);

            // In landscape the first two vertices swap axes, and the scale returns to one.
            EngineHost.SetScreen(960, 640, ScreenOrientation.LandscapeLeft);
            EngineHost.Step();
            uv = plane.VideoPlaneMesh.uv;
            Assert.Equal(new Vector2(0.09375f, 0f), uv[1]);
            Assert.Equal(new Vector2(0f, 0.0703125f), uv[11]);
            Assert.Equal(Vector3.one, plane.transform.localScale);
        }

        [Fact]
        public void TestTextureLoadsItsImageFromTheDataFolder()
        {
            // TestTexture loads this path under the data folder. The pixel check confirms that the
            // file's contents arrived, not just its size.
            WritePng("ValnoLinUnity/UI/Test/btn_ar_model_press.png", 30, 20, Color.blue);
            GameObject quad = new GameObject("quad");
            quad.AddComponent<MeshRenderer>();
            quad.AddComponent<TestTexture>();
            EngineHost.Step(2);
            Texture2D texture = (Texture2D)quad.GetComponent<Renderer>().material.mainTexture;
            Assert.Equal(30, texture.width);
            Assert.Equal(20, texture.height);
            Assert.Equal((Color32)Color.blue, (Color32)texture.GetPixel(5, 5));
        }

        [Fact]
        public void ModelControlHelpersPlaceAnimateAndClear()
        {
            GameObject parent = new GameObject("parent");
            parent.transform.position = new Vector3(1f, 2f, 3f);
            parent.transform.localScale = new Vector3(2f, 2f, 2f);
            // The copy is parented, and its local position and scale are reset even though the
            // parent is moved and scaled by 2.
            GameObject copy = ModelControl.modelInstantiateInScene2((GameObject)Sdk.onlineButtons[2], parent);
            Assert.Same(parent.transform, copy.transform.parent);
            Assert.Equal(Vector3.zero, copy.transform.localPosition);
            Assert.Equal(Vector3.one, copy.transform.localScale);

            // The layer change reaches the copy's child, not just its root.
            ModelControl.modelChangeItsLayer(copy, 5);
            Assert.Equal(5, copy.transform.GetChild(0).gameObject.layer);

            Animation animation = copy.AddComponent<Animation>();
            animation.AddClip(Clip("button", 1f), "button");
            ModelControl.modelPlayAnimations(copy, "button");
            Assert.True(animation.IsPlaying("button"));
            ModelControl.modelStopAnimations(copy, "button");
            Assert.False(animation.IsPlaying("button"));

            // The child goes only after a step, as with Unity's Destroy, and the parent itself is
            // kept.
            ModelControl.modelDestroyThisChilds(parent);
            Assert.Equal(1, parent.transform.childCount);
            EngineHost.Step();
            Assert.Equal(0, parent.transform.childCount);
            Assert.True(parent != null);
        }

        // The example started with two cameras, a one-page book loaded and its page before the
        // camera, then the given commands; what it printed.
        string RunExampleWithTwoCameras(string commands)
        {
            // Writes a one-page book whose config names page1. It then scripts the console: one
            // frame, LoadBookMarker sent to Game, a three-second wait, the page image on the
            // camera, five frames, then the given commands. Console input and output are restored
            // in finally, even if Main throws.
            string page = WritePng("book/markers/page1.jpg", 96, 64, Color.black);
            WriteText("book/others/config.xml", "<book><marker><id>page1</id></marker></book>");
            TextReader input = System.Console.In;
            TextWriter output = System.Console.Out;
            StringWriter printed = new StringWriter();
            System.Console.SetIn(new StringReader("frames 1\nsend Game LoadBookMarker book\nwait 3\ncamera " + page + "\nframes 5\n" + commands));
            System.Console.SetOut(printed);
            try
            {
                Program.Main(new[] { AppRoot, "--cameras", "Front,Back" });
            }
            finally
            {
                System.Console.SetIn(input);
                System.Console.SetOut(output);
            }
            return printed.ToString();
        }

        [Fact]
        public void CameraPickerHoldsTheTrackerUntilACameraIsChosenAndSaved()
        {
            string workingFolder = Directory.GetCurrentDirectory();
            // The working folder is switched to AppRoot because VideoCamSelection.txt is written
            // and checked there. The finally block switches it back.
            Directory.SetCurrentDirectory(AppRoot);
            try
            {
                // Nothing is found until the picker's button, the second row and Select are tapped;
                // dumping no object marks the point in what is printed.
                string[] printed = RunExampleWithTwoCameras("dump held\ntap 300 845\ntap 150 775\ntap 580 845\nframes 5\n").Split("no object held");
                // The taps hit the picker's button, the second row and Select. Before the dump
                // marker no marker index reaches the host. After it, index 0 does, and the second
                // camera, Back, is saved.
                Assert.DoesNotContain("MsgSetCurMarkerIndex", printed[0]);
                Assert.Contains("host: MsgSetCurMarkerIndex(0)", printed[1]);
                Assert.Equal("Back", File.ReadAllText("VideoCamSelection.txt"));

                // The saved choice is taken at once next time.
                Assert.Contains("host: MsgSetCurMarkerIndex(0)", RunExampleWithTwoCameras(string.Empty));
            }
            finally
            {
                Directory.SetCurrentDirectory(workingFolder);
            }
        }

        [Fact]
        public void GameInteractionReachesTheHostActivity()
        {
            EngineHost.Step();
            GameInteraction.MsgBtnClick(0, "12", "http://book/video", 1.5f, 2f);
            GameInteraction.MsgSetCurMarkerIndex(3);
            // Host.Calls records each call as its name with its arguments formatted in order, and
            // only the last two calls are compared.
            Assert.Equal(new[] { "MsgBtnClick(0, 12, http://book/video, 1.5, 2)", "MsgSetCurMarkerIndex(3)" }, Host.Calls.Skip(Host.Calls.Count - 2));
            Host.UserAcceleration = -0.25;
            // MsgGetUserAcceleration returns the host's value unchanged.
            Assert.Equal(-0.25, ControlModelTransform.MsgGetUserAcceleration());
        }
    }

    // The gyroscope variant: the camera follows the phone's attitude.
    public class GyroTests : SceneTest
    {
        protected override bool Gyro { get { return true; } }

        [Fact]
        public void CameraFollowsTheGyroscopeWithTheOrientationCorrection()
        {
            Transform camera = Camera.main.transform;
            Quaternion attitude = Quaternion.Euler(10f, 20f, 30f);
            EngineHost.GyroAttitude = attitude;
            // One step puts the camera under camParent and camGrandparent, enables the gyroscope,
            // and keeps the screen awake (-1 is Unity's never-sleep value). In portrait the local
            // rotation is the attitude times (0, 0, 1, 0), a half turn about z.
            EngineHost.Step();
            Assert.Equal("camParent", camera.parent.name);
            Assert.Equal("camGrandparent", camera.parent.parent.name);
            Assert.True(Input.gyro.enabled);
            Near(attitude * new Quaternion(0f, 0f, 1f, 0f), camera.localRotation);
            Assert.Equal(-1, Screen.sleepTimeout);
        }

        [Fact]
        public void EachScreenOrientationHasItsCorrection()
        {
            GyroGameUpdate gyro = Camera.main.GetComponent<GyroGameUpdate>();
            Quaternion attitude = Quaternion.Euler(0f, 45f, 0f);
            EngineHost.GyroAttitude = attitude;
            // 0.7071 is the sine and cosine of 45 degrees, so the two landscape corrections are
            // quarter turns about z in opposite senses. Portrait is a half turn, and the rest are
            // no turn.
            var corrections = new (ScreenOrientation, Quaternion)[]
            {
                (ScreenOrientation.LandscapeLeft, new Quaternion(0f, 0f, 0.7071f, 0.7071f)),
                (ScreenOrientation.LandscapeRight, new Quaternion(0f, 0f, -0.7071f, 0.7071f)),
                (ScreenOrientation.Portrait, new Quaternion(0f, 0f, 1f, 0f)),
                (ScreenOrientation.PortraitUpsideDown, Quaternion.identity),
                (ScreenOrientation.Unknown, Quaternion.identity),
            };
            foreach (var (orientation, correction) in corrections)
            {
                EngineHost.SetScreen(640, 960, orientation);
                // Disabling and re-enabling the component makes it take up the new orientation.
                gyro.enabled = false;
                gyro.enabled = true;
                EngineHost.Step();
                Near(attitude * correction, Camera.main.transform.localRotation);
            }
            // After five re-enables there is still one camGrandparent, so the camera's parents are
            // not stacked again.
            Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "camGrandparent");
        }
    }

    public class NoGyroTests : SceneTest
    {
        [Fact]
        public void WithoutAGyroscopeTheCameraLooksDown()
        {
            GyroGameUpdate gyro = Camera.main.GetComponent<GyroGameUpdate>();
            EngineHost.Step();
            // Without a gyroscope the component turns itself off. The camera stays unparented, no
            // camParent is made, and the camera is turned 90 degrees about x to look down.
            Assert.False(gyro.enabled);
            Assert.Null(Camera.main.transform.parent);
            Assert.Equal(new Vector3(90f, 0f, 0f), Camera.main.transform.localEulerAngles);
            Assert.Null(GameObject.Find("camParent"));
        }
    }
}
