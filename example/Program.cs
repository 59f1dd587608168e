// The host's part: starts the scene, then reads commands from standard input, one a line ('#'
// starts a comment), and prints each host call and what `dump` shows on standard output.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Runs the command harness: it needs the app root as its first argument, builds the scene
    /// once, then passes every input line to Commands.Run until standard input ends.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Without the app root there is nothing to build, so the usage goes to standard error
            // and Main returns exit code 2.
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Example <app root folder> [--gyro] [--cameras <name>,<name>...]");
                return 2;
            }
            bool gyro = Array.IndexOf(args, "--gyro") >= 0;
            // The camera list is the word after --cameras, split on commas, so "--cameras
            // front,back" gives two names. With the flag last or absent the list is null and Build
            // keeps its default. The root is made absolute against the working folder.
            int cameras = Array.IndexOf(args, "--cameras");
            HostActivity activity = Scene.Build(Path.GetFullPath(args[0]), gyro, Console.Out, cameras >= 0 && cameras + 1 < args.Length ? args[cameras + 1].Split(',') : null);
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                // Only parse and missing-word failures are caught. A short line such as "tap 10"
                // (IndexOutOfRangeException) or an unknown key name (ArgumentException from
                // Enum.Parse) is reported and reading goes on; any other exception ends Main.
                try
                {
                    Commands.Run(line, activity, Console.Out);
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
                {
                    Console.Error.WriteLine("bad command: " + line + " (" + e.Message + ")");
                }
            }
            return 0;
        }
    }

    public static class Commands
    {
        /// <summary>
        /// Parses with the invariant culture, so "1.5" reads the same on every machine and "1,5"
        /// throws a FormatException, which Main reports.
        /// </summary>
        static float F(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

        public static void Run(string line, HostActivity activity, TextWriter output)
        {
            // The comment is cut off before splitting, so a '#' anywhere, even inside a send
            // argument, ends the command there.
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            // A null separator splits on any whitespace, and empty entries are dropped, so a blank
            // or comment-only line leaves no words and does nothing.
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            switch (w[0])
            {
                // The send argument starts at the fourth word, searched for after the end of the
                // method name, and runs to the line end, so inner spacing survives: "send Game
                // OnScan a  b" sends "a  b" to Game's OnScan.
                case "send":
                    // UnitySendMessage: the argument is the rest of the line, or empty.
                    string argument = w.Length > 3 ? line.Substring(line.IndexOf(w[3], line.IndexOf(w[2]) + w[2].Length)).Trim() : string.Empty;
                    GameObject target = GameObject.Find(w[1]);
                    if (target == null) Console.Error.WriteLine("no object " + w[1]);
                    else target.SendMessage(w[2], argument);
                    break;
                case "camera":
                    // The word "none" sets null; any other word is made an absolute path first.
                    milpcPINVOKE.CameraPicture = w[1] == "none" ? null : Path.GetFullPath(w[1]);
                    break;
                case "frames":
                    EngineHost.Step(int.Parse(w[1], CultureInfo.InvariantCulture));
                    break;
                case "wait":
                    EngineHost.Wait(F(w[1]));
                    break;
                case "tap":
                    Press(new Vector2(F(w[1]), F(w[2])));
                    Release();
                    break;
                case "drag":
                    // The optional sixth word is the frame count, 10 by default. With 0 the loop
                    // is skipped, and the press and release both happen at the start point.
                    int steps = w.Length > 5 ? int.Parse(w[5], CultureInfo.InvariantCulture) : 10;
                    Vector2 from = new Vector2(F(w[1]), F(w[2])), to = new Vector2(F(w[3]), F(w[4]));
                    Press(from);
                    for (int i = 1; i <= steps; i++)
                    {
                        // Each step lands at i/steps of the way, so "drag 0 0 100 0 4" visits x
                        // 25, 50, 75 and 100, one frame each, ending exactly on the end point.
                        EngineHost.MousePosition = Vector2.Lerp(from, to, i / (float)steps);
                        EngineHost.Step();
                    }
                    Release();
                    break;
                case "press":
                    Press(new Vector2(F(w[1]), F(w[2])));
                    // The button stays down for the given seconds between the press frame and the
                    // release frame.
                    EngineHost.Wait(F(w[3]));
                    Release();
                    break;
                case "pinch":
                    // The third and fourth words are the start and end distances between the
                    // fingers. Halving gives the radius on each side, so "pinch 400 300 50 200"
                    // spreads the touches from 25 to 100 pixels from the centre.
                    TwoTouches(new Vector2(F(w[1]), F(w[2])), F(w[3]) / 2f, F(w[4]) / 2f, 0f, 0f);
                    break;
                case "twist":
                    // The radius is fixed and only the angle turns, from 0 to the given degrees;
                    // on an 800-pixel-wide screen the fingers stay 200 pixels apart.
                    float radius = Screen.width / 8f;
                    TwoTouches(new Vector2(F(w[1]), F(w[2])), radius, radius, 0f, F(w[3]));
                    break;
                case "key":
                    // The name must match a KeyCode member exactly; the key is down for one frame
                    // and up for the next.
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
                    EngineHost.KeyDown(key);
                    EngineHost.Step();
                    EngineHost.KeyUp(key);
                    EngineHost.Step();
                    break;
                case "gyro":
                    EngineHost.GyroAttitude = new Quaternion(F(w[1]), F(w[2]), F(w[3]), F(w[4]));
                    break;
                case "accel":
                    // The next MsgGetUserAcceleration call returns this value.
                    activity.UserAcceleration = double.Parse(w[1], CultureInfo.InvariantCulture);
                    break;
                case "screen":
                    // Without a third word the current orientation is kept.
                    ScreenOrientation orientation = w.Length > 3 ? (ScreenOrientation)Enum.Parse(typeof(ScreenOrientation), w[3]) : Screen.orientation;
                    EngineHost.SetScreen(int.Parse(w[1], CultureInfo.InvariantCulture), int.Parse(w[2], CultureInfo.InvariantCulture), orientation);
                    break;
                case "dump":
                    // The object's name is the rest of the line, e.g. Main Camera.
                    string name = line.Trim().Substring(w[0].Length).Trim();
                    // The name is the whole rest of the line, so names with spaces such as Main
                    // Camera work; only the found object and its descendants are printed.
                    GameObject root = GameObject.Find(name);
                    if (root == null) output.WriteLine("no object " + name);
                    else Dump(root.transform, 0, output);
                    break;
                default:
                    Console.Error.WriteLine("unknown command: " + w[0]);
                    break;
            }
        }

        // Mouse button 0 down at a point for one frame, then up for one frame.
        static void Press(Vector2 point)
        {
            // The position is set before the button goes down, so the down frame already sees the
            // point.
            EngineHost.MousePosition = point;
            EngineHost.MouseButton(0, true);
            EngineHost.Step();
        }

        static void Release()
        {
            EngineHost.MouseButton(0, false);
            EngineHost.Step();
        }

        // Two touches on either side of a centre, moving over ten frames from one radius and angle
        // to the other.
        static void TwoTouches(Vector2 centre, float radiusFrom, float radiusTo, float degreesFrom, float degreesTo)
        {
            const int steps = 10;
            // The loop runs steps + 2 = 12 frames. At i = 0 the phase is Began with the start
            // values, 1 to 10 are Moved, and 11 is Ended, with t clamped to 1 so the last position
            // repeats.
            for (int i = 0; i <= steps + 1; i++)
            {
                float t = Math.Min(i, steps) / (float)steps;
                float radius = Mathf.Lerp(radiusFrom, radiusTo, t);
                float angle = Mathf.Lerp(degreesFrom, degreesTo, t) * Mathf.Deg2Rad;
                // Finger 0 sits at centre minus offset and finger 1 at centre plus offset, so they
                // are always 2 * radius apart; angle 0 puts them side by side horizontally.
                Vector2 offset = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius;
                TouchPhase phase = i == 0 ? TouchPhase.Began : i > steps ? TouchPhase.Ended : TouchPhase.Moved;
                EngineHost.SetTouches(
                    new Touch { fingerId = 0, position = centre - offset, phase = phase },
                    new Touch { fingerId = 1, position = centre + offset, phase = phase });
                EngineHost.Step();
            }
            // One more frame with no touches, so the next command starts from an empty touch list.
            EngineHost.SetTouches();
            EngineHost.Step();
        }

        /// <summary>
        /// Rounds to at most three decimals with the invariant culture: (1.23456, -0, 2) prints as
        /// (1.235, 0, 2).
        /// </summary>
        static string V(Vector3 v)
        {
            // Adding zero turns -0 into 0.
            return string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", v.x + 0f, v.y + 0f, v.z + 0f);
        }

        // One line per object: name, tag, active, local position, euler angles and scale, the
        // screen point through the main camera, and the components (disabled ones marked).
        public static void Dump(Transform transform, int depth, TextWriter output)
        {
            GameObject go = transform.gameObject;
            StringBuilder line = new StringBuilder();
            line.Append(new string(' ', depth * 2)).Append(go.name);
            line.Append(" tag=").Append(go.tag).Append(" active=").Append(go.activeSelf);
            line.Append(" pos=").Append(V(transform.localPosition)).Append(" rot=").Append(V(transform.localEulerAngles)).Append(" scale=").Append(V(transform.localScale));
            // The screen point uses the world position, not the local one, and appears only while
            // a camera tagged MainCamera exists.
            if (Camera.main != null) line.Append(" screen=").Append(V(Camera.main.WorldToScreenPoint(transform.position)));
            line.Append(" [");
            Component[] components = go.GetComponents<Component>();
            for (int i = 0; i < components.Length; i++)
            {
                if (i > 0) line.Append(", ");
                line.Append(components[i].GetType().Name);
                // The enabled flag is checked only for Behaviour, Renderer and Collider; no other
                // component is ever marked.
                bool disabled = components[i] is Behaviour b ? !b.enabled : components[i] is Renderer r ? !r.enabled : components[i] is Collider c && !c.enabled;
                if (disabled) line.Append(" (disabled)");
            }
            output.WriteLine(line.Append("]").ToString());
            // Children are printed right after their parent, depth first, in transform order.
            foreach (Transform child in transform) Dump(child, depth + 1, output);
        }
    }
}
