using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.WCS.Domain.conveyortasks.Models
{
    /// <summary>
    /// 输送线任务表查询
    /// </summary>
    public class conveyortasksQueryModel : QueryModel
    {
        /// <summary>
        /// 是否查询已完成（历史）
        /// </summary>
        public bool IsFinished { get; set; }
    }
}
