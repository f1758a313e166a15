using System.Collections.Generic;

/// <summary>
/// One credits entry: a role and the names under it.
/// </summary>
[System.Serializable]
public class CreditData
{
    public string creditTitle;
    public List<string> creditNames = new List<string>();
}
