using Autofac;
using AlvoFen.Common;
using AlvoFen.Data;

namespace AlvoFen.Data.Tests
{
    /// <summary>
    /// The container as a calling program builds it, on the stand-in that stubs/start runs.
    /// </summary>
    public static class StandIn
    {
        public static IContainer Container()
        {
            Configurations.ConnectionString = "Server=127.0.0.1,1433;Database=alvofen;User ID=alvofen;Password=alvofen";
            var builder = new ContainerBuilder();
            builder.RegisterModule<DataModule>();
            return builder.Build();
        }
    }
}
