/*
 * Debug command that writes one fixed line to the log when run.
 */
using Core.Logging;

namespace Core.Admin.Commands
{
    public class PrintSomeTextCommand : IDebugCommand
    {
        public void Execute()
        {
            UniLogger.Log("Some text printed.", null);
        }
    }
}
