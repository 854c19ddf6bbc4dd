namespace AffairSystem.DataModel
{
    /// <summary>
    /// 参数名与参数值
    /// </summary>
    public class KeyValue
    {
        /// <summary>
        /// 参数名与参数值
        /// </summary>
        public KeyValue(string key, object value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// 参数名
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 参数值
        /// </summary>
        public object Value { get; set; }
    }
}
