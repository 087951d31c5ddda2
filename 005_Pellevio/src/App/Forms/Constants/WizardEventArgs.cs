using System;
using Compatibility;

namespace App.Forms.Constants
{
	#region WizardEventArgs
	/// <summary>
	/// Event arguments for WizardFinish event.
	/// </summary>
	internal class WizardEventArgs : EventArgs
	{
		// Attributes
		/// <summary>
		/// The wizard form.
		/// </summary>
		private WizardForm _wizardManagerForm;

		/// <summary>
		/// Initializes a new instance of the <see cref="WizardEventArgs" /> class.
		/// </summary>
		/// <param name="wizardFrm">The wizard FRM.</param>
		/// <seealso cref="WizardForm">WizardForm</seealso>
		public WizardEventArgs(WizardForm wizardFrm)
		{
			// Handlers of the finish event get the wizard itself and can read its pages through
			// GetPage.
			this._wizardManagerForm = wizardFrm;
		}

		/// <summary>
		/// Gets the associated wizard form
		/// </summary>
		public WizardForm Wizard
		{
			get
			{
				return this._wizardManagerForm;
			}
		}
	} // End WizardEventArgs Class
	#endregion // WizardEventArgs
}
