using System;

namespace Pellevio
{
    /// <summary>
    /// Summary description for MessageBox.
    /// </summary>
    internal class BuilderEditorResources
    {
        #region Atributes

        public static BuilderEditorResources Instance = null;

        private System.Resources.ResourceManager m_resourceMan;

        #endregion

        #region Private Members

        /// <summary>
        /// Initiates a new instance of the <see cref="BuilderEditorResources"/> class.
        /// </summary>
        internal BuilderEditorResources()
        {
            // Reads resources named "Pellevio.BuilderEditor" from the assembly that contains this
            // class.
            m_resourceMan = new System.Resources.ResourceManager("Pellevio.BuilderEditor", this.GetType().Module.Assembly);
        }

        #endregion

        #region Public Static Properties

        /// <summary>
        /// Gets the culture used to read the resources; null means the current UI culture.
        /// </summary>
        public static System.Globalization.CultureInfo GetCulture()
        {
            // Returning null makes ResourceManager use the current UI culture of the calling
            // thread.
            return null;
        }

        #endregion

        #region Public Static Operations

        /// <summary>
        /// Gets the shared instance of the <see cref="BuilderEditorResources"/> class.
        /// </summary>
        /// <returns>The shared instance.</returns>
        public static BuilderEditorResources GetInstance()
        {
            if (Instance == null)
            {
                lock (typeof(BuilderEditorResources))
                {
                    if (Instance == null)
                        Instance = new BuilderEditorResources();
                }
            }

            return Instance;
        }

        /// <summary>
        /// Returns the string associated to the key found in the current culture.
        /// </summary>
        /// <param name="key">Requested string key.</param>
        /// <returns>The value associated with the key in the current culture.</returns>
        public static string GetString(string key)
        {
            // Always reads with the culture from GetCulture, so changing that method changes every
            // lookup that does not pass a culture.
            return BuilderEditorResources.GetString(key, BuilderEditorResources.GetCulture());
        }

        /// <summary>
        /// Returns the string associated to the key found in the requested culture.
        /// </summary>
        /// <param name="key">Requested string key.</param>
        /// <param name="culture">Culture where string is found.</param>
        /// <returns>The value associated with the key in the specified main culture.</returns>
        public static string GetString(string key, System.Globalization.CultureInfo culture)
        {
            BuilderEditorResources instance = GetInstance();
            
            if (instance == null)
                return null;

            // ResourceManager returns null for a key it cannot find, so callers may receive null
            // here.
            return instance.m_resourceMan.GetString(key, culture);
        }

        /// <summary>
        /// Obtains resource associated with corresponding key in current culture and formats it according to customizable arguments.
        /// </summary>
        /// <param name="key">Requested string key.</param>
        /// <param name="args">Format arguments of the requested resource output.</param>
        /// <returns>The formatted text corresponding to the requested key in the current culture.</returns>
        public static string GetString(string key, params object[] args)
        {
            // A call with a key and one CultureInfo binds to the culture overload rather than to
            // this params form. Any other single argument is used as a format argument.
            return BuilderEditorResources.GetString(key, BuilderEditorResources.GetCulture(), args);
        }

        /// <summary>
        /// Obtains resource associated with corresponding key in the requested culture and formats it according to customizable arguments.
        /// </summary>
        /// <param name="key">Requested string key.</param>
        /// <param name="culture">Culture where string is found.</param>
        /// <param name="args">Format arguments of the requested resource output.</param>
        /// <returns>The formatted text corresponding to the requested key in the specified culture.</returns>
        public static string GetString(string key, System.Globalization.CultureInfo culture, params object[] args)
        {
            BuilderEditorResources instance = GetInstance();

            if (instance == null)
                return null;

            string format = instance.m_resourceMan.GetString(key, culture);
            
            // Formatting only happens when arguments are given, so a format string without
            // arguments is returned unchanged.
            return (args != null && args.Length > 0) ? String.Format(format, args) : format;
        }

        #endregion
    }
}
