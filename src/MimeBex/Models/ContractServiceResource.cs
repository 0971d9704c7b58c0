using System;
using SQLite;

namespace MimeBex.Models
{
    /// <summary>
    /// Service resource of a sub's contract, stored locally; rows for all subs are kept and
    /// filtered by SubXoID.
    /// </summary>
    public class ContractServiceResource
    {
        [PrimaryKey, AutoIncrement]
        public int ContractServiceResourceID { get; set; }

        public Int32 SubXoID { get; set; }

        public int ContractID { get; set; }

        public string Resource { get; set; }
    }
}
