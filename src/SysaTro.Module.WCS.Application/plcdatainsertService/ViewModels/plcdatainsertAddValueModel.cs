namespace SysaTro.Module.WCS.Application.plcdatainsertService.ViewModels
{
    /// <summary>
    /// Carries only station, flag and value. MapperConfig registers no map for it.
    /// </summary>
    public class plcdatainsertAddValueModel
    {
        /// <summary>
        /// 站点编号
        /// </summary>
        public string stationNo { get; set; }

        /// <summary>
        /// 标志位
        /// </summary>
        public string flagName { get; set; }

        /// <summary>
        /// PLC值
        /// </summary>
        public string value { get; set; }
    }
}
