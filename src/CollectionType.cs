/// <summary>
/// Two modes with fixed values: Additive is 0 and Replace is 1.
/// </summary>
public enum CollectionType
{
    Additive = 0,
    Replace = 1,
}
