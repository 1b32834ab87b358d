/// <summary>
/// An empty marker interface; implementers have no members to provide.
/// </summary>
public interface IF2PTimeManager
{
}
