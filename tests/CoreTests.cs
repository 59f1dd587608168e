/*
 * Checks the engine's core scripts in a scene set up by SceneTest: text and sorting helpers,
 * version parsing under a comma-decimal culture, two shader numbering tables, timed destruction,
 * the scan line's sweep, sounds played by clip name and a flip-book animation. Time passes only
 * through EngineHost.Step and Wait, so every delay asserted here is simulated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The parts the engine's core runs: rules, timers, the scan sweep, sounds, flip-books.
    public class CoreTests : SceneTest
    {
        [Fact]
        public void MathFunctionJoinsDigitsAndSortsAscending()
        {
            // Every digit is joined in order, whatever separates the digits: "page1_23" gives 123.
            // The text form keeps the leading zeros of "a00b12" as "0012". With no digits, the
            // text form is null and the number form is 0.
            Assert.Equal(123, MathFunction.ExtractNumberFromString("page1_23"));
            Assert.Equal("0012", MathFunction.ExtractNameFromString("a00b12"));
            Assert.Null(MathFunction.ExtractNameFromString("none"));
            Assert.Equal(0, MathFunction.ExtractNumberFromString("none"));

            // InsertionSorter sorts the array in place, ascending, and keeps both copies of 3.
            int[] pages = { 12, 3, 7, 3, 1 };
            MathFunction.InsertionSorter(pages);
            Assert.Equal(new[] { 1, 3, 3, 7, 12 }, pages);
        }

        [Fact]
        public void UnityVersionIsReadDotDecimalWhateverTheLocale()
        {
            // The culture is restored in finally so that the German culture, which writes decimals
            // with a comma, cannot leak into later tests.
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                // The values are read after this scope ends, so they were parsed while the
                // component was being added, under de-DE.
                new GameObject("global").AddComponent<GameGlobal>();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // unityVersionInt is the whole part of 5.6.
            Assert.Equal(5.6f, GameGlobal.unityVersionValue);
            Assert.Equal(5, GameGlobal.unityVersionInt);
        }

        [Fact]
        public void ShaderEnumeKeepsItsTwoNumberingsApart()
        {
            for (int id = 0; id < 10; id++)
            {
                // Each ID from 0 to 9 must survive a round trip through both tables.
                Assert.Equal(id, MXRFBXShaderEnume.GetShaderID(MXRFBXShaderEnume.GetShaderString(id)));
                Assert.Equal(id, MXRFBXShaderEnume.GetShaderIDByPreviewName(MXRFBXShaderEnume.GetShaderStringByPreviewID(id)));
            }
            // The two tables number differently. Preview ID 0 is "TELLALORAlpha", which the name
            // table maps to 2 regardless of case. Unknown names fall back to 0 in one table and to
            // 6 in the other, and ID 42 gives "MXRdiffuse".
            Assert.Equal("TELLALORAlpha", MXRFBXShaderEnume.GetShaderStringByPreviewID(0));
            Assert.Equal(2, MXRFBXShaderEnume.GetShaderID("tellaloralpha"));
            Assert.Equal(0, MXRFBXShaderEnume.GetShaderID("unknown"));
            Assert.Equal(6, MXRFBXShaderEnume.GetShaderIDByPreviewName("unknown"));
            Assert.Equal("MXRdiffuse", MXRFBXShaderEnume.GetShaderString(42));
        }

        [Fact]
        public void DestroyModelByTimeRemovesItsObjectAfterItsTime()
        {
            // The object is still there at 1.9 seconds and gone by 2.1. A destroyed Unity object
            // compares equal to null, and the second check relies on that.
            GameObject model = new GameObject("model");
            model.AddComponent<DestroyModelByTime>().destroyTime = 2f;
            EngineHost.Wait(1.9f);
            Assert.True(model != null);
            EngineHost.Wait(0.2f);
            Assert.True(model == null);
            NoScriptErrors();
        }

        [Fact]
        public void ScanLineSweepsBetweenItsBounds()
        {
            LineMove lineMove = GameObject.Find("ScanFrame").GetComponent<LineMove>();
            // The speed is raised so that thirty frames cover a full sweep down and back.
            lineMove.moveSpeed = 100f;
            List<float> heights = new List<float>();
            for (int i = 0; i < 30; i++)
            {
                EngineHost.Step();
                heights.Add(lineMove.line.transform.localPosition.y);
            }
            Assert.Equal(new Vector3(640f, 960f, 1f), lineMove.transform.localScale);
            // The heights stop exactly at -285 and 215, so the line is clamped at each bound
            // rather than carried past it.
            Assert.Equal(-285f, heights.Min());
            Assert.Equal(215f, heights.Max());
            // Down to the lower bound, back up to the upper one, and down again.
            int lowest = heights.IndexOf(-285f);
            Assert.Contains(215f, heights.Skip(lowest));
            Assert.True(heights.Last() < 215f);
            NoScriptErrors();
        }

        [Fact]
        public void ScanLineOnA1136HighScreenUsesTheTallerRange()
        {
            EngineHost.SetScreen(640, 1136, ScreenOrientation.Portrait);
            GameObject scanFrame = GameObject.Find("ScanFrame");
            // Deactivating the original first makes the copy start inactive. Its setup then runs
            // only on activation, after the 640x1136 screen is in place.
            scanFrame.SetActive(false);
            LineMove lineMove = scanFrame.GetComponent<LineMove>();
            GameObject copy = (GameObject)UnityEngine.Object.Instantiate(scanFrame);
            LineMove tall = copy.GetComponent<LineMove>();
            copy.SetActive(true);
            // The tall layout shows in three places: the scale follows the screen height, the line
            // starts at 300, and scaneImage5 is the texture shown.
            Assert.Equal(new Vector3(640f, 1136f, 1f), copy.transform.localScale);
            Assert.Equal(300f, tall.line.transform.localPosition.y);
            Assert.Same(lineMove.scaneImage5, copy.GetComponent<Renderer>().material.mainTexture);
        }

        [Fact]
        public void SoundControlPlaysAndStopsByName()
        {
            SoundControl sound = GameObject.Find("Sound").GetComponent<SoundControl>();
            AudioSource[] sources = sound.GetComponents<AudioSource>();
            AudioSource click = sources.Single(s => s.clip.name == "click");

            // Unknown names are ignored, and every source stays silent.
            sound.soundPlayByName("nothing");
            sound.soundStopByName("nothing");
            Assert.DoesNotContain(sources, s => s.isPlaying);

            sound.soundPlayByName("click");
            Assert.True(click.isPlaying);
            Assert.False(sources.Single(s => s.clip.name == "scan").isPlaying);
            EngineHost.Wait(0.5f);
            sound.soundStopByName("click");
            Assert.False(click.isPlaying);

            // A clip plays to its end, one second, then stops by itself.
            sound.soundPlayByName("click");
            EngineHost.Wait(1.1f);
            Assert.False(click.isPlaying);
        }

        [Fact]
        public void UIAnimationShowsItsFramesFromTheSecond()
        {
            MXRSDKFunction sdk = GameObject.Find("Game").GetComponent<MXRSDKFunction>();
            GameObject audioButton = (GameObject)UnityEngine.Object.Instantiate(sdk.onlineButtons[1]);
            UIAnimation animation = audioButton.GetComponentInChildren<UIAnimation>(true);
            Renderer renderer = animation.GetComponent<Renderer>();
            animation.enabled = true;

            List<string> shown = new List<string>();
            for (int i = 0; i < 4; i++)
            {
                // Each wait moves the animation one frame on, from record_1 through record_2, then
                // wrapping to record_0.
                EngineHost.Wait(animation.animationOnceTime);
                shown.Add(renderer.material.mainTexture.name);
            }
            Assert.Equal(new[] { "record_1", "record_2", "record_0", "record_1" }, shown);

            animation.enabled = false;
            // Disabling the animation shows record_reset at once, and the texture stays there
            // while the animation is disabled.
            Assert.Equal("record_reset", renderer.material.mainTexture.name);
            EngineHost.Wait(1f);
            Assert.Equal("record_reset", renderer.material.mainTexture.name);
            NoScriptErrors();
        }
    }
}
