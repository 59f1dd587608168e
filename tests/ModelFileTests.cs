/*
 * Builds the bear model from a short text file and a 4 by 2 red PNG that the constructor writes
 * into each test's app root. It loads them through MXRSDKFunction or directly through
 * TELLALORFbxLoadDEC1.CreatFbx. The checks cover the built hierarchy and meshes, the conversion of
 * axes, winding and scale, materials and textures, colliders and skinning, clip lengths and wrap
 * modes, playback, loader reports, and freeing the model. Load steps frames between its calls and
 * then reads LoadModel's first child, so the load must be done within those frames.
 * GyroModelFileTests builds its scene with a gyroscope and checks only which gesture script is
 * attached.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    // A model from a model file, read by the FBXLoader stand-in and built by
    // TELLALORFbxLoadDEC1, then placed by MXRSDKFunction.
    public class ModelFileTests : SceneTest
    {
        // Two geometry nodes (the second a COLLIDER_ child of the first, the first with a second,
        // undefined material), a bone, a node skinned by it, one textured material, and clips over
        // the key frames 0, 15, 30 and 60 and between them.
        const string Model = @"scale 2
frames 0 61
clip 0 30 1 walk
clip 30 90 0 wave
clip 40 10 0 all
clip 5 20 0 mid
material 7 0 skin
param _MainTex,Texture2D,skin.png
param _Amount,Float,0.5
node 1 0 1 body
pos 1 2 3
v 0 0 0 1 0 0 0 1 0 1 1 0
n 0 0 1 0 0 1 0 0 1 0 0 1
uv 0 0 1 0 0 1 1 1
i 0 1 2 1 3 2
mat 7 0 1 2
mat 8 1 3 2
tx 0 0 15 1 30 3 60 5
r 0 0 0 0 1 60 0 0 0 1
node 2 1 1 COLLIDER_box
pos 1 2 3
v 0 0 0 1 0 0 0 1 0
i 0 1 2
node 3 0 2 bone
pose 1 0 0 0 0 1 0 0 0 0 1 0 0 0 0 1
node 4 0 1 arm
v 0 0 0 1 0 0 0 1 0
i 0 1 2
mat 7 0 1 2
bones 3
skin 3 1 0 0 0 0 0 0 3 1 0 0 0 0 0 0 3 1 0 0 0 0 0 0
";

        MXRSDKFunction Sdk { get { return GameObject.Find("Game").GetComponent<MXRSDKFunction>(); } }

        // The book's model file book/bear.model, loaded through MXRSDKFunction onto an NFT book's
        // LoadModel; the model's own object.
        Transform Load(string loop, string animation)
        {
            Sdk.OnLineTrack(new string[0]);
            EngineHost.Step();
            Sdk.LoadMXRFBXModel("book/bear.model", 1f, loop, animation);
            // Three frames before the child is read; GetChild(0) throws if nothing was placed by
            // then.
            EngineHost.Step(3);
            return GameObject.Find("LoadModel").transform.GetChild(0);
        }

        /// <summary>
        /// xUnit makes a new instance for each test, after SceneTest's constructor has made the app
        /// root, so every test starts with both files.
        /// </summary>
        public ModelFileTests()
        {
            // A 4 by 2 size lets the texture check tell width from height.
            WritePng("book/skin.png", 4, 2, Color.red);
            WriteText("book/bear.model", Model);
        }

        [Fact]
        public void PageWithAModelActionShowsTheModelPlayingItsClip()
        {
            WriteText("book/others/config.xml", @"<book>
<marker><id>page1</id></marker>
<action><id>b1</id><action_type>DE_ACTION_3D_BUTTON</action_type><parameters><marker_id>page1</marker_id></parameters></action>
<touch_button_event><action_id>b1</action_id><parameters><events><event><action><id>e1</id><action_type>DE_ACTION_3D_MODEL</action_type>
<parameters><model_id>m1</model_id><loop>true</loop><animation>walk</animation></parameters></action>
<action><id>e2</id><action_type>DE_ACTION_2D_VIDEO</action_type><parameters><video_id>v1</video_id></parameters></action></event></events></parameters></touch_button_event>
<model><id>m1</id><path>/bear.model</path></model>
</book>");
            GameObject.Find("Game").SendMessage("LoadBookMarker", "book");
            EngineHost.Step();
            TrackerMarker page = GameObject.Find("NFTBook").GetComponent<TrackerMarker>();
            page.Index = 0;
            // Raising MarkerAppearEvent directly makes page1, index 0, appear without any camera
            // picture.
            Globals.TrackEvents.MarkerAppearEvent(ref page);
            EngineHost.Step(4);

            Transform model = GameObject.Find("LoadModel").transform.GetChild(0);
            Assert.Equal("bear", model.name);
            Assert.NotNull(model.GetComponent<GestureControlForAR>());
            Transform body = model.Find("bear/body");
            // Four vertices from body's v line of twelve numbers, three per vertex.
            Assert.Equal(4, body.GetComponent<MeshFilter>().sharedMesh.vertexCount);
            Texture texture = body.GetComponent<Renderer>().sharedMaterial.mainTexture;
            Assert.Equal(new[] { 4, 2 }, new[] { texture.width, texture.height });
            Transform collider = body.Find("COLLIDER_box");
            Assert.NotNull(collider.GetComponent<MeshCollider>());
            Assert.False(collider.GetComponent<Renderer>().enabled);
            SkinnedMeshRenderer skin = model.Find("bear/arm").GetComponent<SkinnedMeshRenderer>();
            Assert.Equal("bone", skin.bones[0].name);
            // The bones line names node 3, so the arm's first bone is the bone node.
            Assert.Equal(1f, skin.sharedMesh.boneWeights[2].weight0);

            Animation animation = model.GetComponent<Animation>();
            EngineHost.Wait(2f);
            // Still playing after 2 seconds although walk lasts 1 second, because the action's
            // loop is true.
            Assert.True(animation.IsPlaying("walk"));
            // The page's paired video action goes to the host once the model has loaded.
            Assert.Equal(Host.Calls.IndexOf("MsgRemoveModelLoadingView()") + 1, Host.Calls.IndexOf("MsgBtnClick(0, b1, , 320, 480)"));
            NoScriptErrors();

            // Freeing the model's memory removes it and what its load made.
            Sdk.DestroyModelMemory();
            EngineHost.Step();
            // A destroyed engine object compares equal to null through the engine's overloaded ==,
            // which Assert.Null would not use.
            Assert.True(model == null);
            Assert.True(texture == null);
        }

        [Fact]
        public void AnimationNotLoopedPlaysOnce()
        {
            Animation animation = Load("false", "walk").GetComponent<Animation>();
            Assert.True(animation.IsPlaying("walk"));
            EngineHost.Wait(1.1f);
            // Walk lasts 1 second; without looping it has stopped by 1.1.
            Assert.False(animation.IsPlaying("walk"));
        }

        [Fact]
        public void TouchPlaysTheNamedClipOnceOrTheDefaultLooped()
        {
            Animation animation = Load("true", "walk").GetComponent<Animation>();
            Sdk.TouchToPlayModelAnimation("false", "wave");
            Assert.True(animation.IsPlaying("wave"));
            Assert.False(animation.IsPlaying("walk"));
            EngineHost.Wait(2.1f);
            // Wave lasts 2 seconds and was asked for without looping, so nothing plays at 2.1.
            Assert.False(animation.isPlaying);
            Sdk.TouchToPlayModelAnimation("false", string.Empty);
            EngineHost.Wait(2f);
            // An empty clip name plays the default clip, walk, which loops and so still plays
            // after 2 seconds.
            Assert.True(animation.IsPlaying("walk"));
        }

        [Fact]
        public void MissingModelFileAndTextureAreReported()
        {
            List<string> reports = new List<string>();
            TELLALORFbxLoadDEC1 loader = Camera.main.GetComponent<TELLALORFbxLoadDEC1>();
            loader.LML += reports.Add;
            Assert.Null(loader.CreatFbx(Path.Combine(AppRoot, "book/none.model"), 1f, new ModelData()));

            // The model without its texture still loads.
            File.Delete(Path.Combine(AppRoot, "book/skin.png"));
            Transform model = Load("true", "walk");
            // Exactly these two reports, in this order, come from the missing file and the load
            // without its texture.
            Assert.Equal(new[] { "<feedback><status>11</status><value>newmodel</value></feedback>", "<feedback><status>2</status><value>newmodel</value></feedback>" }, reports);
            Assert.Null(model.Find("bear/body").GetComponent<Renderer>().sharedMaterial.mainTexture);
        }

        [Fact]
        public void CubeFaceImageMissingStopsThatLoadOnly()
        {
            WriteText("book/cube.model", "material 0 9 glass\nparam _Cube,Cube,sky.cube\nnode 1 0 3 empty\n");
            WriteText("book/sky.cube", "none.png");
            // sky.cube names a face image that does not exist; three frames let that load fail
            // before the next starts.
            Camera.main.GetComponent<TELLALORFbxLoadDEC1>().CreatFbx(Path.Combine(AppRoot, "book/cube.model"), 1f, new ModelData());
            EngineHost.Step(3);
            Assert.Equal("bear", Load("true", "walk").name);
        }

        [Fact]
        public void MaterialValuesAreDotDecimalWhateverTheLocale()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // German formatting uses a comma for decimals, so reading 0.5 with the current
                // culture would not give 0.5; finally puts the culture back.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal(0.5f, Load("true", "walk").Find("bear/body").GetComponent<Renderer>().sharedMaterial.GetFloat("_Amount"));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AxesAndWindingAreConvertedAndScaled()
        {
            Transform root = Load("true", "walk").Find("bear");
            Near(Quaternion.Euler(270f, 180f, 0f), root.localRotation);
            // A child of the root swaps Y and Z; deeper nodes negate Y; both take the file's scale.
            Transform body = root.Find("body");
            // body's pos (1, 2, 3) scaled by 2 is (2, 4, 6), then Y and Z swap to (2, 6, 4); the
            // collider's same pos, one level deeper, becomes (2, −4, 6).
            Assert.Equal(new Vector3(2f, 6f, 4f), body.localPosition);
            Assert.Equal(new Vector3(2f, -4f, 6f), body.Find("COLLIDER_box").localPosition);
            Mesh mesh = body.GetComponent<MeshFilter>().sharedMesh;
            // Vertex (0, 1, 0) becomes (0, −2, 0), scaled and negated; normal (0, 0, 1) becomes
            // (0, 0, −1) and is not scaled.
            Assert.Equal(new Vector3(0f, -2f, 0f), mesh.vertices[2]);
            Assert.Equal(new Vector3(0f, 0f, -1f), mesh.normals[0]);
            // Each material's triangles, turned the other way round.
            Assert.Equal(new[] { 2, 1, 0 }, mesh.GetTriangles(0));
            // mat 7 lists 0 1 2, read back as 2 1 0; mat 8 lists 1 3 2, read back as 2 3 1.
            Assert.Equal(new[] { 2, 3, 1 }, mesh.GetTriangles(1));
            // Material 7 is skin; 8 has no material line and gets one with an empty name.
            Assert.Equal(new[] { "skin", "" }, System.Array.ConvertAll(body.GetComponent<Renderer>().sharedMaterials, m => m.name));
        }

        [Fact]
        public void ClipKeysAreSecondsAt30FramesFromTheClipStart()
        {
            // A clip's length is its frame span divided by 30: walk 30 frames, wave 60, all 90 and
            // mid 15.
            Animation animation = Load("true", "walk").GetComponent<Animation>();
            // Frames 0 to 30.
            Assert.Equal(1f, animation.GetClip("walk").length, 4);
            // Past the last key the last value holds to the end: frames 30 to 90.
            Assert.Equal(2f, animation.GetClip("wave").length, 4);
            // A start after the end takes the whole track, the keys added for the clips included.
            Assert.Equal(3f, animation.GetClip("all").length, 4);
            // Start and end between keys: frames 5 to 20.
            Assert.Equal(0.5f, animation.GetClip("mid").length, 4);
            Assert.Equal(WrapMode.Loop, animation.GetClip("walk").wrapMode);
            // Walk's loop flag 1 gives Loop; wave's 0 leaves Default.
            Assert.Equal(WrapMode.Default, animation.GetClip("wave").wrapMode);
            // The clip Load names, walk, is the component's default clip.
            Assert.Same(animation.GetClip("walk"), animation.clip);
        }
    }

    // With a gyroscope the loaded model takes the gyroscope's gesture control.
    public class GyroModelFileTests : SceneTest
    {
        /// <summary>
        /// Read by SceneTest's constructor when it builds the scene; returning a constant, it works
        /// even though it runs before this class's own constructor.
        /// </summary>
        protected override bool Gyro { get { return true; } }

        [Fact]
        public void ModelTakesTheGyroGestureControl()
        {
            // One node with no geometry, written at the top of the app root.
            File.WriteAllText(Path.Combine(AppRoot, "empty.model"), "node 1 0 3 empty\n");
            MXRSDKFunction sdk = GameObject.Find("Game").GetComponent<MXRSDKFunction>();
            sdk.OnLineTrack(new string[0]);
            EngineHost.Step();
            sdk.LoadMXRFBXModel("empty.model", 1f, "false", string.Empty);
            EngineHost.Step(3);
            Assert.NotNull(GameObject.Find("LoadModel").transform.GetChild(0).GetComponent<GestureControlForARGyro>());
            NoScriptErrors();
        }
    }
}
