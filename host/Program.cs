/*
 * Drives the game without a player device: it registers the scene filler, loads the title scene,
 * runs the engine briefly and prints the sign-in and ads state, then reads commands from standard
 * input one line at a time until input ends and pauses the app. Run parses each command and hands
 * it to helpers. These find objects by their hierarchy path, send UI pointer and drag events,
 * change input fields, sliders and dropdowns, set input values, or print what is on screen.
 * Pointer and Drag share the dragged set, so a drag stays down until a later release or tap on the
 * same object ends it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ElsaFen.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The start: does the engine's part. Opens the TitleScreen scene, then does what a player's
    /// device does, from commands on standard input, one a line, until the input ends.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Registered before the first LoadScene so the sceneLoaded hook fills TitleScreen as
            // it loads.
            Scenes.Register();
            Console.WriteLine("[host] opening TitleScreen");
            SceneManager.LoadScene("TitleScreen");
            // Runs the engine with 1, as the run command does with its number, so the title
            // scene's components act before the sign-in and ads state below is printed.
            Engine.Run(1f);
            Console.WriteLine("[host] signed in: " + Social.localUser.authenticated + " as " + Social.localUser.userName);
            Console.WriteLine("[host] ads started with publisher id: " + Heyzap.HeyzapAds.PublisherId);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Blank and whitespace-only lines are skipped, so Run always gets at least one
                // word from here.
                if (line.Trim().Length > 0)
                    Run(line);
            }
            Console.WriteLine("[host] the input ends: the app goes to the background");
            Engine.ApplicationPause(true);
            return 0;
        }

        /// <summary>
        /// Runs one command: run, tap, hold, release, drag, type, set, key, axis, tilt, mouse, screen, where.
        /// </summary>
        public static void Run(string line)
        {
            Console.WriteLine("> " + line);
            // Splits into at most three pieces: the command, its first argument, and everything
            // after that kept whole, so "type Name hello world" sets the text to "hello world".
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string arg = words.Length > 1 ? words[1] : null;
            // Empty rather than null, so tap with no index and key with no direction still work:
            // an empty nth means the first match, and anything but "down" releases the key.
            string rest = words.Length > 2 ? words[2] : "";
            try
            {
                // Any exception from a missing object, a bad number or a missing component lands
                // in the catch below, so one bad line prints a failure and the input loop goes on.
                switch (words[0])
                {
                    case "run": Engine.Run(Number(arg)); break;
                    case "tap": Pointer(Find(arg, true, rest), true, true); break;
                    case "hold": Pointer(Find(arg, true), true, false); break;
                    case "release": Pointer(Find(arg, true), false, true); break;
                    case "drag": Drag(Find(arg, true), Vector(rest)); break;
                    case "type": Find(arg, true).GetComponent<InputField>().text = rest; break;
                    case "set": Set(Find(arg, true), rest); break;
                    // Key names are matched without regard to case, e.g. "key space down".
                    case "key": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true), rest == "down"); break;
                    case "axis": Input.SetAxis(arg, Number(rest)); break;
                    // tilt and mouse join the two argument pieces again so Vector sees every
                    // number; mouse with only X Y gets z 0.
                    case "tilt": Input.SetAcceleration(Vector(arg + " " + rest)); break;
                    case "mouse": Input.SetMousePosition(Vector(arg + " " + rest)); break;
                    case "screen": Screen(); break;
                    // where also finds inactive objects, unlike the commands that act as a player.
                    case "where": Where(Find(arg, false)); break;
                    default: Console.WriteLine("[host] commands: run S, tap NAME [N], hold/release NAME, drag NAME X Y, type NAME TEXT, set NAME VALUE, key CODE down|up, axis NAME V, tilt X Y Z, mouse X Y, screen, where NAME"); break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("[host] " + words[0] + " failed: " + e.Message);
            }
        }

        static float Number(string s)
        {
            // Invariant culture, so "0.5" parses the same whatever the machine's locale.
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        static Vector3 Vector(string s)
        {
            // Needs at least two numbers, else the index throws; "1 2" gives (1, 2, 0) and "1 2 3"
            // gives (1, 2, 3).
            string[] p = s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return new Vector3(Number(p[0]), Number(p[1]), p.Length > 2 ? Number(p[2]) : 0f);
        }

        /// <summary>
        /// The object of that name, or whose path ends with it; only active ones when a player
        /// acts on it. nth picks one of several alike (rows of a list), counting from 1.
        /// </summary>
        public static GameObject Find(string name, bool activeOnly, string nth = "")
        {
            // nth counts from 1, so "3" skips two matches; a non-numeric nth throws and Run
            // reports it.
            int skip = nth.Length > 0 ? int.Parse(nth) - 1 : 0;
            foreach (Transform t in AllTransforms())
            {
                // The added slashes make the match fall on whole names: "Button" matches
                // "Canvas/Panel/Button" but not "Canvas/Panel/MyButton", and "Panel/Button"
                // matches as well. skip is decremented only after the first two tests pass, so
                // only matches count toward nth.
                if ((!activeOnly || t.gameObject.activeInHierarchy) && ("/" + PathOf(t)).EndsWith("/" + name) && skip-- == 0)
                    return t.gameObject;
            }
            throw new Exception("no " + (activeOnly ? "active " : "") + "object '" + name + "'");
        }

        /// <summary>
        /// Yields in a fixed order, scene by scene, each root's whole hierarchy with inactive
        /// children included, then objects FindObjectsOfType adds beyond those; nth counts in this
        /// order.
        /// </summary>
        static IEnumerable<Transform> AllTransforms()
        {
            // Keeps an object reached both ways from being yielded twice.
            HashSet<Transform> all = new HashSet<Transform>();
            for (int i = 0; i < SceneManager.sceneCount; i++)
                foreach (GameObject root in SceneManager.GetSceneAt(i).GetRootGameObjects())
                    foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
                        if (all.Add(t))
                            yield return t;
            // Catches active objects that are not under any loaded scene's roots, such as those
            // kept across scene loads.
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
                if (all.Add(t))
                    yield return t;
        }

        static string PathOf(Transform t)
        {
            // Joins names from the root down, e.g. "Canvas/Panel/Button", with no leading slash.
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        /// <summary>
        /// A finger down and up on the object: the pointer handlers of its components (Button,
        /// Toggle, ProButton, EventTrigger), or OnMouseDown for an object of the 3D world.
        /// </summary>
        static void Pointer(GameObject go, bool down, bool up)
        {
            // One event object is passed to every handler of this gesture.
            PointerEventData data = new PointerEventData(EventSystem.current);
            bool handled = false;
            if (down)
                handled |= ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
            if (up)
                handled |= ExecuteEvents.Execute(go, data, ExecuteEvents.pointerUpHandler);
            // Remove both checks and closes a drag begun by Drag, so end-drag goes only to an
            // object that Drag still holds down.
            if (up && dragged.Remove(go))
                handled |= ExecuteEvents.Execute(go, data, ExecuteEvents.endDragHandler);
            // A click needs both halves, so tap clicks while hold and release alone do not.
            if (down && up)
                handled |= ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
            // Only a press that no UI handler took is treated as touching a 3D world object; no
            // receiver is required, so an object with neither does nothing.
            if (!handled && down)
                go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Objects with an open drag: Drag adds one on its first call, and a release or tap through
        /// Pointer removes it.
        /// </summary>
        static readonly HashSet<GameObject> dragged = new HashSet<GameObject>();

        /// <summary>
        /// A finger on a ScrollRect (a stick) that drags its content to X Y (0..1 each, as
        /// normalizedPosition; an axis the ScrollRect doesn't scroll stays put) and stays down
        /// until release.
        /// </summary>
        static void Drag(GameObject go, Vector3 to)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            // Only the first drag of a gesture sends down and begin-drag; later drags before the
            // release just move the content.
            if (dragged.Add(go))
            {
                ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
                ExecuteEvents.Execute(go, data, ExecuteEvents.beginDragHandler);
            }
            ScrollRect stick = go.GetComponent<ScrollRect>();
            // Keeping the current value on the axis the ScrollRect doesn't scroll: a vertical-only
            // stick at (0.5, 0.2) dragged to 1 1 becomes (0.5, 1).
            Vector2 at = stick.normalizedPosition;
            stick.normalizedPosition = new Vector2(stick.horizontal ? to.x : at.x, stick.vertical ? to.y : at.y);
            // Sent after the position is set, so drag handlers read the new position.
            ExecuteEvents.Execute(go, data, ExecuteEvents.dragHandler);
        }

        /// <summary>
        /// A player's choice: a Dropdown's option of that text, or a Slider's value; each raises its
        /// onValueChanged.
        /// </summary>
        static void Set(GameObject go, string value)
        {
            Dropdown dropdown = go.GetComponent<Dropdown>();
            // An object without a Dropdown is taken as a Slider; with neither, the missing
            // component throws and Run reports it.
            if (dropdown == null)
            {
                go.GetComponent<Slider>().value = Number(value);
                return;
            }
            // The text must match exactly, case included; the first such option is chosen.
            int index = dropdown.options.FindIndex(option => option.text == value);
            if (index < 0)
                throw new Exception("no option '" + value + "' in " + string.Join(", ", dropdown.options.ConvertAll(option => option.text)));
            dropdown.value = index;
        }

        static void Screen()
        {
            Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
            Console.WriteLine("panel: " + (PanelSwitcher.currentPanel ? PanelSwitcher.currentPanel.panelType.ToString() : "none"));
            foreach (Transform t in AllTransforms())
            {
                // Only objects active in the hierarchy are listed; an object with several of these
                // components gets one line for each.
                if (!t.gameObject.activeInHierarchy)
                    continue;
                Text text = t.GetComponent<Text>();
                if (text && text.enabled)
                    Console.WriteLine("  " + PathOf(t) + ": \"" + text.text + "\"");
                Image image = t.GetComponent<Image>();
                // Only filled images print, with their fillAmount; "0.###" prints 0.5 as "0.5" and
                // 0.12345 as "0.123".
                if (image && image.enabled && image.type == Image.Type.Filled)
                    Console.WriteLine("  " + PathOf(t) + ": fill " + image.fillAmount.ToString("0.###", CultureInfo.InvariantCulture));
                Selectable selectable = t.GetComponent<Selectable>();
                // Sliders appear in angle brackets with their value, buttons and toggles in square
                // brackets, so the form of a line tells which command fits that object.
                if (selectable is Slider && selectable.enabled)
                    Console.WriteLine("  <" + PathOf(t) + "> " + ((Slider)selectable).value.ToString("0.###", CultureInfo.InvariantCulture));
                if ((selectable is Button || selectable is Toggle) && selectable.enabled)
                    Console.WriteLine("  [" + PathOf(t) + "]" + (selectable is Toggle ? (((Toggle)selectable).isOn ? " on" : " off") : "")
                        + (selectable.IsInteractable() ? "" : " (not interactable)"));
            }
        }

        static void Where(GameObject go)
        {
            // Works on inactive objects too, as where calls Find with activeOnly false.
            Console.WriteLine("  " + PathOf(go.transform) + ": position " + go.transform.position + " rotation " + go.transform.eulerAngles + (go.activeInHierarchy ? " active" : " inactive"));
            Image image = go.GetComponent<Image>();
            if (image)
                Console.WriteLine("  image: sprite " + (image.sprite ? image.sprite.name : "none") + ", colour " + image.color);
            Renderer renderer = go.GetComponent<Renderer>();
            if (renderer)
                foreach (Material material in renderer.sharedMaterials)
                {
                    Console.WriteLine("  material " + material.name + ":");
                    foreach (string property in material.GetPropertyNames(MaterialPropertyType.Texture))
                        Console.WriteLine("    " + property + ": " + (material.GetTexture(property) ? material.GetTexture(property).name : "none"));
                    foreach (string property in material.GetPropertyNames(MaterialPropertyType.Vector))
                        Console.WriteLine("    " + property + ": " + material.GetColor(property));
                }
        }
    }
}
