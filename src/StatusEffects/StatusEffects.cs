namespace StatusEffects
{
}
