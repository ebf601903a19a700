namespace ConfigStore
{
    /// <summary>
    /// The settings store the table-tool dialog reads and writes (section "AcadToolTable"): the
    /// program's own settings file, the one the other copy of that dialog used
    /// (AppState.CommandConfigFile, opened at start).
    /// </summary>
    internal static class IniSettings
    {
        public static IniFiles Default
        {
            get { return BelrevelAcadSettings.AppState.CommandConfigFile; }
        }
    }
}
