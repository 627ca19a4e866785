// Stand-in for DevExpress namespaces the code imports without using anything from them.
namespace DevExpress.Data
{
    internal static class ReservadoData
    {
    }
}

namespace DevExpress.Data.Filtering
{
    internal static class ReservadoFiltering
    {
    }
}

namespace DevExpress.Web.Internal
{
    internal static class ReservadoInternal
    {
    }
}

namespace DevExpress.XtraPrinting
{
    internal static class ReservadoPrinting
    {
    }
}
