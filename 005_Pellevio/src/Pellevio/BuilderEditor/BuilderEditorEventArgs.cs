using System;
using System.ComponentModel;

namespace Pellevio.BuilderEditor
{
    #region Data operations

    /// <summary>
    /// Data for <see cref="BuilderEditor.ItemInserting"/>: the values extracted from the add item.
    /// </summary>
    public class BuilderEditorInsertEventArgs : CancelEventArgs
    {
        public BuilderEditorInsertEventArgs(IIndexedDictionary values)
        {
            Values = values;
        }

        public IIndexedDictionary Values { get; private set; }
    }

    /// <summary>
    /// Data for <see cref="BuilderEditor.ItemUpdating"/>: the record's keys, the values extracted
    /// from the edit item and the values the record had when it was bound.
    /// </summary>
    public class BuilderEditorUpdateEventArgs : CancelEventArgs
    {
        public BuilderEditorUpdateEventArgs(IIndexedDictionary keys, IIndexedDictionary values, IIndexedDictionary oldValues)
        {
            Keys = keys;
            Values = values;
            OldValues = oldValues;
        }

        public IIndexedDictionary Keys { get; private set; }

        public IIndexedDictionary Values { get; private set; }

        public IIndexedDictionary OldValues { get; private set; }
    }

    /// <summary>
    /// Data for <see cref="BuilderEditor.ItemDeleting"/>: the record's keys and its values when it
    /// was bound.
    /// </summary>
    public class BuilderEditorDeleteEventArgs : CancelEventArgs
    {
        public BuilderEditorDeleteEventArgs(IIndexedDictionary keys, IIndexedDictionary values)
        {
            Keys = keys;
            Values = values;
        }

        public IIndexedDictionary Keys { get; private set; }

        public IIndexedDictionary Values { get; private set; }
    }

    /// <summary>
    /// Status of a finished data operation. StatusMessage and ShowStatusMessage come pre-filled
    /// from the control's StatusSettings; the control shows what the handlers leave.
    /// </summary>
    public abstract class BuilderEditorStatusEventArgs : EventArgs
    {
        protected BuilderEditorStatusEventArgs(string statusMessage, bool showStatusMessage)
        {
            StatusMessage = statusMessage;
            ShowStatusMessage = showStatusMessage;
        }

        public string StatusMessage { get; set; }

        public bool ShowStatusMessage { get; set; }
    }

    /// <summary>
    /// Data for <see cref="BuilderEditor.ItemInserted"/>. KeepAddMode keeps the add item for the
    /// next record instead of returning to the default mode.
    /// </summary>
    public class BuilderEditorInsertedEventArgs : BuilderEditorStatusEventArgs
    {
        public BuilderEditorInsertedEventArgs(string statusMessage, bool showStatusMessage) : base(statusMessage, showStatusMessage)
        {
        }

        public bool KeepAddMode { get; set; }
    }

    /// <summary>
    /// Data for <see cref="BuilderEditor.ItemUpdated"/>. KeepEditMode keeps the edit item instead
    /// of returning to the default mode.
    /// </summary>
    public class BuilderEditorUpdatedEventArgs : BuilderEditorStatusEventArgs
    {
        public BuilderEditorUpdatedEventArgs(string statusMessage, bool showStatusMessage) : base(statusMessage, showStatusMessage)
        {
        }

        public bool KeepEditMode { get; set; }
    }

    /// <summary>
    /// Data for <see cref="BuilderEditor.ItemDeleted"/>.
    /// </summary>
    public class BuilderEditorDeletedEventArgs : BuilderEditorStatusEventArgs
    {
        public BuilderEditorDeletedEventArgs(string statusMessage, bool showStatusMessage) : base(statusMessage, showStatusMessage)
        {
        }
    }
    #endregion

    #region Items, modes and pages

    /// <summary>
    /// Data about a record read from the data source.
    /// </summary>
    public class BuilderEditorDataItemEventArgs : EventArgs
    {
        public BuilderEditorDataItemEventArgs(object dataItem)
        {
            DataItem = dataItem;
        }

        public object DataItem { get; private set; }
    }

    /// <summary>
    /// Data about an item of the control.
    /// </summary>
    public class BuilderEditorItemEventArgs : EventArgs
    {
        public BuilderEditorItemEventArgs(BuilderEditorItem item)
        {
            Item = item;
        }

        public BuilderEditorItem Item { get; private set; }
    }

    /// <summary>
    /// Data for <see cref="BuilderEditor.ModeChanging"/>; Cancel keeps the current mode.
    /// </summary>
    public class BuilderEditorModeEventArgs : CancelEventArgs
    {
        public BuilderEditorModeEventArgs(BuilderEditorMode newMode)
        {
            NewMode = newMode;
        }

        public BuilderEditorMode NewMode { get; private set; }
    }

    /// <summary>
    /// Data for <see cref="BuilderEditor.PageIndexChanging"/>; Cancel keeps the current page.
    /// </summary>
    public class BuilderEditorPageEventArgs : CancelEventArgs
    {
        public BuilderEditorPageEventArgs(int newPageIndex)
        {
            NewPageIndex = newPageIndex;
        }

        public int NewPageIndex { get; private set; }
    }

    /// <summary>
    /// A command raised by a button of an item.
    /// </summary>
    public class BuilderEditorCommandEventArgs : System.Web.UI.WebControls.CommandEventArgs
    {
        public BuilderEditorCommandEventArgs(BuilderEditorItem item, System.Web.UI.WebControls.CommandEventArgs e) : base(e)
        {
            Item = item;
        }

        public BuilderEditorItem Item { get; private set; }
    }
    #endregion

    #region Value extraction

    /// <summary>
    /// Data for <see cref="BuilderEditor.ItemExtractingValues"/>, raised before the control reads
    /// the values of an insert or update. With PopulationHandled set, Values are used as given.
    /// </summary>
    public class BuilderEditorExtractValuesEventArgs : EventArgs
    {
        public BuilderEditorExtractValuesEventArgs(BuilderEditorItem item)
        {
            Item = item;
        }

        public BuilderEditorItem Item { get; private set; }

        public IIndexedDictionary Values { get; set; }

        public bool PopulationHandled { get; set; }
    }

    /// <summary>
    /// Data for <see cref="BuilderEditor.ExtractingControlValue"/>, raised for each field read from
    /// its control. ErrorMessage holds the control's own validation error, or "" when there is
    /// none; any message left stops the operation, and ShowErrorMessage decides whether it shows.
    /// </summary>
    public class BuilderEditorExtractControlValueEventArgs : EventArgs
    {
        public BuilderEditorExtractControlValueEventArgs(string fieldName, object value, object typedValue, bool allowNullValues, string errorMessage)
        {
            FieldName = fieldName;
            Value = value;
            TypedValue = typedValue;
            AllowNullValues = allowNullValues;
            ErrorMessage = errorMessage;
            ShowErrorMessage = true;
        }

        public string FieldName { get; private set; }

        /// <summary>
        /// The value as read from the control's property.
        /// </summary>
        public object Value { get; private set; }

        /// <summary>
        /// The value converted to the row's FieldType; null when empty or not valid.
        /// </summary>
        public object TypedValue { get; private set; }

        public bool AllowNullValues { get; private set; }

        public string ErrorMessage { get; set; }

        public bool ShowErrorMessage { get; set; }
    }
    #endregion
}
