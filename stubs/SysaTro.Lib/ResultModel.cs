// Stands in for the SysaTro framework: the result models and the ToInt() extension the module uses.
using System;
using System.Collections.Generic;

namespace SysaTro
{
    /// <summary>
    /// 返回结果
    /// </summary>
    public interface IResultModel
    {
        bool Successful { get; }

        string Msg { get; }

        /// <summary>
        /// 1成功，0失败
        /// </summary>
        int Code { get; }
    }

    /// <summary>
    /// 带数据的返回结果
    /// </summary>
    public interface IResultModel<T> : IResultModel
    {
        T Data { get; }
    }

    public class ResultModel<T> : IResultModel<T>
    {
        public bool Successful { get; private set; }

        public string Msg { get; private set; }

        public int Code => Successful ? 1 : 0;

        public T Data { get; private set; }

        public IResultModel<T> Success(T data = default, string msg = "success")
        {
            Successful = true;
            Data = data;
            Msg = msg;
            return this;
        }

        public IResultModel<T> Failed(string msg = "failed")
        {
            Successful = false;
            Msg = msg;
            return this;
        }
    }

    public static class ResultModel
    {
        public static IResultModel Success() => new ResultModel<object>().Success();

        public static IResultModel<T> Success<T>(T data) => new ResultModel<T>().Success(data);

        public static IResultModel Failed(string msg = "failed") => new ResultModel<object>().Failed(msg);

        public static IResultModel Result(bool result) => result ? Success() : Failed();

        public static IResultModel HasExists => Failed("数据已存在");

        public static IResultModel NotExists => Failed("数据不存在");
    }

    /// <summary>
    /// 分页查询结果
    /// </summary>
    public class QueryResultModel<T>
    {
        public IList<T> Rows { get; set; }

        public long Total { get; set; }
    }

    public static class ValueExtensions
    {
        /// <summary>
        /// 转为int（枚举取其值，数字字符串取其数，其余为0）
        /// </summary>
        public static int ToInt(this object value)
        {
            if (value is Enum) return Convert.ToInt32(value);
            return int.TryParse(value?.ToString(), out var result) ? result : 0;
        }
    }
}
