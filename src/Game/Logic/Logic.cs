namespace Game.Logic
{
}
