/*
 * Reply from a report submission, filled by deserializing the server's JSON.
 */
using System;

namespace MimeBex.Models
{
    public class JrSxSubmitResonse
    {
        public Int32 JrID { get; set; }

        public String Status { get; set; }

        public String SubmissionKey { get; set; }
    }
}
