// The device: typed lines that touch the screen, type text, let time pass and show what is on the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Every command drives the game the same way: it sets Input.touches or Input.inputString,
    /// steps frames through Boot, then clears the input again. Nothing here runs in parallel.
    /// </summary>
    public static class Commands
    {
        public const string Help =
@"tap <path>                 touch and release the widget at <path> under UI Root (e.g. PrivateLoginUIBehavior/PhoneLoginPanel/Login)
type <path> <text>         touch the input at <path> and type <text> in place of what it holds
submit <path>              press Enter in the input at <path>
slide <path> <0..1>        touch the slider at <path> at that point of its bar
tapat <x> <y>              touch and release a screen point (pixels, from the bottom-left of a 1280x720 screen)
drag <x1> <y1> <x2> <y2>   drag a finger from one screen point to another
choose [<file>]            pick the file in the open file picker (without one: cancel the picker)
wait <seconds>             let the game run
show                       the open windows (labels, inputs, toggles, sliders, buttons) and the level's objects
help                       this list
quit                       end the program
Paths with spaces go in double quotes; lines starting with # are skipped.";

        // game time run after each command, for the game to answer it
        public const float SettleTime = 1f;

        /// <summary>Runs one line; false when the line is quit.</summary>
        public static bool Run(string line, TextWriter output)
        {
            // A null line is handled as an empty one.
            List<string> args = Split(line ?? "");
            // Blank lines and # lines return at once and let no game time pass.
            if (args.Count == 0 || args[0].StartsWith("#")) return true;
            // The command word is matched regardless of case, while its arguments keep their case.
            string cmd = args[0].ToLowerInvariant();
            try
            {
                switch (cmd)
                {
                    case "quit": case "exit": return false;
                    case "help": output.WriteLine(Help); return true;
                    case "show": Show(output); return true;
                    // wait runs only the time it was given and returns before the shared
                    // SettleTime step below. The other game commands break out to that step.
                    case "wait": Need(args, 2); Boot.Run(Number(args[1])); return true;
                    // With no file argument, null is passed on, which cancels the picker.
                    case "choose": Choose(args.Count > 1 ? args[1] : null, output); break;
                    case "tap": Need(args, 2); Tap(args[1], output); break;
                    // Everything after the path is joined with single spaces, so "type p a   b"
                    // types "a b". Quoting the text keeps its spaces, and leaving it out types
                    // nothing, which just clears the input.
                    case "type": Need(args, 2); Type(args[1], string.Join(" ", args.Skip(2)), output); break;
                    case "submit": Need(args, 2); Submit(args[1], output); break;
                    case "slide": Need(args, 3); Slide(args[1], Number(args[2]), output); break;
                    case "tapat": Need(args, 3); Touch(new Vector2(Number(args[1]), Number(args[2])), null, output); break;
                    case "drag":
                        Need(args, 5);
                        Touch(new Vector2(Number(args[1]), Number(args[2])), new Vector2(Number(args[3]), Number(args[4])), output);
                        break;
                    default: output.WriteLine("unknown command: " + args[0] + " (help lists the commands)"); return true;
                }
            }
            catch (FormatException e) { output.WriteLine(e.Message); return true; }
            // After a touch or typing command the game runs SettleTime seconds. Run returns false
            // if the engine began quitting during that time.
            Boot.Run(SettleTime);
            return !EngineLoop.IsQuitting;
        }

        static void Need(List<string> args, int count)
        {
            // The count includes the command word itself, so Need(args, 3) asks for two arguments.
            if (args.Count < count) throw new FormatException("missing arguments: " + args[0] + " (help lists the commands)");
        }

        static float Number(string s)
        {
            // Invariant culture makes "0.5" parse on any system, while "0,5" is refused. Float
            // style also allows a sign and an exponent.
            if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v)) throw new FormatException("not a number: " + s);
            return v;
        }

        /// <summary>
        /// A double quote toggles quoting and is itself dropped, and whitespace splits words only
        /// outside quotes. For example, tap "A B/C" gives [tap, A B/C] and "" gives one empty
        /// argument. An unclosed quote runs to the end of the line.
        /// </summary>
        static List<string> Split(string line)
        {
            var list = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in line.Trim())
            {
                if (c == '"') { quoted = !quoted; any = true; }
                else if (char.IsWhiteSpace(c) && !quoted) { if (any) list.Add(sb.ToString()); sb.Clear(); any = false; }
                else { sb.Append(c); any = true; }
            }
            if (any) list.Add(sb.ToString());
            return list;
        }

        // ---- touches

        // the active object at a path under UI Root ("UI Root/" in front is allowed)
        static GameObject Find(string path, TextWriter output)
        {
            Transform root = Boot.UIRootObject.transform;
            // Transform.Find takes a path relative to root, so a leading root name is cut off
            // first.
            if (path.StartsWith(root.name + "/")) path = path.Substring(root.name.Length + 1);
            Transform t = root.Find(path);
            // Inactive objects count as missing, so widgets of a hidden window cannot be found.
            if (t == null || !t.gameObject.activeInHierarchy)
            {
                output.WriteLine("no open widget at " + path);
                return null;
            }
            return t.gameObject;
        }

        static void Tap(string path, TextWriter output)
        {
            GameObject go = Find(path, output);
            if (go != null) TouchWidget(go, UICamera.GetScreenPoint(go), output);
        }

        // touches a widget's point and tells when the touch lands on something else (e.g. a window over it)
        static bool TouchWidget(GameObject go, Vector2 point, TextWriter output)
        {
            // No writer is given, so a touch that lands where intended prints nothing.
            GameObject hit = Touch(point, null, null);
            // A hit on a child of the widget also counts, as when a button's own label takes the
            // touch.
            if (hit == go || hit != null && hit.transform.IsChildOf(go.transform)) return true;
            output.WriteLine("the touch at " + Point(point) + " landed on " + (hit != null ? PathOf(hit.transform) : "no widget") + ", not on " + PathOf(go.transform));
            return false;
        }

        /// <summary>
        /// One finger on the screen: down at from, moved to `to` over some frames when given, then up.
        /// UICamera and the gesture recognizers read the same touches; returns the widget pressed.
        /// </summary>
        static GameObject Touch(Vector2 from, Vector2? to, TextWriter output)
        {
            // Each touch lasts at least three frames: down, held or moved, up. pressed is read
            // right after the down frame, which gives what the finger went down on.
            SetTouch(from, TouchPhase.Began);
            Boot.Frame();
            GameObject pressed = UICamera.hoveredObject;
            Vector2 pos = from;
            if (to.HasValue)
            {
                // With 10 steps, drag 0 0 100 0 moves through x = 10, 20 … 100, one frame each.
                const int steps = 10;
                for (int i = 1; i <= steps; i++)
                {
                    Vector2 next = Vector2.Lerp(from, to.Value, (float)i / steps);
                    SetTouch(next, TouchPhase.Moved);
                    pos = next;
                    Boot.Frame();
                }
            }
            else
            {
                SetTouch(pos, TouchPhase.Stationary);
                Boot.Frame();
            }
            SetTouch(pos, TouchPhase.Ended);
            Boot.Frame();
            // Cleared after the Ended frame so later frames see no finger at all.
            Input.touches = null;
            if (output != null && pressed != null) output.WriteLine("touched " + PathOf(pressed.transform));
            return pressed;
        }

        static void SetTouch(Vector2 pos, TouchPhase phase)
        {
            // There is always exactly one finger, with id 0.
            Input.touches = new[] { new Touch { fingerId = 0, position = pos, phase = phase } };
        }

        // the device's file picker (opened by the game) answers with a file, or is cancelled
        static void Choose(string file, TextWriter output)
        {
            // The file is checked relative to the current directory and passed on as a full path.
            // A false answer from AndroidDevice.Choose is reported as no picker being open.
            if (file != null && !File.Exists(file)) output.WriteLine("no file " + file);
            else if (!AndroidDevice.Choose(file == null ? null : Path.GetFullPath(file))) output.WriteLine("no file picker is open");
        }

        // ---- typing

        // touches the input so it is selected, as a finger would, and tells when it is not
        static UIInput Select(string path, TextWriter output)
        {
            GameObject go = Find(path, output);
            if (go == null) return null;
            UIInput input = go.GetComponent<UIInput>();
            if (input == null) { output.WriteLine(path + " is not an input"); return null; }
            // An input that already has the keyboard is not touched again.
            if (UIInput.selection == input) return input;
            if (!TouchWidget(go, UICamera.GetScreenPoint(go), output)) return null;
            // The touch landed on the input, but the input still did not take the keyboard.
            if (UIInput.selection != input) { output.WriteLine(path + " did not take the keyboard"); return null; }
            return input;
        }

        // keys arrive through Input.inputString for one frame: backspaces to clear, then the text
        static void Type(string path, string text, TextWriter output)
        {
            UIInput input = Select(path, output);
            if (input == null) return;
            // One backspace for each character of the current value, then the new text, all in one
            // frame. For a value "abc" and text "xy", the keys are "\b\b\bxy".
            Keys(new string('\b', input.value.Length) + text);
        }

        static void Submit(string path, TextWriter output)
        {
            if (Select(path, output) != null) Keys("\n");
        }

        static void Keys(string keys)
        {
            // The keys are visible for exactly one frame and then cleared, so they are not read
            // twice.
            Input.inputString = keys;
            Boot.Frame();
            Input.inputString = "";
        }

        // ---- sliders

        static void Slide(string path, float value, TextWriter output)
        {
            GameObject go = Find(path, output);
            if (go == null) return;
            UIProgressBar slider = go.GetComponent<UIProgressBar>();
            // The bar used is the background widget, else the foreground, else the object's own
            // UIWidget. Without a UIProgressBar there is no bar, and the object is reported as not
            // a slider.
            UIWidget bar = slider == null ? null : slider.backgroundWidget != null ? slider.backgroundWidget : slider.foregroundWidget != null ? slider.foregroundWidget : go.GetComponent<UIWidget>();
            if (bar == null) { output.WriteLine(path + " is not a slider"); return; }
            // Values outside 0..1 touch the ends of the bar.
            value = Mathf.Clamp01(value);
            // NGUI local corners: [0] is bottom-left and [2] is top-right.
            Vector3[] c = bar.localCorners;
            // Reversed directions flip the value. For example, a bar from x -100 to 100 at 0.25
            // gives x = -50 left to right and 50 right to left.
            float x = Mathf.Lerp(c[0].x, c[2].x, slider.fillDirection == UIProgressBar.FillDirection.RightToLeft ? 1f - value : value);
            float y = Mathf.Lerp(c[0].y, c[2].y, slider.fillDirection == UIProgressBar.FillDirection.TopToBottom ? 1f - value : value);
            bool vertical = slider.fillDirection == UIProgressBar.FillDirection.BottomToTop || slider.fillDirection == UIProgressBar.FillDirection.TopToBottom;
            // The point sits on the bar's middle line across its fill direction, at the value's
            // place along it.
            Vector3 local = vertical ? new Vector3((c[0].x + c[2].x) * 0.5f, y) : new Vector3(x, (c[0].y + c[2].y) * 0.5f);
            // The point goes from the bar's local space to world space, then to screen pixels
            // through the UI camera.
            Vector3 screen = Boot.UICameraObject.WorldToScreenPoint(bar.transform.TransformPoint(local));
            // A touch that lands elsewhere is printed, and the command still goes on.
            TouchWidget(go, new Vector2(screen.x, screen.y), output);
        }

        // ---- show

        static void Show(TextWriter output)
        {
            Transform root = Boot.UIRootObject.transform;
            foreach (Transform w in root)
            {
                // Only active direct children of UI Root that carry a UIBehavior are listed as
                // windows.
                if (!w.gameObject.activeInHierarchy || w.GetComponent<UIBehavior>() == null) continue;
                output.WriteLine("[window] " + w.name);
                ShowWidgets(w, w, output);
            }
            // A non-null ChooserType means the game has a file picker open.
            if (AndroidDevice.ChooserType != null) output.WriteLine("[file picker] choose a file: " + AndroidDevice.ChooserType);
            var level = new List<Transform>();
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
                if (t.parent == null && t.gameObject.hideFlags == HideFlags.None && !Boot.SceneObjects.Contains(t.gameObject) && Visible(t)) level.Add(t);
            if (level.Count == 0) return;
            output.WriteLine("[level]");
            foreach (Transform t in level) ShowObject(t, 1, output);
        }

        static void ShowWidgets(Transform t, Transform window, TextWriter output, bool inButton = false)
        {
            foreach (Transform c in t)
            {
                // An inactive child is skipped together with everything under it.
                if (!c.gameObject.activeInHierarchy) continue;
                string path = PathOf(c, window);
                UIInput input = c.GetComponent<UIInput>();
                UIToggle toggle = c.GetComponent<UIToggle>();
                UIProgressBar bar = c.GetComponent<UIProgressBar>();
                UILabel label = c.GetComponent<UILabel>();
                // Each widget gives at most one line, and the first kind that matches wins: input,
                // toggle, bar, button, then label. A UISlider prints as slider, and any other
                // progress bar prints as bar.
                if (input != null) output.WriteLine("  input  " + path + " = \"" + input.value + "\"");
                else if (toggle != null) output.WriteLine("  toggle " + path + Caption(c) + " = " + (toggle.value ? "on" : "off"));
                else if (bar != null) output.WriteLine((bar is UISlider ? "  slider " : "  bar    ") + path + " = " + bar.value.ToString("0.00", CultureInfo.InvariantCulture));
                else if (IsButton(c)) output.WriteLine("  button " + path + Caption(c));
                // a button's labels are its caption
                else if (label != null && label.enabled && label.alpha > 0f && !inButton)
                {
                    string text = Text(label);
                    if (text.Length > 0) output.WriteLine("  label  " + path + ": " + text);
                }
                // an input's label shows its value, which is already listed
                if (input == null) ShowWidgets(c, window, output, inButton || IsButton(c));
            }
        }

        /// <summary>
        /// An enabled collider alone is enough to count as a button.
        /// </summary>
        static bool IsButton(Transform t) => t.GetComponent<UIButton>() != null || t.GetComponent<UIEventTrigger>() != null || HasCollider(t);

        // a root a person could see: it has children, or something drawn or touched
        static bool Visible(Transform t) => t.childCount > 0 || t.GetComponent<Renderer>() != null || t.GetComponent<Collider>() != null;

        static bool HasCollider(Transform t)
        {
            Collider col = t.GetComponent<Collider>();
            return col != null && col.enabled;
        }

        // the text on a button's own labels
        static string Caption(Transform t)
        {
            UILabel label = t.GetComponentInChildren<UILabel>();
            string text = label != null ? Text(label) : "";
            return text.Length > 0 ? " \"" + text + "\"" : "";
        }

        /// <summary>
        /// NGUI markup symbols are stripped, and line breaks become " / " to keep each widget on
        /// one line.
        /// </summary>
        static string Text(UILabel label) => NGUIText.StripSymbols(label.processedText).Replace("\n", " / ");

        // a level object, its screen point when the main camera sees it, and its children; more than 8 children of
        // one kind (same name but for numbers at the end, e.g. "Floor 3,-2") make one line with a few on-screen examples
        static void ShowObject(Transform t, int depth, TextWriter output)
        {
            string where = ScreenPoint(t);
            output.WriteLine(new string(' ', depth * 2) + t.name + (where != null ? " at " + where : ""));
            // depth starts at 1, so roots and two levels below them are listed, and deeper
            // children are not.
            if (depth >= 3) return;
            var kinds = new List<List<Transform>>();
            foreach (Transform c in t)
            {
                if (!c.gameObject.activeInHierarchy) continue;
                string kind = Kind(c.name);
                // Children are grouped by Kind in the order their kinds first appear.
                List<Transform> same = kinds.FirstOrDefault(k => Kind(k[0].name) == kind);
                if (same == null) kinds.Add(same = new List<Transform>());
                same.Add(c);
            }
            foreach (List<Transform> same in kinds)
            {
                if (same.Count <= 8) { foreach (Transform c in same) ShowObject(c, depth + 1, output); continue; }
                var seen = same.Where(c => ScreenPoint(c) != null).ToList();
                // Up to four evenly spaced examples are picked from the on-screen ones. With 10
                // seen, i * 10 / 4 gives indices 0, 2, 5 and 7.
                var examples = Enumerable.Range(0, Math.Min(4, seen.Count)).Select(i => seen[i * seen.Count / Math.Min(4, seen.Count)]);
                output.WriteLine(new string(' ', depth * 2 + 2) + Kind(same[0].name) + " x" + same.Count
                    + (seen.Count > 0 ? ", e.g. " + string.Join(", ", examples.Select(c => "\"" + c.name + "\" at " + ScreenPoint(c))) : ""));
            }
        }

        /// <summary>
        /// Trailing whitespace, digits, commas, dots and dashes are cut, so "Floor 3,-2" and "Floor
        /// 12" are both "Floor".
        /// </summary>
        static string Kind(string name) => Regex.Replace(name, @"[\s\d,.\-]+$", "");

        // where a level object with a collider is on the screen, if it is
        static string ScreenPoint(Transform t)
        {
            Camera cam = Camera.main;
            if (cam == null || !HasCollider(t)) return null;
            Vector3 p = cam.WorldToScreenPoint(t.GetComponent<Collider>().bounds.center);
            // z > 0 keeps points in front of the camera, and the x/y checks keep points inside the
            // screen. Anything else gives null.
            return p.z > 0 && p.x >= 0 && p.y >= 0 && p.x <= Screen.width && p.y <= Screen.height ? Point(new Vector2(p.x, p.y)) : null;
        }

        /// <summary>
        /// Pixels are rounded to whole numbers.
        /// </summary>
        static string Point(Vector2 p) => "(" + Mathf.RoundToInt(p.x) + ", " + Mathf.RoundToInt(p.y) + ")";

        static string PathOf(Transform t, Transform under = null)
        {
            // With under given, the path starts at that transform, for example
            // "Window/Panel/Label". Without it, the path starts just below UI Root.
            under = under != null ? under.parent : Boot.UIRootObject.transform;
            var parts = new List<string>();
            for (; t != null && t != under; t = t.parent) parts.Insert(0, t.name);
            return string.Join("/", parts);
        }
    }
}
