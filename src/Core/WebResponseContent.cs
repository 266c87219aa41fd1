namespace DORDEBEX_Core
{
    /// <summary>
    /// The answer every job gives: whether it worked, a message and the data.
    /// </summary>
    public class WebResponseContent
    {
        public bool Status { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }

        /// <summary>
        /// A new answer each time.
        /// </summary>
        public static WebResponseContent Instance => new WebResponseContent();

        public WebResponseContent OK(string message = null, object data = null)
        {
            Status = true;
            Message = message;
            Data = data;
            return this;
        }

        public WebResponseContent Error(string message = null)
        {
            Status = false;
            Message = message;
            return this;
        }
    }
}
