namespace Evrario.Data
{
}
