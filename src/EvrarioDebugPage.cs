/// <summary>
/// Debug page for the Evrario backend; shows the core page's details.
/// </summary>
public class EvrarioDebugPage : dradenoDebugPage
{
}
