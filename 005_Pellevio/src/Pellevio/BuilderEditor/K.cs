namespace Pellevio.BuilderEditor
{
    #region Event Model

    /// <summary>
    /// Represents the method that handles the <see cref="BuilderEditor.BeforeInsert"/> event of <see cref="BuilderEditor"/>.
    /// </summary>
    public delegate void BuilderEditorInsertEventHandler(object sender, BuilderEditorInsertEventArgs e);

    /// <summary>
    /// Represents the method that handles the <see cref="BuilderEditor.BeforeDelete"/> event of <see cref="BuilderEditor"/>.
    /// </summary>
    public delegate void BuilderEditorDeleteEventHandler(object sender, BuilderEditorDeleteEventArgs e);

    /// <summary>
    /// Represents the method that handles the <see cref="BuilderEditor.BeforeUpdate"/> event of <see cref="BuilderEditor"/>.
    /// </summary>
    public delegate void BuilderEditorUpdateEventHandler(object sender, BuilderEditorUpdateEventArgs e);

    /// <summary>
    /// Represents the method that handles the <see cref="BuilderEditor.AfterInsert"/> event of <see cref="BuilderEditor"/>.
    /// </summary>
    public delegate void BuilderEditorInsertedEventHandler(object sender, BuilderEditorInsertedEventArgs e);

    /// <summary>
    /// Represents the method that handles the <see cref="BuilderEditor.AfterDelete"/> event of <see cref="BuilderEditor"/>.
    /// </summary>
    public delegate void BuilderEditorDeletedEventHandler(object sender, BuilderEditorDeletedEventArgs e);

    /// <summary>
    /// Represents the method that handles the <see cref="BuilderEditor.AfterUpdate"/> event of <see cref="BuilderEditor"/>.
    /// </summary>
    public delegate void BuilderEditorUpdatedEventHandler(object sender, BuilderEditorUpdatedEventArgs e);

    /// <summary>
    /// Represents the method that handles the <see cref="BuilderEditor.DataItemCreated"/> event of <see cref="BuilderEditor"/>.
    /// </summary>
    public delegate void BuilderEditorDataItemEventHandler(object sender, BuilderEditorDataItemEventArgs e);

    /// <summary>
    /// Represents the method that handles the events <see cref="BuilderEditor.ItemCreated"/> and <see cref="BuilderEditor.ItemDataBound"/> of <see cref="BuilderEditor"/>.
    /// </summary>
    public delegate void BuilderEditorItemEventHandler(object sender, BuilderEditorItemEventArgs e);

    /// <summary>
    /// Represents the method that handles the <see cref="BuilderEditor.BeforeModeChange"/> of <see cref="BuilderEditor"/>.
    /// </summary>
    public delegate void BuilderEditorModeEventHandler(object sender, BuilderEditorModeEventArgs e);

    /// <summary>
    /// Represents the method that handles the event <see cref="BuilderEditor.PageIndexChanged"/> of <see cref="BuilderEditor"/>.
    /// </summary>
    public delegate void BuilderEditorPageEventHandler(object sender, BuilderEditorPageEventArgs e);

    /// <summary>
    /// Represents the method that handles the event <see cref="BuilderEditor.ItemCommand"/> of <see cref="BuilderEditor"/>.
    /// </summary>
    public delegate void BuilderEditorCommandEventHandler(object sender, BuilderEditorCommandEventArgs e);

    /// <summary>
    /// Represents the method that handles the extraction of a single control value in <see cref="BuilderEditor"/>.
    /// </summary>
    public delegate void BuilderEditorExtractControlValueEventHandler(object sender, BuilderEditorExtractControlValueEventArgs e);

    /// <summary>
    /// Represents the method that handles the extraction of the item values in <see cref="BuilderEditor"/>.
    /// </summary>
    public delegate void BuilderEditorExtractValuesEventHandler(object sender, BuilderEditorExtractValuesEventArgs e);
    #endregion
}
