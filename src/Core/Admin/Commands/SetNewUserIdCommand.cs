/*
 * Debug command that stores a fresh random GUID under the PlayerAuthId preference and saves it
 * immediately.
 */
using System;
using UnityEngine;

namespace Core.Admin.Commands
{
    public class SetNewUserIdCommand : IDebugCommand
    {
        public void Execute()
        {
            PlayerPrefs.SetString("PlayerAuthId", Guid.NewGuid().ToString());
            PlayerPrefs.Save();
        }
    }
}
