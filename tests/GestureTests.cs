/*
 * Checks the example's gesture scripts by placing a bare model under LoadModel with one gesture
 * component, or tagged boxes under the UI. It then types drag, pinch, twist and tap commands
 * through Commands.Run against the scene's host. ShowModel steps one frame after adding the
 * component, so every test's first command reaches a script that has already had its first frame.
 * Each test reads local transforms, host calls or component fields, and ends by checking that no
 * script raised an exception.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Taps, drags, pinches and twists typed as the example's commands, reaching the
    // scripts through the scene's MouseGestures and TouchScreenGestures.
    public class GestureTests : SceneTest
    {
        /// <summary>
        /// Looked up on every access rather than stored, since each test builds a new scene in
        /// SceneTest's constructor.
        /// </summary>
        MXRSDKFunction Sdk { get { return GameObject.Find("Game").GetComponent<MXRSDKFunction>(); } }

        void Run(string format, params object[] args)
        {
            // Invariant culture keeps any float argument dot-decimal whatever the machine's
            // locale; the command's output is dropped.
            Commands.Run(string.Format(CultureInfo.InvariantCulture, format, args), Host, TextWriter.Null);
        }

        // A model placed under the book's LoadModel as MXRSDKFunction places a loaded one, with its
        // gesture script.
        GameObject ShowModel<T>(Vector3 eulerAngles, float scale = 1f) where T : Component
        {
            // The same call ModelFileTests makes before loading a model file, made here before
            // LoadModel is looked up.
            Sdk.OnLineTrack(new string[0]);
            GameObject model = new GameObject("model");
            model.transform.parent = GameObject.Find("LoadModel").transform;
            model.transform.localEulerAngles = eulerAngles;
            model.transform.localScale = Vector3.one * scale;
            model.AddComponent<T>();
            // One frame so the gesture script has started before the first command moves the
            // pointer.
            EngineHost.Step();
            return model;
        }

        // The rotation by the given Euler angles taken in the main camera's frame.
        static Quaternion InCameraFrame(Vector3 eulerAngles)
        {
            Quaternion camera = Camera.main.transform.rotation;
            // Conjugating by the camera's rotation turns a rotation about a world axis into the
            // same turn about the camera's axis: Euler (0, 0, a) becomes a turn by a about the
            // view direction, and with an unrotated camera it stays Euler (0, 0, a).
            return camera * Quaternion.Euler(eulerAngles) * Quaternion.Inverse(camera);
        }

        // A box collider tagged and placed on the UI, pixels about the screen centre.
        static GameObject UIBox(string name, string tag, Transform parent, Vector2 position, float size)
        {
            GameObject box = new GameObject(name);
            box.tag = tag;
            box.transform.parent = parent;
            box.transform.localPosition = position;
            // The collider is the default unit box, so a size of 100 gives a box 100 by 100 in the
            // parent's units; the Vector2 position leaves z at 0.
            box.transform.localScale = new Vector3(size, size, 1f);
            box.AddComponent<BoxCollider>();
            return box;
        }

        [Fact]
        public void DragTurnsTheModelAboutTheViewAxisByItsHorizontalMotionOnly()
        {
            Transform model = ShowModel<GestureControlForAR>(Vector3.zero).transform;
            // 4 pixels across and 200 up: the rotation must stay within Near's 0.05 degrees of
            // identity.
            Run("drag 320 300 324 500");
            Near(Quaternion.identity, model.localRotation);

            // Ten moves of 20 pixels aim at 100 degrees; the model eases toward it while dragging.
            Run("drag 200 300 400 330");
            float angle = Quaternion.Angle(Quaternion.identity, model.localRotation);
            // The range allows for the easing: at least 60 degrees reached, never past the 100
            // aimed at.
            Assert.InRange(angle, 60f, 100f);
            // The whole turn lies about the view axis, so the 30 pixels of vertical motion added
            // nothing.
            Near(InCameraFrame(new Vector3(0f, 0f, angle)), model.localRotation);
            NoScriptErrors();
        }

        [Fact]
        public void PinchScalesTheModelWithinItsLimits()
        {
            Transform model = ShowModel<GestureControlForAR>(Vector3.zero).transform;
            Run("pinch 320 480 100 900");
            // Between 2.5 and 3 after one spread, and between 0.5 and 0.55 after two closes: these
            // ranges pin the script's upper and lower limits.
            Assert.InRange(model.localScale.x, 2.5f, 3f);
            Run("pinch 320 480 900 100");
            Run("pinch 320 480 900 100");
            Assert.InRange(model.localScale.x, 0.5f, 0.55f);
            Assert.Equal(model.localScale.x, model.localScale.z);
            NoScriptErrors();
        }

        [Fact]
        public void GyroDragTurnsYawAtOnceAndWrapsAround()
        {
            Transform model = ShowModel<GestureControlForARGyro>(new Vector3(10f, 5f, 0f)).transform;
            // A 20 pixel drag to the right in one step moves yaw from 5 to 355 degrees, 10 degrees
            // the other way; dragging back wraps through 360 to 5.
            Run("drag 300 400 320 400 1");
            Assert.Equal(355f, model.eulerAngles.y, 3);
            Run("drag 320 400 300 400 1");
            Assert.Equal(5f, model.eulerAngles.y, 3);
            // Pitch 10 and roll 0 set by ShowModel stay as they were, so only yaw moved.
            Assert.Equal(10f, model.eulerAngles.x, 3);
            Assert.Equal(0f, model.eulerAngles.z, 3);
            NoScriptErrors();
        }

        [Fact]
        public void TotalMapsDragsToCameraAxesTwistsDoubleAndResetsOnDoubleTap()
        {
            Transform model = ShowModel<GestureControlForARTotal>(Vector3.zero).transform;
            // Off the origin, so the double tap's reset of position can be seen.
            model.localPosition = new Vector3(1f, 0f, 0f);

            // Nothing sets the marker direction, so the first quadrant's mapping holds: a
            // horizontal drag turns about the camera's up axis, a vertical one about its right axis
            // against the motion.
            Run("drag 200 300 240 300 2");
            float angle = Quaternion.Angle(Quaternion.identity, model.localRotation);
            Assert.True(angle > 5f);
            // 40 pixels across in 2 steps: the turn lies about the camera's up axis only.
            Near(InCameraFrame(new Vector3(0f, angle, 0f)), model.localRotation);

            Run("tap 100 100");
            // Two taps at the same point make the double tap that resets position and rotation.
            Run("tap 100 100");
            Near(Vector3.zero, model.localPosition);
            Near(Quaternion.identity, model.localRotation);

            Run("drag 200 300 200 340 2");
            angle = Quaternion.Angle(Quaternion.identity, model.localRotation);
            // A vertical drag of 40 pixels turns about the camera's right axis with a negative
            // angle.
            Near(InCameraFrame(new Vector3(-angle, 0f, 0f)), model.localRotation);
            Run("tap 100 100");
            // Reset again so the twist starts from identity.
            Run("tap 100 100");

            // A 45 degree twist aims at 90 about the view axis, and the model stays where it got.
            Run("twist 320 480 45");
            angle = Quaternion.Angle(Quaternion.identity, model.localRotation);
            Assert.InRange(angle, 50f, 90f);
            Near(InCameraFrame(new Vector3(0f, 0f, angle)), model.localRotation);
            Run("frames 5");
            Assert.Equal(angle, Quaternion.Angle(Quaternion.identity, model.localRotation), 3);
            NoScriptErrors();
        }

        [Fact]
        public void TotalPinchScalesFromTheModelsOwnScaleAlsoAfterADoubleTap()
        {
            Transform model = ShowModel<GestureControlForARTotal>(Vector3.zero, 2f).transform;
            // Set here so the pinch scales the model, whatever the field's starting value.
            model.GetComponent<GestureControlForARTotal>().canZoom = true;
            Run("pinch 320 480 300 340");
            // The range sits just above 2, so the pinch scales the model's own starting scale of 2
            // rather than 1.
            Assert.InRange(model.localScale.x, 2.05f, 2.4f);
            Run("tap 100 100");
            Run("tap 100 100");
            // The double tap restores exactly 2, the scale given in ShowModel, not 1.
            Assert.Equal(2f, model.localScale.x);
            Run("pinch 320 480 300 340");
            Assert.InRange(model.localScale.x, 2.05f, 2.4f);
            NoScriptErrors();
        }

        [Fact]
        public void AddButtonFollowsTheDragClampedToTheScreen()
        {
            Run("frames 1");
            GameObject button = UIBox("add", "AddButton", GameObject.Find("UI").transform, Vector2.zero, 100f);
            // Enabled explicitly, so the test does not depend on the script's state in the scene.
            GameObject.Find("Game").GetComponent<MoveButtonControl>().enabled = true;
            Run("drag 320 480 400 600 10");
            // The button takes the drag's offset from the screen centre (320, 480): 400 − 320 = 80
            // and 600 − 480 = 120.
            Assert.Equal(new Vector3(80f, 120f, 0f), button.transform.localPosition);
            Run("drag 400 600 1000 0 40");
            // The drag ends at (1000, 0), an offset of (680, −480); x is held at 320, half of the
            // 640 pixel width, and −480 lies on the lower edge.
            Assert.Equal(new Vector3(320f, -480f, 0f), button.transform.localPosition);
            NoScriptErrors();
        }

        [Fact]
        public void TapOnAPageButtonSendsItsActionWithTheButtonsScreenPoint()
        {
            WriteText("book/others/config.xml",
                "<config><action><action_id>12</action_id><events><list><event><action><parameters><video_id>v1</video_id></parameters></action></event></list></events></action>" +
                "<video><id>v1</id><path>/videos/v1.mp4</path></video></config>");
            Run("send Game LoadBookMarker book");
            EngineHost.Step();
            // The page lies ten units before the camera, as tracking would place it.
            GameObject.Find("NFTBook").transform.position = new Vector3(0f, -10f, 0f);
            Sdk.ShowOnLineButton(0.5f, 0.5f, "12", 0, false, string.Empty);
            // Two frames so the button, found below as video12, is in place before the tap.
            EngineHost.Step(2);

            Vector3 point = Tap(Camera.main, GameObject.Find("video12").transform.position);
            string click = Assert.Single(Host.Calls, c => c.StartsWith("MsgBtnClick("));
            // Trimming the closing parenthesis and splitting on comma-space leaves the call name
            // fused with its first argument, then the action id, an empty field and the two
            // coordinates.
            string[] parts = click.TrimEnd(')').Split(", ");
            Assert.Equal(new[] { "MsgBtnClick(0", "12", "" }, parts.Take(3));
            Assert.Equal(point.x, float.Parse(parts[3], CultureInfo.InvariantCulture), 2);
            // The host's y is measured from the top, so it equals the screen height minus the
            // engine's y.
            Assert.Equal(Screen.height - point.y, float.Parse(parts[4], CultureInfo.InvariantCulture), 2);
            NoScriptErrors();
        }

        [Fact]
        public void TapGoesBackToButtonsOnceTapsAreArmed()
        {
            ShowModel<GestureControlForAR>(Vector3.zero);
            Sdk.ButtonsAndModelsShowControl(1);
            Sdk.StartCoroutine(Sdk.EnableCanTapToSwitch());
            Run("wait 1");
            // The first tap, one second after the arming coroutine starts, is still ignored: ARUI
            // stays at zero scale.
            Run("tap 320 480");
            Assert.Equal(Vector3.zero, GameObject.Find("ARUI").transform.localScale);

            Run("wait 1");
            Run("tap 320 480");
            // After a second wait the tap switches back: ARUI shown, LoadModel hidden, audio
            // stopped, and canTap off again.
            Assert.Equal(Vector3.one, GameObject.Find("ARUI").transform.localScale);
            Assert.Equal(Vector3.zero, GameObject.Find("LoadModel").transform.localScale);
            Assert.Contains("MsgStopAllAudio()", Host.Calls);
            Assert.False(GameGlobal.m_modelclickcontrolforproduct.canTap);
            NoScriptErrors();
        }

        [Fact]
        public void TapOnModelTagSevenDrawsTheLineToItsMount()
        {
            GameObject tag = UIBox("modeltag7", "Click2DButton", GameObject.Find("ModelTag").transform, new Vector2(100f, 200f), 50f);
            GameObject mount = new GameObject("modeltagmount7");
            // (420, 680) is the screen centre (320, 480) plus the tag's offset (100, 200), so the
            // tap lands on the tag's middle.
            Run("tap 420 680");
            DrawLine line = Camera.main.GetComponent<DrawLine>();
            Assert.True(line.enabled);
            Assert.Same(tag.transform, line.ui);
            // The mount pairs with the tag through the 7 both names end in; it has no parent or
            // collider.
            Assert.Same(mount.transform, line.model);
            NoScriptErrors();
        }

        [Fact]
        public void DisabledGestureControlNoLongerTurnsTheModel()
        {
            GameObject model = ShowModel<GestureControlForARGyro>(Vector3.zero);
            model.GetComponent<GestureControlForARGyro>().enabled = false;
            // At the 10 degrees per 20 pixels seen in the gyro test, this 200 pixel drag would
            // turn the model some 100 degrees.
            Run("drag 200 300 400 300");
            Near(Quaternion.identity, model.transform.localRotation);
            NoScriptErrors();
        }
    }
}
