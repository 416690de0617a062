// Plain stand-in for the Unity engine's screen, speakers and mouse, not a Unity API: it shows the scene as text,
// lists the sounds heard and lets a person click the visible buttons by their labels.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        public const double FrameLength = 1.0 / 30;
        internal static readonly List<string> heard = new List<string>();
        internal static double unplayed;

        /// <summary>
        /// Plays in a terminal: game time follows the clock, each line of input is a command, and the screen is
        /// shown after it; end of input quits.
        /// </summary>
        public static void Run(TextReader input, TextWriter output)
        {
            Engine.RunFrame((float)FrameLength);
            output.Write(Screen());
            var clock = System.Diagnostics.Stopwatch.StartNew();
            for (var line = input.ReadLine(); line != null; line = input.ReadLine())
            {
                Wait(clock.Elapsed.TotalSeconds);
                clock.Restart();
                if (!Do(line.Trim()))
                    output.WriteLine($"Unknown command '{line.Trim()}': type a visible button's label ({string.Join(", ", Buttons().Select(Label))}), space or wait N.");
                output.Write(Screen());
            }
        }

        /// <summary>
        /// Clicks the visible button with that label, presses the space key or waits N seconds; then runs one
        /// frame. False for anything else.
        /// </summary>
        public static bool Do(string command)
        {
            var button = Buttons().FirstOrDefault(b => string.Equals(Label(b), command, StringComparison.OrdinalIgnoreCase));
            if (button != null)
                button.onClick.Invoke();
            else if (command == "space")
                Input.keysDown.Add("space");
            else if (command.StartsWith("wait ") && double.TryParse(command.Substring(5), NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                Wait(seconds);
            else
                return false;
            Engine.RunFrame((float)FrameLength);
            return true;
        }

        /// <summary>
        /// Runs the frames for that many seconds of game time; what is less than a frame is kept for the next call.
        /// </summary>
        public static void Wait(double seconds)
        {
            unplayed += seconds;
            for (; unplayed >= FrameLength - 1e-9; unplayed -= FrameLength)
                Engine.RunFrame((float)FrameLength);
        }

        /// <summary>
        /// What is visible in the scene as text: every active text, slider and tinted image, each active sprite
        /// renderer under its object, the visible buttons' labels and the sounds heard since the last screen.
        /// </summary>
        public static string Screen()
        {
            var screen = new StringBuilder(FormattableString.Invariant($"---- {Engine.now:0.00}s ----\n"));
            var visible = Engine.scene.Where(g => g.activeInHierarchy).ToList();
            foreach (var gameObject in visible)
            {
                if (gameObject.GetComponent<Text>() is Text text && !string.IsNullOrEmpty(text.text) && gameObject.transform.parent?.GetComponent<Button>() == null)
                    screen.AppendLine(text.text);
                if (gameObject.GetComponent<Slider>() is Slider slider)
                    screen.AppendLine(FormattableString.Invariant($"{gameObject.name}: {slider.value:0.00}"));
                if (gameObject.GetComponent<Image>() is Image image && image.color.a >= 0.01f)
                    screen.AppendLine((image.color.r > image.color.g ? "red" : "green") + " tint");
            }
            foreach (var group in visible.Where(g => g.GetComponent<SpriteRenderer>() != null).GroupBy(Root))
                screen.AppendLine(group.Key.name + ": " + string.Join(", ", group.Select(Describe)));
            screen.AppendLine("Buttons: " + string.Join(" ", Buttons().Select(b => "[" + Label(b) + "]")));
            if (heard.Count > 0)
                screen.AppendLine("Heard: " + string.Join(", ", heard));
            heard.Clear();
            return screen.ToString();
        }

        private static IEnumerable<Button> Buttons() =>
            Engine.scene.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Button>()).Where(b => b != null);

        private static string Label(Button button) =>
            button.transform.children.Select(child => child.GetComponent<Text>()).FirstOrDefault(t => t != null)?.text;

        private static GameObject Root(GameObject gameObject) =>
            gameObject.transform.parent == null ? gameObject : Root(gameObject.transform.parent.gameObject);

        private static string Describe(GameObject gameObject)
        {
            var renderer = gameObject.GetComponent<SpriteRenderer>();
            var color = renderer.color;
            return gameObject.name
                + (color.Equals(Color.white) ? "" : FormattableString.Invariant($" ({color.r:0.00}, {color.g:0.00}, {color.b:0.00})"))
                + (renderer.sprite == null ? "" : " [" + renderer.sprite.name + "]");
        }
    }
}
