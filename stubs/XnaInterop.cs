// Stand-in for XNA's phone interop (Microsoft.Xna.Framework.Interop on Windows Phone 7.1): the
// timer that drives XNA drawing on a Silverlight page, and the graphics device that the page
// shares. The handset runs the started timers and hands in its GraphicsDevice.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public class GameTimerEventArgs : EventArgs { }

    public class GameTimer
    {
        /// <summary>The started timers, in the order they were started.</summary>
        internal static readonly List<GameTimer> started = new List<GameTimer>();

        public TimeSpan UpdateInterval { get; set; }

        public event EventHandler<EventArgs> FrameAction;
        public event EventHandler<GameTimerEventArgs> Update;
        public event EventHandler<GameTimerEventArgs> Draw;

        public void Start()
        {
            if (!started.Contains(this))
            {
                started.Add(this);
            }
        }

        public void Stop()
        {
            started.Remove(this);
        }

        /// <summary>One frame: FrameAction, then Update, then Draw of each timer still started.</summary>
        internal static void RunFrame()
        {
            var args = new GameTimerEventArgs();
            Raise(timer => timer.FrameAction?.Invoke(timer, EventArgs.Empty));
            Raise(timer => timer.Update?.Invoke(timer, args));
            Raise(timer => timer.Draw?.Invoke(timer, args));
        }

        private static void Raise(Action<GameTimer> raise)
        {
            foreach (GameTimer timer in started.ToArray())
            {
                if (started.Contains(timer))
                {
                    raise(timer);
                }
            }
        }
    }

    public class SharedGraphicsDeviceManager : IGraphicsDeviceService
    {
        /// <summary>The handset's device.</summary>
        internal static GraphicsDevice device;

        public SharedGraphicsDeviceManager()
        {
            Current = this;
        }

        public static SharedGraphicsDeviceManager Current { get; private set; }
        public GraphicsDevice GraphicsDevice => device;

        public event EventHandler<EventArgs> DeviceCreated { add { } remove { } }
        public event EventHandler<EventArgs> DeviceDisposing { add { } remove { } }
        public event EventHandler<EventArgs> DeviceReset { add { } remove { } }
        public event EventHandler<EventArgs> DeviceResetting { add { } remove { } }
    }
}

namespace Microsoft.Xna.Framework.Graphics
{
    public static class GraphicsDeviceExtensions
    {
        /// <summary>Whether XNA draws the screen instead of the Silverlight page.</summary>
        internal static bool sharing;

        public static void SetSharingMode(this GraphicsDevice device, bool enabled)
        {
            sharing = enabled;
        }
    }
}
