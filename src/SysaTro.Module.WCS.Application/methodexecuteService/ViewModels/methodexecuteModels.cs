using SysaTro.Module.WCS.Domain.EnumCommon;
using System.ComponentModel.DataAnnotations;

namespace SysaTro.Module.WCS.Application.methodexecuteService.ViewModels
{
    /// <summary>
    /// Fields for a method-execution record. All members are optional, so a request that omits a
    /// field leaves it null.
    /// </summary>
    public class methodexecuteAddModel
    {
        /// <summary>
        /// 仓库
        /// </summary>
        public int? areaId { get; set; }
        /// <summary>
        /// 站点编码
        /// </summary>
        public string stationNo { get; set; }
        /// <summary>
        /// 方法名称
        /// </summary>
        public string method { get; set; }
        /// <summary>
        /// 方法描述
        /// </summary>
        public string methodDesc { get; set; }
        /// <summary>
        /// 方法心跳
        /// </summary>
        public bool? methodHeart { get; set; }
        /// <summary>
        /// 执行时间
        /// </summary>
        public int? executeTime { get; set; }
        /// <summary>
        /// 信息
        /// </summary>
        public string message { get; set; }
    }

    /// <summary>
    /// Update payload: the add fields plus the Id, which Required rejects when null.
    /// </summary>
    public class methodexecuteUpdateModel : methodexecuteAddModel
    {
         [Required(ErrorMessage = "请选择要修改的方法执行记录表")]
        public long? Id { get; set; }
    }
}
