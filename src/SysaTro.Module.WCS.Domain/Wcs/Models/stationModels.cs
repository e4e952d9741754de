using System.Reflection;
using SysaTro.Module.WCS.Domain.EnumCommon;
using SysaTro.Module.WCS.Domain.station;

namespace SysaTro.Module.WCS.Domain.Wcs.Models
{
    /// <summary>
    /// 站点读取的PLC数据
    /// </summary>
    public class insertPlCData
    {
        public stationEntity stationEntity { get; set; }

        /// <summary>
        /// 读取结果
        /// </summary>
        public PackageType? result { get; set; }

        /// <summary>
        /// 读取结果描述
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// 读取数据
        /// </summary>
        public string readData { get; set; }
    }

    /// <summary>
    /// 站点方法运行日志
    /// </summary>
    public class insertLogModel
    {
        public stationEntity stationEntity { get; set; }

        /// <summary>
        /// 执行的方法
        /// </summary>
        public MethodBase method { get; set; }

        public string containerCode { get; set; }

        /// <summary>
        /// 执行结果
        /// </summary>
        public Result? result { get; set; }

        public string msg { get; set; }

        /// <summary>
        /// 执行时间
        /// </summary>
        public int? excuteTime { get; set; }
    }

    /// <summary>
    /// 设备连接状态修改
    /// </summary>
    public class connectStatusUpdateModel
    {
        /// <summary>
        /// 设备表主键Id
        /// </summary>
        public long Id { get; set; }

        public equipmentConnectType? equipmentConnectType { get; set; }

        public string connectMsg { get; set; }
    }
}
