/*
 * Displays the variable section stored under Variables. On each entry it copies the section's
 * title and its definitions into bound properties.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MelleRel.DomainModel.Variable;
using MelleRel.Ui.Core;

namespace MelleRel.Ui.ViewModels.Pages
{
    public class VariableEditorPageViewModel : WizardPageViewModel
    {
        private Collection<VariableDefinition> _variableDefinitions = new ObservableCollection<VariableDefinition>();
        private string _title;

        public override async Task EnteringAsync()
        {
            await base.EnteringAsync();

            // The section is read without a presence check, so a VariableSection is expected under
            // Variables when this page is entered.
            VariableSection variablesSection = Parent.GetUseCaseRelatedData<VariableSection>(UseCaseRelatedDataKey.Variables);
            Title = variablesSection.Title;

            // The existing collection is cleared and refilled rather than replaced, so a view
            // bound to it sees the new definitions.
            _variableDefinitions.Clear();
            variablesSection.VariableDefinitions.ToList().ForEach(d => _variableDefinitions.Add(d));
        }

        public string Title
        {
            get => _title;
            private set => SetProperty(ref _title, value);
        }

        public Collection<VariableDefinition> VariableDefinitions
        {
            get => _variableDefinitions;

            // The setter raises a change notification for VariableDefinitions, so a replacement
            // collection is picked up by bindings.
            set
            {
                _variableDefinitions = value;
                OnPropertyChanged(nameof(VariableDefinitions));
            }
        }
    }
}
