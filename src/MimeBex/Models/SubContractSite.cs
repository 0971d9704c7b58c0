/*
 * Row type stored in SQLite and filled from JSON, keyed by a local auto-increment id. Properties
 * marked Ignore are computed display strings and get no table column.
 */
using System;
using SQLite;
using Cyrotor;
using Cyrotor.Models;
using Cyrotor.Services;
using Newtonsoft.Json;


namespace MimeBex.Models
{
    public class SubContractSite
    {
        /// <summary>
        /// sqlite-net leaves an AutoIncrement key to SQLite on insert, so any value that arrived in
        /// JSON is replaced by the new local id.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int SubContractSiteID { get; set; }

        public Int32 SubXoID { get; set; }

        public string Sub { get; set; }

        public int ContractID { get; set; }

        public int ContractStatusID { get; set; }

        /// <summary>
        /// Maps three status codes to labels: 16 gives T&amp;M, 1024 gives Will Call and 32768
        /// gives Per Inch. Any other code, including the default 0, reads Unknown.
        /// </summary>
        [Ignore]
        public string ContractStatus
        {
            get
            {
                if (ContractStatusID == 16)
                    return "T&M";
                if (ContractStatusID == 1024)
                    return "Will Call";
                if (ContractStatusID == 32768)
                    return "Per Inch";
                return "Unknown";
            }
        }

        public int ContractXoID { get; set; }

        public string Site { get; set; }

        public string SiteNotes { get; set; }

        public string SiteAddress { get; set; }

        /// <summary>
        /// For ContractID 42 this reads "Contract # 42".
        /// </summary>
        [Ignore]
        public string ContractTag { get { return "Contract # " + ContractID.ToString(); } }

        /// <summary>
        /// Prefixes Site with one space; a null Site gives just the space.
        /// </summary>
        [Ignore]
        public string SearchTag { get { return $" {Site}"; } }
    }
}
