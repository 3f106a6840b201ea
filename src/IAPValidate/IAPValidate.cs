namespace IAPValidate
{
}
