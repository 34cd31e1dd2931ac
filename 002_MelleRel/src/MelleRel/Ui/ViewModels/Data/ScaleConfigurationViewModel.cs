using CommunityToolkit.Mvvm.ComponentModel;
using MelleRel.DomainModel.Legend.Configuration;

namespace MelleRel.Ui.ViewModels.Data
{
    internal class ScaleConfigurationViewModel : ObservableObject
    {

        #region fields
        private bool _isSelected;
        private ScaleRangeConfiguration _scaleRangeConfiguration;

        #endregion

        #region constructors

        public ScaleConfigurationViewModel(ScaleRangeConfiguration scaleRangeConfiguration)
        {
            ScaleConfiguration = scaleRangeConfiguration;
            _isSelected = false;
        }

        #endregion

        public int FromValue
        {
            get => ScaleConfiguration.FromValue;
            set => SetProperty(ScaleConfiguration.FromValue, value, ScaleConfiguration, (sr, fv) => sr.FromValue = fv);
        }

        public int ToValue
        {
            get => ScaleConfiguration.ToValue;
            set => SetProperty(ScaleConfiguration.ToValue, value, ScaleConfiguration, (sr, tv) => sr.ToValue = tv);
        }

        public double LineFactor
        {
            get => ScaleConfiguration.ScaleFactors.LineFactor;
            set => SetProperty(ScaleConfiguration.ScaleFactors.LineFactor, value, ScaleConfiguration, (sr, lf) => sr.ScaleFactors.LineFactor = lf);
        }

        public double PointFactor
        {
            get => ScaleConfiguration.ScaleFactors.PointFactor;
            set => SetProperty(ScaleConfiguration.ScaleFactors.PointFactor, value, ScaleConfiguration, (sr, pf) => sr.ScaleFactors.PointFactor = pf);
        }

        public double TextFactor
        {
            get => ScaleConfiguration.ScaleFactors.TextFactor;
            set => SetProperty(ScaleConfiguration.ScaleFactors.TextFactor, value, ScaleConfiguration, (sr, tf) => sr.ScaleFactors.TextFactor = tf);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public ScaleRangeConfiguration ScaleConfiguration
        {
            get => _scaleRangeConfiguration;
            private set => _scaleRangeConfiguration = value;
        }
    }
}
