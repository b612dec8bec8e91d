/*
 * Unlock states with values one to three; zero names no state.
 */
namespace ScriptProject.Player
{
    public enum UnLockTypeState
    {
        kAllUnlock = 1,//都已经解锁,不需要看解锁的类别
        kTypeUnLock = 2,//类别已经解锁,当类别下所有都解锁了才算解锁
        kTypeLock = 3,//类别未解锁
    }
}
