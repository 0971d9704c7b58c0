/*
 * Plain data holding a subcontractor's name and id, used for JSON and SQLite rows.
 */
using System;
using Cyrotor;
using Cyrotor.Models;
using Cyrotor.Services;
using Cyrotor.Interfaces;

namespace MimeBex.Models
{
    public class Subcontractor
    {
        public string SubName { get; set; }

        public Int32 SubXoID { get; set; }
    }
}
