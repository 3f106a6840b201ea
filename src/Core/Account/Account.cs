namespace Core.Account
{
}
