using System;
using System.Globalization;
using System.Linq;
using MercuryEngine;
using MercuryHost;

namespace TelmeNo.Example
{
    /// <summary>
    /// The game's start: does the engine's part for TelmeNo on the stand-in engine. It loads the
    /// Menu scene, then reads one command a line until the input ends or the game exits:
    ///   (empty)            one idle frame
    ///   wait N             N idle frames
    ///   D 30, D+Space 5    hold these keys (KeyCode names) for N frames, 1 when left out
    ///   click NAME         click the UI button on the entity NAME
    ///   slider NAME VALUE  drag the slider on the entity NAME to VALUE
    /// After each command it prints a status line.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            World world = Scenes.Start();
            world.LoadScene("Menu");
            Status(world);
            string line;
            while (!world.ExitRequested && (line = Console.ReadLine()) != null)
            {
                try { Run(world, line.Trim()); }
                catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is InvalidOperationException || ex is IndexOutOfRangeException)
                {
                    Console.WriteLine("? " + ex.Message);
                    continue;
                }
                Status(world);
            }
            Console.WriteLine(world.ExitRequested ? "The game exited." : "End of input.");
            return 0;
        }

        private static void Run(World world, string command)
        {
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                world.Step();
            else if (words[0] == "wait")
                world.Step(int.Parse(words[1]));
            else if (words[0] == "click")
            {
                world.Click(Find(world, string.Join(" ", words.Skip(1))).ID);
                world.Step();
            }
            else if (words[0] == "slider")
            {
                Find(world, words[1]).GetComponent<UISliderComponent>().Value = float.Parse(words[2], CultureInfo.InvariantCulture);
                world.Step();
            }
            else
            {
                KeyCode[] keys = words[0].Split('+').Select(k => Enum.Parse<KeyCode>(k, true)).ToArray();
                world.Keys.UnionWith(keys);
                world.Step(words.Length > 1 ? int.Parse(words[1]) : 1);
                world.Keys.Clear();
            }
        }

        private static Entity Find(World world, string name) =>
            world.Find(name) ?? throw new InvalidOperationException("no entity called " + name);

        private static void Status(World world)
        {
            PlayerController player = PlayerController.Instance;
            string where = "no player";
            if (player != null && player.Exists)
            {
                Vector3 p = player.WorldTranslation;
                Vector2 v = player.GetComponent<Rigidbody2DComponent>()?.Velocity ?? Vector2.Zero;
                where = FormattableString.Invariant($"player ({p.X:0.00}, {p.Y:0.00}) velocity ({v.X:0.00}, {v.Y:0.00}) hp {player.hitPoints}");
            }
            string abilities = string.Join(",", new[] { GameState.HasDoubleJump ? "double jump" : null, GameState.HasWallGrab ? "wall grab" : null,
                GameState.HasBombs ? "bombs" : null }.Where(a => a != null));
            Console.WriteLine($"== frame {world.FrameCount} scene {world.ActiveScene}: {where}; abilities [{abilities}]; " +
                              $"level updates {(LevelController.DoUpdates ? "on" : "off")}");
        }
    }
}
