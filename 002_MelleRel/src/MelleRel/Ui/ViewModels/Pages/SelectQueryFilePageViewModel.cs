/*
 * Lets the user pick an existing query file to load. The page subscribes to its own
 * PropertyChanged event. Each time PrimaryFileName changes, ILegendManager validates the file and
 * looks for a variable section in it. When a section is found, it is stored under Variables and
 * the navigation trigger becomes OptionalUserRequest; otherwise the trigger is Normal. A
 * ParseException shows a translated warning and disables Next, and Dispose removes the
 * self-subscription.
 */
using System;
using System.ComponentModel;
using MelleRel.Common;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Variable;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.Core;
using MelleRel.Ui.Navigation;
using MelleRel.Ui.ViewModels.Pages.Base;
using Microsoft.Win32;

namespace MelleRel.Ui.ViewModels.Pages
{
    internal class SelectQueryFilePageViewModel : FilePageBaseViewModel, IDisposable
    {
        private ILegendManager _legendManager;
        private Translator _translator;

        private bool disposedValue;

        public SelectQueryFilePageViewModel(ILegendManager legendManager, Translator translator)
            :base(UseCaseRelatedDataKey.QueryFile)
        {
            _legendManager = legendManager ?? throw new ArgumentNullException(nameof(legendManager));
            _translator = translator ?? throw new ArgumentNullException(nameof(translator));

            ContentHeader = _translator.GetTranslatedString("SelectQueryFile");
            PageHeader = _translator.GetTranslatedString("SelectQueryFileHeader");

            // The page listens to its own notifications. This handler is removed again in Dispose.
            PropertyChanged += OnPropertyChanged;
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        protected override void OnBrowsePrimaryFile()
        {
            Log.Info("[UserAction] User browses for query file.");
            WarningText = null;

            OpenFileDialog openFile = new OpenFileDialog
            {
                CheckFileExists = true,
                Filter = _translator.GetTranslatedString("QueryImportFileFilter")
            };

            if (openFile.ShowDialog() == true)
            {
                PrimaryFileName = openFile.FileName;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    PropertyChanged -= OnPropertyChanged;
                }

                disposedValue = true;
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only PrimaryFileName changes trigger validation. Every other property notification
            // is ignored.
            if (e.PropertyName == nameof(PrimaryFileName))
            {
                try
                {
                    // The file type returned by validation is passed on so the variable section is
                    // read according to that type.
                    ExportFileType fileType = _legendManager.ValidateQueryFile(PrimaryFileName);
                    VariableSection variablesSection = _legendManager.GetVariableSection(PrimaryFileName, fileType);
                    if (variablesSection is not null)
                    {
                        TriggerForNavigationPath = NavigationTrigger.OptionalUserRequest;
                        // This is the VariableSection that QueryLoadSummaryPageViewModel and
                        // VariableEditorPageViewModel read under the same key.
                        Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.Variables, variablesSection);
                    }
                    else
                    {
                        // Without a variable section, this branch does not remove any Variables
                        // entry stored for an earlier file.
                        TriggerForNavigationPath = NavigationTrigger.Normal;
                    }
                }
                catch (ParseException ex)
                {
                    Log.Error(ex.Message);
                    WarningText = _translator.GetTranslatedString(ex.ErrorCode.ToString(), ex.Parameters);
                    CanNavigateNext = false;
                }
            }
        }
    }
}
