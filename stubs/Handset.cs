// Stand-in for the Windows Phone handset: a 480x800 MonoGame window that hosts the app. It
// launches the app on its first page, runs the started GameTimers every frame, turns the mouse
// into the touchscreen and Escape into the Back key, and raises the lifecycle events. Silverlight
// pages can't be drawn here, so it prints the visible text of the shown page instead, and a line
// typed on standard input that is a visible button's content taps that button.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Microsoft.Phone
{
    public class Handset : Game
    {
        // MonoGame's DesktopGL build feeds no touches of its own, so they go in through
        // TouchPanel's internal AddEvent(id, state, position).
        private static readonly MethodInfo addTouch = typeof(TouchPanel).GetMethod("AddEvent",
            BindingFlags.NonPublic | BindingFlags.Static, new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) });

        // MonoGame's Mouse reads SDL's global state, which stays still on X11 while a button is
        // held; SDL's window state follows the drag.
        [DllImport("libSDL2-2.0.so.0")]
        private static extern uint SDL_GetMouseState(out int x, out int y);

        private readonly ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
        private Application app;
        private readonly string firstPage;
        private bool fingerDown, escapeDown, deactivated, closed;
        private Vector2 finger;

        public Handset(Application app, string firstPage)
        {
            this.app = app;
            this.firstPage = firstPage;
            new GraphicsDeviceManager(this) { PreferredBackBufferWidth = 480, PreferredBackBufferHeight = 800 };
            IsMouseVisible = true;
            Window.Title = "Handset";
        }

        private PhoneApplicationFrame Frame => PhoneApplicationFrame.created;

        protected override void Initialize()
        {
            base.Initialize();
            SharedGraphicsDeviceManager.device = GraphicsDevice;
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) typed.Enqueue(line.Trim());
            }) { IsBackground = true }.Start();
            Launch(app, firstPage);
        }

        /// <summary>Launches an app, as the phone does from its tile: Launching, then its first page.</summary>
        public void Launch(Application app, string firstPage)
        {
            this.app = app;
            closed = false;
            PhoneApplicationService.Current.RaiseLaunching();
            Frame.Navigated += (sender, e) => PrintPage();
            Frame.Navigate(new Uri(firstPage, UriKind.Relative));
        }

        protected override void Update(GameTime gameTime)
        {
            Guard(() =>
            {
                bool down = (SDL_GetMouseState(out int x, out int y) & 1) != 0;
                var at = new Vector2(x, y);
                if (down != fingerDown || (down && at != finger))
                {
                    Touch(down ? (fingerDown ? TouchLocationState.Moved : TouchLocationState.Pressed) : TouchLocationState.Released, at);
                }
                fingerDown = down;
                finger = at;

                bool escape = Keyboard.GetState().IsKeyDown(Keys.Escape);
                if (escape && !escapeDown) Back();
                escapeDown = escape;

                while (typed.TryDequeue(out string line))
                {
                    if (!Tap(line)) Console.WriteLine("No visible button \"" + line + "\".");
                }
            });
            RunFrame();
        }

        /// <summary>One frame of the app: its started timers, with the screen cleared when XNA doesn't own it.</summary>
        public void RunFrame()
        {
            Guard(() =>
            {
                if (!GraphicsDeviceExtensions.sharing) GraphicsDevice.Clear(Color.Black);
                GameTimer.RunFrame();
            });
        }

        /// <summary>An exception thrown in a frame ends the app unless an UnhandledException handler sets Handled.</summary>
        private void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                if (app.RaiseUnhandledException(exception)) return;
                Console.WriteLine(exception);
                closed = true;
                Exit();
            }
        }

        public void Touch(TouchLocationState state, Vector2 position)
        {
            addTouch.Invoke(null, new object[] { 1, state, position });
        }

        /// <summary>Raises Click of the visible button with this content on the shown page.</summary>
        public bool Tap(string content)
        {
            PhoneApplicationPage page = Frame.Content;
            Button button = Shown(page).OfType<Button>().FirstOrDefault(b => Equals(b.Content, content));
            button?.RaiseClick();
            if (button != null && Frame.Content == page) PrintPage();
            return button != null;
        }

        /// <summary>The Back key: the page may cancel it; else the frame goes back, even when the page navigated, and on the first page the app closes.</summary>
        public void Back()
        {
            var args = new CancelEventArgs();
            Frame.Content.OnBackKeyPress(args);
            if (args.Cancel) return;
            if (Frame.CanGoBack) Frame.GoBack();
            else Close();
        }

        public void Close()
        {
            RaiseClosing();
            Exit();
        }

        private void RaiseClosing()
        {
            if (!closed) PhoneApplicationService.Current.RaiseClosing();
            closed = true;
        }

        /// <summary>Switching to another app leaves the shown page, and coming back enters it again.</summary>
        public void Deactivate()
        {
            deactivated = true;
            Frame.Content.OnNavigatedFrom(new NavigationEventArgs(null, new Uri("app://external/")));
            PhoneApplicationService.Current.RaiseDeactivated();
        }

        public void Activate()
        {
            deactivated = false;
            PhoneApplicationService.Current.RaiseActivated();
            Frame.Content.OnNavigatedTo(new NavigationEventArgs(Frame.Content, Frame.CurrentSource));
        }

        protected override void OnDeactivated(object sender, EventArgs args)
        {
            base.OnDeactivated(sender, args);
            Deactivate();
        }

        protected override void OnActivated(object sender, EventArgs args)
        {
            base.OnActivated(sender, args);
            if (deactivated) Activate();
        }

        /// <summary>Closing the window closes the app as Back on the first page does.</summary>
        protected override void EndRun()
        {
            RaiseClosing();
            base.EndRun();
        }

        /// <summary>The elements of a page that are not Collapsed, themselves or through a parent.</summary>
        private static IEnumerable<UIElement> Shown(UIElement element)
        {
            if (element == null || element.Visibility == Visibility.Collapsed) yield break;
            yield return element;
            IEnumerable<UIElement> children = element is Panel panel ? panel.Children
                : element is PhoneApplicationPage page ? new[] { page.Content } : Enumerable.Empty<UIElement>();
            foreach (UIElement shown in children.SelectMany(Shown)) yield return shown;
        }

        private void PrintPage()
        {
            Console.WriteLine("--- " + Frame.CurrentSource);
            foreach (UIElement element in Shown(Frame.Content))
            {
                if (element is TextBlock text && text.Text != "") Console.WriteLine(text.Text);
                if (element is ListBox list) foreach (object item in list.Items) Console.WriteLine(item);
                if (element is Button button) Console.WriteLine("[" + button.Content + "]");
            }
        }
    }
}
