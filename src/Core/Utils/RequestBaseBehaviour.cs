namespace Core.Utils
{
    /// <summary>
    /// Behaviour that server helpers take as their delegate.
    /// </summary>
    public class RequestBaseBehaviour : BaseBehaviour
    {
    }
}
