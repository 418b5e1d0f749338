/*
 * Holds one contact's identifier, last name, first name and work phone as strings; each property
 * reads or writes its private backing field with no checks, so null or any text is accepted. The
 * page fills one instance per list item and binds the collection to a grid.
 */
using System.Web;

namespace WebFormsAppWeb
{
    public class Contact
    {
        private string _Id;
        private string _LastName;
        private string _FirstName;
        private string _WorkPhone;

        public string Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                this._Id = value;
            }

        }

        /// <summary>
        /// Set from the list item's Title column.
        /// </summary>
        public string LastName
        {
            get
            {
                return this._LastName;
            }
            set
            {
                this._LastName = value;
            }
        }

        public string FirstName
        {
            get
            {
                return this._FirstName;
            }
            set
            {
                this._FirstName = value;
            }
        }

        public string WorkPhone
        {
            get
            {
                return this._WorkPhone;
            }
            set
            {
                this._WorkPhone = value;
            }
        }
    }
}
