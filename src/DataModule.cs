/*
 * Autofac module that binds each abstract DAO to its V1 implementation, with InstancePerDependency
 * giving every resolve a fresh DAO instance.
 */
using Autofac;
using AlvoFen.Data.Contract;
using AlvoFen.Data.V1;

namespace AlvoFen.Data
{
    public class DataModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<UsersDao>().As<AbstractUsersDao>().InstancePerDependency();
            builder.RegisterType<SalesDao>().As<AbstractSalesDao>().InstancePerDependency();

            base.Load(builder);
        }
    }
}
