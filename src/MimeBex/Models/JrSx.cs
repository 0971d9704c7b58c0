using System;
using SQLite;

namespace MimeBex.Models
{
    /// <summary>
    /// Job report header, stored locally until submitted; LocalJrID keys its child rows.
    /// </summary>
    public class JrSx
    {
        /// <summary>
        /// LocalStatusID of a report that has been submitted.
        /// </summary>
        public const int SubmittedStatusID = 2;

        [PrimaryKey, AutoIncrement]
        public long LocalJrID { get; set; }

        public int LocalStatusID { get; set; }

        public DateTime StartDate { get; set; }
    }

    /// <summary>
    /// A child row of a job report.
    /// </summary>
    public abstract class JrSxLine
    {
        [PrimaryKey, AutoIncrement]
        public int LineID { get; set; }

        public long LocalJrID { get; set; }
    }

    public class JrSxService : JrSxLine { }

    public class JrSxSub : JrSxLine { }

    public class JrSxTimesheet : JrSxLine { }

    public class JrSxMaterial : JrSxLine { }

    public class JrSxEquipment : JrSxLine { }

    public class JrSxMisc : JrSxLine { }
}
