/*
 * Does the same forwarding as the first customer executor, except that select returns data for the
 * single customer whose id arrives in selectParameters under "customerid".
 */
using System.Collections;
using Pellevio.BuilderEditor;
using Pellevio.Data;
using BuilderEditorDemos.Control;

namespace BuilderEditorDemos.Data
{
	public class CustomerDataExecute2 : DataExecute
	{

		public CustomerDataExecute2() { }
		public override IEnumerable ExecuteSelect(IIndexedDictionary selectParameters) {
			// The cast needs that entry to be a string or null; any other type throws
			// InvalidCastException.
			return NorthwindManager.Instance.GetCustomerData((string) selectParameters["customerid"]);
		}
		public override int ExecuteDelete(IIndexedDictionary keys, IIndexedDictionary values) {
			NorthwindManager.Instance.DeleteCustomer(keys);
			return 1;
		}
		public override int ExecuteInsert(IIndexedDictionary values) {
			NorthwindManager.Instance.AddCustomer(values);
			return 1;
		}
		public override int ExecuteUpdate(IIndexedDictionary keys, IIndexedDictionary values, IIndexedDictionary oldValues) {
			NorthwindManager.Instance.UpdateCustomer(values, keys);
			return 1;
		}
	}
}
