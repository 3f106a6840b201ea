namespace Core.Scriptable
{
}
