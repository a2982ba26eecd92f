/// <summary>
/// Three selectable languages, serializable so Unity can store a chosen value.
/// </summary>
[System.Serializable]
public enum LanguageEnum
{
    English,
    French,
    Portuguese
}
