namespace Core.SceneManagement
{
    public interface ILockable
    {
        /// <summary>
        /// Возвращает, была ли заблокирована сцена
        /// </summary>
        bool Lock(object lockObj);

        /// <summary>
        /// Pass the same object that was given to Lock, so the lock can be matched to its holder.
        /// </summary>
        bool Unlock(object lockObj);
    }
}
