using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Pellevio.Design.BuilderEditor.CustomPanels.Utils
{
	/// <summary>
	/// The context in which a type editor edits a property of a helper object for the control:
	/// the control's container and services, and the control as the changed component.
	/// </summary>
	internal class ExpressionEditCapableObjectContext : ITypeDescriptorContext
	{
		private readonly PropertyDescriptor propertyDescriptor;
		private readonly IComponent component;

		/// <param name="designer">The control's designer; the control's site serves the editor.</param>
		public ExpressionEditCapableObjectContext(BuilderEditorDesigner designer, PropertyDescriptor propertyDescriptor, IComponent component)
		{
			this.propertyDescriptor = propertyDescriptor;
			this.component = component;
		}

		public IContainer Container
		{
			get { return this.component.Site.Container; }
		}

		public object Instance
		{
			get { return this.component; }
		}

		public PropertyDescriptor PropertyDescriptor
		{
			get { return this.propertyDescriptor; }
		}

		public bool OnComponentChanging()
		{
			IComponentChangeService changeService = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
			if (changeService != null)
			{
				try
				{
					changeService.OnComponentChanging(this.component, null);
				}
				catch (CheckoutException ex)
				{
					if (ex == CheckoutException.Canceled)
						return false;
					throw;
				}
			}
			return true;
		}

		public void OnComponentChanged()
		{
			IComponentChangeService changeService = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
			if (changeService != null)
				changeService.OnComponentChanged(this.component, null, null, null);
		}

		public object GetService(Type serviceType)
		{
			return this.component.Site.GetService(serviceType);
		}
	}
}
