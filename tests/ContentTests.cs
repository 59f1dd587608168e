/*
 * Builds small books whose buttons run model and video actions, and checks what the scene makes of
 * them: models from bundle files or model text, their tags and colliders, the 4D mode a shown
 * model enters when its page is lost, and word-recognition books tracked without NFTBook.
 * ContentScene holds the shared setup: Button and Model produce config XML, Write lays out and
 * loads a book folder, and ShowScienceModel builds the science-publish book and returns its model.
 * GyroContentTests reuses that setup with Gyro on to follow the detached model.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Books for 4D experience mode, asset-bundle models and their tags,
    // model colliders and word recognition, from the camera picture to the host.
    public abstract class ContentScene : SceneTest
    {
        /// <summary>
        /// Folder name of the science-publish book; loaded under it, the model comes with
        /// GestureControlForAR, ControlSciencePublishAnimationEvent and tags.
        /// </summary>
        const string Science = "E1B317AEB6E141F2BDF23991BC5F7471";

        // One 3D button on each page, running the action's events.
        protected static string Button(string page, string events)
        {
            // The action id is b plus the page, the marker is page plus the page; events goes
            // inside a single event element, so it may hold several actions.
            return "<action><id>b" + page + "</id><action_type>DE_ACTION_3D_BUTTON</action_type><parameters><marker_id>page" + page + "</marker_id></parameters></action>" +
                "<touch_button_event><action_id>b" + page + "</action_id><parameters><events><event>" + events + "</event></events></parameters></touch_button_event>";
        }

        protected static string Model(string id, string parameters)
        {
            // Every model action points at model m1; parameters such as loop, animation or
            // marker_id follow model_id.
            return "<action><id>" + id + "</id><action_type>DE_ACTION_3D_MODEL</action_type><parameters><model_id>m1</model_id>" + parameters + "</parameters></action>";
        }

        protected string page1, page2;

        // The book's config, its page pictures page1 (black) and page2 (white) and the text files
        // (path, text pairs) in the book's folder; the player has started.
        protected void Write(string book, string config, params string[] files)
        {
            page1 = WritePng(book + "/markers/page1.jpg", 96, 64, Color.black);
            page2 = WritePng(book + "/markers/page2.jpg", 96, 64, Color.white);
            // The config always declares both pages first. files is read as path, text pairs after
            // it, so it must have an even length, because the loop reads all[i + 1].
            string[] all = new[] { "others/config.xml", "<book><marker><id>page1</id></marker><marker><id>page2</id></marker>" + config + "</book>" }.Concat(files).ToArray();
            for (int i = 0; i < all.Length; i += 2) WriteText(Path.Combine(book, all[i]), all[i + 1]);
            // First entry is turned off before the first step; the step starts the player,
            // LoadBookMarker loads the folder, and one more step lets it load.
            MXRSDKFunction.isFirstEnterUnity = false;
            EngineHost.Step();
            GameObject.Find("Game").SendMessage("LoadBookMarker", book);
            EngineHost.Step();
        }

        protected static Transform LoadModel { get { return GameObject.Find("LoadModel").transform; } }

        // The science-publish book with page 1's bundle model and tags; page 1 seen.
        protected Transform ShowScienceModel()
        {
            // Bundle files ending in 5x_android.unity3d under page1/m1 hold the model and the
            // tags; no model element is declared, so the shown model comes from the bundle.
            Write(Science, Button("1", Model("e1", string.Empty)), "page1/m1/m15x_android.unity3d", "models/Model", "page1/m1/m1modeltag5x_android.unity3d", "models/ModelTags");
            See(page1, 10);
            return LoadModel.GetChild(0);
        }
    }

    public class ContentTests : ContentScene
    {
        [Fact]
        public void SciencePublishPageLoadsItsBundleModelAndItsTags()
        {
            Transform model = ShowScienceModel();
            Assert.Equal("Model(Clone)", model.name);
            Assert.NotNull(model.GetComponent<GestureControlForAR>());
            Assert.NotNull(model.GetComponent<ControlSciencePublishAnimationEvent>());
            Assert.Equal(Vector3.one, LoadModel.localScale);
            Transform tags = GameObject.Find("ModelTag").transform.GetChild(0);
            Assert.Equal("ModelTags(Clone)", tags.name);
            Assert.Equal(new Vector3(-220f, 300f, 0f), tags.localPosition);
            // The last three calls: the model loading view shown, the scan view removed, then the
            // loading view removed.
            Assert.Equal(new[] { "MsgShowModelLoadingView()", "MsgRemoveScanView()", "MsgRemoveModelLoadingView()" }, Host.Calls.Skip(Host.Calls.Count - 3));
            NoScriptErrors();
        }

        [Fact]
        public void TagTapDrawsTheLineToItsMountAndPlaysItsSlotAlone()
        {
            Transform model = ShowScienceModel();
            Camera ui = GameObject.Find("UICamera").GetComponent<Camera>();
            AudioSource[] sounds = model.GetComponentsInChildren<AudioSource>();
            Animation[] animations = model.GetComponentsInChildren<Animation>();
            Tap(ui, GameObject.Find("modeltag2").transform.position);
            EngineHost.Step();
            DrawLine line = Camera.main.GetComponent<DrawLine>();
            Assert.True(line.enabled);
            Assert.Equal("modeltag2", line.ui.name);
            Assert.Same(model.Find("modeltagmount2"), line.model);
            // Tag 2 draws the line from the tag to modeltagmount2 and plays the first slot,
            // sounds[0] and animations[0].
            Assert.True(sounds[0].isPlaying && animations[0].IsPlaying("button"));

            Tap(ui, GameObject.Find("modeltag3").transform.position);
            EngineHost.Step();
            Assert.Same(model.Find("modeltagmount3"), line.model);
            Assert.False(sounds[0].isPlaying || animations[0].isPlaying);
            // Tag 3 moves the line to mount 3, stops the first slot and plays the second, so tag n
            // plays slot n - 2.
            Assert.True(sounds[1].isPlaying && animations[1].IsPlaying("button"));

            // A tag whose number has no slot stops the others and plays nothing.
            GameObject.Find("modeltag3").name = "modeltag16";
            Tap(ui, GameObject.Find("modeltag16").transform.position);
            EngineHost.Step();
            Assert.False(sounds[1].isPlaying || animations[1].isPlaying);
            NoScriptErrors();
        }

        [Fact]
        public void TapOnAModelColliderPlaysItsAnimation()
        {
            // A box collider and the clips walk (looped) and wave over the key frames.
            const string faces = "0 1 2 1 3 2 4 6 5 5 6 7 0 4 1 1 4 5 2 3 6 3 7 6 0 2 4 2 6 4 1 5 3 3 5 7";
            // The eight corners span -1 to 1, and the 36 indices make twelve triangles, used after
            // both i and mat 1; walk covers frames 0 to 30 and wave 30 to 60.
            const string box = "scale 0.1\nframes 0 61\nclip 0 30 1 walk\nclip 30 60 0 wave\nnode 1 0 1 COLLIDER_box\n" +
                "v -1 -1 -1 1 -1 -1 -1 1 -1 1 1 -1 -1 -1 1 1 -1 1 -1 1 1 1 1 1\ni " + faces + "\nmat 1 " + faces + "\ntx 0 0 30 1 60 0\n";
            // The touch_model_event ties action e1's COLLIDER_box to action e2, which plays wave
            // once.
            Write("book", Button("1", Model("e1", "<loop>true</loop><animation>walk</animation>")) +
                "<touch_model_event><action_id>e1</action_id><collider>COLLIDER_box</collider><parameters><events><event>" +
                Model("e2", "<loop>false</loop><animation>wave</animation>") + "</event></events></parameters></touch_model_event>" +
                "<model><id>m1</id><path>/box.model</path></model>", "box.model", box);
            See(page1, 8);
            Animation animation = LoadModel.GetChild(0).GetComponent<Animation>();
            Assert.True(animation.IsPlaying("walk"));
            Transform collider = LoadModel.GetComponentInChildren<MeshCollider>().transform;
            // The tap hits a point of the collider's local space that lies off its centre but
            // within the box's corners.
            Tap(Camera.main, collider.TransformPoint(new Vector3(0.03f, 0.02f, 0.01f)));
            Assert.True(animation.IsPlaying("wave"));
            // Wave replaces walk rather than playing beside it.
            Assert.False(animation.IsPlaying("walk"));
            NoScriptErrors();
        }

        [Fact]
        public void PageLostWithAModelShownEntersFourDModeAndComesBack()
        {
            Transform model = ShowScienceModel();
            See(null, 7);
            Assert.Same(Camera.main.transform, model.parent);
            // Losing the page moves the model under the camera, 1.25 below and 6.25 ahead, turned
            // 180° about y, with ControlModelTransform added and still rendered.
            Near(new Vector3(0f, -1.25f, 6.25f), model.localPosition);
            Near(Quaternion.Euler(0f, 180f, 0f), model.localRotation);
            Assert.NotNull(model.GetComponent<ControlModelTransform>());
            Assert.True(model.GetComponentInChildren<Renderer>().enabled);

            See(page1, 4);
            // Seeing the page again seats the model back under LoadModel at the origin, removes
            // ControlModelTransform and does not add a second GestureControlForAR.
            Assert.Same(LoadModel, model.parent);
            Near(Vector3.zero, model.localPosition);
            Near(Quaternion.identity, model.localRotation);
            Assert.Null(model.GetComponent<ControlModelTransform>());
            Assert.Single(model.GetComponents<GestureControlForAR>());
            Assert.True(model.GetComponentInChildren<Renderer>().enabled);
            NoScriptErrors();
        }

        [Fact]
        public void WordRecognitionBookShowsPage2sModelThenPage1sVideoAndLosesIt()
        {
            // With track_mode 5 the page list is the .tellalor file, one picture name per line;
            // m1's bundle sits in the book root, and no NFTBook is built.
            Write("book", "<template><template_id>1</template_id><track_mode>5</track_mode></template>" +
                Button("1", "<action><id>e1</id><action_type>DE_ACTION_2D_VIDEO</action_type><parameters><video_id>v1</video_id></parameters></action>") +
                Button("2", Model("e2", "<marker_id>page2</marker_id>")) +
                "<video><id>v1</id><path>/v1.mp4</path></video><model><id>m1</id><path>/m1.model</path></model>",
                "markers/wordrecognition_Model3.tellalor", "page1.jpg\npage2.jpg\n", "m15x_android.unity3d", "models/Model");
            Assert.Null(GameObject.Find("NFTBook"));
            EngineHost.Wait(4.9f);
            Assert.DoesNotContain("MsgRemoveGameLoadingView()", Host.Calls);
            EngineHost.Wait(0.1f);
            // The loading view goes between 4.9 and 5.0 s.
            Assert.Contains("MsgRemoveGameLoadingView()", Host.Calls);

            // Recognised after five steady frames: page 2's model stands before the camera.
            See(page2, 10);
            // Found by name, because the model hangs under the camera, not under LoadModel.
            Transform model = GameObject.Find("Model(Clone)").transform;
            Assert.Same(Camera.main.transform, model.parent);
            Assert.NotNull(model.GetComponent<ControlModelTransform>());
            Assert.Contains("MsgSetCurMarkerIndex(1)", Host.Calls);
            Assert.True(Globals.TrackMgr.RunRecognition);

            // Page 1's video goes out half a second after the model is freed.
            Host.Calls.Clear();
            See(page1, 8);
            EngineHost.Wait(0.5f);
            // This uses Unity's overloaded equality, which is true once the object is destroyed;
            // Assert.Null would not see that.
            Assert.True(model == null);
            Assert.Equal(new[] { "MsgSetCurMarkerIndex(0)", "MsgRemoveScanView()", "MsgBtnClick(0, b1, , 320, 480)" }, Host.Calls);

            // Lost after twenty frames without it.
            Host.Calls.Clear();
            See(null, 22);
            Assert.Equal(new[] { "MsgSetCurMarkerIndex(-1)", "MsgShowScanView()" }, Host.Calls);
            NoScriptErrors();
        }

        [Fact]
        public void ModelPageWithNeitherItsBundleNorItsFileLoadsNothing()
        {
            // The only bundle is for another model and m/m1.model is not written, so the page has
            // no model source and no loading view is shown.
            Write("book", Button("1", Model("e1", string.Empty)) + "<model><id>m1</id><path>/m/m1.model</path></model>", "m/other5x_android.unity3d", "models/Model");
            See(page1, 8);
            Assert.Equal(0, LoadModel.childCount);
            Assert.DoesNotContain("MsgShowModelLoadingView()", Host.Calls);
            NoScriptErrors();
        }

        // Two colliders under one action: the touched one plays its animation; none: a touch on
        // the model plays nothing.
        [Theory]
        [InlineData("<collider>COLLIDER_a</collider><collider>COLLIDER_b</collider>", "wave")]
        [InlineData("", "walk")]
        public void ModelActionWithTwoCollidersOrNone(string colliders, string playing)
        {
            Write("book", Button("1", Model("e1", "<loop>true</loop><animation>walk</animation>")) +
                "<touch_model_event><action_id>e1</action_id>" + colliders + "<parameters><events><event>" +
                Model("e2", "<loop>false</loop><animation>wave</animation>") + "</event></events></parameters></touch_model_event>" +
                "<model><id>m1</id><path>/t.model</path></model>", "t.model",
                "frames 0 61\nclip 0 30 1 walk\nclip 30 60 0 wave\nnode 1 0 1 COLLIDER_b\nv -1 -1 0 1 -1 0 0 1 0\ni 0 1 2\nmat 1 0 1 2\ntx 0 0 30 1 60 0\n");
            See(page1, 8);
            Tap(Camera.main, LoadModel.GetComponentInChildren<MeshCollider>().transform.position);
            // Tapping COLLIDER_b plays wave when it is listed; with no collider listed, walk keeps
            // playing.
            Assert.True(LoadModel.GetChild(0).GetComponent<Animation>().IsPlaying(playing));
            NoScriptErrors();
        }

        [Fact]
        public void ModelPageWhoseFileIsNoBundleTakesTheLoadingViewAway()
        {
            // An empty m/m1.model beside an unrelated bundle still ends in the model loading
            // view's removal, and the loading flag is cleared.
            Write("book", Button("1", Model("e1", string.Empty)) + "<model><id>m1</id><path>/m/m1.model</path></model>", "m/other5x_android.unity3d", "models/Model", "m/m1.model", string.Empty);
            See(page1, 8);
            Assert.Equal(0, LoadModel.childCount);
            Assert.Equal("MsgRemoveModelLoadingView()", Host.Calls.Last());
            Assert.False(GameGlobal.m_mxrsdkfunction.getIsLoadingModel);
            NoScriptErrors();
        }
    }

    // With a gyroscope the 4D model is detached before the camera.
    public class GyroContentTests : ContentScene
    {
        /// <summary>
        /// Turns the scene's gyroscope on for every test in this class.
        /// </summary>
        protected override bool Gyro { get { return true; } }

        [Fact]
        public void FourDModelFollowsTheCameraUntilTheAccelerationIsCalm()
        {
            Transform model = ShowScienceModel();
            Host.UserAcceleration = 1.0;
            See(null, 7);
            Assert.Null(model.parent);
            EngineHost.GyroAttitude = Quaternion.Euler(0f, 30f, 0f);
            EngineHost.Step();
            // With acceleration 1.0, the lost page leaves the model without a parent; turning the
            // gyro 30° about y and stepping puts it at the camera's new (0, -1.25, 6.25) point.
            Near(Camera.main.transform.TransformPoint(new Vector3(0f, -1.25f, 6.25f)), model.position);

            Host.UserAcceleration = 0.0;
            EngineHost.Step(2);
            int calls = Host.Calls.Count;
            Vector3 seated = model.position;
            EngineHost.GyroAttitude = Quaternion.identity;
            EngineHost.Step(2);
            Assert.Equal(calls, Host.Calls.Count);
            // With acceleration 0 the model settles after two steps; turning the gyro back then
            // moves it no further and makes no host call.
            Near(seated, model.position);
            NoScriptErrors();
        }
    }
}
