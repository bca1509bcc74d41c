namespace ConfigurationManagement
{
    /// <summary>
    /// Settings the owning program keeps while it runs; it sets the selected CPU's name.
    /// </summary>
    public class InternalSettings
    {
        public static InternalSettings Instance { get; } = new InternalSettings();

        public string CurrentCPUName { get; set; } = string.Empty;
    }
}
