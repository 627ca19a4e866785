using ObroLor.Integration;

namespace Notificador
{
    /// <summary>
    /// The integration APIs the service sends through.
    /// </summary>
    public class UnitOfWorkAPI : IUnitOfWorkAPI
    {
        public ZenviaAPI ZenviaAPI { get; } = new ZenviaAPI();
    }
}
