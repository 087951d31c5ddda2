using System;
using System.Resources;
using System.Web;
using System.Collections.Specialized;
using System.Collections;
using System.Web.Caching;
using System.IO;
using System.Globalization;

using Pellevio.BuilderEditor;
using Helpers;

namespace Pellevio.Resources
{
    /// <summary>
    /// Obtiene los datos localizados de los recursos según se establezca tanto para la configuración de ASP.NET como el sitio ASP.NET.
    /// </summary>
    internal class LocalizedStrings 
    { 
        #region Campos Privados
        
        /// <summary>
        /// Colección de administradores de recursos.
        /// </summary>
        private ListDictionary m_resourceManagers;

        /// <summary>
        /// Holds the single shared instance once GetInstance has created it; it stays null until
        /// the first call.
        /// </summary>
        public static LocalizedStrings Instance = null;
                
        #endregion
                            
        #region Miembros Privados

        /// <summary>
        /// Inicializa la clase <see cref="LocalizedStrings"/>.
        /// </summary>
        internal LocalizedStrings() 
        {                    
            // The cache maps a LocalizationType name to its ResourceManager, so each language gets
            // its manager created once and reused.
            m_resourceManagers = new ListDictionary();            
        }

        /// <summary>
        /// Obtiene el administrador de recursos correspondiente al ensamblado especificado en el parámetro.
        /// </summary>
        /// <param name="langSet">Tipo de recurso según idioma a obtener.</param>
        /// <returns>El administrador de recursos que gestiona los datos localizados de los recursos.</returns>
        private ResourceManager GetResourceManager(string langSet)
        {
            // The first check runs without the lock so that later lookups of a language already
            // cached do not wait on other threads.
            if (m_resourceManagers[langSet] == null)
            {
                // The lock is on the shared instance, so only one manager is created per language
                // even when first requests arrive at the same time.
                lock (this)
                {
                    // This second check is needed because another thread may have added the
                    // manager while this one waited for the lock.
                    if (m_resourceManagers[langSet] == null)
                        m_resourceManagers[langSet] = new ResourceManager(
                            "Pellevio.Resources.Strings." + langSet,
                            this.GetType().Module.Assembly);
                }
            }

            // By this point the entry for langSet always exists, so the cast never sees null.
            return (ResourceManager)m_resourceManagers[langSet];
        }

        #endregion
                                            
        #region Métodos Estáticos Públicos

        /// <summary>
        /// Obtiene la instancia única de la clase <see cref="LocalizedStrings"/>.
        /// </summary>
        /// <returns>La instancia compartida.</returns>
        public static LocalizedStrings GetInstance()
        {
            // This uses the same check, lock, check pattern as GetResourceManager, so a single
            // instance is built even on concurrent first calls.
            if (Instance == null)
            {
                // The lock is on the type object because no instance exists yet to lock on.
                lock (typeof(LocalizedStrings))
                {
                    if (Instance == null)
                        Instance = new LocalizedStrings();
                }
            }

            return Instance;
        }

        /// <summary>
        /// Obtiene el valor localizado de la clave especificada con el culture para la currentUICulture e idioma del recurso especificado i.e. assemblies satélites.
        /// </summary>
        /// <param name="key">Cadena clave que representa el valor de recursos localizable</param>
        /// <param name="resourceLanguage">Tipo de recurso según idioma</param>
        /// <returns>La cadena que representa el valor solicitado</returns>
        public static string GetString3(string key, LocalizationType resourceLanguage)
        {
            LocalizedStrings localize = GetInstance();
            
            if (localize == null)
                return null;

            // The resource base name is built from the enum member's name, so English looks up
            // "Pellevio.Resources.Strings.English". Renaming a LocalizationType member changes
            // which resource is read.
            string phrase = localize.GetResourceManager(resourceLanguage.ToString()).GetString(key);
            
            // A missing key is never returned as null to the caller; it becomes an HttpException
            // that names the key.
            if (phrase == null)
            {
                string errorMessage = "EX_STRING_NOT_FOUND_IN_SATELLITE_ASSEMBLIES";
                
                throw new HttpException(
                        BuilderEditorResources.GetString(
                            errorMessage,
                            key));
            }

            return phrase;
        }

