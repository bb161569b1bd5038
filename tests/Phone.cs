using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Phone;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LineDrawPuzzle.Tests
{
    /// <summary>
    /// The handset the tests share. MonoGame wants every graphics call on the thread that made the
    /// device, so all handset work runs on one thread of its own.
    /// </summary>
    public static class Phone
    {
        /// <summary>The centres of the symbols on the game page.</summary>
        public static readonly Vector2 Clear = new Vector2(80, 40), AddDot = new Vector2(240, 40), Question = new Vector2(400, 40), Arrow = new Vector2(240, 759);

        /// <summary>The centres of each level's main dots.</summary>
        public static readonly Vector2[][] Levels =
        {
            new[] { new Vector2(225, 292), new Vector2(225, 558) },
            new[] { new Vector2(147, 225), new Vector2(147, 425), new Vector2(344, 325) },
            new[] { new Vector2(147, 225), new Vector2(147, 425), new Vector2(344, 225), new Vector2(344, 425) },
            new[] { new Vector2(125, 145), new Vector2(125, 325), new Vector2(125, 558), new Vector2(344, 145), new Vector2(344, 325), new Vector2(344, 558) },
            new[] { new Vector2(147, 292), new Vector2(165, 575), new Vector2(205, 335), new Vector2(344, 558), new Vector2(125, 655) },
            new[] { new Vector2(265, 175), new Vector2(425, 325), new Vector2(325, 495), new Vector2(405, 725), new Vector2(145, 685), new Vector2(135, 475), new Vector2(105, 305) },
            new[] { new Vector2(265, 175), new Vector2(425, 325), new Vector2(325, 495), new Vector2(385, 625), new Vector2(145, 575), new Vector2(115, 425), new Vector2(105, 305) },
            new[] { new Vector2(147, 225), new Vector2(147, 525), new Vector2(344, 325), new Vector2(344, 625), new Vector2(225, 292) },
            new[] { new Vector2(105, 305), new Vector2(135, 475), new Vector2(344, 325), new Vector2(405, 705), new Vector2(425, 325) },
            new[] { new Vector2(147, 255), new Vector2(147, 465), new Vector2(344, 525), new Vector2(244, 705), new Vector2(425, 255) },
        };

        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private static Handset handset;

        static Phone()
        {
            new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); }) { IsBackground = true }.Start();
        }

        /// <summary>Runs the action on the handset's thread and waits for it.</summary>
        public static void Run(Action<Handset> action)
        {
            Exception error = null;
            using var done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try { action(handset); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            done.Wait();
            if (error != null) ExceptionDispatchInfo.Throw(error);
        }

        /// <summary>A new App launched on its menu, with isolated storage emptied first.</summary>
        public static App Launch()
        {
            App app = null;
            Run(_ =>
            {
                IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
                foreach (string file in store.GetFileNames()) store.DeleteFile(file);
                app = new App();
                if (handset == null)
                {
                    handset = new Handset(app, "/MainPage.xaml");
                    handset.RunOneFrame();
                }
                else handset.Launch(app, "/MainPage.xaml");
            });
            return app;
        }

        /// <summary>Writes a score file as GameOverPage writes it, one value a line.</summary>
        public static void Store(string name, params float[] values)
        {
            using var writer = new StreamWriter(new IsolatedStorageFileStream("GameFiles\\" + name, FileMode.Create, IsolatedStorageFile.GetUserStoreForApplication()));
            foreach (float value in values) writer.WriteLine(value);
        }

        public static string[] Stored(string name)
        {
            using var reader = new StreamReader(new IsolatedStorageFileStream("GameFiles\\" + name, FileMode.Open, IsolatedStorageFile.GetUserStoreForApplication()));
            return reader.ReadToEnd().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>What the action printed, message boxes included.</summary>
        public static string Printed(Action action)
        {
            TextWriter console = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            try { action(); }
            finally { Console.SetOut(console); }
            return printed.ToString();
        }

        /// <summary>A press and release at one point.</summary>
        public static void Tap(this Handset phone, Vector2 at)
        {
            phone.Touch(TouchLocationState.Pressed, at);
            phone.RunFrame();
            phone.Touch(TouchLocationState.Released, at);
            phone.RunFrame();
        }

        /// <summary>Presses at from, moves to to in steps of about 20 px, one frame each, releases there and runs one frame more.</summary>
        public static void Drag(this Handset phone, Vector2 from, Vector2 to)
        {
            phone.Touch(TouchLocationState.Pressed, from);
            phone.RunFrame();
            int steps = (int)Math.Ceiling(Vector2.Distance(from, to) / 20);
            for (int i = 1; i <= steps; i++)
            {
                phone.Touch(TouchLocationState.Moved, Vector2.Lerp(from, to, (float)i / steps));
                phone.RunFrame();
            }
            phone.Touch(TouchLocationState.Released, to);
            phone.RunFrame();
            phone.RunFrame();
        }

        /// <summary>Joins the given dots in a chain, one line from each to the next.</summary>
        public static void Chain(this Handset phone, params Vector2[] dots)
        {
            for (int i = 1; i < dots.Length; i++) phone.Drag(dots[i - 1], dots[i]);
        }

        /// <summary>Plays every level with a chain through its dots; the last arrow opens the game-over page.</summary>
        public static void PlayAllLevels(this Handset phone)
        {
            foreach (Vector2[] dots in Levels)
            {
                phone.Chain(dots);
                phone.Tap(Arrow);
            }
        }

        public static Color Pixel(this Handset phone, Vector2 at)
        {
            var pixel = new Color[1];
            phone.GraphicsDevice.GetBackBufferData(new Rectangle((int)at.X, (int)at.Y, 1, 1), pixel, 0, 1);
            return pixel[0];
        }
    }
}
