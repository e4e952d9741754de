namespace SysaTro.Module.WCS.Domain.EnumCommon
{
    /// <summary>
    /// 任务状态
    /// </summary>
    public enum TaskState
    {
    }

    /// <summary>
    /// 任务类型
    /// </summary>
    public enum TaskType
    {
        来料请求 = 1,
        /// <summary>
        /// Alias of 来料请求 with the same value 1, so both names compare equal, a switch cannot list
        /// both, and ToString yields only one of them. Value 2 is unused.
        /// </summary>
        送箱库 = 来料请求,
        空托盘入库任务 = 3
    }

    /// <summary>
    /// 设备任务状态
    /// </summary>
    public enum FacilityTaskState
    {
        /// <summary>
        /// No member is 0, so an unset or default value has no name here.
        /// </summary>
        待创建 = 1,
        已入队 = 2,
        执行中 = 3,
        已完成 = 4,
        取消 = 5,
        已取消 = 6,
        已删除 = 7,
        已下发 = 8,
        已下发plc = 9,
        已完成plc = 10
    }

    /// <summary>
    /// 设备任务执行状态
    /// </summary>
    public enum FacilityTaskExcuteState
    {
        /// <summary>
        /// Names repeat FacilityTaskState with different numbers (已下发plc is 9 there, 1 here), so
        /// casting one enum to the other maps to a different state.
        /// </summary>
        已下发plc = 1,
        已完成plc = 2,
        已删除 = 3,
        已取消 = 4,
        已完成 = 5,
        任务重发 = 6,
        人工取消任务 = 7,
        人工重发任务 = 8,
        堆垛机任务取消 = 9,
        堆垛机任务完成 = 10,
        智能仓库系统已接收 = 11
    }

    /// <summary>
    /// 设备类型
    /// </summary>
    public enum FacilityType
    {
        输送线 = 1,
        Stacker = 2
    }

    /// <summary>
    /// 设备型号类型
    /// </summary>
    public enum EquipmentType
    {
    }

    /// <summary>
    /// 状态
    /// </summary>
    public enum Status
    {
        Invalid = 0
    }

    /// <summary>
    /// 设备连接状态
    /// </summary>
    public enum equipmentConnectType
    {
    }

    /// <summary>
    /// 通讯协议类型
    /// </summary>
    public enum AgreementType
    {
    }

    /// <summary>
    /// 执行结果
    /// </summary>
    public enum Result
    {
        /// <summary>
        /// Fail is 0, the default of an uninitialized Result.
        /// </summary>
        Fail = 0,
        Success = 1
    }

    /// <summary>
    /// 是否
    /// </summary>
    public enum YesOrNo
    {
        NO = 0,
        Yes = 1
    }

    /// <summary>
    /// 任务申请类型
    /// </summary>
    public enum TaskRequestType
    {
        conveyors = 1,
        stackerin = 2,
        autoDev = 3,
        stut = 4,
        rgvtask = 5,
        出栈请求 = 6,
        堆垛机取箱库 = 7
    }

    /// <summary>
    /// 容器类型
    /// </summary>
    public enum ContainerType
    {
        空棧板 = 1
    }

    /// <summary>
    /// 包装类型 / 读取结果
    /// </summary>
    public enum PackageType
    {
    }

    /// <summary>
    /// 库位区域
    /// </summary>
    public enum LocationType
    {
    }

    /// <summary>
    /// PLC数据类型
    /// </summary>
    public enum PLCDataType
    {
        Bool = 1,
        Bytes = 2,
        Int = 3,
        Word = 4,
        DInt = 5,
        DWord = 6,
        LInt = 7,
        LWord = 8,
        Real = 9,
        LReal = 10,
        String = 11,
        CharArrays = 12,
        /// <summary>
        /// Chinese aliases share the English values, so either name stores the same number.
        /// </summary>
        布尔型 = Bool,
        字节 = Bytes,
        短整数 = Int,
        无符号短整数 = Word,
        整数 = DInt,
        无符号整数 = DWord,
        长整数 = LInt,
        无符号长整数 = LWord,
        浮点数 = Real,
        双精度浮点数 = LReal,
        字符型 = String,
        可视字符型 = CharArrays
    }

    /// <summary>
    /// PLC交互方式
    /// </summary>
    public enum PLCInteractionMode
    {
    }

    /// <summary>
    /// PLC数据手动补充处理状态
    /// </summary>
    public enum PlcDataInsertStatus
    {
        未处理 = 0
    }

    /// <summary>
    /// PLC数据手动补充结果
    /// </summary>
    public enum PlcDataInsertResult
    {
        数据补充成功 = 1
    }
}
