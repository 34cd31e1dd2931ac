/*
 * Runs a WPF legend-management dialog inside GeoMedia as a COM-registered modeless command, and
 * wires every view model, wizard, parser, builder and import/export component it uses through
 * Microsoft dependency injection. Initialize builds one root service provider for the life of the
 * command. Each Activate opens a fresh service scope and shows the dialog modally from that scope,
 * and Deactivate disposes the scope, so scoped services live for exactly one activation. Wizard
 * pages are created through factory delegates that resolve from the current scope, and a flag set
 * while the dialog is open can hand control to another legend command once it closes.
 */
using MelleRel.Common.AppConfig;
using MelleRel.Common;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Query.Interfaces;
using MelleRel.Manager.Interfaces;
using MelleRel.Manager;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend.Allocator;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Query;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Query.Allocator;
using MelleRel.ResourceAccess.GeoMedia;
using MelleRel.ResourceAccess.IO.Builder.Legend;
using MelleRel.ResourceAccess.IO.Builder.Queries;
using MelleRel.ResourceAccess.IO.Builder.Pipes;
using MelleRel.ResourceAccess.IO.Builder;
using MelleRel.ResourceAccess.IO;
using MelleRel.Services;
using MelleRel.Ui.Adapter;
using MelleRel.Ui.Navigation;
using MelleRel.Ui.Views;
using MelleRel.Ui.ViewModels;
using MelleRel.Ui.ViewModels.Pages.Config;
using MelleRel.Ui.ViewModels.Pages;
using MelleRel.Ui.Core;
using Intergraph.GeoMedia.Commands;
using log4net.Config;
using log4net;
using Microsoft.Extensions.DependencyInjection;
using System;
using Exception = System.Exception;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Windows;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;

//provide ComVisible attribute for COM registration.
[assembly: System.Runtime.InteropServices.ComVisible(true)]
namespace MelleRel
{
    /// <summary>
    /// COM-exposed command object that the host instantiates by ProgID; it doubles as the launcher
    /// that view models reach through the ILegacyLegendManagerLauncher registration, which hands
    /// out this same instance.
    /// </summary>
    [ComVisible(true)]
    [ProgId("MelleRel.LegendManager")]
    public class MelleRelCommand : ModelessCommand, Services.ILegacyLegendManagerLauncher
    {
        /// <summary>
        /// ProgID of the other legend command; it is used both to probe for its registration and to
        /// invoke it through the host application.
        /// </summary>
        private const string LegacyLegendManagerProgId = "NORBEMEX_ET_LegendTools.LegendManager";
        /// <summary>
        /// Raw cursor value, cast to the host's cursor enumeration in Initialize.
        /// </summary>
        private const int CommandCursorType = 126;
        /// <summary>
        /// Logger named after this class; it writes nothing until InitializeLogger has configured
        /// log4net.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Dialog shown by the current activation; it is null before the first Activate and again
        /// after Deactivate.
        /// </summary>
        private LegendManagerView _legendManagerView;
        /// <summary>
        /// Set while the dialog is open to ask Activate to start the other legend command once
        /// ShowDialog returns.
        /// </summary>
        private bool _startLegacyLegendManagerOnClose;
        /// <summary>
        /// Scope for one activation; the view, scoped services and every wizard page resolved
        /// through the factory methods come from it.
        /// </summary>
        private IServiceScope _scope;

        /// <summary>
        /// Root provider built once in Initialize; only CreateScope is called on it here, and
        /// registered services are resolved from scopes rather than from the root.
        /// </summary>
        public IServiceProvider Services { get; private set; }
        /// <summary>
        /// Disposes a scope that is still open, for example when the command is disposed without
        /// Deactivate; after Deactivate the field is null and the null-conditional call does
        /// nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _scope?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called by the host before any activation; it builds the container before
        /// base.Initialize, so the provider exists regardless of what the base class does next.
        /// </summary>
        public override void Initialize(Intergraph.GeoMedia.GeoMedia.Application rcwApplication, Intergraph.GeoMedia.PCmdMgr.GMViewListeners rcwViewListeners)
        {
            Services = ConfigureServices(rcwApplication);
            // The int constant is cast straight to the host enum; the host decides what the value
            // means.
            CursorType = (Intergraph.GeoMedia.GMControls.CursorType)CommandCursorType;

            base.Initialize(rcwApplication, rcwViewListeners);
            // Logging is configured after base initialization, so the separator line and workspace
            // name below are the first entries this command writes.
            InitializeLogger();
            Log.Info("-------------------------");

            // The pattern match skips the log line when no document is open or the document has
            // another type.
            if (rcwApplication.Document is Intergraph.GeoMedia.GeoMedia.Document document)
            {
                Log.Info($"Using GWS: {document.FullName}");
            }
        }

