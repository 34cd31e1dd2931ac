namespace MelleRel.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen vorzunehmen, bearbeiten Sie die ResX-Datei oder führen Sie ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class LegendManager_en {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LegendManager_en() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelleRel.Resources.LegendManager.en", typeof(LegendManager_en).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string _1001 {
            get {
                return ResourceManager.GetString("1001", resourceCulture);
            }
        }
        
        public static string _1002 {
            get {
                return ResourceManager.GetString("1002", resourceCulture);
            }
        }
        
        public static string _1004 {
            get {
                return ResourceManager.GetString("1004", resourceCulture);
            }
        }
        
        public static string _1005 {
            get {
                return ResourceManager.GetString("1005", resourceCulture);
            }
        }
        
        public static string _1006 {
            get {
                return ResourceManager.GetString("1006", resourceCulture);
            }
        }
        
        public static string _1007 {
            get {
                return ResourceManager.GetString("1007", resourceCulture);
            }
        }
        
        public static string _1008 {
            get {
                return ResourceManager.GetString("1008", resourceCulture);
            }
        }
        
        public static string _1009 {
            get {
                return ResourceManager.GetString("1009", resourceCulture);
            }
        }
        
        public static string _1010 {
            get {
                return ResourceManager.GetString("1010", resourceCulture);
            }
        }
        
        public static string _1011 {
            get {
                return ResourceManager.GetString("1011", resourceCulture);
            }
        }
        
        public static string _1012 {
            get {
                return ResourceManager.GetString("1012", resourceCulture);
            }
        }
        
        public static string _1101 {
            get {
                return ResourceManager.GetString("1101", resourceCulture);
            }
        }
        
        public static string _1102 {
            get {
                return ResourceManager.GetString("1102", resourceCulture);
            }
        }
        
        public static string _1103 {
            get {
                return ResourceManager.GetString("1103", resourceCulture);
            }
        }
        
        public static string _1104 {
            get {
                return ResourceManager.GetString("1104", resourceCulture);
            }
        }
        
        public static string _1105 {
            get {
                return ResourceManager.GetString("1105", resourceCulture);
            }
        }
        
        public static string _1201 {
            get {
                return ResourceManager.GetString("1201", resourceCulture);
            }
        }
        
        public static string _1202 {
            get {
                return ResourceManager.GetString("1202", resourceCulture);
            }
        }
        
        public static string _1203 {
            get {
                return ResourceManager.GetString("1203", resourceCulture);
            }
        }
        
        public static string _1204 {
            get {
                return ResourceManager.GetString("1204", resourceCulture);
            }
        }
        
        public static string _1205 {
            get {
                return ResourceManager.GetString("1205", resourceCulture);
            }
        }
        
        public static string _1301 {
            get {
                return ResourceManager.GetString("1301", resourceCulture);
            }
        }
        
        public static string _1401 {
            get {
                return ResourceManager.GetString("1401", resourceCulture);
            }
        }
        
        public static string _1402 {
            get {
                return ResourceManager.GetString("1402", resourceCulture);
            }
        }
        
        public static string _1403 {
            get {
                return ResourceManager.GetString("1403", resourceCulture);
            }
        }
        
        public static string _1404 {
            get {
                return ResourceManager.GetString("1404", resourceCulture);
            }
        }
        
        public static string _1502 {
            get {
                return ResourceManager.GetString("1502", resourceCulture);
            }
        }
        
        public static string _1503 {
            get {
                return ResourceManager.GetString("1503", resourceCulture);
            }
        }
        
        public static string _1504 {
            get {
                return ResourceManager.GetString("1504", resourceCulture);
            }
        }
        
        public static string _1505 {
            get {
                return ResourceManager.GetString("1505", resourceCulture);
            }
        }
        
        public static string _1506 {
            get {
                return ResourceManager.GetString("1506", resourceCulture);
            }
        }
        
        public static string _1507 {
            get {
                return ResourceManager.GetString("1507", resourceCulture);
            }
        }
        
        public static string _1508 {
            get {
                return ResourceManager.GetString("1508", resourceCulture);
            }
        }
        
        public static string _1509 {
            get {
                return ResourceManager.GetString("1509", resourceCulture);
            }
        }
        
        public static string _1600 {
            get {
                return ResourceManager.GetString("1600", resourceCulture);
            }
        }
        
        public static string _1701 {
            get {
                return ResourceManager.GetString("1701", resourceCulture);
            }
        }
        
        public static string _1702 {
            get {
                return ResourceManager.GetString("1702", resourceCulture);
            }
        }
        
        public static string _1703 {
            get {
                return ResourceManager.GetString("1703", resourceCulture);
            }
        }
        
        public static string _1704 {
            get {
                return ResourceManager.GetString("1704", resourceCulture);
            }
        }
        
        public static string _1705 {
            get {
                return ResourceManager.GetString("1705", resourceCulture);
            }
        }
        
        public static string _1706 {
            get {
                return ResourceManager.GetString("1706", resourceCulture);
            }
        }
        
        public static string _1707 {
            get {
                return ResourceManager.GetString("1707", resourceCulture);
            }
        }
        
        public static string _1708 {
            get {
                return ResourceManager.GetString("1708", resourceCulture);
            }
        }
        
        public static string _1709 {
            get {
                return ResourceManager.GetString("1709", resourceCulture);
            }
        }
        
        public static string _1710 {
            get {
                return ResourceManager.GetString("1710", resourceCulture);
            }
        }
        
        public static string AboutAssemblyName {
            get {
                return ResourceManager.GetString("AboutAssemblyName", resourceCulture);
            }
        }
        
        public static string AboutCopyright {
            get {
                return ResourceManager.GetString("AboutCopyright", resourceCulture);
            }
        }
        
        public static string AboutDialogTitle {
            get {
                return ResourceManager.GetString("AboutDialogTitle", resourceCulture);
            }
        }
        
        public static string AboutMenu {
            get {
                return ResourceManager.GetString("AboutMenu", resourceCulture);
            }
        }
        
        public static string AboutProduct {
            get {
                return ResourceManager.GetString("AboutProduct", resourceCulture);
            }
        }
        
        public static string AboutVersion {
            get {
                return ResourceManager.GetString("AboutVersion", resourceCulture);
            }
        }
        
        public static string AddScaleConfigButton {
            get {
                return ResourceManager.GetString("AddScaleConfigButton", resourceCulture);
            }
        }
        
        public static string ApplicationTitle {
            get {
                return ResourceManager.GetString("ApplicationTitle", resourceCulture);
            }
        }
        
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        public static string BrowseButton {
            get {
                return ResourceManager.GetString("BrowseButton", resourceCulture);
            }
        }
        
        public static string CloseButton {
            get {
                return ResourceManager.GetString("CloseButton", resourceCulture);
            }
        }
        
        public static string ConfigurationDataLoadingMessageErrorHeader {
            get {
                return ResourceManager.GetString("ConfigurationDataLoadingMessageErrorHeader", resourceCulture);
            }
        }
        
        public static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        public static string DashboardLegendSectionHeader {
            get {
                return ResourceManager.GetString("DashboardLegendSectionHeader", resourceCulture);
            }
        }
        
        public static string DashboardQueriesSectionHeader {
            get {
                return ResourceManager.GetString("DashboardQueriesSectionHeader", resourceCulture);
            }
        }
        
        public static string DeleteConfigContentHeader {
            get {
                return ResourceManager.GetString("DeleteConfigContentHeader", resourceCulture);
            }
        }
        
        public static string DeleteConfigFailedWarningText {
            get {
                return ResourceManager.GetString("DeleteConfigFailedWarningText", resourceCulture);
            }
        }
        
        public static string DeleteConfigPageHeader {
            get {
                return ResourceManager.GetString("DeleteConfigPageHeader", resourceCulture);
            }
        }
        
        public static string DeleteConfigSelectionContentHeader {
            get {
                return ResourceManager.GetString("DeleteConfigSelectionContentHeader", resourceCulture);
            }
        }
        
        public static string DeleteConfigStorageLocationLabel {
            get {
                return ResourceManager.GetString("DeleteConfigStorageLocationLabel", resourceCulture);
            }
        }
        
        public static string DeleteConfigSummaryHeader {
            get {
                return ResourceManager.GetString("DeleteConfigSummaryHeader", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ExistsInGws {
            get {
                return ResourceManager.GetString("ExistsInGws", resourceCulture);
            }
        }
        
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        public static string ExportDetailSummary {
            get {
                return ResourceManager.GetString("ExportDetailSummary", resourceCulture);
            }
        }
        
        public static string ExportLegend {
            get {
                return ResourceManager.GetString("ExportLegend", resourceCulture);
            }
        }
        
        public static string ExportQueries {
            get {
                return ResourceManager.GetString("ExportQueries", resourceCulture);
            }
        }
        
        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        public static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        public static string ImportByConfigConfigSelectionHeader {
            get {
                return ResourceManager.GetString("ImportByConfigConfigSelectionHeader", resourceCulture);
            }
        }
        
        public static string ImportByConfigConfigSelectionLabel {
            get {
                return ResourceManager.GetString("ImportByConfigConfigSelectionLabel", resourceCulture);
            }
        }
        
        public static string ImportByConfigConfigSelectionSubHeader {
            get {
                return ResourceManager.GetString("ImportByConfigConfigSelectionSubHeader", resourceCulture);
            }
        }
        
        public static string ImportByConfigInvalidConfigurationWarning {
            get {
                return ResourceManager.GetString("ImportByConfigInvalidConfigurationWarning", resourceCulture);
            }
        }
        
        public static string ImportByConfigScaleDefinitionLabel {
            get {
                return ResourceManager.GetString("ImportByConfigScaleDefinitionLabel", resourceCulture);
            }
        }
        
        public static string ImportByConfigScaleValueWarning {
            get {
                return ResourceManager.GetString("ImportByConfigScaleValueWarning", resourceCulture);
            }
        }
        
        public static string ImportByConfigStorageLocationLabel {
            get {
                return ResourceManager.GetString("ImportByConfigStorageLocationLabel", resourceCulture);
            }
        }
        
        public static string ImportLegend {
            get {
                return ResourceManager.GetString("ImportLegend", resourceCulture);
            }
        }
        
        public static string ImportLegendNoConfig {
            get {
                return ResourceManager.GetString("ImportLegendNoConfig", resourceCulture);
            }
        }
        
        public static string ImportQueries {
            get {
                return ResourceManager.GetString("ImportQueries", resourceCulture);
            }
        }
        
        public static string ImportToWorkspace {
            get {
                return ResourceManager.GetString("ImportToWorkspace", resourceCulture);
            }
        }
        
        public static string LegalState_E {
            get {
                return ResourceManager.GetString("LegalState_E", resourceCulture);
            }
        }
        
        public static string LegalState_M {
            get {
                return ResourceManager.GetString("LegalState_M", resourceCulture);
            }
        }
        
        public static string LegalState_MO {
            get {
                return ResourceManager.GetString("LegalState_MO", resourceCulture);
            }
        }
        
        public static string LegalState_P {
            get {
                return ResourceManager.GetString("LegalState_P", resourceCulture);
            }
        }
        
        public static string LegalState_PO {
            get {
                return ResourceManager.GetString("LegalState_PO", resourceCulture);
            }
        }
        
        public static string LegalState_R {
            get {
                return ResourceManager.GetString("LegalState_R", resourceCulture);
            }
        }
        
        public static string LegalState_RO {
            get {
                return ResourceManager.GetString("LegalState_RO", resourceCulture);
            }
        }
        
        public static string LegalStateAbbreviationUsedInNames {
            get {
                return ResourceManager.GetString("LegalStateAbbreviationUsedInNames", resourceCulture);
            }
        }
        
        public static string LegendExportCreateTemplateForAvEntries {
            get {
                return ResourceManager.GetString("LegendExportCreateTemplateForAvEntries", resourceCulture);
            }
        }
        
        public static string LegendExportDetailHeader {
            get {
                return ResourceManager.GetString("LegendExportDetailHeader", resourceCulture);
            }
        }
        
        public static string LegendExportFileDefinitionHeader {
            get {
                return ResourceManager.GetString("LegendExportFileDefinitionHeader", resourceCulture);
            }
        }
        
        public static string LegendExportFileDefinitionsHeader {
            get {
                return ResourceManager.GetString("LegendExportFileDefinitionsHeader", resourceCulture);
            }
        }
        
        public static string LegendExportFileFilter {
            get {
                return ResourceManager.GetString("LegendExportFileFilter", resourceCulture);
            }
        }
        
        public static string LegendExportIncludesQueryExport {
            get {
                return ResourceManager.GetString("LegendExportIncludesQueryExport", resourceCulture);
            }
        }
        
        public static string LegendExportOptionDisplayOn {
            get {
                return ResourceManager.GetString("LegendExportOptionDisplayOn", resourceCulture);
            }
        }
        
        public static string LegendExportOptions {
            get {
                return ResourceManager.GetString("LegendExportOptions", resourceCulture);
            }
        }
        
        public static string LegendExportOptionsHeader {
            get {
                return ResourceManager.GetString("LegendExportOptionsHeader", resourceCulture);
            }
        }
        
        public static string LegendExportSummaryReportHeader {
            get {
                return ResourceManager.GetString("LegendExportSummaryReportHeader", resourceCulture);
            }
        }
        
        public static string LegendExportSummaryStatement {
            get {
                return ResourceManager.GetString("LegendExportSummaryStatement", resourceCulture);
            }
        }
        
        public static string LegendImportAddNewEntriesAtEnd {
            get {
                return ResourceManager.GetString("LegendImportAddNewEntriesAtEnd", resourceCulture);
            }
        }
        
        public static string LegendImportDeleteExistingLegendEntries {
            get {
                return ResourceManager.GetString("LegendImportDeleteExistingLegendEntries", resourceCulture);
            }
        }
        
        public static string LegendImportDetailHeader {
            get {
                return ResourceManager.GetString("LegendImportDetailHeader", resourceCulture);
            }
        }
        
        public static string LegendImportDisplayOffForEmptyEntries {
            get {
                return ResourceManager.GetString("LegendImportDisplayOffForEmptyEntries", resourceCulture);
            }
        }
        
        public static string LegendImportFileDefinitionHeader {
            get {
                return ResourceManager.GetString("LegendImportFileDefinitionHeader", resourceCulture);
            }
        }
        
        public static string LegendImportFileDefinitionsHeader {
            get {
                return ResourceManager.GetString("LegendImportFileDefinitionsHeader", resourceCulture);
            }
        }
        
        public static string LegendImportFileFilter {
            get {
                return ResourceManager.GetString("LegendImportFileFilter", resourceCulture);
            }
        }
        
        public static string LegendImportIncludeQueryImport {
            get {
                return ResourceManager.GetString("LegendImportIncludeQueryImport", resourceCulture);
            }
        }
        
        public static string LegendImportInconsistentDataWarning {
            get {
                return ResourceManager.GetString("LegendImportInconsistentDataWarning", resourceCulture);
            }
        }
        
        public static string LegendImportOptions {
            get {
                return ResourceManager.GetString("LegendImportOptions", resourceCulture);
            }
        }
        
        public static string LegendImportOptionsHeader {
            get {
                return ResourceManager.GetString("LegendImportOptionsHeader", resourceCulture);
            }
        }
        
        public static string LegendImportRollbackRequestHeader {
            get {
                return ResourceManager.GetString("LegendImportRollbackRequestHeader", resourceCulture);
            }
        }
        
        public static string LegendImportRollbackRequestText {
            get {
                return ResourceManager.GetString("LegendImportRollbackRequestText", resourceCulture);
            }
        }
        
        public static string LegendImportSubHeader {
            get {
                return ResourceManager.GetString("LegendImportSubHeader", resourceCulture);
            }
        }
        
        public static string LegendImportSummaryHeader {
            get {
                return ResourceManager.GetString("LegendImportSummaryHeader", resourceCulture);
            }
        }
        
        public static string LegendImportWarningNoVariableSupportForUseCase {
            get {
                return ResourceManager.GetString("LegendImportWarningNoVariableSupportForUseCase", resourceCulture);
            }
        }
        
        public static string LoadingConfigFailed {
            get {
                return ResourceManager.GetString("LoadingConfigFailed", resourceCulture);
            }
        }
        
        public static string LoadQuerySelectUnselectAllButton {
            get {
                return ResourceManager.GetString("LoadQuerySelectUnselectAllButton", resourceCulture);
            }
        }
        
        public static string LoadQueryUnselectExistingButton {
            get {
                return ResourceManager.GetString("LoadQueryUnselectExistingButton", resourceCulture);
            }
        }
        
        public static string Menu {
            get {
                return ResourceManager.GetString("Menu", resourceCulture);
            }
        }
        
        public static string MenuCreateConfig {
            get {
                return ResourceManager.GetString("MenuCreateConfig", resourceCulture);
            }
        }
        
        public static string MenuDeleteConfig {
            get {
                return ResourceManager.GetString("MenuDeleteConfig", resourceCulture);
            }
        }
        
        public static string MenuModifyConfig {
            get {
                return ResourceManager.GetString("MenuModifyConfig", resourceCulture);
            }
        }
        
        public static string MenuStartLegacyLegendManager {
            get {
                return ResourceManager.GetString("MenuStartLegacyLegendManager", resourceCulture);
            }
        }
        
        public static string ModifyConfigContentHeader {
            get {
                return ResourceManager.GetString("ModifyConfigContentHeader", resourceCulture);
            }
        }
        
        public static string ModifyConfigPageHeader {
            get {
                return ResourceManager.GetString("ModifyConfigPageHeader", resourceCulture);
            }
        }
        
        public static string NewConfigFileFileSelectionHeader {
            get {
                return ResourceManager.GetString("NewConfigFileFileSelectionHeader", resourceCulture);
            }
        }
        
        public static string NewConfigFilePathLabel {
            get {
                return ResourceManager.GetString("NewConfigFilePathLabel", resourceCulture);
            }
        }
        
        public static string NewConfigIncludeQueryFile {
            get {
                return ResourceManager.GetString("NewConfigIncludeQueryFile", resourceCulture);
            }
        }
        
        public static string NewConfigLegalStateColorDefinitionHeaderColor {
            get {
                return ResourceManager.GetString("NewConfigLegalStateColorDefinitionHeaderColor", resourceCulture);
            }
        }
        
        public static string NewConfigLegalStateColorDefinitionHeaderState {
            get {
                return ResourceManager.GetString("NewConfigLegalStateColorDefinitionHeaderState", resourceCulture);
            }
        }
        
        public static string NewConfigLegalStateDefinitionHeader {
            get {
                return ResourceManager.GetString("NewConfigLegalStateDefinitionHeader", resourceCulture);
            }
        }
        
        public static string NewConfigLegalStateDefinitionSubHeader {
            get {
                return ResourceManager.GetString("NewConfigLegalStateDefinitionSubHeader", resourceCulture);
            }
        }
        
        public static string NewConfigLegalStateHeaderAction {
            get {
                return ResourceManager.GetString("NewConfigLegalStateHeaderAction", resourceCulture);
            }
        }
        
        public static string NewConfigLegalStateHeaderPresentationObjects {
            get {
                return ResourceManager.GetString("NewConfigLegalStateHeaderPresentationObjects", resourceCulture);
            }
        }
        
        public static string NewConfigLegalStateHeaderUsedInStates {
            get {
                return ResourceManager.GetString("NewConfigLegalStateHeaderUsedInStates", resourceCulture);
            }
        }
        
        public static string NewConfigLegendEntryConfigurationHeader {
            get {
                return ResourceManager.GetString("NewConfigLegendEntryConfigurationHeader", resourceCulture);
            }
        }
        
        public static string NewConfigLegendEntryConfigurationSubHeader {
            get {
                return ResourceManager.GetString("NewConfigLegendEntryConfigurationSubHeader", resourceCulture);
            }
        }
        
        public static string NewConfigLegendEntryDisplay {
            get {
                return ResourceManager.GetString("NewConfigLegendEntryDisplay", resourceCulture);
            }
        }
        
        public static string NewConfigLegendEntryImport {
            get {
                return ResourceManager.GetString("NewConfigLegendEntryImport", resourceCulture);
            }
        }
        
        public static string NewConfigLegendEntryName {
            get {
                return ResourceManager.GetString("NewConfigLegendEntryName", resourceCulture);
            }
        }
        
        public static string NewConfigLegendEntryTemplateCreation {
            get {
                return ResourceManager.GetString("NewConfigLegendEntryTemplateCreation", resourceCulture);
            }
        }
        
        public static string NewConfigMutationNumberLabel {
            get {
                return ResourceManager.GetString("NewConfigMutationNumberLabel", resourceCulture);
            }
        }
        
        public static string NewConfigNameLabel {
            get {
                return ResourceManager.GetString("NewConfigNameLabel", resourceCulture);
            }
        }
        
        public static string NewConfigNamePageHeader {
            get {
                return ResourceManager.GetString("NewConfigNamePageHeader", resourceCulture);
            }
        }
        
        public static string NewConfigNamePageSubHeader {
            get {
                return ResourceManager.GetString("NewConfigNamePageSubHeader", resourceCulture);
            }
        }
        
        public static string NewConfigNoStateSelected {
            get {
                return ResourceManager.GetString("NewConfigNoStateSelected", resourceCulture);
            }
        }
        
        public static string NewConfigOpenFileLocation {
            get {
                return ResourceManager.GetString("NewConfigOpenFileLocation", resourceCulture);
            }
        }
        
        public static string NewConfigSaveErrorMessage {
            get {
                return ResourceManager.GetString("NewConfigSaveErrorMessage", resourceCulture);
            }
        }
        
        public static string NewConfigSaveSummeryHeader {
            get {
                return ResourceManager.GetString("NewConfigSaveSummeryHeader", resourceCulture);
            }
        }
        
        public static string NewConfigSaveSummerySubHeader {
            get {
                return ResourceManager.GetString("NewConfigSaveSummerySubHeader", resourceCulture);
            }
        }
        
        public static string NewConfigScaleDefinitionHeader {
            get {
                return ResourceManager.GetString("NewConfigScaleDefinitionHeader", resourceCulture);
            }
        }
        
        public static string NewConfigScaleDefinitionSubHeader {
            get {
                return ResourceManager.GetString("NewConfigScaleDefinitionSubHeader", resourceCulture);
            }
        }
        
        public static string NewConfigScaleRangeFactorValidationWarning {
            get {
                return ResourceManager.GetString("NewConfigScaleRangeFactorValidationWarning", resourceCulture);
            }
        }
        
        public static string NewConfigScaleRangeFrom {
            get {
                return ResourceManager.GetString("NewConfigScaleRangeFrom", resourceCulture);
            }
        }
        
        public static string NewConfigScaleRangeLineFactor {
            get {
                return ResourceManager.GetString("NewConfigScaleRangeLineFactor", resourceCulture);
            }
        }
        
        public static string NewConfigScaleRangePointFactor {
            get {
                return ResourceManager.GetString("NewConfigScaleRangePointFactor", resourceCulture);
            }
        }
        
        public static string NewConfigScaleRangeTextFactor {
            get {
                return ResourceManager.GetString("NewConfigScaleRangeTextFactor", resourceCulture);
            }
        }
        
        public static string NewConfigScaleRangeTo {
            get {
                return ResourceManager.GetString("NewConfigScaleRangeTo", resourceCulture);
            }
        }
        
        public static string NewConfigScaleRangeValidationWarning {
            get {
                return ResourceManager.GetString("NewConfigScaleRangeValidationWarning", resourceCulture);
            }
        }
        
        public static string NewConfigStorageLocation {
            get {
                return ResourceManager.GetString("NewConfigStorageLocation", resourceCulture);
            }
        }
        
        public static string NewConfigTemplateEntryMinimumStateWarning {
            get {
                return ResourceManager.GetString("NewConfigTemplateEntryMinimumStateWarning", resourceCulture);
            }
        }
        
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        
        public static string NotApplicable {
            get {
                return ResourceManager.GetString("NotApplicable", resourceCulture);
            }
        }
        
        public static string ProcessedItemCategory_LegendDisplayEntry {
            get {
                return ResourceManager.GetString("ProcessedItemCategory_LegendDisplayEntry", resourceCulture);
            }
        }
        
        public static string ProcessedItemCategory_LegendEntryReference {
            get {
                return ResourceManager.GetString("ProcessedItemCategory_LegendEntryReference", resourceCulture);
            }
        }
        
        public static string ProcessedItemCategory_LegendGroupEntry {
            get {
                return ResourceManager.GetString("ProcessedItemCategory_LegendGroupEntry", resourceCulture);
            }
        }
        
        public static string ProcessedItemCategory_None {
            get {
                return ResourceManager.GetString("ProcessedItemCategory_None", resourceCulture);
            }
        }
        
        public static string ProcessedItemCategory_Query {
            get {
                return ResourceManager.GetString("ProcessedItemCategory_Query", resourceCulture);
            }
        }
        
        public static string ProcessedItemName {
            get {
                return ResourceManager.GetString("ProcessedItemName", resourceCulture);
            }
        }
        
        public static string ProcessedItemState {
            get {
                return ResourceManager.GetString("ProcessedItemState", resourceCulture);
            }
        }
        
        public static string ProcessedItemState_Failed {
            get {
                return ResourceManager.GetString("ProcessedItemState_Failed", resourceCulture);
            }
        }
        
        public static string ProcessedItemState_None {
            get {
                return ResourceManager.GetString("ProcessedItemState_None", resourceCulture);
            }
        }
        
        public static string ProcessedItemState_Succeded {
            get {
                return ResourceManager.GetString("ProcessedItemState_Succeded", resourceCulture);
            }
        }
        
        public static string ProcessedItemType {
            get {
                return ResourceManager.GetString("ProcessedItemType", resourceCulture);
            }
        }
        
        public static string ProcessingError {
            get {
                return ResourceManager.GetString("ProcessingError", resourceCulture);
            }
        }
        
        public static string ProcessingStatusInformation {
            get {
                return ResourceManager.GetString("ProcessingStatusInformation", resourceCulture);
            }
        }
        
        public static string QueryExportDetailHeader {
            get {
                return ResourceManager.GetString("QueryExportDetailHeader", resourceCulture);
            }
        }
        
        public static string QueryExportFileFilter {
            get {
                return ResourceManager.GetString("QueryExportFileFilter", resourceCulture);
            }
        }
        
        public static string QueryExportSelectAllButton {
            get {
                return ResourceManager.GetString("QueryExportSelectAllButton", resourceCulture);
            }
        }
        
        public static string QueryExportSelectionHeader {
            get {
                return ResourceManager.GetString("QueryExportSelectionHeader", resourceCulture);
            }
        }
        
        public static string QueryExportSelectionSubHeader {
            get {
                return ResourceManager.GetString("QueryExportSelectionSubHeader", resourceCulture);
            }
        }
        
        public static string QueryExportSubHeader {
            get {
                return ResourceManager.GetString("QueryExportSubHeader", resourceCulture);
            }
        }
        
        public static string QueryExportSummaryHeader {
            get {
                return ResourceManager.GetString("QueryExportSummaryHeader", resourceCulture);
            }
        }
        
        public static string QueryImportDetailHeader {
            get {
                return ResourceManager.GetString("QueryImportDetailHeader", resourceCulture);
            }
        }
        
        public static string QueryImportFileFilter {
            get {
                return ResourceManager.GetString("QueryImportFileFilter", resourceCulture);
            }
        }
        
        public static string QueryImportSubHeader {
            get {
                return ResourceManager.GetString("QueryImportSubHeader", resourceCulture);
            }
        }
        
        public static string QueryImportSummaryHeader {
            get {
                return ResourceManager.GetString("QueryImportSummaryHeader", resourceCulture);
            }
        }
        
        public static string QueryLoadErrorTitle {
            get {
                return ResourceManager.GetString("QueryLoadErrorTitle", resourceCulture);
            }
        }
        
        public static string QueryLoadSubHeader {
            get {
                return ResourceManager.GetString("QueryLoadSubHeader", resourceCulture);
            }
        }
        
        public static string QueryLoadSummaryHeader {
            get {
                return ResourceManager.GetString("QueryLoadSummaryHeader", resourceCulture);
            }
        }
        
        public static string QueryName {
            get {
                return ResourceManager.GetString("QueryName", resourceCulture);
            }
        }
        
        public static string RemoveScaleConfigButton {
            get {
                return ResourceManager.GetString("RemoveScaleConfigButton", resourceCulture);
            }
        }
        
        public static string RepresentationAction_Strikethrough {
            get {
                return ResourceManager.GetString("RepresentationAction_Strikethrough", resourceCulture);
            }
        }
        
        public static string RepresentationAction_Underline {
            get {
                return ResourceManager.GetString("RepresentationAction_Underline", resourceCulture);
            }
        }
        
        public static string RepresentationObject_NewText {
            get {
                return ResourceManager.GetString("RepresentationObject_NewText", resourceCulture);
            }
        }
        
        public static string RepresentationObject_ObsoleteBorders {
            get {
                return ResourceManager.GetString("RepresentationObject_ObsoleteBorders", resourceCulture);
            }
        }
        
        public static string RepresentationObject_ObsoleteSymbols {
            get {
                return ResourceManager.GetString("RepresentationObject_ObsoleteSymbols", resourceCulture);
            }
        }
        
        public static string RepresentationObject_ObsoleteText {
            get {
                return ResourceManager.GetString("RepresentationObject_ObsoleteText", resourceCulture);
            }
        }
        
        public static string SaveLegendFile {
            get {
                return ResourceManager.GetString("SaveLegendFile", resourceCulture);
            }
        }
        
        public static string SaveQueryFile {
            get {
                return ResourceManager.GetString("SaveQueryFile", resourceCulture);
            }
        }
        
        public static string SaveQueryFileHeader {
            get {
                return ResourceManager.GetString("SaveQueryFileHeader", resourceCulture);
            }
        }
        
        public static string SelectedLegalStateAbbreviationLabel {
            get {
                return ResourceManager.GetString("SelectedLegalStateAbbreviationLabel", resourceCulture);
            }
        }
        
        public static string SelectLegendFile {
            get {
                return ResourceManager.GetString("SelectLegendFile", resourceCulture);
            }
        }
        
        public static string SelectQueryFile {
            get {
                return ResourceManager.GetString("SelectQueryFile", resourceCulture);
            }
        }
        
        public static string SelectQueryFileHeader {
            get {
                return ResourceManager.GetString("SelectQueryFileHeader", resourceCulture);
            }
        }
        
        public static string SuccessfullyExportedQueries {
            get {
                return ResourceManager.GetString("SuccessfullyExportedQueries", resourceCulture);
            }
        }
        
        public static string SuccessfullyImportQueries {
            get {
                return ResourceManager.GetString("SuccessfullyImportQueries", resourceCulture);
            }
        }
        
        public static string SuccessfullyReadQueries {
            get {
                return ResourceManager.GetString("SuccessfullyReadQueries", resourceCulture);
            }
        }
        
        public static string UnsuccessfullyExportedQueries {
            get {
                return ResourceManager.GetString("UnsuccessfullyExportedQueries", resourceCulture);
            }
        }
        
        public static string UnsuccessfullyImportQueries {
            get {
                return ResourceManager.GetString("UnsuccessfullyImportQueries", resourceCulture);
            }
        }
        
        public static string UnsuccessfullyReadQueries {
            get {
                return ResourceManager.GetString("UnsuccessfullyReadQueries", resourceCulture);
            }
        }
        
        public static string UpdateVariables {
            get {
                return ResourceManager.GetString("UpdateVariables", resourceCulture);
            }
        }
        
        public static string WelcomeTitle {
            get {
                return ResourceManager.GetString("WelcomeTitle", resourceCulture);
            }
        }
    }
}
