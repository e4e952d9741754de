using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.WCS.Domain.equipment.Models
{
    /// <summary>
    /// 设备表查询
    /// </summary>
    public class equipmentQueryModel : QueryModel
    {
        /// <summary>
        /// 设备编号
        /// </summary>
        public string equipmentNo { get; set; }
    }
}
