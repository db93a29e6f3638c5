/*
 * Debug command that erases every PlayerPrefs key and saves the change immediately.
 */
using UnityEngine;

namespace Core.Admin.Commands
{
    public class RemovePlayerPrefsCommand : IDebugCommand
    {
        public void Execute()
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }
    }
}
