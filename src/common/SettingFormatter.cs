namespace com.torrino.common
{
    /// <summary>
    /// One reported setting line, "name=value", with the name as the server knows it.
    /// </summary>
    public static class SettingFormatter
    {
        public static string FormatSettings(AppConfigAttributes attribute, string value)
        {
            return attribute + "=" + (value ?? string.Empty);
        }
    }
}
