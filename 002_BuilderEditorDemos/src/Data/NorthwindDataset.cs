using System;
using System.Data;

namespace BuilderEditorDemos.Data
{
    /// <summary>
    /// Typed dataset of Data/NorthwindXml.xml, with the tables, columns and members NorthwindManager
    /// uses: customers (key CustomerID), employees (key EmployeeID) and their orders.
    /// </summary>
    public class NorthwindDataset : DataSet
    {
        /// <summary>
        /// Created with the dataset and added to it in the constructor; Customers and Employees
        /// always return these same instances.
        /// </summary>
        private CustomersDataTable customers = new CustomersDataTable();
        private EmployeesDataTable employees = new EmployeesDataTable();
        private DataRelation customersOrders;

        public NorthwindDataset()
        {
            DataSetName = "NorthwindDataset";
            // Orders has no typed class: its rows are plain DataRow objects, read by column name.
            DataTable orders = new DataTable("Orders");
            orders.Columns.Add("OrderID", typeof(int));
            orders.Columns.Add("CustomerID", typeof(string));
            orders.Columns.Add("EmployeeID", typeof(int));
            orders.Columns.Add("OrderDate", typeof(DateTime));
            orders.PrimaryKey = new DataColumn[] { orders.Columns["OrderID"] };
            // All three tables must be in this dataset before the relation is added; Relations.Add
            // throws for a table outside it.
            Tables.Add(customers);
            Tables.Add(employees);
            Tables.Add(orders);
            // The relation also adds a foreign key: while constraints are on, an order whose
            // CustomerID names no customer is refused, and deleting or renaming a customer
            // cascades to its orders. It is kept in a field for GetOrdersRows.
            customersOrders = Relations.Add("CustomersOrders", customers.Columns["CustomerID"], orders.Columns["CustomerID"]);
        }

        public CustomersDataTable Customers
        {
            get { return customers; }
        }

        public EmployeesDataTable Employees
        {
            get { return employees; }
        }

        public class CustomersDataTable : DataTable
        {
            public CustomersDataTable() : base("Customers")
            {
                foreach (string name in new string[] { "CustomerID", "CompanyName", "ContactName", "ContactTitle", "Address",
                    "City", "Region", "PostalCode", "Country", "Phone", "Fax" })
                    Columns.Add(name, typeof(string));
                // The key column gets AllowDBNull false and Unique, so every row needs a
                // CustomerID and a second row with the same one is refused.
                PrimaryKey = new DataColumn[] { Columns["CustomerID"] };
                // CustomerID and CompanyName must be set before AddCustomersRow; the other columns
                // may stay DBNull.
                Columns["CompanyName"].AllowDBNull = false;
            }

            public CustomersRow NewCustomersRow()
            {
                return (CustomersRow)NewRow();
            }

            public void AddCustomersRow(CustomersRow row)
            {
                // The row must come from NewCustomersRow of this table and not be added yet;
                // Rows.Add throws otherwise.
                Rows.Add(row);
            }

            public CustomersRow FindByCustomerID(string customerID)
            {
                // Returns null when no customer has this ID.
                return (CustomersRow)Rows.Find(customerID);
            }

            protected override Type GetRowType()
            {
                return typeof(CustomersRow);
            }

            /// <summary>
            /// Every row the table creates, also those ReadXml loads, is a CustomersRow, which the
            /// casts in this class rely on.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new CustomersRow(builder);
            }
        }

        /// <summary>
        /// Reading a null column throws, as in a generated typed row; the SetXNull methods set them.
        /// </summary>
        public class CustomersRow : DataRow
        {
            internal CustomersRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// A column that was never set holds DBNull, since none has a default value.
            /// </summary>
            private string Get(string column)
            {
                if (IsNull(column))
                    throw new StrongTypingException("The value for column '" + column + "' in table 'Customers' is DBNull.", null);
                return (string)this[column];
            }

            public string CustomerID { get { return Get("CustomerID"); } set { this["CustomerID"] = value; } }
            public string CompanyName { get { return Get("CompanyName"); } set { this["CompanyName"] = value; } }
            public string ContactName { get { return Get("ContactName"); } set { this["ContactName"] = value; } }
            public string ContactTitle { get { return Get("ContactTitle"); } set { this["ContactTitle"] = value; } }
            public string Address { get { return Get("Address"); } set { this["Address"] = value; } }
            public string City { get { return Get("City"); } set { this["City"] = value; } }
            public string Region { get { return Get("Region"); } set { this["Region"] = value; } }
            public string PostalCode { get { return Get("PostalCode"); } set { this["PostalCode"] = value; } }
            public string Country { get { return Get("Country"); } set { this["Country"] = value; } }
            public string Phone { get { return Get("Phone"); } set { this["Phone"] = value; } }
            public string Fax { get { return Get("Fax"); } set { this["Fax"] = value; } }

            public void SetContactNameNull() { this["ContactName"] = DBNull.Value; }
            public void SetContactTitleNull() { this["ContactTitle"] = DBNull.Value; }
            public void SetAddressNull() { this["Address"] = DBNull.Value; }
            public void SetCityNull() { this["City"] = DBNull.Value; }
            public void SetRegionNull() { this["Region"] = DBNull.Value; }
            public void SetPostalCodeNull() { this["PostalCode"] = DBNull.Value; }
            public void SetCountryNull() { this["Country"] = DBNull.Value; }
            public void SetPhoneNull() { this["Phone"] = DBNull.Value; }
            public void SetFaxNull() { this["Fax"] = DBNull.Value; }

            /// <summary>
            /// These are plain rows, since Orders has no typed row, and the array is empty when the
            /// customer has no orders. The table must still belong to a NorthwindDataset.
            /// </summary>
            public DataRow[] GetOrdersRows()
            {
                return GetChildRows(((NorthwindDataset)Table.DataSet).customersOrders);
            }
        }

        public class EmployeesDataTable : DataTable
        {
            public EmployeesDataTable() : base("Employees")
            {
                // Not auto-incremented: the caller supplies each EmployeeID.
                Columns.Add("EmployeeID", typeof(int));
                Columns.Add("LastName", typeof(string));
                Columns.Add("FirstName", typeof(string));
                Columns.Add("Title", typeof(string));
                PrimaryKey = new DataColumn[] { Columns["EmployeeID"] };
            }

            public EmployeesRow FindByEmployeeID(int employeeID)
            {
                return (EmployeesRow)Rows.Find(employeeID);
            }

            protected override Type GetRowType()
            {
                return typeof(EmployeesRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new EmployeesRow(builder);
            }
        }

        public class EmployeesRow : DataRow
        {
            internal EmployeesRow(DataRowBuilder builder) : base(builder)
            {
            }
        }
    }
}
