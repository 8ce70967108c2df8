// The start: a console program that plays the engine's (the host's) part for the game's scripts. It registers
// the scenes, loads scene 0, runs frames at a fixed step and reads the host's input from standard input, one
// event a line (see README.md). It holds no game logic.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Interactions;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new Host(args.Length > 0 ? args[0] : null);
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
                host.Run(line);
            host.Quit();
            return 0;
        }
    }

    public class Host
    {
        public const float Step = 1f / 60f;

        public Host(string dataPath = null)
        {
            Engine.Reset();
            if (dataPath != null)
                Application.persistentDataPath = dataPath;
            Scenes.Register();
            SceneManager.LoadScene(0);
            Frames(1);
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count && !Engine.QuitRequested; i++)
                Engine.Frame(Step);
        }

        public void Wait(float seconds)
        {
            Frames((int)Math.Ceiling(seconds / Step));
        }

        public void Quit()
        {
            if (!Engine.QuitRequested)
                Application.Quit();
        }

        /// <summary>Runs one input line, then a frame.</summary>
        public void Run(string line)
        {
            string[] words = line.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0].ToLowerInvariant())
            {
                case "":
                case "#":
                    return;
                case "click":
                    Click(rest);
                    break;
                case "press":
                case "hold":
                case "release":
                    Input(words[0].ToLowerInvariant(), rest);
                    break;
                case "call":
                    Call(rest);
                    break;
                case "set":
                    SetValue(rest);
                    break;
                case "clip":
                    Clip(rest);
                    break;
                case "enter":
                case "stay":
                case "exit":
                    Contact(words[0], rest);
                    break;
                case "show":
                    Show(rest);
                    return;
                case "wait":
                    Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                    return;
                case "quit":
                    Quit();
                    return;
                default:
                    Debug.Log("Unknown command: " + line);
                    return;
            }
            Frames(1);
        }

        public static GameObject Find(string name)
        {
            GameObject found = GameObject.Find(name);
            if (found == null)
                Debug.Log("No active object named " + name);
            return found;
        }

        /// <summary>click NAME: a user's click on an active, enabled and interactable button.</summary>
        public void Click(string name)
        {
            Button button = Find(name)?.GetComponent<Button>();
            if (button != null && button.enabled && button.interactable)
                button.onClick.Invoke();
        }

        /// <summary>show: the active scene's name, then what the screen holds: each active UI element under an enabled
        /// Canvas, in hierarchy order, with its path. show NAME: where the named object stands and whether it is active.</summary>
        public void Show(string name)
        {
            Transform[] all = UnityEngine.Object.FindObjectsOfType<Transform>(true);
            if (name != "")
            {
                Transform found = all.FirstOrDefault(t => t.name == name);
                Console.WriteLine(found == null ? "No object named " + name : name + ": position " + found.position + ", rotation "
                    + found.eulerAngles + ", " + (found.gameObject.activeInHierarchy ? "active" : "inactive"));
                return;
            }
            Console.WriteLine("Scene " + SceneManager.GetActiveScene().name);
            foreach (Transform root in all.Where(t => t.parent == null))
                ShowUI(root, root.name, false);
        }

        private static void ShowUI(Transform t, string path, bool onCanvas)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            if (!t.gameObject.activeSelf || canvas?.enabled == false)
                return;
            onCanvas |= canvas != null;
            string shown = !onCanvas ? null
                : t.GetComponent<TMPro.TMP_Text>() is TMPro.TMP_Text text && text.enabled ? "\"" + text.text + "\""
                : t.GetComponent<Button>() is Button button ? (button.enabled && button.interactable ? "button" : "button (not interactable)")
                : t.GetComponent<Slider>() is Slider slider ? "slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture)
                : t.GetComponent<TMPro.TMP_Dropdown>() is TMPro.TMP_Dropdown dropdown ? "dropdown " + dropdown.value
                : t.GetComponent<TMPro.TMP_InputField>() is TMPro.TMP_InputField field ? "input field \"" + field.text + "\""
                : t.GetComponent<Image>() is Image bar && bar.enabled && bar.fillAmount < 1f ? "bar " + bar.fillAmount.ToString("0.##", CultureInfo.InvariantCulture)
                : null;
            if (shown != null)
                Console.WriteLine(path + ": " + shown);
            for (int i = 0; i < t.childCount; i++)
                ShowUI(t.GetChild(i), path + "/" + t.GetChild(i).name, onCanvas);
        }

        /// <summary>press|hold|release Map/Action [value]: an input action on every asset that has it.</summary>
        public void Input(string kind, string text)
        {
            string path = text, value = null;
            int space = text.LastIndexOf(' ');
            if (space > 0 && (char.IsDigit(text[space + 1]) || text[space + 1] == '-'))
            {
                path = text.Substring(0, space);
                value = text.Substring(space + 1);
            }
            foreach (InputActionAsset asset in Scenes.Assets)
            {
                InputAction action = asset.FindAction(path);
                if (action == null)
                    continue;
                if (kind == "release")
                    action.HostCancel();
                else
                    action.HostPerform(ParseValue(value), kind == "hold" ? new HoldInteraction() : null);
            }
        }

        private static object ParseValue(string value)
        {
            if (value == null)
                return null;
            float[] parts = value.Split(',').Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
            return parts.Length == 2 ? new Vector2(parts[0], parts[1]) : (object)parts[0];
        }

        /// <summary>set NAME VALUE: a user's drag or typing on the named interactable slider, input field or dropdown.</summary>
        public void SetValue(string text)
        {
            string[] parts = text.Split(' ', 2);
            Selectable control = Find(parts[0])?.GetComponent<Selectable>();
            string value = parts.Length > 1 ? parts[1] : "";
            if (control == null || !control.interactable)
                return;
            if (control is Slider slider)
                slider.value = float.Parse(value, CultureInfo.InvariantCulture);
            else if (control is TMPro.TMP_InputField field)
                field.text = value;
            else if (control is TMPro.TMP_Dropdown dropdown)
                dropdown.value = int.Parse(value);
        }

        /// <summary>call NAME Method [arg]: an animation event or a Unity-event call on a named object.</summary>
        public void Call(string text)
        {
            string[] parts = text.Split(' ', 3);
            Find(parts[0])?.SendMessage(parts[1], parts.Length > 2 ? parts[2] : null);
        }

        /// <summary>clip NAME LAYER CLIP: the clip a layer of the named object's Animator is playing now.</summary>
        public void Clip(string text)
        {
            string[] parts = text.Split(' ');
            Find(parts[0])?.GetComponent<Animator>().SetPlayingClip(int.Parse(parts[1]), parts[2]);
        }

        /// <summary>enter|stay|exit A B: a trigger contact between two named objects, delivered to both (enter and stay
        /// only while neither collider is disabled); an entered contact stays (OnTriggerStay each physics step) until exit.</summary>
        public void Contact(string kind, string text)
        {
            string[] parts = text.Split(' ');
            GameObject a = Find(parts[0]), b = Find(parts[1]);
            if (a == null || b == null)
                return;
            if (kind != "exit" && (a.GetComponent<Collider>()?.enabled == false || b.GetComponent<Collider>()?.enabled == false))
                return;
            if (kind == "exit")
                Physics.HostEndContact(a, b);
            string message = "OnTrigger" + char.ToUpper(kind[0]) + kind.Substring(1);
            a.SendMessage(message, b.GetComponent<Collider>());
            b.SendMessage(message, a.GetComponent<Collider>());
            if (kind == "enter")
                Physics.HostBeginContact(a, b);
        }
    }
}
