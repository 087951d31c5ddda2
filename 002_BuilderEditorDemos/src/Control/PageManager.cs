/*
 * Reads named values from the current page request as a string, boolean or enum, through one
 * shared instance got from Instance. Each getter uses found to report whether the request held the
 * name. When the name is absent it returns a default, so a caller can tell a missing value from
 * one that parsed to the default.
 */
using System;
using System.Web.UI;

namespace BuilderEditorDemos.Control
{
    public class PageManager
    {
        private static PageManager _instance;
        private PageManager()
        {
        }

        #region PageManager Members

        /// <summary>
        /// Gets a singleton instance of the manager class.
        /// </summary>
        public static PageManager Instance
        {
            get 
            {
                // Checking before locking skips the lock once the instance exists; the second
                // check inside the lock stops two threads that both saw null from each creating an
                // instance.
                if (_instance == null)
                {
                    lock(typeof(PageManager))
                    {
                        if (_instance == null)
                            _instance = new PageManager();
                    }
                }
                return _instance; 
            }
        }

        public string GetStringValue(Page page, string valueId, out bool found)
        {
            if (valueId == null) throw new ArgumentNullException("valueId");

            // This is set before any return so the out parameter is assigned on every path.
            found = false;

            // HttpRequest's indexer looks the name up across the query string, form, cookies and
            // server variables, and returns null if it finds nothing.
            string tempValue = page.Request[valueId];
            if (tempValue == null)
                return String.Empty;

            found = true;
            return tempValue;
        }

        public bool GetBooleanValue(Page page, string valueId, out bool found)
        {
            if (valueId == null) throw new ArgumentNullException("valueId");

            found = false;

            string tempValue = page.Request[valueId];
            if (tempValue == null)
                return false;

            bool val;

            try
            {
                // Parse accepts "true" or "false" in any case; "1" or "yes" fails and becomes an
                // ArgumentException naming valueId.
                val = Boolean.Parse(tempValue);
            }
            catch
            {
                throw new ArgumentException(string.Format("Invalid boolean value: '{0}'", tempValue), "valueId");
            }
            found = true;
            return val;
        }

        public object GetEnumValue(Page page, string valueId, Type enumType, out bool found)
        {
            if (valueId == null) throw new ArgumentNullException("valueId");

            found = false;

            string tempValue = page.Request[valueId];
            if (tempValue == null)
                return null;

            object val;

            try
            {
                // Matching ignores case, so "red" finds a member named Red.
                val = System.Enum.Parse(enumType, tempValue, true);
            }
            catch
            {
                throw new ArgumentException(string.Format("Invalid '{0}' enumeration value: '{1}'", enumType.ToString(), tempValue), "valueId");
            }

            found = true;
            return val;
        }
        #endregion


    }
}
