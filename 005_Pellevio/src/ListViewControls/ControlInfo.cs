using System;

namespace ListViewControls
{
	/// <summary>
	/// Describes a configured control type and its edit property.
	/// </summary>
    internal class ControlInfo
    {
        private Type controlType;
        private bool isBaseValidatorSubclass;
        private string controlId;
        private string editProperty;

        public static readonly ControlInfo None;

        // static ctor
        static ControlInfo()
        {
            // Placeholder entry shown as "(None)". Its ControlType stays null, and it is not a
            // validator.
            None = new ControlInfo("(None)", false, string.Empty);
        }

        /// <summary>
        /// Chains to the private constructor and then sets the type. Only None lacks a type.
        /// </summary>
        public ControlInfo(string controlId, Type controlType, bool isBaseValidatorSubClass, string editProperty) :
            this(controlId, isBaseValidatorSubClass, editProperty)
            {
                this.controlType = controlType;
            }

        private ControlInfo(string controlId, bool isBaseValidatorSubClass, string editProperty)
        {
            this.controlId = controlId;
            this.isBaseValidatorSubclass = isBaseValidatorSubClass;
            this.editProperty = editProperty;
        }

        /// <summary>
        /// True if Editor uses a subclass of the BaseValidator
        /// </summary>
        public bool IsBaseValidatorSubclass()
        {
            return this.isBaseValidatorSubclass;
        }

        /// <summary>
        /// Gets the ControlId.
        /// </summary>
        public string ControlId
        {
            get
            {
                return this.controlId;
            }
        }

        /// <summary>
        /// Gets the Edit or Associtated PropertyName.
        /// </summary>
        public string EditProperty
        {
            get
            {
                return this.editProperty;
            }
        }

        /// <summary>
        /// Gets the control Type.
        /// </summary>
        public Type ControlType
        {
            get
            {
                return this.controlType;
            }
        }

        /// <summary>
        /// Returns the ControlID.
        /// </summary>
        public override string ToString()
        {
            // List and combo boxes show entries by this text.
            return this.controlId;
        }
    }
}
