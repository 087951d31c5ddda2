using System;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows.Forms;
using Compatibility;
using ControlConfiguration;
using Helpers;

namespace ListViewControls
{
    /// <summary>
    /// Manages data retrieved from the XML Configuration file.
    /// </summary>
    internal class SettingsWrapper
    {

        private readonly ConfigDatabase configuration;
        private ControlInfo[] controls;
        private ControlInfo[] validators; // Validator Fields
        private readonly HybridDictionary typeCache;
        private readonly HybridDictionary specialControls;
        private IDictionary controlMap;

        public SettingsWrapper(ConfigDatabase beConfig)
        {
            this.configuration = beConfig;
            this.typeCache = new HybridDictionary();
            this.specialControls = new HybridDictionary();
        }

        public ConfigDatabase Configuration
        {
            get
            {
                return this.configuration;
            }
        }


        private IDictionary ControlMap
        {
            get
            {
                // Built on first access and cached. Assemblies load and error boxes can appear at
                // that moment, and later configuration changes are not picked up.
                if (controlMap == null)
                    controlMap = BuildControlMap();
                return controlMap;
            }
        }

        /// <summary>
        /// Each call loads the assemblies again and builds a fresh map; the cached ControlMap is
        /// not touched. Entries are keyed by ControlId.
        /// </summary>
        public Pellevio.BuilderEditor.IIndexedDictionary BuildControlMap()
        {
            Pellevio.BuilderEditor.IndexedDictionary list = new Pellevio.BuilderEditor.IndexedDictionary();
            foreach (ConfigDatabase.AssemblyEntry assemblyInfo in this.configuration.Assembly.Rows)
            {
                ConfigDatabase.ControlEntry[] types = assemblyInfo.GetControlRows();
                // Assemblies with no control entries are skipped without being loaded.
                if (types.Length == 0)
                    continue;

                // Attempt to load this assembly.
                bool isLoaded;
                Assembly loadedAssembly = AssemblyLoader.LoadAssembly(assemblyInfo.CodeBase, assemblyInfo.FullName, out isLoaded);

                //Get the base class
                Type baseValidator = loadedAssembly.GetType("System.Web.UI.WebControls.BaseValidator");
                // Prefers the BaseValidator type found in the loaded assembly and falls back to
                // the one this program references. IsSubclassOf only matches against the exact
                // Type object it is given.
                if (baseValidator == null)
                    baseValidator = typeof(System.Web.UI.WebControls.BaseValidator);

                // Keep track of types that fail to load into an array
                ArrayList arrayFailed = new ArrayList();
                foreach (ConfigDatabase.ControlEntry item in types)
                {
                    string fullName = item.TypeName;
                    Type controlType = null;
                    try
                    {
                        // throwOnError is true and matching is case-sensitive. A failure leaves
                        // controlType null, and the entry is skipped.
                        controlType = loadedAssembly.GetType(fullName, true, false);
                    }
                    catch (Exception ex)
                    {
                        if (arrayFailed.IndexOf(fullName) == -1)
                        {
                            // Notify the user if we cannot load the type. 
                            MessageBox.Show(Pellevio.BuilderEditorResources.GetString(
                                "MSG_TYPE_NOT_LOADED_FROM_ASSEMBLY",
                                new object[] { fullName, assemblyInfo.FullName, assemblyInfo.CodeBase, ex.Message }),
                                Pellevio.BuilderEditorResources.GetString("CAPTION_BUILDEREDITOR_CONFIGURATION"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);

                            // We add this tp the failed arry list that says we did try to load it already.
                            arrayFailed.Add(fullName);
                        }
                    }

                    // Is item is null then the user supplied an Invalid control or we found the wrong version of the assembly.
                    if (controlType == null)
                    {
                        // Pass by that element
                        continue;
                    }

                    // Add the found assembly with the valid extracted Type and information from the XML Config File.
                    list.Add(item.FullName, new ControlInfo(item.FullName, controlType, controlType.IsSubclassOf(baseValidator), item.ControlPropertyName));
                }
            }
            return list;
        }

        public ControlSet GetControlSet(string controlId)
        {
            ConfigDatabase.ControlDetailRow control = this.configuration.Mapping.FindByTypeName(controlId);
            // An unknown control id yields a set with all four controls null.
            if (control == null)
                return ControlSet.Empty;
            // A null column counts as empty, which FindControl turns into null. Only the validator
            // slot accepts validator types.
            return new ControlSet(
                    this.FindControl(control.IsAddControlNull() ? string.Empty : control.AddControl, false),  // Add Property
                    this.FindControl(control.IsEditControlNull() ? string.Empty : control.EditControl, false),  // Edit Property
                    this.FindControl(control.IsReadOnlyControlNull() ? string.Empty : control.ReadOnlyControl, false),  // ReadOnly Property
                    this.FindControl(control.IsValidatorControlNull() ? string.Empty : control.ValidatorControl, true) // Validator Property
            );
        }

        /// <summary>
        /// Returns null for a blank id, an id not in the map, or a validator type asked for as a
        /// plain control. A non-validator type is still returned when isValidator is true.
        /// </summary>
        private ControlInfo FindControl(string controlId, bool isValidator)
        {
            // Skip fetching the type for an empty all string.
            if (StringHelper.IsNullOrBlank(controlId))
                return null;

            // Try and get a type for this property.  It might not exist if the user has
            // supplied a wrong control id or tries to set something we don't support 
            // (like a Validator, but with BooleanEdit specified).
            ControlInfo info = null;
            if (this.ControlMap.Contains(controlId))
            {
                info = (ControlInfo)this.ControlMap[controlId];
                if (info.IsBaseValidatorSubclass() && !isValidator)
                    info = null;
            }

            // Finally return the information we found for this control.
            return info;
        }

        public ControlInfo GetControl(string controlId)
        {
            return this.FindControl(controlId, false);
        }

        public ControlInfo GetValidator(string controlId)
        {
            return this.FindControl(controlId, true);
        }
        

        /// <summary>
        /// Splits the map by IsBaseValidatorSubclass. The result follows the map's key order.
        /// </summary>
        private ControlInfo[] GetControls(bool isValidator)
        {
            // Get a list of all the names.
            ArrayList list = new ArrayList(this.ControlMap.Count);
            IEnumerator enumerator = this.ControlMap.Keys.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Get a reference to the current information.
                ControlInfo information = (ControlInfo)this.ControlMap[(string)enumerator.Current];
                // Only add same type requested, Validators or Not.
                if (information.IsBaseValidatorSubclass() == isValidator)
                    list.Add(information);
            }
            ControlInfo[] viewData = new ControlInfo[list.Count];
            list.CopyTo(viewData);
            return viewData;
        }

