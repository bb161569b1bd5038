// Stand-in for Microsoft.Phone (Windows Phone 7.1): pages, the frame that navigates between them
// and the application service with its lifecycle events. Only what src/ and its XAML use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
        public UIElement Content { get; set; }
        public NavigationService NavigationService { get; internal set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e) { }
        protected internal virtual void OnBackKeyPress(CancelEventArgs e) { }
    }

    public class PhoneApplicationFrame : UIElement
    {
        /// <summary>The app's frame; on the phone the frame an app creates is the one the handset shows.</summary>
        internal static PhoneApplicationFrame created;

        /// <summary>The pages navigated away from, with their addresses, for going back.</summary>
        private readonly Stack<(PhoneApplicationPage page, Uri source)> backStack = new Stack<(PhoneApplicationPage, Uri)>();
        private readonly NavigationService navigationService;

        public PhoneApplicationFrame()
        {
            navigationService = new NavigationService(this);
            created = this;
        }

        public PhoneApplicationPage Content { get; private set; }
        public Uri CurrentSource { get; private set; }
        public bool CanGoBack => backStack.Count > 0;

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        /// <summary>"/Name.xaml" makes a new instance of the app's page class Name.</summary>
        public bool Navigate(Uri source)
        {
            // A query string is not stripped in this stub, so "/Page.xaml?id=1" looks for a type
            // named "Page?id=1" and fails, while the phone hands the query to the page.
            string name = source.OriginalString.TrimStart('/').Replace(".xaml", "");
            Type pageType = Application.Current.GetType().Assembly.GetTypes()
                .FirstOrDefault(t => t.Name == name && typeof(PhoneApplicationPage).IsAssignableFrom(t));
            if (pageType == null)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs(source, new ArgumentException("No page " + source)));
                return false;
            }
            var page = (PhoneApplicationPage)Activator.CreateInstance(pageType);
            if (Content != null)
            {
                backStack.Push((Content, CurrentSource));
            }
            // This stub navigates at once and raises Navigated before Navigate returns, where the
            // phone's frame navigates asynchronously.
            Show(page, source);
            return true;
        }

        public void GoBack()
        {
            var (page, source) = backStack.Pop();
            Show(page, source);
        }

        private void Show(PhoneApplicationPage page, Uri source)
        {
            var args = new NavigationEventArgs(page, source);
            Content?.OnNavigatedFrom(args);
            Content = page;
            CurrentSource = source;
            page.NavigationService = navigationService;
            page.OnNavigatedTo(args);
            Navigated?.Invoke(this, args);
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }
    public class ActivatedEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        /// <summary>
        /// Only stored in this stub; on the phone, Disabled keeps the screen from locking while the
        /// user is idle.
        /// </summary>
        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        internal void RaiseLaunching() => Launching?.Invoke(this, new LaunchingEventArgs());
        internal void RaiseActivated() => Activated?.Invoke(this, new ActivatedEventArgs());
        internal void RaiseDeactivated() => Deactivated?.Invoke(this, new DeactivatedEventArgs());
        internal void RaiseClosing() => Closing?.Invoke(this, new ClosingEventArgs());
    }
}