        /// <summary>
        /// Runs the dialog for one activation; ShowDialog blocks here until the window closes, so
        /// the code after it runs only once the user, StartLegacyLegendManagerAfterClose or
        /// Terminate has closed the view.
        /// </summary>
        public override void Activate()
        {
            // IsDone is false while an activation is in progress, so a second Activate during that
            // time returns without opening another dialog or scope.
            if (IsDone == false)
            {
                return;
            }

            IsDone = false;

            // The handler is added per activation and removed in Deactivate, so repeated
            // activations do not stack duplicate handlers.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // A new scope per activation gives each dialog session its own Translator,
            // LegendManager, ConfigurationManager, resource-access objects and wizard navigation
            // services.
            _scope = Services.CreateScope();
            // GetService returns null if the view is not registered; it is registered as transient
            // below, so each activation gets a new window.
            _legendManagerView = _scope.ServiceProvider.GetService<LegendManagerView>();
            _legendManagerView.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            _legendManagerView.ShowDialog();

            // The flag is cleared before the launch so that a later activation does not start the
            // other command again unless asked.
            if (_startLegacyLegendManagerOnClose)
            {
                _startLegacyLegendManagerOnClose = false;
                StartLegacyLegendManager();
            }
        }

        // ProgIDs are registered on Windows only; elsewhere (Mono) GetTypeFromProgID is not implemented.
        public bool IsLegacyLegendManagerAvailable =>
            Environment.OSVersion.Platform == PlatformID.Win32NT && Type.GetTypeFromProgID(LegacyLegendManagerProgId) != null;

        /// <summary>
        /// Called from the UI while the dialog is open: it records the request and closes the
        /// window, which makes ShowDialog in Activate return and act on the flag.
        /// </summary>
        public void StartLegacyLegendManagerAfterClose()
        {
            _startLegacyLegendManagerOnClose = true;
            // Null-conditional because the view may already be gone; the flag then stays set until
            // the next Activate finishes its dialog.
            _legendManagerView?.Close();
        }

        /// <summary>
        /// Queues the launch on the current dispatcher at Background priority instead of invoking
        /// it directly, so it runs only after the calling code, Activate, has returned and the
        /// dispatcher processes lower-priority work.
        /// </summary>
        private void StartLegacyLegendManager()
        {
            // The host application is read into a local now, and the lambda uses that captured
            // reference when it runs later.
            var application = GMApplication;

            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                // Failures are logged and shown to the user here because the queued delegate runs
                // outside any caller that could catch them.
                try
                {
                    Log.Info($"Starting the legacy Legend Manager '{LegacyLegendManagerProgId}'.");
                    application.InvokeCommand(LegacyLegendManagerProgId);
                }
                catch (Exception ex)
                {
                    Log.Error($"Could not start the legacy Legend Manager '{LegacyLegendManagerProgId}': {ex}");
                    System.Windows.Forms.MessageBox.Show(
                        "The legacy Legend Manager could not be started. For more information contact the administrator.",
                        "Legacy Legend Manager",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            ));
        }
        /// <summary>
        /// Last-chance handler for the whole AppDomain while the dialog is active; it only logs and
        /// informs the user and cannot stop the process from ending.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception; in that case ex is null and the log line
            // carries an empty exception text.
            var ex = e.ExceptionObject as Exception;
            Log.Error($"Unexpected exception occured: {ex}");