        /// <summary>
        /// One definition per FormatTemplate row, in table order.
        /// </summary>
        public ValidatorDefinition[] GetValidatorDefinitions()
        {

            // Get the information from the BE Configuration File.
            ConfigDatabase.FormatTemplatesDataTable fields = this.configuration.FormatTemplate;

            // Create an array list to hold our information.
            ArrayList list = new ArrayList();

            string requiredField;
            for (int index = 0; index < fields.Count; index++)
            {
                ConfigDatabase.FormatTemplateEntry field = fields[index];
                // Reset for each row so one row's required marker does not carry over to the next.
                requiredField = string.Empty;

                // Required field enabled and no external control used.
                if (!field.UseExternalControl && field.GenerateRequiredFieldText)
                {
                    // A RequiredFieldAttributes of style="color:red" gives <span style="color:red">*</span>.
                    // Without a style the result is <span >*</span>.
                    if (field.IsRequiredFieldAttributesNull() == false)
                    {
                        // Format a span to set particular span information.
                        // The XML Config param "RequiredFieldAttributes" = sets the style information.
                        requiredField = string.Format("<span {0}>*</span>", field.RequiredFieldAttributes);
                    }
                    else
                    {
                        // We use a span with an empty property.
                        requiredField = string.Format("<span {0}>*</span>", string.Empty);
                    }
                }
                // Add the Column information.
                ValidatorDefinition column = new ValidatorDefinition(
                    field.ID,
                    field.IsTableAttributesNull() ? string.Empty : field.TableAttributes,
                    field.IsRowAttributesNull() ? string.Empty : field.RowAttributes,
                    field.IsTitleAttributesNull() ? string.Empty : field.TitleAttributes,
                    field.IsControlAttributesNull() ? string.Empty : field.ControlAttributes,
                    field.IsValidatorAttributesNull() ? string.Empty : field.ValidatorAttributes,
                    requiredField                                                       // Required Field
                    );

                list.Add(column);
            }

            // Create the new array
            ValidatorDefinition[] items = new ValidatorDefinition[list.Count];
            list.CopyTo(items);

            // We are done wiht the list (return data to the caller)
            return items;
        }

