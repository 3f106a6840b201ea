/*
 * Pairs a float progress value with a completion flag for reporting work in progress.
 */
namespace Core.Utils
{
    public struct ProgressResponse
    {
        public float   progress;
        public bool    isDone;
    }
}
