/*
 * Drives the player through messages sent to the Game object and checks two results: the calls
 * recorded in Host.Calls and the buttons built under ARUI. Each test writes a book folder with
 * Write or Load, steps the engine, shows page pictures to the tracker with See, and then asserts.
 * Load clears Host.Calls after loading, so exact-list asserts count only what the test's own steps
 * produce. Every test but the XMLTest one ends with NoScriptErrors, and the comma-locale test puts
 * the culture back in finally.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using UnityEngine;
using Xunit;

namespace Tests
{
    // A book from the host's load to a tap on a page button, the host's other
    // messages, and the book's JSON files.
    public class BookTests : SceneTest
    {
        /// <summary>
        /// Looked up by name on every use, so it always finds the Game object of the scene the
        /// current test runs in.
        /// </summary>
        GameObject Game { get { return GameObject.Find("Game"); } }

        // Page 1 runs its one action at once; page 2 shows a video button with its own image, an
        // audio button and a model button whose model comes with a paired video.
        const string Book = @"<book><marker><id>page1</id></marker><marker><id>page2</id></marker>
<action><id>link1</id><action_type>DE_ACTION_3D_BUTTON</action_type><parameters><marker_id>page1</marker_id></parameters></action>
<action><id>video2</id><action_type>DE_ACTION_3D_BUTTON</action_type><parameters><position><x>0.25</x><z>0.2</z></position><image_id>i1</image_id><marker_id>page2</marker_id></parameters></action>
<action><id>audio2</id><action_type>DE_ACTION_3D_BUTTON</action_type><parameters><position><x>-0.25</x><z>-0.2</z></position><marker_id>page2</marker_id></parameters></action>
<action><id>model2</id><action_type>DE_ACTION_3D_BUTTON</action_type><parameters><position><x>0.25</x><z>-0.2</z></position><marker_id>page2</marker_id></parameters></action>
<touch_button_event><action_id>link1</action_id><parameters><events><event><action><id>e1</id><action_type>DE_ACTION_WEBSITE</action_type><parameters><link>http://a/</link></parameters></action></event></events></parameters></touch_button_event>
<touch_button_event><action_id>video2</action_id><parameters><events><event><action><id>e2</id><action_type>DE_ACTION_2D_VIDEO</action_type><parameters><video_id>v1</video_id></parameters></action></event></events></parameters></touch_button_event>
<touch_button_event><action_id>audio2</action_id><parameters><events><event><action><id>e3</id><action_type>DE_ACTION_AUDIO</action_type><parameters><audio_id>a1</audio_id></parameters></action></event></events></parameters></touch_button_event>
<touch_button_event><action_id>model2</action_id><parameters><events><event><action><id>e4</id><action_type>DE_ACTION_3D_MODEL</action_type><parameters><model_id>m1</model_id></parameters></action>
<action><id>e5</id><action_type>DE_ACTION_2D_VIDEO</action_type><parameters><video_id>v1</video_id></parameters></action></event></events></parameters></touch_button_event>
<video><id>v1</id><path>/v1.mp4</path></video><audio><id>a1</id><path>/a1.mp3</path></audio>
<model><id>m1</id><path>/box.model</path></model><image><id>i1</id><path>/play.png</path></image></book>";

        /// <summary>
        /// Full paths of the two page pictures as WritePng returned them; they are given to See as
        /// the camera picture, and markerpath.json lists them.
        /// </summary>
        string page1, page2;

        // The book in folder `name`: its config and its page pictures page1 (black) and page2
        // (white) with the suffix; the player has started.
        void Write(string name, string config, string suffix)
        {
            // Both pictures are 96 x 64. Black has grey 0 and white has 0.299 + 0.587 + 0.114 =
            // 1.0 times 255, so every cell differs by 255, far above MatchThreshold 24, and one
            // page is never taken for the other.
            page1 = WritePng(name + "/markers/page1" + suffix, 96, 64, Color.black);
            page2 = WritePng(name + "/markers/page2" + suffix, 96, 64, Color.white);
            WriteText(name + "/others/config.xml", config);
            EngineHost.Step();
        }

        // The book above loaded, not the first time; the host's calls so far cleared.
        void Load()
        {
            // False so this load is not a first entry; BookInEitherLayout shows that a first entry
            // holds the loading view for 3 s.
            MXRSDKFunction.isFirstEnterUnity = false;
            Write("book", Book, ".jpg");
            // The 4 x 2 picture is the file the book's image i1 points at; the several-buttons
            // test checks this size to prove the video button took it.
            WritePng("book/play.png", 4, 2, Color.red);
            Game.SendMessage("LoadBookMarker", "book");
            // One step lets the book load before the calls are cleared, so exact call lists later
            // hold only what each test's own steps produce.
            EngineHost.Step();
            Host.Calls.Clear();
        }

        static string[] MarkerNames()
        {
            // Takes the last TrackMarker-tagged object, which after a reload is the newest
            // tracker, and compares file names only, which keeps the folder out of the check but
            // keeps the suffix's case.
            return Array.ConvertAll(GameObject.FindGameObjectsWithTag("TrackMarker").Last().GetComponent<TrackerMarker>().Markers, m => Path.GetFileName(m.Name));
        }

        static Transform Arui { get { return GameObject.Find("ARUI").transform; } }

        // Taps the button's screen point and checks the host's last MsgBtnClick some frames later:
        // type, id and url, then that point with the origin top left.
        void TapAndCheckClick(string button, string expected, int frames = 0)
        {
            Vector3 point = Tap(Camera.main, GameObject.Find(button).transform.position);
            // Extra frames give a click sent after loading, such as the model button's paired
            // video, time to reach Host.Calls before it is read.
            EngineHost.Step(frames);
            // For MsgBtnClick(0, video2, , 123, 456): TrimEnd drops the closing bracket,
            // Substring(12) drops the name and open bracket, and splitting on comma-space gives 0,
            // video2, an empty url, 123 and 456; the first three are rejoined as "0, video2, " to
            // compare with expected.
            string[] click = Host.Calls.Last(c => c.StartsWith("MsgBtnClick(")).TrimEnd(')').Substring(12).Split(", ");
            Assert.Equal(expected, string.Join(", ", click.Take(3)));
            Assert.Equal(point.x, float.Parse(click[3], CultureInfo.InvariantCulture), 1);
            // Unity's screen y counts from the bottom, so the host's y from the top is
            // Screen.height minus the tap's y; both coordinates are compared to one decimal place.
            Assert.Equal(Screen.height - point.y, float.Parse(click[4], CultureInfo.InvariantCulture), 1);
        }

        [Fact]
        public void BookInEitherLayoutRegistersItsPagesInPageOrder()
        {
            // True so that the 3 s first-entry delay of the loading view can be timed below.
            MXRSDKFunction.isFirstEnterUnity = true;
            Write("old", "<book><marker><id>page2</id></marker><marker><id>page1</id></marker></book>", ".JPG");
            Game.SendMessage("LoadBookMarker", "old");
            EngineHost.Step();
            // The old layout lists page2 first, yet the markers come out as page1 then page2, and
            // the upper-case .JPG suffix is kept as written.
            Assert.Equal(new[] { "page1.JPG", "page2.JPG" }, MarkerNames());
            Assert.True(Globals.TrackMgr.RunFrameTrack);
            // The loading view goes after 3 s the first time.
            EngineHost.Wait(2.9f);
            Assert.DoesNotContain("MsgRemoveGameLoadingView()", Host.Calls);
            EngineHost.Wait(0.2f);
            Assert.Contains("MsgRemoveGameLoadingView()", Host.Calls);

            // The elect_pages layout orders by page_index, whichever child comes first; the old
            // book's marker goes and the loading view goes at once.
            Write("new", @"<book><elect_pages/><scan_page><pages>
<page><marker_id>page1</marker_id><page_index>3</page_index></page>
<page><page_index>1</page_index><marker_id>page2</marker_id></page></pages></scan_page></book>", ".jpg");
            // Cleared after writing, so the exact list below holds only the reload's calls.
            Host.Calls.Clear();
            Game.SendMessage("LoadBookMarker", "new");
            EngineHost.Step();
            // page2 has page_index 1 and page1 has 3, so page2 comes first even though page1's
            // page element is listed first.
            Assert.Equal(new[] { "page2.jpg", "page1.jpg" }, MarkerNames());
            // Single proves the old book's tracker object was removed, not kept beside the new
            // one.
            Assert.Single(GameObject.FindGameObjectsWithTag("TrackMarker"));
            Assert.Equal(new[] { "MsgShowScanView()", "MsgRemoveGameLoadingView()" }, Host.Calls);
            NoScriptErrors();
        }

        // Under a comma-decimal locale the config's and the JSON's dotted numbers place the buttons
        // as anywhere else.
        [Fact]
        public void DottedCoordinatesUnderACommaLocale()
        {
            // Saved so that finally can restore it; otherwise the rest of the run on this thread
            // would parse numbers under de-DE.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Load();
                // btn_y is a quoted string here, so the JSON path must parse "0.4" from text;
                // under de-DE a culture-bound parse reads the dot differently.
                WriteText("book/customBtn/2.json", "{\"btns\":[{\"btn_x\":\"0\",\"btn_y\":\"0.4\",\"actionId\":\"c1\",\"type\":4,\"url\":\"u\"}]}");
                See(page2, 4);
                // Going offline and back online rebuilds the buttons, which brings in the custom
                // button written after loading.
                Game.SendMessage("WhenSwitchOnLineToOffline");
                Game.SendMessage("WhenSwitchOfflineToOnLine");
                EngineHost.Step();
                // The expected positions are the config's x times -2.1 and z times 2.8: video2's
                // 0.25 and 0.2 give -0.525 and 0.56.
                Near(new Vector3(-0.525f, 0f, 0.56f), Arui.Find("videovideo2").localPosition);
                // The custom button's btn_y 0.4 times 2.8 gives z 1.12, the same place it takes
                // under the invariant culture in the custom-buttons test.
                Near(new Vector3(0f, 0f, 1.12f), Arui.Find("linksc1").localPosition);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            NoScriptErrors();
        }

        // XMLTest reads the pages in page_index order whatever the order of a page's children.
        [Fact]
        public void XmlTestReadsPagesWhateverTheirChildrenOrder()
        {
            XmlDocument doc = new XmlDocument();
            // Page b comes first in the document with index 2; page a has index 1, puts its index
            // before its marker, and has an extra child x that must be passed over.
            doc.LoadXml("<pages><page><marker_id>b</marker_id><page_index>2</page_index></page><page><page_index>1</page_index><marker_id>a</marker_id><x/></page></pages>");
            XMLTest test = new GameObject("t").AddComponent<XMLTest>();
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            // ReadPages and markerPaths are private and found by name through reflection, so
            // renaming either one makes this test fail with a null reference rather than a compile
            // error.
            typeof(XMLTest).GetMethod("ReadPages", flags).Invoke(test, new object[] { doc.DocumentElement, "book" });
            // ".jpg" is added to each marker_id, and the order follows page_index, not document
            // order.
            Assert.Equal(new[] { "a.jpg", "b.jpg" }, ((string[])typeof(XMLTest).GetField("markerPaths", flags).GetValue(test)).Select(Path.GetFileName));
        }

        [Fact]
        public void MissingConfigDoesNothing()
        {
            EngineHost.Step();
            Game.SendMessage("LoadBookMarker", "none");
            EngineHost.Step(3);
            // Nothing was written under "none", so there is no config; no NFTBook is built, and
            // the only host call is the scan view being shown.
            Assert.Null(GameObject.Find("NFTBook"));
            Assert.Equal(new[] { "MsgShowScanView()" }, Host.Calls);
            NoScriptErrors();
        }

        [Fact]
        public void PageWithSeveralButtonsBuildsThemAtTheirPlacesWithTheirImages()
        {
            Load();
            See(page2, 4);
            // Seeing page 2 reports index 1, takes the scan view away and stops audio, in that
            // order; with three buttons on the page, none of them runs.
            Assert.Equal(new[] { "MsgSetCurMarkerIndex(1)", "MsgRemoveScanView()", "MsgStopAllAudio()" }, Host.Calls);
            // The children follow the config's action order, and each is named by a kind prefix
            // before its action id.
            Assert.Equal(new[] { "videovideo2", "audioaudio2", "modelmodel2" }, Arui.Cast<Transform>().Select(t => t.name));
            Transform video = Arui.Find("videovideo2");
            Assert.Equal("OnLineButton", video.tag);
            Near(new Vector3(-0.525f, 0f, 0.56f), video.localPosition);
            // The mirror-image config places (0.25, 0.2) and (-0.25, -0.2) give mirror-image local
            // positions, because x is scaled by -2.1 and z by 2.8.
            Near(new Vector3(0.525f, 0f, -0.56f), Arui.Find("audioaudio2").localPosition);
            Texture image = video.GetChild(0).GetComponent<Renderer>().material.mainTexture;
            // A 4 x 2 texture is play.png from Load, so the video button took its image_id i1; the
            // audio and model buttons have none.
            Assert.Equal(new[] { 4, 2 }, new[] { image.width, image.height });
            NoScriptErrors();
        }

        [Fact]
        public void PageWithOneActionRunsItAtOnceAndAgainUnlessCustomButtonsJoinIt()
        {
            Load();
            See(page1, 3);
            // Page 1's single action runs as soon as the page is seen: type 3 for the website
            // action, link1's id, an empty url, then a screen point.
            Assert.Equal("MsgBtnClick(3, link1, , 320, 480)", Host.Calls.Last());
            See(null, 7);
            Host.Calls.Clear();
            See(page1, 2);
            // Losing the page for seven frames and seeing it again runs the action once more,
            // after the index and scan-view calls.
            Assert.Equal(new[] { "MsgSetCurMarkerIndex(0)", "MsgRemoveScanView()", "MsgBtnClick(3, link1, , 320, 480)" }, Host.Calls);

            // With a custom button on page 1 the page has two buttons and runs nothing.
            WriteText("book/customBtn/1.json", "{\"btns\":[{\"btn_x\":0,\"btn_y\":0,\"actionId\":\"c1\",\"type\":1,\"url\":\"u\"}]}");
            // The new JSON needs no online toggle: it takes effect at the next sighting after a
            // loss, and with two buttons on the page neither runs.
            See(null, 7);
            Host.Calls.Clear();
            See(page1, 2);
            Assert.Equal(new[] { "MsgSetCurMarkerIndex(0)", "MsgRemoveScanView()" }, Host.Calls);
            NoScriptErrors();
        }

        [Fact]
        public void PageLostShowsTheScanViewAndThePickerAfterTenSecondsUnlessAPageReturns()
        {
            Load();
            See(page2, 4);
            Host.Calls.Clear();
            // Given up after 5 frames without the page.
            See(null, 7);
            Assert.Equal(new[] { "MsgSetCurMarkerIndex(-1)", "MsgShowScanView()" }, Host.Calls);
            // On loss ARUI is scaled to zero rather than emptied; on the page's return it is
            // scaled back to one with all three buttons still there.
            Assert.Equal(Vector3.zero, Arui.localScale);
            EngineHost.Wait(5f);
            See(page2, 2);
            Assert.Equal(Vector3.one, Arui.localScale);
            Assert.Equal(3, Arui.childCount);

            // The first loss's picker was called off; the second one's comes 10 s after it.
            See(null, 7);
            EngineHost.Wait(8f);
            Assert.DoesNotContain("MsgShowOfflinePickerView()", Host.Calls);
            EngineHost.Wait(2.1f);
            Assert.Equal("MsgShowOfflinePickerView()", Host.Calls.Last());
            NoScriptErrors();
        }

        [Fact]
        public void TappingAButtonSendsItsClickPlaysItsRecordAnimationOrLoadsItsModel()
        {
            // A one-node model file named box; once the model button is tapped, the LoadModel
            // child carries that name.
            WriteText("book/box.model", "node 1 0 3 box\n");
            Load();
            See(page2, 4);
            // Type 0 for the video button and 1 for the audio button; both urls are empty.
            TapAndCheckClick("videovideo2", "0, video2, ");
            TapAndCheckClick("audioaudio2", "1, audio2, ");
            // After 0.1 s the audio button's record UIAnimation is enabled.
            EngineHost.Wait(0.1f);
            Assert.True(Arui.Find("audioaudio2").GetComponentInChildren<UIAnimation>().enabled);

            // The model loads, and its paired video goes to the host after it.
            TapAndCheckClick("modelmodel2", "0, model2, ", 4);
            Assert.Equal("box", GameObject.Find("LoadModel").transform.GetChild(0).name);
            // IndexOf + 1 equals the click's index: the paired video's click is the very next host
            // call after the model loading view goes.
            Assert.Equal(Host.Calls.IndexOf("MsgRemoveModelLoadingView()") + 1, Host.Calls.FindIndex(c => c.StartsWith("MsgBtnClick(0, model2")));
            // ARUI is scaled to zero while the model is shown.
            Assert.Equal(Vector3.zero, Arui.localScale);
            NoScriptErrors();
        }

        [Fact]
        public void CustomButtonsComeFromJsonWithTheirUrlAndMarkerPathsFromMarkerJson()
        {
            Load();
            WriteText("book/customBtn/2.json", "{\"btns\":[{\"btn_x\":0,\"btn_y\":0.4,\"actionId\":\"c1\",\"type\":4,\"url\":\"http://c/1\"}]}");
            See(page2, 4);
            Game.SendMessage("WhenSwitchOnLineToOffline");
            // Offline takes every button off ARUI; coming online rebuilds them and adds the JSON's
            // custom button, four in all with the config's three.
            EngineHost.Step();
            Assert.Equal(0, Arui.childCount);
            Game.SendMessage("WhenSwitchOfflineToOnLine");
            EngineHost.Step();
            Transform custom = Arui.Find("linksc1");
            // Custom buttons carry the CustomButton tag, apart from the config buttons'
            // OnLineButton.
            Assert.Equal("CustomButton", custom.tag);
            Near(new Vector3(0f, 0f, 1.12f), custom.localPosition);
            Assert.Equal(4, Arui.childCount);
            // A custom button's click carries its JSON type 4, its actionId and its url.
            TapAndCheckClick("linksc1", "3, c1, http://c/1");
            // "0" hides the custom buttons by scaling them to zero.
            Game.SendMessage("ShowAndHideCustomButtons", "0");
            Assert.Equal(Vector3.zero, custom.localScale);

            // The marker paths in markerpath.json are tracked in the file's order.
            WriteText("book/others/markerpath.json", "{\"1\":\"" + page2 + "\",\"2\":\"" + page1 + "\"}");
            Game.SendMessage("ReadMarkerPathFromMarkerJson", "book");
            EngineHost.Step();
            // page2's path is under key 1 and page1's under key 2, and the tracker lists them in
            // that order.
            Assert.Equal(new[] { "page2.jpg", "page1.jpg" }, MarkerNames());
            NoScriptErrors();
        }

        [Fact]
        public void OnlineOfflineOnlineGameAndPickerMessages()
        {
            Load();
            See(page2, 4);
            Game.SendMessage("WhenSwitchOnLineToOffline");
            See(null, 7);
            // Going offline with page 2 shown and then losing it leaves nothing in view before the
            // calls are cleared.
            Host.Calls.Clear();
            // Back online with no page in view, the next page seen is built afresh.
            Game.SendMessage("WhenSwitchOfflineToOnLine");
            See(page2, 4);
            // Coming online first shows the scan view; the fresh sighting then sends the usual
            // index, scan-view and audio calls.
            Assert.Equal(new[] { "MsgShowScanView()", "MsgSetCurMarkerIndex(1)", "MsgRemoveScanView()", "MsgStopAllAudio()" }, Host.Calls);
            Assert.Equal(3, Arui.childCount);

            Host.Calls.Clear();
            Game.SendMessage("EnterPickerImageAndVideo");
            Game.SendMessage("PickerImage");
            // Entering the picker and picking an image stops frame tracking and empties ARUI.
            EngineHost.Step();
            Assert.False(Globals.TrackMgr.RunFrameTrack);
            Assert.Equal(0, Arui.childCount);
            Game.SendMessage("LeavePickerImageAndVideo");
            // Leaving the picker turns tracking back on at once, without a step.
            Assert.True(Globals.TrackMgr.RunFrameTrack);
            Game.SendMessage("LeaveOnLineGame");
            Assert.False(Globals.TrackMgr.RunFrameTrack);
            // Leaving the online game stops tracking and sets the flag that
            // getOutOnLineGameInitation reads.
            Assert.True(Game.GetComponent<GameControl>().getOutOnLineGameInitation);
            Game.SendMessage("EnterOnLineGame");
            EngineHost.Step();
            Assert.Null(GameObject.Find("NFTBook"));
            // After entering again and one step no NFTBook exists; across the picker and game
            // messages the scan view was removed and shown twice each.
            Assert.Equal(new[] { "MsgRemoveScanView()", "MsgShowScanView()", "MsgRemoveScanView()", "MsgShowScanView()" }, Host.Calls);
            NoScriptErrors();
        }

        [Fact]
        public void ButtonScanCodeAndResetMessages()
        {
            Load();
            See(page2, 4);
            Host.Calls.Clear();
            // "0" and "1" scale the config buttons to zero and back to one.
            Game.SendMessage("ShowAndHideOnLineButtons", "0");
            Assert.Equal(Vector3.zero, Arui.Find("videovideo2").localScale);
            Game.SendMessage("ShowAndHideOnLineButtons", "1");
            Assert.Equal(Vector3.one, Arui.Find("videovideo2").localScale);
            UIAnimation record = Arui.Find("audioaudio2").GetComponentInChildren<UIAnimation>();
            record.enabled = true;
            // Disables a record animation that was running.
            Game.SendMessage("StopAllAudioAnimation");
            Assert.False(record.enabled);

            TrackerManager tracker = Globals.TrackMgr;
            Game.SendMessage("EnableScanQRCodeAndBarcode");
            // Enabling code scanning disables the ScanFrame's LineMove and turns both decoders on.
            Assert.False(GameObject.Find("ScanFrame").GetComponent<LineMove>().enabled);
            Assert.True(tracker.RunQRDecode && tracker.RunBarcodeDecode);
            Game.SendMessage("qrDecodeEvent", "TELLALOR\nbook\n3");
            Game.SendMessage("barcodeDecodeEvent", "9787020002207");
            // After a QR result and a barcode result, both decoders are off.
            Assert.False(tracker.RunQRDecode || tracker.RunBarcodeDecode);
            Game.SendMessage("EnableScanQRCodeAndBarcode");
            Game.SendMessage("DisableScanQRCodeAndBarcode");
            // Either disable message turns both decoders off after an enable.
            Assert.False(tracker.RunQRDecode || tracker.RunBarcodeDecode);
            Game.SendMessage("EnableScanQRCodeAndBarcode");
            Game.SendMessage("DisableScanQRCodeAndBarcodeWhenLeave");
            Assert.False(tracker.RunQRDecode || tracker.RunBarcodeDecode);
            // The parse messages have no assert of their own; NoScriptErrors at the end checks
            // that they raised no script errors.
            Game.SendMessage("ParseBarcodeDecode", "9787020002207");
            Game.SendMessage("ParseQRcode", "TELLALOR\nbook\n3");

            Game.SendMessage("EnableWordRecognitionEvent");
            Assert.True(tracker.RunRecognition);
            Assert.Equal(DreamBookModes.WordRecognitionMode, GameObject.Find("WordRecognition").GetComponent<WordRecognitionControl>().dreamBookMode);
            GameObject.Find("WordRecognition").SendMessage("ToOfflineEvent");
            EngineHost.Wait(1f);
            // One second after ToOfflineEvent, the only calls since the clear are these two, so
            // none of the messages before it called the host.
            Assert.Equal(new[] { "MsgShowScanView()", "MsgWordRecognitionToOffline(-1)" }, Host.Calls);

            // A shown model goes back to the page's buttons.
            GameControl control = Game.GetComponent<GameControl>();
            // Setting the flag makes the model count as shown; switching back clears it, scales
            // LoadModel to zero and ends with stopping audio.
            control.setIsShowModel = true;
            Game.SendMessage("SwitchModelToButtons");
            Assert.False(control.getIsShowModel);
            Assert.Equal(Vector3.zero, GameObject.Find("LoadModel").transform.localScale);
            Assert.Equal("MsgStopAllAudio()", Host.Calls.Last());

            Game.SendMessage("ResetParameter");
            // One step after ResetParameter, the book and its NFTBook are gone and the book name
            // is empty.
            EngineHost.Step();
            Assert.Null(GameObject.Find("NFTBook"));
            Assert.Equal(string.Empty, control.getBookName);
            NoScriptErrors();
        }
    }
}
