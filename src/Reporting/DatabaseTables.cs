/*
 * Wraps a bridged reference handed in as a pending task and adds no members.
 */
using System.Threading.Tasks;
using sytavel.ProcessBridge.Handler;

namespace sytavel.Reporting
{
    public class DatabaseTables : BridgedObject
    {
        internal DatabaseTables(Task<RefObject> reference) : base(reference)
        {
        }
    }
}
