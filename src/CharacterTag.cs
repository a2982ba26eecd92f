/// <summary>
/// Determine the current person talking in a dialogue line
/// </summary>
public enum CharacterTag { Narrator , Player, NPC }
