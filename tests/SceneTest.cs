using System;
using System.Globalization;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Each test starts from an empty world with the example's scene built in it, and an app root
    // folder of its own.
    public abstract class SceneTest : IDisposable
    {
        protected readonly string AppRoot;
        protected readonly HostActivity Host;

        protected SceneTest()
        {
            AppRoot = Path.Combine(Path.GetTempPath(), "scene-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(AppRoot);
            Host = Scene.Build(AppRoot, Gyro, null);
            EngineHost.DataPath = AppRoot;
        }

        protected virtual bool Gyro { get { return false; } }

        public void Dispose()
        {
            EngineHost.Reset();
            Directory.Delete(AppRoot, true);
        }

        // A PNG of the given size in the app root, every pixel the given colour.
        protected string WritePng(string relativePath, int width, int height, Color color)
        {
            Texture2D texture = new Texture2D(width, height);
            Color[] pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = color;
            texture.SetPixels(pixels);
            string path = Path.Combine(AppRoot, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, texture.EncodeToPNG());
            return path;
        }

        // A text file in the app root.
        protected string WriteText(string relativePath, string text)
        {
            string path = Path.Combine(AppRoot, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        // What the camera sees from now on (null: nothing), then some frames.
        protected static void See(string picture, int frames = 0)
        {
            milpcPINVOKE.CameraPicture = picture;
            EngineHost.Step(frames);
        }

        // A tap typed as the example's command at the screen point of a world position through the
        // camera; that point.
        protected Vector3 Tap(Camera camera, Vector3 position)
        {
            Vector3 point = camera.WorldToScreenPoint(position);
            Commands.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", point.x, point.y), Host, null);
            return point;
        }

        // Equal within the engine's float tolerance.
        protected static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(expected == actual, string.Format("expected ({0}, {1}, {2}), got ({3}, {4}, {5})", expected.x, expected.y, expected.z, actual.x, actual.y, actual.z));
        }

        protected static void Near(Quaternion expected, Quaternion actual)
        {
            Assert.True(Quaternion.Angle(expected, actual) < 0.05f, "expected " + expected + ", got " + actual);
        }

        protected static void NoScriptErrors()
        {
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
