/*
 * Holds the five attribute strings of one validator layout row. Getters pass each stored value
 * through StringHelper.OrEmpty, setters store what they are given unchanged, and Clear sets every
 * field to string.Empty.
 */
using Helpers;

namespace Compatibility
{
    internal class ValidationRow
    {
        private string row;
        private string columnFirst;
        private string columnSecond;
        private string columnThird;
        /// <summary>
        /// Builds a new instance on every call, so a caller that changes the returned row never
        /// affects another caller's row.
        /// </summary>
        public static ValidationRow Empty()
        {
            return new ValidationRow(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }
        private string requiredFieldText;
        /// <summary>
        /// Arguments are stored as given. ValidatorDefinition fills columnFirst, columnSecond and
        /// columnThird with its title, edit-control and validator attributes, in that order.
        /// </summary>
        public ValidationRow(string row, string columnFirst, string columnSecond, string columnThird, string requiredFieldText)
        {
            this.row = row;
            this.columnFirst = columnFirst;
            this.columnSecond = columnSecond;
            this.columnThird = columnThird;
            this.requiredFieldText = requiredFieldText;
        }
        public string Row
        {
            get
            {
                return StringHelper.OrEmpty(this.row);
            }
            set
            {
                this.row = value;
            }
        }
        public string ColumnFirst
        {
            get
            {
                return StringHelper.OrEmpty(this.columnFirst);
            }
            set
            {
                this.columnFirst = value;
            }
        }
        public string ColumnSecond
        {
            get
            {
                return StringHelper.OrEmpty(this.columnSecond);
            }
            set
            {
                this.columnSecond = value;
            }
        }
        public string ColumnThird
        {
            get
            {
                return StringHelper.OrEmpty(this.columnThird);
            }
            set
            {
                this.columnThird = value;
            }
        }
        public string RequiredFieldText
        {
            get
            {
                return StringHelper.OrEmpty(this.requiredFieldText);
            }
            set
            {
                this.requiredFieldText = value;
            }
        }
        /// <summary>
        /// Resets the same five fields the constructor sets, so a new field has to be added here,
        /// in the constructor and in Empty.
        /// </summary>
        public void Clear()
        {
            this.row = string.Empty;
            this.columnFirst = string.Empty;
            this.columnSecond = string.Empty;
            this.columnThird = string.Empty;
            this.requiredFieldText = string.Empty;
        }
    }
}