            System.Windows.Forms.MessageBox.Show("Unexpected error occured, the application will not correctly finish the current task. For more information contact the administrator.", "Unexpected error.", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Ends an activation: it hides the window, drops the reference, disposes the scope and its
        /// scoped services, unhooks the handler and sets IsDone so the next Activate may run.
        /// </summary>
        public override void Deactivate()
        {
            _legendManagerView.Hide();
            _legendManagerView = null;

            // Disposing the scope also disposes the IDisposable transient and scoped instances it
            // created, such as the view models resolved through the factory methods.
            _scope.Dispose();
            _scope = null;

            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;

            // Setting IsDone last reopens the guard at the start of Activate.
            IsDone = true;
        }


        /// <summary>
        /// Closing the view ends a ShowDialog that may still be blocking in Activate before the
        /// base class shuts the command down.
        /// </summary>
        public override void Terminate()
        {
            _legendManagerView?.Close();
            base.Terminate();
        }

        /// <summary>
        /// Builds the container. Registration order matters where many implementations share one
        /// interface: resolving IEnumerable of that interface yields them in this order, while
        /// resolving a single instance yields the last one registered.
        /// </summary>
        private IServiceProvider ConfigureServices(Intergraph.GeoMedia.GeoMedia.Application geoMediaApplicationObject)
        {
            var services = new ServiceCollection();

            // The host application object is registered as a fixed instance, so every consumer
            // shares the one passed to Initialize.
            services.AddSingleton(geoMediaApplicationObject);

            // The as cast yields null instead of throwing if the created service has another type.
            var geometryStorageService = geoMediaApplicationObject.CreateService("GeoMedia.GeometryStorageService")
               as Intergraph.GeoMedia.PClient.GeometryStorageService;

            services.AddSingleton(geometryStorageService);
            // Factory registrations hand out this command itself rather than a new object, so view
            // models can reach the live command instance.
            services.AddSingleton<ModelessCommand>(_ => this);
            services.AddSingleton<ILegacyLegendManagerLauncher>(_ => this);
            services.AddTransient<LegendManagerView>();

            services.AddTransient<IMessageBoxAdapter, MessageBoxAdapter>();
            services.AddTransient<LegendManagerViewModel>();
            // Wizard view models are built by hand because each needs the navigation service
            // registered under its own key; the key strings here must match the AddKeyedScoped
            // keys below exactly, or GetRequiredKeyedService throws when the wizard is resolved.
            services.AddTransient<ImportQueriesWizardViewModel>(sp => new ImportQueriesWizardViewModel(
                sp.GetRequiredService<IDirectNavigationService>(),
                sp.GetRequiredKeyedService<IWizardNavigationService>("ImportQueryWizardNavigation"),
                sp.GetService<Translator>()));

            // Same pattern as above, bound to the export-query page graph.
            services.AddTransient<ExportQueriesWizardViewModel>(sp => new ExportQueriesWizardViewModel(
             sp.GetRequiredService<IDirectNavigationService>(),
                sp.GetRequiredKeyedService<IWizardNavigationService>("ExportQueryWizardNavigation"),
                sp.GetService<Translator>()));

            // Bound to the export-legend page graph.
            services.AddTransient<ExportLegendWizardViewModel>(sp => new ExportLegendWizardViewModel(
           sp.GetRequiredService<IDirectNavigationService>(),
                sp.GetRequiredKeyedService<IWizardNavigationService>("ExportLegendWizardNavigation"),
                sp.GetService<Translator>()));

            // Bound to the import-legend page graph.
            services.AddTransient<ImportLegendWizardViewModel>(sp => new ImportLegendWizardViewModel(
                 sp.GetRequiredService<IDirectNavigationService>(),
                sp.GetRequiredKeyedService<IWizardNavigationService>("ImportLegendWizardNavigation"),
                sp.GetService<Translator>()));

            // Page view models are transient, so each navigation request through the factory
            // delegate gets a new page instance.
            services.AddTransient<VariableEditorPageViewModel>();
            services.AddTransient<SelectQueryFilePageViewModel>();
            services.AddTransient<SaveQueryFilePageViewModel>();


            services.AddTransient<DashboardViewModel>();

            // Create, modify and delete configuration wizards differ only in the keyed navigation
            // service, and so in the page graph they walk.
            services.AddTransient<CreateConfigurationWizardViewModel>(sp => new CreateConfigurationWizardViewModel(
                sp.GetRequiredService<IDirectNavigationService>(),
                sp.GetRequiredKeyedService<IWizardNavigationService>("CreateConfigurationWizardNavigation"),
                sp.GetService<Translator>()));

            services.AddTransient<ModifyConfigurationWizardViewModel>(sp => new ModifyConfigurationWizardViewModel(
              sp.GetRequiredService<IDirectNavigationService>(),
              sp.GetRequiredKeyedService<IWizardNavigationService>("ModifyConfigurationWizardNavigation"),
              sp.GetService<Translator>()));

            services.AddTransient<DeleteConfigurationWizardViewModel>(sp => new DeleteConfigurationWizardViewModel(
             sp.GetRequiredService<IDirectNavigationService>(),
             sp.GetRequiredKeyedService<IWizardNavigationService>("DeleteConfigurationWizardNavigation"),
             sp.GetService<Translator>()));

            // This key is the only one whose name differs from its view model's, so it is easy to
            // mismatch with the registration below.
            services.AddTransient<ImportLegendByConfigurationWizardViewModel>(sp => new ImportLegendByConfigurationWizardViewModel(
                sp.GetRequiredService<IDirectNavigationService>(),
                sp.GetRequiredKeyedService<IWizardNavigationService>("ImportByConfigurationWizardNavigation"),
                sp.GetService<Translator>()));

            services.AddTransient<QueryLoadSummaryPageViewModel>();
            services.AddTransient<QueryExportSelectionPageViewModel>();
            services.AddTransient<QueryImportSummaryPageViewModel>();
            services.AddTransient<QueryExportSummaryPageViewModel>();

            services.AddTransient<LegendExportOptionsPageViewModel>();
            services.AddTransient<LegendExportFileOptionPageViewModel>();
            services.AddTransient<LegendExportSummaryPageViewModel>();
            services.AddTransient<LegendImportFileOptionPageViewModel>();
            services.AddTransient<LegendImportOptionsPageViewModel>();
            services.AddTransient<LegendImportSummaryPageViewModel>();

            services.AddTransient<NewConfigNamePageViewModel>();
            services.AddTransient<NewConfigScaleDefinitionPageViewModel>();
            services.AddTransient<NewConfigLegalStateDefinitionPageViewModel>();
            services.AddTransient<NewConfigFileSelectionPageViewModel>();
            services.AddTransient<NewConfigLegendEntryEditorPageViewModel>();
            services.AddTransient<NewConfigSaveSummaryPageViewModel>();

            services.AddTransient<ImportLegendConfigSelectionPageViewModel>();
            services.AddTransient<ImportLegendConfigSummaryPageViewModel>();

            services.AddTransient<ConfigurationDefinitionPageViewModel>();


            services.AddTransient<ModifyConfigSelectionPageViewModel>();

            services.AddTransient<DeleteConfigSelectionPageViewModel>();
            services.AddTransient<DeleteConfigSummaryPageViewModel>();

            // The delegate is registered once but calls ViewModelFactoryMethod, which reads _scope
            // at call time, so every call resolves from whichever activation scope is current.
            services.AddSingleton<Func<Type, ViewModel>>(
                _ => ViewModelFactoryMethod);

            // Same late-bound lookup for wizard pages; the WizardNavigationService instances
            // receive this delegate.
            services.AddSingleton<Func<Type, WizardPageViewModel>>(
                _ => WizardPageViewModelFactoryMethod);

            services.AddTransient<AboutDialogViewModel>();

            // Each registry is a graph of allowed page transitions for one wizard. It is built
            // once here and captured by the keyed factories below, so every activation's
            // navigation service shares the same registry instance.
            var importQueryNavigationRegistry = new NavigationRegistry();
            // The import-query wizard has two routes from the file page: an optional detour
            // through the variable editor at user request, or the normal path straight to the load
            // summary; both end at the import summary.
            importQueryNavigationRegistry.RegisterNavigation(new NavigationPath(
                typeof(SelectQueryFilePageViewModel),
                typeof(VariableEditorPageViewModel),
                NavigationTrigger.OptionalUserRequest));

            importQueryNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(SelectQueryFilePageViewModel),
              typeof(QueryLoadSummaryPageViewModel),
              NavigationTrigger.Normal));

            importQueryNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(VariableEditorPageViewModel),
              typeof(QueryLoadSummaryPageViewModel),
              NavigationTrigger.Normal));

            importQueryNavigationRegistry.RegisterNavigation(new NavigationPath(
               typeof(QueryLoadSummaryPageViewModel),
               typeof(QueryImportSummaryPageViewModel),
               NavigationTrigger.Normal));


            // Export-query wizard: a linear selection, save-file and summary sequence.
            var exportQueryNavigationRegistry = new NavigationRegistry();
            exportQueryNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(QueryExportSelectionPageViewModel),
              typeof(SaveQueryFilePageViewModel),
              NavigationTrigger.Normal));

            exportQueryNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(SaveQueryFilePageViewModel),
              typeof(QueryExportSummaryPageViewModel),
              NavigationTrigger.Normal));

            // Export-legend wizard: options, then file choice, then summary.
            var exportLegendNavigationRegistry = new NavigationRegistry();
            exportLegendNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(LegendExportOptionsPageViewModel),
              typeof(LegendExportFileOptionPageViewModel),
              NavigationTrigger.Normal));

            exportLegendNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(LegendExportFileOptionPageViewModel),
              typeof(LegendExportSummaryPageViewModel),
              NavigationTrigger.Normal));

            // Import-legend wizard: options, then file choice, then summary.
            var importLegendNavigationRegistry = new NavigationRegistry();
            importLegendNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(LegendImportOptionsPageViewModel),
              typeof(LegendImportFileOptionPageViewModel),
              NavigationTrigger.Normal));

            importLegendNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(LegendImportFileOptionPageViewModel),
              typeof(LegendImportSummaryPageViewModel),
              NavigationTrigger.Normal));

            // Create-configuration wizard: five transitions chaining the six NewConfig pages in
            // order from name to save summary.
            var configurationNavigationRegistry = new NavigationRegistry();
            configurationNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(NewConfigNamePageViewModel),
              typeof(NewConfigScaleDefinitionPageViewModel),
              NavigationTrigger.Normal));

            configurationNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(NewConfigScaleDefinitionPageViewModel),
              typeof(NewConfigLegalStateDefinitionPageViewModel),
              NavigationTrigger.Normal));

            configurationNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(NewConfigLegalStateDefinitionPageViewModel),
              typeof(NewConfigFileSelectionPageViewModel),
              NavigationTrigger.Normal));

            configurationNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(NewConfigFileSelectionPageViewModel),
              typeof(NewConfigLegendEntryEditorPageViewModel),
              NavigationTrigger.Normal));

            configurationNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(NewConfigLegendEntryEditorPageViewModel),
              typeof(NewConfigSaveSummaryPageViewModel),
              NavigationTrigger.Normal));

            // Import-by-configuration reuses LegendImportOptionsPageViewModel between its own
            // selection and summary pages; the page type is transient, so this wizard gets its own
            // instance.
            var importByConfigurationNavigationRegistry = new NavigationRegistry();
            importByConfigurationNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(ImportLegendConfigSelectionPageViewModel),
              typeof(LegendImportOptionsPageViewModel),
              NavigationTrigger.Normal));

            importByConfigurationNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(LegendImportOptionsPageViewModel),
              typeof(ImportLegendConfigSummaryPageViewModel),
              NavigationTrigger.Normal));

            // Modify-configuration prepends a selection page and then reuses the same NewConfig
            // page chain as the create wizard.
            var modifyConfigurationNavigationRegistry = new NavigationRegistry();
            modifyConfigurationNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(ModifyConfigSelectionPageViewModel),
              typeof(NewConfigNamePageViewModel),
              NavigationTrigger.Normal));

            modifyConfigurationNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(NewConfigNamePageViewModel),
              typeof(NewConfigScaleDefinitionPageViewModel),
              NavigationTrigger.Normal));

            modifyConfigurationNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(NewConfigScaleDefinitionPageViewModel),
              typeof(NewConfigLegalStateDefinitionPageViewModel),
              NavigationTrigger.Normal));

            modifyConfigurationNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(NewConfigLegalStateDefinitionPageViewModel),
              typeof(NewConfigFileSelectionPageViewModel),
              NavigationTrigger.Normal));

            modifyConfigurationNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(NewConfigFileSelectionPageViewModel),
              typeof(NewConfigLegendEntryEditorPageViewModel),
              NavigationTrigger.Normal));

            modifyConfigurationNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(NewConfigLegendEntryEditorPageViewModel),
              typeof(NewConfigSaveSummaryPageViewModel),
              NavigationTrigger.Normal));

            // Delete-configuration wizard: a single selection-to-summary transition.
            var deleteConfigurationNavigationRegistry = new NavigationRegistry();
            deleteConfigurationNavigationRegistry.RegisterNavigation(new NavigationPath(
              typeof(DeleteConfigSelectionPageViewModel),
              typeof(DeleteConfigSummaryPageViewModel),
              NavigationTrigger.Normal));

            // Scoped, so all wizards and pages inside one activation share one direct navigation
            // service.
            services.AddScoped<IDirectNavigationService, DirectNavigationService>();

            // Each keyed navigation service is scoped, so it is created once per activation and
            // pairs the scope-aware page factory with one fixed registry; the object parameter
            // receives the key and is not used.
            services.AddKeyedScoped<IWizardNavigationService, WizardNavigationService>(
            "ImportQueryWizardNavigation",
            (sp, obj) => new WizardNavigationService(
            sp.GetRequiredService<Func<Type, WizardPageViewModel>>(),
            importQueryNavigationRegistry));

            services.AddKeyedScoped<IWizardNavigationService, WizardNavigationService>(
             "ExportQueryWizardNavigation",
             (sp, obj) => new WizardNavigationService(
             sp.GetRequiredService<Func<Type, WizardPageViewModel>>(),
             exportQueryNavigationRegistry));


            services.AddKeyedScoped<IWizardNavigationService, WizardNavigationService>(
             "ExportLegendWizardNavigation",
             (sp, obj) => new WizardNavigationService(
             sp.GetRequiredService<Func<Type, WizardPageViewModel>>(),
             exportLegendNavigationRegistry));

            services.AddKeyedScoped<IWizardNavigationService, WizardNavigationService>(
             "ImportLegendWizardNavigation",
             (sp, obj) => new WizardNavigationService(
             sp.GetRequiredService<Func<Type, WizardPageViewModel>>(),
             importLegendNavigationRegistry));

            services.AddKeyedScoped<IWizardNavigationService, WizardNavigationService>(
            "CreateConfigurationWizardNavigation",
             (sp, obj) => new WizardNavigationService(
             sp.GetRequiredService<Func<Type, WizardPageViewModel>>(),
             configurationNavigationRegistry));

            services.AddKeyedScoped<IWizardNavigationService, WizardNavigationService>(
           "ModifyConfigurationWizardNavigation",
            (sp, obj) => new WizardNavigationService(
            sp.GetRequiredService<Func<Type, WizardPageViewModel>>(),
            modifyConfigurationNavigationRegistry));

            services.AddKeyedScoped<IWizardNavigationService, WizardNavigationService>(
           "DeleteConfigurationWizardNavigation",
            (sp, obj) => new WizardNavigationService(
            sp.GetRequiredService<Func<Type, WizardPageViewModel>>(),
            deleteConfigurationNavigationRegistry));

            services.AddKeyedScoped<IWizardNavigationService, WizardNavigationService>(
            "ImportByConfigurationWizardNavigation",
            (sp, obj) => new WizardNavigationService(
             sp.GetRequiredService<Func<Type, WizardPageViewModel>>(),
             importByConfigurationNavigationRegistry));

            // Scoped so every view model in one activation shares a single Translator instance.
            services.AddScoped<Translator>();

            services.AddTransient<IAppConfig, AppConfig>();
            // The executing assembly is the one containing this command, so the reader reports on
            // this plugin, not on the host.
            services.AddTransient<AssemblyInfoReader>(sp => new AssemblyInfoReader(
                Assembly.GetExecutingAssembly(),
                sp.GetService<Translator>()));

            services.AddTransient<IStyleConverter, StyleConverter>();

            // Scoped, so the legend manager and configuration manager below keep their state for
            // one dialog session and are released with the scope.
            services.AddScoped<ILegendManager, LegendManager>();

            services.AddTransient<IDomainObjectFactory, DomainObjectFactory>();

            services.AddTransient<IAvTemplateConverter, AvTemplateConverter>();
            services.AddScoped<IConfigurationManager, ConfigurationManager>();
            services.AddTransient<IServiceFactory, ServiceFactory>();

            services.AddTransient<IQueryExchangeResourceAccess, QueryFileParser>();
            services.AddTransient<ILegendExchangeResourceAccess, LegendFileParser>();

            // Resource access to the host application and its query folder is also scoped per
            // activation.
            services.AddScoped<IGeoMediaApplicationResourceAccess, GeoMediaApplicationResourceAccess>();
            services.AddScoped<IGeoMediaQueryFolderResourceAccess, GeoMediaQueryFolderResourceAccess>();
            services.AddTransient<IFileAdapter, FileAdapter>();
            services.AddTransient<IVariableParser, VariableParser>();

            services.AddTransient<IQueryBuilder, QueryBuilder>();

            // The legend builder receives the legend-entry part builder looked up by its Type key;
            // GetKeyedService returns null rather than throwing if that key were missing.
            services.AddTransient<ILegendBuilder, LegendBuilder>(sp => new LegendBuilder(
                sp.GetKeyedService<ILegendPartBuilder>(typeof(LegendEntryBuilder))));

            services.AddTransient<IConfigurationResourceAccess, ConfigurationFileParser>();

            // Many property builders share IPropertyBuilder; a consumer that takes IEnumerable of
            // IPropertyBuilder receives every one of them, in this order.
            services.AddTransient<IPropertyBuilder, DescriptionPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, QueryGroupPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, ControlPropertyIdPropertyBuilder>();

            services.AddTransient<IPropertyBuilder, FieldListModePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, ForceReadOnlyPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, FieldListPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, FieldDefinitionsPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, DeltaXPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, DeltaYPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, DeltaZPropertyBuilder>();
            // Several builders below are created through factories that pass a short string to
            // their constructor, so the same builder type can appear more than once with different
            // arguments; this registration and the one passing "i" further down use the same
            // closed generic type.
            services.AddTransient<IPropertyBuilder, InputGeometryFieldNamePropertyBuilder<IInputGeometryFieldName>>(sp =>
                new InputGeometryFieldNamePropertyBuilder<IInputGeometryFieldName>("ig"));
            services.AddTransient<IPropertyBuilder, OutputGeometryFieldNamePropertyBuilder<IOutputGeometryFieldName>>();

            services.AddTransient<IPropertyBuilder, AlignmentPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, PointPlacementAnglePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, PointPlacementModePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, StringContentPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, ConnectionPropertyBuilder>();

            services.AddTransient<IPropertyBuilder, FilterPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, TablePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, GeometryFieldNamePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, OutputFunctionalAttributesPropertyBuilder<IOutputFunctionalAttributes>>();

            services.AddTransient<IPropertyBuilder, JoinFieldNamesPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, JoinTypePropertyBuilder>();

            services.AddTransient<IPropertyBuilder, DoubleInputQueryNamesPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, InputQueryNamePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, OutputSchemaModePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, InputPipesPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, MergeFieldNamesPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, BufferTypePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, DistanceTypePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, InputDistancePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, InputDistanceFieldNamePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, InputDistanceUnitPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, OutputDistanceFieldNamePropertyBuilder>();
            // OutputStatusFieldNamePropertyBuilder is registered twice, with "st" here and "s"
            // later, and the enumeration contains both instances.
            services.AddTransient<IPropertyBuilder, OutputStatusFieldNamePropertyBuilder>(sp => new OutputStatusFieldNamePropertyBuilder("st"));
            // DistancePropertyBuilder is likewise registered twice, with "d" here and "di" later.
            services.AddTransient<IPropertyBuilder, DistancePropertyBuilder>(sp => new DistancePropertyBuilder("d"));
            services.AddTransient<IPropertyBuilder, FilterGeometryPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, InputGeometryFieldNamePropertyBuilder<IInputGeometryFieldName>>(sp =>
            new InputGeometryFieldNamePropertyBuilder<IInputGeometryFieldName>("i"));
            services.AddTransient<IPropertyBuilder, NotOperatorPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, OutputStatusFieldNamePropertyBuilder>(sp => new OutputStatusFieldNamePropertyBuilder("s"));
            // SpatialOperatorPropertyBuilder is registered twice, with "o" here and "so" later.
            services.AddTransient<IPropertyBuilder, SpatialOperatorPropertyBuilder>(sp => new SpatialOperatorPropertyBuilder("o"));

            services.AddTransient<IPropertyBuilder, MaskGeometryFieldNamePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, LeftGeometryFieldNamePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, RightGeometryFieldNamePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, DetailGeometryFieldNamePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, SpatialOperatorPropertyBuilder>(sp => new SpatialOperatorPropertyBuilder("so"));

            services.AddTransient<IPropertyBuilder, ResolutionOperatorPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, DistancePropertyBuilder>(sp => new DistancePropertyBuilder("di"));

            services.AddTransient<IPropertyBuilder, InputJoinFieldNamesPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, DetailJoinFieldNamesPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, NorbemexProPipeNamePropertyBuilder>();

            services.AddTransient<IPropertyBuilder, LegendEntryNamePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, LegendEntryDisplayModePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, LegendEntryGeometryFieldPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, LegendEntryLocatablePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, LegendEntryPurposePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, LegendEntrySelectedPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, LegendEntryStyleScalingPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, LegendEntryMinScaleRangePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, LegendEntryMaxScaleRangePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, LegendEntrySubtitlePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, LegendEntryTitleFontColorPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, LegendEntrySubtitleFontColorPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, LegendEntryTypePropertyBuilder>();

            services.AddTransient<IPropertyBuilder, OriginatingPipeInputPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, QueryReferencePipeInputPropertyBuilder>();

            services.AddTransient<IPropertyBuilder, PropertySetNamePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, PropertySetValuePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, StyleDefinitionNamePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, StylePropertyExpressionPropertyBuilder>();
            services.AddTransient<IPropertyBuilder, StylePropertyNamePropertyBuilder>();
            services.AddTransient<IPropertyBuilder, StylePropertyValuePropertyBuilder>();

            // Legend part builders are keyed by their own Type. The entry builder is composed from
            // the property-builder factory and the property-set, style-definition and
            // entry-reference part builders, each fetched by its key when the entry builder is
            // created.
            services.AddKeyedTransient<ILegendPartBuilder, LegendEntryBuilder>(typeof(LegendEntryBuilder),
                 (sp, obj) => new LegendEntryBuilder(
                     sp.GetService<IPropertyBuilderFactory>(),
                     sp.GetKeyedService<ILegendPartBuilder>(typeof(PropertySetPartBuilder)),
                     sp.GetKeyedService<ILegendPartBuilder>(typeof(StyleDefinitionPartBuilder)),
                     sp.GetKeyedService<ILegendPartBuilder>(typeof(LegendEntryReferenceBuilder))));

            // The three keyed part builders below use container construction; their keys must stay
            // equal to the typeof expressions used in the entry-builder factory above.
            services.AddKeyedTransient<ILegendPartBuilder, PropertySetPartBuilder>(
              typeof(PropertySetPartBuilder));

            services.AddKeyedTransient<ILegendPartBuilder, StyleDefinitionPartBuilder>(
             typeof(StyleDefinitionPartBuilder));

            services.AddKeyedTransient<ILegendPartBuilder, LegendEntryReferenceBuilder>(
                typeof(LegendEntryReferenceBuilder));

            // Legend Allocator Implementation for IPipeImportExport-interface
            services.AddTransient<IPipeImportExporter, OriginatingPipeImportExporter>();
            // Pipe import/exporters all share IPipeImportExporter, so a consumer taking the
            // enumerable receives every implementation in registration order, starting with the
            // originating pipe exporter registered just above.
            services.AddTransient<IPipeImportExporter, SchemaProjectionPipeImportExporter>();
            services.AddTransient<IPipeImportExporter, MovePipeImportExporter>();
            services.AddTransient<IPipeImportExporter, GraphicsTextPipeImportExporter>();
            services.AddTransient<IPipeImportExporter, CenterPointPipeImportExporter>();
            services.AddTransient<IPipeImportExporter, FunctionalAttributesPipeImportExporter>();
            services.AddTransient<IPipeImportExporter, AttributeFilterPipeImportExporter>();
            services.AddTransient<IPipeImportExporter, JoinPipeImportExporter>();
            services.AddTransient<IPipeImportExporter, UnionPipeImportExporter>();
            services.AddTransient<IPipeImportExporter, MergePipeImportExporter>();
            services.AddTransient<IPipeImportExporter, BufferPipeImportExporter>();
            services.AddTransient<IPipeImportExporter, AggregationPipeImportExporter>();
            services.AddTransient<IPipeImportExporter, SpatialDifferencePipeImportExporter>();
            services.AddTransient<IPipeImportExporter, SpatialSubsetPipeImportExporter>();
            services.AddTransient<IPipeImportExporter, SpatialIntersectionPipeImportExporter>();
            services.AddTransient<IPipeImportExporter, QueryReferenceImportExporter>();
            services.AddTransient<IPipeImportExporter, IliPipeImportExporter>();
            services.AddTransient<IPipeImportExporter, IliOldPipeImportExporter>();
            services.AddTransient<IPipeImportExporter, TextPipeImportExporter>();
            services.AddTransient<IPipeImportExporter, TextOldPipeImportExporter>();
            services.AddTransient<IPipeImportExporter, TextPipe2ImportExporter>();
            services.AddTransient<IPipeImportExporter, TextOldPipe2ImportExporter>();
            services.AddTransient<IPipeImportExporter, PointPipeImportExporter>();
            services.AddTransient<IPipeImportExporter, LbPointPipeImportExporter>();
            services.AddTransient<IPipeImportExporter, SymbolPipeImportExporter>();
            services.AddTransient<IPipeImportExporter, MutationPipeImportExporter>();
            services.AddTransient<IPipeImportExporter, SurfacePipeImportExporter>();
            services.AddTransient<IPipeImportExporter, LinePipeImportExporter>();

            // Query Allocator Implementation for IQueryImportExport-interface
            services.AddTransient<IQueryImportExporter, QueryImportExporter>();

            // Single-implementation registrations for the factory, legend-entry, style and
            // property-set import/exporters and the two allocators, all transient.
            services.AddTransient<IPropertyBuilderFactory, PropertyBuilderFactory>();
            services.AddTransient<ILegendEntryImportExporter, LegendEntryImportExporter>();
            services.AddTransient<IStyleDefinitionImportExporter, StyleDefinitionImportExporter>();
            services.AddTransient<IStylePropertiesImportExporter, StylePropertiesImportExporter>();
            services.AddTransient<IAnimationPropertiesImportExporter, AnimationPropertiesImportExporter>();
            services.AddTransient<IPropertySetImportExporter, PropertySetImportExporter>();
            services.AddTransient<LegendInputPipelineImportExportAllocator>();
            services.AddTransient<QueryInputPipelineImportExportAllocator>();
            services.AddTransient<ICoordinateTransformation, CoordinateTransformation>();
            // The root provider returned here is stored in Services; services registered as scoped
            // are resolved through the scopes Activate creates from it.
            return services.BuildServiceProvider();
        }

        /// <summary>
        /// Resolves a view model of the given concrete type from the current activation scope. It
        /// depends on _scope being set, so it is only usable between Activate and Deactivate, and
        /// GetRequiredService throws for unregistered types.
        /// </summary>
        private ViewModel ViewModelFactoryMethod(Type pageType)
        {
            return (ViewModel)_scope.ServiceProvider.GetRequiredService(pageType);
        }

        /// <summary>
        /// Same lookup for wizard pages; the cast throws InvalidCastException if the registered
        /// type is not a WizardPageViewModel.
        /// </summary>
        private WizardPageViewModel WizardPageViewModelFactoryMethod(Type pageType)
        {
            return (WizardPageViewModel)_scope.ServiceProvider.GetRequiredService(pageType);
        }

        /// <summary>
        /// Configures log4net at most once per process: once the default repository reports
        /// Configured, later calls change nothing.
        /// </summary>
        private static void InitializeLogger()
        {
            if (!LogManager.GetRepository().Configured)
            {
                var assemblyFile = new FileInfo(Assembly.GetExecutingAssembly().Location);

                // The configuration file is expected in the same folder as this assembly.
                var pathConfig = new FileInfo(assemblyFile.Directory.FullName + @"\LegendTools_log4net.config");

                var pathLogFile = Path.Combine(@"C:\Temp", "NorbemexPro", "legendTool.log");
                // Logging is enabled only when both the log file and the configuration file
                // already exist; either one missing sends execution to the shutdown branch.
                if (File.Exists(pathLogFile)
                    && pathConfig.Exists)
                {
                    // The global property is set before the configuration is applied, so it is
                    // already in place when the configuration file is read.
                    GlobalContext.Properties["LogFileName"] = pathLogFile;
                    XmlConfigurator.Configure(pathConfig);
                }
                else
                {
                    // Shuts log4net down so the repository's appenders are closed and nothing is
                    // written.
                    LogManager.Shutdown();
                }
            }
        }
    }
}
