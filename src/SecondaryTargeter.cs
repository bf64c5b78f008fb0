/// <summary>
/// Declares only a public parameterless constructor, with no fields or other members.
/// </summary>
public class SecondaryTargeter
{
    public SecondaryTargeter() { }
}
