public enum UserActionCategory
{
}
