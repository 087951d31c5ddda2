namespace Helpers
{
    #region Item event delegate

    /// <summary>
    /// Represents the method that handles an item event.
    /// </summary>
    internal delegate void ItemEventHandler(object sender, global::App.Forms.Constants.WizardEventArgs e);
    #endregion	

	#region ControlWrapper
	/// <summary>
	/// Defines a method to translate values in an item into the corresponding control wrapper data types.
	/// </summary>
	internal interface IStringReceiver
	{
		/// <summary>
		/// Entrega los valores del control
		/// </summary>
		/// <param name="value">El nuevo valor del control</param>
		void Receive( string value );
	}
	#endregion

    #region Data event delegate

    /// <summary>
    /// Represents the method that handles a data event.
    /// </summary>
    internal delegate void DataEventHandler(object sender, global::EventHandlers.SelectionChangedEventArgs e);
    #endregion
}

namespace EventHandlers
{
    #region Command event delegate

    /// <summary>
    /// Represents the method that handles a command event.
    /// </summary>
    internal delegate void CommandEventHandler(object sender, global::ControlConfiguration.ItemActionEventArgs e);
    #endregion
}

namespace App.Forms.Templates
{
	#region EditableControlWrapper

	/// <summary>
	/// Common base class for edit controls value wrappers. Encapsulates the edit control value specific logic.
	/// </summary>
	internal interface IRowSource
	{

		/// <summary>
		/// Determina si existe algun asociado al control
		/// </summary>
        /// <returns> Para indicar si existe algun valor o no</returns>
        bool MoveNext();

        /// <summary>
        /// Establece los valores del control
        /// </summary>
        /// <param name="values">Valores para configurar el control</param>
        void AddRow(object[] values);

		/// <summary>
		/// Entrega los valores del control
		/// </summary>
		/// <returns> El nuevo valor del control</returns>
		object[] ReadRow();
        
        /// <summary>
        /// Inicia los valores del control
        /// </summary>
        void Reset();
        
        /// <summary>
        /// Borra los valores del control
        /// </summary>
        void Close();
        
        /// <summary>
		/// Obtiene el nombre del control contenido.
		/// </summary>
		/// <returns>Nombre del control contenido.</returns>     
		string GetTitle();
        
        /// <summary>
        /// Determina si la lectura del valor determina si debe aparecer en el control como null
        /// </summary>
        /// <returns> true : Debe aparecer false :  No debe aperecer </returns>
        /// <remarks> 
        /// Ciertos tipos de controles de lista no se pueden poner en null por defecto, sin embargo en forma dinámica se puede preguntar a 
        /// la configuración del control como tal y realizar gestiones para que aparezca null
        /// </remarks>
        bool IsOpen();
	}
	#endregion
}
