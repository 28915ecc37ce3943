/*
 * Lock, UnLock or NoExist; an uninitialized value reads as Lock.
 */
namespace RoadSectionDesign.Helper
{
    public enum EleLock
    {
        Lock, UnLock, NoExist
    }
}
