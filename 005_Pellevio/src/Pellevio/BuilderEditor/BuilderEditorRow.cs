using System;
using System.Collections;
using System.ComponentModel;

namespace Pellevio.BuilderEditor
{
    #region BuilderEditorRow

    /// <summary>
    /// One field of the record: the controls of the item templates that show and edit it, and how
    /// its value is checked and typed when the control extracts it.
    /// </summary>
    public class BuilderEditorRow
    {
        /// <summary>
        /// Name of the record's field; the key of the field in Values, Keys and OldValues.
        /// </summary>
        [DefaultValue("")]
        public string FieldName { get; set; } = string.Empty;

        /// <summary>
        /// Type the extracted value is converted to.
        /// </summary>
        [DefaultValue(TypeCode.String)]
        public TypeCode FieldType { get; set; } = TypeCode.String;

        /// <summary>
        /// When false the field is required; when true an empty value is extracted as DBNull.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowNullValues { get; set; } = true;

        /// <summary>
        /// Regular expression a non-empty value must match as a whole.
        /// </summary>
        [DefaultValue("")]
        public string ValidationExpression { get; set; } = string.Empty;

        [DefaultValue("")]
        public string ExpressionErrorMessage { get; set; } = string.Empty;

        /// <summary>
        /// Message for an empty required field; RequiredFieldText of the control when blank.
        /// </summary>
        [DefaultValue("")]
        public string NullValueErrorMessage { get; set; } = string.Empty;

        /// <summary>
        /// Value the add control starts with; a value equal to it counts as empty.
        /// </summary>
        [DefaultValue("")]
        public string InitialValue { get; set; } = string.Empty;

        /// <summary>
        /// ID of the control of the add item template that holds the field's value.
        /// </summary>
        [DefaultValue("")]
        public string AddControl { get; set; } = string.Empty;

        /// <summary>
        /// Configured control type of the add control.
        /// </summary>
        [DefaultValue("")]
        public string AddControlId { get; set; } = string.Empty;

        /// <summary>
        /// Property of the add control that holds the value, such as Text.
        /// </summary>
        [DefaultValue("")]
        public string AddProperty { get; set; } = string.Empty;

        [DefaultValue("")]
        public string EditControl { get; set; } = string.Empty;

        [DefaultValue("")]
        public string EditControlId { get; set; } = string.Empty;

        [DefaultValue("")]
        public string EditProperty { get; set; } = string.Empty;

        [DefaultValue("")]
        public string ReadOnlyControl { get; set; } = string.Empty;

        [DefaultValue("")]
        public string ReadOnlyControlId { get; set; } = string.Empty;

        [DefaultValue("")]
        public string ValidatorControlId { get; set; } = string.Empty;
    }
    #endregion

    #region BuilderEditorRowCollection

    /// <summary>
    /// The rows of the control, written as inner markup of its Rows property.
    /// </summary>
    public class BuilderEditorRowCollection : CollectionBase
    {
        public BuilderEditorRow this[int index]
        {
            get { return (BuilderEditorRow)List[index]; }
        }

        public int Add(BuilderEditorRow row)
        {
            return List.Add(row);
        }
    }
    #endregion
}
