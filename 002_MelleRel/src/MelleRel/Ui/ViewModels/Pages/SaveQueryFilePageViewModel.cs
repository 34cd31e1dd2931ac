/*
 * Lets the user pick a target path for a saved query file, stored under the QueryFile key. Its
 * browse handler clears any warning and opens a save dialog filtered for query exports.
 */
using System;
using MelleRel.DomainModel;
using MelleRel.Ui.ViewModels.Pages.Base;
using MelleRel.Ui.Core;
using Microsoft.Win32;

namespace MelleRel.Ui.ViewModels.Pages
{
    internal class SaveQueryFilePageViewModel : FilePageBaseViewModel
    {
        private Translator _translator;

        public SaveQueryFilePageViewModel(Translator translator)
            :base(UseCaseRelatedDataKey.QueryFile)
        {
            _translator = translator ?? throw new ArgumentNullException(nameof(translator));

            ContentHeader = _translator.GetTranslatedString("SaveQueryFile");
            PageHeader = _translator.GetTranslatedString("SaveQueryFileHeader");
        }

        protected override void OnBrowsePrimaryFile()
        {
            Log.Info("[UserAction] User browses for query file.");
            WarningText = null;

            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.CheckPathExists = true;
            saveFile.Filter = _translator.GetTranslatedString("QueryExportFileFilter");

            // Only a confirmed dialog sets PrimaryFileName. Cancelling keeps the previous path.
            if (saveFile.ShowDialog() == true)
            {
                PrimaryFileName = saveFile.FileName;
            }
        }
    }
}
