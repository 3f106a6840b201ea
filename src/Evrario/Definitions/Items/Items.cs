namespace Evrario.Definitions.Items
{
}
