using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.WCS.Domain.requesttasks.Models
{
    /// <summary>
    /// 任务申请表查询
    /// </summary>
    public class requesttasksQueryModel : QueryModel
    {
        /// <summary>
        /// 是否查询已完成（历史）
        /// </summary>
        public bool IsFinished { get; set; }
    }
}
