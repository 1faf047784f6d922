/*
 * Starts the desktop configuration assistant and keeps it to one running copy per session.
 * OnStartup takes a named mutex; a second copy brings the first copy's window to the front and
 * shuts down, while the first copy goes on to ContinueStartup. ContinueStartup sets the culture,
 * hooks the exception handlers and builds the shared services. It then waits for the background
 * service, settles the operating mode and hands over to ProceedWithStartup. That shows the splash
 * screen, builds the page stack and main window, and configures them in a fixed order. Startup,
 * exit and errors are reported to monitoring along the way.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Threading;
using Common.Logging;
using Evlelix.DiagnosisPlatform;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.CryptoService;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.Serialization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.StartKey;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.VehicleNetworkService;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.XentryToolTip;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.OperatingSystem;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.OperatingSystem.SupportTool;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.DownloadApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Factories;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox.Custom;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Controller;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.BackendServerCheck;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.HttpClient;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.HttpClient.Adapter;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Proxy;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.XentryUpdateService;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.StateMachine;
using SystemWrapper.IO;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist
{
    [ExcludeFromCodeCoverage]
    public partial class App : Application, IDisposable
    {
        /// <summary>
        /// The assembly name is used as the mutex name, as the process name searched by
        /// BringOtherInstanceToFront and in the startup log.
        /// </summary>
        private static readonly Assembly Assembly = typeof(App).Assembly;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(App));
        /// <summary>
        /// The Local\ prefix puts the mutex in the session namespace, so one copy is allowed per
        /// user session rather than per machine.
        /// </summary>
        private static readonly string MutexName = $@"Local\{Assembly.GetName().Name}";

        /// <summary>
        /// The Win32 show command passed to ShowWindowAsync so that a minimized window of the other
        /// copy is restored before it is brought to the foreground.
        /// </summary>
        private const int SwRestore = 9;
        /// <summary>
        /// Passed to DownloadFactory.CreateInstance when the download service for the online update
        /// pages is built.
        /// </summary>
        private readonly string dataDistributionType = "configassist";
        /// <summary>
        /// Starts from the stored setting, but ProceedWithStartup overwrites it with the mode
        /// chosen at startup before any page or window is built.
        /// </summary>
        private ConfigAssistMode applicationMode = Settings.Default.ConfigAssistMode;
        private IConfigAssistServiceHelper configAssistServiceHelper;
        private IDiagnosisApiWrapper diagnosisApiWrapper;
        private bool disposedValue;
        private IMediator<MediatorMessage> mediator;
        private IMessageBoxService messageBoxService;
        /// <summary>
        /// Created as initially owned in OnStartup; the owning copy releases it in Dispose, which
        /// OnExit calls.
        /// </summary>
        private Mutex mutex;
        private INetworkApiWrapper networkApiWrapper;
        private IPlatformApiWrapper platformApiWrapper;
        private ISupportToolHandling supportToolHandling;
        private IUserSettingsService userSettingsService;
        public NavigationService NavigationService { get; set; }
        public IPageController PageController { get; private set; }

        public static async Task LogStartupAndDelay(string logMessage)
        {
            // The awaited one millisecond delay yields to the dispatcher between startup steps, so
            // queued UI work such as the splash screen can render while the window is being built.
            Logger.Debug($" * Starting the ConfigAssist: {logMessage} ...");
            await Task.Delay(1);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated calls harmless: the mutex is released and disposed at most
            // once.
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    Logger.Info("Disposing application.");

                    try
                    {
                        // ReleaseMutex throws ApplicationException when the calling thread does
                        // not own the mutex, for example in a copy that found the mutex already
                        // taken. That case is only logged, and the handle is still disposed in
                        // finally.
                        this.mutex?.ReleaseMutex();
                    }
                    catch (ApplicationException aex)
                    {
                        Logger.Debug("Error releasing mutex. Maybe this instance does not own it.", aex);
                    }
                    finally
                    {
                        this.mutex?.Dispose();
                    }
                }

                this.disposedValue = true;
            }
        }

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SetForegroundWindow(IntPtr hwnd);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool ShowWindowAsync(HandleRef hWnd, int nCmdShow);

        protected override void OnExit(ExitEventArgs e)
        {
            Logger.Info("Closing Application");
            // The quit event is sent before disposal, so it is reported even if releasing the
            // mutex fails.
            SysMonLoggingHelper.SendSysMonLog(new SysMonLogParameters { Function = SysMonFunction.GuiQuit });
            this.Dispose();
            base.OnExit(e);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // This runs before the culture is set in ContinueStartup, so the product title is read
            // from resources in the process's initial culture.
            LogAssemblyData();

            var isNewInstance = false;

            // only one instance of the application is allowed
            try
            {
                // isNewInstance comes back true only when this call created the mutex. Because
                // initiallyOwned is true, this copy then holds it until Dispose releases it.
                this.mutex = new Mutex(true, MutexName, out isNewInstance);
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException || ex is WaitHandleCannotBeOpenedException || ex is ArgumentException)
            {
                Logger.Error("Error while launching application. Failed to check for other instances.", ex);
                this.Shutdown();
            }

            // When creating the mutex threw, isNewInstance is still false, so this branch also
            // runs the else path after the Shutdown call above.
            if (isNewInstance)
            {
                ContinueStartup(e);
            }
            else
            {
                Logger.Info("Another instance of the application is already running. Trying to get it to the front.");

                try
                {
                    // Failures here are only logged. The finally block shuts this copy down in
                    // every case, so two copies never run side by side.
                    this.BringOtherInstanceToFront();
                }
                catch (Exception ex)
                {
                    Logger.Error("Failed getting the other instance to the front.", ex);
                }
                finally
                {
                    Logger.Info("Shutting down.");
                    this.Shutdown();
                }
            }
        }

        private static void SetCulture(CultureInfo cultureInfo)
        {
            // A null culture falls back to the current culture, so the defaults are still set
            // explicitly.
            var current = cultureInfo ?? CultureInfo.CurrentCulture;
            // The default properties cover threads created later. The current thread's own culture
            // must be set separately because it already exists.
            CultureInfo.DefaultThreadCurrentCulture = current;
            CultureInfo.DefaultThreadCurrentUICulture = current;
            Thread.CurrentThread.CurrentCulture = current;
            Thread.CurrentThread.CurrentUICulture = current;
        }

        private void BringOtherInstanceToFront()
        {
            var processName = Assembly.GetName().Name;
            var processes = Process.GetProcessesByName(processName);

            foreach (var process in processes)
            {
                // Other copies are matched by process name only; the process with this copy's own
                // id is skipped.
                if (process.Id != Process.GetCurrentProcess().Id)
                {
                    var handle = process.MainWindowHandle;

                    // MainWindowHandle is zero for a process that has no visible main window yet,
                    // for example a copy still starting up. Such processes are left alone.
                    if (handle != IntPtr.Zero)
                    {
                        var handleRef = new HandleRef(null, handle);
                        ShowWindowAsync(handleRef, SwRestore);
                        SetForegroundWindow(process.MainWindowHandle);
                    }
                }
            }
        }

        private async Task<bool> CheckIfConfigAssistServiceAvailable()
        {
            var messageBoxWindow = new LoadingProcess(Localization.Resources.MessageBox_OpenShell_Waiting);
            this.Dispatcher?.Invoke(messageBoxWindow.Show);

            var pollCount = 0;
            // The result is the number of polling cycles, not a time. For example, a waiting time
            // of 30000 ms and a cycle time of 500 ms give 60 checks, each followed by a 500 ms
            // delay. If the waiting time is shorter than one cycle, the integer division gives 0
            // and the loop never runs.
            var maxPollCount = Settings.Default.OpenShellWaitingTimeInMilliseconds / Settings.Default.OpenShellCycleTimeInMilliseconds;

            while (pollCount < maxPollCount)
            {
                try
                {
                    // Reading Status on a service that is not installed throws
                    // InvalidOperationException. The catch below treats that as a timeout at once
                    // rather than polling.
                    using var configAssistService = new ServiceController("ConfigAssist Service"); //Dependency Service
                    var status = configAssistService.Status;

                    // Breaking out while the counter is still below the maximum is what makes the
                    // method return true.
                    if (status.Equals(ServiceControllerStatus.Running))
                    {
                        Logger.Debug("ConfigAssist Service Started successfully!");
                        this.Dispatcher?.Invoke(messageBoxWindow.Hide);
                        break;
                    }

                    Logger.Debug("Service not started yet...");
                    await Task.Delay(Settings.Default.OpenShellCycleTimeInMilliseconds);
                    pollCount++;
                }
                catch (InvalidOperationException)
                {
                    Logger.Debug("Service not found!");
                    // Setting the counter to the maximum routes a missing service into the same
                    // closing path as a timeout.
                    pollCount = maxPollCount;
                    break;
                }
            }

            // This is reached both after a real timeout and when the service is missing. The
            // closing window stays up for one more full waiting time before false is returned.
            if (maxPollCount == pollCount)
            {
                this.Dispatcher.Invoke(messageBoxWindow.Hide);
                Window messageBoxWindowClosingApp = new ConfigAssistClosingWindow(this.messageBoxService);
                this.Dispatcher.Invoke(messageBoxWindowClosingApp.Show);
                await Task.Delay(Settings.Default.OpenShellWaitingTimeInMilliseconds);
                this.Dispatcher.Invoke(messageBoxWindowClosingApp.Close);

                return false;
            }

            return true;
        }

        private async Task ConfigureMainWindow(MainWindow mainWindow, MainWindowViewModel mainWindowViewModel)
        {
            await LogStartupAndDelay("mainWindow.Configure");
            mainWindow.Configure();
            // The navigation service only exists once the frame is configured. It must be read
            // here, before the state machine below is constructed with it.
            this.NavigationService = mainWindow.mainFrame.NavigationService;

            await LogStartupAndDelay("mainWindowViewModel.Configure");
            mainWindowViewModel.Configure();

            await LogStartupAndDelay("new SetupStateMachine");
            var setupStateMachine = new SetupStateMachine(this.mediator, this.messageBoxService, this.userSettingsService, this.NavigationService, this.PageController, this.applicationMode);
            setupStateMachine.Configure();

            await LogStartupAndDelay("setupStateMachine.Init()");
            setupStateMachine.Init();

            await LogStartupAndDelay("PageController.CreateAllPages()");
            // Pages must exist before the navigation bar icons are added from LinkedPageIdList,
            // and before InitAllPages runs on them.
            await this.PageController.CreateAllPages();

            await LogStartupAndDelay("mainWindow.AddNavigationBarIcons(pageList)");
            mainWindow.AddNavigationBarIcons(this.PageController.LinkedPageIdList);

            await LogStartupAndDelay("PageController.InitAllPages()");
            this.PageController.InitAllPages();

            // In these modes, an unfinished configuration opens a borderless window with the black
            // video pane and plays the video first. A finished configuration shows the window
            // normally.
            if (this.applicationMode.IsXdPadExcludingRecovery())
            {
                if (this.userSettingsService.CurrentData.IsConfigCompleted)
                {
                    await LogStartupAndDelay("mainWindow.Show()");
                    mainWindow.Show();
                }
                else
                {
                    mainWindow.BlackVideoPaneGrid.Visibility = Visibility.Visible;
                    mainWindow.WindowStyle = WindowStyle.None;
                    await LogStartupAndDelay("mainWindow.Show()");
                    mainWindow.Show();
                    this.messageBoxService.ShowVideo();
                }
            }
            else
            {
                await LogStartupAndDelay("mainWindow.Show()");
                mainWindow.Show();
            }
        }

        private void ContinueStartup(StartupEventArgs e)
        {
            LogSysMonGuiStart();

            this.platformApiWrapper = PlatformApiWrapper.Instance;
            // The platform check runs before anything else uses the platform wrapper, and before
            // the culture lookup that depends on it.
            this.platformApiWrapper.CheckCurrentPlatform(this.applicationMode);

            // The culture is set before base.OnStartup and before any window is created, so every
            // localized resource loaded afterwards uses it.
            this.SetCurrentCulture();

            base.OnStartup(e);

            //Hooking up dispatcher handler
            DispatcherUnhandledException += this.OnDispatcherUnhandledException;

            //Hooking up exception events
            AppDomain.CurrentDomain.UnhandledException += this.OnUnhandledException;
            AppDomain.CurrentDomain.FirstChanceException += this.OnFirstChanceException;
            TaskScheduler.UnobservedTaskException += this.OnUnobservedTaskException;

            // These services are created before the mode is settled. They are used by the service
            // check, the mode window and the batch calls, and are later shared with the pages and
            // windows.
            var fileWrapper = new FileWrap();
            var pathWrapper = new PathWrap();
            var directoryWrapper = new DirectoryWrap();
            var xmlValidator = new XmlValidator();
            var osHelper = new OsHelper(pathWrapper, directoryWrapper);
            var configService = new ConfigService(this.applicationMode, Logger, xmlValidator);
            this.supportToolHandling = new SupportToolHandling(configService, osHelper, fileWrapper);
            this.mediator = new Mediator<MediatorMessage>();
            this.userSettingsService = new UserSettingsService(this.applicationMode, xmlValidator);
            var networkRegistryHelper = new NetworkRegistryHelper();
            this.configAssistServiceHelper = new ConfigAssistServiceHelper(this.userSettingsService, this.applicationMode, this.supportToolHandling, configService, networkRegistryHelper);
            this.messageBoxService = new MessageBoxService(this.mediator, this.userSettingsService, this.supportToolHandling);

            // The method is async void and is not awaited. It returns at its first await, so
            // OnStartup finishes while the service wait continues on the dispatcher.
            this.LoadModeAndProceedAsync();
        }

        private async Task CreateInstancesAndWindow()
        {
            try
            {
                await LogStartupAndDelay("userSettingsService.SetApplicationModeOnce");
                // The application mode is stored with the user settings before any page service
                // reads them.
                this.userSettingsService.SetApplicationModeOnce(this.applicationMode);
                await LogStartupAndDelay($"The current application mode is set to '{this.applicationMode}', (mode {(int)this.applicationMode}).");

                this.diagnosisApiWrapper = DiagnosisApiWrapper.Instance;
                this.networkApiWrapper = NetworkApiWrapper.Instance;
                var xmlValidator = new XmlValidator();
                await LogStartupAndDelay("new OnlineUpdateConfigManager");
                var onlineUpdateConfigManager = new OnlineUpdateConfigManager(this.userSettingsService, xmlValidator);
                await LogStartupAndDelay("new BackendServerAvailabilityManager");
                var backendServerManager = new BackendServerAvailabilityManager(this.mediator, this.networkApiWrapper, Settings.Default.BackendServersConfigPath, Settings.Default.BackendServersValidatingSchema, xmlValidator);
                await LogStartupAndDelay("new ConfigService");
                // This is a separate ConfigService instance with its own logger, distinct from the
                // one built in ContinueStartup for the support tool and service helper.
                var configService = new ConfigService(this.applicationMode, LogManager.GetLogger<ConfigService>(), xmlValidator);
                var osHelper = new OsHelper(new PathWrap(), new DirectoryWrap());
                var pathWrapper = new PathWrap();
                var xentryToolTipService = new XentryToolTipService(configService, osHelper, pathWrapper);
                var startKeyUserFeedbackService = new StartKeyUserFeedbackService(xentryToolTipService);
                await LogStartupAndDelay("new InternetConnectionHelper");
                var internetConnectionHelper = new InternetConnectionHelper(this.networkApiWrapper);
                await LogStartupAndDelay("new PageCreationManager");
                var httpClientFactory = new HttpClientFactory();
                var proxyService = new ProxyService(this.networkApiWrapper);
                var httpClientAdapter = new HttpClientAdapter(httpClientFactory, proxyService);
                var httpClientService = new HttpClientService(httpClientAdapter);
                var downloadApiWrapper = new DownloadApiWrapper(DownloadFactory.CreateInstance(this.dataDistributionType));
                var downloadApiService = new DownloadApiService(downloadApiWrapper);
                var xusService = new XusService(httpClientService, downloadApiService);
                var sanitizer = new Sanitizer();
                var cryptoService = new CryptoService();
                var vehicleNetworkService = new VehicleNetworkService(this.networkApiWrapper, sanitizer, cryptoService);
                var interfaceSettingsFactory = new InterfaceSettingsFactory();
                var proxySettingsFactory = new ProxySettingsFactory();
                var httpWebRequestFactory = new HttpWebRequestFactory();
                var xmlSerializationService = new XmlSerializationService();
                var networkRegistryHelper = new NetworkRegistryHelper();
                var fileWrap = new FileWrap();
                var hardwareDetector = new HardwareDetector();
                var networkInterfaceManager = new NetworkInterfaceManager(xmlSerializationService, networkRegistryHelper, fileWrap, xmlValidator, hardwareDetector);
                var vehicleNetworkTestingService = new VehicleNetworkTestingService(httpWebRequestFactory, this.configAssistServiceHelper, networkInterfaceManager, vehicleNetworkService);
                // Every service the pages need is passed in here; the page controller builds the
                // pages through this manager later, in CreateAllPages.
                var pageCreationManager = new PageCreationManager(backendServerManager, this.mediator, this.messageBoxService, this.userSettingsService, internetConnectionHelper, this.configAssistServiceHelper, this.applicationMode, this.diagnosisApiWrapper, this.platformApiWrapper, this.networkApiWrapper, onlineUpdateConfigManager, xusService, startKeyUserFeedbackService, configService, vehicleNetworkService, interfaceSettingsFactory, proxySettingsFactory, vehicleNetworkTestingService, networkInterfaceManager);
                await LogStartupAndDelay("new PageController");
                this.PageController = new PageController(this.userSettingsService, this.messageBoxService, backendServerManager, configService, pageCreationManager);
                await LogStartupAndDelay("new MainWindowViewModel");
                var mainWindowViewModel = new MainWindowViewModel(this.mediator, this.messageBoxService, this.userSettingsService, this.applicationMode, this.supportToolHandling);
                await LogStartupAndDelay("new MainWindow");
                var mainWindow = new MainWindow(mainWindowViewModel, this.mediator, this.messageBoxService, this.userSettingsService, this.PageController, this.applicationMode);

                // Configuration runs inside the same try block, so a SetupException thrown while
                // creating or initializing pages also ends in the error window.
                await this.ConfigureMainWindow(mainWindow, mainWindowViewModel);
            }
            catch (SetupException ex)
            {
                // Only SetupException is handled here. Any other exception leaves this method.
                this.ShowStartupErrorWindow(ex);
            }
        }

        private async void LoadModeAndProceedAsync()
        {
            await this.CheckIfConfigAssistServiceAvailable();

            // For an unknown interface the mode window decides. It receives ProceedWithStartup as
            // its callback and passes it the mode the user picks.
            if (this.applicationMode == ConfigAssistMode.OpenShellWithUnknownVci)
            {
                Window messageBoxWindow = new OpenShellModeWindow(this.ProceedWithStartup, this.messageBoxService, this.configAssistServiceHelper);
                this.Dispatcher?.Invoke(messageBoxWindow.Show);
            }
            else
            {
                // Both of these modes run their batch file with elevated rights before startup
                // continues. Every other mode goes straight on with the current mode.
                switch (this.applicationMode)
                {
                    case ConfigAssistMode.OpenShellWithXdVci:
                        this.configAssistServiceHelper.ExecuteFileWithPrivilegedRightsOnStartup(Settings.Default.ConfigAssistModeXdVciBatch);
                        break;
                    case ConfigAssistMode.OpenShellWithoutVci:
                        this.configAssistServiceHelper.ExecuteFileWithPrivilegedRightsOnStartup(Settings.Default.ConfigAssistModeSimulationBatch);
                        break;
                }

                this.ProceedWithStartup(this.applicationMode);
            }
        }

        private void LogAssemblyData()
        {
            // The recovery mode gets its own product title in the log.
            var productName = this.applicationMode == ConfigAssistMode.XdPadRecovery ? Localization.Resources.Main_Title_Recovery : Localization.Resources.Main_Title;
            Logger.Info(string.Empty);
            Logger.Info("################################################################################");
            Logger.Info($"Starting {productName} {Assembly.GetName().Version} for .NET ({Assembly.ImageRuntimeVersion}) ...");
            var bitfield = Environment.Is64BitProcess ? "64" : "32";
            Logger.Info($"{Assembly.GetName().Name} was started as a {bitfield}bit process by user '{Environment.UserName}' on system '{Environment.MachineName}'.");
            Logger.Info($"The current application mode is '{this.applicationMode}', (mode {(int)this.applicationMode})");
            Logger.Info($"The working directory is '{Environment.CurrentDirectory}'.");
            Logger.Info("################################################################################");
            Logger.Info(string.Empty);
        }

        private void LogSysMonError(SysMonErrorCode errorCode)
        {
            SysMonLoggingHelper.SendSysMonLog(new SysMonLogParameters { Function = SysMonFunction.Error, ErrorCode = errorCode });
        }

        private void LogSysMonGuiStart()
        {
            SysMonLoggingHelper.SendSysMonLog(new SysMonLogParameters { Function = SysMonFunction.GuiStart, ApplicationVersion = Assembly.GetName().Version.ToString() });
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            this.LogSysMonError(SysMonErrorCode.DispatcherError);
            Logger.Fatal($"OnDispatcherUnhandledException: {e.Exception.Message}", e.Exception);

            // Marking the exception handled keeps the application running instead of letting WPF
            // end it.
            e.Handled = true;
        }

        private void OnFirstChanceException(object sender, FirstChanceExceptionEventArgs e)
        {
        }

        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // At the application domain level an unhandled exception cannot be cancelled, so it is
            // only reported and logged.
            this.LogSysMonError(SysMonErrorCode.CriticalError);
            Logger.Fatal("OnUnhandledException", (Exception)e.ExceptionObject);
        }

        private void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            Logger.Trace($"OnUnobservedTaskException: {e.Exception.GetType().Name}", e.Exception);
        }

        private void ProceedWithStartup(ConfigAssistMode newApplicationMode)
        {
            // The chosen mode replaces the stored one before any mode-dependent page or window is
            // created.
            this.applicationMode = newApplicationMode;

            // The splash screen is queued at Render priority. Window creation is queued at
            // ApplicationIdle, which is lower, so the splash screen is drawn first.
            this.Dispatcher.Invoke(() => this.ShowSplashscreenDuringStartup(), DispatcherPriority.Render);
            this.Dispatcher.Invoke(async () =>
            {
                try
                {
                    await this.CreateInstancesAndWindow();
                }
                catch (Exception ex)
                {
                    // Any other exception ends in the same error window as a SetupException; its
                    // OK button shuts the application down.
                    this.LogSysMonError(SysMonErrorCode.CriticalError);
                    this.ShowStartupErrorWindow(new CoreException(Localization.Resources.Common_Error_Critical, Localization.Resources.Common_Error_Critical_Description, ex.Message, ErrorCode.Unknown, ex));
                }
            }, DispatcherPriority.ApplicationIdle);
        }

        private void SetCurrentCulture()
        {
            try
            {
                // If the platform library cannot be loaded or resolved, the culture is not set and
                // the process keeps its initial culture.
                SetCulture(this.platformApiWrapper.GetCultureInfo());
            }
            catch (Exception ex) when (ex is FileNotFoundException || ex is FileLoadException)
            {
                Logger.Error("Loading Current CultureInfo from PlatformApi failed.");
                Logger.Debug("StackTrace:" + Environment.NewLine + ex.StackTrace);
            }
            catch (IOException ex)
            {
                Logger.Error("Platform API could not be resolved.");
                Logger.Debug("StackTrace:" + Environment.NewLine + ex.StackTrace);
            }
        }

        private async Task ShowSplashscreenDuringStartup()
        {
            var splashScreen = new SplashscreenWindow();
            splashScreen.Show();

            // The polling loop is started through the dispatcher, so the splash screen is already
            // shown when it begins.
            await this.Dispatcher.BeginInvoke(() =>
            {
                async void Scheduler()
                {
                    // The loop checks once per second and runs for as long as no active main
                    // window exists. It ends by closing the splash screen once the main window is
                    // active.
                    while (true)
                    {
                        await Task.Delay(1000);

                        // Only a main window that is active counts; one that is created but not
                        // yet shown does not close the splash screen.
                        var mainWindow = Current.Windows.OfType<MainWindow>().SingleOrDefault(x => x.IsActive);
                        if (mainWindow  != null)
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                splashScreen.Close();
                            });

                            break;
                        }
                    }
                }

                Scheduler();
            });
        }

        internal void ShowStartupErrorWindow(SetupException ex)
        {
            Logger.Fatal("An exception occurred during the startup of the application.", ex);

            // The window is built on the dispatcher thread because this can be called from an
            // await continuation.
            this.Dispatcher?.Invoke(() =>
            {
                // The close button is hidden, so the window can only be left through OK, which
                // shuts the application down, or through the support button. The support button is
                // shown and enabled only when the support tool is enabled and executable.
                var model = new MessageBoxModel(this.userSettingsService)
                {
                    Type = MessageBoxType.Error,
                    Mode = MessageBoxMode.Advanced,
                    CheckBoxType = MessageBoxCheckBoxType.None,
                    ShowCloseButton = false,
                    ShowSupportButton = this.supportToolHandling.IsSupportToolEnabledAndExecutable,
                    TextCenter = false,
                    Text = ex.Message,
                    Title = ex.Title,
                    CommentText = ex.CommentText,
                    SupportButton = new MessageBoxButtonViewModel(Localization.Resources.Common_Button_Support, this.supportToolHandling.StartSupportTool, this.supportToolHandling.IsSupportToolEnabledAndExecutable),
                    LeftButton = new MessageBoxButtonViewModel(),
                    MiddleButton = new MessageBoxButtonViewModel(Localization.Resources.Common_Button_Ok, this.Shutdown, true),
                    RightButton = new MessageBoxButtonViewModel()
                };

                var window = new SetupMessageBoxWindow { DataContext = new MessageBoxViewModel(model, null) };
                window.Show();
            });
        }
    }
}
