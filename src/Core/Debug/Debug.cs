namespace Core.Debug
{
}
