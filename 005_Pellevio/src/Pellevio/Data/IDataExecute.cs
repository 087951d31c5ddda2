namespace Pellevio.Data
{
    #region IDataExecute

    /// <summary>
    /// Defines a group of data processing functionality.
    /// </summary>
    public interface IDataExecute
    {
        /// <summary>
        /// Gets or sets an array of control values to pass to SelectCommand as parameters.
        /// </summary>
        string[] SelectParameterNames { get; set; }

        /// <summary>
        /// Retrieves data from the DataSource.
        /// </summary>
        /// <param name="selectParameters">Key values to read from the current row to obtain other specific data for the column.</param>
        /// <returns>An <see cref="System.Collections.IEnumerable"/> list of data values.</returns>
        System.Collections.IEnumerable ExecuteSelect(Pellevio.BuilderEditor.IIndexedDictionary selectParameters);

        /// <summary>
        /// Gets values from the control wrapper to get ready to pass as parameters to local store procedures.
        /// </summary>
        /// <returns>An <see cref="Pellevio.BuilderEditor.IIndexedDictionary"/> list of parameter names as keys and column values to pass to the SelectCommand as values.</returns>
        Pellevio.BuilderEditor.IIndexedDictionary GetSelectParameterValues();

        /// <summary>
        /// Gets or sets a value that determines if its possible to pass NULL values as parameter values for local store procedures.
        /// </summary>
        bool AllowNullSelectParameters { get; set; }

        /// <summary>
        /// Executes an delete operation on the data source according to established keys.
        /// </summary>
        /// <param name="keys">Values from which to determine rows to delete in the DataSource.</param>
        /// <param name="values">Values needed to execute the operation.</param>
        /// <returns>An Integer indicating the number of rows accepted, rejected or affected in the process. Use only such value if required for logging or debugging purposes.</returns>
        int ExecuteDelete(Pellevio.BuilderEditor.IIndexedDictionary keys, Pellevio.BuilderEditor.IIndexedDictionary values);
        
        /// <summary>
        /// Performs an update operation on the data source according to established keys.
        /// </summary>        
        /// <param name="keys">Values from which to determine rows to update in the DataSource.</param>
        /// <param name="values">Values of the new record to add in the DataSource.</param>
        /// <param name="oldValues">Values of the current record to be updated.</param>
        /// <returns>An Integer indicating the number of rows accepted, rejected or affected in the process. Use only such value if required for logging or debugging purposes.</returns>
        int ExecuteUpdate(Pellevio.BuilderEditor.IIndexedDictionary keys, Pellevio.BuilderEditor.IIndexedDictionary values, Pellevio.BuilderEditor.IIndexedDictionary oldValues);
        
        /// <summary>
        /// Executes an insert operation on the data source.
        /// </summary>
        /// <param name="values">Values to insert in the DataSource.</param>
        /// <returns>An Integer indicating the number of rows accepted, rejected or affected in the process. Use only such value if required for logging or debugging purposes.</returns>
        int ExecuteInsert(Pellevio.BuilderEditor.IIndexedDictionary values);
    }

    #endregion

}
