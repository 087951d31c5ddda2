/*
 * Describes one named validator layout: an id, a table attribute string and a ValidationRow built
 * from the other five constructor arguments. SettingsWrapper.GetValidatorDefinitions creates one
 * per FormatTemplate row. ControlSet groups the add, edit, read-only and validator ControlInfo for
 * one control, and any of the four may be null.
 */
using System;
using Helpers;
using ListViewControls;

namespace Compatibility
{
    // Values supplied to List
    internal class ValidatorDefinition
    {
        /// <summary>
        /// The static constructor creates both shared instances. Their Row objects are mutable, so
        /// using the setters or Clear on them changes what every user of Empty or None sees.
        /// </summary>
        public static readonly ValidatorDefinition Empty;
        /// <summary>
        /// None carries the id "(None)", which ToString shows; all its other fields are empty
        /// strings.
        /// </summary>
        public static readonly ValidatorDefinition None;
        public string Id
        {
            get
            {
                return StringHelper.OrEmpty(this.id);
            }
        }
        static ValidatorDefinition()
        {
            ValidatorDefinition.None = new ValidatorDefinition("(None)", String.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            ValidatorDefinition.Empty = new ValidatorDefinition(String.Empty, String.Empty, String.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }
        public string Table
        {
            get
            {
                return StringHelper.OrEmpty(this.table);
            }
        }
        public override string ToString()
        {
            return this.id.ToString();
        }
        private string id;
        private string table;
        /// <summary>
        /// Created once in the constructor and returned by Row as the same object, so changes made
        /// through Row stay in this definition.
        /// </summary>
        private ValidationRow row;
        public ValidatorDefinition(string id, string table, string row, string columnTitle, string columnEditControl, string columnValidator, string requiredFieldText)
        {
            this.id = id;
            this.table = table;
            this.row = new ValidationRow(row, columnTitle, columnEditControl, columnValidator, requiredFieldText);
        }
        public ValidationRow Row
        {
            get
            {
                return this.row;
            }
        }
    }
    // Set of controls used to add, edit, display and validate a value.
    internal struct ControlSet
    {
        /// <summary>
        /// Returns a new set with all four controls null. This is the same result GetControlSet
        /// returns when the mapping has no row, so callers must check each property for null.
        /// </summary>
        public static ControlSet Empty
        {
            get
            {
                return new ControlSet(null, null, null, null);
            }
        }
        private ControlInfo editControl;
        private ControlInfo validatorControl;
        private ControlInfo readOnlyControl;
        private ControlInfo addControl;
        public ControlInfo AddControl
        {
            get
            {
                return this.addControl;
            }
        }
        public ControlInfo EditControl
        {
            get
            {
                return this.editControl;
            }
        }
        public ControlInfo ReadOnlyControl
        {
            get
            {
                return this.readOnlyControl;
            }
        }
        public ControlInfo ValidatorControl
        {
            get
            {
                return this.validatorControl;
            }
        }
        public ControlSet(ControlInfo addControl, ControlInfo editControl, ControlInfo readOnlyControl, ControlInfo validatorControl)
        {
            this.addControl = addControl;
            this.editControl = editControl;
            this.readOnlyControl = readOnlyControl;
            this.validatorControl = validatorControl;
        }
    }
}
