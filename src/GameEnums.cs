/*
 * Game-wide enums, and a serializable pair of child and parent indices that Unity can hold in
 * serialized fields.
 */
using System;

public enum AMPosition
{
    Top,
    Bottom
}

public enum AccountName
{
    JalvaNex,
    GarleTec,
    BrameFen,
    TalriZa,
    BrataLio,
    SelvaLin,
    RenbeBex,
    SyvaDor
}

public enum GameType
{
    Game3D,
    Game2D
}

[Serializable]
public struct serializationInfo
{
    public int childIndex;
    public int parentIndex;
}
