/*
 * Keeps an editable copy of the Northwind data for each user session and applies customer inserts,
 * updates and deletes to it. One process-wide instance, created lazily behind a lock, serves every
 * page, but it holds no data itself. The NwDataset property loads the XML file into a
 * NorthwindDataset on first use in a session and caches it under the "_NwDataset" session key.
 * Changes are therefore seen only within that session, and nothing here writes them back to the
 * file. Callers pass IIndexedDictionary keys and values, keyed by column name.
 */
using System;
using System.Data;
using System.IO;
using System.Web;

using Pellevio.BuilderEditor;

namespace BuilderEditorDemos.Data
{
    public class NorthwindManager
    {
        private static NorthwindManager _instance;

        private NorthwindManager()
        {
        }

        private NorthwindDataset NwDataset
        {
            get {
                // This requires a current HttpContext with session state. The first access in a
                // session reads the file; later accesses return the cached dataset.
                if(HttpContext.Current.Session["_NwDataset"] == null) {
                    NorthwindDataset dataset = new NorthwindDataset();
                    // The file is looked up in a Data folder beneath the path MapPath(null)
                    // resolves to. IgnoreSchema skips any inline schema in the file, so the typed
                    // dataset's own schema decides which data is loaded.
                    dataset.ReadXml(
                        Path.Combine(
                            HttpContext.Current.Server.MapPath(null),
                            "Data" +
                            Path.DirectorySeparatorChar +
                            "NorthwindXml.xml"
                            ), XmlReadMode.IgnoreSchema);
                    HttpContext.Current.Session["_NwDataset"] = dataset;
                }

                return (NorthwindDataset)HttpContext.Current.Session["_NwDataset"];
            }
        }

        public static NorthwindManager Instance
        {
            get {
                // This is double-checked locking: the second null test inside the lock stops two
                // simultaneous first callers from each creating an instance.
                if(_instance == null) {
                    lock(typeof(NorthwindManager)) {
                        if(_instance == null)
                            _instance = new NorthwindManager();
                    }
                }

                return _instance;
            }
        }

        private NorthwindDataset.EmployeesRow FindEmployee(int employeeId)
        {
            NorthwindDataset.EmployeesRow row = NwDataset.Employees.FindByEmployeeID(employeeId);
            if(row == null)
                throw new ArgumentException("No row was found for the specified employee.", "employeeId");
            return row;
        }

        public System.Collections.IEnumerable GetEmployeesData()
        {
            return NwDataset.Employees.DefaultView;
        }
        
        #region Customers

        public void AddCustomer(IIndexedDictionary values)
        {
            // CustomerID is set only on insert. SetCustomerValues, which UpdateCustomer shares,
            // never touches it.
            NorthwindDataset.CustomersRow row = NwDataset.Customers.NewCustomersRow();
            row.CustomerID = (string)values["CustomerID"];
            SetCustomerValues(values, row);
            NwDataset.Customers.AddCustomersRow(row);
        }

        public void UpdateCustomer(IIndexedDictionary values, IIndexedDictionary keys)
        {
            // A missing CustomerID key raises HttpException, while an id with no row raises
            // ArgumentException from GetCustomer.
            if(!keys.Contains("CustomerID"))
                throw new HttpException("Customer identifier not found.");
            NorthwindDataset.CustomersRow row = GetCustomer((string)keys["CustomerID"]);
            SetCustomerValues(values, row);
        }

        public void DeleteCustomer(IIndexedDictionary keys)
        {
            if(!keys.Contains("CustomerID"))
                throw new HttpException("Customer identifier not found.");
            // Rows.Remove takes the row out of the table at once, rather than marking it deleted
            // as DataRow.Delete would.
            NwDataset.Customers.Rows.Remove(GetCustomer((string)keys["CustomerID"]));
        }

        /// <summary>
        /// Copies each column from values. DBNull.Value maps to the typed Set…Null call, and any
        /// other value is cast to string, so a non-string value throws InvalidCastException.
        /// CompanyName has no null branch, so DBNull there also throws. For example, Fax =
        /// DBNull.Value clears the column, while Fax = "" stores an empty string.
        /// </summary>
        private void SetCustomerValues(IIndexedDictionary values, NorthwindDataset.CustomersRow row)
        {
            if(values["Address"] == DBNull.Value)
                row.SetAddressNull();
            else
                row.Address = (string)values["Address"];

            if(values["City"] == DBNull.Value)
                row.SetCityNull();
            else
                row.City = (string)values["City"];
                
            row.CompanyName = (string)values["CompanyName"];
            
            if(values["ContactName"] == DBNull.Value)
                row.SetContactNameNull();
            else
                row.ContactName = (string)values["ContactName"];
            
            if(values["ContactTitle"] == DBNull.Value)
                row.SetContactTitleNull();
            else
                row.ContactTitle = (string)values["ContactTitle"];
            
            if(values["Country"] == DBNull.Value)
                row.SetCountryNull();
            else
                row.Country = (string)values["Country"];

            if(values["Fax"] == DBNull.Value)
                row.SetFaxNull();
            else
                row.Fax = (string)values["Fax"];
            
            if(values["Phone"] == DBNull.Value)
                row.SetPhoneNull();
            else
                row.Phone = (string)values["Phone"];
            
            if(values["PostalCode"] == DBNull.Value)
                row.SetPostalCodeNull();
            else
                row.PostalCode = (string)values["PostalCode"];
            
            if(values["Region"] == DBNull.Value)
                row.SetRegionNull();
            else
                row.Region = (string)values["Region"];
        }

        private NorthwindDataset.CustomersRow GetCustomer(string customerId)
        {
            NorthwindDataset.CustomersRow row = NwDataset.Customers.FindByCustomerID(customerId);
            if(row == null)
                throw new ArgumentException("No row was found for the specified customer.", "customerId");
            return row;
        }

        /// <summary>
        /// Unlike GetCustomer, this reports a missing id by returning false instead of throwing.
        /// </summary>
        public bool FindCustomer(string customerId)
        {
            NorthwindDataset.CustomersRow row = NwDataset.Customers.FindByCustomerID(customerId);
            return row != null;
        }

        public System.Collections.IEnumerable GetCustomerData(string customerId)
        {
            // Wraps the single row in a one-element array so the caller gets an enumerable, as it
            // does from the list methods.
            return new object[] {GetCustomer(customerId)};
        }

        public System.Collections.IEnumerable GetCustomersData()
        {
            return NwDataset.Customers.DefaultView;
        }

        public System.Collections.IEnumerable GetOrdersByCustomer(string customerId)
        {
            NorthwindDataset.CustomersRow customer = GetCustomer(customerId);
            return customer.GetOrdersRows();
        }
        #endregion

        #region Utility methods
        private bool IsNullFieldValue(object value)
        {
            return value == null || value == DBNull.Value;
        }
        #endregion
    }
}
