/*
 * Asset class code that also carries a department code, and compares with other asset classes by
 * code alone.
 */
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using System;

namespace FieldSheet.Models
{
    public class AssetClass : ClassCode
    {
        public AssetClass()
        {
        }

        /// <summary>
        /// A runtime AssetClass keeps its own DepartmentCode; any other ClassCode supplies its
        /// Department value instead.
        /// </summary>
        public AssetClass(ClassCode sourceClassCode)
        {
            // Handle the case where we deserialize an AssetClass into ClassCode and now we need to map it back
            Code = sourceClassCode.Code;
            Description = sourceClassCode.Description;
            if (sourceClassCode is AssetClass asset)
            {
                DepartmentCode = asset.DepartmentCode;
            }
            else
            {
                DepartmentCode = sourceClassCode.Department;
            }
        }

        /// <summary>
        /// Only another AssetClass can match, with codes compared case-insensitively under the
        /// current culture, so "ab" equals "AB".
        /// </summary>
        public override bool Equals(object obj)
        {
            AssetClass assetClass = obj as AssetClass;
            return assetClass != null && (this.Code.Equals(assetClass.Code, StringComparison.CurrentCultureIgnoreCase));
        }

        public override int GetHashCode()
        {
            return (this.Code).GetHashCode();
        }

        public string DepartmentCode { get; set; }

    }
}
