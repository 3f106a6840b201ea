/// <summary>
/// Ring subtype used only as the finish ring that closes each level.
/// </summary>
public class RingFinish : Ring {

}
