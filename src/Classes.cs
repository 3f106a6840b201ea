/*
 * Plain serializable value type grouping three strings for one cross-promotion entry.
 */
#region Assemblies


#endregion

[System.Serializable]
public struct CrossPromo
{
    #region Fields

    public string type;
    public string link;
    public string identifier;
    #endregion
}

