/*
 * Stores the asset attached to a Task as a plain SQLite row, not a synchronization tracker, so it
 * has no saved flag or server copy. The constructor copies the server Asset fields and flattens
 * its optional AssetType into three columns. Task refers to this row through TaskAssetId.
 */
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using SQLite;

namespace FieldSheet.Models.WorkOrderDeep {
    public class TaskAsset {

        public int GalrotiaAssetId { get; set; } = -1;

        public int AssetTypeId { get; set; } = -1;

        /// <summary>
        /// sqlite-net assigns this on insert, so a newly built asset holds 0 here until it is
        /// saved.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        public string GISLink { get; set; }

        public string AssetTypeCode { get; set; }

        public string AssetTypeDescription { get; set; }

        public string DepartmentCode { get; set; }

        public string StatusCode { get; set; }

        public string StatusDescription { get; set; }

        public TaskAsset() {
        }

        public TaskAsset(string strTaskId, Asset source) {
            GalrotiaAssetId = source.Id;
            Code = source.Code;
            Description = source.Description;
            Address1 = source.Address1;
            Address2 = source.Address2;
            Latitude = source.Latitude;
            Longitude = source.Longitude;
            GISLink = source.GISLink;
            // With no asset type, the id falls back to -1 and the code and description to empty
            // strings. The -1 matches the property's default.
            if (source.AssetType == null) {
                AssetTypeId = -1;
                AssetTypeCode = "";
                AssetTypeDescription = "";
            } else {
                AssetTypeId = source.AssetType.Id;
                AssetTypeCode = source.AssetType.Code;
                AssetTypeDescription = source.AssetType.Description;
            }
            DepartmentCode = source.DepartmentCode;
            StatusCode = source.StatusCode;
            StatusDescription = source.StatusDescription;
        }
    }
}