        /// <summary>
        /// Returns the configured constants as name/value pairs.
        /// </summary>
        public IDictionary ToDictionary()
        {
            // HybridDictionary.Add throws on a duplicate or null key, so constant names must be
            // unique and present.
            int count = this.configuration.Constant.Count;

            // Initialize a hybrid collection with a known number of items, 
            // much like an initial buffer size for efficiency. 
            HybridDictionary list = new HybridDictionary(count);

            // Iterate each entry in the XML file and stuff it in the dictionary.
            foreach (ConfigDatabase.ConstantEntry entry in this.configuration.Constant)
            {
                // Add to table
                list.Add(entry.Name, entry.Value);
            }

            // Return the assembled list for rendering later.
            return list;
        }

        /// <summary>
        /// The property values configured for a control: the name of a constant, else the
        /// value itself.
        /// </summary>
        public EventHandlers.ExpressionEntry[] GetRegularProperties(string controlId)
        {
            ConfigDatabase.ControlEntry control = this.configuration.Control.FindByFullName(controlId);
            if (control == null)
                return new EventHandlers.ExpressionEntry[0];
            ConfigDatabase.ConstantProperty[] rows = control.GetConstantPropertyRows();
            EventHandlers.ExpressionEntry[] properties = new EventHandlers.ExpressionEntry[rows.Length];
            for (int i = 0; i < rows.Length; i++)
                properties[i] = new EventHandlers.ExpressionEntry(rows[i].PropertyName, rows[i].IsExpression,
                    rows[i].IsPropertyValueStringNull() ? rows[i].Expression : rows[i].PropertyValue);
            return properties;
        }

        /// <summary>
        /// The HTML attributes configured for a control, read as GetRegularProperties reads
        /// property values.
        /// </summary>
        public EventHandlers.ExpressionEntry[] GetHtmlProperties(string controlId)
        {
            ConfigDatabase.ControlEntry control = this.configuration.Control.FindByFullName(controlId);
            if (control == null)
                return new EventHandlers.ExpressionEntry[0];
            ConfigDatabase.ConstantAttribute[] rows = control.GetHtmlAttAsItems();
            EventHandlers.ExpressionEntry[] attributes = new EventHandlers.ExpressionEntry[rows.Length];
            for (int i = 0; i < rows.Length; i++)
                attributes[i] = new EventHandlers.ExpressionEntry(rows[i].AttributeName, rows[i].IsExpression,
                    rows[i].IsAttributeValueNull() ? rows[i].AttributeExpressionValue : rows[i].AttributeValue);
            return attributes;
        }

        public ControlInfo[] Controls
        {
            get
            {
                // Computed once from the cached map. The array is shared with every caller.
                if (controls == null)
                    controls = this.GetControls(false);
                return controls;
            }
        }

        public ControlInfo[] Validators
        {
            get
            {
                if (validators == null)
                    validators = this.GetControls(true);
                return validators;
            }
        }
    }
}
