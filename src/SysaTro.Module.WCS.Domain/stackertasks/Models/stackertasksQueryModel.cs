using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.WCS.Domain.stackertasks.Models
{
    /// <summary>
    /// 堆垛机任务表查询
    /// </summary>
    public class stackertasksQueryModel : QueryModel
    {
        /// <summary>
        /// 是否查询已完成（历史）
        /// </summary>
        public bool IsFinished { get; set; }
    }
}
