using SysaTro.Module.WCS.Domain.EnumCommon;

namespace SysaTro.Module.WCS.Application.runlogService.ViewModels
{
    /// <summary>
    /// 添加 运行记录
    /// </summary>
    public class runlogAddModel
    {
        /// <summary>
        /// 区域编号
        /// </summary>
        public int? areaId { get; set; }

        /// <summary>
        /// 站台编号
        /// </summary>
        public string stationNo { get; set; }

        /// <summary>
        /// 容器编码
        /// </summary>
        public string containerCode { get; set; }

        /// <summary>
        /// 执行方法
        /// </summary>
        public string method { get; set; }

        /// <summary>
        /// 执行结果
        /// </summary>
        public Result? success { get; set; }

        /// <summary>
        /// 日志内容
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// 执行时间
        /// </summary>
        public int? executeTime { get; set; }


    }
}
