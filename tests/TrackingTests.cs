/*
 * Drives TrackerManager, TrackerMarker, TrackerEvents and VideoCam by writing plain grey pictures
 * and generated barcodes into the app root, setting what the camera sees with See, and stepping
 * frames. Markers come from a book's config through LoadBookMarker or from Register, which turns
 * GameControl off first. Some tests instead destroy and re-add TrackerManager so it wakes with
 * their markers already present. Handlers go onto static events and are removed in finally, and
 * VideoCam.Run is set back to true, since that state outlives a test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Example;
using StbImageWriteSharp;
using UnityEngine;
using Xunit;
using ZXing;
using ZXing.Common;

namespace Tests
{
    // The tracker manager and VideoCam, seeing the camera picture through the
    // tracking SDK stand-in.
    public class TrackingTests : SceneTest
    {
        /// <summary>
        /// Read from Globals on each access, where the scene keeps its tracker manager.
        /// </summary>
        TrackerManager Tracker { get { return Globals.TrackMgr; } }

        // A picture in the app root from RGBA pixels, top row first; a .jpg is written as JPEG.
        string Write(string relativePath, byte[] rgba, int width, int height)
        {
            string path = Path.Combine(AppRoot, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream file = File.Create(path))
            {
                // Only a lower-case .jpg ending selects JPEG, at quality 90; anything else is
                // written as PNG.
                if (path.EndsWith(".jpg")) new ImageWriter().WriteJpg(rgba, width, height, ColorComponents.RedGreenBlueAlpha, file, 90);
                else new ImageWriter().WritePng(rgba, width, height, ColorComponents.RedGreenBlueAlpha, file);
            }
            return path;
        }

        // A 100x50 picture, every pixel the given grey (of 255).
        string Grey(string relativePath, int grey)
        {
            byte[] rgba = new byte[100 * 50 * 4];
            // Every fourth byte is alpha and set opaque; the other three channels take the grey,
            // so 100 × 50 × 4 = 20000 bytes make an even picture.
            for (int i = 0; i < rgba.Length; i++) rgba[i] = (byte)(i % 4 == 3 ? 255 : grey);
            return Write(relativePath, rgba, 100, 50);
        }

        // A marker of the type over the pictures, registered by ActiveMarker, with a "Plane" child;
        // the book's own page control is left out.
        TrackerMarker Register(TrackerMarker.Marker_Type type, params string[] pictures)
        {
            GameObject.Find("Game").GetComponent<GameControl>().enabled = false;
            GameObject go = new GameObject("marker");
            // SetParent with false keeps the plane at the marker's origin with unit scale, so the
            // scale the tracker gives it can be read later.
            new GameObject("Plane").transform.SetParent(go.transform, false);
            TrackerMarker marker = go.AddComponent<TrackerMarker>();
            marker.MarkerType = type;
            marker.Markers = Array.ConvertAll(pictures, p => new TrackerMarker.Marker { Name = p, QR = "id", GPS = new TrackerMarker.GPS() });
            go.AddComponent<ActiveMarker>();
            // One frame so ActiveMarker registers the marker before any picture is shown.
            EngineHost.Step();
            return marker;
        }

        [Fact]
        public void BookPageComesIntoViewAndLeavesIt()
        {
            Grey("book/markers/page1.jpg", 0);
            string page2 = Grey("book/markers/page2.jpg", 200);
            WriteText("book/others/config.xml", "<book><marker><id>page1</id></marker><marker><id>page2</id></marker></book>");
            // One magnifier covering the whole screen, so any found page lies in it; its Index 3
            // shows in the enter and leave entries.
            Globals.TrackEvents.Magnifiers = new[] { new TrackerEvents.Magnifier { Rect = new Rect(0f, 0f, Screen.width, Screen.height), Index = 3 } };
            List<string> events = new List<string>();
            // Held in locals so the same delegate instances can be removed in finally.
            TrackerEvents.MarkerEvent appear = m => events.Add("appear " + m.Index), disappear = m => events.Add("disappear");
            TrackerEvents.MagnifierEvent enter = (m, i) => events.Add("enter " + i), leave = (m, i) => events.Add("leave " + i);
            TrackerEvents.WhenMarkerAppear += appear;
            TrackerEvents.WhenMarkerDisappear += disappear;
            TrackerEvents.WhenMarkerEnterMagnifier += enter;
            TrackerEvents.WhenMarkerLeaveMagnifier += leave;
            try
            {
                GameObject.Find("Game").SendMessage("LoadBookMarker", "book");
                EngineHost.Step();
                TrackerMarker book = GameObject.Find("NFTBook").GetComponent<TrackerMarker>();
                Renderer page = book.transform.Find("Plane").GetComponent<Renderer>();
                Assert.False(page.enabled);

                // A picture that is none of the pages finds nothing.
                See(Grey("other.png", 100));
                EngineHost.Step(5);
                Assert.Empty(events);
                Assert.False(page.enabled);

                See(page2);
                EngineHost.Step(2);
                // page2 is the book's second marker, hence 1; entering the magnifier is reported
                // before the appearance.
                Assert.Equal(new[] { "enter 3", "appear 1" }, events);
                Assert.True(page.enabled);
                Assert.Contains("MsgSetCurMarkerIndex(1)", Host.Calls);
                Vector3 screen = Camera.main.WorldToScreenPoint(book.transform.Find("ARUI").position);
                // The page's ARUI projects onto the screen centre, in front of the camera since z
                // is positive.
                Assert.Equal(Screen.width / 2f, screen.x, 2);
                Assert.Equal(Screen.height / 2f, screen.y, 2);
                Assert.True(screen.z > 0f);

                // Given up after TrackTimerMax (5) frames without the page, hidden the frame after.
                See(null);
                EngineHost.Step(6);
                Assert.True(page.enabled);
                EngineHost.Step();
                Assert.False(page.enabled);
                Assert.Equal(new[] { "enter 3", "appear 1", "leave 3", "disappear" }, events);
                // −1 reports that no page is current; one more host call follows it.
                Assert.Equal("MsgSetCurMarkerIndex(-1)", Host.Calls[Host.Calls.Count - 2]);
                NoScriptErrors();
            }
            finally
            {
                TrackerEvents.WhenMarkerAppear -= appear;
                TrackerEvents.WhenMarkerDisappear -= disappear;
                TrackerEvents.WhenMarkerEnterMagnifier -= enter;
                TrackerEvents.WhenMarkerLeaveMagnifier -= leave;
            }
        }

        [Fact]
        public void EachMarkerTypeIsFoundAndNormalMixedWithNFTBasedThrows()
        {
            string[] pictures = new string[6];
            for (int i = 0; i < pictures.Length; i++) pictures[i] = Grey("p" + i + ".png", i * 40);
            foreach (TrackerMarker.Marker_Type type in Enum.GetValues(typeof(TrackerMarker.Marker_Type)))
            {
                // single covers the enum's values up to QR_CODE, which take one picture; CUBE
                // takes all six, every other type the first two.
                bool single = type <= TrackerMarker.Marker_Type.QR_CODE, cube = type == TrackerMarker.Marker_Type.CUBE;
                TrackerMarker marker = Register(type, cube ? pictures : pictures[..2]);
                // Single types see picture 0, the cube picture 2, the rest picture 1, so a marker
                // found by a picture other than its first reports that picture's place.
                See(pictures[single ? 0 : cube ? 2 : 1]);
                EngineHost.Step(2);
                Assert.True(marker.Visible, type.ToString());
                bool indexed = type == TrackerMarker.Marker_Type.NFT_SINGLE_BOOK || type == TrackerMarker.Marker_Type.NFT_BASED_DB || type == TrackerMarker.Marker_Type.NFT_BASED_QR;
                // Only the three indexed NFT types report Index 1; the others stay at −1, and only
                // the cube reports a top face.
                Assert.Equal(indexed ? 1 : -1, marker.Index);
                Assert.Equal(cube ? 2 : -1, marker.TopFace);
                // The plane takes the 100x50 picture's size; a book page's axes are swapped.
                Vector3 plane = marker.transform.Find("Plane").localScale;
                Assert.Equal(type == TrackerMarker.Marker_Type.NFT_SINGLE_BOOK ? 0.2f : 0.1f, plane.x, 4);
                See(null);
                // Picture cleared and marker destroyed so the next type starts alone.
                UnityEngine.Object.Destroy(marker.gameObject);
            }
            NoScriptErrors();

            TrackerMarker normal = Register(TrackerMarker.Marker_Type.TEMPLATE, pictures[0]);
            TrackerMarker nftBased = Register(TrackerMarker.Marker_Type.NFT_BASED_DB, pictures[1]);
            // OnDisable comes before registering by hand; Assert.Single then shows only the
            // TEMPLATE marker in the list after the refusal.
            Tracker.OnDisable();
            Tracker.RegisterSingleMarker(normal, 0);
            Exception mixed = Assert.Throws<Exception>(() => Tracker.RegisterSingleMarker(nftBased, 1));
            Assert.Equal("Normal Tracking & NFT-Based Tracking Cannot Be Mixed Together", mixed.Message);
            Assert.Single(Tracker.MarkersList);
        }

        [Fact]
        public void TrackerOptionsFlagsReachTheOptionBitsAndMirrorSwapsCubeSides()
        {
            TrackerOptions options = Globals.TrackOptions;
            options.trackOptions.MIRROR = true;
            options.debugOptions.DEBUG_CUBE_FACES = true;
            string[] faces = new string[6];
            for (int i = 0; i < faces.Length; i++) faces[i] = Grey("face" + i + ".png", i * 40);
            TrackerMarker cube = Register(TrackerMarker.Marker_Type.CUBE, faces);
            See(faces[4]);
            EngineHost.Step(2);
            Assert.True(milpc.Options.TRACKOPT_IS_MIRROR());
            Assert.True(milpc.Options.TRACKOPT_IS_DEBUG_CUBE_FACES());
            Assert.True(milpc.Options.TRACKOPT_IS_TRACK_NORMAL());
            Assert.False(milpc.Options.TRACKOPT_IS_ADAPTIVETHRESHOLD());
            // Face 4 is shown but 5 reported, the mirror swapping sides; TRACK_NORMAL on and
            // ADAPTIVETHRESHOLD off check the flags left at their values.
            Assert.Equal(5, cube.TopFace);
        }

        [Fact]
        public void SpaceSavesTheCalibrationInitLoadsAndKeysBRFReachTheTracker()
        {
            string workingFolder = Directory.GetCurrentDirectory();
            // The calibration file is named without a folder, so the working directory moves to
            // the app root and is restored in finally, it being shared by the whole process.
            Directory.SetCurrentDirectory(AppRoot);
            try
            {
                string saved = "1 0 0 0 0 1 0 0 0 0 1 0 2.5 -3 40 1 ";
                File.WriteAllText("CubeCalibrationTransform.txt", saved);
                Tracker.Start();
                // Sixteen numbers; the fifteenth, 40, lands at Data[14], showing Start read the
                // file.
                Assert.Equal(40f, milpc.MILThread_GetCalibTransform().Data[14]);
                File.Delete("CubeCalibrationTransform.txt");
                Commands.Run("key Space", Host, null);
                Assert.False(milpc.Options.PoseCalibration);
                // The file was deleted before Space, so its return with the same text shows Space
                // wrote it; pose calibration is off after.
                Assert.Equal(saved, File.ReadAllText("CubeCalibrationTransform.txt"));

                Commands.Run("key B", Host, null);
                Assert.True(Tracker.UpdateBGModel);
                Commands.Run("key R", Host, null);
                Commands.Run("key F", Host, null);
                Commands.Run("key B", Host, null);
                // B turns the background model update on; after R and F, a second B turns it off.
                Assert.False(Tracker.UpdateBGModel);
                NoScriptErrors();
            }
            finally
            {
                Directory.SetCurrentDirectory(workingFolder);
            }
        }

        [Fact]
        public void VideoCamGivesTheCameraTheTrackerProjectionAndPowerOfTwoTextures()
        {
            EngineHost.Step();
            Assert.Equal(512, VideoCam.TexWidth);
            // 512 is the smallest power of two not below 480 or 360, the sides of the camera
            // picture.
            Assert.Equal(512, VideoCam.TexHeight);
            // The 480x360 camera picture fills the 640x960 portrait screen: focal length 960 pixels.
            Matrix4x4 m = Camera.main.projectionMatrix;
            Assert.Equal(3f, m[0, 0], 4);
            // m[0,0] = 2f / width = 2 × 960 / 640 = 3 and m[1,1] = 2 × 960 / 960 = 2, with f the
            // 960 pixel focal length.
            Assert.Equal(2f, m[1, 1], 4);
            Assert.Equal(-1f, m[3, 2]);
            Assert.True(m[2, 2] < 0f && m[2, 3] < 0f);
            // Vertical field of view 2·atan(480 / 960) = 53.13 degrees.
            Assert.Equal(53.13f, Camera.main.fieldOfView, 2);

            EngineHost.SetScreen(960, 640, ScreenOrientation.LandscapeLeft);
            EngineHost.Step();
            m = Camera.main.projectionMatrix;
            Assert.Equal(2f, m[0, 0], 4);
            Assert.Equal(3f, m[1, 1], 4);
            // Landscape 960 by 640 with the same 960 pixel focal length: 2 × 960 / 960 = 2, 2 ×
            // 960 / 640 = 3, and 2·atan(320 / 960) = 36.87 degrees.
            Assert.Equal(36.87f, Camera.main.fieldOfView, 2);
        }

        [Fact]
        public void RecognitionIsReportedAfterFiveSteadyFramesAndLostAfterTwenty()
        {
            Grey("book/markers/a.png", 0);
            string b = Grey("book/markers/b.png", 200);
            // The list names a.png then b.png, so b has ID 1.
            File.WriteAllText(Path.Combine(AppRoot, "book/markers/wordrecognition_Model3.tellalor"), "a.png\nb.png\n");
            milpc.Options.Recognizer.loadMarker(Path.Combine(AppRoot, "book/markers/wordrecognition_Model3.tellalor"));
            Tracker.RunRecognition = true;
            List<int> read = new List<int>(), lost = new List<int>();
            TrackerEvents.RecognitionEvent onRead = read.Add, onLost = lost.Add;
            TrackerEvents.WhenReadRecognitionEvent += onRead;
            TrackerEvents.WhenReadRecognitionLostEvent += onLost;
            try
            {
                // The first frame starts the tracker; from the second on, each frame is tracked.
                EngineHost.Step();
                See(b);
                EngineHost.Step(6);
                Assert.Empty(read);
                EngineHost.Step();
                // Six frames showing b report nothing; the seventh reports b's ID 1.
                Assert.Equal(new[] { 1 }, read);
                // Lost after twenty missed frames in a row, with the ID lost.
                See(null, 10);
                See(b, 1);
                See(null);
                // Ten empty frames, one with b, then twenty empty: nothing lost yet, so seeing b
                // in between restarted the count.
                EngineHost.Step(20);
                Assert.Empty(lost);
                EngineHost.Step();
                // The twenty-first empty frame in a row reports the loss of ID 1.
                Assert.Equal(new[] { 1 }, lost);
            }
            finally
            {
                TrackerEvents.WhenReadRecognitionEvent -= onRead;
                TrackerEvents.WhenReadRecognitionLostEvent -= onLost;
            }
        }

        string Code(BarcodeFormat format, string text)
        {
            // A 240 by 120 code rendered by ZXing; its pixels are black and white, so channel
            // order does not matter when they are written as RGBA.
            ZXing.Rendering.PixelData code = new BarcodeWriterPixelData { Format = format, Options = new EncodingOptions { Width = 240, Height = 120 } }.Write(text);
            // Named after the format, one picture per format.
            return Write(format + ".png", code.Pixels, code.Width, code.Height);
        }

        [Fact]
        public void QRCodeAndBarcodeReachTheirEventsAndIDs()
        {
            List<string> decoded = new List<string>();
            TrackerEvents.DecodeEvent onQR = t => decoded.Add("qr " + t), onBarcode = t => decoded.Add("barcode " + t);
            TrackerEvents.WhenQRDecodeEvent += onQR;
            TrackerEvents.WhenBarcodeDecodeEvent += onBarcode;
            try
            {
                EngineHost.Step();
                GameObject.Find("Game").SendMessage("EnableScanQRCodeAndBarcode");
                See(Code(BarcodeFormat.QR_CODE, "book 12\npage 3"));
                EngineHost.Step();
                // The QR text, line break included, arrives whole in VideoCam.QRID.
                Assert.Equal("book 12\npage 3", VideoCam.QRID);
                See(Code(BarcodeFormat.CODE_128, "9787020002207"));
                EngineHost.Step();
                Assert.Equal("9787020002207", VideoCam.BarcodeID);
                // Each code is decoded once and reaches only its own event.
                Assert.Equal(new[] { "qr book 12\npage 3", "barcode 9787020002207" }, decoded);
            }
            finally
            {
                TrackerEvents.WhenQRDecodeEvent -= onQR;
                TrackerEvents.WhenBarcodeDecodeEvent -= onBarcode;
            }
        }

        [Fact]
        public void StopCameraThenStartCameraRegistersTheMarkersAgain()
        {
            string page = Grey("page.png", 200);
            TrackerMarker marker = Register(TrackerMarker.Marker_Type.NFT_POSTER, page);
            bool stopped = false;
            VideoCam.SDKEvent onStop = () => stopped = true;
            VideoCam.WhenCameraStop += onStop;
            try
            {
                Tracker.StartCoroutine(VideoCam.StopCamera());
                // Four frames for the stopping coroutine to finish and raise WhenCameraStop.
                EngineHost.Step(4);
                Assert.True(stopped);
                Assert.Empty(Tracker.MarkersList);
                See(page);
                EngineHost.Step(2);
                // With the camera stopped the tracker holds no markers, so even the matching page
                // is not found.
                Assert.False(marker.Visible);

                VideoCam.StartCamera();
                EngineHost.Step(2);
                // StartCamera registers the same marker object again, and two frames later it is
                // found.
                Assert.Same(marker, Tracker.MarkersList[0]);
                Assert.True(marker.Visible);
                NoScriptErrors();
            }
            finally
            {
                VideoCam.WhenCameraStop -= onStop;
                // Run is static; set back so later tests start with the camera running.
                VideoCam.Run = true;
            }
        }

        [Fact]
        public void StopCameraEndsWhenVideoCamNeverTracks()
        {
            // Stop as at the app's start (read from a fresh load of the scripts), before any
            // tracking pass; the tracker runs its own thread.
            Type fresh = new System.Runtime.Loader.AssemblyLoadContext(null, true).LoadFromAssemblyPath(typeof(VideoCam).Assembly.Location).GetType("VideoCam");
            // A collectible context loads the scripts' assembly afresh, so its Stop holds its
            // initial value whatever earlier tests left in the shared static; that value is copied
            // onto the live VideoCam.
            VideoCam.Stop = (bool)fresh.GetField("Stop").GetValue(null);
            Tracker.TMode = ThreadMode.THREAD_MULTI;
            bool stopped = false;
            VideoCam.SDKEvent onStop = () => stopped = true;
            VideoCam.WhenCameraStop += onStop;
            try
            {
                // One frame, then StopCamera starts; it must still end within four frames.
                EngineHost.Step();
                Tracker.StartCoroutine(VideoCam.StopCamera());
                EngineHost.Step(4);
                Assert.True(stopped);
            }
            finally
            {
                VideoCam.WhenCameraStop -= onStop;
                VideoCam.Run = true;
            }
        }

        [Fact]
        public void ADisabledMarkerTakesNoFrameSetFromTheMarkersAfterIt()
        {
            string page = Grey("page.png", 200);
            GameObject.Find("Game").GetComponent<GameControl>().enabled = false;
            GameObject tracker = GameObject.Find("Tracker");
            // Destroy takes effect at the end of the frame, so a step follows before the markers
            // are made.
            UnityEngine.Object.Destroy(tracker.GetComponent<TrackerManager>());
            EngineHost.Step();
            TrackerMarker[] markers = new TrackerMarker[2];
            for (int i = 0; i < 2; i++)
            {
                markers[i] = new GameObject("marker" + i).AddComponent<TrackerMarker>();
                markers[i].MarkerType = TrackerMarker.Marker_Type.NFT_POSTER;
                markers[i].Markers = new[] { new TrackerMarker.Marker { Name = page } };
            }
            // Disabled before any tracker manager sees it; both markers match the same page.
            markers[0].enabled = false;
            tracker.AddComponent<TrackerManager>();
            See(page, 2);
            Assert.True(markers[1].Visible);
            // StartCamera registers them the same way.
            Tracker.StartCoroutine(VideoCam.StopCamera());
            EngineHost.Step(4);
            VideoCam.StartCamera();
            EngineHost.Step(2);
            // After stop and start the list begins with the enabled marker; the disabled one was
            // not registered.
            Assert.Same(markers[1], Tracker.MarkersList[0]);
            NoScriptErrors();
        }

        [Fact]
        public void VideoMarkerPlaysItsMovieWhileInViewAndPausesOutOfIt()
        {
            string page = Grey("video.png", 200);
            File.WriteAllText(Path.Combine(AppRoot, "movie.mp4"), "movie");
            // The tracker manager sees the video marker when it wakes.
            GameObject.Find("Game").GetComponent<GameControl>().enabled = false;
            GameObject tracker = GameObject.Find("Tracker");
            UnityEngine.Object.Destroy(tracker.GetComponent<TrackerManager>());
            EngineHost.Step();
            GameObject video = new GameObject("SingleNFTVideo");
            TrackerMarker marker = video.AddComponent<TrackerMarker>();
            marker.MarkerType = TrackerMarker.Marker_Type.NFT_POSTER;
            marker.Markers = new[] { new TrackerMarker.Marker { Name = page } };
            GameObject screen = new GameObject("Screen");
            screen.transform.SetParent(video.transform, false);
            screen.AddComponent<MoviePlayer>().MovieFile = Path.Combine(AppRoot, "movie.mp4");
            tracker.AddComponent<TrackerManager>();
            EngineHost.Step();
            // One frame after waking, the player is ready but not yet playing.
            Assert.Equal(VideoStatus.VID_STATUS_READY, milpc.MIL_MoviePlayerGetStatus());

            See(page);
            EngineHost.Step(2);
            Assert.Equal(VideoStatus.VID_STATUS_PLAYING, milpc.MIL_MoviePlayerGetStatus());
            See(null);
            EngineHost.Step(22);
            // Twenty-two frames without the page pause the movie; seen again, it plays.
            Assert.Equal(VideoStatus.VID_STATUS_PAUSED, milpc.MIL_MoviePlayerGetStatus());
            See(page);
            EngineHost.Step(2);
            Assert.Equal(VideoStatus.VID_STATUS_PLAYING, milpc.MIL_MoviePlayerGetStatus());
            NoScriptErrors();
        }
    }
}
