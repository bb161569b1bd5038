/*
 * Sets up the phone application and the XNA support its pages rely on. The constructor registers
 * the crash handler, creates the root frame, starts XNA services and then reads the theme accent
 * brush and dark/light flags into static fields. Launching and Activated read the same theme
 * values again, and pages read these fields. The root frame becomes the visible root only once its
 * first navigation completes. A GameTimer runs XNA's FrameworkDispatcher on every frame.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input.Touch;

namespace LineDrawPuzzle
{
    public partial class App : Application
    {
        /// <summary>
        /// Pages read these static fields in their constructors to colour controls, so they must be
        /// set before any page is built.
        /// </summary>
        public static SolidColorBrush accentBrush;
        public static bool isDarkTheme;
        public static bool isLightTheme;
        public PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            // Registered before any other initialization so that exceptions thrown during startup
            // also reach the handler.
            UnhandledException += new EventHandler<ApplicationUnhandledExceptionEventArgs>(Application_UnhandledException);

            InitializeComponent();
            InitializePhoneApplication();
            InitializeXnaApplication();
            

            // The casts throw if a resource is missing or has another type; dark and light are
            // read as two separate flags.
            accentBrush = (SolidColorBrush)Current.Resources["PhoneAccentBrush"];
            isDarkTheme = Visibility.Visible == (Visibility)Current.Resources["PhoneDarkThemeVisibility"];
            isLightTheme = Visibility.Visible == (Visibility)Current.Resources["PhoneLightThemeVisibility"];

            // Only while debugging: show the frame-rate counter, and turn off idle detection so
            // the screen does not lock during a session.
            if (Debugger.IsAttached)
            {
                Application.Current.Host.Settings.EnableFrameRateCounter = true;
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            accentBrush = (SolidColorBrush)Current.Resources["PhoneAccentBrush"];
            isDarkTheme = Visibility.Visible == (Visibility)Current.Resources["PhoneDarkThemeVisibility"];
            isLightTheme = Visibility.Visible == (Visibility)Current.Resources["PhoneLightThemeVisibility"];
        }

        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            accentBrush = (SolidColorBrush)Current.Resources["PhoneAccentBrush"];
            isDarkTheme = Visibility.Visible == (Visibility)Current.Resources["PhoneDarkThemeVisibility"];
            isLightTheme = Visibility.Visible == (Visibility)Current.Resources["PhoneLightThemeVisibility"];
        }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            
            
        }

        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        /// The handler does not set e.Handled, so after the debugger break the exception carries on
        /// as unhandled.
        /// </summary>
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }


        /// <summary>
        /// Guard flag so a second call cannot create a second frame or attach its handlers twice.
        /// </summary>
        private bool phoneApplicationInitialized = false;
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;
            phoneApplicationInitialized = true;
        }


        /// <summary>
        /// RootVisual is set only after the first page has navigated, so nothing is shown before
        /// then; the handler then detaches itself so this runs once.
        /// </summary>
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
       
        
        #region XNA




        public ContentManager Content { get; private set; }
        public GameTimer FrameworkDispatcherTimer { get; private set; }
        public AppServiceProvider Services { get; private set; }
        


        /// <summary>
        /// Only lifetime objects that implement IGraphicsDeviceService are registered; AddService
        /// throws on a duplicate type, so two such objects would fail here.
        /// </summary>
        private void InitializeXnaApplication()
        {
            
            Services = new AppServiceProvider();

            foreach (var service in ApplicationLifetimeObjects)
            {
                if (service is IGraphicsDeviceService)
                {
                    Services.AddService(typeof(IGraphicsDeviceService), service);
                }
            }

           

            // Content is loaded through these services from the "Content" root folder.
            Content = new ContentManager(Services, "Content");
            FrameworkDispatcherTimer = new GameTimer();
            FrameworkDispatcherTimer.FrameAction += FrameworkDispatcherFrameAction;
            FrameworkDispatcherTimer.Start();
        }
        /// <summary>
        /// XNA audio and media classes depend on FrameworkDispatcher.Update being called regularly;
        /// the timer calls it once per frame.
        /// </summary>
        private void FrameworkDispatcherFrameAction(object sender, EventArgs e)
        {
            FrameworkDispatcher.Update();
        }
        #endregion

    }
}
