// Stand-in for the Unity engine (UnityEngine): what the host's part (the example and the tests)
// uses to drive the engine, in place of the Unity player: emptying the world, advancing frames,
// building prefab assets, and feeding the screen and input devices.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Destroys every object (OnDisable, OnDestroy run) and returns the engine to its start.
        public static void Reset() { World.Reset(); }

        public static void Step() { World.Step(); }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++) World.Step();
        }

        // Advances the frames that the given game time takes.
        public static void Wait(float seconds) { Step((int)Math.Ceiling(seconds / World.FrameSeconds - 1e-6)); }

        // Exceptions that scripts threw since the last Reset; the engine logs them and goes on.
        public static IReadOnlyList<Exception> Exceptions { get { return World.Exceptions; } }

        // Builds a scene as Unity loads one: every object exists before any script's Awake runs.
        public static void LoadScene(Action build)
        {
            World.LoadingScene = true;
            try
            {
                build();
            }
            finally
            {
                World.LoadingScene = false;
            }
            World.ActivateRoots();
        }

        // GameObjects created while the scope is open are prefab assets: outside the scene, their
        // scripts do not run, and Instantiate makes scene copies of them.
        public static IDisposable AssetScope()
        {
            World.assetDepth++;
            return new Scope();
        }

        sealed class Scope : IDisposable
        {
            bool closed;
            public void Dispose()
            {
                if (closed) return;
                closed = true;
                World.assetDepth--;
            }
        }

        public static void SetScreen(int width, int height, ScreenOrientation orientation)
        {
            Screen.screenWidth = width;
            Screen.screenHeight = height;
            Screen.screenOrientation = orientation;
        }

        public static string DataPath
        {
            get { return Application.dataFolder; }
            set { Application.dataFolder = value; }
        }

        public static void KeyDown(KeyCode key) { Input.Press(key); }
        public static void KeyUp(KeyCode key) { Input.Release(key); }

        // Screen pixels, origin at the bottom left.
        public static Vector3 MousePosition
        {
            get { return Input.mouse; }
            set { Input.mouse = value; }
        }

        public static void MouseButton(int button, bool down)
        {
            if (down) Input.Press(KeyCode.Mouse0 + button);
            else Input.Release(KeyCode.Mouse0 + button);
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.touchList.Clear();
            Input.touchList.AddRange(touches);
        }

        public static bool SupportsGyroscope
        {
            get { return SystemInfo.gyroscope; }
            set { SystemInfo.gyroscope = value; }
        }

        public static Quaternion GyroAttitude
        {
            get { return Input.gyro.attitudeValue; }
            set { Input.gyro.attitudeValue = value; }
        }

        // Prefabs and other assets that Resources.Load and asset bundles hand out, by path or name.
        public static void RegisterAsset(string path, Object asset) { AssetRegistry.Register(path, asset); }
    }
}
