// The player's commands: what a phone's user and operating system do to the game. Only `wait`, `key`,
// `swipe`, `touch` and `gui` (one frame, for OnGUI) run frames; the others act between frames.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace Player
{
    public static class Commands
    {
        public static void Run(string line)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string rest = line.Substring(words[0].Length).Trim();
            switch (words[0].ToLowerInvariant())
            {
                case "wait":
                    float seconds;
                    if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Wait(seconds);
                    else Console.WriteLine("usage: wait SECONDS");
                    break;
                case "click": Click(rest); break;
                case "press": Press(words); break;
                case "key": Key(rest); break;
                case "swipe": Swipe(rest); break;
                case "screen": PrintScreen(); break;
                case "background": Engine.SendApplicationPause(true); break;
                case "foreground": Engine.SendApplicationPause(false); break;
                case "quit": Application.Quit(); break;
                // Developer's tools: not a phone user's actions.
                case "scene": Application.LoadLevel(rest); break;
                case "gui": GUI.QueueClick(rest); Engine.Step(); break;
                case "touch": Touch(words); break;
                case "testsector": ActionScene.TestSector = rest.Length > 0 ? rest : null; break;
                case "testsquad": ActionScene.TestSquad(rest); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }

        /// <summary>
        /// Runs frames for that many seconds of game time, no faster than a phone would: the game's
        /// server replies and other outside work come in real time.
        /// </summary>
        static void Wait(float seconds)
        {
            DateTime start = DateTime.UtcNow;
            int frames = seconds > 0f ? Math.Max(1, (int)Math.Round(seconds / Time.Step)) : 0;
            for (int i = 0; i < frames && !Engine.QuitRequested; i++)
            {
                Engine.Step();
                double ahead = (i + 1) * Time.Step - (DateTime.UtcNow - start).TotalSeconds;
                if (ahead > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
        }

        static GameObject FindActive(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null) Console.WriteLine("no active object named '" + name + "'");
            return go;
        }

        /// <summary>OnClick to the object as NGUI's camera sends it, and the onClick lists of components that do not take OnClick themselves.</summary>
        static void Click(string name)
        {
            GameObject go = FindActive(name);
            if (go == null) return;
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            foreach (Component c in go.GetComponents(typeof(Component)))
            {
                Type t = c.GetType();
                if (t.GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) continue;
                FieldInfo list = t.GetField("onClick", BindingFlags.Instance | BindingFlags.Public);
                if (list == null || !(list.GetValue(c) is IEnumerable receivers)) continue;
                foreach (object receiver in receivers)
                    receiver?.GetType().GetMethod("Execute", Type.EmptyTypes)?.Invoke(receiver, null);
            }
        }

        static void Press(string[] words)
        {
            string state = words[words.Length - 1].ToLowerInvariant();
            if (words.Length < 3 || (state != "down" && state != "up"))
            {
                Console.WriteLine("usage: press OBJECTNAME down|up");
                return;
            }
            GameObject go = FindActive(string.Join(" ", words, 1, words.Length - 2));
            if (go != null) go.SendMessage("OnPress", state == "down", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>The key goes down for one frame, then up for the next.</summary>
        static void Key(string name)
        {
            KeyCode key;
            if (!Enum.TryParse(name, true, out key))
            {
                Console.WriteLine("unknown key: " + name);
                return;
            }
            Input.SetKey(key, true);
            Engine.Step();
            Input.SetKey(key, false);
            Engine.Step();
        }

        /// <summary>One finger from the middle of the screen: begins, moves 200 px over five frames, ends.</summary>
        static void Swipe(string direction)
        {
            Vector2 dir;
            switch (direction.ToLowerInvariant())
            {
                case "left": dir = new Vector2(-1f, 0f); break;
                case "right": dir = new Vector2(1f, 0f); break;
                case "up": dir = new Vector2(0f, 1f); break;
                case "down": dir = new Vector2(0f, -1f); break;
                default: Console.WriteLine("usage: swipe left|right|up|down"); return;
            }
            const int steps = 5;
            const float distance = 200f;
            Vector2 pos = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
            Vector2 delta = new Vector2(dir.x * distance / steps, dir.y * distance / steps);
            Input.SetTouches(new[] { new Touch(0, pos, Vector2.zero, TouchPhase.Began) });
            Engine.Step();
            for (int i = 0; i < steps && !Engine.QuitRequested; i++)
            {
                pos = new Vector2(pos.x + delta.x, pos.y + delta.y);
                Input.SetTouches(new[] { new Touch(0, pos, delta, TouchPhase.Moved) });
                Engine.Step();
            }
            Input.SetTouches(new[] { new Touch(0, pos, Vector2.zero, TouchPhase.Ended) });
            Engine.Step();
            Input.SetTouches(new Touch[0]);
        }

        /// <summary>
        /// Developer's tool: one finger down at X Y, held still (or moved evenly to X2 Y2) for SECONDS, then
        /// lifted: a tap, a hold or a drag of what lies under it.
        /// </summary>
        static void Touch(string[] words)
        {
            float[] v = new float[words.Length - 1];
            for (int i = 0; i < v.Length; i++)
                if (!float.TryParse(words[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])) v = null;
            if (v == null || (v.Length != 3 && v.Length != 5))
            {
                Console.WriteLine("usage: touch X Y SECONDS [X2 Y2]");
                return;
            }
            Vector2 pos = new Vector2(v[0], v[1]);
            Vector2 end = v.Length == 5 ? new Vector2(v[3], v[4]) : pos;
            int steps = Math.Max(1, (int)Math.Round(v[2] / Time.Step));
            Vector2 delta = new Vector2((end.x - pos.x) / steps, (end.y - pos.y) / steps);
            TouchPhase phase = v.Length == 5 ? TouchPhase.Moved : TouchPhase.Stationary;
            Input.SetTouches(new[] { new Touch(0, pos, Vector2.zero, TouchPhase.Began) });
            Engine.Step();
            for (int i = 0; i < steps && !Engine.QuitRequested; i++)
            {
                pos = new Vector2(pos.x + delta.x, pos.y + delta.y);
                Input.SetTouches(new[] { new Touch(0, pos, delta, phase) });
                Engine.Step();
            }
            Input.SetTouches(new[] { new Touch(0, pos, Vector2.zero, TouchPhase.Ended) });
            Engine.Step();
            Input.SetTouches(new Touch[0]);
        }

        /// <summary>The loaded scene, then the text of every active label (any component with a public string `text`), the textures shown and the sounds playing.</summary>
        static void PrintScreen()
        {
            Console.WriteLine("scene " + Application.loadedLevel + " \"" + Application.loadedLevelName + "\"");
            foreach (GameObject go in Engine.AllGameObjects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.GetComponents(typeof(Component)))
                {
                    if (c is Behaviour && !((Behaviour)c).enabled) continue;
                    if (c is AudioSource && ((AudioSource)c).isPlaying) Console.WriteLine("  " + go.name + ": [sound " + ((AudioSource)c).clip.name + "]");
                    PropertyInfo text = c.GetType().GetProperty("text", BindingFlags.Instance | BindingFlags.Public);
                    if (text != null && text.PropertyType == typeof(string) && text.CanRead)
                        Console.WriteLine("  " + go.name + ": " + text.GetValue(c));
                    foreach (string prop in new[] { "texture", "mainTexture" })
                    {
                        PropertyInfo tex = c.GetType().GetProperty(prop, BindingFlags.Instance | BindingFlags.Public);
                        if (tex == null || !typeof(Texture).IsAssignableFrom(tex.PropertyType) || !tex.CanRead) continue;
                        Texture shown = tex.GetValue(c) as Texture;
                        Console.WriteLine("  " + go.name + ": [texture " + (shown != null ? shown.name : "none") + "]");
                    }
                }
            }
        }
    }
}
