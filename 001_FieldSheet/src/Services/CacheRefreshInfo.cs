using SQLite;
using System;

namespace FieldSheet.Services
{
    //Simple mechanism to store & update a "last refresh time" value for a specified table

    public class CacheRefreshInfo
    {
        [PrimaryKey]
        public string TableName { get; set; }
        /// <summary>
        /// DateTime.MinValue means the table has never been refreshed, so any age check treats it
        /// as stale.
        /// </summary>
        public DateTime LastRefreshDateTime { get; set; } = DateTime.MinValue;
    }

    public class SchemaVersion
    {
        [PrimaryKey]
        public string Version { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Starts at DateTime.MinValue until a modification date is set.
        /// </summary>
        public DateTime ModifiedDate { get; set; } = DateTime.MinValue;
    }
}
