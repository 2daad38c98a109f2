/*
 * A background thread feeds stdin lines into a queue. Before each frame the main loop drains that
 * queue, unless a frames command is still counting down, and maps each first word to a Headless
 * call. It then runs one Headless.Frame and sleeps out the rest of 1/60 s. End of input turns into
 * quit, which returns 0 from Main.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using Custode.Network;
using UnityEngine;

namespace Custode.Example
{
    /// <summary>
    /// Plays the engine's part: builds the scene, runs the boots, then runs frames about 60 times a second until
    /// "quit". The screen and the input devices are text: commands come on stdin, the screen goes to stdout.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// This text is printed at start and after an unknown command, so keep it in step with the
        /// switch cases.
        /// </summary>
        const string Help = "comandi: frames N | key K | hold K | release K | click TESTO | click #N | type TESTO | point TESTO"
            + " | mouse DX DY | scroll Y | slide N VALORE | screen | quit";

        public static int Main(string[] args)
        {
            // The first argument, if given, is the server address passed to Scene.Build. Without
            // it, NetworkManager keeps its own address.
            Scene.Build(args.Length > 0 ? args[0] : null);
            Headless.Boot(typeof(NetworkManager).Assembly);
            Console.WriteLine(Help);

            var commands = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) commands.Add(line);
                // End of stdin queues quit, so piped commands run and then the program exits.
                // IsBackground lets the process end while ReadLine still blocks.
                commands.Add("quit");
            }) { IsBackground = true }.Start();

            int waitFrames = 0;
            while (true)
            {
                var started = DateTime.UtcNow;
                // Commands are taken only while waitFrames is 0. After "frames 3", the next three
                // frames run with no input, and then reading resumes.
                while (waitFrames == 0 && commands.TryTake(out var line))
                {
                    // The line is split once, so "click Nuova partita" gives the command click and
                    // the argument "Nuova partita".
                    var parts = line.Trim().Split(' ', 2);
                    var arg = parts.Length > 1 ? parts[1].Trim() : "";
                    switch (parts[0])
                    {
                        case "": break;
                        case "quit": return 0;
                        case "frames": waitFrames = int.TryParse(arg, out var n) && n > 0 ? n : 1; break;
                        case "key": Headless.Press(arg); break;
                        case "hold": Headless.Hold(arg); break;
                        case "release": Headless.Release(arg); break;
                        case "type": Headless.Type(arg); break;
                        case "screen": Console.WriteLine(Headless.ScreenText); break;
                        case "point": if (!Headless.Point(arg)) Console.WriteLine("nessun testo: " + arg); break;
                        case "mouse": Headless.MoveMouse(Number(arg, 0), Number(arg, 1)); break;
                        case "scroll": Headless.Scroll(Number(arg, 0)); break;
                        case "slide":
                            if (!Headless.Slide((int)Number(arg, 0), Number(arg, 1))) Console.WriteLine("nessun cursore: " + arg);
                            break;
                        case "click":
                            // "#N" clicks by index. "#x", whose rest is not a number, is clicked
                            // as text.
                            bool found = arg.StartsWith("#") && int.TryParse(arg.Substring(1), out var index)
                                ? Headless.ClickIndex(index) : Headless.Click(arg);
                            if (!found) Console.WriteLine("nessun bottone: " + arg);
                            break;
                        default: Console.WriteLine("comando sconosciuto: " + parts[0] + "\n" + Help); break;
                    }
                }
                Headless.Frame();
                if (waitFrames > 0) waitFrames--;
                // A frame that takes 20 ms leaves no time, so the sleep is skipped and the lost
                // time is never made up.
                var left = TimeSpan.FromSeconds(1.0 / 60) - (DateTime.UtcNow - started);
                if (left > TimeSpan.Zero) Thread.Sleep(left);
            }
        }

        /// <summary>The i-th number of a command's argument, or 0.</summary>
        static float Number(string arg, int i)
        {
            // Missing or unreadable words give 0. Invariant culture makes "0.5" read the same on
            // any locale, so "mouse 10" moves by 10 and 0.
            var words = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return i < words.Length && float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0f;
        }
    }
}
