// Stand-in for Silverlight's System.Windows on Windows Phone 7.1: only the types and members that
// src/ and its XAML use. Pages are not drawn here; the handset prints their visible text.
using System.Collections.Generic;
using System.Windows.Media;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public enum MessageBoxResult { None, OK }

    public static class MessageBox
    {
        /// <summary>The handset has no dialogs: the text is printed and OK is the answer.</summary>
        public static MessageBoxResult Show(string messageBoxText)
        {
            Console.WriteLine(messageBoxText);
            return MessageBoxResult.OK;
        }
    }

    public class RoutedEventArgs : EventArgs { }

    public class UIElement
    {
        public Visibility Visibility { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        /// <summary>The x:Name scope of a loaded XAML file, kept on its root.</summary>
        internal readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public object FindName(string name)
        {
            names.TryGetValue(name, out object found);
            return found;
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class Settings
    {
        /// <summary>
        /// Only stored in this stub; on the phone, true shows the frame rate counters over the app.
        /// </summary>
        public bool EnableFrameRateCounter { get; set; }
    }

    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Application
    {
        public Application()
        {
            // A new app is a new process on the phone: no timer of an earlier app runs on.
            Microsoft.Xna.Framework.GameTimer.started.Clear();
            Current = this;
            // The phone puts its theme resources here: a dark theme with a blue accent.
            Resources["PhoneAccentBrush"] = new SolidColorBrush(Color.FromArgb(255, 27, 161, 226));
            Resources["PhoneDarkThemeVisibility"] = Visibility.Visible;
            Resources["PhoneLightThemeVisibility"] = Visibility.Collapsed;
        }

        public static Application Current { get; private set; }
        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();
        /// <summary>
        /// A plain list in this stub, which starts none of its items, while the phone starts each
        /// item that is an IApplicationService.
        /// </summary>
        public List<object> ApplicationLifetimeObjects { get; } = new List<object>();
        public UIElement RootVisual { get; set; }
        public SilverlightHost Host { get; } = new SilverlightHost();

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>Returns whether a handler set Handled.</summary>
        internal bool RaiseUnhandledException(Exception exception)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(exception, false);
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }
    }
}

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
        public Brush Background { get; set; }
    }

    public class Grid : Panel { }

    public class StackPanel : Panel { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
        public Brush Foreground { get; set; }
    }

    public class Control : FrameworkElement
    {
        public Brush Foreground { get; set; }
        public Brush BorderBrush { get; set; }
    }

    public class Button : Control
    {
        public object Content { get; set; }
        public event EventHandler<RoutedEventArgs> Click;

        internal void RaiseClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class ListBox : Control
    {
        public List<object> Items { get; } = new List<object>();
    }
}

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public static class Colors
    {
        public static Color Black => Color.FromArgb(255, 0, 0, 0);
        public static Color White => Color.FromArgb(255, 255, 255, 255);
    }

    public class Brush { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object content, Uri uri)
        {
            Content = content;
            Uri = uri;
        }

        public object Content { get; }
        public Uri Uri { get; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Uri uri, Exception exception)
        {
            Uri = uri;
            Exception = exception;
        }

        public Uri Uri { get; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    /// <summary>
    /// This stub offers only CurrentSource and Navigate, both passed to the frame, while the
    /// phone's NavigationService also goes back and forward.
    /// </summary>
    public class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public Uri CurrentSource => frame.CurrentSource;

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }
    }
}
