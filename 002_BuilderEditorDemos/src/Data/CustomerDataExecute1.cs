/*
 * Serves the demo's data-bound editor by passing select, insert, update and delete straight to the
 * shared NorthwindManager. Select returns the whole customer set and does not filter by
 * selectParameters.
 */
using System.Collections;
using Pellevio.BuilderEditor;
using Pellevio.Data;
using BuilderEditorDemos.Control;

namespace BuilderEditorDemos.Data
{
	/// <summary>
	/// Summary class for demo.
	/// </summary>
	public class CustomerDataExecute1 : DataExecute
	{
		public CustomerDataExecute1() { }
		public override IEnumerable ExecuteSelect(IIndexedDictionary selectParameters) {
			return NorthwindManager.Instance.GetCustomersData();
		}
		public override int ExecuteDelete(IIndexedDictionary keys, IIndexedDictionary values) {
			NorthwindManager.Instance.DeleteCustomer(keys);
			// Reports one affected row whatever the manager did.
			return 1;
		}
		public override int ExecuteInsert(IIndexedDictionary values) {
			NorthwindManager.Instance.AddCustomer(values);
			return 1;
		}
		public override int ExecuteUpdate(IIndexedDictionary keys, IIndexedDictionary values, IIndexedDictionary oldValues) {
			// Arguments go values first, then keys, the reverse of this method's own order.
			NorthwindManager.Instance.UpdateCustomer(values, keys);
			return 1;
		}
	}
}
