namespace LitJson
{
    /// <summary>
    /// JSON checks called by class name (the extension forms are in UnityEngineExtensions).
    /// </summary>
    public static class JsonExtra
    {
        /// <summary>
        /// Null, an empty array or object, or an empty string.
        /// </summary>
        public static bool IsEmpty(JsonData json)
        {
            return UnityEngineExtensions.IsEmpty(json);
        }
    }
}