        /// <summary>
        /// Obtiene el valor localizado de la clave especificada con el culture para la currentUICulture e idioma del recurso especificado en un archivo de texto de la carpeta Localization.
        /// </summary>
        /// <param name="key">Cadena clave que representa el valor de recursos localizable</param>
        /// <param name="cultureInfo">Tipo cultura de idioma</param>
        /// <returns>La cadena que representa el valor solicitado</returns>
        public static string GetString5(string key, System.Globalization.CultureInfo cultureInfo)        
        {
            LocalizedStrings localize = GetInstance();

            if(localize == null)
                return null;

            return localize.GetStringFromCustomCultures(key, cultureInfo);
        }

        /// <summary>
        /// Obtiene un valor localizable para la clave especificada con el culture para la currentUICulture e idioma del recurso especificado, y lo devuelve estructurado de acuerdo al patrón de formato especificado.
        /// </summary>
        /// <param name="key">Cadena clave que representa el valor en el recurso</param>
        /// <param name="resourceLanguage">Tipo de idioma</param>
        /// <param name="args">Formatos a aplicar al valor de recurso</param>
        /// <returns>La cadena que representa el valor solicitado</returns>
        public static string GetString2(string key, LocalizationType resourceLanguage, params object[] args)        
        {
            LocalizedStrings localize = GetInstance();

            if (localize == null)
                return null;

            // This lookup is the same as in GetString3, so both methods report a missing key in
            // the same way.
            string phrase = localize.GetResourceManager(resourceLanguage.ToString()).GetString(key);
            
            if (phrase == null)
            {
                string errorMessage = "EX_STRING_NOT_FOUND_IN_SATELLITE_ASSEMBLIES";

                throw new HttpException(BuilderEditorResources.GetString(errorMessage, key));
            }
            else
            {
                // Formatting only happens when arguments are given, so a phrase with literal
                // braces is returned untouched when args is null or empty.
                return (args != null && args.Length > 0) ? String.Format(phrase, args) : phrase;
            }            
        }
        /// <summary>
        /// Obtiene un valor localizable para la clave especificada con el culture para la currentUICulture e idioma del recurso especificado en un archivo de texto de la carpeta Localization, y lo devuelve estructurado de acuerdo al patrón de formato especificado.
        /// </summary>
        /// <param name="key">Cadena clave que representa el valor en el recurso</param>
        /// <param name="cultureInfo">Tipo cultura de idioma</param>
        /// <param name="args">Formatos a aplicar al valor de recurso</param>
        /// <returns>La cadena que representa el valor solicitado</returns>
        public static string GetString4(string key, System.Globalization.CultureInfo cultureInfo, params object[] args)
        {
            LocalizedStrings localize = GetInstance();

            if(localize == null)
                return null;

            string phrase = localize.GetStringFromCustomCultures(key, cultureInfo);

            // The phrase here is never null, because GetStringFromCustomCultures throws for a
            // missing key.
            return (args != null && args.Length > 0) ? String.Format(phrase, args) : phrase;
        }

        #endregion                        
                                                
        #region Métodos Privados

