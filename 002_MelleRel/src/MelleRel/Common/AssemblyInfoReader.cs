using System;
using System.Reflection;
using System.IO;
using MelleRel.DomainModel;

namespace MelleRel.Common
{
    /// <summary>
    /// The AssemblyInfoReader retrieves data to be shown in the About Box.
    /// </summary>
    public class AssemblyInfoReader
    {
        private readonly Assembly _assembly;
        private readonly Translator _translator;
        
        /// <summary>
        /// Both dependencies are required, so a null for either throws ArgumentNullException here
        /// rather than on the first property read.
        /// </summary>
        public AssemblyInfoReader(Assembly assembly, Translator translator)
        {
            _assembly = assembly ?? throw new ArgumentNullException(nameof(assembly));
            _translator = translator ?? throw new ArgumentNullException(nameof(translator));
        }

        public string Title
        {
            get
            {
                var attribute = GetAttribute<AssemblyTitleAttribute>();
                if (attribute != null)
                {
                    return attribute.Title;
                }

                // Without a title attribute, the code base path is cut down to its file name
                // without extension, so a code base ending in Tool.exe yields Tool.
                return Path.GetFileNameWithoutExtension(_assembly.CodeBase).Trim();
            }
        }

        public string Description
        {
            get
            {
                var attribute = GetAttribute<AssemblyDescriptionAttribute>();
                if (attribute != null)
                {
                    return attribute.Description;
                }

                return _translator.GetTranslatedString("NotApplicable");
            }
        }

        public string Version
        {
            get
            {
                // The version comes from the assembly name rather than from an attribute, so it is
                // the assembly's own version number.
                var name = this._assembly.GetName();
                var version = name.Version;
                if (version != null)
                {
                    return version.ToString();
                }

                return _translator.GetTranslatedString("NotApplicable");
            }
        }

        public string Product
        {
            get
            {
                var attribute = GetAttribute<AssemblyProductAttribute>();
                if (attribute != null)
                {
                    return attribute.Product;
                }

                return _translator.GetTranslatedString("NotApplicable");
            }
        }

        public string Copyright
        {
            get
            {
                var attribute = GetAttribute<AssemblyCopyrightAttribute>();
                if (attribute != null)
                {
                    return attribute.Copyright;
                }

                return _translator.GetTranslatedString("NotApplicable");
            }
        }

        /// <summary>
        /// Returns the single attribute of type T, or null when the assembly has none, and the
        /// properties use that null to choose their fallback.
        /// </summary>
        private T GetAttribute<T>() where T : Attribute
        {
            return (T)_assembly.GetCustomAttribute(typeof(T));
        }
    }
}
