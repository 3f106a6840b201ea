namespace Evrario.Store
{
}
