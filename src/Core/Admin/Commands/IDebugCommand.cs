/*
 * Commands implement a single Execute call that takes no arguments and returns nothing.
 */
namespace Core.Admin.Commands
{
    public interface IDebugCommand
    {
        void Execute();        
    }
}
