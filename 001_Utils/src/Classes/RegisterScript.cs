/*
 * Delegate whose handlers receive a string by ref and may replace it.
 */
using System.Security.Permissions;
using System.Web.UI;

namespace Utils.Classes
{
    public delegate void RegisterScript(ref string comandoExtra);
}