        /// <summary>
        /// Obtiene el valor localizado de la clave especificada en un archivo de texto de la carpeta Localization con nombre '{0}.txt' donde [0] representa el Culture especificado en el parámetro.
        /// </summary>
        /// <param name="key">Cadena clave que representa el valor de recursos localizable</param>        
        /// <param name="cultureInfo">Tipo cultura de idioma</param>
        /// <returns>La cadena que representa el valor solicitado</returns>
        private string GetStringFromCustomCultures(string key, System.Globalization.CultureInfo cultureInfo)
        {
            // HttpContext.Current.Cache is shared by the whole application, so every instance and
            // request sees one table per culture. For culture "es-ES" the key is "!_es-ES".
            string cacheKey = "!_" + cultureInfo.Name;

            // Every call here needs a live HttpContext; outside a request, HttpContext.Current is
            // null.
            if (HttpContext.Current.Cache[cacheKey] == null) 
            {
                lock(this)
                {
                    // This second check under the lock keeps the file from being parsed twice when
                    // two requests miss the cache together.
                    if (HttpContext.Current.Cache[cacheKey] == null)
                    {
                        // The file is read from "<application root>\Localization\<culture
                        // name>.txt". For example, culture "fr-FR" reads Localization\fr-FR.txt.
                        string fileName = Path.Combine(HttpContext.Current.Request.PhysicalApplicationPath, "Localization" + Path.DirectorySeparatorChar + cultureInfo.Name + ".txt");
                        System.IO.StreamReader br;

                        // Abrir archivo
                        br = null;
                        try
                        {
                            br = new StreamReader(fileName);
                        }
                        catch(Exception E)
                        {
                            // An open failure is wrapped so that the message carries both the full
                            // path and the original reason.
                            throw new HttpException(BuilderEditorResources.GetString("EX_CULTURE_FILE_NOT_OPENED", fileName, E.Message));
                        }
                        
                        // Colección de cadenas localizadas a devolver en el método
                        System.Collections.Hashtable stringCollection = new Hashtable(10);

                        String line;
                        int lineNumber = 0;

                        // Todas las líneas del archivo a procesar
                        try
                        {
                            // Any bad line stops the whole load, and nothing is cached, so the
                            // next request reads the file again.
                            while ((line = br.ReadLine()) != null)
                            {
                                lineNumber++;

                                // Ignorar líneas en blanco
                                if(line.Trim().Length == 0)
                                    continue;

                                // Valores de línea actual del archivo
                                string[] structure = line.Split('=');

                                // A line must contain exactly one '='. "A=b" is valid, but "A=b=c"
                                // splits into 3 parts and is rejected, so values cannot contain
                                // '='.
                                if(structure.Length != 2)
                                    throw new HttpException(
                                        BuilderEditorResources.GetString(
                                            "EX_INVALID_CULTURE_FILE_LINE",
                                            lineNumber.ToString(),
                                            fileName,
                                            line));  
                                    

                                // Limpiar valores (lado izq del igual) en caso de leer puys y espacios
                                string keyValue = structure[0].Trim();

                                // Keys and values are trimmed. A key made only of spaces counts as
                                // missing.
                                if(StringHelper.IsNullOrBlank( keyValue ))
                                    throw new HttpException(
                                        BuilderEditorResources.GetString(
                                            "EX_UNDEFINED_KEY_VALUE_IN_LOCALIZED_STRING",
                                            lineNumber.ToString(),
                                            fileName,
                                            line));  
                                    
                                // Limpiar valores (lado der del igual) en caso de leer puys y espacios        
                                string value = structure[1].Trim();

                                // Empty values are rejected, so every cached entry holds non-blank
                                // text.
                                if(StringHelper.IsNullOrBlank(value))
                                    throw new HttpException(
                                        BuilderEditorResources.GetString(
                                            "EX_UNDEFINED_VALUE_IN_LOCALIZED_STRING",
                                            lineNumber.ToString(),
                                            fileName,
                                            line));
                                    
                                // Validar si ya existe una clave idéntica
                                if(stringCollection.Contains(keyValue))
                                    throw new HttpException(
                                        BuilderEditorResources.GetString(
                                            "EX_DUPLICATED_KEY_VALUE_IN_CULTURE_FILE",
                                            keyValue,
                                            lineNumber.ToString(),
                                            fileName,
                                            line));
                        

                                // Adicionar por programa
                                stringCollection.Add(keyValue, value);
                            }
                        }
                        finally
                        {
                            // Cerrar archivo
                            br.Close();
                        }

                        // Mantener caché de cadenas para posteriores accesos
                        HttpContext.Current.Cache.Insert(cacheKey, stringCollection, new CacheDependency(fileName));
                    }
                }
            }

            // Obtener el valor de la clave especificada en la colección
            Hashtable collection = (Hashtable)HttpContext.Current.Cache[cacheKey]; 
            // The table is read back from the cache rather than from the local variable, so hits
            // and fresh loads take the same path.
            string phrase = (string)(collection[key]);

            // The CacheDependency on the file drops the table when the file changes, and the next
            // call reloads it.
            if(phrase == null)
            {
                throw new HttpException(BuilderEditorResources.GetString(
                "EX_STRING_NOT_FOUND_IN_CUSTOM_CULTURE",
                key,
                cultureInfo.Name + ".txt"));
            }

            return phrase;
        }
      
        #endregion                            
    }
}
