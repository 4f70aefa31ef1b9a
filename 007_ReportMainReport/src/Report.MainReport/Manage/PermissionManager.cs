/*
 * Declares PermissionManager, an internal class with no members.
 */
using Pro.ServicesAPI.Model.Data;
namespace Report.MainReport.Manage
{
    class PermissionManager
    {
    }
}
