using System;

namespace Pellevio.BuilderEditor
{
    #region Data state

    /// <summary>
    /// Specifies values of corresponding attribute to control's data state.
    /// </summary>
    internal enum CommandType 
    {
        /// <summary>
        /// Data state not set.
        /// </summary>
        None,
        /// <summary>
        /// Insert operation is set.
        /// </summary>
        Insert,
        /// <summary>
        /// Update operation is set.
        /// </summary>
        Update,
        /// <summary>
        /// Delete operation is set.
        /// </summary>
        Delete,

        // ADDITIONALS - INTERNALS USE ONLY NOT FOR PUBLIC USE

        /// <summary>
        /// Cancel operation.
        /// </summary>
        Cancel,
        /// <summary>
        /// Edit operation.
        /// </summary>
        Edit,
        /// <summary>
        /// New insert operation.
        /// </summary>
        New,
        /// <summary>
        /// Pager first page button logic event.
        /// </summary>
        FirstPage, 
        /// <summary>
        /// Pager prev page button logic event.
        /// </summary>
        PrevPage,
        /// <summary>
        /// Pager next page button logic event.
        /// </summary>
        NextPage,
        /// <summary>
        /// Pager last page button logic event.
        /// </summary>
        LastPage
    }
    #endregion

    #region Localization Type

    /// <summary>
    /// Language options available to show BuilderEditor predefined UI texts. Use CurrentUICulture option to read texts from resource files according to the current operating system installation.
    /// </summary>
    public enum LocalizationType 
    {
        /// <summary>
        /// English language.
        /// </summary>
        English = 0,

        /// <summary>
        /// Spanish language.
        /// </summary>
        Spanish,

        /// <summary>
        /// French language.
        /// </summary>
        French,

        /// <summary>
        /// German language.
        /// </summary>
        German,

        /// <summary>
        /// Italian language.
        /// </summary>
        Italian,

        /// <summary>
        /// Portuguese language.
        /// </summary>
        Portuguese,

        /// <summary>
        /// Use built-in Operating System current language based on the installation of the machine which the control is running on.
        /// </summary>
        CurrentUICulture
    }
    #endregion

    #region Localization options

    /// <summary>
    /// Flags for the localization related settings of the control.
    /// </summary>
    [Flags]
    internal enum LocalizationOptions : ushort
    {
        /// <summary>
        /// These are bit flags, so values combine: DefaultMode | LocalizationType gives 5.
        /// </summary>
        None = 0,
        /// <summary>
        /// Each member uses its own bit, so any mix of flags can be tested independently.
        /// </summary>
        DefaultMode = 1,
        Mode = 2,
        /// <summary>
        /// This member shares its name with the LocalizationType enum. Inside this enum, the name
        /// refers to the flag.
        /// </summary>
        LocalizationType = 4
    }
    #endregion

    #region BuilderEditorMode

    /// <summary>
    /// Possible modes for BuilderEditor control.
    /// </summary>
    public enum BuilderEditorMode 
    {
        /// <summary>
        /// Read-only: allows viewing and deleting operations only.
        /// </summary>
        ReadOnly,
        /// <summary>
        /// Add-only: allows inserting operation only.
        /// </summary>
        Add,
        /// <summary>
        /// Edit mode: allows updating operation only.
        /// </summary>
        Edit,
        /// <summary>
        /// Delete mode: shows the record read-only, the page offering deletion only.
        /// </summary>
        Delete
    }
    #endregion

    #region BuilderEditorPagerButtons

    /// <summary>
    /// Buttons visible style on <see cref="BuilderEditor"/> pager.
    /// </summary>
    public enum BuilderEditorPagerButtons 
    {
        /// <summary>
        /// Modifier to show default PreviousNext style.
        /// </summary>
        PreviousNext,
        /// <summary>
        /// Modifier to show FirstPage, PreviousNext and LastPage buttons style.
        /// </summary>
        PreviousNextFirstLast
    }
    #endregion

    #region BuilderEditorItemType
    
    /// <summary>
    /// Defines contexts for a BuilderEditor Items.
    /// </summary>
    public enum BuilderEditorItemType 
    {
        /// <summary>
        /// Element as a header.
        /// </summary>
        Header = 0,

        /// <summary>
        /// Element as a footer.
        /// </summary>
        Footer,

        /// <summary>
        /// Insert element.
        /// </summary>
        AddItem,

        /// <summary>
        /// Edit element.
        /// </summary>
        EditItem,

        /// <summary>
        /// Read only element.
        /// </summary>
        ReadOnlyItem,
        /// <summary>
        /// Empty data item element.
        /// </summary>
        NoData
    }
    #endregion

    #region IIndexedDictionary

    /// <summary>
    /// A dictionary whose entries can also be reached by position.
    /// </summary>
    public interface IIndexedDictionary : System.Collections.IDictionary, System.Collections.ICollection, System.Collections.IEnumerable
    {
        /// <summary>
        /// Returns an enumerator over the entries of the dictionary.
        /// </summary>
        new System.Collections.IDictionaryEnumerator GetEnumerator();

        /// <summary>
        /// Inserts an entry at the specified position.
        /// </summary>
        void Insert(int index, object key, object value);

        /// <summary>
        /// Removes the entry at the specified position.
        /// </summary>
        void RemoveAt(int index);

        /// <summary>
        /// Gets or sets the value at the specified position.
        /// </summary>
        object this[int index] { get; set; }
    }
    #endregion
} 
