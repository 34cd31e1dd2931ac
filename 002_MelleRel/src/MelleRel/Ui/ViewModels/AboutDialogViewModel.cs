namespace MelleRel.Ui.ViewModels
{
    #region Using Directives

    using System;

    using CommunityToolkit.Mvvm.ComponentModel;

    using MelleRel.Common;

    #endregion

    #region class Definition

    public class AboutDialogViewModel : ObservableObject
    {
        #region Private Fields

        private string _assemblyName;

        private string _assemblyVersion;

        private string _assemblyCopyright;

        private string _assemblyProduct;

        #endregion

        #region Constructors

        /// <summary>
        /// The reader must not be null, because its four properties are read here without a check.
        /// Each value is read once, so a later change in the reader is not reflected.
        /// </summary>
        public AboutDialogViewModel(AssemblyInfoReader assemblyInfoReader)
        {
            AssemblyProduct = assemblyInfoReader.Product;
            // The reader's Title, not a property named Name, is what fills AssemblyName.
            AssemblyName = assemblyInfoReader.Title;
            AssemblyVersion = assemblyInfoReader.Version;
            AssemblyCopyright = assemblyInfoReader.Copyright;
        }

        #endregion

        #region Public Properties

        public string AssemblyProduct
        {
            get
            {
                return _assemblyProduct;
            }

            private set
            {
                SetProperty(ref _assemblyProduct, value);
            }
        }

        public string AssemblyName
        {
            get
            {
                return _assemblyName;
            }

            private set
            {
                SetProperty(ref _assemblyName, value);
            }
        }

        public string AssemblyVersion
        {
            get
            {
                return _assemblyVersion;
            }

            private set
            {
                SetProperty(ref _assemblyVersion, value);
            }
        }

        public string AssemblyCopyright
        {
            get
            {
                return _assemblyCopyright;
            }

            private set
            {
                SetProperty(ref _assemblyCopyright, value);
            }
        }

        #endregion
    }

    #endregion
}
