namespace Evrario.Events
{
}
