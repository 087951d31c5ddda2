/*
 * Fills a combo box with candidate values for one property. It lists the standard values from the
 * property's type converter first, or the color names when the property uses the color editor.
 * After those come the predefined properties that match both the property type and the configured
 * control type. SetControlType(Type) and SetPredefinedProperties must run before
 * SetControlType(PropertyDescriptor), which reads both.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;


namespace ControlConfiguration
{
	internal partial class ControlSettingsForm
	{
		internal class PropertyValueComboBox : ComboBox
		{
			private Type controlObject;
			private PredefinedProperty[] prePredefinedProperties;
			private TypeConverter.StandardValuesCollection propertyValues;

			public PropertyValueComboBox(Type controlType, PredefinedProperty[] preDefinedProperties)
			{
				this.controlObject						= controlType;
				this.prePredefinedProperties			= preDefinedProperties;
			}

			public PropertyValueComboBox()
			{
			}

			public void SetControlType(Type controlType)
			{
				this.controlObject						= controlType;
			}

			public void SetPredefinedProperties(PredefinedProperty[] preDefinedValues)
			{
				this.prePredefinedProperties		= preDefinedValues;
			}

			/// <summary>
			/// Rebuilds the item list for the given property. The value combo's own Sorted setting
			/// is overridden here: the list is sorted only when there are no standard values, so
			/// converter order is kept otherwise.
			/// </summary>
			public void SetControlType(PropertyDescriptor prop)
			{
				Type propType	= prop.PropertyType;
				propertyValues	= GetStandardValues(prop);
				PredefinedProperty []existingItems
					= new PredefinedProperty[propertyValues.Count];
				string item;
				for(int index = 0; index < propertyValues.Count; index++)
				{
					item		= propertyValues[index].ToString();
					// Standard-value items get empty applicability lists, so they match any type;
					// their display text and stored value are both the value's text.
					existingItems[index]
						= new PredefinedProperty(item,item,false,new Type[]{propType}, new Type[]{});
				}
				base.Sorted		= propertyValues.Count == 0;
				System.Collections.ArrayList auxAl
					= new System.Collections.ArrayList(existingItems);
				PredefinedProperty cci;
				
				// prePredefinedProperties must already be set; the parameterless constructor
				// leaves it null.
				for(int predefIndex = 0; predefIndex <	this.prePredefinedProperties.Length;predefIndex++)
				{
					cci		= this.prePredefinedProperties[predefIndex];
					if(cci.AppliesTo(propType,this.controlObject))
						auxAl.Add(cci);
				}
				// Clearing first means switching to another property replaces the list instead of
				// adding to it.
				base.Items.Clear();
				base.Items.AddRange(auxAl.ToArray());
			}

			/// <summary>
			/// Returns an empty collection in three cases: the converter offers no standard values,
			/// the property has an editor other than the color editor, or the converter returns
			/// null.
			/// </summary>
			private TypeConverter.StandardValuesCollection GetStandardValues(PropertyDescriptor prop)
			{
				TypeConverter tc				= prop.Converter;
				if(!tc.GetStandardValuesSupported())
					return new TypeConverter.StandardValuesCollection(new object[]{});
				
				AttributeCollection attColl			= prop.Attributes;
				bool hasEditor	= false;
				for(int attIndex = 0; attIndex < attColl.Count; attIndex ++)
				{
					if(attColl[attIndex] is EditorAttribute)
					{
						hasEditor	= true;
						if(((EditorAttribute) attColl[attIndex]).EditorTypeName.IndexOf("System.Drawing.Design.ColorEditor") > -1)
							return new TypeConverter.StandardValuesCollection(this.GetColorAsStandarValues(tc));
					}
				}

				if (hasEditor)
					return new TypeConverter.StandardValuesCollection(new object[]{});

				TypeConverter.StandardValuesCollection svcol
					= tc.GetStandardValues((ITypeDescriptorContext) null);
				if(svcol == null)
					return new TypeConverter.StandardValuesCollection(new object[]{});
				return svcol;
			}

			private string[] GetColorAsStandarValues(TypeConverter topic)
			{
				// Each standard value is cast to Color, so only its Name text ends up in the list.
				TypeConverter.StandardValuesCollection svcol	= (TypeConverter.StandardValuesCollection) topic.GetStandardValues();
				int size					= svcol.Count;
				string[] svalues			= new string[size];
				for (int scount = 0;scount < size;scount++)
					svalues[scount]			= ((System.Drawing.Color) svcol[scount]).Name;
				return svalues;
			}
		}
	}
}
