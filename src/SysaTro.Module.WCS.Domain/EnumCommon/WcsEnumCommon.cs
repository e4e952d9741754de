namespace SysaTro.Module.Wcs.Domain.EnumCommon
{
    /// <summary>
    /// 启用状态
    /// </summary>
    public enum Enabled
    {
        /// <summary>
        /// Only member is 1, so a field of this type left without an initializer holds 0, which
        /// matches no name.
        /// </summary>
        Enable = 1
    }

    /// <summary>
    /// 库区类型
    /// </summary>
    public enum AreaType
    {
        IO = 1
    }

    /// <summary>
    /// 单号前缀
    /// </summary>
    public enum OrderPrefix
    {
        输送线 = 1,
        堆垛机入库 = 2,
        拆盘机拆盘 = 3,
        堆垛机操作 = 4,
        堆垛机任务上报 = 5,
        Station = 6,
        StackerCrane = 7
    }

    /// <summary>
    /// 申请时的容器重复检查
    /// </summary>
    public enum ContainerCheck
    {
        /// <summary>
        /// 同类型同容器已申请则不再申请
        /// </summary>
        AllCheck = 1,

        /// <summary>
        /// 同类型同容器同站点已申请则不再申请
        /// </summary>
        CheckStationOnly = 2
    }
}
