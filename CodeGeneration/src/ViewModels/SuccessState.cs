/*
 * Immutable outcome records: a success flag with a message, and a generic form that also carries
 * result data.
 */
namespace CodeGeneration.ViewModels
{
    /// <summary>
    /// 一项操作是否成功及消息
    /// </summary>
    public class SuccessState
    {
        public SuccessState(bool isSuccess, string message)
        {
            IsSuccess = isSuccess;
            Message = message;
        }

        public bool IsSuccess { get; }

        public string Message { get; }
    }

    /// <summary>
    /// 一项操作是否成功、消息及结果数据
    /// </summary>
    public class SuccessState<T> : SuccessState
    {
        /// <summary>
        /// The generic form can be used as a plain SuccessState wherever only the flag and message
        /// are read.
        /// </summary>
        public SuccessState(bool isSuccess, string message, T data) : base(isSuccess, message)
        {
            Data = data;
        }

        public T Data { get; }
    }
}
