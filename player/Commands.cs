// The player (the start): a person's display and input, as typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Core.Admin;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Player
{
    /// <summary>
    /// A person's display and input: prints the screen and turns typed commands into touches, text,
    /// keys, GPS and compass readings, map taps and time passing.
    /// </summary>
    public sealed class Commands
    {
        public const string Help =
            "commands: screen | click PATH | down PATH | up PATH | type PATH TEXT | key NAME | gps LAT LON | gps off | gps on |" +
            " compass DEGREES | gyro X Y Z | markers | marker N | admin | wait SECONDS | quit";

        private readonly Queue<Action> _input = new Queue<Action>();
        private int _framesToWait;

        public bool Waiting => _framesToWait > 0 || _input.Count > 0;

        /// <summary>Runs one frame of the game; the typed touches and readings reach it in that frame.</summary>
        public void Frame()
        {
            PlayerLoop.RunFrame(() =>
            {
                while (_input.Count > 0)
                    Run(_input.Dequeue());
            });
            if (_framesToWait > 0)
                _framesToWait--;
        }

        public void Execute(string line)
        {
            var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            var rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "screen": Console.Write(Screen()); break;
                case "markers": Console.Write(Markers()); break;
                case "wait": Run(() => _framesToWait = Math.Max(1, (int)Math.Ceiling(Number(rest) / PlayerLoop.FrameStep))); break;
                case "quit": Application.Quit(); break;
                case "click": _input.Enqueue(() => Click(rest)); break;
                case "down": _input.Enqueue(() => Find<Selectable>(rest).OnPointerDown(new PointerEventData(EventSystem.current))); break;
                case "up": _input.Enqueue(() => Find<Selectable>(rest).OnPointerUp(new PointerEventData(EventSystem.current))); break;
                case "type": _input.Enqueue(() => Type(rest)); break;
                case "key": _input.Enqueue(() => Input.PressKey(rest)); break;
                case "gps": _input.Enqueue(() => Gps(rest)); break;
                case "compass": _input.Enqueue(() => Input.compass.SetHeading(Number(rest))); break;
                case "gyro":
                    _input.Enqueue(() =>
                    {
                        var angles = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Number).ToArray();
                        Input.gyro.SetAttitude(Quaternion.Euler(angles[0], angles[1], angles[2]));
                    });
                    break;
                case "marker": _input.Enqueue(() => OnlineMaps.instance.markers[int.Parse(rest)].Click()); break;
                case "admin": _input.Enqueue(OpenAdminPanel); break;
                default: Console.WriteLine(Help); break;
            }
        }

        /// <summary>A typing mistake (a wrong path or number) is told, not thrown.</summary>
        private static void Run(Action command)
        {
            try
            {
                command();
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("! " + e.Message);
            }
        }

        /// <summary>
        /// Every active UI object with its path, its text and whether it is a button (a disabled
        /// button is marked so).
        /// </summary>
        public string Screen()
        {
            var screen = new StringBuilder();
            foreach (var (gameObject, path) in ActiveObjects())
            {
                var line = new StringBuilder();
                var selectable = gameObject.GetComponent<Selectable>();
                if (selectable is Button)
                    line.Append(selectable.interactable && selectable.enabled ? " [button]" : " [button, disabled]");
                else if (selectable is Toggle toggle)
                    line.Append(toggle.isOn ? " [toggle, on]" : " [toggle, off]");
                else if (selectable is Slider slider)
                    line.Append(" [slider ").Append(slider.value.ToString(CultureInfo.InvariantCulture)).Append(']');
                var input = gameObject.GetComponent<TMP_InputField>();
                if (input != null)
                    line.Append(" [input] \"").Append(input.text).Append('"');
                else if (gameObject.GetComponent<TMP_Text>() is TMP_Text tmpText && !string.IsNullOrEmpty(tmpText.text))
                    line.Append(" \"").Append(tmpText.text).Append('"');
                else if (gameObject.GetComponent<Text>() is Text text && !string.IsNullOrEmpty(text.text))
                    line.Append(" \"").Append(text.text).Append('"');
                if (line.Length > 0)
                    screen.Append(path).Append(line).AppendLine();
            }
            return screen.ToString();
        }

        private static string Markers()
        {
            var list = new StringBuilder();
            var markers = OnlineMaps.instance.markers;
            for (var i = 0; i < markers.Length; i++)
                list.AppendLine($"{i}: {markers[i].texture.name} at {markers[i].position.y.ToString(CultureInfo.InvariantCulture)}, {markers[i].position.x.ToString(CultureInfo.InvariantCulture)}");
            return list.ToString();
        }

        private void Click(string path)
        {
            var selectable = Find<Selectable>(path);
            if (selectable is Toggle toggle)
            {
                // Toggles on one parent are the scene's tab group: the others go off.
                var parent = toggle.transform.parent;
                for (var i = 0; parent != null && i < parent.childCount; i++)
                    if (parent.GetChild(i).GetComponent<Toggle>() is Toggle other && other != toggle)
                        other.isOn = false;
                toggle.isOn = true;
            }
            else if (selectable is Button button)
            {
                // As Unity's EventSystem does, a handler's exception is logged and the game goes on.
                try { button.OnPointerClick(new PointerEventData(EventSystem.current)); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        private void Type(string pathAndText)
        {
            var words = pathAndText.Split(' ', 2);
            var field = Find<TMP_InputField>(words[0]);
            var text = words.Length > 1 ? words[1] : "";
            field.text = text;
            field.onEndEdit.Invoke(text);
        }

        private static void Gps(string arguments)
        {
            if (arguments == "off" || arguments == "on")
            {
                Input.location.SetDevice(arguments == "on");
                return;
            }
            var numbers = arguments.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Number).ToArray();
            Input.location.SetDevice(true);
            Input.location.SetPosition(numbers[0], numbers[1]);
        }

        /// <summary>
        /// Opens the admin panel as AdminPanelButton.OpenAdminPanel does: the panel prefab instantiated, then
        /// injected by the scene's container (the button, which only a debug build keeps, is in no scene here).
        /// </summary>
        private static void OpenAdminPanel()
        {
            var panel = UnityEngine.Object.Instantiate(Resources.Load<AdminPanelUserInterface>("Scenes/AdminPanelUserInterface"));
            var scene = UnityEngine.Object.FindObjectOfType<SceneContext>();
            (scene != null ? scene.Container : ProjectContext.Instance.Container).InjectGameObject(panel.gameObject);
        }

        private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        /// <summary>
        /// The active object whose path is the given one or ends with it (whole names; "(Clone)"
        /// may be left out); "PATH#N" picks the N-th (from 1) of several in screen order.
        /// </summary>
        private static T Find<T>(string path) where T : Component
        {
            // "PATH#N": the N-th (from 1) of several objects at that path, in screen order (list rows).
            var hash = path.LastIndexOf('#');
            var nth = hash > 0 && int.TryParse(path.Substring(hash + 1), out var n) ? n : 0;
            var wanted = Plain(nth > 0 ? path.Substring(0, hash) : path);
            var found = ActiveObjects()
                .Where(o => o.gameObject.GetComponent<T>() != null)
                .Where(o => Plain(o.path) == wanted || Plain(o.path).EndsWith("/" + wanted))
                .ToList();
            if (found.Count == 0)
                throw new ArgumentException($"no active {typeof(T).Name} at {path}");
            if (nth > 0)
                return nth <= found.Count ? found[nth - 1].gameObject.GetComponent<T>() : throw new ArgumentException($"{path}: only {found.Count} found");
            if (found.Count > 1)
                throw new ArgumentException($"{path} names {found.Count} objects: {string.Join(", ", found.Select(o => o.path))}");
            return found[0].gameObject.GetComponent<T>();
        }

        private static string Plain(string path) => path.Replace("(Clone)", "");

        private static IEnumerable<(GameObject gameObject, string path)> ActiveObjects()
        {
            var pending = new Stack<(GameObject, string)>();
            foreach (var root in PlayerLoop.RootObjects.Reverse())
                pending.Push((root, root.name));
            while (pending.Count > 0)
            {
                var (gameObject, path) = pending.Pop();
                if (!gameObject.activeInHierarchy)
                    continue;
                yield return (gameObject, path);
                for (var i = gameObject.transform.childCount - 1; i >= 0; i--)
                {
                    var child = gameObject.transform.GetChild(i).gameObject;
                    pending.Push((child, path + "/" + child.name));
                }
            }
        }
    }
}
