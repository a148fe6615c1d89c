// Stand-in for the Unity player's input and screen: typed commands (click, type, wait, show, quit) and a text view
// of the active hierarchy.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Player
    {
        // Reads commands until quit or the end of input.
        public static void RunCommands(TextReader input, TextWriter output)
        {
            string line;
            while (!quit && (line = input.ReadLine()) != null)
            {
                if (!Execute(line, output)) break;
                output.Flush();
            }
        }

        // Runs one command line; false once the player has quit.
        public static bool Execute(string commandLine, TextWriter output)
        {
            string line = commandLine.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return !quit;
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp);
            string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            try
            {
                Run(cmd, rest, output);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return !quit;
        }

        static void Run(string cmd, string rest, TextWriter output)
        {
            switch (cmd)
            {
                case "click":
                    GameObject go = Target(rest, output);
                    if (go == null) break;
                    // Unlike Unity's input modules, which send the click only when the release
                    // lands on the object that took the press, this sends down, up and click in
                    // turn whatever answers each one, using a PointerEventData on which this code
                    // sets no position, button or raycast.
                    var data = new PointerEventData(EventSystem.current);
                    Raise(go, data, ExecuteEvents.pointerDownHandler);
                    Raise(go, data, ExecuteEvents.pointerUpHandler);
                    if (!Raise(go, data, ExecuteEvents.pointerClickHandler)) output.WriteLine("error: nothing to click at " + rest);
                    RunUntilIdle();
                    break;
                case "type":
                    int split = rest.IndexOf(' ');
                    string path = split < 0 ? rest : rest.Substring(0, split);
                    string text = split < 0 ? "" : rest.Substring(split + 1);
                    GameObject target = Target(path, output);
                    if (target == null) break;
                    InputField field = target.GetComponent<InputField>();
                    // A slider is dragged to the typed number.
                    Slider slider = target.GetComponent<Slider>();
                    if (slider != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                    {
                        slider.value = value;
                        RunUntilIdle();
                        break;
                    }
                    if (field == null)
                    {
                        output.WriteLine("error: no InputField or Slider at " + path);
                        break;
                    }
                    field.text = text;
                    field.onValueChanged.Invoke(field.text);
                    field.onEndEdit.Invoke(field.text);
                    RunUntilIdle();
                    break;
                case "wait":
                    if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Wait(seconds);
                    else output.WriteLine("error: wait <seconds>");
                    break;
                case "show":
                    Show(output);
                    break;
                case "quit":
                    quit = true;
                    break;
                default:
                    output.WriteLine("error: unknown command " + cmd + " (click <path>, type <path> <text>, wait <seconds>, show, quit)");
                    break;
            }
        }

        static GameObject Target(string path, TextWriter output)
        {
            GameObject go = path.Length > 0 ? Find(path) : null;
            if (go == null) output.WriteLine("error: no active object at " + path);
            return go;
        }

        // As GameObject.Find, but a part "name[n]" after the first is the n-th (from 0) active child of that name: the
        // path up to the first such part is found by GameObject.Find, the rest child by child.
        static GameObject Find(string path)
        {
            int cut = path.IndexOf('[') < 0 ? -1 : path.LastIndexOf('/', path.IndexOf('['));
            if (cut < 0) return GameObject.Find(path);
            GameObject go = GameObject.Find(path.Substring(0, cut));
            foreach (string part in path.Substring(cut + 1).Split('/'))
            {
                if (go == null) break;
                Match m = Regex.Match(part, @"^(.*)\[(\d+)\]$");
                string name = m.Success ? m.Groups[1].Value : part;
                int n = m.Success ? int.Parse(m.Groups[2].Value) : 0;
                go = go.transform.Cast<Transform>().Select(t => t.gameObject).Where(c => c && c.name == name && c.activeInHierarchy).ElementAtOrDefault(n);
            }
            return go;
        }

        // As an input module does: the event goes to the nearest object up the hierarchy that handles it.
        static bool Raise<T>(GameObject go, PointerEventData data, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (ExecuteEvents.Execute(t.gameObject, data, handler)) return true;
            }
            return false;
        }

        // The screen: every loaded scene's active objects, indented by depth, with texts, input fields and buttons.
        public static void Show(TextWriter output)
        {
            foreach (SceneData scene in Engine.Scenes.Where(s => s.roots.Count > 0))
            {
                output.WriteLine("[scene " + scene.name + "]");
                foreach (GameObject root in scene.roots.ToArray()) Show(root, 0, output);
            }
        }

        static void Show(GameObject go, int depth, TextWriter output)
        {
            if (go == null || !go.activeSelf) return;
            string line = new string(' ', depth * 2) + go.name;
            foreach (Component c in go.components)
            {
                if (c is Behaviour b && !b.enabled) continue;
                if (c is Button) line += " [button]";
                else if (c is InputField f) line += " [input \"" + Escape(f.text) + "\"]";
                else if (c is Slider s) line += " [slider " + s.value.ToString(CultureInfo.InvariantCulture) + "]";
                else if (c is Text t && go.GetComponent<InputField>() == null) line += " \"" + Escape(t.text) + "\"";
            }
            output.WriteLine(line);
            foreach (Transform child in go.transform) Show(child.gameObject, depth + 1, output);
        }

        static string Escape(string s) => (s ?? "").Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\"", "\\\"");
    }
}
