/*
 * A dialogue asset: a profile with faces, names and narrator voice, a one-time flag, and the lines
 * in order, each naming its speaker and holding one text per language.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New_DialogueItem.asset", menuName = "Dialogue item")]
public class DialogueItem : ScriptableObject
{
    [SerializeField]
    private DialogueProfil _profile;
    public DialogueProfil Profile => _profile;
    [SerializeField]
    private bool _oneTime;
    public bool OneTime => _oneTime;
    [SerializeField]
    private DialogueLine[] _lines;
    public DialogueLine[] Lines => _lines;
}

[System.Serializable]
public class DialogueLine
{
    public CharacterTag Character;
    public string[] Texts;
}
