namespace AlvoFen.Common
{
    /// <summary>
    /// The calling program sets the shared database's connection string at its start.
    /// </summary>
    public static class Configurations
    {
        public static string ConnectionString { get; set; }
    }
}
